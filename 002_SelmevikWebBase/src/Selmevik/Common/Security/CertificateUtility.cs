namespace Selmevik.Common.Security
{
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Looks up certificates in the X509 certificate stores.
    /// </summary>
    public static class CertificateUtility
    {
        /// <summary>
        /// The first certificate in the store that matches findValue by findType, or null. Expired or
        /// untrusted certificates are found as well.
        /// </summary>
        public static X509Certificate2 GetCertificate(StoreName storeName, StoreLocation storeLocation, string findValue, X509FindType findType)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var certificates = store.Certificates.Find(findType, findValue, false);
                return certificates.Count > 0 ? certificates[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
