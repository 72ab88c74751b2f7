// Stand-in for the host's JPK report documents: a JPK report (and its JPK V7 kind) is a repository
// document whose typed properties read and write its dimension values; the report's UPO is kept as
// one of its attachments.
using System;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using PrilaDex.ElectronicTaxDeclarations;
using Dims = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>How a JPK report is authorized when it is sent (the JpkAuthorization setting holds a member name).</summary>
    public enum AuthorizationType
    {
        Administrator,
        AuthorizedByToken,
        BySelfSignatureWithXAdESXmld,
        JpkPunktualny
    }

    /// <summary>A JPK report as the actions see it.</summary>
    public partial interface IJpkReport : IDocument
    {
        string FormCode { get; set; }
        DateTime? FromDate { get; set; }
        DateTime? ToDate { get; set; }
        int? Sequence { get; set; }
        string HyperLink { get; set; }
        string ReferenceNumber { get; set; }
        bool IsSent { get; set; }
        bool IsSending { get; set; }
        bool IsConfirmed { get; set; }
        bool IsRejected { get; set; }
        Guid? EDeclarationGuid { get; set; }
        PrilaDex.Documents.Attachment Upo { get; set; }
    }

    /// <summary>A JPK report stored in the repository.</summary>
    public partial class JpkReport : DocumentsSystemDocument, IJpkReport
    {
        public JpkReport() : this(DocumentsHierarchy.Types.Jpk.Guid)
        {
        }

        protected JpkReport(Guid documentTypeId) : base(documentTypeId)
        {
        }

        public string FormCode { get => Get<string>(Dims.FormCode.Guid); set => Set(Dims.FormCode.Guid, value); }
        public string Module { get => Get<string>(Dims.Module.Guid); set => Set(Dims.Module.Guid, value); }
        public string NIP { get => Get<string>(Dims.NIP.Guid); set => Set(Dims.NIP.Guid, value); }
        public DateTime? FromDate { get => Value<DateTime>(Dims.FromDate.Guid); set => Set(Dims.FromDate.Guid, value); }
        public DateTime? ToDate { get => Value<DateTime>(Dims.ToDate.Guid); set => Set(Dims.ToDate.Guid, value); }

        /// <summary>The report's sequence number in its period (an Int16 dimension).</summary>
        public int? Sequence
        {
            get => Value<short>(Dims.Sequence.Guid);
            set => Set(Dims.Sequence.Guid, value.HasValue ? (object)(short)value.Value : null);
        }

        /// <summary>The path of the report's XML file.</summary>
        public string HyperLink { get => Get<string>(Dims.Hyperlink.Guid); set => Set(Dims.Hyperlink.Guid, value); }
        public string MetadataHyperLink { get => Get<string>(Dims.MetadataHyperLink.Guid); set => Set(Dims.MetadataHyperLink.Guid, value); }
        public string SignedMetadataHyperLink { get => Get<string>(Dims.SignedMetadataHyperLink.Guid); set => Set(Dims.SignedMetadataHyperLink.Guid, value); }
        public string Authorization { get => Get<string>(Dims.Authorization.Guid); set => Set(Dims.Authorization.Guid, value); }

        public string ReferenceNumber { get => Get<string>(Dims.ReferenceNumber.Guid); set => Set(Dims.ReferenceNumber.Guid, value); }
        public bool IsSent { get => Flag(Dims.IsSent.Guid); set => Set(Dims.IsSent.Guid, value); }
        public bool IsSending { get => Flag(Dims.IsSending.Guid); set => Set(Dims.IsSending.Guid, value); }
        public bool IsUnsend { get => Flag(Dims.IsUnsend.Guid); set => Set(Dims.IsUnsend.Guid, value); }
        public bool IsConfirmed { get => Flag(Dims.IsConfirmed.Guid); set => Set(Dims.IsConfirmed.Guid, value); }
        public bool IsRejected { get => Flag(Dims.IsRejected.Guid); set => Set(Dims.IsRejected.Guid, value); }
        public bool IsGeneratingMetadata { get => Flag(Dims.IsGeneratingMetadata.Guid); set => Set(Dims.IsGeneratingMetadata.Guid, value); }
        public string RejectReason { get => Get<string>(Dims.RejectReason.Guid); set => Set(Dims.RejectReason.Guid, value); }
        public int? ErrorCode { get => Value<int>(Dims.ErrorCode.Guid); set => Set(Dims.ErrorCode.Guid, value); }
        public string ErrorDescription { get => Get<string>(Dims.ErrorDescription.Guid); set => Set(Dims.ErrorDescription.Guid, value); }
        public DateTime? SentDate { get => Value<DateTime>(Dims.SentDate.Guid); set => Set(Dims.SentDate.Guid, value); }
        public DateTime? LastSentDate { get => Value<DateTime>(Dims.LastSentDate.Guid); set => Set(Dims.LastSentDate.Guid, value); }
        public DateTime? ConfirmationDate { get => Value<DateTime>(Dims.ConfirmationDate.Guid); set => Set(Dims.ConfirmationDate.Guid, value); }

        /// <summary>The gate the report was sent to (the Int16 dimension MFGateType).</summary>
        public GateType GateType
        {
            get => (GateType)(Value<short>(Dims.MFGateType.Guid) ?? 0);
            set => Set(Dims.MFGateType.Guid, (short)value);
        }

        public Guid? EDeclarationGuid { get => Value<Guid>(Dims.EDeclarationGuid.Guid); set => Set(Dims.EDeclarationGuid.Guid, value); }
        public DateTime? EDeclarationSentDate { get => Value<DateTime>(Dims.EDeclarationSentDate.Guid); set => Set(Dims.EDeclarationSentDate.Guid, value); }
        public string EDeclarationState { get => Get<string>(Dims.EDeclarationState.Guid); set => Set(Dims.EDeclarationState.Guid, value); }

        /// <summary>When the report was last queued for 'eDeklaracje w Chmurze' (kept with the document, no dimension).</summary>
        public DateTime? EDeclarationIsSendingDateLastTry { get; set; }

        /// <summary>When statuses were last asked for (kept with the document, no dimension).</summary>
        public DateTime? EDeclarationIsGettingStatusesDateLastTry { get; set; }

        /// <summary>The UPO: the attachment of the Upo content type, read as a fresh stream.</summary>
        public PrilaDex.Documents.Attachment Upo
        {
            get
            {
                var a = Attachments.FirstOrDefault(x => x.ContentTypeId == UpoContentType);
                return a == null ? null : new PrilaDex.Documents.Attachment(AttachmentType.XML_Content, a.Name,
                    new AttachmentContentType(new CIdentifier(UpoContentType)), new MemoryStream(a.Content), null);
            }
            set
            {
                Attachments.RemoveAll(x => x.ContentTypeId == UpoContentType);
                if (value != null)
                    Attachments.Add(new Lorvomex.Host.Attachment { Name = value.Name, ContentTypeId = UpoContentType, Content = value.ReadAll() });
            }
        }

        /// <summary>The report's XML: the file its hyperlink names, else its document data attachment.</summary>
        public byte[] ReadReport()
        {
            if (!string.IsNullOrEmpty(HyperLink) && File.Exists(HyperLink))
                return File.ReadAllBytes(HyperLink);
            var data = Attachments.FirstOrDefault(x => x.ContentTypeId != UpoContentType);
            if (data == null)
                throw new FileNotFoundException(string.Format("Nie można znaleźć pliku raportu JPK '{0}'.", HyperLink), HyperLink);
            return data.Content;
        }

        static Guid UpoContentType => DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid;

        protected bool Flag(Guid dimension) => DimensionValues.TryGetValue(dimension, out var v) && v is bool b && b;

        /// <summary>A dimension value of a value type, converted from what is stored; null when unset.</summary>
        protected T? Value<T>(Guid dimension) where T : struct
        {
            if (!DimensionValues.TryGetValue(dimension, out var v) || v == null) return null;
            if (v is T t) return t;
            if (typeof(T) == typeof(Guid)) return (T)(object)Guid.Parse(v.ToString());
            if (typeof(T) == typeof(DateTime) && v is string s) return (T)(object)DateTime.Parse(s);
            return (T)Convert.ChangeType(v, typeof(T));
        }
    }

    /// <summary>A JPK V7 report.</summary>
    public partial class JpkVat7Report : JpkReport
    {
        public JpkVat7Report() : base(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid)
        {
        }

        /// <summary>Whether the taxpayer is a natural person (only those may authorize with authorization data).</summary>
        public bool? IsNaturalPerson { get => Value<bool>(Dims.IsNaturalPerson.Guid); set => Set(Dims.IsNaturalPerson.Guid, value); }
    }
}
