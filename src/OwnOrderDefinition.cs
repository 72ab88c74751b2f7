/*
 * Defines the own-order document type together with everything installed for it: the attachment
 * content types, subject roles and statuses it supports, and the actions offered on its documents.
 * The constructor parses the filter schema and fills every list once. The properties then return
 * those same list and schema objects, so all readers see the set the constructor built. Identity
 * and display values come from the OwnOrders definitions, the provider and editing control are
 * named by type, and CanEditDocument is overridden to return true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Resources;
using ClassificationsDefs = PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders;
using AttachmentTypesDefs = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements;
using SubjectRolesDefs = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements;
using StatusesDefs = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;
using StatusTypesDefs = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements;
using Lorvomex.Common.Defs;
using System.Windows.Forms;
using PrilaDex.Versions.Forte;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    using Defs=PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.OwnOrders;

    public class OwnOrderDefinition : InstallableAndRegistrableDocumentType, IDisposable
    {
        /// <summary>
        /// Parsed once from the OwnOrderFilters resource. With no validation callback, an invalid
        /// schema makes the constructor throw XmlSchemaException.
        /// </summary>
        private XmlSchema filterSchema;

        /// <summary>
        /// These four lists are filled only in the constructor. The matching properties hand them
        /// out as IEnumerable without making a copy.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();
        private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        public OwnOrderDefinition()
        {
            filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.OwnOrderFilters), null);

            // Only the document-data entry is paired with a second Guid, the document schema
            // content type, and its third argument is null. The trailing flag is true for data and
            // visualisation and false for the fixed contractor send content.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(AttachmentTypesDefs.DocumentData.Guid, AttachmentTypesDefs.DocumentSchema.Guid, null, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(AttachmentTypesDefs.DocumentVisualisation.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(AttachmentTypesDefs.FixedContractorSendContent.Guid, false));

            // Issuer and Recipient are both registered with the flag set to true.
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(SubjectRolesDefs.Issuer.Guid, true));
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(SubjectRolesDefs.Recipient.Guid, true));

            // All five statuses use the External status type and are added in the order New, Sent,
            // Delivered, Confirmed, Rejected.
            statuses.Add(new InstallableSupportedDocumentStatus(StatusesDefs.New.Guid, StatusTypesDefs.External.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(StatusesDefs.Sent.Guid, StatusTypesDefs.External.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(StatusesDefs.Delivered.Guid, StatusTypesDefs.External.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(StatusesDefs.Confirmed.Guid, StatusTypesDefs.External.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(StatusesDefs.Rejected.Guid, StatusTypesDefs.External.Guid));

            // Each handler is a lambda, so the DocumentActionsDefinition method runs only when the
            // action is invoked. It always runs through
            // ForteCommonActions.PerformActionInNotAnonymized, which receives that method as its
            // last argument. Both send actions share the OwnOrdersSendEnabled check, and all three
            // use the four-argument form with no per-data check.
            actions.Add(new RegistrableSupportedDocumentAction(SendToContractor.Guid, (objectIds, args) => ForteCommonActions.PerformActionInNotAnonymized(objectIds,args, DocumentActionsDefinition.SendDocumentsToContractor), DocumentActionsDefinition.OwnOrdersSendEnabled, PublicImageResource.SendToContractor_16));
            actions.Add(new RegistrableSupportedDocumentAction(Send.Guid, (objectIds, args) => ForteCommonActions.PerformActionInNotAnonymized(objectIds,args, DocumentActionsDefinition.SendDocuments), DocumentActionsDefinition.OwnOrdersSendEnabled, PublicImageResource.Send_16));
            actions.Add(new RegistrableSupportedDocumentAction(Show.Guid, (objectIds, args) => ForteCommonActions.PerformActionInNotAnonymized(objectIds,args, DocumentActionsDefinition.PreviewDocument), DocumentActionsDefinition.OwnOrdersPreviewEnabled, PublicImageResource.Preview_16));
        }

        public override Guid UniqueId { get { return Defs.Guid; } }

        public override string Symbol { get { return Defs.Symbol; } }

        public override string Name { get { return Defs.Name; } }

        public override string Description { get { return Defs.Description; } }

        public override Guid ElementUniqueId { get { return Defs.ElementGuid; } }

        public override Guid ParentUniqueId { get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Guid; } }

        public override Guid ClassificationUniqueId { get { return ClassificationsDefs.Guid; } }

        public override Type DocumentProvider { get { return typeof(OwnOrderProvider); } }

        public override bool CanEditDocument { get { return true; } }

        public override Type DocumentControl { get { return typeof(OwnOrderDocControl); } }

        public override string Text { get { return Defs.Text; } }

        public override Image Image { get { return DisplayResource.Own_order_16; } }

        /// <summary>
        /// Creates a fresh reader over the OwnOrderType resource on every access; the caller owns
        /// it and should dispose it.
        /// </summary>
        public override XmlReader DisplayDefinition { get { return XmlReader.Create(new StringReader(FortePluginResources.OwnOrderType)); } }

        public override XmlSchema FilterSchema { get { return filterSchema; } }

        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes { get { return attachmentTypes; } }

        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles { get { return subjectRoles; } }

        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses { get { return statuses; } }

        public override IEnumerable<RegistrableSupportedDocumentAction> Actions { get { return actions; } }

        /// <summary>
        /// Empty because the fields are lists and an XmlSchema, none of which implement
        /// IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

    }

}
