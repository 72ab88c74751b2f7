/*
 * Describes the sale-document type to the documents system with fixed lists and fixed identity
 * values. The constructor does all the work once. It parses the filter schema from an embedded
 * resource string. It then appends the supported attachment content types, link types, subject
 * roles, statuses and actions, each keyed by a Guid from the shared dictionaries. The overriding
 * properties hand back those same instances on every read. Identity values come straight from the
 * static SaleDocuments hierarchy entry, and no code here adds to the lists after construction.
 */
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    /// Definicja dokumentów sprzedaży.
    /// </summary>
    public class SaleDocumentDefinition : InstallableAndRegistrableDocumentType, IDisposable
    {
        /// <summary>
        /// Schemat danych filtrów dla dokumentów sprzedaży.
        /// </summary>
        private XmlSchema filterSchema;

        /// <summary>
        /// Typy treści.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();

        /// <summary>
        /// Role danych dokumentu.
        /// </summary>
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();

        /// <summary>
        /// Typy powiązań.
        /// </summary>
        private List<InstallableSupportedDocumentLinkType> linkTypes = new List<InstallableSupportedDocumentLinkType>();

        /// <summary>
        /// Możliwe stany dokumentu.
        /// </summary>
        private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();

        /// <summary>
        /// Możliwe akcje.
        /// </summary>
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        /// <summary>
        /// Inicjalizacja definicji dokumentów sprzedaży.
        /// </summary>
        public SaleDocumentDefinition()
            : base()
        {
            // The schema is parsed once here and cached in filterSchema, so FilterSchema hands out
            // one shared instance. With a null validation handler, XmlSchema.Read throws on a
            // malformed schema, so the whole constructor fails instead of leaving the field null.
            this.filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.SalesDocFilters), null);

            // This is the only attachment entry built with four arguments: DocumentData paired
            // with the DocumentSchema Guid, a null third value and true. The order of these Add
            // calls is the order callers see when enumerating AttachmentContentTypes.
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid,
                Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentSchema.Guid,
                null, true));
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid, true));
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid, true));

            // This entry is registered with false, while the three entries above pass true;
            // changing the flag here affects only this content type.
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.FixedContractorSendContent.Guid,
                false));

            // Original, correction and duplicate are the three link types LinkTypes yields for
            // this document type.
            this.linkTypes.Add(new InstallableSupportedDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Guid));
            this.linkTypes.Add(new InstallableSupportedDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Guid));
            this.linkTypes.Add(new InstallableSupportedDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Guid));

            // Issuer and Recipient are both added with true.
            this.subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid, true));
            this.subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid, true));

            // Thirteen statuses follow, grouped by status type: four Internal (New,
            // AccountAssigned, FKBuffer, AccountPosted), then seven External, then two Canceling.
            // Each entry pairs a status Guid with its type Guid, so moving a status to another
            // group means changing only its second argument.
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));

            // The External group is Paper, Electronic, Signed, Sent, Delivered, Confirmed and
            // Rejected, in that order.
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));

            // The Canceling group holds Canceled and also InWorkflow; both carry the Canceling
            // type Guid.
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Guid));
            this.statuses.Add(new InstallableSupportedDocumentStatus(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Guid));

            // Every sale action wraps its DocumentActionsDefinition handler in a lambda that calls
            // ForteCommonActions.PerformActionInNotAnonymized, forwarding a and b unchanged,
            // instead of registering the handler directly. Each entry also carries its own enabled
            // check and an icon resource.
            this.actions.Add(new RegistrableSupportedDocumentAction(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Sign.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SignSaleDocuments); }, DocumentActionsDefinition.SaleDocumentSignEnabled, PublicImageResource.Qualification_16));
            // SendToContractor and the plain Send below share the enabled check
            // SaleDocumentsSendEnabled but run different handlers, so changing that check affects
            // both actions.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.SendToContractor.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendDocumentsToContractor); }, DocumentActionsDefinition.SaleDocumentsSendEnabled, PublicImageResource.SendToContractor_16));
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendDocuments); }, DocumentActionsDefinition.SaleDocumentsSendEnabled, PublicImageResource.Send_16));
            // RefreshPoolStatus is gated by RefreshPoolStatusEnabled rather than a sale-specific
            // check.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.RefreshPoolStatus.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.RefreshPoolStatus); }, DocumentActionsDefinition.RefreshPoolStatusEnabled, PublicImageResource.Refresh_16));
            // Show runs the shared PreviewDocument handler; this makes five sale actions in all.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument); }, DocumentActionsDefinition.SaleDocumentPreviewEnabled, PublicImageResource.Preview_16));
        }

        /// <summary>
        /// Identity values come from the static SaleDocuments entry of the Own branch.
        /// ParentUniqueId returns the Own branch Guid itself, which places this type under it.
        /// </summary>
        public override Guid UniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.Guid; } }
        public override string Symbol { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.Symbol; } }
        public override string Name { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.Name; } }
        public override string Description { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.Description; } }
        public override Guid ElementUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.ElementGuid; } }
        public override Guid ParentUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Guid; } }
        public override Guid ClassificationUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Guid; } }
        /// <summary>
        /// The provider and the editing control are returned as Type objects, not instances;
        /// CanEditDocument is fixed at true.
        /// </summary>
        public override Type DocumentProvider { get { return typeof(PrilaDex.DocumentsSystem.SaleDocumentProvider); } }
        public override bool CanEditDocument { get { return true; } }
        public override Type DocumentControl { get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.SalesDocControl); } }
        public override string Text { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.SaleDocuments.Text; } }
        public override System.Drawing.Image Image { get { return PrilaDex.DocumentsSystem.UI.DisplayResource.Own_sales_16; } }
        /// <summary>
        /// Each read builds a new XmlReader over a fresh StringReader, so every caller gets an
        /// unread reader at the start of the resource text and is responsible for disposing it.
        /// </summary>
        public override System.Xml.XmlReader DisplayDefinition { get { return System.Xml.XmlReader.Create(new StringReader(FortePluginResources.SaleDocType)); } }
        /// <summary>
        /// Unlike DisplayDefinition, this returns the single schema parsed in the constructor.
        /// </summary>
        public override XmlSchema FilterSchema { get { return this.filterSchema; } }
        /// <summary>
        /// These properties return the private lists themselves typed as IEnumerable, not copies;
        /// their contents are those set by the constructor.
        /// </summary>
        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes { get { return attachmentTypes; } }
        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles { get { return subjectRoles; } }
        public override IEnumerable<InstallableSupportedDocumentLinkType> LinkTypes { get { return linkTypes; } }
        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses { get { return statuses; } }
        public override IEnumerable<RegistrableSupportedDocumentAction> Actions { get { return actions; } }

        /// <summary>
        /// Implements IDisposable with an empty body; none of the fields held here is disposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
