// Stand-in for the host's document kinds of the documents system (PrilaDex.DocumentsSystem): each
// kind is a repository document whose typed properties read and write its dimension values by the
// dimension Guids of the constants tree. The host's real classes read the same data from its database.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using Dimensions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using Statuses = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;

namespace PrilaDex.Documents
{
    public enum DocumentComposition
    {
        Simple,
        Composite
    }

    /// <summary>A document that may be made of other documents.</summary>
    public partial interface ICompositable
    {
        DocumentComposition Composition { get; }
    }
}

namespace PrilaDex.DocumentsSystem
{
    /// <summary>A document that can be anonymized.</summary>
    public partial interface IAnonymizable
    {
        bool IsAnonymized();
    }

    /// <summary>A document with an internal state that can be accepted or rejected.</summary>
    public partial interface IAcceptableDocument : IDocument
    {
        IIdentifier InternalStateId { get; set; }
        bool IsAccepted { get; set; }
        bool IsRejected { get; set; }
    }

    /// <summary>A document that can be sent.</summary>
    public partial interface ISendableDocument : IDocument
    {
        bool IsSent { get; set; }
        DateTime? SentDate { get; set; }
    }

    /// <summary>A sent document whose delivery the recipient confirms.</summary>
    public partial interface ISendableDocumentWithDeliverConfirmation : ISendableDocument
    {
        bool IsDelivered { get; set; }
    }

    /// <summary>A document that can be signed: its data XML is signed and kept as the signed attachment.</summary>
    public partial interface ISignableDocument : IDocument
    {
        bool IsSigned { get; set; }
    }

    public partial interface IPurchaseDocument : IAcceptableDocument { }

    public partial interface IForeignOrder : IAcceptableDocument { }

    public partial interface IOwnOrder : ISendableDocument { }

    public partial interface ISaleDocument : ISendableDocumentWithDeliverConfirmation, ISignableDocument
    {
        string Number { get; }
        bool IsElectronic { get; set; }
    }

    public partial interface IZusDeclaration : IDocument
    {
        IIdentifier InternalStateId { get; set; }
    }

    public partial interface ISendingInvoicesAgreement : ISendableDocument, ISignableDocument
    {
        string SubjectName { get; set; }
        string NIP { get; set; }
        bool IsConfirmed { get; set; }
        bool IsObjection { get; set; }
        bool IsActive { get; set; }
        DateTime? ValidFromDate { get; set; }
    }

    public partial interface IUnknownDocument : IDocument
    {
        Guid? PoohDocumentUUID { get; set; }
    }

    public partial interface IArchiveDocument : IDocument { }

    /// <summary>The dimensions every document kind of the documents system has.</summary>
    public abstract partial class DocumentsSystemDocument : RepositoryDocument, IAnonymizable, ICompositable
    {
        protected DocumentsSystemDocument(Guid documentTypeId)
        {
            DocumentTypeId = documentTypeId;
            CreatedDate = DateTime.Now;
        }

        public IIdentifier InternalStateId
        {
            get { return new CIdentifier(Get<Guid>(Dimensions.InternalState.Guid)); }
            set { Set(Dimensions.InternalState.Guid, value == null ? (object)null : value.GuidId); }
        }

        public DateTime? CreatedDate
        {
            get { return DimensionValues.ContainsKey(Dimensions.CreatedDate.Guid) ? Get<DateTime>(Dimensions.CreatedDate.Guid) : (DateTime?)null; }
            set { Set(Dimensions.CreatedDate.Guid, value); }
        }

        public string Description
        {
            get { return Name; }
            set { Name = value; }
        }

        public DocumentComposition Composition => DocumentComposition.Simple;

        /// <summary>Anonymized: the dimension says so, or the history holds the MadeAnonymous operation.</summary>
        public bool IsAnonymized() => Get<bool>(Dimensions.Anonymized.Guid)
            || History.Any(h => h.OperationTypeId == PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes.MadeAnonymous.Id);

