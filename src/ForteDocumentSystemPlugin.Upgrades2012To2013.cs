/*
 * Upgrades the stored document-system resources in three steps. The 2012A step adds dictionary
 * elements, three dimensions, the Main classification and per-type display data and filters. The
 * 2013 step adds more dimensions, dictionary elements, display data, images and agreement states.
 * The 2013.1 step links the IsRejected dimension to tax declarations. Each step passes every
 * service outcome through result.Check and returns at the first error, so work already saved by
 * that step stays saved. The steps depend on each other's output: the 2013 step looks up the Main
 * classification and the 2013.1 step looks up the IsRejected dimension, both of which the 2012A
 * step creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.Documents;
using PrilaDex.Documents.DataSetDocuments;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Actions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions;
using AgreementSources = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AgreementSources;
using ForeignTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Foreign;
using OtherTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others;
using OwnTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own;
using PredefinedResources = PrilaDex.Documents.PredefinedResources;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    using TaxDeclarations = PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations;

    /// <summary>
    ///     Plugin for ERP Forte 2012 
    /// </summary>
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Installs the 2012A resources in a fixed order: dictionary elements, then dimensions,
        /// then the Main classification definition and classification, then IsRejected on existing
        /// definitions, then display data, filters and missed statuses per document type. The first
        /// failed Check returns the partial result, and any exception is caught and added to it, so
        /// callers only need to inspect the returned IResult.
        /// </summary>
        private IResult ResourcesUpgradeTo2012A()
        {
            // The name given here labels the combined result; each Check merges a call's outcome
            // into it and its Error flag decides the early returns below.
            var result = new CResult("ResourcesUpgradeTo2012A");
            try
            {
                // The outcome of this install does not feed result, so only an exception thrown
                // from it can stop the step.
                ResourcesInstaller.InstallDictionaryElement(
                    AgreementSources.Elements.BiznesPortal.Guid,
                    AgreementSources.Elements.BiznesPortal.Symbol,
                    AgreementSources.Elements.BiznesPortal.Name,
                    AgreementSources.Elements.BiznesPortal.Description,
                    AgreementSources.Guid);
                // Unlike the agreement source above, the Reject element goes into the predefined
                // Actions dictionary, identified by its own Guid.
                ResourcesInstaller.InstallDictionaryElement(
                    Actions.Elements.Reject.Guid,
                    Actions.Elements.Reject.Symbol,
                    Actions.Elements.Reject.Name,
                    Actions.Elements.Reject.Description,
                    PredefinedResources.Dictionaries.Actions.Guid);
                // CreateDimension's return value is both stored as a dimension and put into the
                // classification definitions below. So it has to be saved before any definition
                // that lists it is saved.
                var poohUuidDimension = ResourcesInstaller.CreateDimension(
                    PoohDocumentUUID.Guid,
                    PoohDocumentUUID.Symbol,
                    PoohDocumentUUID.Name,
                    typeof(Guid));
                // Each dimension is saved right after it is created, so the definitions saved
                // later can refer to dimensions that already exist in storage.
                if (result.Check(FDimensions.Save(poohUuidDimension)).Error)
                {
                    return result;
                }
                var recentPoohEventDateDimension = ResourcesInstaller.CreateDimension(
                    RecentPoohEventDate.Guid,
                    RecentPoohEventDate.Symbol,
                    RecentPoohEventDate.Name,
                    typeof(DateTime));
                if (result.Check(FDimensions.Save(recentPoohEventDateDimension)).Error)
                {
                    return result;
                }
                // IsRejected is kept out of the Main definition's list below and is only attached
                // to the purchase and foreign order definitions further down.
                var isRejectedDimension = ResourcesInstaller.CreateDimension(
                    IsRejected.Guid,
                    IsRejected.Symbol,
                    IsRejected.Name,
                    typeof(bool));
                if (result.Check(FDimensions.Save(isRejectedDimension)).Error)
                {
                    return result;
                }
                // The list for the Main definition holds exactly two dimensions, the Pooh UUID and
                // the recent Pooh event date, in that order.
                List<IClasificationDimension> dimensions = new List<IClasificationDimension>();
                dimensions.Add(poohUuidDimension);
                dimensions.Add(recentPoohEventDateDimension);
                // The service writes the answer into exists through the ref argument, and the
                // definition is only created when it is absent, so running this step again does
                // not create it twice.
                bool exists = false;
                if (result.Check(FClasifications.ClasificationDefExists(new CIdentifier(Main.Definition.Guid),
                        ref exists)).Error)
                {
                    return result;
                }
                if (!exists)
                {
                    // The new definition is keyed by Main.Definition.Guid, the same id checked
                    // just above, and carries the two-dimension list built before.
                    if (result.Check(FClasifications.SaveClasificationDef(
                            new CClasificationDef(
                                new CIdentifier(Main.Definition.Guid),
                                Main.Definition.Name,
                                Main.Definition.Description,
                                "MSD",
                                "MSD",
                                System.Guid.Empty,
                                dimensions
                            ))).Error)
                    {
                        return result;
                    }
                }

                // The classification is checked and created separately from its definition, so a
                // run that saved the definition but failed before this point can finish on the
                // next attempt.
                var classExists = false;
                if (result.Check(FClasifications.ClasificationExists(new CIdentifier(Main.Guid),
                        ref classExists)).Error)
                {
                    return result;
                }
                if (!classExists)
                {
                    IIdentifier id;
                    // The classification points at the definition by Main.Definition.Guid and
                    // takes its table name from a freshly built DocumentsDataTable; the id
                    // returned through out is not used afterwards.
                    if (result.Check(FClasifications.AddClasification(
                            new CIdentifier(Main.Definition.Guid),
                            Main.Guid,
                            Main.Name,
                            Main.Description,
                            "Documents",
                            new DocumentsDataTable().TableName,
                            true,
                            out id)).Error)
                    {
                        return result;
                    }
                }
                // A definition that is not found leaves purchaseDefinition null, and the whole
                // IsRejected attachment for purchases is then skipped rather than treated as an
                // error.
                IClasificationDef purchaseDefinition = null;
                if (result.Check(FClasifications.GetClasificationDef(new CIdentifier(PurchaseDocuments.Definition.Guid),
                        out purchaseDefinition)).Error)
                {
                    return result;
                }
                if (purchaseDefinition != null)
                {
                    // The query skips null ids and looks for the IsRejected Guid among the listed
                    // dimension ids. The dimension is added and the definition saved only when no
                    // match is found, so a second run changes nothing.
                    if (!(
                            from IIdentifier i in purchaseDefinition.DimensionsIds
                                where i != null && i.GuidId.Equals(IsRejected.Guid)
                                select i).Any())
                    {
                        purchaseDefinition.ClasificationDimensions.Add(isRejectedDimension);
                        if (result.Check(FClasifications.SaveClasificationDef(purchaseDefinition)).Error)
                        {
                            return result;
                        }
                    }
                }
                // Foreign orders follow the same pattern as purchases: skipped when the definition
                // is missing, and IsRejected added only if not yet listed.
                IClasificationDef foreignOrderDefinition = null;
                if (result.Check(
                        FClasifications.GetClasificationDef(
                            new CIdentifier(ForeignOrders.Definition.Guid),
                            out foreignOrderDefinition)).Error)
                {
                    return result;
                }
                if (foreignOrderDefinition != null)
                {
                    if (!(
                            from IIdentifier i in foreignOrderDefinition.DimensionsIds
                                where i != null && i.GuidId.Equals(IsRejected.Guid)
                                select i).Any())
                    {
                        foreignOrderDefinition.ClasificationDimensions.Add(isRejectedDimension);
                        if (result.Check(FClasifications.SaveClasificationDef(foreignOrderDefinition)).Error)
                        {
                            return result;
                        }
                    }
                }
                // Each document type gets its display data from an embedded XML string read
                // through an XmlReader, and most also get a filter schema; the calls run in a
                // fixed order and stop at the first failure.
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OwnTypes.SaleDocuments.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.SaleDocType)))).Error)
                {
                    return result;
                }
                // XmlSchema.Read with a null validation handler throws an XmlSchemaException on a
                // malformed schema, which ends up in the catch block below rather than in Check.
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            OwnTypes.SaleDocuments.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.SalesDocFilters), null))).Error)
                {
                    return result;
                }

                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OwnTypes.OwnOrders.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.OwnOrderType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            OwnTypes.OwnOrders.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.OwnOrderFilters), null))).Error)
                {
                    return result;
                }
                // Tax declarations get display data and a missed-status pass here but no filter;
                // their filter is only applied in the 2013 step.
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            Tax.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error)
                {
                    return result;
                }
                // AddMissedStatus receives a fresh definition object for the type whose statuses
                // it should fill in.
                if (result.Check(AddMissedStatus(new TaxDeclarationDefinition())).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            Zus.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.ZusDeclarationType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            Zus.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.ZusDeclarationFilters), null))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            ForeignTypes.PurchaseDocuments.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.PurchaseDocType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            ForeignTypes.PurchaseDocuments.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.PurchaseDocFilters), null))).Error)
                {
                    return result;
                }
                // Purchase documents get their missing statuses only after their display data and
                // filter have been upgraded.
                if (result.Check(AddMissedStatus(new PurchaseDocumentDefinition())).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            ForeignTypes.ForeignOrders.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.ForeignOrderType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            ForeignTypes.ForeignOrders.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.ForeignOrdersFilters), null))).Error)
                {
                    return result;
                }
                if (result.Check(AddMissedStatus(new ForeignOrderDefinition())).Error)
                {
                    return result;
                }
                // Sending-invoices agreements get both display data and a filter, while the
                // unknown documents type below gets display data only.
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OtherTypes.SendingInvoicesAgreements.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.AgreementsDocType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            OtherTypes.SendingInvoicesAgreements.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.AgreementsDocFilters), null))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OtherTypes.UnknownDocuments.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.UnknownDocType)))).Error)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining steps, is recorded in result, and the method
                // still returns normally with the error inside result.
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Applies the 2013 resources. It creates the new dimensions, adds them to four existing
        /// classification definitions and installs the new attachment-type and action dictionary
        /// elements. It then refreshes display data, attaches the Main classification to the root
        /// documents type, updates declaration images and finally marks all agreements as agreed.
        /// It stops at the first failed Check and turns exceptions into result errors.
        /// </summary>
        private IResult ResourcesUpgradeTo2013()
        {
            var result = new CResult("ResourcesUpgradeTo2013");
            try
            {
                // Collects each created dimension under its UniqueId so the definitions below can
                // pick dimensions by Guid instead of creating them again.
                var newDimensions = new Dictionary<Guid, IClasificationDimension>();
                // Dodajemy nowe wymiary
                foreach (var newDimension in GetNewDimensionsInForte2013())
                {
                    // This overload also passes the element kind id taken from the descriptor, in
                    // addition to the CLR type used in the 2012A step.
                    var newClasificationDimension = ResourcesInstaller.CreateDimension(
                        newDimension.UniqueId,
                        newDimension.Symbol,
                        newDimension.Name,
                        newDimension.ElementKindUniqueId,
                        newDimension.ClrType);
                    if (result.Check(FDimensions.Save(newClasificationDimension)).Error)
                    {
                        return result;
                    }

                    // Dictionary.Add throws ArgumentException if two descriptors share a UniqueId;
                    // that exception is caught at the end of the method and recorded in result.
                    newDimensions.Add(newDimension.UniqueId, newClasificationDimension);
                }

                IClasificationDef sale = null;
                

                // The definition is used below without a null check, so a missing sale definition
                // surfaces as a NullReferenceException recorded by the catch block.
                if (result.Check(
                        FClasifications.GetClasificationDef(
                            new CIdentifier(SaleDocuments.Definition.Guid),
                            out sale)).Error)
                {
                    return result;
                }
                
                // The indexer throws KeyNotFoundException if the descriptor list did not include
                // IsSendingCommissioned; that exception is likewise caught and recorded.
                sale.ClasificationDimensions.Add(newDimensions[IsSendingCommissioned.Guid]);
                if (result.Check(FClasifications.SaveClasificationDef(sale)).Error)
                {
                    return result;
                }
                
                IClasificationDef ownOrder = null;

                if (result.Check(
                        FClasifications.GetClasificationDef(
                            new CIdentifier(OwnOrders.Definition.Guid),
                            out ownOrder)).Error)
                {
                    return result;
                }

                // Own orders receive the same IsSendingCommissioned dimension object as sale
                // documents.
                ownOrder.ClasificationDimensions.Add(newDimensions[IsSendingCommissioned.Guid]);
                if (result.Check(FClasifications.SaveClasificationDef(ownOrder)).Error)
                {
                    return result;
                }

                IClasificationDef sendingAgreement = null;

                if (result.Check(
                    FClasifications.GetClasificationDef(
                        new CIdentifier(SendingInvoicesAgreements.Definition.Guid),
                        out sendingAgreement)).Error)
                {
                    return result;
                }

                // The sending-invoices agreement definition is the only one here that receives two
                // dimensions from both groups: IsSendingCommissioned and IsObjection.
                sendingAgreement.ClasificationDimensions.Add(newDimensions[IsSendingCommissioned.Guid]);
                sendingAgreement.ClasificationDimensions.Add(newDimensions[IsObjection.Guid]);
                if (result.Check(FClasifications.SaveClasificationDef(sendingAgreement)).Error)
                {
                    return result;
                }

                IClasificationDef purchase = null;

                if (result.Check(
                        FClasifications.GetClasificationDef(
                            new CIdentifier(PurchaseDocuments.Definition.Guid),
                            out purchase)).Error)
                {
                    return result;
                }

                // Purchase documents receive IsInHMF and IsRecipientIssued, and the definition is
                // saved once after both are added.
                purchase.ClasificationDimensions.Add(newDimensions[IsInHMF.Guid]);
                purchase.ClasificationDimensions.Add(newDimensions[IsRecipientIssued.Guid]);
                if (result.Check(FClasifications.SaveClasificationDef(purchase)).Error)
                {
                    return result;
                }

                // Each new element names its own target dictionary through DictionaryUniqueId, so
                // attachment types and document actions can go into different dictionaries through
                // the same call.
                foreach (var newElement in GetNewAttachmentsTypeInForte2013())
                {
                    ResourcesInstaller.InstallDictionaryElement(
                        newElement.UniqueId,
                        newElement.Symbol,
                        newElement.Name,
                        newElement.Description,
                        newElement.DictionaryUniqueId);
                }
                // As in the 2012A step, these installs are not passed to Check, so only an
                // exception from them stops the step.
                foreach (var newElement in GetNewDocumentsActionsInForte2013())
                {
                    ResourcesInstaller.InstallDictionaryElement(
                        newElement.UniqueId,
                        newElement.Symbol,
                        newElement.Name,
                        newElement.Description,
                        newElement.DictionaryUniqueId);
                }
                // Display data for seven types is re-read from the same embedded resources used by
                // the 2012A step, so the current resource text is applied again.
                if (
                    result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            Tax.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error)
                {
                    return result;
                }
                if (
                    result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            ForeignTypes.ForeignOrders.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.ForeignOrderType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OwnTypes.OwnOrders.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.OwnOrderType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            ForeignTypes.PurchaseDocuments.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.PurchaseDocType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OwnTypes.SaleDocuments.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.SaleDocType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            Zus.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.ZusDeclarationType)))).Error)
                {
                    return result;
                }
                if (result.Check(
                        PerformUpgradeDocumentsTypeDisplayData(
                            OtherTypes.SendingInvoicesAgreements.Guid,
                            XmlReader.Create(new StringReader(FortePluginResources.AgreementsDocType)))).Error)
                {
                    return result;
                }
                // The tax declaration filter is applied only in this step, after its display data
                // above.
                if (result.Check(
                        PerformUpgradeDocumentsTypeFilter(
                            Tax.Guid,
                            XmlSchema.Read(new StringReader(FortePluginResources.TaxDeclarationFilters), null))).Error)
                {
                    return result;
                }
                // The root documents type is fetched so that the Main classification created by
                // the 2012A step can be attached to it.
                IDocumentsType rootType = null;

                if (result.Check(
                        FDocumentsTypes.GetDocumentsType(
                            new CIdentifier(PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid),
                            out rootType)).Error)
                {
                    return result;
                }
                // The is-check is false both for null and for other implementations, and in either
                // case the attachment is skipped without an error.
                if (rootType is DocumentsType)
                {
                    // The classifications are copied into a list so FindAll can be used. Main is
                    // added only when no entry has Main.Guid as its id, so a rerun does not add it
                    // twice.
                    var classifications = new List<IClasification>(((DocumentsType)rootType).Classifications);
                    if (classifications.FindAll(toCheck => toCheck.Id.GuidId == Main.Guid).Count == 0)
                    {
                        IClasification main = null;
                        if (result.Check(FClasifications.GetClasification(
                                new CIdentifier(Main.Guid),
                                out main)).Error)
                        {
                            return result;
                        }
                        ((DocumentsType)rootType).AddClassification(main);
                        // The root type is saved only when Main was actually added.
                        if (result.Check(
                                FDocumentsTypes.SaveDocumentsType(rootType)).Error)
                        {
                            return result;
                        }
                    }
                }

                // Foreign orders get a second missed-status pass after the dimension and display
                // data changes in this step.
                if (result.Check(AddMissedStatus(new ForeignOrderDefinition())).Error)
                {
                    return result;
                }
                // For each declaration whose image changed, the stored type is loaded by its
                // UniqueId and its image is replaced with the one from the declaration.
                foreach (var declaration in GetDeclarationsWithImageChangedIn2013())
                {
                    IDocumentsType documentType = null;

                    if (
                        result.Check(
                            FDocumentsTypes.GetDocumentsType(new CIdentifier(declaration.UniqueId), out documentType)).Error)
                    {
                        return result;
                    }
                    if( documentType != null)
                    {
                        // Both casts must succeed; a declaration that is not installable or a
                        // stored type that is not a DBDocumentsType is skipped without an error.
                        var installable = declaration as InstallableAndRegistrableDocumentType;
                        var db = documentType as DBDocumentsType;
                        if (installable != null && db != null)
                        {
                            db.Image = installable.Image;
                            if (result.Check(FDocumentsTypes.SaveDocumentsType(db)).Error)
                            {
                                return result;
                            }
                        }
                    }
                }
                // Setting every agreement to agreed runs last, so it only happens once all
                // resource changes above have been saved.
                if (result.Check(AgreementService.SetAllAgreementsAsAgrees()).Error)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
        
        /// <summary>
        /// Applies the 2013.1 resources: links the IsRejected dimension to the tax declaration
        /// definition when that dimension exists and is not yet listed, then installs the
        /// unverified agreement source element. It returns at the first failed Check and records
        /// any exception in result.
        /// </summary>
        private IResult ResourcesUpgradeTo20131()
        {
            // The label uses a dotted version, unlike the method name.
            var result = new CResult("ResourcesUpgradeTo2013.1");
            try
            {
                // Tutaj dodajemy zaleznosc Tax Declaration -> Classification -> Dimension Is Rejected
                IClasificationDef taxDefinition = null;
                // taxDefinition is not checked for null; if it is missing while IsRejected exists,
                // the resulting NullReferenceException is caught and recorded.
                if (result.Check(
                        FClasifications.GetClasificationDef(
                            new CIdentifier(TaxDeclarations.Definition.Guid),
                            out taxDefinition)).Error)
                {
                    return result;
                }
                // When IsRejected has never been saved, the tax definition is left unchanged and
                // only the dictionary element below is installed.
                var exists = false;
                if (result.Check(
                        FDimensions.DimensionExists(new CIdentifier(IsRejected.Guid), out exists)).Error)
                {
                    return result;
                }
                if (exists)
                {
                    IDimension isRejected = null;
                    if (
                        result.Check(FDimensions.GetDimension(new CIdentifier(IsRejected.Guid), out isRejected))
                            .Error)
                    {
                        return result;
                    }
                    // Null entries in DimensionsIds are skipped. For example, with ids [null, X]
                    // no id matches IsRejected.Guid, so the dimension is added; if it is already
                    // listed, nothing is saved.
                    if (isRejected != null && !taxDefinition.DimensionsIds.Any(i => i != null && i.GuidId.Equals(IsRejected.Guid)))
                    {
                        // The loaded dimension is wrapped in a CClasificationDimension before
                        // being added, whereas the 2012A step adds the object returned by
                        // CreateDimension directly.
                        taxDefinition.ClasificationDimensions.Add(new CClasificationDimension(isRejected));
                        if (result.Check(FClasifications.SaveClasificationDef(taxDefinition)).Error)
                        {
                            return result;
                        }
                    }
                }

                // This element is installed whether or not the dimension step above changed
                // anything, and its outcome does not feed result.
                ResourcesInstaller.InstallDictionaryElement(
                    AgreementSources.Elements.BiznesPortalUnverified.Guid,
                    AgreementSources.Elements.BiznesPortalUnverified.Symbol,
                    AgreementSources.Elements.BiznesPortalUnverified.Name,
                    AgreementSources.Elements.BiznesPortalUnverified.Description,
                    AgreementSources.Guid);
            }
            catch (Exception ex)
            {
                // As in the other steps, the exception is stored in result rather than rethrown,
                // so the caller sees it as an error in the returned IResult.
                result.Add(ex);
            }
            return result;
        }
    }
}
