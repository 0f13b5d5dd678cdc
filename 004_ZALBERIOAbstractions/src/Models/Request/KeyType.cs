/*
 * Key types: RSA is 0, ECDSA is 1, and DORTELOR is pinned at 2.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public enum KeyType
{
    RSA,
    ECDSA,
    DORTELOR = 2
}
