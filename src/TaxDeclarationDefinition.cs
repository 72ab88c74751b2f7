/*
 * Describes the tax declaration document type to the plugin host. The constructor parses the
 * filter schema from an embedded resource and fills four lists: attachment content types, subject
 * roles, statuses and actions. The overridden getters then hand out those lists, or constant
 * identifiers and texts from the Tax node under Types.Own.Declarations. Every collection is
 * complete once construction finishes, so the getters never build anything lazily. The one
 * exception is DisplayDefinition, which parses its resource again on each read.
 */
using PrilaDex.Documents.PredefinedResources.Dictionaries;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    /// Most members take their values from the shared hierarchy constants, so renaming or re-keying
    /// the type belongs in that hierarchy rather than here.
    /// </summary>
    public class TaxDeclarationDefinition : InstallableAndRegistrableDocumentType
    {
        /// <summary>
        /// Parsed once in the constructor and returned by FilterSchema on every read, so all
        /// callers share this single XmlSchema instance.
        /// </summary>
        private XmlSchema filterSchema;
        /// <summary>
        /// The four lists below are filled only in the constructor. Their getters return the lists
        /// themselves, in the order the items were added.
        /// </summary>
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
        private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();
        private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        public TaxDeclarationDefinition() : base()
        {
            // Because no validation handler is passed, XmlSchema.Read throws XmlSchemaException on
            // a malformed schema, and constructing this definition then fails entirely.
            filterSchema = XmlSchema.Read(new StringReader(FortePluginResources.TaxDeclarationFilters), null);

            // Three attachment content types are registered, each with the flag set to true:
            // document data, signed document and Upo.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid, true));

            // Two subject roles are supported, tax payer and tax remitter.
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxPayer.Guid));
            subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxRemitter.Guid));

            // Seven statuses are registered: New, Valid, Invalid, Signed, Sent, Rejected and
            // Confirmed. Each one is paired with the Internal status type.
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
            statuses.Add(new InstallableSupportedDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));

            // Every action except Delete wraps its handler in a lambda that passes both arguments
            // plus the real handler to ForteCommonActions.PerformActionInNotAnonymized. This
            // four-argument form gives an id, a handler, an enabled check and an icon.
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.ConfirmAll.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.CheckAndReceiveConfirmationForAllTaxDeclarations), DocumentActionsDefinition.TaxDeclarationsReceiveConfirmationdEnabled, PublicImageResource.Import_16));
            // This is the five-argument constructor form. Here the third argument is null and the
            // enabled check comes fourth. Sign, Send, Confirm, Verify, PrintUPO and Anonymize all
            // use this layout.
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Sign.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SignTaxDeclarations), null, DocumentActionsDefinition.TaxDeclarationsSignEnabled, PublicImageResource.Qualification_16));
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendTaxDeclarations), null, DocumentActionsDefinition.TaxDeclarationsSendEnabled, PublicImageResource.Send_16));
            // Confirm uses the same enabled check as ConfirmAll,
            // TaxDeclarationsReceiveConfirmationdEnabled, and the same Import_16 icon. Both
            // actions therefore turn on and off together.
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Confirm.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.ConfirmTaxDeclarations), null, DocumentActionsDefinition.TaxDeclarationsReceiveConfirmationdEnabled, PublicImageResource.Import_16));
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Verify.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.VerifyTaxDeclarations), null, DocumentActionsDefinition.TaxDeclarationsVerifyEnabled, PublicImageResource.Verify_16));
            // DeleteDocuments is passed directly and is not routed through
            // PerformActionInNotAnonymized like the other actions.
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteDocuments, DocumentActionsDefinition.TaxDeclarationsDeleteEnabled, PublicImageResource.Delete_16));
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument), DocumentActionsDefinition.TaxDeclarationsPreviewEnabled, PublicImageResource.Preview_16));
            // The print icon comes from FortePluginResources, unlike the other icons, which come
            // from PublicImageResource.
            actions.Add(new RegistrableSupportedDocumentAction (PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.PrintUPO.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.Print), null, DocumentActionsDefinition.TaxDeclarationsPrintUPOEnabled, FortePluginResources.print_16));
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Anonymize.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.AnonymizeTaxDeclarations), null, DocumentActionsDefinition.TaxDeclarationsAnonymizeEnabled, PublicImageResource.Role_16));
            // In this five-argument call the third argument is not null. It supplies
            // TaxDeclarationsEDeclarationsSendEnabled, and the ForData variant follows as the
            // fourth argument. EDeclarationsGetStatuses below uses the same two-check layout.
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.EDeclarationsSend.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.EDeclarationsSend), DocumentActionsDefinition.TaxDeclarationsEDeclarationsSendEnabled,
                DocumentActionsDefinition.TaxDeclarationsEDeclarationsSendEnabledForData, PublicImageResource.SendToContractor_16));
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.EDeclarationsGetStatuses.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.EDeclarationsGetStatuses), DocumentActionsDefinition.TaxDeclarationsEDeclarationsGetStatusesEnabled,
                DocumentActionsDefinition.TaxDeclarationsEDeclarationsGetStatusesEnabledForData, PublicImageResource.ReverseSelection));

        }
        /// <summary>
        /// UniqueId, Symbol, Name, Description, ElementUniqueId and Text all read from the same
        /// Types.Own.Declarations.Tax node, so they stay consistent with each other.
        /// </summary>
        public override Guid UniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Guid;
            }
        }

        public override string Symbol
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Symbol;
            }
        }

        public override string Name
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Name;
            }
        }

        public override string Description
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Description;
            }
        }

        public override Guid ElementUniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.ElementGuid;
            }
        }

        /// <summary>
        /// The parent is the Declarations node itself, one level above the Tax node used by the
        /// identity members.
        /// </summary>
        public override Guid ParentUniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Guid;
            }
        }

        public override Guid ClassificationUniqueId
        {
            get
            {
                // The classification comes from a separate Classifications tree, not from the
                // Types tree used for identity.
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Guid;
            }
        }

        /// <summary>
        /// The getter returns a Type rather than an instance, so the host decides when the provider
        /// is created.
        /// </summary>
        public override Type DocumentProvider
        {
            get { return typeof(PrilaDex.DocumentsSystem.TaxDeclarationProvider); }
        }

        public override Type DocumentControl
        {
            get { return typeof(EDeclarationDocControl); }
        }

        public override string Text
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Text;
            }
        }

        public override System.Drawing.Image Image
        {
            get
            {
                return DisplayResource.Declaration_tax_16;
            }
        }

        /// <summary>
        /// Each read parses the resource into a new XmlReader and keeps no reference to it. The
        /// caller therefore gets a reader positioned at the start and is responsible for disposing
        /// it.
        /// </summary>
        public override XmlReader DisplayDefinition
        {
            get
            {
                return XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType));
            }
        }

        /// <summary>
        /// The getter returns the instance cached by the constructor and never re-reads the
        /// resource.
        /// </summary>
        public override XmlSchema FilterSchema
        {
            get
            {
                return filterSchema;
            }
        }

        /// <summary>
        /// The getter returns the list filled in the constructor, exposed only as IEnumerable.
        /// </summary>
        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes
        {
            get
            {
                return attachmentTypes;
            }
        }

        public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles
        {
            get
            {
                return subjectRoles;
            }
        }

        public override IEnumerable<InstallableSupportedDocumentStatus> Statuses
        {
            get
            {
                return statuses; 
            } 
        }

        public override IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            get
            {
                return actions;
            }
        }
    }
}