        protected DateTime? GetDate(Guid dimension) =>
            DimensionValues.ContainsKey(dimension) ? Get<DateTime>(dimension) : (DateTime?)null;

        public override string ToString() => string.Format("{0} {1}", Id, Name);
    }

    /// <summary>A document received from a contractor that the user accepts or rejects.</summary>
    public abstract partial class AcceptableDocument : DocumentsSystemDocument, IAcceptableDocument
    {
        protected AcceptableDocument(Guid documentTypeId) : base(documentTypeId)
        {
            InternalStateId = new CIdentifier(Statuses.Registered.Guid);
        }

        public bool IsAccepted
        {
            get { return Get<bool>(Dimensions.IsAccepted.Guid); }
            set { Set(Dimensions.IsAccepted.Guid, value); }
        }

        public bool IsRejected
        {
            get { return Get<bool>(Dimensions.IsRejected.Guid); }
            set { Set(Dimensions.IsRejected.Guid, value); }
        }

        public string Number
        {
            get { return Get<string>(Dimensions.ExternalDocumentNumber.Guid) ?? Name; }
            set { Set(Dimensions.ExternalDocumentNumber.Guid, value); }
        }
    }

    public partial class PurchaseDocument : AcceptableDocument, IPurchaseDocument
    {
        public PurchaseDocument() : base(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid) { }

        /// <summary>Whether the document's signature has been checked, and its result.</summary>
        public bool IsVerified
        {
            get { return Get<bool>(Dimensions.IsVerified.Guid); }
            set { Set(Dimensions.IsVerified.Guid, value); }
        }
    }

    public partial class ForeignOrder : AcceptableDocument, IForeignOrder
    {
        public ForeignOrder() : base(DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid) { }
    }

    /// <summary>A document the company sends out.</summary>
    public abstract partial class SendableDocument : DocumentsSystemDocument, ISendableDocument
    {
        protected SendableDocument(Guid documentTypeId) : base(documentTypeId) { }

        public bool IsSent
        {
            get { return Get<bool>(Dimensions.IsSent.Guid); }
            set { Set(Dimensions.IsSent.Guid, value); }
        }

        public DateTime? SentDate
        {
            get { return GetDate(Dimensions.SentDate.Guid); }
            set { Set(Dimensions.SentDate.Guid, value); }
        }

        public string RecipientEmail
        {
            get { return Get<string>(Dimensions.RecipientEmail.Guid); }
            set { Set(Dimensions.RecipientEmail.Guid, value); }
        }
    }

    public partial class OwnOrder : SendableDocument, IOwnOrder
    {
        public OwnOrder() : base(DocumentsHierarchy.Types.Own.OwnOrders.Guid) { }
    }

    public partial class SaleDocument : SendableDocument, ISaleDocument
    {
        public SaleDocument() : base(DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
        {
            IsElectronic = true;
        }

        public string Number
        {
            get { return Get<string>(Dimensions.OwnDocumentNumber.Guid) ?? Name; }
            set { Set(Dimensions.OwnDocumentNumber.Guid, value); }
        }

        public bool IsElectronic
        {
            get { return Get<bool>(Dimensions.IsElectronic.Guid); }
            set { Set(Dimensions.IsElectronic.Guid, value); }
        }

        public bool IsSigned
        {
            get { return Get<bool>(Dimensions.IsSigned.Guid); }
            set { Set(Dimensions.IsSigned.Guid, value); }
        }

        public bool IsDelivered
        {
            get { return Get<bool>(Dimensions.IsDelivered.Guid); }
            set { Set(Dimensions.IsDelivered.Guid, value); }
        }
    }

    public partial class ZusDeclaration : DocumentsSystemDocument, IZusDeclaration
    {
        public ZusDeclaration() : base(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid)
        {
            InternalStateId = new CIdentifier(Statuses.New.Guid);
        }
    }

