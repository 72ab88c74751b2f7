// Stand-in for the host's tax declarations service (PrilaDex.ElectronicTaxDeclarations.Service): it
// verifies a declaration's XML (well-formed, and against the XSD schemas of the folder in the setting
// "TaxSchemaFolder" when one covers its namespace), signs it with the framework's SignedXml (a
// certificate, or authorization data with a key of its own), sends it to the in-process tax gateway
// (TaxGateway) and fetches the UPO from it. The gate comes from the setting "TaxGateType".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Security.CertificateStores;
using PrilaDex.Security.Signatures;

namespace PrilaDex.ElectronicTaxDeclarations.Service
{
    /// <summary>A declaration with the gateway's answer to it.</summary>
    public partial class InfoResultDeclaration
    {
        public InfoResultDeclaration(IElectronicTaxDeclaration declaration)
        {
            Declaration = declaration;
        }

        public IElectronicTaxDeclaration Declaration { get; }
        public InfoResult Result { get; set; }
    }

    public static partial class TaxDeclarationsService
    {
        static RSA authorizationKey;

        /// <summary>The current gate: the setting "TaxGateType" (Production or Test; Production when unset).</summary>
        public static GateType Gate
        {
            get
            {
                GateType gate;
                return Enum.TryParse(Session.Setting("TaxGateType", "Production"), true, out gate) ? gate : GateType.Production;
            }
        }

        /// <summary>
        /// Checks that the declaration is well-formed XML naming its form (KodFormularza) and, when the schema
        /// folder holds a schema for its namespace, that it is valid against it. Errors are the result's user
        /// infos, one a line; schema warnings are returned in validationError.
        /// </summary>
        public static IResult VerifyDeclaration(IElectronicTaxDeclaration declaration, ref string validationError)
        {
            var res = new CResult("TaxDeclarationsService.VerifyDeclaration");
            validationError = null;
            var errors = new List<string>();
            var warnings = new List<string>();
            try
            {
                var settings = new XmlReaderSettings();
                var schemas = SchemasFor(declaration);
                if (schemas != null)
                {
                    settings.ValidationType = ValidationType.Schema;
                    settings.Schemas = schemas;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                    settings.ValidationEventHandler += (s, e) =>
                    {
                        var row = string.Format("Linia {0}, kolumna {1}: {2}", e.Exception?.LineNumber, e.Exception?.LinePosition, e.Message);
                        if (e.Severity == XmlSeverityType.Error) errors.Add(row);
                        else warnings.Add(row);
                    };
                }

                var doc = new XmlDocument();
                using (var reader = XmlReader.Create(declaration.OriginalDocument, settings))
                    doc.Load(reader);

                if (!doc.GetElementsByTagName("*").Cast<XmlElement>().Any(e => e.LocalName == "KodFormularza"))
                    errors.Add("Deklaracja nie zawiera kodu formularza (element KodFormularza).");
            }
            catch (XmlException ex)
            {
                errors.Add(string.Format("Linia {0}, kolumna {1}: {2}", ex.LineNumber, ex.LinePosition, ex.Message));
            }
            catch (Exception ex)
            {
                return res.Add(ex);
            }

            if (warnings.Count > 0)
                validationError = string.Join(Environment.NewLine, warnings);
            if (errors.Count > 0)
            {
                foreach (var e in errors) res.AddUserInfo(e);
                res.Add(new Exception("Deklaracja zawiera błędy (" + errors.Count + ")."));
            }
            return res;
        }

        /// <summary>The schemas of the folder in "TaxSchemaFolder" when one has the declaration's namespace, else null.</summary>
        static XmlSchemaSet SchemasFor(IElectronicTaxDeclaration declaration)
        {
            var folder = Session.Setting("TaxSchemaFolder");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return null;
            string ns;
            using (var r = declaration.OriginalDocument)
            {
                r.MoveToContent();
                ns = r.NamespaceURI;
            }
            var set = new XmlSchemaSet { XmlResolver = new XmlUrlResolver() };
            foreach (var file in Directory.GetFiles(folder, "*.xsd"))
            {
                using (var r = XmlReader.Create(file))
                {
                    var schema = XmlSchema.Read(r, null);
                    if (schema.TargetNamespace == ns)
                        set.Add(schema);
                }
            }
            return set.Count > 0 ? set : null;
        }

