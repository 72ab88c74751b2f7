/*
 * Partial class members that run the verify, sign, send and confirm actions on electronic tax
 * declarations picked in the documents list. Each action has an entry overload taking element ids,
 * which loads the documents, drops those already holding an EDeclarationGuid (with one notice to
 * the user), asks any confirmation questions, and then calls an overload working on declaration
 * objects. Every method builds a CResult, catches exceptions into it and returns it. Errors from
 * called services are merged with res.Check or res.Add and usually end the method at once. Signing
 * calls back into verification for declarations not yet marked valid. Sending requires a
 * declaration that is signed and not yet sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.Security.CertificateStores;
using PrilaDex.Security.Signatures;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

using PermissionData = PrilaDex.DocumentsSystem.PermissionData;
using DocumentOperationTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes;
using PrilaDex.Tools;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        /// <summary>
        /// Entry point for the verify action. A single selected declaration makes the inner
        /// overload stop at its first error; several selected declarations let the user choose to
        /// go on after each failure.
        /// </summary>
        private static IResult _VerifyTaxDeclarations(IEnumerable<IIdentifier> elementIds, bool showError)
        {
            CResult res = new CResult("PerformTaxDeclarationVerification");

            try
            {
                List<ITaxDeclaration2> docs;
                // Loads the selected documents as ITaxDeclaration2. If loading reports an error,
                // that error is already merged into res and is returned as is.
                if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds<ITaxDeclaration2>(elementIds, out docs)).Error)
                    return res;

                // An empty or null list means the selected documents no longer exist, so a
                // DocumentRemovedException is thrown; the catch below turns it into an error in
                // res.
                if (docs == null || docs.Count == 0)
                    throw new DocumentRemovedException("Nie można wykonać akcji 'Weryfikuj'. Dokument został usunięty.");

                // Declarations with an EDeclarationGuid are skipped. The notice is shown once for
                // the whole batch, not once per skipped declaration. If every declaration is
                // skipped, the inner call gets an empty list and returns a clean result.
                var notSentDeclarations = docs.Where(r => !r.EDeclarationGuid.HasValue).ToList();
                if (notSentDeclarations.Count < docs.Count)
                {
                    UserInteraction.ShowMessage(null,
                                    "Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'eDeklaracje w Chmurze'.",
                                    "Deklaracje");
                    docs = notSentDeclarations;
                }

                // For example, selecting 1 declaration gives stopOnFirstErr = true, and selecting
                // 3 gives false.
                var stopOnFirstErr = (docs.Count == 1);
                if (res.Check(_VerifyTaxDeclarations(docs, showError, stopOnFirstErr)).Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }

        /// <summary>
        /// Runs the verification service on each declaration, saves the outcome on the document,
        /// and reports errors either by showing them (showError) or by merging them into the
        /// returned result. When showError is false, the first failing declaration stops the loop.
        /// </summary>
        private static IResult _VerifyTaxDeclarations(IEnumerable<ITaxDeclaration> docs, bool showError, bool stopOnFirstError)
        {
            // Passed by ref to every VerifyDeclaration call and checked after each successful
            // verification. It is declared once for the whole loop, outside it.
            string validationError = null;
            CResult res = new CResult("PerformTaxDeclarationVerification");

            try
            {
                if (docs != null)
                {
                    // A fresh key per run. The warnings and yes/no questions below pass this same
                    // key and run inside this MessengerRepeatAskScope.
                    var messengerKey = Guid.NewGuid();
                    using (new MessengerRepeatAskScope(messengerKey))
                    {
                        foreach (var doc in docs)
                        {
                            // Each declaration is wrapped in _DocumentTaxDeclaration before
                            // verification. The service result is nested in a new CResult, so its
                            // details sit in Subresults[0].
                            CResult verifyRes = new CResult("").Add(TaxDeclarationsService.VerifyDeclaration(new _DocumentTaxDeclaration(doc), ref validationError));

                            if (verifyRes.Error)
                            {
                                var msg = string.Empty;

                                // Uses the per-row messages from the first subresult when they
                                // exist. Otherwise it falls back to the text of the whole result.
                                if (verifyRes.Subresults.Count > 0 && verifyRes.Subresults[0].UsersInfos != null)
                                {
                                    // weryfikator potrafi zwrocic kilkaset lub kilka tysiecy bledow -> pokazujemy ograniczona liczbe
                                    StringBuilder msgBuilder = new StringBuilder();
                                    int size = 0;
                                    // size counts each row plus 2 characters for the line break.
                                    // Example: with 10 rows of 1000 characters, size is 1002 and
                                    // then 2004, and at the third row it is 3006, which is 56 over
                                    // 2950. That row is cut to 944 characters, and the suffix
                                    // reports 10 - 2 = 8 other errors.
                                    for (int i = 0; i < verifyRes.Subresults[0].UsersInfos.Length; i++)
                                    {
                                        string row = verifyRes.Subresults[0].UsersInfos[i];
                                        size += row.Length + 2; // wiersz + CRLF 
                                        const int maxMsgLen = 2950;
                                        if (size > maxMsgLen)
                                        {
                                            // Math.Max keeps the Substring length from going
                                            // negative. For example, if 2948 characters are
                                            // already counted and a 3-character row adds 5, the
                                            // overflow is 3 and 3 - 3 = 0. With a 1-character row
                                            // after 2950, the length would be -2, which is clamped
                                            // to 0.
                                            msgBuilder.AppendLine(row.Substring(0, Math.Max(0, row.Length - (size - maxMsgLen))) + " ..."); // ciecie ostatniego wiersza
                                            // The count is UsersInfos.Length minus the index of
                                            // the row that was cut, so it includes that cut row.
                                            msgBuilder.AppendLine(string.Format(".. oraz {0} innych błędów ...", verifyRes.Subresults[0].UsersInfos.Length - i));
                                            break;
                                        }
                                        msgBuilder.AppendLine(row);
                                    }

                                    msg = msgBuilder.ToString();
                                }
                                else
                                    msg = verifyRes.ToString();

                                // zapisuje informację o weryfikacji nawet, jeżeli nie jest możliwa do uzyskania
                                if (res.Check(_SaveVerifiedTaxDeclarations(doc, msg)).Error)
                                    return res;

                                // wyświetla wyniki weryfikacji
                                if (showError)
                                {
                                    // When exactly one declaration was selected, the error is
                                    // shown once and the loop ends. Otherwise the user is asked
                                    // whether to continue with the next declaration.
                                    if (stopOnFirstError)
                                    {
                                        Messenger.ShowError(msg);
                                        break;
                                    }
                                    // Answering No ends the loop. Since the failure was shown and
                                    // not merged into res, the method still returns success in
                                    // that case.
                                    if (Messenger.AskYesNoWarning(messengerKey,
                                                                  string.Format("{0}{1}Czy chcesz kontynuować weryfikację kolejnych deklaracji?",
                                                                                     msg, Environment.NewLine)) == MessengerResult.No)
                                        break;
                                    // Skips the saving of a correct declaration further down,
                                    // because the failing state was already saved above.
                                    continue;
                                }

                                // nie zezwał na "ciche" odpytanie - podwyższa status na najwyższy poziom
                                res.Check(verifyRes); break;
                            }

                            // zapisuje infomację, że dokument jest poprawny lub wyświetla informację o wyniku weryfikacji wraz z ciągiem potencjalnie wadliwych elementów
                            if (validationError != null)
                            {
                                // A non-null validationError after a successful verification is
                                // shown as a warning when showError is set. In that branch, the
                                // "correct" state is not saved for this declaration.
                                if (showError)
                                    Messenger.ShowWarning(messengerKey, validationError);
                                else
                                    res.Check(verifyRes);          // a jeżeli chcielibyśmy zostawić "ciche" odpytanie
                            }
                            else if (res.Check(_SaveVerifiedTaxDeclarations(doc, string.Empty)).Error)
                                return res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }

        /// <summary>
        /// Stores the verification outcome on the declaration and saves it. An empty or null error
        /// marks it valid with ErrorCode 0. Any other text marks it invalid with ErrorCode 2 and
        /// the text as both Description and ErrorDescription.
        /// </summary>
        private static IResult _SaveVerifiedTaxDeclarations(ITaxDeclaration declaration, string error)
        {
            CResult res = new CResult("PerformSaveVerifyTaxDeclarations");

            bool isOk = string.IsNullOrEmpty(error);
            // If the declaration already holds the same failure (invalid, ErrorCode 2, identical
            // ErrorDescription), nothing is written and no save is made. Repeating a failing
            // verification therefore leaves the stored document untouched.
            if (!isOk && !declaration.IsValid && declaration.ErrorCode == 2 && string.Compare(declaration.ErrorDescription, error) == 0)
                return res;

            declaration.IsValid = isOk;
            if (isOk)
            {
                declaration.Description = "Deklaracja poprawna";
                declaration.ErrorCode = 0;
                declaration.ErrorDescription = string.Empty;
            }
            else
            {
                declaration.Description = error;
                declaration.ErrorCode = 2;
                declaration.ErrorDescription = error;
            }

            // The save result is merged into res and returned to the caller, which stops its loop
            // on an error.
            res.Check(FDocuments.SaveDocument(declaration));

            return res;
        }

        /// <summary>
        /// Entry point for the sign action. It checks the signing permission, filters the
        /// selection, optionally asks the user to confirm, gets the signing data once, and hands
        /// all declarations to the inner overload.
        /// </summary>
        private static IResult _SignTaxDeclarations(IEnumerable<IIdentifier> elementIds)
        {
            var res = new CResult("DocumentActionsDefinition.SignTaxDeclarations");

            try
            {
                // SCTUtility.Verify is given the permission check result. A missing right surfaces
                // through the catch block.
                SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSign));

                List<ITaxDeclaration2> docs;
                if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds<ITaxDeclaration2>(elementIds, out docs)).Error)
                    return res;

                if (docs == null || docs.Count == 0)
                    throw new DocumentRemovedException("Nie można wykonać akcji 'Podpisz'. Dokument został usunięty.");

                // Unlike verify, signing returns a clean result right away when every selected
                // declaration was skipped. This also guarantees that docs[0] below exists.
                var notSentDeclarations = docs.Where(d => !d.EDeclarationGuid.HasValue).ToList();
                if (notSentDeclarations.Count < docs.Count)
                {
                    UserInteraction.ShowMessage(null,
                                    "Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'eDeklaracje w Chmurze'.",
                                    "Deklaracje");
                    docs = notSentDeclarations;
                    if (!docs.Any())
                        return res;
                }

                // Chooses between the single-declaration question, which quotes its name, and the
                // generic question for several declarations.
                var signingSingleDeclaration = (docs.Count == 1);
                // The question is asked only when the setting says declarations are not shown at
                // signing. The No button is the default, and any answer other than Yes ends the
                // action without an error.
                if (docs.Any() && ElectronicSignature.DontShowDeclarationsAtSigning)
                {
                    var msgBoxResult = MessageBox.Show(Form.ActiveForm,
                                                    signingSingleDeclaration
                                                        ? "Czy zapoznałeś się z treścią deklaracji \"" + docs[0].DocumentNameToModulesRecognition + "\" i chcesz ją podpisać?"
                                                        : "Czy zapoznałeś się z treścią wybranych deklaracji i chcesz je podpisać?",
                                                    "Podpisanie deklaracji", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (msgBoxResult != DialogResult.Yes)
                        return res;

                    // Attaches NotShowDocument to DocumentToShow for the duration of the signing.
                    // The finally block detaches it under the same setting, on every exit path.
                    ElectronicSignature.DocumentToShow += ElectronicSignature.NotShowDocument;
                }

                // Signing data is obtained once, based on the first declaration, and the same
                // object is used for the whole batch.
                ITaxDeclaration2 firstDoc = docs[0];
                ITaxDeclarationDataForSigning dataForSigning = null;
                if (res.Check(CertificateStore.GetDataForSigning(firstDoc, ref dataForSigning)).Error)
                    return res;

                // Missing or incomplete signing data ends the action with an unchanged, non-error
                // result.
                if (dataForSigning == null || !dataForSigning.IsProperlySet)
                    return res;

                res.Check(_SignTaxDeclarations(docs, dataForSigning));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            finally
            {
                if (ElectronicSignature.DontShowDeclarationsAtSigning)
                    ElectronicSignature.DocumentToShow -= ElectronicSignature.NotShowDocument;
            }

            return res;
        }

        /// <summary>
        /// Signs each declaration with the given data. It logs the signing attempt, makes sure the
        /// declaration is valid, signs it, then saves it and logs success in one transaction. Any
        /// exception, such as an already-signed declaration, ends the batch, and declarations
        /// signed before it stay saved.
        /// </summary>
        private static IResult _SignTaxDeclarations(IEnumerable<ITaxDeclaration> docs, ITaxDeclarationDataForSigning dataForSigning)
        {
            CResult res = new CResult("DocumentActionsDefinition.SignTaxDeclarations");

            try
            {
                SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSign));

                if (docs != null)
                {
                    foreach (ITaxDeclaration doc in docs)
                    {
                        // An already-signed declaration throws RepeatedOperationException. This is
                        // caught below and stops all remaining declarations, not just this one.
                        if (doc.IsSigned)
                            throw new RepeatedOperationException(string.Format("Nie można podpisać deklaracji.\r\nDeklaracja '{0}' została wcześniej podpisana.", doc.DocumentNameToModulesRecognition));

                        // With TrustedSignature, each declaration must qualify for simplified
                        // signing according to AuthorizationDataService, or the batch ends with an
                        // error.
                        if (dataForSigning.SigningType == TaxDeclarationSigningType.TrustedSignature)
                        {
                            if (!AuthorizationDataService.IsDeclarationForSimplifiedSignature(doc))
                                throw new Exception(string.Format("Deklaracji '{0}' nie można podpisać danymi autoryzacyjnymi.", doc.DocumentNameToModulesRecognition));

                            // When the authorization data comes from the declaration, it is read
                            // from this declaration. UpdateByDeclaration then changes the shared
                            // dataForSigning object, so later declarations start from the updated
                            // values.
                            if (dataForSigning.AuthorizationData.DataFromDeclaration)
                            {
                                IAuthorizationData adFromDeclaration = null;
                                if (!AuthorizationDataService.GetAuthorizationDataFromDeclartion(doc, ref adFromDeclaration))
                                    throw new Exception(string.Format("Nie można podpisać deklaracji.\r\nDeklaracja '{0}' nie zawiera kompletnych danych autoryzacyjnych.", doc.DocumentNameToModulesRecognition));

                                dataForSigning.AuthorizationData.UpdateByDeclaration(adFromDeclaration);
                            }
                        }

                        // The attempt is logged before verification and signing, so it is recorded
                        // even if a later step fails.
                        if (res.Add(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.EffortToSignDocument, DocumentOperationTypes.EffortToSignDocument.Id)).Error)
                            return res;

                        // A declaration not marked valid is verified again through the id overload
                        // with showError false. A failed verification then shows up as an error in
                        // the result and stops signing.
                        if (!doc.IsValid)
                        {
                            if (res.Check(_VerifyTaxDeclarations(new SingleElementList<IIdentifier>(doc.Id), false)).Error)
                                return res;

                            // These values are set only in memory here. They reach the database
                            // with the save inside the transaction below.
                            doc.IsValid = true;
                            doc.ErrorCode = 0;
                            doc.ErrorDescription = "";
                        }

                        // ClassicSignature signs with the certificate. Every other signing type
                        // signs with the authorization data.
                        var xmlDoc = new _DocumentTaxDeclaration(doc);
                        if (dataForSigning.SigningType == TaxDeclarationSigningType.ClassicSignature)
                        {
                            if (res.Check(TaxDeclarationsService.SignDeclaration(xmlDoc, dataForSigning.Certificate)).Error)
                                return res;
                        }
                        else if (res.Check(TaxDeclarationsService.SignDeclaration(xmlDoc, dataForSigning.AuthorizationData)).Error)
                            return res;

                        // Saving the document and logging success are committed together.
                        // ts.Complete is skipped when res carries any error, including errors
                        // merged before this declaration.
                        using (TransScope ts = new TransScope())
                        {
                            // IsSigned reflects whether SignedContent is present after signing,
                            // not just that the signing call returned without error.
                            doc.IsSigned = (doc.SignedContent != null);
                            doc.SignedById = CommonDataService.CurrentUser.Id;
                            if (res.Check(FDocuments.SaveDocument(doc)).Error)
                                return res;

                            if (res.Check(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.DocumentSigningSuccess, DocumentOperationTypes.DocumentSigningSuccess.Id)).Error)
                                return res;

                            if (res.Success)
                                ts.Complete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }

        /// <summary>
        /// Entry point for the send action. It checks the send permission, filters the selection,
        /// and warns when the configured gate is the test gate.
        /// </summary>
        private static IResult _SendTaxDeclarations(IEnumerable<IIdentifier> elementIds)
        {
            CResult res = new CResult("DocumentActionsDefinition.SendTaxDeclarations");
            try
            {
                SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSend));

                List<ITaxDeclaration2> docs;
                if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds<ITaxDeclaration2>(elementIds, out docs)).Error)
                    return res;

                if (docs == null || docs.Count == 0)
                    throw new DocumentRemovedException("Nie można wykonać akcji 'Wyślij'. Dokument został usunięty.");

                var notSentDeclarations = docs.Where(r => !r.EDeclarationGuid.HasValue).ToList();
                if (notSentDeclarations.Count < docs.Count)
                {
                    UserInteraction.ShowMessage(null,
                                    "Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'eDeklaracje w Chmurze'.",
                                    "Deklaracje");
                    docs = notSentDeclarations;
                }

                var gateType = TaxDeclarationsService.Gate;
                // On the test gate, the user must confirm, and the message says a declaration sent
                // there counts as not sent. Answering No returns a clean result with nothing sent.
                // On other gates, no question is asked.
                if (gateType == GateType.Test &&
                    Messenger.AskYesNo(docs.Count == 1
                      ? "Deklaracja zostanie wysłana na bramkę testową.\r\n" +
                        "Deklarację przesłaną na bramkę testową uważa się za niewysłaną.\r\n" +
                        "Czy chcesz kontynuować?"
                      : "Deklaracje zostaną wysłane na bramkę testową.\r\n" +
                        "Deklaracje przesłane na bramkę testową uważa się za niewysłane.\r\n" +
                        "Czy chcesz kontynuować?") == MessengerResult.No)
                    return res;

                // The gate read once above is passed on, so the whole batch goes through the same
                // gate.
                if (res.Check(_SendTaxDeclarations(docs, gateType)).Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }

        /// <summary>
        /// Sends each signed, not-yet-sent declaration through the given gate. On the first failed
        /// send, the failure details are saved and logged, and the method returns without sending
        /// the remaining declarations.
        /// </summary>
        private static IResult _SendTaxDeclarations(IEnumerable<ITaxDeclaration> docs, GateType gateType)
        {
            CResult res = new CResult("DocumentActionsDefinition.SendTaxDeclarations");

            try
            {
                SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSend));

                if (docs != null)
                {
                    foreach (ITaxDeclaration doc in docs)
                    {
                        // Clears the previous error and description before the checks below. The
                        // checks may throw without saving the document.
                        doc.ErrorCode = 0;
                        doc.ErrorDescription = "";
                        doc.Description = "";

                        // Unsigned or already-sent declarations set ErrorDescription and throw.
                        // The catch ends the whole batch, and this document is not saved here.
                        if (!doc.IsSigned)
                        {
                            string errorDesc = string.Format("Nie można wysłać deklaracji.\r\nDeklaracja '{0}' nie została podpisana.", doc.DocumentNameToModulesRecognition);
                            doc.ErrorDescription = errorDesc;
                            throw new Exception(errorDesc);
                        }

                        if (doc.IsSent)
                        {
                            string errorDesc = string.Format("Nie można wysłać deklaracji.\r\nDeklaracja '{0}' została wcześniej wysłana.", doc.DocumentNameToModulesRecognition);
                            doc.ErrorDescription = errorDesc;
                            throw new RepeatedOperationException(errorDesc);
                        }

                        // The attempt is logged before contacting the gate, so failed sends still
                        // leave an attempt entry in the history.
                        if (res.Add(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.EffortToSendDocument, DocumentOperationTypes.EffortToSendDocument.Id)).Error)
                            return res;

                        var infoResult = TaxDeclarationsService.SendDeclaration(new _DocumentTaxDeclaration(doc), gateType);

                        // A status from 400 to 499 marks the declaration as rejected, with the
                        // description as reason and the current time as confirmation date. Any
                        // other failing status only sets ErrorCode. For example, 403 gives a
                        // rejection, and 500 gives a plain error.
                        if (res.Check(infoResult.Result).Error)
                        {
                            doc.IsRejected = (infoResult.Status >= 400 && infoResult.Status < 500);
                            if (doc.IsRejected)
                            {
                                doc.RejectReason = infoResult.Description;
                                doc.ConfirmationDate = DateTime.Now;
                            }

                            doc.ErrorCode = infoResult.Status;
                            doc.ErrorDescription = infoResult.Description;

                            // The save and the failure log are both merged without checking each
                            // one, and then the method returns. Only the first failing declaration
                            // of a batch gets this treatment.
                            res.Check(FDocuments.SaveDocument(doc));
                            res.Check(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.DocumentSendingFail, DocumentOperationTypes.DocumentSendingFail.Id));
                            return res;
                        }

                        // After a successful send, the state is saved and the success is logged in
                        // one transaction. This clears any earlier rejection data.
                        using (TransScope ts = new TransScope())
                        {
                            doc.IsRejected = false;
                            doc.RejectReason = null;
                            doc.ConfirmationDate = null;
                            // IsSent is true only when a ReferenceNumber is present on the
                            // document, regardless of the reported success.
                            doc.IsSent = (doc.ReferenceNumber != null);
                            doc.SentById = CommonDataService.CurrentUser.Id;
                            // The gate stored on the document comes from the data returned by the
                            // send call, not from the gateType argument.
                            doc.GateType = infoResult.Data;
                            doc.ErrorCode = infoResult.Status;
                            doc.ErrorDescription = infoResult.Description;
                            doc.Description = infoResult.Description;
                            doc.SentDate = DateTime.Now;
                            if (res.Check(FDocuments.SaveDocument(doc)).Error)
                                return res;

                            if (res.Check(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.DocumentSendingSuccess, DocumentOperationTypes.DocumentSendingSuccess.Id)).Error)
                                return res;

                            if (res.Success)
                                ts.Complete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }

        /// <summary>
        /// Applies a confirmation response to a declaration, logs the outcome, and saves it in one
        /// transaction. With checkResult set, the service result is also put first among the
        /// subresults.
        /// </summary>
        private static IResult _ProcessTaxDeclarationConfirmResponse(ITaxDeclaration declaration, InfoResult info, bool checkResult)
        {
            CResult res = new CResult("ConfirmResponseProcess");

            try
            {
                // Rejected means the service call failed or the status is 400-499. Otherwise,
                // IsConfirmed follows whether an Upo is present. For example, status 200, a
                // successful result and a non-null Upo give confirmed with the current date. A
                // rejected declaration keeps its previous IsConfirmed value.
                declaration.IsRejected = (info.Result.Error || (info.Status >= 400 && info.Status < 500));
                if (declaration.IsRejected)
                    declaration.RejectReason = info.Description;
                else
                    declaration.IsConfirmed = (declaration.Upo != null);

                // ConfirmationDate is set when the declaration is now confirmed or rejected.
                // Otherwise the existing date stays.
                if (declaration.IsConfirmed || declaration.IsRejected)
                    declaration.ConfirmationDate = DateTime.Now;

                declaration.ErrorCode = info.Status;
                declaration.ErrorDescription = info.Description;

                // The history entry depends only on info.Result.Success. A successful call with a
                // 4xx status is marked rejected but still logged as a success.
                using (TransScope ts = new TransScope())
                {
                    if (info.Result.Success)
                    {
                        if (res.Check(FDocumentsHistory.LogOnDocumentOperation(declaration.Id, "Odbieranie potwierdzenia dostarczenia deklaracji zakończone sukcesem",
                            DocumentOperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Id)).Error)
                            return res;
                    }
                    else if (res.Check(FDocumentsHistory.LogOnDocumentOperation(declaration.Id, "Wystąpił błąd podczas próby odebrania potwierdzenia", DocumentOperationTypes.GetConfirmationFail.Id)).Error)
                        return res;

                    // The save comes after the log entry. An error in either leaves the
                    // transaction uncompleted.
                    if (res.Check(FDocuments.SaveDocument(declaration)).Error)
                        return res;

                    if (res.Success)
                        ts.Complete();
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            finally
            {
                // Runs even after an exception, so the service result always appears at index 0 of
                // the subresults when requested.
                if (checkResult)
                    res.Subresults.Insert(0, new CResult(info.Result));
            }

            return res;
        }

        /// <summary>
        /// Entry point for the confirm action. It loads and filters the selected declarations the
        /// same way as the other actions.
        /// </summary>
        private static IResult _ConfirmTaxDeclarations(IEnumerable<IIdentifier> elementIds)
        {
            CResult res = new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations");
            try
            {
                List<ITaxDeclaration2> docs;
                if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds<ITaxDeclaration2>(elementIds, out docs)).Error)
                    return res;

                if (docs == null || docs.Count == 0)
                    throw new DocumentRemovedException("Nie można wykonać akcji 'Potwierdzenie'. Dokument został usunięty.");

                var notSentDeclarations = docs.Where(r => !r.EDeclarationGuid.HasValue).ToList();
                if (notSentDeclarations.Count < docs.Count)
                {
                    UserInteraction.ShowMessage(null,
                                    "Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'eDeklaracje w Chmurze'.",
                                    "Deklaracje");
                    docs = notSentDeclarations;
                }

                // The filtered list may be empty. It is passed to the overload taking declaration
                // objects, and any error from it is returned through res.
                if (res.Check(_ConfirmTaxDeclarations(docs)).Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
    }
}