    public partial class SendingInvoicesAgreement : SendableDocument, ISendingInvoicesAgreement
    {
        public SendingInvoicesAgreement() : base(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid) { }

        /// <summary>The contractor the agreement belongs to (its subject in the role Recipient); null when made outside a contractor's scope.</summary>
        public Guid? ContractorId { get; set; }

        public string SubjectName
        {
            get { return Get<string>(Dimensions.SubjectName.Guid); }
            set { Set(Dimensions.SubjectName.Guid, value); }
        }

        public string NIP
        {
            get { return Get<string>(Dimensions.NIP.Guid); }
            set { Set(Dimensions.NIP.Guid, value); }
        }

        public bool IsConfirmed
        {
            get { return Get<bool>(Dimensions.IsConfirmed.Guid); }
            set { Set(Dimensions.IsConfirmed.Guid, value); }
        }

        /// <summary>True when the contractor objects to receiving electronic invoices (a declined agreement).</summary>
        public bool IsObjection
        {
            get { return Get<bool>(Dimensions.IsObjection.Guid); }
            set { Set(Dimensions.IsObjection.Guid, value); }
        }

        public bool IsActive
        {
            get { return Get<bool>(Dimensions.IsActive.Guid); }
            set { Set(Dimensions.IsActive.Guid, value); }
        }

        public bool IsSigned
        {
            get { return Get<bool>(Dimensions.IsSigned.Guid); }
            set { Set(Dimensions.IsSigned.Guid, value); }
        }

        public DateTime? ValidFromDate
        {
            get { return GetDate(Dimensions.ValidFromDate.Guid); }
            set { Set(Dimensions.ValidFromDate.Guid, value); }
        }

        public DateTime? ValidToDate
        {
            get { return GetDate(Dimensions.ValidToDate.Guid); }
            set { Set(Dimensions.ValidToDate.Guid, value); }
        }
    }

    public partial class UnknownDocument : DocumentsSystemDocument, IUnknownDocument
    {
        public UnknownDocument() : base(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid) { }

        /// <summary>The id of the B2B exchange's document this one was received as, if any.</summary>
        public Guid? PoohDocumentUUID
        {
            get { return DimensionValues.ContainsKey(Dimensions.PoohDocumentUUID.Guid) ? Get<Guid>(Dimensions.PoohDocumentUUID.Guid) : (Guid?)null; }
            set { Set(Dimensions.PoohDocumentUUID.Guid, value); }
        }
    }

    public partial class ArchiveDocument : DocumentsSystemDocument, IArchiveDocument
    {
        public ArchiveDocument() : base(DocumentsHierarchy.Types.Archive.Guid) { }
    }

    /// <summary>Makes a new, empty document of the kind that serves a document type.</summary>
    public static partial class DocumentKinds
    {
        static readonly Dictionary<Guid, Func<RepositoryDocument>> kinds = new Dictionary<Guid, Func<RepositoryDocument>>
        {
            { DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid, () => new PurchaseDocument() },
            { DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid, () => new ForeignOrder() },
            { DocumentsHierarchy.Types.Own.OwnOrders.Guid, () => new OwnOrder() },
            { DocumentsHierarchy.Types.Own.SaleDocuments.Guid, () => new SaleDocument() },
            { DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid, () => new SendingInvoicesAgreement() },
            { DocumentsHierarchy.Types.Others.UnknownDocuments.Guid, () => new UnknownDocument() },
            { DocumentsHierarchy.Types.Archive.Guid, () => new ArchiveDocument() },
            { DocumentsHierarchy.Types.Own.Declarations.Zus.Guid, () => new ZusDeclaration() },
        };

        /// <summary>The document types this stand-in has a kind for.</summary>
        public static IEnumerable<Guid> DocumentTypes => kinds.Keys;

        /// <summary>A new document of that type, or null when no kind here serves it.</summary>
        public static RepositoryDocument Create(Guid documentTypeId)
        {
            return kinds.TryGetValue(documentTypeId, out var make) ? make() : null;
        }
    }
}
