/*
 * Describes the ZUS declaration document type for an installable, registrable document hierarchy.
 * Its identity values come from the hierarchy's Zus declaration constants. It names the provider
 * and control types that handle such documents. It also supplies display XML, a filter schema, and
 * lists of attachment content types, subject roles, statuses and actions. The constructor parses
 * the schema and fills all four lists once, and the properties then hand back those same objects
 * on every read, so construction must finish before any property is used.
 */
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.Documents;
using Lorvomex.Common.Defs;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    /// Each identity property reads from the same Zus hierarchy node, except ParentUniqueId, which
    /// points at the enclosing Declarations node, and ClassificationUniqueId, which comes from the
    /// ZusDeclarations classification.
    /// </summary>
    public class ZusDeclarationDefinition : InstallableAndRegistrableDocumentType
    {
        /// <summary>
        /// Parsed once in the constructor, so every FilterSchema read returns this same schema
        /// object.
        /// </summary>
        private XmlSchema filterSchema;
        private List<InstallableSupportedAttachmentContentType> attachmentTypes =
            new List<InstallableSupportedAttachmentContentType>();
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles =
            new List<InstallableSupportedDocumentSubjectRole>();
        private List<InstallableSupportedDocumentStatus> statuses =
            new List<InstallableSupportedDocumentStatus>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        public ZusDeclarationDefinition()
        {
            // Passing a null validation handler to XmlSchema.Read makes schema errors throw
            // XmlSchemaException, so a malformed filter resource causes construction of this
            // definition to fail.
            filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.ZusDeclarationFilters), null);

            // Both attachment content types are registered with the same second argument, true.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid, true));

            // Insured uses the one-argument constructor, while ContributionPayer on the next line
            // passes an extra true argument, so the two roles are registered differently.
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Insured.Guid));
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.ContributionPayer.Guid, true));

            // Both statuses are registered under the Internal status type.
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid, StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid, StatusTypes.Elements.Internal.Guid));

            // Delete is the only action whose handler is passed directly as a method group; each
            // of the other three wraps its handler in a lambda.
            actions.Add(new RegistrableSupportedDocumentAction(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid,
                DocumentActionsDefinition.DeleteDocuments,
                DocumentActionsDefinition.ZusDeclarationsDeleteEnabled,
                PublicImageResource.Delete_16));

            // Each lambda forwards its two arguments to
            // ForteCommonActions.PerformActionInNotAnonymized, which receives the specific handler
            // as its third argument.
            actions.Add(new RegistrableSupportedDocumentAction(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.ChangeStatus.Guid,
                (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.InvertSendStatusOfZusDeclarations),
                DocumentActionsDefinition.ZusDeclarationsStatusChangeEnabled,
                PrilaDex.DocumentsSystem.UI.DisplayResource.ChangeStatus16));

            actions.Add(new RegistrableSupportedDocumentAction(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid,
                (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument),
                DocumentActionsDefinition.ZusDeclarationsPreviewEnabled,
                PublicImageResource.Preview_16));

            // Anonymize uses a five-argument constructor with null in the third position, unlike
            // the four-argument form used for the other actions.
            actions.Add(new RegistrableSupportedDocumentAction(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Anonymize.Guid,
                (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.AnonymizeZusDeclarations),
                null,
                DocumentActionsDefinition.AnonymizeZusDeclarationsEnabled,
                PublicImageResource.Role_16));
        }

        public override Guid UniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.Guid; }
        }

        public override string Symbol
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.Symbol; }
        }

        public override string Name
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.Name; }
        }

        public override string Description
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.Description; }
        }

        public override Guid ElementUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.ElementGuid; }
        }

        public override Guid ParentUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Guid; }
        }

        public override Guid ClassificationUniqueId
        {
            get { return ZusDeclarations.Guid; }
        }

        public override Type DocumentProvider
        {
            get { return typeof(PrilaDex.DocumentsSystem.ZusDeclarationProvider); }
        }

        /// <summary>
        /// Constant true, with no condition on the document or user.
        /// </summary>
        public override bool CanEditDocument
        {
            get { return true; }
        }

        public override Type DocumentControl
        {
            get { return typeof(ZusDeclarationDocControl); }
        }

        public override string Text
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Zus.Text; }
        }

        public override Image Image
        {
            get { return PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_16; }
        }

        /// <summary>
        /// Builds a new XmlReader over a new StringReader on every read, because a reader is
        /// forward-only and cannot be reread. Nothing here disposes the reader it returns.
        /// </summary>
        public override XmlReader DisplayDefinition
        {
            get { return XmlReader.Create(new StringReader(FortePluginResources.ZusDeclarationType)); }
        }

        public override XmlSchema FilterSchema
        {
            get { return filterSchema; }
        }

        /// <summary>
        /// Returns the list filled in the constructor itself rather than a copy, so every caller
        /// sees the same instance. The same holds for the other three collection properties below.
        /// </summary>
        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes
        {
            get { return attachmentTypes; }
        }

        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles
        {
            get { return subjectRoles; }
        }

        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses
        {
            get { return statuses; }
        }

        public override IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            get { return actions; }
        }
    }
}
