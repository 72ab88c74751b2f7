/*
 * Defines what the document-system plugin shows and runs for agreements, unknown documents,
 * ordinary and composite documents, and JPK reports. The Enabled methods return booleans built
 * from the current user's operation rights, the electronic-invoice usage check, parameters or
 * licence functionality. The action handlers turn the selected identifiers into typed documents
 * through DocumentsActionManager and pass the list to a wizard or service. Every handler collects
 * errors in a CResult named after the action, returns early on the first failed step, and records
 * thrown exceptions instead of letting them escape. Two private helpers confirm sent tax
 * declarations and mask the taxpayer's name in a declaration's recognition name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Wizards;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JPK_SF.Interfaces;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using PrilaDex.Documents;

using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        #region metody prywatne

        /// <summary>
        /// Checks each declaration in turn, records the attempt in the document history, then asks
        /// the tax-declaration service for the official receipt acknowledgment. A declaration that
        /// is unsent, already confirmed, or sent through a gate other than the current
        /// TaxDeclarationsService.Gate throws, and the exception ends the loop. Declarations after
        /// a failing one are never processed. A null sequence gives an empty result with no error.
        /// </summary>
        static IResult _ConfirmTaxDeclarations(System.Collections.Generic.IEnumerable<ITaxDeclaration> docs)
        {
            var result = new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations");

            try
            {
                if (docs != null)
                {
                    foreach (var doc in docs)
                    {
                        if (!doc.IsSent)
                            throw new Exception("Nie można pobrać potwierdzenia deklaracji.\r\n" + "Dokument nie został wysłany.");
                        if (doc.IsConfirmed)
                            throw new RepeatedOperationException("Nie można pobrać potwierdzenia deklaracji.\r\n" + "Potwierdzenie deklaracji zostało wcześniej pobrane.");
                        if (doc.GateType != TaxDeclarationsService.Gate)
                            throw new Exception("Nie można pobrać potwierdzenia deklaracji.\r\n" + "Dokument został wysłany na inną bramkę niż obecnie ustawiona.");
                        // The history entry is written before the request, so the attempt stays
                        // logged even when the request or its response handling fails.
                        if (result.Add(FDocumentsHistory.LogOnDocumentOperation(doc.Id, "Próba pobrania potwierdzenia dostarczenia deklaracji", DocumentsHierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id)).Error) return result;
                        // The declaration is wrapped in _DocumentTaxDeclaration for the service
                        // call, and the service response is handed with the flag true to
                        // _ProcessTaxDeclarationConfirmResponse, whose error ends the loop.
                        if (result.Check(_ProcessTaxDeclarationConfirmResponse(
                            doc,
                            TaxDeclarationsService.RequestOfficialAcknowledgmentOfDeclarationReceipt(
                                new _DocumentTaxDeclaration(doc)),
                            true
                            )).Error) return result;
                    }
                }
            }
            catch (Exception e)
            {
                // A validation exception from any declaration lands here, so the declarations
                // confirmed before it keep their effects while the rest are skipped.
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Throws when the declaration's module name starts with "FK" in any letter case, for
        /// example "fk" or "Fk". A null declaration and an empty or null module both pass without
        /// an exception.
        /// </summary>
        static void _IsAble2Anonymize(ITaxDeclaration declaration)
        {
            if (declaration != null)
            {
                if (!string.IsNullOrEmpty(declaration.Module) && declaration.Module.ToUpper().StartsWith("FK"))
                    throw new Exception(string.Format("Anonimizacja dokumentów pochodzących z modułu {0} nie jest wspierana.", declaration.Module));
            }
        }
        /// <summary>
        /// Masks the taxpayer's name inside DocumentNameToModulesRecognition and changes that
        /// property in place. Nothing changes when the taxpayer, its name or the recognition name
        /// is missing. The module check runs first, so FK declarations are rejected before any
        /// change is made.
        /// </summary>
        static void _Anonymize(ITaxDeclaration declaration)
        {
            _IsAble2Anonymize(declaration);

            if (declaration.TaxPayer != null && !string.IsNullOrEmpty(declaration.TaxPayer.Name) && declaration.DocumentNameToModulesRecognition != null)
            {
                // Splits on single spaces and drops the empty pieces that doubled spaces would
                // produce, so "Alpha  Beta" yields two words.
                var nameWords = declaration.TaxPayer.Name.Split(new[] { ' ' }).Where(s => !string.IsNullOrEmpty(s)).ToArray();
                // When the full name appears as written, every occurrence becomes "...", and the
                // word-by-word pass is skipped.
                if (declaration.DocumentNameToModulesRecognition.Contains(declaration.TaxPayer.Name))
                    declaration.DocumentNameToModulesRecognition = declaration.DocumentNameToModulesRecognition.Replace(declaration.TaxPayer.Name, "...");
                else
                {
                    // Each word is replaced as a plain substring, so it is also replaced inside
                    // longer words. For example, "Report Beta Alpha" with the name "Alpha Beta"
                    // becomes "Report . ." at this point.
                    foreach (var d in nameWords)
                    {
                        declaration.DocumentNameToModulesRecognition = declaration.DocumentNameToModulesRecognition.Replace(d, ".");
                    }
                    // Joins two adjacent masked words into one ellipsis, so "Report . ." becomes
                    // "Report ...". Three or more masked words in a row are only partly merged.
                    declaration.DocumentNameToModulesRecognition = declaration.DocumentNameToModulesRecognition.Replace(". .", "...");
                }
            }
        }

        #endregion

        #region Definicje operacji na dokumentach

        #region własne

        public static bool AgreementsSendEnabled()
        {
            // Sending requires the agreements-send right, and the electronic-invoice usage check
            // must also report success.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSend) && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        public static bool AgreementsSignEnabled()
        {
            bool useStampsForSigning;
            // A failed parameter read counts as "stamps not used", so signing then depends on
            // whether a current person is set.
            if (ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStampsForSigning).Error)
                useStampsForSigning = false;
            // Signing is allowed with the sign right and active electronic invoices, when stamps
            // are used for signing or a person is assigned to the current user.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign) 
                && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success 
                && (useStampsForSigning || CommonDataService.CurrentPerson != null);
        }

        public static bool AgreementsDeleteEnabled()
        {
            // Deletion checks the management right through
            // CheckCurrentUserOperationRight(...).Success rather than
            // GetCurrentUserOperationRight. Adding agreements uses the same management right.
            return SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement).Success
                && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        public static bool AgreementsConfirmEnabled()
        {
            // Confirm, invert-activity and decline share the one confirmation-and-decline right,
            // so granting or revoking it affects all three actions together.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline) && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        public static bool AgreementsInvertActivityEnabled() {
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline) && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        public static bool AgreementsDeclineEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline) && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        public static bool AgreementsPreviewEnabled()
        {
            // Preview is always available, with no right or parameter checked.
            return true;
        }


        public static bool AgreementsAddEnabled()
        {
            // Adding an agreement requires the agreements-management right, and electronic
            // invoices must be in use.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement) && DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success;
        }

        /// <summary>
        /// Starts the new-agreement wizard and ignores the selected identifiers. The wizard
        /// receives the parent scope identifier when the arguments carry one, otherwise Guid.Empty.
        /// </summary>
        public static IResult AddNewAgreement(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.SendDocuments");
            try
            {
                var scopeId = Guid.Empty;
                // Only ParentScopeActionPerformActionArgs can supply a scope. Other argument
                // types, or a null ActionScopeIdentifier, keep Guid.Empty.
                if (args is ParentScopeActionPerformActionArgs && (args as ParentScopeActionPerformActionArgs).ActionScopeIdentifier != null)
                    scopeId = (args as ParentScopeActionPerformActionArgs).ActionScopeIdentifier.GuidId;
                if (result.Check(AgreementWizardService.AddNewAgreementWizard(scopeId)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Toggles an agreement's activity through its wizard, and only for exactly one resolved
        /// agreement. A selection that resolves to zero or several agreements throws. The exception
        /// is recorded in the result, so the user sees the message rather than a crash.
        /// </summary>
        public static IResult InvertActivityAgreements(IEnumerable<IIdentifier> elementIds, PerformActionArgs args) {
            var result = new CResult("DocumentActionsDefinition.InvertActivityAgreements");
            try {
                List<ISendingInvoicesAgreement> agreements = null;
                // Resolves the identifiers into agreement objects. A lookup error is returned as
                // is, before any count check.
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out agreements)).Error)
                    return result;
                if (agreements != null) {
                    if (agreements.Count == 1) {
                        if (result.Add(AgreementWizardService.InvertActivityWizard(agreements)).Error)
                            return result;
                    }
                    else
                        throw new Exception("Akcję zmiany aktywności można wykonać wyłącznie na pojedynczym dokumencie.");
                }
            }
            catch (Exception e) {
                result.Add(e);
            }
            return result;

        }

        /// <summary>
        /// Resolves the selected identifiers into agreements and hands the whole list to the
        /// confirm wizard. A null list skips the wizard and returns a successful result.
        /// </summary>
        public static IResult ConfirmAgreements(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.ConfirmAgreements");
            try
            {
                List<ISendingInvoicesAgreement> agreements = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out agreements)).Error)
                    return result;
                if (agreements != null)
                {
                    if (result.Add(AgreementWizardService.ConfirmWizard(agreements)).Error)
                        return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Follows the same resolve-then-wizard path as confirmation but calls the unconfirm
        /// wizard. Nothing happens when the lookup yields no list.
        /// </summary>
        public static IResult UnConfirmAgreements(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.UnConfirmAgreements");
            try
            {
                List<ISendingInvoicesAgreement> agreements = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out agreements)).Error)
                    return result;
                if (agreements != null)
                {
                    if (result.Add(AgreementWizardService.UnconfirmWizard(agreements)).Error)
                        return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Resolves the agreements and runs the signing wizard over all of them. The wizard's error
        /// is merged with Add and returned immediately.
        /// </summary>
        public static IResult SignAgreements(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.SignAgreements");
            try
            {
                List<ISendingInvoicesAgreement> agreements = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out agreements)).Error)
                    return result;
                if (agreements != null && result.Add(AgreementWizardService.SignWizard(agreements)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Resolves the agreements and passes them to the delete wizard. Lookup and wizard errors
        /// both stop the method and are returned in the result.
        /// </summary>
        public static IResult DeleteAgreements(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.DeleteAgreements");
            try
            {
                List<ISendingInvoicesAgreement> agreements = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out agreements)).Error)
                    return result;
                if (agreements != null && result.Check(AgreementWizardService.DeleteWizard(agreements)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        #endregion


        #region UI

        /// <summary>
        /// Czy mozna wykonac operacje wysłania na nieznane
        /// </summary>
        public static bool UnknownDocumentsSendEnabled()
        {
            // Always true. Sending unknown documents is not tied to any operation right here.
            return true;
        }
        /// <summary>
        /// Czy mozna wykonac operacje usunięcia nieznanego dokumentu
        /// </summary>
        public static bool UnknownDocumentsDeleteEnabled()
        {
            // Deleting an unknown document depends only on the document-delete right.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete);
        }

        /// <summary>
        /// Czy mozna wykonać operację podglądu dokumentu
        /// </summary>
        public static bool UnknownDocumentsPreviewEnabled()
        {
            return true;
        }

        /// <summary>
        /// Czy mozna wykonać utworzenie dokumentów z nieznanych
        /// </summary>
        public static bool CreateFromUnknownEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_UnknownDocumentsConversion);
        }

        /// <summary>
        /// Czy mozna wykonać odrzucenie dokumentów nieznanych
        /// </summary>
        public static bool UnknownDocumentsRejectEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            // Rejection needs both the acceptance right and the delete right. It is then enabled
            // when at least one selected unknown document has a non-null PoohDocumentUUID. An
            // empty selection returns false.
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation) &&
                SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete))
            {
                List<IUnknownDocument> unknownDocuments = null;
                // The lookup result is passed to CResult.Verify instead of being returned, since
                // this method can only answer true or false.
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out unknownDocuments));
                foreach (var unknownDocument in unknownDocuments)
                {
                    if (unknownDocument.PoohDocumentUUID != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Utworzenie dokumentu z nieznanych
        /// </summary>
        public static IResult CreateFromUnknown(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Resolves the selection as general documents and asks the documents wizard to create
            // real documents from those unknown ones in one call.
            var result = new CResult("DocumentActionsDefinition.CreateFromUnknown");
            try
            {
                List<IDocument> unknownDocumentsToAccept = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out unknownDocumentsToAccept)).Error)
                    return result;
                if (unknownDocumentsToAccept != null && result.Check(DocumentsWizardService.CreateDocumentsFromUnknown(unknownDocumentsToAccept)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Odrzucenie dokumentu z nieznanych
        /// </summary>
        public static IResult RejectUnknownDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.RejectUnknownDocuments");
            try
            {
                List<IUnknownDocument> unknownDocumentsToReject = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out unknownDocumentsToReject)).Error)
                    return result;
                // The resolved list goes straight to RejectAndDeleteUnknownDocuments, which
                // rejects the unknown documents and deletes them.
                if (result.Check(DocumentsWizardService.RejectAndDeleteUnknownDocuments(unknownDocumentsToReject)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }


        public static bool RootDocumentPreviewEnabled()
        {
            // Root-document preview is always enabled.
            return true;
        }



        /// <summary>
        /// Wysłanie dokumentów
        /// </summary>
        public static IResult SendDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Resolves the selected documents and passes them to the generic send wizard. A null
            // list skips sending.
            var result = new CResult("DocumentActionsDefinition.SendDocuments");
            try
            {
                List<IDocument> subdocumentsToSend = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out subdocumentsToSend)).Error)
                    return result;
                if (subdocumentsToSend != null && result.Check(DocumentsWizardService.SendDocuments(subdocumentsToSend)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Wysłanie dokumentów do kontrahenta
        /// </summary>
        public static IResult SendDocumentsToContractor(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Same flow as SendDocuments, but uses the wizard that sends documents to the
            // contractor.
            var result = new CResult("DocumentActionsDefinition.SendDocumentsToContractor");
            try
            {
                List<IDocument> documentsToSend = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out documentsToSend)).Error)
                    return result;
                if (documentsToSend != null && result.Check(DocumentsWizardService.SendDocumentToContractor(documentsToSend)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Usuniecie dokumentów
        /// </summary>
        public static IResult DeleteDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Resolves the documents and passes them to the delete wizard.
            var result = new CResult("DocumentActionsDefinition.DeleteDocuments");
            try
            {
                List<IDocument> documentToDelete = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out documentToDelete)).Error)
                    return result;
                if (documentToDelete != null)
                {
                    // An empty list means the selected identifiers no longer match any document,
                    // for example after someone else deleted it. The DocumentRemovedException
                    // becomes the result's error.
                    if (documentToDelete.Count == 0)
                        throw new DocumentRemovedException("Nie można wykonać akcji 'Usuń'. Dokument został usunięty.");
                    if (result.Check(DocumentsWizardService.DeleteDocuments(documentToDelete)).Error)
                        return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Podglad dokumentu
        /// </summary>
        public static IResult PreviewDocument(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Previews the attachment data of exactly one document.
            var result = new CResult("DocumentActionsDefinition.DeleteDocuments");
            try
            {
                List<IDocument> documentsToPreview = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out documentsToPreview)).Error)
                    return result;
                if (documentsToPreview != null)
                {
                    // One document opens the preview. Zero documents throws
                    // DocumentRemovedException, and two or more throw the single-document message.
                    // Both exceptions end up in the result.
                    if (documentsToPreview.Count == 1)
                    {
                        if (result.Check(DocumentsSystemManager.PreviewDocumentAttachmentData(documentsToPreview[0])).Error)
                            return result;
                    }
                    else
                    {
                        if (documentsToPreview.Count == 0)
                            throw new DocumentRemovedException("Nie można wykonać akcji 'Podgląd'. Dokument został usunięty.");
                        throw new System.Exception("Akcję podglądu dokumentu można wykonać wyłącznie na pojedynczym dokumencie.");
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Importowanie dokumentow
        /// </summary>
        public static IResult ImportDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Runs the import wizard. The selection and arguments are not used.
            var result = new CResult("DocumentActionsDefinition.ImportDocuments");
            try
            {
                if (result.Check(DocumentsWizardService.ImportDocuments()).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Resolves the documents, throws DocumentRemovedException when none remain, and reuses
        /// DocumentsWizardService.DeleteDocuments, as the non-composite delete does.
        /// </summary>
        public static IResult DeleteCompositeDocuments(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            var result = new CResult("DocumentActionsDefinition.DeleteCompositeDocuments");
            try
            {
                List<IDocument> documentToDelete = null;
                if (result.Check(DocumentsActionManager.GetDocumentsByIds(elementIds, out documentToDelete)).Error)
                    return result;
                if (documentToDelete != null)
                {
                    if (documentToDelete.Count == 0)
                        throw new DocumentRemovedException("Nie można wykonać akcji 'Usuń'. Dokument został usunięty.");
                    if (result.Check(DocumentsWizardService.DeleteDocuments(documentToDelete)).Error)
                        return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// True only when every element is an ICompositable whose Composition is Composite. A null
        /// or empty sequence gives false.
        /// </summary>
        public static bool CompositeDocumentsDeleteEnabled(IEnumerable<IDocument> elements)
        {
            try
            {
                if (elements == null || !elements.Any())
                    return false;

                // Counts composite items among the compositable elements and compares that count
                // with the total. For example, three elements with two composite ones and one
                // non-compositable one give 2 against 3, so the method returns false. The sequence
                // is enumerated more than once.
                return elements.Where(e => e is ICompositable).Select(e => (e as ICompositable).Composition)
                    .ToArray()
                    .Count(d => d == DocumentComposition.Composite) == elements.Count();
            }
            catch
            {
                // ignore
            }
            // Reached after any exception in the query, which the catch suppresses, so failures
            // disable the action instead of surfacing.
            return false;
        }

        #endregion

        /// <summary>
        /// Pobiera dokumenty danego typu posiadające deklarację on-line
        /// </summary>
        /// <param name="documentsTypeId"></param>
        /// <param name="classificationsDocumentTypeGuid">Identyfikator typu deklaracji</param>
        /// <returns></returns>
        public static System.Collections.Generic.IEnumerable<DocumentOnDemand> GetDocumentsWithEDeclarationGuid(IIdentifier documentsTypeId, System.Guid classificationsDocumentTypeGuid)
        {
            // Loads the document type, then fetches its documents that have an
            // electronic-declaration identifier in the given classification type. The catch only
            // rethrows, so errors reach the caller as exceptions and the CResult is never
            // returned.
            var result = new CResult("GetDocumentsWithEDeclarationGuid");
            try
            {
                IDocumentsType docType;
                result.CheckAndVerify(Documents.Services.FDocumentsTypes.GetDocumentsType(documentsTypeId, out docType));
                // Warunki filtracji.
                var conditions = new System.Collections.Generic.List<ICondition>();
                // One AND-combined condition: the EDeclarationGuid dimension column of the given
                // classification type must not be null.
                var columnCondition = new CCondition(SSLogic.And, new DocumentFeatureCondition(new DocumentFeatureColumn(classificationsDocumentTypeGuid, DocumentsHierarchy.Dimensions.EDeclarationGuid.Guid), SSOperationType.IsNotNull, System.DBNull.Value));
                conditions.Add(columnCondition);
                // Cast is lazy, so an element that is not a DocumentOnDemand throws
                // InvalidCastException only when the caller enumerates it.
                return GetDocumentsByType(docType, conditions).Cast<DocumentOnDemand>();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Czy licencja E-Deklaracje pozwala na generowanie podpisywanie i wysyłanie JPK.
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsEDeclarationsLicenceEnabled()
        {
            // The JPK e-declaration actions depend on this functionality flag from
            // ParametersService.
            return ParametersService.IsFuncionalityEnabled("EDX", "EDCloud");
        }

        /// <summary>
        /// Czy można wysyłać JPK.
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsSendEnabled()
        {
            // Sending JPK requires the JPK-send operation right.
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_JpkSend);
        }

        /// <summary>
        /// Czy można wysyłać wygenerować plik walidacyjny
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsGenerateMetadataEnabled()
        {
            // Compares the stored authorization text with the name of the JpkPunktualny enum
            // value, so a differently spelled stored value disables metadata generation.
            return CommonDataService.JpkAuthorization == AuthorizationType.JpkPunktualny.ToString();
        }

        /// <summary>
        /// Czy można wysyłać wygenerować plik walidacyjny
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsGenerateMetadataEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // Metadata can be generated for a selection only when the authorization type allows it
            // and the selection passes the JPK send check.
            return JpkReportsGenerateMetadataEnabled() && JpkReportsSendEnabledForData(elementsIds);
        }

        /// <summary>
        /// Czy można wysyłać wygenerować plik walidacyjny
        /// </summary>
        /// <returns></returns>
        public static bool JpkVat7ReportsGenerateMetadataEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // VAT7 variant of the previous check, which uses the VAT7 document lookup.
            return JpkReportsGenerateMetadataEnabled() && JpkVat7ReportsSendEnabledForData(elementsIds);
        }

        /// <summary>
        /// Czy dokumenty można wysłać do systemu e-Deklaracji
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsEDeclarationsSendJPKEnabled()
        {
            // Sending to e-declarations depends only on the licence functionality.
            return JpkReportsEDeclarationsLicenceEnabled();
        }


        /// <summary>
        /// Czy dokumenty można wysłać do systemu e-Deklaracji
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsEDeclarationsSendJPKEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // Also requires a non-empty selection.
            return JpkReportsEDeclarationsSendJPKEnabled() && elementsIds.Any();
        }


        /// <summary>
        /// Czy można pobrać statusy dla wysłanych dokumentów JPK/e-deklaracji
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsEDeclarationsGetStatusesEnabled()
        {
            // Status download depends only on the licence functionality.
            return JpkReportsEDeclarationsLicenceEnabled();
        }


        /// <summary>
        /// Czy można pobrać statusy dla wysłanych dokumentów JPK/e-deklaracji
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsEDeclarationsGetStatusesEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // The selection does not matter here. Only the licence check decides.
            return JpkReportsEDeclarationsGetStatusesEnabled();
        }

        /// <summary>
        /// Czy można pokazać dokumenty do migracji
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsMigrateEnabled()
        {
            // Always true. Showing documents for migration is never restricted here.
            return true;
        }

        /// <summary>
        /// Czy można wysyłać JPK.
        /// </summary>
        /// <returns></returns>
        public static bool JpkReportsSendEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // Requires the send right and at least one identifier. A JPK document qualifies when
            // it has no EDeclarationGuid and is either unsent, or rejected with Administrator
            // authorization. For example, a sent, rejected Administrator document with no guid
            // qualifies, but the same document with a guid does not. One qualifying document
            // enables the action.
            if (JpkReportsSendEnabled() && elementsIds.Count() > 0)
            {
                return GetJpkDocumentsById(elementsIds, null)
                    .Any(j => (j.IsSent == false || (j.IsRejected == true && j.Authorization == AuthorizationType.Administrator.ToString())) && j.EDeclarationGuid == null);
            }
            return false;
        }

        /// <summary>
        /// Czy można wysyłać JPK VAT7.
        /// </summary>
        /// <returns></returns>
        public static bool JpkVat7ReportsSendEnabledForData(IEnumerable<IIdentifier> elementsIds)
        {
            // Applies the same send rules as the JPK check, but loads documents through
            // GetJpkVat7DocumentsById.
            if (JpkReportsSendEnabled() && elementsIds.Count() > 0)
            {
                return  GetJpkVat7DocumentsById(elementsIds, null)
                    .Any(j => (j.IsSent == false || (j.IsRejected == true && j.Authorization == AuthorizationType.Administrator.ToString())) && j.EDeclarationGuid == null);
            }
            return false;
        }

        #endregion
    }
}
