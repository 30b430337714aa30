using UnityEngine.Networking;

namespace Assets.scripts.Utility
{
    /// <summary>
    /// Easiest way to get the public key of a certificate: 
    /// 
    /// echo | openssl s_client -connect google.com:443 | openssl x509 –pubkey
    /// 
    /// </summary>
    class AcceptAllCertificatesSignedWithASpecificKeyPublicKey : CertificateHandler
    {
        /// <summary>
        /// Validate the Certificate Public Key against the one defined in the static class.
        /// </summary>
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            //Convert the byte[] to an actual certificate and then examine the public key
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificateData);

            // The certificate's public key hex is compared case-insensitively with the configured
            // pin; any other key fails the request, whoever signed the certificate.
            if (certificate.GetPublicKeyString().ToLower().Equals(Static.Static_ServiceVariable.CetfiticatePublicKey.ToLower()))
            {
                return true; // Good!
            }
            else
            {
                return false; // Bad dog
            }
        }
    }
}
