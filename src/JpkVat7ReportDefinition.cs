/*
 * Describes the JPK VAT7 report document type to the document system by overriding members of
 * JpkReportDefinition. Identity, naming and display text come from the JpkVat7 type constants, the
 * classification from the JpkVat7Reports classification, and the parent link from the general Jpk
 * type. Both XML inputs come from embedded plugin resources. The filter schema is parsed once in
 * the constructor and cached, while the display definition is read into a new reader on every
 * access. The supported actions are not stored; GetActions builds them each time it is called.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls.DocTypesPanel;
using PrilaDex.Resources;
using V7documents = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7;
using V7classification = PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.JpkVat7Reports;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class JpkVat7ReportDefinition : JpkReportDefinition
    {
        /// <summary>
        /// Holds the schema parsed by the constructor. FilterSchema returns this same instance
        /// every time, so all callers share one XmlSchema object.
        /// </summary>
        private XmlSchema filterV7Schema;

        public JpkVat7ReportDefinition()
        {
            // XmlSchema.Read is given no validation callback, so a resource that is not a valid
            // schema throws XmlSchemaException here and the definition cannot be constructed at
            // all.
            filterV7Schema = XmlSchema.Read(new StringReader(FortePluginResources.JpkV7ReportFilters), null);
        }

        public override System.Guid UniqueId => V7documents.Guid;

        public override string Description => V7documents.Description;

        public override System.Guid ElementUniqueId => V7documents.ElementGuid;

        public override string Name => V7documents.Name;

        /// <summary>
        /// Returns the Guid of the general Jpk type rather than a JpkVat7 constant, so this type's
        /// parent is Jpk itself.
        /// </summary>
        public override System.Guid ParentUniqueId => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Guid;

        public override string Symbol => V7documents.Symbol;

        public override System.Guid ClassificationUniqueId => V7classification.Guid;

        public override string Text => V7documents.Text;

        /// <summary>
        /// Provider and control are returned as Type objects, not instances; this class never
        /// creates them itself.
        /// </summary>
        public override System.Type DocumentProvider => typeof(JpkVat7ReportProvider);

        public override System.Type DocumentControl
        {
            get { return typeof(JpkV7ReportDocControl); }
        }

        public override Image Image => DisplayResource.jpk_16;

        public override XmlReader DisplayDefinition
        {
            // A new StringReader and XmlReader are made on each get, so every caller receives a
            // reader positioned at the start and is responsible for disposing it. A shared reader
            // would already be consumed after its first use.
            get { return XmlReader.Create(new StringReader(FortePluginResources.JpkV7ReportType)); }
        }

        public override XmlSchema FilterSchema { get { return filterV7Schema; } }

        /// <summary>
        /// Builds a new array on every call, so no caller can change the actions that later calls
        /// return. It lists nine actions, each tying an action Guid from Actions.Elements to a
        /// handler and enable checks in DocumentActionsDefinition and to an icon.
        /// </summary>
        protected override IEnumerable<RegistrableSupportedDocumentAction> GetActions()
        {
            // Every entry except Delete uses the five-argument form: Guid, handler, a general
            // enable check, a per-data enable check, then an icon. Send, Confirm, PrintUPO and
            // GenerateMetadata use VAT7-specific per-data checks, while QuickShow, Show and both
            // e-declaration actions reuse the shared JpkReports checks. Confirm passes null where
            // the others pass a general check, and Delete uses the four-argument form with no
            // per-data check. QuickShow and Show share the Preview_16 icon but call different VAT7
            // preview handlers.
            return new RegistrableSupportedDocumentAction[]
            {            
                new RegistrableSupportedDocumentAction(Send.Guid, 
                                                       DocumentActionsDefinition.SendJpkReports, 
                                                       DocumentActionsDefinition.JpkReportsSendEnabled, 
                                                       DocumentActionsDefinition.JpkVat7ReportsSendEnabledForData, 
                                                       PublicImageResource.Send_16),               
                new RegistrableSupportedDocumentAction(Confirm.Guid, 
                                                       DocumentActionsDefinition.ConfirmJpkReports, 
                                                       null, 
                                                       DocumentActionsDefinition.JpkVat7ReportsConfirmationdEnabledForData, 
                                                       PublicImageResource.Import_16),
                new RegistrableSupportedDocumentAction(Delete.Guid, 
                                                       DocumentActionsDefinition.DeleteDocuments, 
                                                       DocumentActionsDefinition.JpkReportsDeleteEnabled, 
                                                       PublicImageResource.Delete_16),
                new RegistrableSupportedDocumentAction(QuickShow.Guid, 
                                                       DocumentActionsDefinition.QuickPreviewJpkVat7Reports, 
                                                       DocumentActionsDefinition.JpkReportsQuickPreviewEnabled, 
                                                       DocumentActionsDefinition.JpkReportsQuickPreviewEnabledForData, 
                                                       PublicImageResource.Preview_16),                
                new RegistrableSupportedDocumentAction(Show.Guid, 
                                                       DocumentActionsDefinition.PreviewJpkVat7Reports, 
                                                       DocumentActionsDefinition.JpkReportsPreviewEnabled, 
                                                       DocumentActionsDefinition.JpkReportsPreviewEnabledForData, 
                                                       PublicImageResource.Preview_16),
                new RegistrableSupportedDocumentAction(PrintUPO.Guid, 
                                                       DocumentActionsDefinition.PrintJpkReportsUPO, 
                                                       DocumentActionsDefinition.JpkReportsPrintUPOEnabled, 
                                                       DocumentActionsDefinition.JpkVat7ReportsPrintUPOEnabledForData, 
                                                       FortePluginResources.print_16),
                new RegistrableSupportedDocumentAction(GenerateMetadata.Guid, 
                                                       DocumentActionsDefinition.GenerateMetadataForJpkReports, 
                                                       DocumentActionsDefinition.JpkReportsGenerateMetadataEnabled, 
                                                       DocumentActionsDefinition.JpkVat7ReportsGenerateMetadataEnabledForData, 
                                                       PublicImageResource.Metadata_16),

                new RegistrableSupportedDocumentAction(EDeclarationsSend.Guid,
                                                       DocumentActionsDefinition.EDeclarationsSendJPKForJpkReports, 
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsSendJPKEnabled,
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsSendJPKEnabledForData,
                                                       PublicImageResource.SendToContractor_16),     
                new RegistrableSupportedDocumentAction(EDeclarationsGetStatuses.Guid, 
                                                       DocumentActionsDefinition.EDeclarationsGetStatusesForJpkReports,
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsGetStatusesEnabled,
                                                       DocumentActionsDefinition.JpkReportsEDeclarationsGetStatusesEnabledForData,
                                                       PublicImageResource.ReverseSelection)                 
            };
        }                 
    }
}
