/*
 * Builds the fixed catalogues of operation types and login presentation types that the plugin can
 * install, by copying each entry's Id and Description from the matching member of
 * DocumentsHierarchy.OperationTypes or DocumentsHierarchy.LoginPresentationTypes into a new
 * InstallableOperationType or InstallableLoginPresentationType. The two private methods share no
 * state and need no particular call order. Each call builds a brand-new list inside a
 * PerformanceMeterScope, so calls are independent of one another and repeated calls give equal
 * contents. Nothing is read from configuration or storage: what each method returns is decided
 * entirely by the entries written out below and by the values the hierarchy members hold.
 */
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.Tools;
using System.Collections.Generic;
using System.Windows.Forms;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// tworzy i zwraca dostępne typy operacji
        /// </summary>
        private IEnumerable<InstallableOperationType> GetOperationTypes()
        {
            // The scope is created with this method's name and is disposed when control leaves the
            // using block. On return that happens only after the whole list below has been
            // constructed, so whatever the scope records covers building the list and nothing done
            // later by the caller with the result.
            using (new PerformanceMeterScope(nameof(GetOperationTypes)))
            {
                // Each of the 52 entries takes both its Id and its Description from the same
                // OperationTypes member, so the two values of an entry always come from one
                // definition and change with it. The list is not derived from the hierarchy
                // automatically: an operation type defined there but not written out here is not
                // returned, and a removed member stops this code compiling. No deduplication or
                // validation is done, so if two members held the same Id both entries would be
                // returned as they stand. Entries come back in the order written here. Because a
                // new List is created on every call and returned through IEnumerable, a caller
                // that casts and modifies it affects only its own copy, never a later call.
                return new List<InstallableOperationType>()
                {
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentSentByKontrahent.Id, DocumentsHierarchy.OperationTypes.DocumentSentByKontrahent.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentReceived.Id, DocumentsHierarchy.OperationTypes.DocumentReceived.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentReceivedByKontrahent.Id, DocumentsHierarchy.OperationTypes.DocumentReceivedByKontrahent.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentCancelled.Id, DocumentsHierarchy.OperationTypes.DocumentCancelled.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentContentDeleted.Id, DocumentsHierarchy.OperationTypes.DocumentContentDeleted.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentRejectionSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentRejectionSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentRejectedByKontrahent.Id, DocumentsHierarchy.OperationTypes.DocumentRejectedByKontrahent.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentAcceptationSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentAcceptationSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentAcceptedByKontrahent.Id, DocumentsHierarchy.OperationTypes.DocumentAcceptedByKontrahent.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.NotificationSent.Id, DocumentsHierarchy.OperationTypes.NotificationSent.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementAdded.Id, DocumentsHierarchy.OperationTypes.AgreementAdded.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementModification.Id, DocumentsHierarchy.OperationTypes.AgreementModification.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.CreateDocument.Id, DocumentsHierarchy.OperationTypes.CreateDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.UpdateDocument.Id, DocumentsHierarchy.OperationTypes.UpdateDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToUpdateDocument.Id, DocumentsHierarchy.OperationTypes.EffortToUpdateDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToDesactivateAgreement.Id, DocumentsHierarchy.OperationTypes.EffortToDesactivateAgreement.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToActivateAgreement.Id, DocumentsHierarchy.OperationTypes.EffortToActivateAgreement.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementActivationSucces.Id, DocumentsHierarchy.OperationTypes.AgreementActivationSucces.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementDesactivationSucces.Id, DocumentsHierarchy.OperationTypes.AgreementDesactivationSucces.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToUnconfirmAgreement.Id, DocumentsHierarchy.OperationTypes.EffortToUnconfirmAgreement.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementUnconfirmationSuccess.Id, DocumentsHierarchy.OperationTypes.AgreementUnconfirmationSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToConfirmAgreement.Id, DocumentsHierarchy.OperationTypes.EffortToConfirmAgreement.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.AgreementConfirmationSuccess.Id, DocumentsHierarchy.OperationTypes.AgreementConfirmationSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id, DocumentsHierarchy.OperationTypes.DocumentSendingFail.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToSignDocument.Id, DocumentsHierarchy.OperationTypes.EffortToSignDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentSigningFail.Id, DocumentsHierarchy.OperationTypes.DocumentSigningFail.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentSigningSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentSigningSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToCreateDocument.Id, DocumentsHierarchy.OperationTypes.EffortToCreateDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentCreatedFromUnknown.Id, DocumentsHierarchy.OperationTypes.DocumentCreatedFromUnknown.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.ModificationSuccess.Id, DocumentsHierarchy.OperationTypes.ModificationSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToModifyError.Id, DocumentsHierarchy.OperationTypes.EffortToModifyError.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToDeleteDocument.Id, DocumentsHierarchy.OperationTypes.EffortToDeleteDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DoucmentDeleteSuccess.Id, DocumentsHierarchy.OperationTypes.DoucmentDeleteSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToAcceptDocumentFailure.Id, DocumentsHierarchy.OperationTypes.EffortToAcceptDocumentFailure.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToRejectDocumentFailure.Id, DocumentsHierarchy.OperationTypes.EffortToRejectDocumentFailure.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToCancelAcceptation.Id, DocumentsHierarchy.OperationTypes.EffortToCancelAcceptation.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentAcceptationCancelSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentAcceptationCancelSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToCancelRejectation.Id, DocumentsHierarchy.OperationTypes.EffortToCancelRejectation.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentRejectationCancelSuccess.Id, DocumentsHierarchy.OperationTypes.DocumentRejectationCancelSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToCheckOutDocument.Id, DocumentsHierarchy.OperationTypes.EffortToCheckOutDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocSignVerificationNegative.Id, DocumentsHierarchy.OperationTypes.DocSignVerificationNegative.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocSignVerificationPositive.Id, DocumentsHierarchy.OperationTypes.DocSignVerificationPositive.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.DocumentImportToTaxOffice.Id, DocumentsHierarchy.OperationTypes.DocumentImportToTaxOffice.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.SavedFile.Id, DocumentsHierarchy.OperationTypes.SavedFile.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToSendDocument.Id, DocumentsHierarchy.OperationTypes.EffortToSendDocument.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id, DocumentsHierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.GetConfirmationFail.Id, DocumentsHierarchy.OperationTypes.GetConfirmationFail.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Id, DocumentsHierarchy.OperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.StatusChanged.Id, DocumentsHierarchy.OperationTypes.StatusChanged.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.JpkHyperLinkChanged.Id, DocumentsHierarchy.OperationTypes.JpkHyperLinkChanged.Description),
                    new InstallableOperationType(DocumentsHierarchy.OperationTypes.MadeAnonymous.Id, DocumentsHierarchy.OperationTypes.MadeAnonymous.Description)
                };
            }
        }

        /// <summary>
        /// tworzy i zwraca dostępne typy logowania
        /// </summary>
        private IEnumerable<InstallableLoginPresentationType> GetLoginPresentationTypes()
        {
            // The same measuring pattern as for operation types is used here under this method's
            // own name. The scope is disposed only after the two-item list has been built, so the
            // measured span covers just that construction.
            using (new PerformanceMeterScope(nameof(GetLoginPresentationTypes)))
            {
                // Only the Default and Automat presentation types are returned, in that order,
                // each with its Id and Description taken from the same LoginPresentationTypes
                // member so the pair cannot come from different definitions. Any other member of
                // LoginPresentationTypes is left out unless it is added to this list. As with
                // operation types, every call creates and returns a fresh list.
                return new List<InstallableLoginPresentationType>()
                {
                    new InstallableLoginPresentationType(DocumentsHierarchy.LoginPresentationTypes.Default.Id, DocumentsHierarchy.LoginPresentationTypes.Default.Description),
                    new InstallableLoginPresentationType(DocumentsHierarchy.LoginPresentationTypes.Automat.Id, DocumentsHierarchy.LoginPresentationTypes.Automat.Description)
                };
            }
        }
    }
}
