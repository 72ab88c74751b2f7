/*
 * Registers the root document type. Its identity is the predefined Root document-type element, its
 * documents come from RootDocumentsProvider, and it is classified under the Main classification.
 * Its only action is Show, built once in the constructor, gated by RootDocumentPreviewEnabled and
 * run through ForteCommonActions.PerformActionInNotAnonymized.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem;
using PrilaDex.Resources;
using Lorvomex.Common.Defs;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class RootDefinition : RegistrableDocumentType, IClassifiableDocumentType
    {
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

        public RootDefinition()
        {
            actions.Add(new RegistrableSupportedDocumentAction(Show.Guid, (objectIds, args) => ForteCommonActions.PerformActionInNotAnonymized(objectIds,args, DocumentActionsDefinition.PreviewDocument), DocumentActionsDefinition.RootDocumentPreviewEnabled, PublicImageResource.Preview_16));
        }

        public override Guid UniqueId => PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid;

        public override Type DocumentProvider { get { return typeof(RootDocumentsProvider); } }

        public override IEnumerable<RegistrableSupportedDocumentAction> Actions { get { return actions; } }

        /// <summary>
        /// Declared without override; it implements IClassifiableDocumentType directly and always
        /// returns the Main classification Guid.
        /// </summary>
        public Guid ClassificationUniqueId {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid; }
        }
    }

}
