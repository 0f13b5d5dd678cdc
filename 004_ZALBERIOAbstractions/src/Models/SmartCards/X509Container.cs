/*
 * Pairs a container name with its certificates; the constructor stores both references as given,
 * without copying or null checks.
 */
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Abstractions.Models.SmartCards;

public class X509Container
{
    public X509Container(string name, X509Certificate2Collection certificates)
    {
        Name = name;
        Certificates = certificates;
    }

    public string Name { get; }

    public X509Certificate2Collection Certificates { get; }

}