        /// <summary>Signs the declaration with the certificate (enveloped XML signature carrying the certificate).</summary>
        public static IResult SignDeclaration(IElectronicTaxDeclaration declaration, X509Certificate2 certificate)
        {
            var res = new CResult("TaxDeclarationsService.SignDeclaration");
            try
            {
                if (certificate == null || !certificate.HasPrivateKey)
                    throw new Exception("Certyfikat nie zawiera klucza prywatnego.");
                if (DateTime.Now < certificate.NotBefore || DateTime.Now > certificate.NotAfter)
                    throw new Exception("Certyfikat jest nieważny (ważny od " + certificate.NotBefore + " do " + certificate.NotAfter + ").");

                var doc = Load(declaration);
                ElectronicSignature.ShowDocumentBeforeSigning(doc.OuterXml);
                var keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(certificate));
                declaration.SignedDocument = Sign(doc, certificate.GetRSAPrivateKey(), keyInfo);
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        /// <summary>
        /// Signs the declaration with authorization data: they are added to the document (element
        /// DaneAutoryzujace) and the whole is signed with the service's own key, which the signature carries.
        /// </summary>
        public static IResult SignDeclaration(IElectronicTaxDeclaration declaration, IAuthorizationData authorizationData)
        {
            var res = new CResult("TaxDeclarationsService.SignDeclaration");
            try
            {
                if (authorizationData == null)
                    throw new Exception("Brak danych autoryzacyjnych.");
                authorizationData.Validate();

                var doc = Load(declaration);
                ElectronicSignature.ShowDocumentBeforeSigning(doc.OuterXml);

                const string ns = TaxGateway.AuthorizationDataNamespace;
                var ad = doc.CreateElement("DaneAutoryzujace", ns);
                void Add(string name, string value) => ad.AppendChild(doc.CreateElement(name, ns)).InnerText = value;
                if (authorizationData.IdentifierType == IdentifierType.Nip) Add("NIP", authorizationData.Nip);
                else Add("PESEL", authorizationData.Pesel);
                Add("ImiePierwsze", authorizationData.FirstName);
                Add("Nazwisko", authorizationData.LastName);
                Add("DataUrodzenia", authorizationData.DateOfBirth.ToString("yyyy-MM-dd"));
                Add("Kwota", authorizationData.AmountOfIncome.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                doc.DocumentElement.AppendChild(ad);

                if (authorizationKey == null)
                    authorizationKey = RSA.Create();
                var keyInfo = new KeyInfo();
                keyInfo.AddClause(new RSAKeyValue(authorizationKey));
                declaration.SignedDocument = Sign(doc, authorizationKey, keyInfo);
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        static XmlDocument Load(IElectronicTaxDeclaration declaration)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            using (var r = declaration.OriginalDocument)
                doc.Load(r);
            return doc;
        }

        static byte[] Sign(XmlDocument doc, AsymmetricAlgorithm key, KeyInfo keyInfo)
        {
            var signedXml = new SignedXml(doc) { SigningKey = key, KeyInfo = keyInfo };
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            var reference = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
            var ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Sends the signed declaration to the gate. On acceptance the declaration gets the reference number
        /// (Response); the answer's data is the gate that took it.
        /// </summary>
        public static InfoResult<GateType> SendDeclaration(IElectronicTaxDeclaration declaration, GateType gate)
        {
            var res = new CResult("TaxDeclarationsService.SendDeclaration");
            var signed = declaration.SignedDocument;
            if (signed == null)
            {
                res.Add(new Exception("Deklaracja nie została podpisana."));
                return new InfoResult<GateType>(res, 0, "Deklaracja nie została podpisana.", gate);
            }

            string referenceNumber, description;
            int status = TaxGateway.Send(signed, gate, out referenceNumber, out description);
            if (status == 200)
                declaration.Response = referenceNumber;
            else
                res.Add(new Exception(description));
            return new InfoResult<GateType>(res, status, description, gate);
        }

        /// <summary>Asks the gate the declaration was sent to for its UPO; on success the declaration gets the UPO XML.</summary>
        public static InfoResult RequestOfficialAcknowledgmentOfDeclarationReceipt(IElectronicTaxDeclaration declaration)
        {
            var res = new CResult("TaxDeclarationsService.RequestOfficialAcknowledgmentOfDeclarationReceipt");
            var gate = (declaration as IElectronicTaxDeclaration2)?.SendGate ?? Gate;
            string upo, description;
            int status = TaxGateway.RequestUpo(declaration.Response, gate, out upo, out description);
            if (status == 200)
                declaration.OfficialAcknowledgmentOfReceipt = upo;
            else
                res.Add(new Exception(description));
            return new InfoResult(res, status, description);
        }

        /// <summary>Asks for the UPO of each listed declaration; each answer is stored with its declaration.</summary>
        public static IResult RequestOfficialAcknowledgmentOfReceiptForSendAndNotConfirmed(List<InfoResultDeclaration> declarations)
        {
            var res = new CResult("TaxDeclarationsService.RequestOfficialAcknowledgmentOfReceiptForSendAndNotConfirmed");
            try
            {
                foreach (var d in declarations)
                    d.Result = RequestOfficialAcknowledgmentOfDeclarationReceipt(d.Declaration);
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
    }
}
