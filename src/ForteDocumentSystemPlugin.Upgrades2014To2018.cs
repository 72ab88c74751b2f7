/*
 * Brings the plugin's stored document resources up to successive schema levels, one private step
 * method per level, each returning an IResult. Every step follows the same pattern: create a named
 * CResult, pass each install or update call through result.Check, return at the first error, and
 * record any thrown exception on the result instead of rethrowing it. Display data for a document
 * type is refreshed by handing PerformUpgradeDocumentsTypeDisplayData an XmlReader over an
 * embedded resource string. New classification dimensions are created and saved, then linked to
 * classification definitions with AddMissedDimension, and dictionary entries come from the public
 * Get... list methods.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Lorvomex.Common.Defs;
using PrilaDex.Documents;
using System.Security;
using PrilaDex.JPK;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications;
using System.Linq;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using PrilaDex.Security.Signatures;
using PrilaDex.Tools;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.DocumentsSystem.Services.Plugins;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Common.Business;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PredefinedResources = PrilaDex.Documents.PredefinedResources;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    using Services = PrilaDex.Documents.Services;

    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        #region Aktualizacja schematu 2014

        /// <summary>
        /// Procedura, która aktualizuje zasoby dokumentów i szczegóły prezentacji zasobów dokumentów
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2014()
        {
            // The name passed to CResult identifies this step in the result, and later Check and
            // Add calls collect their outcomes into this same object.
            CResult result = new CResult("ResourcesUpgradeTo2014");

            // Seven document types are refreshed in a fixed order, each from its own embedded XML
            // resource. If one call reports an error, the method returns at once, so the types
            // listed after it keep their old display data.
            try
            {
                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Umowa"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.AgreementsDocType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Dokument sprzedażowy"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.SaleDocuments.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.SaleDocType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Zamówienie na dokumenty własne"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.OwnOrders.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.OwnOrderType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport ZUS"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.ZusDeclarationType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport Us"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.TaxDeclarationType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Zamówienie na dokumenty zagraniczne"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.ForeignOrderType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Dokument nabyciowy"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.PurchaseDocType)))).Error) return result;
            }
            catch (Exception ex)
            {
                // Any exception from a reader, a resource or a called method ends up here. It
                // becomes an entry in the returned result, so callers learn of the failure through
                // the IResult and not through a throw.
                result.Add(ex);
            }
            // Reached after all seven updates succeed or after an exception was recorded; an early
            // error return skips this line but returns the same object.
            return result;
        }

        #endregion

        #region Aktualizacja schematu 2014.a

        /// <summary>
        /// Procedura, która aktualizuje zasoby dokumentów o tabele słownikowe oraz statusy dokumentów
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2014a()
        {
            // Installs the 2014.a classifications, attaches them to three classification
            // definitions, adds the Delivered status and extends three document type definitions
            // with missing attachments, statuses and subject data.
            CResult result = new CResult("ResourcesUpgradeTo2014.a");

            // Every later step relies on the dimension lookup filled at the start, so the loop and
            // the two loads must finish before any AddMissedDimension call.
            try
            {
                //Zainstalowanie klasyfikacji
                Dictionary<Guid, Lorvomex.Common.StructTree.Struct.IClasificationDimension> clasificationDimensions = new Dictionary<Guid, Lorvomex.Common.StructTree.Struct.IClasificationDimension>();
                // Each dimension from GetNewDimensionsInForte2014_a is created through
                // ResourcesInstaller.CreateDimension, passing null as the last argument, and saved
                // before the next one. A failed save stops the method, leaving any later
                // dimensions uncreated.
                foreach (InstallableDimension d in GetNewDimensionsInForte2014_a())
                {
                    // CreateDimension builds the dimension object from the installable
                    // description; it is stored only by the FDimensions.Save call that follows.
                    Lorvomex.Common.StructTree.Struct.IClasificationDimension dest = Services.ResourcesInstaller.CreateDimension(d.UniqueId, d.Symbol, d.Name, d.ElementKindUniqueId, d.ClrType, null);
                    if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.Save(dest)).Error) return result;

                    // Dimensions are indexed by unique id so the AddMissedDimension calls below
                    // can fetch them. A duplicate id makes Dictionary.Add throw ArgumentException,
                    // which the catch turns into an error on the result.
                    clasificationDimensions.Add(d.UniqueId, dest);
                }

                // IsConfirmed is not part of the new list; it is loaded from storage by its id so
                // it can sit in the same lookup as the newly created dimensions.
                Lorvomex.Common.StructTree.Struct.IDimension isConfirmed = null;
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.IsConfirmed.Guid), out isConfirmed)).Error) return result;
                // The stored IDimension is wrapped in CClasificationDimension, because the lookup
                // and AddMissedDimension work with classification dimensions.
                clasificationDimensions.Add(DocumentsHierarchy.Dimensions.IsConfirmed.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(isConfirmed));

                Lorvomex.Common.StructTree.Struct.IDimension isRejected = null;
                // IsRejected is handled like IsConfirmed: loaded by id, wrapped, and added to the
                // lookup. A failed load returns before anything is attached.
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.IsRejected.Guid), out isRejected)).Error) return result;
                // After this line the lookup holds the created dimensions plus IsConfirmed and
                // IsRejected. An id that is absent makes the indexer below throw
                // KeyNotFoundException, which is recorded by the catch.
                clasificationDimensions.Add(DocumentsHierarchy.Dimensions.IsRejected.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(isRejected));

                //Aktualizacja typu dokumentów "Dokument sprzedażowy"
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsDelivered.Guid])).Error) return result;
                // Sale documents receive IsDelivered, IsRejected, RejectReason and
                // ConfirmationDate. IsConfirmed is not attached to this classification, although
                // own orders receive it below.
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsRejected.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.RejectReason.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.ConfirmationDate.Guid])).Error) return result;

                //Aktualizacja typu dokumentów "Zamówienia na dokumenty własne"
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsDelivered.Guid])).Error) return result;
                // Own orders get the same set as sale documents plus IsConfirmed, five dimensions
                // in all, added one at a time with an early return on the first error.
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsConfirmed.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsRejected.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.RejectReason.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.ConfirmationDate.Guid])).Error) return result;

                //Aktualizacja typu dokumentów "Deklaracje podatkowe"
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.IsRejected.Guid])).Error) return result;
                // Tax declarations receive only IsRejected, RejectReason and ConfirmationDate;
                // neither IsDelivered nor IsConfirmed is attached to them.
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.RejectReason.Guid])).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Guid, clasificationDimensions[DocumentsHierarchy.Dimensions.ConfirmationDate.Guid])).Error) return result;


                //Instalacja nowego statusu dokumentu
                Services.ResourcesInstaller.InstallDictionaryElement(DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Guid,
                    DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Symbol, DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Name, DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Description,
                    DocumentsHierarchy.Dictionaries.Statuses.Guid);

                //Aktualizacja typu dokumentów "Dokument sprzedażowy"
                using (var saleT = new SaleDocumentDefinition())
                {
                    // The missing attachment is added before the missing status. The definition
                    // object is disposed when the using block ends, including on an early return.
                    if (result.Check(AddMissedAttachment(saleT)).Error) return result;
                    if (result.Check(AddMissedStatus(saleT)).Error) return result;
                }

                //Aktualizacja typu dokumentów "Zamówienia na dokumenty własne"
                using (var orders = new OwnOrderDefinition())
                {
                    // Own order definitions get the same two additions in the same order, on a
                    // separate definition object that is disposed at the end of its block.
                    if (result.Check(AddMissedAttachment(orders)).Error) return result;
                    if (result.Check(AddMissedStatus(orders)).Error) return result;
                }

                //Uaktualnienie typu dokumentu Umowa
                if (result.Check(AddMissedAttachment(new SendingInvoicesAgreementDefinition())).Error) return result;
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup indexer, the dictionary, the installer or the
                // definitions are stored here and reported through the returned result.
                result.Add(ex);
            }
            // Returns the collected result, which carries no error only if every check and install
            // above completed.
            return result;
        }

        #endregion

        #region Aktualizacja schematu 2015

        /// <summary>
        /// Procedura, która aktualizuje zasoby dokumrntów w pakiecie w wersji 2015
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2015()
        {
            // A single step: the agreement document type gains its missing subject role through
            // AddMissedSubjectRole.
            CResult result = new CResult("ResourcesUpgradeTo2015");
            try
            {
                //Uaktualnienie typu dokumentu Umowa
                if (result.Check(AddMissedSubjectRole(new SendingInvoicesAgreementDefinition())).Error) return result;
            }
            catch (Exception ex)
            {
                // A thrown exception, for example from creating the definition, is recorded on the
                // result instead of propagating.
                result.Add(ex);
            }
            // The result reports an error if AddMissedSubjectRole failed or threw.
            return result;
        }

        #endregion

        #region Aktualizacja schematu 2015.b

        /// <summary>
        /// Aktualizacja w zakresie prezentacji deklaracji podatkowych.
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2015b()
        {
            // Reinstalls the tax declaration display data from the TaxDeclarationType resource,
            // which the 2014 step also used for this type.
            CResult result = new CResult("ResourcesUpgradeTo2015b");
            try
            {
                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport Us"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error) return result;
            }
            catch (Exception ex)
            {
                // Exceptions while reading the resource or updating the type are recorded on the
                // result.
                result.Add(ex);
            }
            // The returned result carries the outcome of the one update.
            return result;
        }

        #endregion

        #region Aktualizacja schematu 2015.c

        /// <summary>
        /// Aktualizacja w zakresie prezentacji deklaracji zus i nieznanego typu dokumentow.
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2015c()
        {
            // Refreshes display data for ZUS declarations and then for unknown documents; an error
            // in the first stops the second.
            CResult result = new CResult("ResourcesUpgradeTo2015c");
            try
            {
                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport ZUS"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.ZusDeclarationType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Dokumenty nieznanego typu"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.UnknownDocType)))).Error) return result;
            }
            catch (Exception ex)
            {
                // Any exception from either update is stored in the result instead of escaping the
                // method.
                result.Add(ex);
            }
            // Reached on success or after an exception; an early error return skips it but returns
            // the same object.
            return result;
        }

        #endregion

        #region Aktualizacja schematu 2016.d 
        

        /// <summary>
        /// Procedura zwraca nowe informacje o akcjach dokumentu
        /// </summary>
        /// <returns></returns>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte2016d()
        {
            // A one-element list describing the PrintUPO action, built from that element's id,
            // symbol, name and description. ResourcesUpgradeTo2016d installs these entries by
            // iterating them as InstallableDictionaryElement.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(PrintUPO.Guid,
                    PrintUPO.Symbol, PrintUPO.Name, PrintUPO.Description),
            };
            
        }

        /// <summary>
        /// Procedura, która aktualizuje szczegółow prezentacji deklaracji podatkowych
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2016d()
        {
            // Installs the PrintUPO action and refreshes the tax declaration display data, but
            // only when the action is not yet stored. When the stored display data already matches
            // the resource, that refresh is skipped.
            CResult result = new CResult("ResourcesUpgradeTo2016d");
            try
            {
                // Set by ElementExists. If the check reports an error, the method returns before
                // anything is installed.
                bool isExist = false;
                //dodanie nowe słownika
                if (result.Check(Lorvomex.Common.StructTree.Struct.FElements.ElementExists(new CIdentifier(DocumentsHierarchy.Dictionaries.Actions.Elements.PrintUPO.Guid), out isExist)).Error)
                    return result;
                // Everything below runs only when PrintUPO is absent. If the action already
                // exists, the tax display data is neither compared nor reinstalled by this step.
                if (!isExist)
                {
                //dodawanie elementów słownika
                foreach (InstallableDictionaryElement e in GetNewDocumentsActionsInForte2016d())
                {
                        // Each element goes into the dictionary named by its DictionaryUniqueId.
                        // The installer's return value is not checked, so this loop cannot produce
                        // an early return.
                        Services.ResourcesInstaller.InstallDictionaryElement(e.UniqueId, e.Symbol, e.Name, e.Description, e.DictionaryUniqueId);
                }

                //definicja porównująca szczegóły prezentacji deklaracji podatkowych
                    IDocumentsType type;
                    // The document type lookup goes through CResult.Verify instead of
                    // result.Check, so its outcome is not added to this result.
                    CResult.Verify(Services.FDocumentsTypes.GetDocumentsType(new CIdentifier(
                        DocumentsHierarchy.Types.Own.Declarations.Tax.Guid), out type));

                // A missing tax declaration type is turned into an exception naming the id. The
                // catch below records it, so the display data is not reinstalled.
                if (type == null)
                    {
                    throw new InvalidOperationException(
                            String.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}",
                        DocumentsHierarchy.Types.Own.Declarations.Tax.Guid));
                    }

                    // The stored display data is the type's attachment whose content type is
                    // XmlDisplayDocumentType. FirstOrDefault takes the first such attachment or
                    // null.
                    IAttachment att = type.Attachments
                        .FirstOrDefault(i => i.ContentType.Id.GuidId.Equals(PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid));

                // Without a stored display attachment there is nothing to compare, and the step
                // fails through the thrown exception instead of installing new data.
                if (att == null)
                    {
                    throw new InvalidOperationException(
                        String.Format("Brak szczegółów prezentacji dokumentów o identyfikatorze: {0}",
                        DocumentsHierarchy.Types.Own.Declarations.Tax.Guid));
                    }
                    // The embedded resource is parsed here only to produce bytes for comparison;
                    // the reinstall below opens its own reader over the same resource.
                    using (XmlReader xr = XmlReader.Create(new System.IO.StringReader(FortePluginResources.TaxDeclarationType)))
                    {
                        // The memory stream holds the resource as XmlDocument writes it, and it is
                        // released at the end of the block.
                        using (MemoryStream readerStream = new MemoryStream())
                        {
                            XmlDocument xdoc = new XmlDocument();
                            // Loading and then saving means the compared bytes are XmlDocument's
                            // serialized output, not the raw resource string.
                            xdoc.Load(xr);
                            xdoc.Save(readerStream);
                            // Save leaves the stream position at its end. Without rewinding, the
                            // comparison would read no bytes from this stream.
                            readerStream.Seek(0, SeekOrigin.Begin);
                            // A result of 0 from StreamCompare leads to an early return without
                            // errors, so identical stored display data is left untouched.
                            if (StreamUtilities.StreamCompare(readerStream, att.Content) == 0)
                                return result;
                        }
                }

                // instalacja szczegółów prezentacji deklaracji podatkowych
                    if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error) return result;
                    }
            }
            catch (Exception ex)
            {
                // Exceptions from the two not-found cases above, the XML parsing or the update are
                // collected here.
                result.Add(ex);
            }
            // The result is returned both when the work was skipped because PrintUPO already
            // existed and when it ran fully.
            return result;
        }

        #endregion

        #region Aktualizacja schamatu 2018.a

        /// <summary>
        /// Procedura, która aktualizuje zasoby dokumentów o tabele słownikowe oraz statusy dokumentów
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo2018a()
        {
            // Refreshes tax and sale display data, installs the 2018 actions, dimensions and
            // statuses, and links three dimensions to the JPK report classification. Display data
            // comes first, so an error there stops every later part.
            CResult result = new CResult("ResourcesUpgradeTo2018a");
            try
            {
                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport Us"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error) return result;

                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Dokument sprzedażowy"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.SaleDocuments.Guid,
                    XmlReader.Create(new System.IO.StringReader(FortePluginResources.SaleDocType)))).Error) return result;

                //Zainstalowanie nowych wpisów do słowników
                foreach (InstallableDictionaryElement e in GetNewDocumentsActionsInForte2018())
                {
                    // The 2018 actions are installed without checking the result, so a failure
                    // here does not end the method unless it throws.
                    Services.ResourcesInstaller.InstallDictionaryElement(e.UniqueId, e.Symbol, e.Name, e.Description, e.DictionaryUniqueId);
                }

                //Zainstalowanie klasyfikacji
                foreach (InstallableDimension d in GetNewDimensionsInForte2018())
                {
                    // New 2018 dimensions are created and saved in list order; a failed save
                    // returns before the JPK links are attempted.
                    Lorvomex.Common.StructTree.Struct.IClasificationDimension dest = Services.ResourcesInstaller.CreateDimension(d.UniqueId, d.Symbol, d.Name, d.ElementKindUniqueId, d.ClrType, null);
                    if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.Save(dest)).Error) return result;
                }

                //Uzupełnienie klasyfikacji dla dokumentów "JPK"
                Lorvomex.Common.StructTree.Struct.IDimension lastSentDate = null;
                // LastSentDate is loaded by id from storage, wrapped in CClasificationDimension
                // and then attached to the JPK classification. A failed load returns before the
                // attachment.
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.LastSentDate.Guid), out lastSentDate)).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(lastSentDate))).Error) return result;

                Lorvomex.Common.StructTree.Struct.IDimension isSending = null;
                // IsSending follows the same load, wrap and attach sequence for the JPK
                // classification.
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.IsSending.Guid), out isSending)).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(isSending))).Error) return result;


                Lorvomex.Common.StructTree.Struct.IDimension isUnsend = null;
                // IsUnsend is the third dimension linked to JPK reports; its load must succeed
                // before AddMissedDimension runs.
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.IsUnsend.Guid), out isUnsend)).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(isUnsend))).Error) return result;

                //Zainstalowanie nowych statusów dokumentów
                foreach (InstallableDictionaryElement e in GetNewDocumentStatusesInForte2018())
                {
                    // New statuses are installed last and without result checks, after all
                    // dimension work has succeeded.
                    Services.ResourcesInstaller.InstallDictionaryElement(e.UniqueId, e.Symbol, e.Name, e.Description, e.DictionaryUniqueId);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including those from the unchecked installer
                // calls, is recorded here.
                result.Add(ex);
            }
            // Errors from the display data updates, saves, loads or links come back in this
            // result.
            return result;
        }

        #endregion

        #region Aktualizacja schamatu 2018.1.a

        /// <summary>
        /// Procedura, która aktualizuje zasoby dokumentów o klasyfikacje oraz szczegóły prezentacji raportu JPK
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo20181a()
        {
            // Creates the 20181A dimensions, links Sequence to JPK reports, then refreshes JPK
            // report display data. This order means the display data is updated only after the
            // link succeeds.
            CResult result = new CResult("ResourcesUpgradeTo20181a");
            try
            {
                //Zainstalowanie klasyfikacji
                foreach (InstallableDimension d in GetNewDimensionsInForte20181A())
                {
                    // Each new dimension is built and saved immediately; the first save error
                    // returns from the method.
                    Lorvomex.Common.StructTree.Struct.IClasificationDimension dest = Services.ResourcesInstaller.CreateDimension(d.UniqueId, d.Symbol, d.Name, d.ElementKindUniqueId, d.ClrType, null);
                    if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.Save(dest)).Error) return result;
                }

                //Uzupełnienie klasyfikacji dla dokumentów "JPK"
                Lorvomex.Common.StructTree.Struct.IDimension sequence = null;
                // Sequence is loaded from storage by id rather than taken from the loop, then
                // wrapped and attached to the JPK classification.
                if (result.Check(Lorvomex.Common.StructTree.Struct.FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.Sequence.Guid), out sequence)).Error) return result;
                if (result.Check(AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new Lorvomex.Common.StructTree.Struct.CClasificationDimension(sequence))).Error) return result;


                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport Jpk"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Jpk.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error) return result;
                
            }
            catch (Exception ex)
            {
                // Failures that throw instead of returning an error result are captured on the
                // result.
                result.Add(ex);
            }
            // Returns the shared result, which has no error only if the saves, the link and the
            // display update all succeeded.
            return result;
        }

        #endregion

        #region Aktualizacja schamatu 2018.2        

        /// <summary>
        /// Procedura, która aktualizuje szczegóły prezentacji typu dokumentu "Raport JPK"
        /// </summary>
        /// <returns></returns>
        private IResult ResourcesUpgradeTo20182()
        {
            // Only the JPK report display data is reinstalled, from the same JpkReportType
            // resource the 20181a step used.
            CResult result = new CResult("ResourcesUpgradeTo20182");
            try
            {
                //Aktualizacja szczegółów prezentacji dokumentów o rodzaj "Raport Jpk"
                if (result.Check(PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Jpk.Guid,
                    XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error) return result;
            }
            catch (Exception ex)
            {
                // Exceptions from creating the reader or from the update become entries in the
                // returned result.
                result.Add(ex);
            }
            // The result reflects the single display data update.
            return result;
        }

        #endregion

        #region Aktualizacja bazy danych 2019 (V 3.0)

        /// <summary>
        /// Procedura zwraca nowe informacje o akcjach dokumentu
        /// </summary>
        /// <returns></returns>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte2019()
        {
            // A single-entry list describing the Anonymize action, built from that element's id,
            // symbol, name and description.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(Anonymize.Guid,
                    Anonymize.Symbol, Anonymize.Name, Anonymize.Description),
            };
        }

        #endregion

        #region Aktualizacja bazy danych 2019_2 (V 3.0)

        /// <summary>
        /// Procedura zwraca nowe informacje o akcjach dokumentu
        /// </summary>
        /// <returns></returns>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte20192()
        {
            // A single-entry list describing the GenerateMetadata action, built the same way as
            // the other action lists.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(GenerateMetadata.Guid,
                    GenerateMetadata.Symbol, GenerateMetadata.Name, GenerateMetadata.Description),
            };
        }

        #endregion

        #region Aktualizacja bazy danych 2025 (Dokumenty 26.10)

        /// <summary>
        /// Procedura zwraca nowe informacje o akcjach dokumentu.
        /// </summary>
        /// <returns></returns>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte2025()
        {
            // Two entries, the electronic declaration send action and the status retrieval action,
            // in that order; each takes its id, symbol, name and description from the matching
            // element.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(EDeclarationsSend.Guid,
                    EDeclarationsSend.Symbol, EDeclarationsSend.Name, EDeclarationsSend.Description),

                new InstallableDocumentAction(EDeclarationsGetStatuses.Guid,
                    EDeclarationsGetStatuses.Symbol, EDeclarationsGetStatuses.Name, EDeclarationsGetStatuses.Description),
            };
        }

        #endregion
    }
}
