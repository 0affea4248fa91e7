/*
 * Pins server certificates for UnityWebRequest: a certificate is accepted only when its public-key
 * hex string matches the configured key, ignoring case; any other certificate is rejected.
 */
using System.Security.Cryptography.X509Certificates;
using Static;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.scripts.Utility {
    internal class AcceptAllCertificatesSignedWithASpecificKeyPublicKey : CertificateHandler {
        protected override bool ValidateCertificate(byte[] certificateData) {
            var certificateNew = new X509Certificate2(certificateData);
            var publicKeyString = certificateNew.GetPublicKeyString();
            if(publicKeyString.ToLower().Equals(Static_ServiceVariable.CetfiticatePublicKey.ToLower()))
                return true;
            return false;
        }
    }
}
