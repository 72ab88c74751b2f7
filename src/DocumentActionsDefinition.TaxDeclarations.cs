/*
 * Implements the tax-declaration actions of the documents plugin: enablement checks that combine a
 * current-user permission, the electronic tax declarations usage check and per-document state
 * flags, and the actions those checks guard. Most actions turn the selected identifiers into
 * declaration objects through DocumentsActionManager, hand them to private helpers or services,
 * and collect outcomes in a CResult named after the action; several also catch exceptions into
 * that result instead of letting them escape. Confirmation retrieval builds an XML list filter,
 * loads the matching declarations, logs an attempt on each and sends them to
 * TaxDeclarationsService as one batch. The e-declaration actions filter the selection, stamp a
 * last-try time and register one background task per declaration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Persons;

using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.ElectronicTaxDeclarations.UI.Forms;
using PrilaDex.Security.Signatures;
using PrilaDex.UI;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        #region Akctywność

        /// <summary>
        /// Enabled only when the user holds the declaration-send right, electronic declarations are
        /// in use, and at least one selected declaration is neither sent nor linked to an
        /// e-declaration (EDeclarationGuid has no value). An empty selection yields false because
        /// the loop never runs.
        /// </summary>
        public static bool TaxDeclarationsSendEnabled(IEnumerable<IIdentifier> elementIds)
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSend) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                List<ITaxDeclaration2> docs;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));

                foreach (ITaxDeclaration2 doc in docs)
                {
                    if (!doc.IsSent && !doc.EDeclarationGuid.HasValue)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same shape as the send check, using the sign right and testing IsSigned instead of
        /// IsSent.
        /// </summary>
        public static bool TaxDeclarationsSignEnabled(IEnumerable<IIdentifier> elementIds)
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSign) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                List<ITaxDeclaration2> docs;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));

                foreach (ITaxDeclaration2 doc in docs)
                {
                    if (!doc.IsSigned && !doc.EDeclarationGuid.HasValue)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This variant checks only the send right and the usage setting and looks at no
        /// declaration. The overload that takes identifiers adds the per-document test.
        /// </summary>
        public static bool TaxDeclarationsReceiveConfirmationdEnabled()
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSend) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gated by the permission whose key is the anonymization operation Guid in string form.
        /// Unlike the neighbouring checks, it does not consult the electronic declarations usage
        /// setting.
        /// </summary>
        public static bool TaxDeclarationsAnonymizeEnabled(IEnumerable<IIdentifier> elementIds)
        {
            var operationGuids = FPersons.OperationsGuids;
            Guid id = operationGuids.Anonymization;

            if (SecurityManager.GetCurrentUserOperationRight(id.ToString()))
            {
                List<ITaxDeclaration> docs = null;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));

                // If any declaration is already anonymized than it is not enabled
                if (docs.Select(d => d as IAnonymizable).Any(a => a != null && a.IsAnonymized()))
                {
                    return false;
                }

                // Upper-casing makes the prefix test case-insensitive: a module "fk_x" becomes
                // "FK_X" and disables the action, while null or empty modules never match. With no
                // declarations Any is false, so the method returns true once the right is held.
                return !docs.Any(d => !string.IsNullOrEmpty(d.Module) && d.Module.ToUpper().StartsWith("FK"));
            }

            return false;
        }

        /// <summary>
        /// Also gated by the send right. A declaration qualifies when IsConfirmed is false and it
        /// has no EDeclarationGuid.
        /// </summary>
        public static bool TaxDeclarationsReceiveConfirmationdEnabled(IEnumerable<IIdentifier> elementIds)
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationSend) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                List<ITaxDeclaration2> docs;
                CResult.Verify(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs));

                foreach (ITaxDeclaration2 doc in docs)
                {
                    if (!doc.IsConfirmed && !doc.EDeclarationGuid.HasValue) // Z panelu Deklaracje nie można pobierać potwierdzeń dla e-Deklaracji
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Depends only on the delete right and the usage setting, not on what is selected.
        /// </summary>
        public static bool TaxDeclarationsDeleteEnabled()
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationDelete) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Preview needs no permission, only the usage setting.
        /// </summary>
        public static bool TaxDeclarationsPreviewEnabled()
        {
            return DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success;
        }

        /// <summary>
        /// The selected identifiers are ignored; only the usage setting decides.
        /// </summary>
        public static bool TaxDeclarationsPrintUPOEnabled(IEnumerable<IIdentifier> elementIds)
        {
            return DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success;
        }

        /// <summary>
        /// Migration is tied to the deployment right rather than to any declaration right.
        /// </summary>
        public static bool TaxDeclarationsMigrateEnabled()
        {
            if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_Deployment) &&
                DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage().Success)
            {
                return true;
            }

            return false;
        }

        public static bool TaxDeclarationsEDeclarationsSendEnabled()
        {
            // Delegates entirely to the licence check.
            return TaxDeclarationsEDeclarationsLicenceEnabled();
        }

        public static bool TaxDeclarationsEDeclarationsSendEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            // Adds a non-empty selection requirement. elementIds must not be null, because
            // Enumerable.Any throws on a null source.
            return TaxDeclarationsEDeclarationsSendEnabled() && elementIds.Any();
        }

        public static bool TaxDeclarationsEDeclarationsGetStatusesEnabled()
        {
            return TaxDeclarationsEDeclarationsLicenceEnabled();
        }

        public static bool TaxDeclarationsEDeclarationsGetStatusesEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            // Ignores elementIds, so the action stays available with nothing selected.
            // EDeclarationsGetStatuses then falls back to loading documents through
            // GetDocumentsWithEDeclarationGuid.
            return TaxDeclarationsEDeclarationsGetStatusesEnabled();
        }
        #endregion                   

        #region Weryfikacja
        /// <summary>
        /// Action entry point: the action args are unused, and the private helper runs with
        /// showError set to true. Its outcome is merged into a result named after this action.
        /// </summary>
        public static IResult VerifyTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            return new CResult("DocumentActionsDefinition.VerifyTaxDeclarations").Add(_VerifyTaxDeclarations(elementIds, true));
        }

        /// <summary>
        /// Overload for callers that already hold declaration objects. The caller chooses whether
        /// errors are shown and whether to stop at the first failure.
        /// </summary>
        public static IResult VerifyTaxDeclarations(IEnumerable<ITaxDeclaration> docs, bool showError, bool stopOnFirstError)
        {
            return new CResult("DocumentActionsDefinition.VerifyTaxDeclarations").Add(_VerifyTaxDeclarations(docs, showError, stopOnFirstError));
        }
        #endregion

        #region Podpisywanie
        /// <summary>
        /// Action entry point; the args are unused and signing is delegated to the identifier-based
        /// helper.
        /// </summary>
        public static IResult SignTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            return new CResult("DocumentActionsDefinition.SignTaxDeclarations").Add(_SignTaxDeclarations(elementIds));
        }

        public static IResult SignTaxDeclarations(IEnumerable<ITaxDeclaration> docs, ITaxDeclarationDataForSigning dataForSigning)
        {
            CResult res = new CResult("DocumentActionsDefinition.SignTaxDeclarations");
            // Signing is refused before any declaration is touched when no signing data is given
            // or its IsProperlySet flag is false. The returned result carries an exception saying
            // no valid certificate was chosen.
            if (dataForSigning == null || !dataForSigning.IsProperlySet)
            {
                return res.Add(new Exception("Nie można podpisać deklaracji. Nie wybrano prawidłowo certyfikatu."));
            }

            return res.Add(_SignTaxDeclarations(docs, dataForSigning));
        }
        #endregion

        #region Wysyłanie
        /// <summary>
        /// Action entry point that delegates sending of the selected identifiers to the private
        /// helper.
        /// </summary>
        public static IResult SendTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            return new CResult("DocumentActionsDefinition.SendTaxDeclarations").Add(_SendTaxDeclarations(elementIds));
        }

        /// <summary>
        /// Overload for callers that already hold declarations and pass the gate type explicitly.
        /// </summary>
        public static IResult SendTaxDeclarations(IEnumerable<ITaxDeclaration> docs, GateType gateType)
        {
            return new CResult("DocumentActionsDefinition.SendTaxDeclarations").Add(_SendTaxDeclarations(docs, gateType));
        }
        #endregion

        #region Pobieranie potwierdzeń
        /// <summary>
        /// The selection is ignored. The declarations come from a list query for everything sent
        /// through the configured gate and not yet confirmed.
        /// </summary>
        public static IResult CheckAndReceiveConfirmationForAllTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            CResult res = new CResult("DocumentActionsDefinition.CheckAndReceiveConfirmationForAllTaxDeclarations");
            try
            {
                // Keeps the wait cursor on the active form for the whole query, request and
                // processing sequence.
                using (new WaitCursorScope(Form.ActiveForm))
                {
                    // Pobierz wszystkie Deklaracje wysłane przez bramkę usługi i niepotwierdzone (pobierz Ids)
                    string filterXml =
                        "<FilterSet>" +
                        "<FilterGroup RequireAllValues=\"1\">" +
                        "<FilterValue>" +
                        "<IsSent>1</IsSent>" +
                        "</FilterValue>" +
                        "<FilterValue>" +
                        "<MFGateType>" +
                        "<Operator>1</Operator>" +
                        "<Value>%value%</Value>" +
                        "</MFGateType>" +
                        "</FilterValue>" +
                        "</FilterGroup>" +
                        "<FilterGroup RequireAllValues=\"0\">" +
                        "<FilterValue>" +
                        "<IsConfirmed>0</IsConfirmed>" +
                        "</FilterValue>" +
                        "</FilterGroup>" +
                        "</FilterSet>";

                    // Puts the numeric value of the configured gate enum into the MFGateType
                    // condition. For example, a gate whose underlying value is 2 yields
                    // <Value>2</Value>.
                    filterXml = filterXml.Replace("%value%", ((int) TaxDeclarationsService.Gate).ToString());

                    List<IListedDetailedElementFeatureGroupValue> filter = null;
                    // Turns the XML into filter groups for the tax declarations type. The first
                    // group requires both of its conditions; the second accepts any of its values.
                    if (res.Check(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid), filterXml, out filter)).Error)
                        return res;

                    // Uzupełnienie filtra dla grupy 2
                    if (filter != null && filter.Count == 2)
                    {
                        // When the parser produced the expected two groups and the any-value group
                        // holds only the IsConfirmed=0 value, a second value on the same feature
                        // is appended with ElementDoesntHaveValue. Declarations with no
                        // IsConfirmed value at all then also match. Any other shape leaves the
                        // filter unchanged.
                        if (filter[1].FilterValues.Count == 1 && filter[1].RequireAllValues == false)
                        {
                            List<object> values = new List<object>();
                            values.Add(null);

                            filter[1].FilterValues.Add(new SimpleObjetcsFeatureFilterValue(filter[1].FilterValues[0].ParentFeature,
                                                                                           values,
                                                                                           ListedDetailedElementFeatureFilterType.ElementDoesntHaveValue));
                        }
                    }

                    List<IListedDetailedElement> docs = null;
                    // Loads only list rows; their identifiers are then used to fetch the full
                    // documents.
                    if (res.Check(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid).GetElements(out docs, filter))
                        .Error)
                        return res;

                    List<IIdentifier> ids = new List<IIdentifier>();
                    foreach (IListedDetailedElement element in docs)
                    {
                        ids.Add(new CIdentifier(element.Identifier));
                    }

                    // Pobierz cały dokument
                    List<ITaxDeclaration> taxDeclarations = new List<ITaxDeclaration>();
                    // The full documents are needed because the state checks and the history log
                    // below use properties the list rows do not provide.
                    if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds(ids, out taxDeclarations)).Error)
                        return res;

                    // Stwórz listę InfoResultDeclaration
                    List<InfoResultDeclaration> declarationsList = new List<InfoResultDeclaration>();
                    foreach (ITaxDeclaration document in taxDeclarations)
                    {
                        // Re-checks the state on the full document, so anything confirmed or sent
                        // through another gate is skipped even if the list query returned it.
                        if (document.IsSent && !document.IsConfirmed && document.GateType == TaxDeclarationsService.Gate)
                        {
                            // Each attempt is recorded in the document history before any request
                            // is made. A failed log entry aborts the whole run, so declarations
                            // logged earlier get no request.
                            if (res.Add(PrilaDex.Documents.FDocumentsHistory.LogOnDocumentOperation(document.Id, "Próba pobrania potwierdzenia dostarczenia deklaracji",
                                                                                                   DocumentsHierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id)).Error)
                                return res;

                            // The wrapper goes into the batch; after the request, its Source is
                            // what the response processing receives.
                            declarationsList.Add(new InfoResultDeclaration(new _DocumentTaxDeclaration(document)));
                        }
                    }

                    // Pobierz potwierdzenia dostarczenia
                    if (res.Check(TaxDeclarationsService.RequestOfficialAcknowledgmentOfReceiptForSendAndNotConfirmed(declarationsList)).Error)
                        return res;

                    // Przetwórz pobrane potwierdzenia
                    foreach (InfoResultDeclaration d in declarationsList)
                    {
                        // An entry is processed only when the cast succeeds, a result arrived and
                        // Source is set; entries with no response are skipped without notice. The
                        // first processing error stops the loop and returns.
                        _DocumentTaxDeclaration pdoc = d.Declaration as _DocumentTaxDeclaration;
                        if (pdoc != null && d.Result != null && pdoc.Source != null)
                        {
                            if (res.Check(_ProcessTaxDeclarationConfirmResponse(pdoc.Source, d.Result, false)).Error)
                                return res;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the run and is added to the result rather than propagated.
                res.Add(e);
            }
            return res;
        }
        #endregion

        #region Potwierdzanie
        /// <summary>
        /// Action entry point that delegates confirmation of the selected identifiers to the
        /// private helper.
        /// </summary>
        public static IResult ConfirmTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            return new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations").Add(_ConfirmTaxDeclarations(elementIds));
        }

        /// <summary>
        /// Overload for declarations that are already loaded.
        /// </summary>
        public static IResult ConfirmTaxDeclarations(IEnumerable<ITaxDeclaration> docs)
        {
            return new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations").Add(_ConfirmTaxDeclarations(docs));
        }
        #endregion

        #region Drukuj
        /// <summary>
        /// Wyciąga wybrane dokumenty i na ich podstawie wywołuje metodę sprawdzającą, czy wydruk dotyczy deklaracji czy upo
        /// </summary>
        public static IResult Print(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            // Loads the selection and chooses between an interactive choice of what to print and
            // printing declarations only.
            CResult res = new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations");
            try
            {
                List<ITaxDeclaration> docs = null;
                if (res.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out docs)).Error)
                    return res;

                if (docs != null)
                {
                    // An empty list after a successful lookup means the selected documents no
                    // longer exist. The exception thrown here is caught below and returned inside
                    // the result.
                    if (docs.Count == 0)
                        throw new DocumentRemovedException("Nie można wykonać akcji 'Drukuj'. Dokument został usunięty.");

                    if (docs.Any(x => x.Upo != null)) // obsługa obsługi drukowania deklaracji i upo (na podstawie argumentu), w przypadku braku upo, drukowana jest deklaracja
                    {
                        // The settings dialog decides whether the declaration, the UPO or both are
                        // printed. Closing it with anything other than OK prints nothing and adds
                        // nothing to the result.
                        PrintTaxDeclarationSettingsForm locPrintTaxDeclarationSettingsForm = new PrintTaxDeclarationSettingsForm();
                        if (locPrintTaxDeclarationSettingsForm.ShowDialog(Form.ActiveForm) == DialogResult.OK)
                        {
                            res.Check(PrintDeclarationHelper.PrintDeclarationAndUPO(docs,
                                                                                    locPrintTaxDeclarationSettingsForm.PrintDeclaration,
                                                                                    locPrintTaxDeclarationSettingsForm.PrintUPO,
                                                                                    string.Empty));
                        }
                    }
                    else
                    {
                        // No declaration has a UPO, so only the declarations are printed, with an
                        // empty footer.
                        res.Check(PrintDeclarationHelper.PrintDeclarationAndUPO(docs,
                                                                                true,
                                                                                false, string.Empty));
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
        /// Non-interactive overload that prints without a dialog and returns the generated HTML
        /// through htmlPrintData.
        /// </summary>
        public static IResult Print(IEnumerable<ITaxDeclaration> docs, bool printDeclaration, bool printUPO, string mainFooter, out string htmlPrintData)
        {
            CResult res = new CResult("DocumentActionsDefinition.ConfirmTaxDeclarations");
            // Assigned before the try so the out value is the empty string when docs is null or an
            // exception is thrown.
            htmlPrintData = string.Empty;
            try
            {

                if (docs != null)
                {
                    // The helper fills htmlPrintData through the ref parameter.
                    res.Check(PrintDeclarationHelper.PrintDeclarationAndUPO(docs,
                                                                            printDeclaration,
                                                                            printUPO, mainFooter, ref htmlPrintData));
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        #endregion

        #region Anonimizacja
        public static IResult AnonymizeTaxDeclarations(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            var res = new CResult("DocumentActionsDefinition.AnonymizeTaxDeclarations");

            // The generic helper receives the per-document eligibility predicate and the
            // anonymizing action; the action args are unused.
            res.Check(AnonymizeDocuments<ITaxDeclaration>(elementIds,
                                                          _IsAble2Anonymize,
                                                          _Anonymize));
            return res;
        }
        #endregion

        #region e-Deklaracje
        public static IResult EDeclarationsSend(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            CResult res = new CResult("DocumentActionsDefinition.EDeclarationsSend");
            try
            {
                // The service is obtained before the declarations are loaded, and every queued
                // task below shares this one instance.
                var sendDeclarationsService = GetSendElectronicDeclarationsService();
                var declarations = GetTaxDeclarations(elementIds);

                // A declaration qualifies only if it has no EDeclarationGuid, no earlier
                // sending-attempt timestamp, a status other than Invalid, and is not signed.
                // Production-gate declarations must also not be commissioned, sent, rejected or
                // confirmed; other gates skip that extra test. For example, a non-production
                // declaration already marked sent still qualifies, while the same declaration on
                // the production gate does not.
                var filteredDeclarations = declarations.Where(r => !r.EDeclarationGuid.HasValue
                                                                   && !r.EDeclarationIsSendingDateLastTry.HasValue
                                                                   && r.InternalStateId.GuidId != DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid
                                                                   && !r.IsSigned
                                                                   && (r.GateType != GateType.Production
                                                                       || (!r.IsSendingCommissioned && !r.IsSent && !r.IsRejected && !r.IsConfirmed))).ToList();

                // Fewer declarations after filtering than were loaded means some were dropped. The
                // user is told once, and only the remaining declarations continue.
                if (declarations.Count > filteredDeclarations.Count)
                {
                    UserInteraction.ShowMessage(null, "Niektóre deklaracje zostaną pominięte ponieważ zostały już wysłane \nlub są w stanie wykluczającym wysłanie do 'eDeklaracje w Chmurze'.", "Deklaracje",
                        PossibleInteractions.Information);
                    declarations = filteredDeclarations;
                }

                if (declarations.Any())
                {
                    // Gives all remaining declarations a send description in one bulk call before
                    // any task is queued.
                    res.CheckAndVerify(FDocuments.BulkModifyDocumentsDescription(declarations, "Wysyłanie do 'eDeklaracje w Chmurze'."));

                    foreach (var declaration in declarations)
                    {
                        // The attempt time is stamped before the task is registered. The filter
                        // above requires no sending-attempt timestamp, so a declaration carrying
                        // this value is excluded by a later run.
                        declaration.EDeclarationIsSendingDateLastTry = DateTime.Now;

                        // Queues one background task per declaration.
                        EDeclarationsSendForTaxDeclarationsExecutor.RegisterTask(declaration, sendDeclarationsService);
                    }

                    // The follow-up hint in the message depends on whether the environment
                    // ClientId equals "RDF".
                    UserInteraction.ShowMessage($"Podjęto próbę wysyłania {declarations.Count} deklaracji z wykorzystaniem modułu 'eDeklaracje w Chmurze'. " +
                                                (string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF")
                                                    ? "\nAby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"."
                                                    : "\nInformacje o statusie wysyłania deklaracji można sprawdzić po odświeżeniu listy na oknie Lista e-Deklaracji lub na oknie e-Szczegóły.")
                    );
                }
                else
                {
                    // Reached when nothing was selected or every declaration was filtered out.
                    UserInteraction.ShowMessage($"Brak deklaracji do wysłania do 'eDeklaracje w Chmurze'.");
                }
            }
            catch (Exception e)
            {
                // Exceptions from loading, filtering or queuing are returned in the result; tasks
                // already registered are not withdrawn.
                res.Add(e);
            }
            return res;
        }

        public static IResult EDeclarationsGetStatuses(IEnumerable<IIdentifier> elementIds, PrilaDex.Documents.PerformActionArgs args)
        {
            CResult res = new CResult("DocumentActionsDefinition.EDeclarationsGetStatuses");
            try
            {
                var sendDeclarationsService = GetSendElectronicDeclarationsService();

                // With no selection, the documents returned by GetDocumentsWithEDeclarationGuid
                // for the tax declarations type and classification are loaded instead, cast to
                // TaxDeclaration.
                var declarations = (elementIds != null && elementIds.Any())
                    ? GetTaxDeclarations(elementIds)
                    : GetDocumentsWithEDeclarationGuid(new CIdentifier(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid), DocumentsHierarchy.Classifications.TaxDeclarations.Guid).Cast<TaxDeclaration>().ToList()
                    ;

                // The margin is the current time minus five minutes. For example, a last status
                // request 3 minutes ago falls inside the window and is skipped, while one 10
                // minutes ago is kept.
                var timeoutMargin = DateTime.Now.AddMinutes(-5.0);

                // A null last-try time makes the lifted comparison false, and negating it gives
                // true, so declarations never queried pass.
                var declarationsNotInTimeout = declarations.Where(r => !(r.EDeclarationIsGettingStatusesDateLastTry >= timeoutMargin)).ToList();

                // Requires an EDeclarationGuid; production-gate declarations must also be neither
                // rejected nor confirmed.
                var filteredDeclarations = declarationsNotInTimeout.Where(r => r.EDeclarationGuid.HasValue
                                                                               && (r.GateType != GateType.Production || (!r.IsRejected && !r.IsConfirmed))).ToList();

                // Compares with the full loaded count, so declarations dropped by either the
                // timeout or the state filter trigger the notice.
                if (declarations.Count > filteredDeclarations.Count)
                {
                    UserInteraction.ShowMessage(null, "Niektóre deklaracje zostaną pominięte ponieważ nie zostały wysłane do 'eDeklaracje w Chmurze' \nlub są w stanie wykluczającym pobranie statusów.", "Deklaracje",
                        PossibleInteractions.Information);
                    declarations = filteredDeclarations;
                }

                if (declarations.Any())
                {
                    // Gives all remaining declarations an in-progress description in one bulk call
                    // before any task is queued.
                    res.CheckAndVerify(FDocuments.BulkModifyDocumentsDescription(declarations, "Trwa pobieranie statusów z 'eDeklaracje w Chmurze' ... "));

                    foreach (var declaration in declarations)
                    {
                        // Stamping the current time puts the declaration inside the five-minute
                        // window of a later run of this filter.
                        declaration.EDeclarationIsGettingStatusesDateLastTry = DateTime.Now;

                        // Queues one status task per declaration, each sharing the same service
                        // instance.
                        EDeclarationsGetStatusesForTaxDeclarationsExecutor.RegisterTask(declaration, sendDeclarationsService);
                    }

                    // As with sending, the hint in the message depends on whether the environment
                    // ClientId equals "RDF".
                    UserInteraction.ShowMessage($"Rozpoczęto pobieranie statusów dla {declarations.Count} deklaracji z 'eDeklaracje w Chmurze'. " +
                                                (string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF")
                                                    ? "\nAby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"."
                                                    : "\nStatus deklaracji można sprawdzić po odświeżeniu listy na oknie Lista e-Deklaracji lub na oknie e-Szczegóły.")
                                                );
                }
                else
                {
                    // Reached when nothing qualified after filtering.
                    UserInteraction.ShowMessage($"Brak raportów do pobrania statusów z 'eDeklaracje w Chmurze'.");
                }
            }
            catch (Exception e)
            {
                // Exceptions are returned in the result; tasks already registered stay queued.
                res.Add(e);
            }
            return res;
        }
        #endregion
    }
}
