// The wincrypt.h structures that CertificateService reads, laid out as CsWin32 generates them
// (pointers to structures nobody reads are kept as void*).
#pragma warning disable 1591

namespace Windows.Win32.Security.Cryptography
{
    /// <summary>Contains both the encoded and decoded representations of a certificate.</summary>
    internal unsafe partial struct CERT_CONTEXT
    {
        internal uint dwCertEncodingType;
        internal byte* pbCertEncoded;
        internal uint cbCertEncoded;
        internal void* pCertInfo;
        internal global::Windows.Win32.Security.Cryptography.HCERTSTORE hCertStore;
    }

    /// <summary>Contains information about a key container within a cryptographic service provider.</summary>
    internal unsafe partial struct CRYPT_KEY_PROV_INFO
    {
        internal global::Windows.Win32.Foundation.PWSTR pwszContainerName;
        internal global::Windows.Win32.Foundation.PWSTR pwszProvName;
        internal uint dwProvType;
        internal uint dwFlags;
        internal uint cProvParam;
        internal void* rgProvParam;
        internal uint dwKeySpec;
    }
}
