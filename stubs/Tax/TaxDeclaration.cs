// Stand-in for the host's tax declaration document kind (PrilaDex.DocumentsSystem): a repository
// document whose typed properties read and write its dimension values, and whose declaration XML,
// signed XML and UPO are its attachments. The host's real class reads the same data from its database.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.ElectronicTaxDeclarations;
using Dimensions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using HostAttachment = Lorvomex.Host.Attachment;
using Attachment = PrilaDex.Documents.Attachment;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>The taxpayer named in a declaration.</summary>
    public partial interface ITaxPayer
    {
        string Name { get; }
        string Nip { get; }
        string Pesel { get; }
        string FirstName { get; }
        string LastName { get; }
        DateTime? DateOfBirth { get; }
    }

    public partial interface ITaxDeclaration : IDocument
    {
        string Number { get; }
        string Module { get; set; }
        string DocumentNameToModulesRecognition { get; set; }
        string Description { get; set; }
        ITaxPayer TaxPayer { get; }

        bool IsValid { get; set; }
        bool IsSigned { get; set; }
        bool IsSent { get; set; }
        bool IsConfirmed { get; set; }
        bool IsRejected { get; set; }
        int ErrorCode { get; set; }
        string ErrorDescription { get; set; }
        string RejectReason { get; set; }
        string ReferenceNumber { get; set; }
        GateType GateType { get; set; }
        DateTime? SentDate { get; set; }
        DateTime? ConfirmationDate { get; set; }
        Guid SignedById { get; set; }
        Guid SentById { get; set; }

        /// <summary>The declaration XML.</summary>
        Attachment OriginalContent { get; }
        /// <summary>The signed declaration XML.</summary>
        Attachment SignedContent { get; set; }
        /// <summary>The official acknowledgment of receipt (UPO).</summary>
        Attachment Upo { get; set; }
        /// <summary>The certificate of the signature, null when the declaration was signed with authorization data or is unsigned.</summary>
        X509Certificate2 Certificate { get; }
    }

    public partial interface ITaxDeclaration2 : ITaxDeclaration
    {
        Guid? EDeclarationGuid { get; set; }
    }

    public partial class TaxDeclaration : DocumentsSystemDocument, ITaxDeclaration2
    {
        string number;
        ITaxPayer taxPayer;

        public TaxDeclaration() : base(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid)
        {
            UpdateInternalState();
        }

        /// <summary>A new declaration made from its XML (what the host's modules do when they hand a declaration over).</summary>
        public TaxDeclaration(byte[] xml, string name, string module) : this()
        {
            var doc = new XmlDocument();
            doc.Load(new MemoryStream(xml));
            Name = name;
            Module = module;
            DocumentNameToModulesRecognition = name;
            Attachments.Add(new HostAttachment { Name = name, ContentTypeId = DataContentType, Content = xml });

            Set(Dimensions.FormCode.Guid, Text(doc, "KodFormularza"));
            var variant = Text(doc, "WariantFormularza");
            if (short.TryParse(variant, out var v)) Set(Dimensions.FormVariant.Guid, v);
            if (int.TryParse(Text(doc, "Rok"), out var year)) Set(Dimensions.Year.Guid, year);
            if (short.TryParse(Text(doc, "Miesiac"), out var month)) Set(Dimensions.Month.Guid, month);
            if (short.TryParse(Text(doc, "Kwartal"), out var quarter)) Set(Dimensions.Quarter.Guid, quarter);
            if (short.TryParse(Text(doc, "CelZlozenia"), out var purpose)) Set(Dimensions.SubmittingPurpose.Guid, purpose);
            Set(Dimensions.TaxOfficeCode.Guid, Text(doc, "KodUrzedu"));
        }

        static Guid DataContentType => PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid;
        static Guid SignedContentType => DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid;
        static Guid UpoContentType => DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid;

        /// <summary>The text of the first element with that local name, or null.</summary>
        internal static string Text(XmlDocument doc, string localName)
        {
            return doc.GetElementsByTagName("*").Cast<XmlElement>().FirstOrDefault(e => e.LocalName == localName)?.InnerText;
        }

        public string Number
        {
            get { return number ?? Id?.Id.ToString(); }
            set { number = value; }
        }

        /// <summary>The form's code (e.g. VAT-7), read from the declaration.</summary>
        public string FormCode
        {
            get { return Get<string>(Dimensions.FormCode.Guid); }
            set { Set(Dimensions.FormCode.Guid, value); }
        }

        public string Module
        {
            get { return Get<string>(Dimensions.Module.Guid); }
            set { Set(Dimensions.Module.Guid, value); }
        }

        public string DocumentNameToModulesRecognition
        {
            get { return Get<string>(Dimensions.DocumentNameToModulesRecognition.Guid); }
            set { Set(Dimensions.DocumentNameToModulesRecognition.Guid, value); }
        }

        /// <summary>The taxpayer: set by the host, else read from the declaration XML (its first NIP/PESEL, names and full name).</summary>
        public ITaxPayer TaxPayer
        {
            get { return taxPayer ?? TaxPayerFromXml(); }
            set { taxPayer = value; }
        }

        ITaxPayer TaxPayerFromXml()
        {
            var xml = ContentOf(DataContentType);
            if (xml == null) return null;
            var doc = new XmlDocument();
            doc.Load(new MemoryStream(xml));
            DateTime birth;
            var p = new TaxPayer
            {
                Nip = Text(doc, "NIP"),
                Pesel = Text(doc, "PESEL"),
                FirstName = Text(doc, "ImiePierwsze"),
                LastName = Text(doc, "Nazwisko"),
                DateOfBirth = DateTime.TryParse(Text(doc, "DataUrodzenia"), out birth) ? birth : (DateTime?)null,
                FullName = Text(doc, "PelnaNazwa"),
            };
            return p.Name == null && p.Nip == null && p.Pesel == null ? null : p;
        }

        public bool IsValid
        {
            get { return Get<bool>(Dimensions.IsValid.Guid); }
            set { Set(Dimensions.IsValid.Guid, value); UpdateInternalState(); }
        }

        public bool IsSigned
        {
            get { return Get<bool>(Dimensions.IsSigned.Guid); }
            set { Set(Dimensions.IsSigned.Guid, value); UpdateInternalState(); }
        }

        public bool IsSent
        {
            get { return Get<bool>(Dimensions.IsSent.Guid); }
            set { Set(Dimensions.IsSent.Guid, value); UpdateInternalState(); }
        }

        public bool IsConfirmed
        {
            get { return Get<bool>(Dimensions.IsConfirmed.Guid); }
            set { Set(Dimensions.IsConfirmed.Guid, value); UpdateInternalState(); }
        }

        public bool IsRejected
        {
            get { return Get<bool>(Dimensions.IsRejected.Guid); }
            set { Set(Dimensions.IsRejected.Guid, value); UpdateInternalState(); }
        }

        public bool IsSendingCommissioned
        {
            get { return Get<bool>(Dimensions.IsSendingCommissioned.Guid); }
            set { Set(Dimensions.IsSendingCommissioned.Guid, value); }
        }

        public int ErrorCode
        {
            get { return Get<int>(Dimensions.ErrorCode.Guid); }
            set { Set(Dimensions.ErrorCode.Guid, value); UpdateInternalState(); }
        }

        public string ErrorDescription
        {
            get { return Get<string>(Dimensions.ErrorDescription.Guid); }
            set { Set(Dimensions.ErrorDescription.Guid, value); }
        }

        public string RejectReason
        {
            get { return Get<string>(Dimensions.RejectReason.Guid); }
            set { Set(Dimensions.RejectReason.Guid, value); }
        }

        public string ReferenceNumber
        {
            get { return Get<string>(Dimensions.ReferenceNumber.Guid); }
            set { Set(Dimensions.ReferenceNumber.Guid, value); }
        }

        /// <summary>The gate the declaration was sent through (dimension MFGateType, an Int16).</summary>
        public GateType GateType
        {
            get { return (GateType)Get<short>(Dimensions.MFGateType.Guid); }
            set { Set(Dimensions.MFGateType.Guid, (short)value); }
        }

        public DateTime? SentDate
        {
            get { return Get<DateTime?>(Dimensions.SentDate.Guid); }
            set { Set(Dimensions.SentDate.Guid, value); }
        }

        public DateTime? ConfirmationDate
        {
            get { return Get<DateTime?>(Dimensions.ConfirmationDate.Guid); }
            set { Set(Dimensions.ConfirmationDate.Guid, value); }
        }

        public Guid SignedById
        {
            get { return Get<Guid>(Dimensions.SignedBy.Guid); }
            set { Set(Dimensions.SignedBy.Guid, value); }
        }

        public Guid SentById
        {
            get { return Get<Guid>(Dimensions.SentBy.Guid); }
            set { Set(Dimensions.SentBy.Guid, value); }
        }

        public Guid? EDeclarationGuid
        {
            get { return Get<Guid?>(Dimensions.EDeclarationGuid.Guid); }
            set { Set(Dimensions.EDeclarationGuid.Guid, value); }
        }

        public DateTime? EDeclarationSentDate
        {
            get { return Get<DateTime?>(Dimensions.EDeclarationSentDate.Guid); }
            set { Set(Dimensions.EDeclarationSentDate.Guid, value); }
        }

        public string EDeclarationState
        {
            get { return Get<string>(Dimensions.EDeclarationState.Guid); }
            set { Set(Dimensions.EDeclarationState.Guid, value); }
        }

        /// <summary>Whether the declaration changed in the e-declarations cloud since it was sent there.</summary>
        public bool EDeclarationModified
        {
            get { return Get<bool>(Dimensions.EDeclarationModified.Guid); }
            set { Set(Dimensions.EDeclarationModified.Guid, value); }
        }

        /// <summary>When the last sending to the e-declarations cloud was started (kept with the object, no dimension).</summary>
        public DateTime? EDeclarationIsSendingDateLastTry { get; set; }

        /// <summary>When the last status request to the e-declarations cloud was started (kept with the object, no dimension).</summary>
        public DateTime? EDeclarationIsGettingStatusesDateLastTry { get; set; }

        /// <summary>The internal status follows the flags: confirmed, rejected, sent, signed, valid, invalid (failed verification) or new.</summary>
        void UpdateInternalState()
        {
            var s = DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid;
            if (IsConfirmed) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Guid;
            else if (IsRejected) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid;
            else if (IsSent) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid;
            else if (IsSigned) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Guid;
            else if (IsValid) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Guid;
            else if (ErrorCode == 2) s = DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid;
            Set(Dimensions.InternalState.Guid, s);
        }

        byte[] ContentOf(Guid contentType)
        {
            return Attachments.LastOrDefault(a => a.ContentTypeId == contentType)?.Content;
        }

        Attachment AttachmentOf(Guid contentType, AttachmentType type)
        {
            var a = Attachments.LastOrDefault(x => x.ContentTypeId == contentType);
            return a == null ? null : new Attachment(type, a.Name, new XmlAttachmentContentFormat(), null, new MemoryStream(a.Content), "");
        }

        void SetAttachment(Guid contentType, Attachment value)
        {
            Attachments.RemoveAll(a => a.ContentTypeId == contentType);
            if (value == null) return;
            var ms = new MemoryStream();
            if (value.Content.CanSeek) value.Content.Position = 0;
            value.Content.CopyTo(ms);
            Attachments.Add(new HostAttachment { Name = value.Name, ContentTypeId = contentType, Content = ms.ToArray() });
        }

        public Attachment OriginalContent => AttachmentOf(DataContentType, AttachmentType.XML_Content);

        public Attachment SignedContent
        {
            get { return AttachmentOf(SignedContentType, AttachmentType.Signed_Content); }
            set { SetAttachment(SignedContentType, value); }
        }

        public Attachment Upo
        {
            get { return AttachmentOf(UpoContentType, AttachmentType.Signed_Content); }
            set { SetAttachment(UpoContentType, value); }
        }

        /// <summary>The X.509 certificate carried in the signature of the signed content.</summary>
        public X509Certificate2 Certificate
        {
            get
            {
                var signed = ContentOf(SignedContentType);
                if (signed == null) return null;
                var doc = new XmlDocument();
                doc.Load(new MemoryStream(signed));
                var cert = doc.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#").Cast<XmlElement>().FirstOrDefault();
                return cert == null ? null : new X509Certificate2(Convert.FromBase64String(cert.InnerText));
            }
        }
    }

    /// <summary>The taxpayer data of a declaration.</summary>
    public partial class TaxPayer : ITaxPayer
    {
        public string FullName { get; set; }
        public string Name => FullName ?? (FirstName != null || LastName != null ? (FirstName + " " + LastName).Trim() : null);
        public string Nip { get; set; }
        public string Pesel { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
    }
}
