// Stand-in for a server: the tax e-declarations gateway, run in process. It checks the XML signature of
// a sent declaration with the framework's SignedXml, answers a reference number derived from the
// content (its SHA-256 hash), refuses with a 4xx status when the signature does not verify, and on a
// later request answers a UPO XML that names that reference number. Each gate keeps its own store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace PrilaDex.ElectronicTaxDeclarations.Service
{
    /// <summary>The in-process tax gateway.</summary>
    public static partial class TaxGateway
    {
        /// <summary>The namespace of the authorization data that a declaration signed without a certificate carries.</summary>
        public const string AuthorizationDataNamespace = "urn:standin:tax-gateway:authorization-data";

        class Received
        {
            public string ReferenceNumber;
            public byte[] Content;
            public DateTime ReceivedAt;
            public string FormCode;
        }

        static readonly Dictionary<GateType, Dictionary<string, Received>> store = new Dictionary<GateType, Dictionary<string, Received>>();

        /// <summary>Forgets everything received (a new session).</summary>
        public static void Reset() => store.Clear();

        /// <summary>
        /// Receives a signed declaration. Status 200 with the reference number when the signature verifies;
        /// 400 when the content is not XML; 403 when it carries no signature, the signature does not verify
        /// or the authorization data are incomplete.
        /// </summary>
        public static int Send(byte[] signedContent, GateType gate, out string referenceNumber, out string description)
        {
            referenceNumber = null;
            if (gate == GateType.EDeclarations)
            {
                description = "Bramka nie przyjmuje dokumentów przeznaczonych dla 'eDeklaracje w Chmurze'.";
                return 400;
            }

            var doc = new XmlDocument { PreserveWhitespace = true };
            try
            {
                doc.Load(new MemoryStream(signedContent));
            }
            catch (XmlException ex)
            {
                description = "Dokument nie jest poprawnym dokumentem XML: " + ex.Message;
                return 400;
            }

            string error = VerifySignature(doc);
            if (error != null)
            {
                description = error;
                return 403;
            }

            referenceNumber = ReferenceNumberOf(signedContent);
            if (!store.TryGetValue(gate, out var received))
                store[gate] = received = new Dictionary<string, Received>();
            if (!received.ContainsKey(referenceNumber))
            {
                received[referenceNumber] = new Received
                {
                    ReferenceNumber = referenceNumber,
                    Content = signedContent,
                    ReceivedAt = DateTime.Now,
                    FormCode = doc.GetElementsByTagName("*").Cast<XmlElement>().FirstOrDefault(e => e.LocalName == "KodFormularza")?.InnerText
                };
            }
            description = "Dokument przyjęty przez bramkę " + (gate == GateType.Test ? "testową" : "produkcyjną") + ". Numer referencyjny: " + referenceNumber;
            return 200;
        }

        /// <summary>
        /// The UPO of a received declaration: status 200 and the UPO XML, or 404 when the gate received no
        /// document with that reference number.
        /// </summary>
        public static int RequestUpo(string referenceNumber, GateType gate, out string upo, out string description)
        {
            upo = null;
            Received r = null;
            if (referenceNumber == null || !store.TryGetValue(gate, out var received) || !received.TryGetValue(referenceNumber, out r))
            {
                description = "Bramka " + GateName(gate) + " nie otrzymała dokumentu o numerze referencyjnym '" + referenceNumber + "'.";
                return 404;
            }

            string digest;
            using (var sha = SHA256.Create())
                digest = Convert.ToBase64String(sha.ComputeHash(r.Content));

            var sb = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var w = XmlWriter.Create(new StringWriterUtf8(sb), settings))
            {
                w.WriteStartElement("Potwierdzenie");
                w.WriteElementString("NazwaPodmiotuPrzyjmujacego", "Bramka e-deklaracji (" + GateName(gate) + ")");
                w.WriteElementString("NumerReferencyjny", r.ReferenceNumber);
                w.WriteElementString("KodFormularza", r.FormCode ?? "");
                w.WriteElementString("SkrotDokumentu", digest);
                w.WriteElementString("DataWplyniecia", r.ReceivedAt.ToString("yyyy-MM-ddTHH:mm:ss"));
                w.WriteElementString("Bramka", gate.ToString());
                w.WriteEndElement();
            }
            upo = sb.ToString();
            description = "Przetwarzanie dokumentu zakończone poprawnie, pobrano UPO.";
            return 200;
        }

        /// <summary>The reference number: the first 32 hex digits of the SHA-256 hash of the content.</summary>
        public static string ReferenceNumberOf(byte[] content)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(content).Take(16).Select(b => b.ToString("x2")));
        }

        static string GateName(GateType gate) => gate == GateType.Test ? "testowa" : "produkcyjna";

        /// <summary>Null when the enveloped signature verifies, else the reason.</summary>
        static string VerifySignature(XmlDocument doc)
        {
            var signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0)
                return "Dokument nie zawiera podpisu.";

            var signedXml = new SignedXml(doc);
            signedXml.LoadXml((XmlElement)signatures[0]);

            var certElement = ((XmlElement)signatures[0]).GetElementsByTagName("X509Certificate", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().FirstOrDefault();
            if (certElement != null)
            {
                var cert = new X509Certificate2(Convert.FromBase64String(certElement.InnerText));
                if (!signedXml.CheckSignature(cert, true))
                    return "Weryfikacja podpisu zakończona negatywnie.";
                if (DateTime.Now < cert.NotBefore || DateTime.Now > cert.NotAfter)
                    return "Certyfikat podpisu jest nieważny (ważny od " + cert.NotBefore + " do " + cert.NotAfter + ").";
                return null;
            }

            if (!signedXml.CheckSignature())
                return "Weryfikacja podpisu zakończona negatywnie.";

            // A signature without a certificate is accepted only with complete authorization data.
            var ad = doc.GetElementsByTagName("DaneAutoryzujace", AuthorizationDataNamespace).Cast<XmlElement>().FirstOrDefault();
            if (ad == null)
                return "Podpis nie zawiera certyfikatu ani danych autoryzujących.";
            string Value(string name) => ad.GetElementsByTagName(name, AuthorizationDataNamespace).Cast<XmlElement>().FirstOrDefault()?.InnerText;
            if (string.IsNullOrEmpty(Value("NIP")) && string.IsNullOrEmpty(Value("PESEL")))
                return "Dane autoryzujące nie zawierają NIP ani PESEL.";
            foreach (var name in new[] { "ImiePierwsze", "Nazwisko", "DataUrodzenia", "Kwota" })
                if (string.IsNullOrEmpty(Value(name)))
                    return "Dane autoryzujące są niekompletne: brak elementu " + name + ".";
            return null;
        }

        class StringWriterUtf8 : StringWriter
        {
            public StringWriterUtf8(StringBuilder sb) : base(sb) { }
            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}
