/*
 * Describes the foreign orders document type to the documents system. It gives the type's
 * identity, its create and edit controls, its display definition and its filter schema. It also
 * gives four lists: attachment content types, subject roles, statuses and actions. The constructor
 * fills these lists once, and the interface properties return them as they are. The Send, Accept,
 * Reject, Show and ChangeStatus actions go through
 * ForteCommonActions.PerformActionInNotAnonymized, so they are refused when any selected document
 * has been made anonymous. Import and Delete call their handlers directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.Documents;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Resources;
using PrilaDex.Security;
using Lorvomex.Common.Defs;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class ForeignOrderDefinition : InstallableAndRegistrableDocumentType
    {
        #region Private fields
        /// <summary>
        /// Filled only in the constructor; after that the properties hand these same list instances
        /// out.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();
        private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();
        /// <summary>
        /// Parsed once per instance, so every read of FilterSchema returns the same schema object.
        /// </summary>
        private XmlSchema filterSchema;
        #endregion

        #region Constructors
        public ForeignOrderDefinition()
            : base()
        {
            // No validation handler is passed, so a malformed filter resource makes XmlSchema.Read
            // throw, and constructing the definition fails.
            filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.ForeignOrdersFilters), null);

            // This entry links the document data content type with the document schema content
            // type; the second entry below names only the visualisation content type.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid,
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentSchema.Guid,
                null,
                true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid,
                true));

            // Issuer and Recipient are the only subject roles registered, each created with the
            // flag set to true.
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.
              Guid, true));
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.
              Guid, true));

            // Four statuses are registered in this order: Registered, HM, Accepted and Rejected.
            // All of them use the Internal status type.
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Guid,
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Guid,
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Guid,
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid,
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));

            // Import is not wrapped in the anonymization check, so it runs even for documents that
            // have been made anonymous.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Import.Guid,
              new PerformAction(DocumentActionsDefinition.ImportDocuments),
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersImportEnabled),
              PrilaDex.Resources.PublicImageResource.Import_16));

            // The anonymous delegate builds the Send handler on each call and passes it to the
            // gate as the successor, which runs only if no selected document is anonymized.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid,
              delegate(IEnumerable<IIdentifier> a, PerformActionArgs b) { return ForteCommonActions.PerformActionInNotAnonymized(a, b, (new PerformAction(DocumentActionsDefinition.SendDocuments))); },
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersSendEnabled),
              PublicImageResource.Send_16));


            // Accept and Reject follow the Send pattern: each runs through the anonymization gate
            // and has its own enabled-check delegate.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Accept.Guid,
              delegate(IEnumerable<IIdentifier> elementIds, PerformActionArgs args) { return ForteCommonActions.PerformActionInNotAnonymized(elementIds, args, new PerformAction(DocumentActionsDefinition.AcceptForeignOrders)); },
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersAcceptEnabled),
              PublicImageResource.Confirm_16));

            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Reject.Guid,
              delegate(IEnumerable<IIdentifier> elementIds, PerformActionArgs args) { return ForteCommonActions.PerformActionInNotAnonymized(elementIds, args, new PerformAction(DocumentActionsDefinition.RejectForeignOrders)); },
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersRejectEnabled),
              PublicImageResource.Reject_16));

            // Delete is registered without the gate, so anonymized documents can still be deleted.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid,
              new PerformAction(DocumentActionsDefinition.DeleteDocuments),
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersDeleteEnabled),
              PublicImageResource.Delete_16));

            // Preview, registered under the Show action, is gated, so an anonymized document
            // cannot be opened through this action.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid,
              delegate(IEnumerable<IIdentifier> elementIds, PerformActionArgs args) { return ForteCommonActions.PerformActionInNotAnonymized(elementIds, args, new PerformAction(DocumentActionsDefinition.PreviewDocument)); },
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersPreviewEnabled),
              PublicImageResource.Preview_16));

            // ChangeStatus goes through the same gate and is the last action added. The Actions
            // property therefore yields seven entries, ending with this one.
            actions.Add(new RegistrableSupportedDocumentAction(
              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.ChangeStatus.Guid,
              delegate(IEnumerable<IIdentifier> elementIds, PerformActionArgs args) { return ForteCommonActions.PerformActionInNotAnonymized(elementIds, args, new PerformAction(DocumentActionsDefinition.ChangeStatusForeignOrders)); },
              new IsActionEnabled(DocumentActionsDefinition.ForeignOrdersChangeStatusEnabled),
              PublicImageResource.Reject_16));
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Identity values come from the ForeignOrders entry of the document hierarchy types, so
        /// they stay consistent with the rest of the system.
        /// </summary>
        public override Guid UniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid; }
        }

        public override string Symbol
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.Symbol; }
        }

        public override string Name
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.Name; }
        }

        public override string Description
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.Description; }
        }

        public override Guid ElementUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.ElementGuid; }
        }

        /// <summary>
        /// The parent is the Foreign group, which places this type beneath it in the hierarchy.
        /// </summary>
        public override Guid ParentUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.Guid; }
        }

        public override Guid ClassificationUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Guid; }
        }

        /// <summary>
        /// Returns a Type rather than an instance; creating the provider is left to the caller.
        /// </summary>
        public override Type DocumentProvider
        {
            get { return typeof(ForeignOrderProvider); }
        }

        /// <summary>
        /// Because creation is allowed, NewDocumentControl is used for new documents, while
        /// DocumentControl serves editing since CanEditDocument is also true.
        /// </summary>
        public override bool CanCreateDocument
        {
            get { return true; }
        }

        public override Type NewDocumentControl
        {
            get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.NewForeignOrderDocControl); }
        }

        public override bool CanEditDocument
        {
            get { return true; }
        }

        public override Type DocumentControl
        {
            get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.ForeignOrderDocControl); }
        }

        public override string Text
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign.ForeignOrders.Text; }
        }

        public override Image Image
        {
            get { return DisplayResource.Foreign_order_16; }
        }

        public override XmlReader DisplayDefinition
        {
            // Each read creates a new XmlReader over the resource text. The reader is not kept
            // here, so the caller is responsible for reading and disposing it.
            get { return XmlReader.Create(new StringReader(FortePluginResources.ForeignOrderType)); }
        }

        public override XmlSchema FilterSchema
        {
            get { return filterSchema; }
        }
        #endregion

        #region InstallableDocumentType implementation
        /// <summary>
        /// List of attachment types supported by this type of documents.
        /// </summary>
        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes
        {
            // Returns the list filled in the constructor, with no copy made.
            get { return attachmentTypes; }
        }

        /// <summary>
        /// List of subject roles supported by this type of documents.
        /// </summary>
        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles
        {
            get { return subjectRoles; }
        }

        /// <summary>
        /// List of statuses supported by this type of documents.
        /// </summary>
        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses
        {
            get { return statuses; }
        }

        /// <summary>
        /// List of actions supported by this type of documents.
        /// </summary>
        public override IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            // Yields the actions in the order they were added: Import, Send, Accept, Reject,
            // Delete, Show, ChangeStatus.
            get { return actions; }
        }
        #endregion
    }
}
