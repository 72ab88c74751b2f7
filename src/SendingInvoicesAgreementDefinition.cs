/*
 * Describes the invoice-sending agreement type to the documents system. The constructor parses the
 * agreement filter schema and fills fixed lists of attachment content types, actions and subject
 * roles. The overriding properties return those lists and fixed identity values from the
 * Others.SendingInvoicesAgreements hierarchy entry. This type allows creating documents and
 * registers eight actions, including create and delete. It overrides neither Statuses nor
 * LinkTypes, so both come from InstallableAndRegistrableDocumentType, and it does not implement
 * IDisposable.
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
    /// Definicja umów o wysyłce faktur.
    /// </summary>
    public class SendingInvoicesAgreementDefinition : InstallableAndRegistrableDocumentType
    {
        /// <summary>
        /// Schemat danych filtrów dla umów o wysyłce faktur.
        /// </summary>
        private XmlSchema filterSchema;

        /// <summary>
        /// Typy treści.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();

        /// <summary>
        /// Możliwe akcje.
        /// </summary>
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        /// <summary>
        /// Role danych dokumentu.
        /// </summary>
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();

        /// <summary>
        /// Inicjalizacja definicji umów o wysyłce faktur.
        /// </summary>
        public SendingInvoicesAgreementDefinition()
            : base()
        {
            // The schema is parsed once from the AgreementsDocFilters resource. No validation
            // handler is given, so a malformed schema makes XmlSchema.Read throw and construction
            // fails.
            this.filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.AgreementsDocFilters), null);

            // DocumentData is registered with the two-argument form and true, without the
            // DocumentSchema pairing used for sale documents.
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, true));
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid, true));

            // The send-content type is the only attachment entry flagged false.
            this.attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.FixedContractorSendContent.Guid,
                false));

            // Create and Delete register their DocumentActionsDefinition delegates directly. The
            // other six actions wrap theirs in a lambda calling
            // ForteCommonActions.PerformActionInNotAnonymized, forwarding a and b unchanged. A new
            // action must choose one of these two paths, since they call different code.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Create.Guid, DocumentActionsDefinition.AddNewAgreement, DocumentActionsDefinition.AgreementsAddEnabled, PublicImageResource.Add_16));
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Sign.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SignAgreements); }, DocumentActionsDefinition.AgreementsSignEnabled, PublicImageResource.Qualification_16));
            // Send reuses the generic SendDocuments handler but is gated by the agreement-specific
            // AgreementsSendEnabled check.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendDocuments); }, DocumentActionsDefinition.AgreementsSendEnabled, PublicImageResource.Send_16));
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Confirm.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.ConfirmAgreements); }, DocumentActionsDefinition.AgreementsConfirmEnabled, PublicImageResource.Confirm_16));
            // Resign runs UnConfirmAgreements and is gated by AgreementsDeclineEnabled, so the
            // action, handler and check carry three different names.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Resign.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.UnConfirmAgreements); }, DocumentActionsDefinition.AgreementsDeclineEnabled, PublicImageResource.Resignation_16));
            // InvertActivity runs InvertActivityAgreements and shows the ReverseSelection image.
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.InvertActivity.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.InvertActivityAgreements); }, DocumentActionsDefinition.AgreementsInvertActivityEnabled, PublicImageResource.ReverseSelection));
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteAgreements, DocumentActionsDefinition.AgreementsDeleteEnabled, PublicImageResource.Delete_16));
            this.actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument); }, DocumentActionsDefinition.AgreementsPreviewEnabled, PublicImageResource.Preview_16));

            // Recipient is the only subject role registered; there is no Issuer entry here.
            this.subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid, true));
        }

        /// <summary>
        /// Identity values come from the Others.SendingInvoicesAgreements entry, and ParentUniqueId
        /// places the type under the Others branch.
        /// </summary>
        public override Guid UniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid; } }
        public override string Symbol { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Symbol; } }
        public override string Name { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Name; } }
        public override string Description { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Description; } }
        public override Guid ElementUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.ElementGuid; } }
        public override Guid ParentUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.Guid; } }
        public override Guid ClassificationUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid; } }
        public override Type DocumentProvider { get { return typeof(PrilaDex.DocumentsSystem.SendingInvoicesAgreementProvider); } }
        /// <summary>
        /// Creation is enabled, and NewDocumentControl returns null rather than a control type.
        /// </summary>
        public override bool CanCreateDocument { get { return true; } }
        public override Type NewDocumentControl { get { return null; } }
        public override bool CanEditDocument { get { return true; } }
        public override Type DocumentControl { get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.SendingDocsAgreementControl); } }
        public override string Text { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Text; } }
        public override System.Drawing.Image Image { get { return PrilaDex.DocumentsSystem.UI.DisplayResource.Other_agreements_16; } }
        /// <summary>
        /// Each read creates a new XmlReader over a fresh StringReader, and the caller owns and
        /// disposes it.
        /// </summary>
        public override System.Xml.XmlReader DisplayDefinition { get { return System.Xml.XmlReader.Create(new StringReader(FortePluginResources.AgreementsDocType)); } }
        /// <summary>
        /// This returns the schema instance cached by the constructor, and the collection
        /// properties below return the private lists themselves.
        /// </summary>
        public override XmlSchema FilterSchema { get { return this.filterSchema; } }
        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes { get { return attachmentTypes; } }
        public override IEnumerable<RegistrableSupportedDocumentAction> Actions { get { return actions; } }
        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles { get { return subjectRoles; } }
    }
}
