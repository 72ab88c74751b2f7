// Stand-in for the host's security helper used when sending JPK reports: the test that a
// certificate signs (a real signature with its private key, verified).
using System;
using System.Security.Cryptography.X509Certificates;

namespace PrilaDex.Security
{
    public static partial class CryptographyHelper
    {
        /// <summary>
        /// Signs a test XML with the certificate's private key and verifies the signature: true and an
        /// empty msg when it signs, else false and the reason.
        /// </summary>
        public static bool CanSignTest(X509Certificate2 certificate, out string msg)
        {
            try
            {
                if (certificate == null)
                {
                    msg = "Nie wybrano certyfikatu.";
                    return false;
                }
                if (!certificate.HasPrivateKey)
                {
                    msg = string.Format("Certyfikat '{0}' nie ma klucza prywatnego.", certificate.Subject);
                    return false;
                }
                string signed = PrilaDex.JPK.ApplicationLayer.Upload.JpkSigningTest.Sign(certificate);
                string error = PrilaDex.JPK.ApplicationLayer.Upload.JpkSigningTest.Verify(signed);
                msg = error ?? "";
                return error == null;
            }
            catch (Exception ex)
            {
                msg = string.Format("Nie można podpisać dokumentu certyfikatem '{0}'.\n{1}", certificate?.Subject, ex.Message);
                return false;
            }
        }
    }
}

namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    /// <summary>The test signature of CryptographyHelper.CanSignTest.</summary>
    internal static class JpkSigningTest
    {
        internal static string Sign(X509Certificate2 certificate) =>
            JpkXmlSignature.Sign("<TestPodpisu><Data>" + DateTime.Now.ToString("o") + "</Data></TestPodpisu>", certificate);

        internal static string Verify(string xml)
        {
            var doc = new System.Xml.XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.LoadXml(xml);
            return JpkXmlSignature.Verify(doc);
        }
    }
}
