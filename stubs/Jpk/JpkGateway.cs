// Stand-in for a server: the JPK gateway of the tax administration, in process. It receives a report
// with its metadata, checks the metadata's signature (or its authorization data against the report's
// NIP) and the report's digest, gives a reference number derived from the content, and answers
// status requests: 200 with a UPO naming the reference number, 4xx for a bad signature, bad digest or
// authorization data that do not match, 300 for a reference number it does not know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using PrilaDex.DocumentsSystem;
using PrilaDex.ElectronicTaxDeclarations;

namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    /// <summary>The gateway's answer about one document.</summary>
    public partial class Status
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string Upo { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public static partial class JpkGateway
    {
        class Received
        {
            public int Code;
            public string Description;
            public string Details;
            public string Upo;
        }

        static readonly Dictionary<string, Received> received = new Dictionary<string, Received>();

        /// <summary>Forgets every received document (a new session).</summary>
        public static void Reset()
        {
            lock (received) received.Clear();
        }

        static string Key(GateType gate, string referenceNumber) => gate + "/" + referenceNumber;

        /// <summary>Receives a report and its authorized metadata; returns the reference number.</summary>
        public static string Upload(byte[] document, string metadata, GateType gate)
        {
            if (document == null || document.Length == 0)
                throw new ArgumentException("Brak dokumentu do wysłania.", nameof(document));
            if (string.IsNullOrEmpty(metadata))
                throw new ArgumentException("Brak pliku metadanych.", nameof(metadata));

            // The real gateway takes an upload in several requests: the metadata first, then the
            // report, compressed and encrypted, in parts sent to storage, then a closing request.
            // Here one in-process call gets the plain report and examines it at once.
            byte[] metadataBytes = Encoding.UTF8.GetBytes(metadata);
            // The real gateway gives each upload session its own reference number. Here the same
            // report and metadata always get the same number, so a second upload of them on one
            // gate replaces the first record.
            string referenceNumber = ReferenceNumberOf(document, metadataBytes);
            Received r = Examine(document, metadata, referenceNumber);
            lock (received) received[Key(gate, referenceNumber)] = r;
            return referenceNumber;
        }

        public static Status Status(string referenceNumber, GateType gate)
        {
            Received r = null;
            if (!string.IsNullOrEmpty(referenceNumber))
                lock (received) received.TryGetValue(Key(gate, referenceNumber), out r);
            if (r == null)
                return new Status
                {
                    Code = "300",
                    Description = "Brak dokumentu",
                    Details = string.Format("Dokument o numerze referencyjnym '{0}' nie został przyjęty na bramkę {1}.", referenceNumber, gate),
                    Timestamp = DateTime.Now
                };
            // The real gateway can first answer that a document is still being processed. Here the
            // final answer exists as soon as Upload returns.
            return new Status { Code = r.Code.ToString(), Description = r.Description, Details = r.Details, Upo = r.Upo, Timestamp = DateTime.Now };
        }

        /// <summary>The reference number: the first 16 bytes of the SHA-256 of document and metadata, in hex.</summary>
        static string ReferenceNumberOf(byte[] document, byte[] metadata)
        {
            using (var sha = SHA256.Create())
            {
                byte[] all = document.Concat(metadata).ToArray();
                return string.Concat(sha.ComputeHash(all).Take(16).Select(b => b.ToString("x2")));
            }
        }

        static Received Examine(byte[] document, string metadata, string referenceNumber)
        {
            XmlDocument meta = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            XmlDocument report = new XmlDocument { XmlResolver = null };
            try
            {
                meta.LoadXml(metadata);
                using (var ms = new MemoryStream(document)) report.Load(ms);
            }
            catch (XmlException ex)
            {
                return Fail(408, "Dokument zawiera błędy uniemożliwiające jego przetworzenie", ex.Message);
            }

            string digest = JpkMetadata.Digest(document);
            string declared = JpkMetadata.Text(meta, "HashValue");
            if (declared != digest)
                return Fail(408, "Dokument zawiera błędy uniemożliwiające jego przetworzenie",
                    "Skrót dokumentu nie zgadza się ze skrótem podanym w pliku metadanych.");

            XmlElement signature = meta.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            XmlElement authData = meta.GetElementsByTagName("AuthData").OfType<XmlElement>().FirstOrDefault();
            if (signature != null)
            {
                string error = JpkXmlSignature.Verify(meta);
                if (error != null)
                    return Fail(415, "Dokument z niepoprawnym podpisem", error);
            }
            else if (authData != null)
            {
                string error = CheckAuthorizationData(authData, report);
                if (error != null)
                    return Fail(418, "Dane autoryzujące niezgodne z danymi podatnika", error);
            }
            else
                return Fail(415, "Dokument z niepoprawnym podpisem", "Plik metadanych nie jest podpisany i nie zawiera danych autoryzujących.");

            return new Received
            {
                Code = 200,
                Description = "Przetwarzanie dokumentu zakończone poprawnie, pobierz UPO",
                Details = "",
                Upo = BuildUpo(referenceNumber, digest, report, meta)
            };
        }

        static Received Fail(int code, string description, string details) =>
            new Received { Code = code, Description = description, Details = details };

        /// <summary>Null when the NIP (or PESEL) of the authorization data is the taxpayer's of the report.</summary>
        static string CheckAuthorizationData(XmlElement authData, XmlDocument report)
        {
            foreach (string kind in new[] { "NIP", "PESEL" })
            {
                XmlNode given = authData.SelectSingleNode("*[local-name()='" + kind + "']");
                if (given == null) continue;
                XmlNode own = report.SelectSingleNode("//*[local-name()='Podmiot1']//*[local-name()='" + kind + "']")
                              ?? report.SelectSingleNode("//*[local-name()='" + kind + "']");
                if (own == null)
                    return string.Format("Raport nie zawiera numeru {0} podatnika.", kind);
                if (own.InnerText.Trim() != given.InnerText.Trim())
                    return string.Format("{0} z danych autoryzujących ({1}) różni się od {0} podatnika w raporcie ({2}).", kind, given.InnerText.Trim(), own.InnerText.Trim());
                return null;
            }
            return "Dane autoryzujące nie zawierają numeru NIP ani PESEL.";
        }

        static string BuildUpo(string referenceNumber, string digest, XmlDocument report, XmlDocument meta)
        {
            // The real UPO carries the Ministry of Finance's signature. This one is plain XML with
            // no signature.
            XmlNode formCode = report.SelectSingleNode("//*[local-name()='KodFormularza']");
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Potwierdzenie");
                w.WriteElementString("NazwaPodmiotuPrzyjmujacego", "Ministerstwo Finansów");
                w.WriteElementString("NumerReferencyjny", referenceNumber);
                w.WriteElementString("SkrotDokumentu", digest);
                w.WriteElementString("SkrotZlozonejStruktury", JpkMetadata.Digest(Encoding.UTF8.GetBytes(meta.OuterXml)));
                w.WriteElementString("NazwaStrukturyLogicznej", JpkMetadata.Text(meta, "FileName") ?? "");
                w.WriteStartElement("KodFormularza");
                if (formCode?.Attributes?["kodSystemowy"] != null)
                    w.WriteAttributeString("kodSystemowy", formCode.Attributes["kodSystemowy"].Value);
                w.WriteString(formCode?.InnerText ?? "");
                w.WriteEndElement();
                string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                w.WriteElementString("DataWplyniecia", now);
                w.WriteElementString("DataPrzyjecia", now);
                w.WriteEndElement();
            }
            return sb.ToString();
        }
    }

    /// <summary>The metadata (InitUpload) of a JPK report: its form code, file name, length and SHA-256 digest.</summary>
    internal static class JpkMetadata
    {
        internal static string Digest(byte[] content)
        {
            using (var sha = SHA256.Create()) return Convert.ToBase64String(sha.ComputeHash(content));
        }

        internal static string Text(XmlDocument doc, string localName) =>
            doc.SelectSingleNode("//*[local-name()='" + localName + "']")?.InnerText;

        internal static string Create(string formCode, string fileName, byte[] document)
        {
            // The real InitUpload also describes the encryption key and the compressed, encrypted
            // parts with their own digests. This one names only the plain file, its length and its
            // SHA-256.
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("InitUpload");
                w.WriteElementString("DocumentType", "JPK");
                w.WriteStartElement("DocumentList");
                w.WriteStartElement("Document");
                w.WriteElementString("FormCode", formCode ?? "");
                w.WriteElementString("FileName", fileName ?? "");
                w.WriteElementString("ContentLength", document.Length.ToString());
                w.WriteStartElement("HashValue");
                w.WriteAttributeString("algorithm", "SHA-256");
                w.WriteAttributeString("encoding", "Base64");
                w.WriteString(Digest(document));
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>The metadata with the authorization data added (in place of a signature).</summary>
        internal static string WithAuthorizationData(string metadata, DaneAutoryzujace dane)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(metadata);
            XmlElement auth = doc.CreateElement("AuthData");
            Action<string, string> add = (n, v) => auth.AppendChild(doc.CreateElement(n)).InnerText = v ?? "";
            add(dane.ItemElementName.ToString(), Convert.ToString(dane.Item));
            add("ImiePierwsze", dane.ImiePierwsze);
            add("Nazwisko", dane.Nazwisko);
            add("DataUrodzenia", dane.DataUrodzenia.ToString("yyyy-MM-dd"));
            add("Kwota", dane.Kwota.ToString(System.Globalization.CultureInfo.InvariantCulture));
            doc.DocumentElement.AppendChild(auth);
            return doc.OuterXml;
        }
    }

    /// <summary>The JPK files' XML signatures: the host's document signing, on XML text.</summary>
    internal static class JpkXmlSignature
    {
        internal static string Sign(string xml, X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            return Encoding.UTF8.GetString(DocumentSigning.SignXml(Encoding.UTF8.GetBytes(xml), certificate)).TrimStart('\uFEFF');
        }

        /// <summary>Null when the document's signature verifies with the certificate it carries, else why not.</summary>
        internal static string Verify(XmlDocument doc)
        {
            try
            {
                return DocumentSigning.VerifyXml(Encoding.UTF8.GetBytes(doc.OuterXml), out _, out string reason) ? null : reason;
            }
            catch (CryptographicException ex)
            {
                return "Nie można zweryfikować podpisu: " + ex.Message;
            }
        }
    }
}
