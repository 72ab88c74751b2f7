/*
 * Versioned upgrade steps for a document-system plugin's stored resources. Each step adds or
 * updates dimensions, classification definitions, dictionary elements, document types and per-type
 * display and filter XML, and collects every outcome in a CResult named after the step. Most calls
 * pass through Result.Check, and an error there returns at once, so later steps in the same method
 * are skipped while earlier ones stay applied. Exceptions are caught and added to the result
 * rather than rethrown. The steps share the FDimensions, FClasifications and FElements members.
 * The two public list builders supply the classification data that ResourcesUpgradeTo20211
 * installs.
 */
using System;
using System.Xml.Schema;
using PrilaDex.DocumentsSystem.Services.Plugins;
using Lorvomex.Common.Defs;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using Lorvomex.Common.StructTree.Struct;
using System.Collections.Generic;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin {

        #region ResourcesUpgrades


        /// <summary>
        /// Creates and saves a boolean Anonymized dimension and appends it to the Main
        /// classification definition. If the Anonymize action element is missing, it installs the
        /// new action elements. It then reloads display data and filters for several document types
        /// and adds missing statuses for purchase documents and foreign orders.
        /// </summary>
        private IResult ResourcesUpgradeTo2019()
        {
            var Result = new CResult("ResourcesUpgradeTo2019");

            // Receives the Anonymize element's existence flag from ElementExists below, and stays
            // false until then.
            var blResult = false;

            try
            {
                // The dimension is created and saved first, and only then listed in the Main
                // classification definition. If the save reports an error, the method returns
                // before the classification is touched.
                var dmAnonymized = PrilaDex.Documents.Services.ResourcesInstaller.CreateDimension(DocumentsHierarchy.Dimensions.Anonymized.Guid, DocumentsHierarchy.Dimensions.Anonymized.Symbol, DocumentsHierarchy.Dimensions.Anonymized.Name, typeof(bool), false);

                if (Result.Check(FDimensions.Save(dmAnonymized)).Error)
                {
                    return Result;
                }

                IClasificationDef itClasification = null;

                // The outcome of this lookup is not passed to Result.Check. If itClasification is
                // still null afterwards, copying its dimensions on the next line throws, and the
                // catch block records the exception.
                FClasifications.GetClasificationDef(new CIdentifier(DocumentsHierarchy.Classifications.Main.Definition.Guid), out itClasification);

                // Copies the current dimensions into a new list, appends Anonymized and assigns
                // the whole list back to the property, instead of adding to the existing
                // collection.
                var itDims = new System.Collections.Generic.List<IClasificationDimension>(itClasification.ClasificationDimensions);
                itDims.Add(dmAnonymized);

                itClasification.ClasificationDimensions = itDims;

                if (Result.Check(FClasifications.SaveClasificationDef(itClasification)).Error)
                {
                    return Result;
                }

                // The flag guards the loop below. The 2019 action elements are installed only when
                // the Anonymize element is not found, so a repeated run does not install them
                // again.
                FElements.ElementExists(new CIdentifier(DocumentsHierarchy.Dictionaries.Actions.Elements.Anonymize.Guid), out blResult);

                if (!blResult)
                {
                    // No result from InstallDictionaryElement is checked. Only an exception, which
                    // the catch block records, stops this loop.
                    foreach (var itElement in GetNewDocumentsActionsInForte2019())
                    {
                        PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(itElement.UniqueId, itElement.Symbol, itElement.Name, itElement.Description, itElement.DictionaryUniqueId);
                    }
                }

                // Each document type gets its display data from an XML resource read through an
                // XmlReader, then its filters from a resource parsed with XmlSchema.Read. Passing
                // a null validation handler to XmlSchema.Read makes schema errors throw, and the
                // catch block records them. The first error returns, leaving the types further
                // down not upgraded.
                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.SaleDocuments.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.SaleDocType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Own.SaleDocuments.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.SalesDocFilters), null))).Error) { return Result; }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.OwnOrders.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.OwnOrderType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Own.OwnOrders.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.OwnOrderFilters), null))).Error) { return Result; }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Foreign.PurchaseDocuments.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.PurchaseDocType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Foreign.PurchaseDocuments.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.PurchaseDocFilters), null))).Error) { return Result; }
                // Missing statuses for purchase documents are added from a fresh
                // PurchaseDocumentDefinition, after that type's display data and filters are in
                // place.
                if (Result.Check(this.AddMissedStatus(new PurchaseDocumentDefinition())).Error) { return Result; }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Foreign.ForeignOrders.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.ForeignOrderType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Foreign.ForeignOrders.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.ForeignOrdersFilters), null))).Error) { return Result; }
                if (Result.Check(this.AddMissedStatus(new ForeignOrderDefinition())).Error) {return Result; }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Others.SendingInvoicesAgreements.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.AgreementsDocType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Others.SendingInvoicesAgreements.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.AgreementsDocFilters), null))).Error) { return Result; }

                // Unknown documents and both declaration types get display data only here. Tax
                // declaration filters are applied in ResourcesUpgradeTo2019A and again in
                // ResourcesUpgradeTo2020_1.
                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Others.UnknownDocuments.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.UnknownDocType)))).Error) { return Result; }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.Declarations.Zus.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.ZusDeclarationType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.Declarations.Tax.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.TaxDeclarationType)))).Error) { return Result; }

            }
            catch (Exception Ex)
            {
                // Steps completed before the exception are not rolled back, and the caller sees
                // the failure only through the returned result.
                Result.Add(Ex);
            }

            return Result;
        }

        /// <summary>
        /// Applies filter schemas to tax declarations and then to JPK reports. A failure on the tax
        /// filters skips the JPK filters.
        /// </summary>
        private IResult ResourcesUpgradeTo2019A()
        {
            var Result = new CResult("ResourcesUpgradeTo2019A");

            try
            {
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Own.Declarations.Tax.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.TaxDeclarationFilters), null))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Jpk.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.JpkReportFilters), null))).Error) { return Result; }
            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }

        /// <summary>
        /// Installs each document type from GetNewDeclarationZUS2019_1_e through the base
        /// installer. Each result is recorded but never ends the loop, so every remaining type is
        /// still attempted after a failure.
        /// </summary>
        private IResult ResourcesUpgradeTo2019_1d()
        {
            var Result = new CResult("ResourcesUpgradeTo2019_1d");

            try
            {

                foreach (var itDocumentType in GetNewDeclarationZUS2019_1_e())
                {
                    // The as cast yields null for any item that is not an
                    // IInstallableDocumentType, and that null is passed on to InstallDocumentType
                    // as it stands.
                    var x = itDocumentType as IInstallableDocumentType;
                    Result.Check(base.InstallDocumentType(x));
                }

            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }

        /// <summary>
        /// Installs new action elements, reloads JPK report display data and saves the new
        /// dimensions. It then attaches four dimensions to the JPK reports classification
        /// definition and finally installs new document status elements. Any checked error stops
        /// the remaining steps.
        /// </summary>
        private IResult ResourcesUpgradeTo2019_2()
        {
            var Result = new CResult("ResourcesUpgradeTo2019_2");

            try
            {
                foreach (var itElement in GetNewDocumentsActionsInForte20192())
                {
                    PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(itElement.UniqueId, itElement.Symbol, itElement.Name, itElement.Description, itElement.DictionaryUniqueId);
                }

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.JpkReportType)))).Error) { return Result; }

                // Each described dimension is built and saved in list order. A failed save returns
                // at once, so dimensions later in the list are not saved.
                foreach (var itDimension in GetNewDimensionsInForte20192())
                {
                    var itNewDimension = PrilaDex.Documents.Services.ResourcesInstaller.CreateDimension(itDimension.UniqueId, itDimension.Symbol, itDimension.Name, itDimension.ElementKindUniqueId, itDimension.ClrType);

                    if (Result.Check(FDimensions.Save(itNewDimension)).Error)
                    {
                        return Result;
                    }
                }

                // These lookups run after the save loop, so any of the four dimensions created by
                // that loop are already stored when read back by Guid.
                IDimension dmIsGeneratingMetadata = null;
                if (Result.Check(FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.IsGeneratingMetadata.Guid), out dmIsGeneratingMetadata)).Error)
                {
                    return Result;
                }
                // The lookup's error is checked first, so AddMissedDimension is only reached after
                // a read that reported no error. The same lookup-then-attach pair is repeated for
                // each of the four dimensions.
                if (Result.Check(base.AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new CClasificationDimension(dmIsGeneratingMetadata))).Error)
                {
                    return Result;
                }

                IDimension dmAuthorization = null;
                if (Result.Check(FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.Authorization.Guid), out dmAuthorization)).Error)
                {
                    return Result;
                }
                if (Result.Check(base.AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new CClasificationDimension(dmAuthorization))).Error)
                {
                    return Result;
                }

                IDimension dmMetadataHyperLink = null;
                if (Result.Check(FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.MetadataHyperLink.Guid), out dmMetadataHyperLink)).Error)
                {
                    return Result;
                }
                if (Result.Check(base.AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new CClasificationDimension(dmMetadataHyperLink))).Error)
                {
                    return Result;
                }

                IDimension dmSignedMetadataHyperLink = null;
                if (Result.Check(FDimensions.GetDimension(new CIdentifier(DocumentsHierarchy.Dimensions.SignedMetadataHyperLink.Guid), out dmSignedMetadataHyperLink)).Error)
                {
                    return Result;
                }
                if (Result.Check(base.AddMissedDimension(DocumentsHierarchy.Classifications.JpkReports.Definition.Guid, new CClasificationDimension(dmSignedMetadataHyperLink))).Error)
                {
                    return Result;
                }

                // Status elements are installed last and without result checks, so they are
                // reached only if every checked step above succeeded.
                foreach (var itElement in GetNewDocumentStatusesInForte20192())
                {
                    PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(itElement.UniqueId, itElement.Symbol, itElement.Name, itElement.Description, itElement.DictionaryUniqueId);
                }

            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }


        /// <summary>
        /// Reports an empty result named for the step and changes nothing.
        /// </summary>
        private IResult ResourcesUpgradeTo2020()
        {
            return new CResult("ResourcesUpgradeTo2020");
        }

        /// <summary>
        /// Reapplies the tax declaration filters from the same TaxDeclarationFilters resource used
        /// in ResourcesUpgradeTo2019A.
        /// </summary>
        private IResult ResourcesUpgradeTo2020_1()
        {
            var Result = new CResult("ResourcesUpgradeTo2020_1");

            try
            {
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Own.Declarations.Tax.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.TaxDeclarationFilters), null))).Error) { return Result; }
            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }


        /// <summary>
        /// Installs the new document status elements. There are no result checks, so only an
        /// exception ends the loop early, and the catch block records it.
        /// </summary>
        private IResult ResourcesUpgradeTo2021()
        {
            var Result = new CResult("ResourcesUpgradeTo2021");

            try
            {
                foreach (var itElement in GetNewDocumentStatusesInForte2021())
                {
                    PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(itElement.UniqueId, itElement.Symbol, itElement.Name, itElement.Description, itElement.DictionaryUniqueId);
                }
            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }


        /// <summary>
        /// Adds the Parent and Child link types and the QuickShow action, reloads sale document
        /// display data and filters, and saves new dimensions. It then installs the archive
        /// classification definition with its dimensions, the archive classification itself and the
        /// archive document type.
        /// </summary>
        private IResult ResourcesUpgradeTo20211()
        {
            // nameof yields the method's own name, so the result is labelled
            // "ResourcesUpgradeTo20211".
            var Result = new CResult(nameof(ResourcesUpgradeTo20211));

            try
            {
                // Parent and Child go into the LinkTypes dictionary, while QuickShow below goes
                // into the Actions dictionary. None of these three calls is checked.
                PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Guid, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Symbol, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Name, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Description, DocumentsHierarchy.Dictionaries.LinkTypes.Guid);
                PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Guid, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Symbol, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Name, DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Description, DocumentsHierarchy.Dictionaries.LinkTypes.Guid);

                PrilaDex.Documents.Services.ResourcesInstaller.InstallDictionaryElement(DocumentsHierarchy.Dictionaries.Actions.Elements.QuickShow.Guid, DocumentsHierarchy.Dictionaries.Actions.Elements.QuickShow.Symbol, DocumentsHierarchy.Dictionaries.Actions.Elements.QuickShow.Name, DocumentsHierarchy.Dictionaries.Actions.Elements.QuickShow.Description, DocumentsHierarchy.Dictionaries.Actions.Guid);

                if (Result.Check(this.PerformUpgradeDocumentsTypeDisplayData(DocumentsHierarchy.Types.Own.SaleDocuments.Guid, System.Xml.XmlReader.Create(new System.IO.StringReader(FortePluginResources.SaleDocType)))).Error) { return Result; }
                if (Result.Check(this.PerformUpgradeDocumentsTypeFilter(DocumentsHierarchy.Types.Own.SaleDocuments.Guid, System.Xml.Schema.XmlSchema.Read(new System.IO.StringReader(FortePluginResources.SalesDocFilters), null))).Error) { return Result; }

                foreach (var itDimension in GetNewDimensionsInForte20211())
                {
                    var itNewDimension = PrilaDex.Documents.Services.ResourcesInstaller.CreateDimension(itDimension.UniqueId, itDimension.Symbol, itDimension.Name, itDimension.ElementKindUniqueId, itDimension.ClrType);

                    if (Result.Check(FDimensions.Save(itNewDimension)).Error)
                    {
                        return Result;
                    }
                }

                // Passes eight dimension descriptions together with the definitions from
                // GetNewClasificationsDef20211. Those definitions list the same eight Guids in a
                // different order. CreatedBy, InternalState and Module are typed as Guid, and the
                // other five as string. This call's outcome is not checked.
                PrilaDex.DocumentsSystem.Services.Plugins.FDocumentSystemResourcesInstaller.InstallClasificationDefinitions(
                new[]{ new InstallableDimension(DocumentsHierarchy.Dimensions.CreatedBy.Guid, DocumentsHierarchy.Dimensions.CreatedBy.Symbol, DocumentsHierarchy.Dimensions.CreatedBy.Name, typeof(Guid)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.InternalState.Guid, DocumentsHierarchy.Dimensions.InternalState.Symbol, DocumentsHierarchy.Dimensions.InternalState.Name, typeof(Guid)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.ReportingPeriodName.Guid, DocumentsHierarchy.Dimensions.ReportingPeriodName.Symbol, DocumentsHierarchy.Dimensions.ReportingPeriodName.Name, typeof(string)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.ReportingYearName.Guid, DocumentsHierarchy.Dimensions.ReportingYearName.Symbol, DocumentsHierarchy.Dimensions.ReportingYearName.Name, typeof(string)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.ExternalDocumentNumber.Guid, DocumentsHierarchy.Dimensions.ExternalDocumentNumber.Symbol, DocumentsHierarchy.Dimensions.ExternalDocumentNumber.Name, typeof(string)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.ExternalDocumentTypeName.Guid, DocumentsHierarchy.Dimensions.ExternalDocumentTypeName.Symbol, DocumentsHierarchy.Dimensions.ExternalDocumentTypeName.Name, typeof(string)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.ExternalDocumentCharacterName.Guid, DocumentsHierarchy.Dimensions.ExternalDocumentCharacterName.Symbol, DocumentsHierarchy.Dimensions.ExternalDocumentCharacterName.Name, typeof(string)),
                        new InstallableDimension(DocumentsHierarchy.Dimensions.Module.Guid, DocumentsHierarchy.Dimensions.Module.Symbol, DocumentsHierarchy.Dimensions.Module.Name, typeof(Guid)) }, GetNewClasificationsDef20211());

                // The archive classification is installed after its definition, since each entry
                // refers to a definition by DefinitionUniqueId. The final argument is passed as
                // false for every entry.
                foreach (var itClasification in GetNewClasifications20211())
                {
                    PrilaDex.DocumentsSystem.Services.Plugins.FDocumentSystemResourcesInstaller.InstallClasification(itClasification.DefinitionUniqueId, itClasification.UniqueId, itClasification.Name, itClasification.Description, false);
                }
                
                // The archive document type is installed last. Its result is recorded, and no step
                // follows it.
                Result.Check(this.InstallDocumentType(new ArchiveDocumentDefinition()));
            }
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }
          
            return Result;
        }

        /// <summary>
        /// Returns a single entry: the archive documents classification, tied to the archive
        /// documents definition Guid with its name and description.
        /// </summary>
        public List<InstallableClassification> GetNewClasifications20211()
        {
            return new List<InstallableClassification> 
            {
                new InstallableClassification(DocumentsHierarchy.Classifications.ArchiveDocuments.Guid, DocumentsHierarchy.Classifications.ArchiveDocuments.Definition.Guid, DocumentsHierarchy.Classifications.ArchiveDocuments.Name, DocumentsHierarchy.Classifications.ArchiveDocuments.Description)
            };
        }

        /// <summary>
        /// Reports an empty result named for the step and changes nothing.
        /// </summary>
        private IResult ResourcesUpgradeTo20212()
        {
            return new CResult("ResourcesUpgradeTo20212");
        }

        /// <summary>
        /// Builds one definition, for archive documents, listing eight dimension Guids. Each of
        /// these matches one of the InstallableDimension entries passed alongside it in
        /// ResourcesUpgradeTo20211.
        /// </summary>
        public List<InstallableClassificationDef> GetNewClasificationsDef20211()
        {
            var ret = new List<InstallableClassificationDef>();

            ret.Add(new InstallableClassificationDef(DocumentsHierarchy.Classifications.ArchiveDocuments.Definition.Guid, DocumentsHierarchy.Classifications.ArchiveDocuments.Definition.Name, DocumentsHierarchy.Classifications.ArchiveDocuments.Definition.Description,
            new[]
            { DocumentsHierarchy.Dimensions.CreatedBy.Guid,
              DocumentsHierarchy.Dimensions.InternalState.Guid,
              DocumentsHierarchy.Dimensions.Module.Guid,
              DocumentsHierarchy.Dimensions.ReportingPeriodName.Guid,
              DocumentsHierarchy.Dimensions.ReportingYearName.Guid,
              DocumentsHierarchy.Dimensions.ExternalDocumentNumber.Guid,
              DocumentsHierarchy.Dimensions.ExternalDocumentTypeName.Guid,
              DocumentsHierarchy.Dimensions.ExternalDocumentCharacterName.Guid}));

            return ret;
        }

        /// <summary>
        /// Loads the purchase and sale classification definitions and saves each new dimension.
        /// Every new dimension is added to the purchase definition, and all except the one named
        /// like OwnDocumentNumber are also added to the sale definition. Both definitions are then
        /// saved.
        /// </summary>
        private IResult ResourcesUpgradeTo2024()
        {
            var Result = new CResult("ResourcesUpgradeTo2024");

            try
            {
                IClasificationDef itPurchaseDocument = null;
                if (Result.Check(FClasifications.GetClasificationDef(new CIdentifier(DocumentsHierarchy.Classifications.PurchaseDocuments.Definition.Guid), out itPurchaseDocument)).Error)
                {
                    return Result;
                }

                IClasificationDef itSaleDocument = null;
                if (Result.Check(FClasifications.GetClasificationDef(new CIdentifier(DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid), out itSaleDocument)).Error)
                {
                    return Result;
                }

                // For example, with three new dimensions, one of them named like
                // OwnDocumentNumber, the purchase definition gains three dimensions and the sale
                // definition gains two.
                foreach (var itDimension in GetNewDimensionsInForte2024())
                {
                    var itNewDimension = PrilaDex.Documents.Services.ResourcesInstaller.CreateDimension(itDimension.UniqueId, itDimension.Symbol, itDimension.Name, itDimension.ElementKindUniqueId, itDimension.ClrType);
                    // A failed save returns before either definition is saved. Dimensions saved
                    // earlier in the loop stay stored, but the definitions in storage remain
                    // unchanged.
                    if (Result.Check(FDimensions.Save(itNewDimension)).Error)
                    {
                        return Result;
                    }

                    // Unlike ResourcesUpgradeTo2019, the new dimension is added straight into the
                    // loaded definition's collection. The null checks skip the add when a lookup
                    // reported no error but gave no definition.
                    if (itPurchaseDocument != null)
                    {
                        itPurchaseDocument.ClasificationDimensions.Add(itNewDimension);
                    }

                    // The match is made by Name rather than by Guid, so any dimension whose name
                    // equals OwnDocumentNumber's name is left out of the sale definition.
                    if (itNewDimension.Name != DocumentsHierarchy.Dimensions.OwnDocumentNumber.Name)
                    {
                        if (itSaleDocument != null)
                        {
                            itSaleDocument.ClasificationDimensions.Add(itNewDimension);
                        }
                    }

                }

                // Each definition is saved once, after the loop has added all the new dimensions.
                // The purchase definition is saved first, and a failure there skips saving the
                // sale definition.
                if (Result.Check(FClasifications.SaveClasificationDef(itPurchaseDocument)).Error)
                {
                    return Result; 
                }

                if (Result.Check(FClasifications.SaveClasificationDef(itSaleDocument)).Error)
                {
                    return Result; 
                }

            }           
            catch (Exception Ex)
            {
                Result.Add(Ex);
            }

            return Result;
        }

        #endregion

    }
}
