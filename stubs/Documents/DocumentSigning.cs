// Stand-in for the host's signing of documents (sale documents, agreements) and the verification
// of received documents' signatures: the company stamp when the parameter EDF_UseStampsForSigning is
// set, else the current person's certificate, both taken from the real certificate store
// X509Store(StoreName.My, StoreLocation.CurrentUser); the XML is signed and checked with the
// framework's SignedXml (enveloped XML-DSig, RSA-SHA256).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem.Services;

namespace PrilaDex.DocumentsSystem
{
    public static partial class DocumentSigning
    {
        internal static Guid DataContentType => PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid;
        internal static Guid SignedContentType => DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid;

        /// <summary>
        /// The certificate to sign with: the company stamp (setting "CompanyStampCertificate": a
        /// thumbprint or a part of the subject) when EDF_UseStampsForSigning is set, else a certificate
        /// of the current person (whose subject names the person, or the setting "PersonCertificate").
        /// When several fit, the user chooses; one out of its validity period is refused.
        /// </summary>
        public static IResult ChooseSigningCertificate(out X509Certificate2 certificate)
        {
            var result = new CResult("DocumentSigning.ChooseSigningCertificate");
            certificate = null;
            try
            {
                bool useStamps;
                if (ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStamps).Error)
                    useStamps = false;

                string selector, owner;
                if (useStamps)
                {
                    selector = Session.Setting("CompanyStampCertificate");
                    owner = "e-Pieczęć firmowa";
                    if (string.IsNullOrWhiteSpace(selector))
                        throw new InvalidOperationException("Nie wskazano certyfikatu e-Pieczęci firmowej (ustawienie CompanyStampCertificate).");
                }
                else
                {
                    var person = CommonDataService.CurrentPerson;
                    if (person == null)
                        throw new InvalidOperationException("Nie wskazano osoby bieżącej, której certyfikatem należy podpisać dokumenty.");
                    selector = Session.Setting("PersonCertificate");
                    if (string.IsNullOrWhiteSpace(selector)) selector = person.Name;
                    owner = person.Name;
                }

                var candidates = StoreCertificates().Where(c => c.HasPrivateKey && Matches(c, selector)).ToList();
                if (candidates.Count == 0)
                    throw new InvalidOperationException(string.Format("W magazynie certyfikatów użytkownika nie ma certyfikatu z kluczem prywatnym dla: {0}.", owner));
                if (candidates.Count == 1)
                {
                    certificate = candidates[0];
                }
                else
                {
                    var question = "Wybierz certyfikat do podpisu (" + owner + "):";
                    for (int i = 0; i < candidates.Count; i++)
                        question += string.Format("\r\n  {0}. {1} (ważny do {2:yyyy-MM-dd}, {3})", i + 1, candidates[i].Subject, candidates[i].NotAfter, candidates[i].Thumbprint);
                    int n;
                    if (!int.TryParse(Session.Ask(question).Trim(), out n) || n < 1 || n > candidates.Count)
                        throw new OperationCanceledException("Nie wybrano certyfikatu. Podpisywanie przerwane.");
                    certificate = candidates[n - 1];
                }
                if (DateTime.Now > certificate.NotAfter || DateTime.Now < certificate.NotBefore)
                    throw new InvalidOperationException(string.Format("Certyfikat {0} jest nieważny (ważny od {1:yyyy-MM-dd} do {2:yyyy-MM-dd}).", certificate.Subject, certificate.NotBefore, certificate.NotAfter));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        static List<X509Certificate2> StoreCertificates()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try
            {
                return store.Certificates.Cast<X509Certificate2>().ToList();
            }
            finally
            {
                store.Close();
            }
        }

        static bool Matches(X509Certificate2 c, string selector)
        {
            var s = selector.Trim();
            return string.Equals(c.Thumbprint, s.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)
                || c.Subject.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The XML with an enveloped XML-DSig signature made with the certificate's private key.</summary>
        public static byte[] SignXml(byte[] xml, X509Certificate2 certificate)
        {
            var doc = Load(xml);
            var key = certificate.GetRSAPrivateKey();
            if (key == null)
                throw new InvalidOperationException("Certyfikat " + certificate.Subject + " nie ma klucza RSA do podpisu.");
            var signed = new SignedXml(doc) { SigningKey = key };
            signed.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            var reference = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signed.AddReference(reference);
            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signed.KeyInfo = keyInfo;
            signed.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            using (var ms = new MemoryStream())
            {
                doc.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>Checks every XML-DSig signature of the XML against the certificate it carries.</summary>
        public static bool VerifyXml(byte[] xml, out X509Certificate2 signer, out string reason)
        {
            signer = null;
            XmlDocument doc;
            try
            {
                doc = Load(xml);
            }
            catch (XmlException e)
            {
                reason = "Dokument nie jest poprawnym XML: " + e.Message;
                return false;
            }
            var signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().ToList();
            if (signatures.Count == 0)
            {
                reason = "Dokument nie jest podpisany.";
                return false;
            }
            foreach (var element in signatures)
            {
                var signed = new SignedXml(doc);
                signed.LoadXml(element);
                var cert = signed.KeyInfo?.OfType<KeyInfoX509Data>().SelectMany(d => d.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
                if (cert == null)
                {
                    reason = "Podpis nie zawiera certyfikatu.";
                    return false;
                }
                if (!signed.CheckSignature(cert, true))
                {
                    reason = "Podpis złożony certyfikatem " + cert.Subject + " jest nieprawidłowy: dokument zmieniono po podpisaniu.";
                    return false;
                }
                signer = cert;
            }
            reason = null;
            return true;
        }

        static XmlDocument Load(byte[] xml)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            using (var ms = new MemoryStream(xml))
                doc.Load(ms);
            return doc;
        }

        /// <summary>The XML the document is signed over: its data attachment, else its first one.</summary>
        internal static Attachment DataAttachment(RepositoryDocument doc) =>
            doc.Attachments.FirstOrDefault(a => a.ContentTypeId == DataContentType) ?? doc.Attachments.FirstOrDefault(a => a.ContentTypeId != SignedContentType);

        /// <summary>The signed XML of the document: its signed attachment, else the attachment that holds a signature.</summary>
        internal static Attachment SignedAttachment(RepositoryDocument doc) =>
            doc.Attachments.FirstOrDefault(a => a.ContentTypeId == SignedContentType)
            ?? doc.Attachments.FirstOrDefault(a => a.Content != null && System.Text.Encoding.UTF8.GetString(a.Content).Contains(SignedXml.XmlDsigNamespaceUrl));

        /// <summary>Signs the document's data and keeps the result as its signed attachment (replacing an earlier one).</summary>
        internal static void SignDocument(RepositoryDocument doc, X509Certificate2 certificate)
        {
            var data = DataAttachment(doc);
            if (data == null || data.Content == null)
                throw new InvalidOperationException(string.Format("Dokument {0} nie ma danych XML do podpisania.", doc.Name));
            var signed = SignXml(data.Content, certificate);
            doc.Attachments.RemoveAll(a => a.ContentTypeId == SignedContentType);
            doc.Attachments.Add(new Attachment { Name = Path.GetFileNameWithoutExtension(data.Name ?? "dokument") + ".signed.xml", ContentTypeId = SignedContentType, Content = signed });
        }
    }
}
