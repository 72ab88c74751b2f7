/*
 * Provides the enable conditions and action handlers for document-list commands over ZUS
 * declarations, purchase documents, foreign orders, own orders, sale documents and tax
 * declarations. Each enable method returns a bool from the current user's rights, system
 * parameters or, for some, the state of the selected documents loaded by identifier. Each handler
 * builds a named CResult and loads typed documents through DocumentsActionManager. It then hands
 * them to DocumentsWizardService, FDocuments or the Pooh services, and catches exceptions into the
 * result instead of letting them escape. Sale-document signing is the most involved path: it sorts
 * the selection into groups, asks the user about each group and cancels sendings before signing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Persons;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Tools;
using PrilaDex.DocumentsSystem.UI;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        private static IRemoteService remoteService;

        #region ZUS Declarations

        /// <summary>
        /// status change enable condition
        /// </summary>
        public static bool ZusDeclarationsStatusChangeEnabled()
        {
            // Uses the documents-delete permission rather than a status permission, the same right
            // InvertSendStatusOfZusDeclarations checks again when it runs.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete);
        }
        /// <summary>
        /// delete enable condition
        /// </summary>
        public static bool ZusDeclarationsDeleteEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete);
        }
        /// <summary>
        /// anonymize enable condition
        /// </summary>
        public static bool AnonymizeZusDeclarationsEnabled(IEnumerable<IIdentifier> elementIds)
        {
            // The anonymization operation is identified by a Guid from FPersons and passed to the
            // rights check as a string.
            var operationGuid = FPersons.OperationsGuids.Anonymization;

            if (SecurityManager.GetCurrentUserOperationRight(operationGuid.ToString()))
            {
                // Declarations are loaded only after the right is granted, so a user without it
                // never triggers the load.
                List<IZusDeclaration> zusDeclarations = null;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out zusDeclarations));

                // Disabled as soon as any selected declaration is already anonymized; a
                // declaration that does not implement IAnonymizable counts as not anonymized.
                // Example: three selected, one anonymized, gives false.
                if (zusDeclarations.Select(d => d as IAnonymizable).Any(a => a != null && a.IsAnonymized()))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// preview enable condition
        /// </summary>
        public static bool ZusDeclarationsPreviewEnabled()
        {
            // Preview needs no right and no selected data, so it is always available.
            return true;
        }
        /// <summary>
        /// invert sending status of zus declaration
        /// </summary>
        public static IResult InvertSendStatusOfZusDeclarations(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // The result carries the method name as its label; both the early return and the final
            // return hand back this same object.
            CResult result = new CResult("DocumentActionsDefinition.InvertSendStatusOfZusDeclarations");

            try
            {
                //sprawdzenie praw uzytkownika
                result.CheckAndVerify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));

                List<IZusDeclaration> zusDeclarations = null;
                // The typed fetch yields only IZusDeclaration instances for the selected
                // identifiers; its outcome is folded into the result.
                result.CheckAndVerify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out zusDeclarations));

                // With nothing loaded the method returns without asking, and the result carries no
                // error.
                if (zusDeclarations != null && zusDeclarations.Count > 0)
                {
                    // One confirmation covers the whole batch; any answer other than Yes leaves
                    // every status unchanged and returns a result without error.
                    if (Messenger.AskYesNo("Czy chcesz zmienić status dokumentu deklaracji ?") == MessengerResult.Yes)
                    {
                        foreach (IZusDeclaration zusDeclaration in zusDeclarations)
                        {
                            // Each declaration is toggled on its own status, not set to a shared
                            // value: Sent becomes New, and any other status becomes Sent. Example:
                            // a batch of one Sent and one New ends as one New and one Sent.
                            if (zusDeclaration.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid)
                            {
                                zusDeclaration.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid);

                            }
                            else
                            {
                                zusDeclaration.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid);

                            }

                        }

                        // All changed declarations are saved in a single call after the loop, so
                        // no status is persisted before every toggle is applied.
                        if (result.Check(FDocuments.SaveDocuments(zusDeclarations.ToArray())).Error)
                        {
                            return result;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the rights check or the save, is stored
                // in the result rather than rethrown.
                result.Add(ex);
            }

            return result;
        }
        /// <summary>
        /// anonymize zus declarations
        /// </summary>
        /// <param name="elementIds"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static IResult AnonymizeZusDeclarations(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {

            CResult result = new CResult("DocumentActionsDefinition.AnonymizeZusDeclarations");

            // Delegates the whole job to the generic AnonymizeDocuments, typed for ZUS
            // declarations and given two null arguments, and merges its outcome into a result
            // labelled for this action.
            result.Check(AnonymizeDocuments<IZusDeclaration>(elementIds, null, null));

            return result;
        }
        #endregion

        #region PurchaseDocuments

        /// <summary>
        /// import enable condition
        /// </summary>
        public static bool PurchaseDocumentsImportEnabled()
        {
            // Import depends only on the documents-import right and looks at no selected
            // documents.
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentsImport);
        }
        /// <summary>
        /// send enable condition
        /// </summary>
        public static bool PurchaseDocumentsSendEnabled()
        {
            // Sending is always enabled.
            return true;
        }
        /// <summary>
        /// delete enable condition
        /// </summary>
        public static bool PurchaseDocumentsDeleteEnabled()
        {
            // Delete uses the documents-delete right, as for ZUS declarations.
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentsDelete);
        }
        /// <summary>
        /// status change enable condition
        /// </summary>
        public static bool PurchaseDocumentsChangeStatusEnabled()
        {
            // Status change uses the acceptation right, the same one the accept and reject
            // conditions use.
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation);
        }
        /// <summary>
        /// preview enable condition
        /// </summary>
        public static bool PurchaseDocumentsPreviewEnabled()
        {
            return true;
        }

        /// <summary>
        /// verify signature enable condition
        /// </summary>
        public static bool PurchaseDocumentsVerifyEnabled(IEnumerable<IIdentifier> elementIds)
        {
            // Both the signature-verification right and a successful electronic-invoice usage
            // check are needed before any document is examined.
            if (SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ElectronicInvoiceSignVerification)
                                    && (DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Success)
            {
                List<IPurchaseDocument> docs = null;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));

                // Returns true at the first document whose internal state is not HM; an empty
                // selection, or one where every document is in HM, gives false.
                foreach (IPurchaseDocument doc in docs)
                {
                    if (doc.InternalStateId.GuidId != DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Guid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// accept enable condition
        /// </summary>
        public static bool PurchaseDocumentsAcceptEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            // Enabled when at least one selected document is neither accepted nor rejected.
            // Example: one accepted and one pending document give true; two accepted give false.
            if (SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation))
            {
                List<IPurchaseDocument> docs = null;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));
                foreach (IPurchaseDocument doc in docs)
                {
                    if (!doc.IsAccepted && !doc.IsRejected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// reject enable condition
        /// </summary>
        public static bool PurchaseDocumentsRejectEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            // Uses exactly the same right and per-document test as the accept condition, so accept
            // and reject are always enabled together.
            if (SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation))
            {
                List<IPurchaseDocument> docs = null;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));
                foreach (IPurchaseDocument doc in docs)
                {
                    if (!doc.IsAccepted && !doc.IsRejected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// accept purchase documents
        /// </summary>
        public static IResult AcceptPurchaseDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Accepts the selected purchase documents in one batch through the wizard service.
            CResult result = new CResult("DocumentActionsDefinition.AcceptPurchaseDocuments");

            try
            {
                List<IPurchaseDocument> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                // The typed list is copied into a List<IDocument> because List<IPurchaseDocument>
                // cannot be passed where List<IDocument> is expected; generic lists are not
                // covariant.
                List<IDocument> typedDocList = new List<IDocument>();
                // A null fetch result still leads to a call to AcceptDocuments, with an empty
                // list.
                if (docs != null)
                {
                    foreach (IPurchaseDocument doc in docs)
                    {
                        typedDocList.Add(doc);
                    }
                }

                if (result.Check(DocumentsWizardService.AcceptDocuments(typedDocList)).Error)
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
        /// reject purchase documents
        /// </summary>
        public static IResult RejectPurchaseDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Mirrors AcceptPurchaseDocuments step for step, but calls RejectDocuments.
            CResult result = new CResult("DocumentActionsDefinition.RejectPurchaseDocuments");

            try
            {
                List<IPurchaseDocument> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                List<IDocument> typedDocList = new List<IDocument>();
                if (docs != null)
                {
                    foreach (IPurchaseDocument doc in docs)
                    {
                        typedDocList.Add(doc);
                    }
                }

                if (result.Check(DocumentsWizardService.RejectDocuments(typedDocList)).Error)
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
        /// verify purchase documents
        /// </summary>
        public static IResult VerifyPurchaseDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Verifies signatures of the selected purchase documents; the service takes the typed
            // list directly, so no copy to IDocument is made.
            CResult result = new CResult("DocumentActionsDefinition.VerifyPurchaseDocuments");

            try
            {
                List<IPurchaseDocument> documents = null;

                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out documents)).Error)
                {
                    return result;
                }

                // The service call is skipped when the fetch produced no list; its outcome is
                // merged with Add, and an error ends the method early.
                if ((documents != null) && (result.Add(DocumentsWizardService.VerifyPurchaseDocumentsSignature(documents)).Error))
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
        /// change logic status
        /// </summary>
        public static IResult ChangeStatusPurchaseDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Acts only on the first loaded document; any further selected documents are ignored.
            CResult result = new CResult("DocumentActionsDefinition.ChangeStatusPurchaseDocuments");

            try
            {
                List<IPurchaseDocument> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                if ((docs != null) && (docs.Count > 0))
                {
                    // Acceptance is tested before rejection, so a document flagged both ways has
                    // its acceptance cancelled.
                    if (docs[0].IsAccepted)
                    {
                        if (result.Check(DocumentsWizardService.CancelDocumentAcceptation(docs[0])).Error)
                        {
                            return result;
                        }
                    }
                    else if (docs[0].IsRejected)
                    {
                        if (result.Check(DocumentsWizardService.CancelDocumentRejectation(docs[0])).Error)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // A document that is neither accepted nor rejected raises this exception,
                        // which the catch below turns into an error in the result instead of
                        // letting it escape.
                        throw new InvalidOperationException("Nie można anulować akceptacji/odrzucenia wybranego dokumentu");
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
        #endregion

        #region ForeignOrders

        /// <summary>
        /// import enable condition
        /// </summary>
        public static bool ForeignOrdersImportEnabled()
        {
            // Like the other foreign-order conditions here, import depends on a right alone and
            // not on the selected documents.
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentsImport);
        }
        /// <summary>
        /// send enable condition
        /// </summary>
        public static bool ForeignOrdersSendEnabled()
        {
            return true;
        }
        /// <summary>
        /// accept enable condition
        /// </summary>
        public static bool ForeignOrdersAcceptEnabled()
        {
            // Accept, reject and status change for foreign orders all share the acceptation right.
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation);
        }
        /// <summary>
        /// reject enable condition
        /// </summary>
        public static bool ForeignOrdersRejectEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation);
        }
        /// <summary>
        /// delete enable condition
        /// </summary>
        public static bool ForeignOrdersDeleteEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentsDelete);
        }
        /// <summary>
        /// status change enable condition
        /// </summary>
        public static bool ForeignOrdersChangeStatusEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation);
        }
        /// <summary>
        /// preview enable condition
        /// </summary>
        public static bool ForeignOrdersPreviewEnabled()
        {
            return true;
        }

        /// <summary>
        /// accept foreign orders
        /// </summary>
        public static IResult AcceptForeignOrders(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Same flow as AcceptPurchaseDocuments with IForeignOrder: fetch, copy into a
            // List<IDocument>, then accept the batch in one call.
            CResult result = new CResult("DocumentActionsDefinition.AcceptForeignOrders");

            try
            {
                List<IForeignOrder> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                List<IDocument> typedDocList = new List<IDocument>();
                if (docs != null)
                {
                    foreach (IForeignOrder doc in docs)
                    {
                        typedDocList.Add(doc);
                    }
                }

                if (result.Check(DocumentsWizardService.AcceptDocuments(typedDocList)).Error)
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
        /// reject foreign orders
        /// </summary>
        public static IResult RejectForeignOrders(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Same flow as RejectPurchaseDocuments with IForeignOrder.
            CResult result = new CResult("DocumentActionsDefinition.RejectForeignOrders");

            try
            {
                List<IForeignOrder> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                List<IDocument> typedDocList = new List<IDocument>();
                if (docs != null)
                {
                    foreach (IForeignOrder doc in docs)
                    {
                        typedDocList.Add(doc);
                    }
                }

                if (result.Check(DocumentsWizardService.RejectDocuments(typedDocList)).Error)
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
        ///change logic status
        /// </summary>
        public static IResult ChangeStatusForeignOrders(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Like ChangeStatusPurchaseDocuments it works only on the first loaded document, but a
            // document that is neither accepted nor rejected is left as it is and the result
            // carries no error.
            CResult result = new CResult("DocumentActionsDefinition.ChangeStatusForeignOrders");

            try
            {
                List<IForeignOrder> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                {
                    return result;
                }

                if ((docs != null) && (docs.Count > 0))
                {
                    if (docs[0].IsAccepted)
                    {
                        if (result.Check(DocumentsWizardService.CancelDocumentAcceptation(docs[0])).Error)
                        {
                            return result;
                        }
                    }
                    else if (docs[0].IsRejected)
                    {
                        if (result.Check(DocumentsWizardService.CancelDocumentRejectation(docs[0])).Error)
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
        #endregion

        #region OwnOrders
        /// <summary>
        /// send enable condition
        /// </summary>
        public static bool OwnOrdersSendEnabled()
        {
            // Own orders expose only send and preview here, and both are always enabled.
            return true;
        }
        /// <summary>
        /// preview enable condition
        /// </summary>
        public static bool OwnOrdersPreviewEnabled()
        {
            return true;
        }
        #endregion

        #region SaleDocuments
        /// <summary>
        /// send enable condition
        /// </summary>
        public static bool SaleDocumentsSendEnabled()
        {
            // Sending sale documents is always enabled.
            return true;
        }
        /// <summary>
        /// sign enabled condition
        /// </summary>
        public static bool SaleDocumentSignEnabled()
        {
            // Signing needs the sign right and electronic-invoice usage, plus stamp mode or a
            // current person. Example: stamps off and no current person gives false even with the
            // right granted.
            bool useStampsForSigning = false;
            if(ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStampsForSigning).Error)
            {
                // If the parameter cannot be read, stamp mode is treated as off, so a current
                // person becomes mandatory.
                useStampsForSigning = false;
            }

            return SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ElectronicInvoiceSign)
                && (DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Success
                && (useStampsForSigning || CommonDataService.CurrentPerson != null);
        }

        /// <summary>
        /// preview enabled condition
        /// </summary>
        public static bool SaleDocumentPreviewEnabled()
        {
            return true;
        }

        #region Pooh

        /// <summary>
        /// Action always enabled
        /// </summary>
        /// <returns></returns>
        public static bool RefreshPoolStatusEnabled()
        {
            return true;
        }

        /// <summary>
        /// The document fetch serves only as a gate: a failed fetch or a null list skips
        /// synchronization. History is then synchronized for each identifier passed in, one call
        /// each.
        /// </summary>
        public static IResult RefreshPoolStatus(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("DocumentActionsDefinition.RefreshPoolStatus");

            try
            {
                List<IDocument> documents = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out documents)).Error)
                {
                    return result;
                }

                if (documents != null)
                {
                    foreach (IIdentifier element in elementIds)
                    {
                        FortePoohService.SynchronizePoohDocumentHistory(element);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// sign sale documents
        /// </summary>
        public static IResult SignSaleDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("DocumentActionsDefinition.SignAgreements");

            try
            {
                // The help-number scope wraps the entire signing flow and is disposed on every
                // return path by the using block.
                using (new HelpNumberScope("150418"))
                {
                    // The sign right is checked again at execution, and a missing right ends the
                    // method before any document is loaded.
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ElectronicInvoiceSign)).Error)
                    {
                        return result;
                    }

                    List<ISaleDocument> docs = null;
                    if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                    {
                        return result;
                    }

                    if (docs != null)
                    {
                        // The selection is sorted into groups. Two hold numbers only, for
                        // documents that are never signed: sent ones when the user lacks the right
                        // to edit sent invoices, and paper ones. documentsNotSent collects what
                        // will be signed, and the four remaining groups hold sent documents that
                        // need a warning, and for one group a cancellation, first.
                        List<string> numbersOfPreviouslySentDocs = new List<string>();
                        List<ISaleDocument> documentsNotSentNeedsPoohCancelWarning = new List<ISaleDocument>();
                        List<ISaleDocument> documentsSentConfirmedNeedsPoohCancelWarning = new List<ISaleDocument>();
                        List<ISaleDocument> documentsToSignPoohCancelNeeded = new List<ISaleDocument>();
                        List<ISaleDocument> documentsSentConnectionLost = new List<ISaleDocument>();
                        List<string> numbersOfPaperDocs = new List<string>();
                        List<ISaleDocument> documentsNotSent = new List<ISaleDocument>();
                        foreach (ISaleDocument doc in docs)
                        {
                            // Sent documents are classified further only if the user may edit sent
                            // electronic invoices; otherwise they are listed by number as blocked.
                            if (doc.IsSent)
                            {
                                bool connectionToPoohExists = false;
                                bool poohDocumentDelivered = false;
                                List<PoohSendingInfo> poohSendingInfos = new List<PoohSendingInfo>();

                                if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit))
                                {
                                    // The sending infos are filled through the ref list; an empty
                                    // list means the document is marked sent but has no recorded
                                    // sending.
                                    PoohDocumentsService.GetDocumentPoohSendingInfos(doc.Id.GuidId, ref poohSendingInfos);
                                    if (poohSendingInfos.Count > 0)
                                    {
                                        // A document that does not implement delivery confirmation
                                        // counts as not delivered, so with a live connection it
                                        // lands in the cancellation group.
                                        if (doc is ISendableDocumentWithDeliverConfirmation)
                                        {
                                            poohDocumentDelivered = (doc as ISendableDocumentWithDeliverConfirmation).IsDelivered;
                                        }

                                        // The connection is checked separately for each sent
                                        // document that has sending infos.
                                        connectionToPoohExists = FortePoohService.CheckConnection(false, false);
                                        if (connectionToPoohExists)
                                        {
                                            // delivered - sending will not be cancelled
                                            if (poohDocumentDelivered)
                                            {
                                                documentsSentConfirmedNeedsPoohCancelWarning.Add(doc);
                                            }
                                            // isnotpresented - should cancel first
                                            else
                                            {
                                                documentsToSignPoohCancelNeeded.Add(doc);
                                            }
                                        }
                                        else
                                        {
                                            // nopresented, but connection lost cannot cancel
                                            documentsSentConnectionLost.Add(doc);
                                        }
                                    }
                                    else
                                    {
                                        // sent without sending info - warn before signing
                                        documentsNotSentNeedsPoohCancelWarning.Add(doc);
                                    }
                                }
                                else
                                {
                                    numbersOfPreviouslySentDocs.Add(doc.Number);
                                }
                            }
                            else
                            {
                                // An unsent paper document is blocked by number, while an unsent
                                // electronic one goes straight into the signing list.
                                if (!doc.IsElectronic)
                                {
                                    numbersOfPaperDocs.Add(doc.Number);
                                }
                                else
                                {
                                    documentsNotSent.Add(doc);
                                }
                            }
                        }

                        // Blocked documents are reported first. With no signable document the
                        // report is an error and the method stops; otherwise the user may continue
                        // without them.
                        if ((numbersOfPreviouslySentDocs.Count > 0) || (numbersOfPaperDocs.Count > 0))
                        {
                            string displayMessage = "";
                            // When both kinds are present, each reason gets its own dash-led
                            // heading line; with one kind the reason follows the lead sentence
                            // inline. Each document number goes on its own indented line.
                            if ((numbersOfPreviouslySentDocs.Count > 0) && (numbersOfPaperDocs.Count > 0))
                            {
                                displayMessage = displayMessage + "\r\n- z powodu wcześniejszego wysłania:";
                                foreach (string docNumber in numbersOfPreviouslySentDocs)
                                {
                                    displayMessage = displayMessage + "\r\n  " + docNumber;
                                }

                                displayMessage = displayMessage + "\r\n- ponieważ są dokumentami papierowymi:";
                                foreach (string docNumber in numbersOfPaperDocs)
                                {
                                    displayMessage = displayMessage + "\r\n  " + docNumber;
                                }
                            }
                            else if (numbersOfPreviouslySentDocs.Count > 0)
                            {
                                displayMessage = displayMessage + " z powodu wcześniejszego wysłania:";
                                foreach (string docNumber in numbersOfPreviouslySentDocs)
                                {
                                    displayMessage = displayMessage + "\r\n  " + docNumber;
                                }
                            }
                            else if (numbersOfPaperDocs.Count > 0)
                            {
                                displayMessage = displayMessage + " ponieważ są dokumentami papierowymi:";
                                foreach (string docNumber in numbersOfPaperDocs)
                                {
                                    displayMessage = displayMessage + "\r\n  " + docNumber;
                                }
                            }

                            // At this point documentsNotSent holds only unsent electronic
                            // documents. Example: one paper document plus one sent, delivered
                            // document gives an error here, and the delivered one is never
                            // offered.
                            if (documentsNotSent.Count == 0)
                            {
                                displayMessage = "Dokumenty nie mogą zostać podpisane" + displayMessage;
                                Messenger.ShowError(displayMessage);
                                // Showing the error does not mark the result as failed, so the
                                // caller receives a result without error.
                                return result;
                            }

                            displayMessage = "Część dokumentów nie może zostać podpisana" + displayMessage;
                            // Answering No ends the operation with nothing cancelled or signed;
                            // Yes continues without the blocked documents.
                            if (Messenger.AskYesNoWarning(displayMessage + "\r\n\r\nCzy kontynuować operację podpisywania?") == MessengerResult.No)
                            {
                                return result;
                            }
                        }

                        // Delivered documents are signed, but their sending stays in place; the
                        // warning asks the user to accept that.
                        if (documentsSentConfirmedNeedsPoohCancelWarning.Count > 0)
                        {
                            if (Messenger.AskYesNoWarning("Wysyłka z Między firmami nie zostanie anulowana, ponieważ dokumenty zostały już odebrane." +
                                                "\r\n\r\nCzy kontynuować operację podpisywania?") == MessengerResult.No)
                            {
                                return result;
                            }

                            foreach (ISaleDocument doc in documentsSentConfirmedNeedsPoohCancelWarning)
                            {
                                documentsNotSent.Add(doc);
                            }
                        }

                        // Documents not yet received are the only group whose sending is
                        // cancelled. Cancellation waits until every later prompt is answered, so
                        // answering No to one of them leaves these sendings in place.
                        if (documentsToSignPoohCancelNeeded.Count > 0)
                        {
                            if (Messenger.AskYesNoWarning("Wysyłka z Między firmami zostanie anulowana ponieważ dokumenty nie zostały jeszcze odebrane. " +
                                                "\r\n\r\nCzy kontynuować operację podpisywania?") == MessengerResult.No)
                            {
                                return result;
                            }

                            // These documents join the signing list but also stay in their own
                            // list, which the cancellation loop below reads.
                            foreach (ISaleDocument doc in documentsToSignPoohCancelNeeded)
                            {
                                documentsNotSent.Add(doc);
                            }
                        }

                        // Without a connection the sending cannot be cancelled, so these documents
                        // are signed with the sending left as it is.
                        if (documentsSentConnectionLost.Count > 0)
                        {
                            if (Messenger.AskYesNoWarning("Wysyłka dokumentów nie zostanie anulowana z powodu braku połączenia z Między firmami." +
                                                "\r\n\r\nCzy kontynuować operację podpisywania?") == MessengerResult.No)
                            {
                                return result;
                            }

                            foreach (ISaleDocument doc in documentsSentConnectionLost)
                            {
                                documentsNotSent.Add(doc);
                            }
                        }

                        // Documents marked sent but without sending infos get a plain already-sent
                        // warning before they join the signing list.
                        if (documentsNotSentNeedsPoohCancelWarning.Count > 0)
                        {
                            if (Messenger.AskYesNoWarning("Dokument został już wysłany. " +
                                                "\r\n\r\nCzy kontynuować operację podpisywania?") == MessengerResult.No)
                            {
                                return result;
                            }
                            foreach (ISaleDocument doc in documentsNotSentNeedsPoohCancelWarning)
                            {
                                documentsNotSent.Add(doc);
                            }
                        }

                        // Cancellations run one by one after all prompts. The first failure stops
                        // the method: earlier cancellations remain done and nothing is signed.
                        foreach (ISaleDocument doc in documentsToSignPoohCancelNeeded)
                        {
                            if (result.Check(FortePoohService.PerformPoohCancelSent(doc.Id.GuidId, "Modyfikacja dokumentu", false)).Error)
                            {
                                return result;
                            }
                        }

                        // One signing call covers the collected list: unsent electronic documents
                        // first, then the delivered, to-cancel, no-connection and no-sending-info
                        // groups, each added only if the user said Yes.
                        if (result.Add(DocumentsWizardService.SignSaleDocuments(documentsNotSent)).Error)
                        {
                            return result;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from classification, prompts, cancellation or signing all end up in
                // the result.
                result.Add(ex);
            }

            return result;
        }
        #endregion

        #region TaxDeclaration

        #region Coordinator

        /// <summary>
        /// Action enabled if the e-declarations functionality is enabled
        /// </summary>
        /// <returns></returns>
        public static bool TaxDeclarationsEDeclarationsLicenceEnabled()
        {
            // Depends only on a functionality check under two fixed keys, not on the selected
            // declarations.
            return ParametersService.IsFuncionalityEnabled("EDX", "EDCloud");
        }

        #endregion

        /// <summary>
        /// Loads the declarations through the ITaxDeclaration2 interface and casts each to
        /// TaxDeclaration; Cast throws InvalidCastException for any element that is not that type.
        /// </summary>
        public static List<TaxDeclaration> GetTaxDeclarations(IEnumerable<IIdentifier> elementIds)
        {
            List<ITaxDeclaration2> declarations;
            CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out declarations));
            return declarations.Cast<TaxDeclaration>().ToList();
        }

        public static bool TaxDeclarationsVerifyEnabled(IEnumerable<IIdentifier> elementIds)
        {
            // Declarations are loaded only if the electronic tax declaration usage check succeeds;
            // otherwise the condition is false.
            if (DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                List<ITaxDeclaration2> declarations;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out declarations));
                foreach (ITaxDeclaration2 declaration2 in declarations)
                {
                    // Enabled when at least one declaration is not valid and has no
                    // EDeclarationGuid. Example: one invalid declaration without a guid among
                    // valid ones gives true; an invalid one with a guid does not count.
                    if (declaration2.IsValid == false && declaration2.EDeclarationGuid == null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
