/*
 * Mutable holder for an optional common name and business category.
 */
using System.Security.Cryptography;

namespace ZALBERIO.Abstractions.Models.Request.Pkcs10
{
    public class PKCS10Model
    {
        public string? CommonName { get; set; }
        public string? BusinessCategory { get; set; }
    }
}
