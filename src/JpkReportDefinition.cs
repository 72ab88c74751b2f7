/*
 * Describes the JPK report document type to the documents system. This covers its identity and its
 * place under the root document type, the classification it points at, the attachment content
 * types, subject roles and statuses it supports, the actions offered on its documents, and the
 * provider, control, icon, display definition and filter schema used to handle and show it. The
 * constructor fills the lists and parses the filter schema once, and the overridden properties
 * then return those same instances. DisplayDefinition builds a fresh reader on each access.
 * Subclasses can change the action set by overriding GetActions.
 */
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Dictionaries = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class JpkReportDefinition : InstallableAndRegistrableDocumentType
    {
        /// <summary>
        /// These lists are filled only in the constructor and exposed as they are through the
        /// matching properties below, so every caller sees the same list instance.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();
        private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        /// <summary>
        /// Parsed once per instance from the JpkReportFilters resource text and returned by
        /// FilterSchema without being read again.
        /// </summary>
        private XmlSchema filterSchema;

        public JpkReportDefinition()
        {
            // No validation handler is passed, so schema errors in the resource text are raised as
            // exceptions, and a malformed resource makes construction of this type fail.
            filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.JpkReportFilters), null);

            // Three attachment kinds are supported: document data, a signed document and a UPO,
            // and each is registered with the flag set to true.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid, true));

            // Issuer is the only subject role this type supports.
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(Dictionaries.SubjectRoles.Elements.Issuer.Guid));

            // Every status is registered with the Internal status type, from the basic New,
            // Signed, Sent and Confirmed to the metadata and sending states below.
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.New.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.Signed.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.Sent.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.Confirmed.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));

            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.HasMetadata.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.HasSignedMetadata.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.IsGeneratingMetadata.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.UngeneratedMetadata.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.IsSending.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(Dictionaries.Statuses.Elements.IsUnsend.Guid, Dictionaries.StatusTypes.Elements.Internal.Guid));

            // GetActions is virtual and is called here, in the constructor. An override in a
            // subclass therefore runs before that subclass's own constructor body and sees only
            // the fields that have initializers already set.
            actions.AddRange(GetActions());
        }

        /// <summary>
        /// Returns a new array on each call. Each entry pairs an action Guid with its handler and
        /// an icon. Most entries also pass two enable checks, but Confirm passes null for the first
        /// one and Delete uses a shorter overload with a single check. QuickShow runs the JPK VAT7
        /// quick-preview handler, and PrintUPO takes its icon from the plugin resources rather than
        /// the shared image resource.
        /// </summary>
        protected virtual IEnumerable<RegistrableSupportedDocumentAction> GetActions()
        {
            return new RegistrableSupportedDocumentAction[]
            {
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.Send.Guid, DocumentActionsDefinition.SendJpkReports,
                                                       DocumentActionsDefinition.JpkReportsSendEnabled, DocumentActionsDefinition.JpkReportsSendEnabledForData, PublicImageResource.Send_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.Confirm.Guid, DocumentActionsDefinition.ConfirmJpkReports,
                                                       null, DocumentActionsDefinition.JpkReportsConfirmationdEnabledForData, PublicImageResource.Import_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteDocuments,
                                                       DocumentActionsDefinition.JpkReportsDeleteEnabled, PublicImageResource.Delete_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.QuickShow.Guid, DocumentActionsDefinition.QuickPreviewJpkVat7Reports,
                                                        DocumentActionsDefinition.JpkReportsQuickPreviewEnabled, DocumentActionsDefinition.JpkReportsQuickPreviewEnabledForData, PublicImageResource.Preview_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.Show.Guid, DocumentActionsDefinition.PreviewJpkReports,
                                                       DocumentActionsDefinition.JpkReportsPreviewEnabled, DocumentActionsDefinition.JpkReportsPreviewEnabledForData, PublicImageResource.Preview_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.PrintUPO.Guid, DocumentActionsDefinition.PrintJpkReportsUPO,
                                                       DocumentActionsDefinition.JpkReportsPrintUPOEnabled, DocumentActionsDefinition.JpkReportsPrintUPOEnabledForData, FortePluginResources.print_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.GenerateMetadata.Guid, DocumentActionsDefinition.GenerateMetadataForJpkReports,
                                                       DocumentActionsDefinition.JpkReportsGenerateMetadataEnabled, DocumentActionsDefinition.JpkReportsGenerateMetadataEnabledForData, PublicImageResource.Metadata_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.EDeclarationsSend.Guid, DocumentActionsDefinition.EDeclarationsSendJPKForJpkReports,
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsSendJPKEnabled, DocumentActionsDefinition.JpkReportsEDeclarationsSendJPKEnabledForData, PublicImageResource.SendToContractor_16),
                new RegistrableSupportedDocumentAction(Dictionaries.Actions.Elements.EDeclarationsGetStatuses.Guid, DocumentActionsDefinition.EDeclarationsGetStatusesForJpkReports,
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsGetStatusesEnabled, DocumentActionsDefinition.JpkReportsEDeclarationsGetStatusesEnabledForData, PublicImageResource.ReverseSelection),
            };
        }

        #region IDocumentType

        public override string Description => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Description;

        public override Guid ElementUniqueId => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.ElementGuid;

        public override string Name => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Name;

        /// <summary>
        /// Places the type directly under the Root element of the predefined document types
        /// dictionary.
        /// </summary>
        public override Guid ParentUniqueId => PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid;

        public override string Symbol => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Symbol;

        public override Guid UniqueId => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Guid;
        /// <summary>
        /// UniqueId identifies the type itself, while this property points at the JpkReports
        /// classification.
        /// </summary>
        public override Guid ClassificationUniqueId => PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.JpkReports.Guid;

        public override string Text => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Text;

        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes => attachmentTypes;

        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses => statuses;

        public override IEnumerable<RegistrableSupportedDocumentAction> Actions => actions;
        /// <summary>
        /// Only the types of the provider and the control are given here, and nothing in this class
        /// creates either of them.
        /// </summary>
        public override Type DocumentProvider => typeof(PrilaDex.DocumentsSystem.JpkReportProvider);

        public override Type DocumentControl => typeof(PrilaDex.DocumentsSystem.UI.Controls.DocTypesPanel.JpkReportDocControl);

        public override Image Image => PrilaDex.DocumentsSystem.UI.DisplayResource.jpk_16;

        /// <summary>
        /// Creates a new XmlReader over the JpkReportType resource on every read, so each caller
        /// gets its own reader positioned at the start.
        /// </summary>
        public override XmlReader DisplayDefinition => XmlReader.Create(new StringReader(FortePluginResources.JpkReportType));

        public override XmlSchema FilterSchema => filterSchema;

        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles => subjectRoles;

        #endregion IDocumentType
    }
}
