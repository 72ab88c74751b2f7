/*
 * Describes the type used for unknown documents to the plugin host. The constructor fills the
 * action list, and the overridden getters return identifiers and texts from the
 * Types.Others.UnknownDocuments node. Unlike the tax declaration definition, this type overrides
 * no filter schema, subject roles or statuses. It also reports that documents of this type can be
 * created and edited.
 */
using PrilaDex.Documents.PredefinedResources.Dictionaries;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    /// The five actions here are registered in the order Create, Send, Delete, Reject, Show, and
    /// the Actions getter returns them in that same order.
    /// </summary>
    public class UnknownDocumentDefinition : InstallableAndRegistrableDocumentType
    {
        private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        /// <summary>
        /// Create and Delete pass their handlers directly. Send, Reject and Show are routed through
        /// ForteCommonActions.PerformActionInNotAnonymized with the real handler as the third
        /// argument.
        /// </summary>
        public UnknownDocumentDefinition() : base()
        {
            // CreateFromUnknown is paired with CreateFromUnknownEnabled and the Own_sales_16 icon
            // from DisplayResource.
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Create.Guid, DocumentActionsDefinition.CreateFromUnknown, DocumentActionsDefinition.CreateFromUnknownEnabled, DisplayResource.Own_sales_16));
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendDocuments), DocumentActionsDefinition.UnknownDocumentsSendEnabled, PublicImageResource.Send_16));
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteDocuments, DocumentActionsDefinition.UnknownDocumentsDeleteEnabled, PublicImageResource.Delete_16));
            // Reject uses the five-argument form with null as the third argument. Only the
            // per-data check, UnknownDocumentsRejectEnabledForData, is supplied.
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Reject.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.RejectUnknownDocuments), null, DocumentActionsDefinition.UnknownDocumentsRejectEnabledForData, PublicImageResource.Reject_16));
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid, (a, b) => ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument), DocumentActionsDefinition.UnknownDocumentsPreviewEnabled, PublicImageResource.Preview_16));
        }
        public override Guid UniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Guid;
            }
        }

        public override string Symbol
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Symbol;
            }
        }

        public override string Name
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Name;
            }
        }

        public override string Description
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Description;
            }
        }

        public override Guid ElementUniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.ElementGuid;
            }
        }

        /// <summary>
        /// The parent is the Others node, one level above the UnknownDocuments node used by the
        /// identity members.
        /// </summary>
        public override Guid ParentUniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.Guid;
            }
        }

        public override Guid ClassificationUniqueId
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Guid;
            }
        }

        public override Type DocumentProvider
        {
            get { return typeof(PrilaDex.DocumentsSystem.UnknownDocumentsProvider); }
        }

        /// <summary>
        /// Both CanCreateDocument and CanEditDocument return true unconditionally for this type.
        /// </summary>
        public override bool CanCreateDocument
        {
            get { return true; }
        }

        public override bool CanEditDocument
        {
            get { return true; }
        }

        public override Type DocumentControl
        {
            get { return typeof(UnknownDocControl); }
        }
         

        public override string Text
        {
            get
            {
                return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Text;
            }
        }

        public override System.Drawing.Image Image
        {
            get
            {
                return DisplayResource.Other_unknown_16;
            }
        }

        /// <summary>
        /// Each read builds a new XmlReader from the UnknownDocType resource. The reader is not
        /// cached, so disposing it is the caller's job.
        /// </summary>
        public override XmlReader DisplayDefinition
        {
            get
            {
                return XmlReader.Create(new StringReader(FortePluginResources.UnknownDocType));
            }
        }

        /// <summary>
        /// The getter returns the list filled in the constructor, exposed only as IEnumerable.
        /// </summary>
        public override IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            get
            {
                return actions;
            }
        }
    }
}
