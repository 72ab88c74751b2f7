using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;

using PredefinedDictionaries = PrilaDex.Documents.PredefinedResources.Dictionaries;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    ///  Definicja dokumentu archiwum dokumentów w Forte.
    /// </summary>
    public class ArchiveDocumentDefinition : InstallableAndRegistrableDocumentType
    {
        #region Fields

         ///<summary>
         /// Schema opisujące filtr wyszukiwania obiektu ArchiveDocument.
         ///</summary>
        private System.Xml.Schema.XmlSchema filterSchema;


        private List<InstallableSupportedAttachmentContentType> attachmentTypes = 
            new List<InstallableSupportedAttachmentContentType>();
        
        private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();
   
        #endregion Fields

        /// <summary>
        /// Konstruktor klasy <see cref="ArchiveDocumentDefinition"/>.
        /// </summary>
        public ArchiveDocumentDefinition()
        {
            // Parsed once, when the object is constructed, with no validation handler, so a
            // malformed schema resource throws here and the definition cannot be created.
            // FilterSchema then returns this same instance on every call.
            filterSchema = System.Xml.Schema.XmlSchema.Read(
                                    new StringReader(Forte.DocumentsSystem.Plugin.FortePluginResources.ArchiveDocFilters),
                                    null);

            // Delete is the only action registered for this type. It pairs the delete action Guid
            // with its execute handler, its enabled check and its 16-pixel icon.
            actions.Add(new RegistrableSupportedDocumentAction(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteDocuments,
                DocumentActionsDefinition.UnknownDocumentsDeleteEnabled, PrilaDex.Resources.PublicImageResource.Delete_16));

            // Four attachment content kinds, each registered with the flag set to true. The first
            // two come from the predefined-resources dictionary and the last two from the
            // documents-hierarchy dictionary, so their Guids live in different dictionaries.
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid,
                true));
            attachmentTypes.Add(new InstallableSupportedAttachmentContentType(
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid,
                true));
        }        

        #region IDocumentType Members

        /// <summary>
        /// Unikalny symboliczny identyfikator typu dokumentu.
        /// </summary>
        public override Guid UniqueId
        {
            // UniqueId, Symbol, Name, Description, ElementUniqueId and Text all read from the same
            // Types.Archive entry, which keeps this type's identity consistent.
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.Guid; }
        }

        public override string Symbol => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.Symbol;

        /// <summary>
        /// Nazwa dokumentu - identyfikator w celu pobrania nazwy.
        /// </summary>
        public override string Name
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.Name; }
        }

        /// <summary>
        /// Opis dokumentu - identyfikator w celu pobierania opisu.
        /// </summary>
        public override string Description
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.Description; }
        }

        /// <summary>
        /// Unikalny symboliczny identyfikator elementu definicji.
        /// </summary>
        public override Guid ElementUniqueId
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.ElementGuid; }
        }

        /// <summary>
        /// Unikalny symboliczny identyfikator typu dokumentu nadrzędnego.
        /// </summary>
        public override Guid ParentUniqueId
        {
            // The parent is the predefined root type, so archive documents sit directly below the
            // root of the hierarchy.
            get { return PredefinedDictionaries.DocumentsTypes.Elements.Root.Guid; }
        }

        /// <summary>
        /// Identyfikator pozycji w klasyfikacji odpowiadającej temu typowi dokumentów.
        /// Jeżeli nie istnieje odpowiadająca klasyfikacja to da się Guid.Empty.
        /// </summary>
        public override Guid ClassificationUniqueId
        {
            // A real classification exists for this type, so Guid.Empty is not used here.
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ArchiveDocuments.Guid; }
        }

        /// <summary>
        /// Typ klasy służącej do obsługi dokumentów.
        /// </summary>
        public override Type DocumentProvider
        {
            get { return typeof(PrilaDex.DocumentsSystem.ArchiveDocumentsProvider); }
        }    

        /// <summary>
        /// Flaga wskazująca czy dokumenty tego typu mogą być tworzone poprzez GUI klienta.
        /// Jeżeli nie to wymagane jest istnienie klasy definicji akcji o konwencji nazwy odpowiadającej nazwie Assembly - patrz opis DocumentProvider.ActionsDefinitionType
        /// </summary>
        public override bool CanCreateDocument 
        {
            // Creation through the client is turned off while editing stays on, so the
            // action-definition requirement described above applies to this type.
            get { return false; }
        }

        /// <summary>
        /// Flaga wskazująca czy dokumenty tego typu mogą być edytowane poprzez GUI klienta.
        /// Jeżeli nie to wymagane jest istnienie klasy definicji akcji o konwencji nazwy odpowiadającej nazwie Assembly - patrz opis DocumentProvider.ActionsDefinitionType
        /// </summary>
        public override bool CanEditDocument 
        {
            get { return true; }
        }

        /// <summary>
        /// Typ kontrolki pozwalającej anonimowe wyświetlanie dokumentu.
        /// </summary>
        public override Type DocumentControl
        {
            get 
            {
                return typeof(ArchiveDocControl);
            }
        }

        /// <summary>
        /// Tekst dokumentu - identyfikator w celu pobrania opisu.
        /// </summary>
        public override string Text
        {
            get { return PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Archive.Text; }
        }

        /// <summary>
        /// Obrazek dokumentu - identyfikator w celu pobrania obrazka.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get { return PrilaDex.DocumentsSystem.UI.DisplayResource.Own_warehouse_16; }
        }

        /// <summary>
        /// Plik zawierający definicję wyświetlania.
        /// </summary>
        public override System.Xml.XmlReader DisplayDefinition
        {
            get
            {
                // Builds a new reader over a new StringReader on every access, because an
                // XmlReader reads forward only and cannot be reused. Each caller gets its own
                // reader and should dispose it.
                return XmlReader.Create(new StringReader(Forte.DocumentsSystem.Plugin.FortePluginResources.ArchiveDocType));
            }
        }
        
        #endregion

        #region IRegistrableDocumentType Members

       /// <summary>
       /// Kolekcja definicji wszystkich akcji wykonywalnych dla dokumentu tego typu.
       /// </summary>
        public override IEnumerable<RegistrableSupportedDocumentAction> Actions
        {
            get { 
                // Returns the list filled in the constructor, so the set of actions is fixed once
                // the object exists.
                return this.actions;
            }
        }

        #endregion
        #region IInstallableDocumentType

        public override System.Xml.Schema.XmlSchema FilterSchema
        {
            get
            {
                return filterSchema;
            }
        }

        public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes
        {
            get
            {
                // Returns the same list that the constructor filled with the four attachment
                // kinds.
                return attachmentTypes;
            }
        }

        #endregion
    }
}
