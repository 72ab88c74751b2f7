/*
 * Implements the JPK report actions of the document-system plugin: generating metadata, sending
 * through 'eDeklaracje w Chmurze' and fetching its statuses, sending reports that already have a
 * signed metadata link, and sending signed with authorization data or with a chosen certificate.
 * Each action follows the same path. It loads the selected reports, narrows them with state
 * filters, tells the user in Polish dialogs what is skipped, registers one background task per
 * remaining report with an executor, and reports how many were started. Exceptions are caught and
 * added to the returned CResult instead of propagating. The two eDeclarations actions build a
 * SendElectronicDeclarations service per call and stamp a last-try date on each report before
 * queuing it, and their filters read that date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Configuration;

using Lorvomex.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Security;
using PrilaDex.Security.CertificateStores;
using PrilaDex.JPK.ApplicationLayer.Upload;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Lorvomex.PL.Common.eArchive.API.Interfaces;
using Microsoft.Extensions.Logging;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        /// <summary>
        /// Queues metadata generation after two filters. Reports already in flight or sent are
        /// dropped after an OK notice. For reports that already hold a signed metadata link, the
        /// user picks Yes to skip them, No to regenerate them too, or Cancel to abort. The actual
        /// work runs in tasks registered with GenerateMetadataForJpkReportExecutor.
        /// </summary>
        public static IResult GenerateMetadataForJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("GenerateMetadataForJpkReports");
            try
            {
                var jpkReports2DoBusiness = PrepareJpkList2DoBusiness(elementIds);

                // Because && binds tighter than ||, a report is kept if it is not an
                // EDeclarations-gate report lacking a GUID, or if none of its sending, sent and
                // confirmed flags is set. So a report on another gate is always kept. An
                // EDeclarations-gate report with no GUID and IsSent true is dropped.
                var jpkReports2DoBusinessNotSent = jpkReports2DoBusiness
                                                            .Where(r => !(
                                                                            r.GateType == ElectronicTaxDeclarations.GateType.EDeclarations
                                                                            && !r.EDeclarationGuid.HasValue
                                                                            )
                                                                            || r.IsSending == false && r.IsSent == false && r.IsConfirmed == false
                                                            ).ToList();
                // Where only ever removes items, so a larger original count means something was
                // filtered out; only then is the notice shown and the list replaced.
                if (jpkReports2DoBusiness.Count > jpkReports2DoBusinessNotSent.Count)
                {
                    UserInteraction.ShowMessage(null, "Niektóre raporty JPK zostały już wysłane lub są w trakcie wysyłania i zostaną pominięte przy generacji plików metadanych.", "Raporty JPK", PossibleInteractions.PI_OK);
                    jpkReports2DoBusiness = jpkReports2DoBusinessNotSent;
                }

                // Reports whose SignedMetadataHyperLink is null or empty count as having no signed
                // metadata yet.
                var jpkReports2DoBusinessWithoutSignedMetadata = jpkReports2DoBusiness
                                                                .Where(r => String.IsNullOrEmpty(r.SignedMetadataHyperLink))
                                                                .ToList();
                if (jpkReports2DoBusiness.Count > jpkReports2DoBusinessWithoutSignedMetadata.Count)
                {
                    InteractionResult ir = UserInteraction.ShowMessage(null, "Niektóre raporty JPK mają już podpisane pliki metadanych.\nPonowna generacja usunie już podpisane pliki.\n\nCzy chcesz pominąć te pliki przy generacji?", "Raporty JPK", PossibleInteractions.PI_YES_NO_CANCEL);
                    // Cancel returns the still-empty result with nothing queued. Yes narrows the
                    // list. No keeps every report, so those with signed metadata are processed
                    // again, which the dialog text says removes their signed files.
                    if (ir == InteractionResult.IR_CANCEL)
                        return result;
                    else if (ir == InteractionResult.IR_YES)
                        jpkReports2DoBusiness = jpkReports2DoBusinessWithoutSignedMetadata;
                }

                if (jpkReports2DoBusiness.Count > 0)
                {
                    // One task is registered per report; the loop body runs for every report left
                    // after the filters.
                    foreach (var jpk in jpkReports2DoBusiness)
                    {
                        GenerateMetadataForJpkReportExecutor.RegisterTask(jpk);
                    }

                    // The noun form follows the count: 1 gives 'raportu JPK', 2 or more 'raportów
                    // JPK'. The hint about the background-tasks tab is appended only when the
                    // client id equals "RDF".
                    UserInteraction.ShowMessage(string.Format("Rozpoczęto generaję metadanych dla {0}. "
                                                               + "{1}", jpkReports2DoBusiness.Count > 1 ? "raportów JPK" : "raportu JPK",
                                                                        string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? "\nAby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : ""));
                }
                else
                    UserInteraction.ShowMessage(string.Format("Brak raportów do przetworzenia."));
            }
            catch (Exception ex)
            {
                // Exceptions from dialogs, filtering or registration are recorded here rather than
                // rethrown, so tasks registered before the failure remain registered.
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Queues sending of the selected reports to 'eDeklaracje w Chmurze'. Only reports that
        /// were never sent there and are in a sendable state pass the filter. Each one gets a bulk
        /// progress description and a last-try timestamp before its task is registered.
        /// </summary>
        public static IResult EDeclarationsSendJPKForJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("EDeclarationsSendJPKForJpkReports");
            try
            {
                // The service is built before filtering, and this single instance is passed to
                // every task registered below.
                SendElectronicDeclarations sendElectronicDeclarations = GetSendElectronicDeclarationsService();

                var jpkReports2DoBusiness = PrepareJpkList2DoBusiness(elementIds);

                // A report passes only with no eDeclaration GUID, no previous send-attempt date,
                // IsSending false and a status other than Invalid. On the EDeclarations gate,
                // IsSent, IsRejected and IsConfirmed must also all be false. Example: an
                // EDeclarations-gate report meeting the first four conditions but with IsRejected
                // true is dropped; the same report on another gate is kept.
                var jpkReports2DoBusinessAndReportIsNotSending = jpkReports2DoBusiness
                                                            .Where(r => !r.EDeclarationGuid.HasValue
                                                                            && !r.EDeclarationIsSendingDateLastTry.HasValue
                                                                            && !r.IsSending
                                                                            && r.InternalStateId.GuidId != PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid
                                                                            &&
                                                                                (
                                                                                    r.GateType != ElectronicTaxDeclarations.GateType.EDeclarations
                                                                                    || r.IsSent == false && r.IsRejected == false && r.IsConfirmed == false
                                                                                )
                                                            ).ToList();
                if (jpkReports2DoBusiness.Count > jpkReports2DoBusinessAndReportIsNotSending.Count)
                {
                    UserInteraction.ShowMessage(null, "Niektóre raporty JPK zostaną pominięte ponieważ zostały już wysłane \nlub są w stanie wykluczającym wysłanie do 'eDeklaracje w Chmurze'.", "Raporty JPK", PossibleInteractions.PI_OK);
                    jpkReports2DoBusiness = jpkReports2DoBusinessAndReportIsNotSending;
                }

                // The description is set on all remaining reports in one call, and its outcome is
                // checked through CheckAndVerify before any task is registered.
                if (jpkReports2DoBusiness.Any())
                {
                    result.CheckAndVerify(FDocuments.BulkModifyDocumentsDescription(jpkReports2DoBusiness, "Wysyłanie do 'eDeklaracje w Chmurze'."));
                    foreach (var jpk in jpkReports2DoBusiness)
                    {
                        // The filter above excludes any report whose send-attempt date is set, so
                        // once this stamp is seen there, the report is not picked again by this
                        // action.
                        jpk.EDeclarationIsSendingDateLastTry = DateTime.Now;
                        EDeclarationsSendForJpkReportExecutor.RegisterTask(jpk, sendElectronicDeclarations);
                    }

                    // Unlike the metadata message, this one includes the count. The follow-up hint
                    // points either to the background-tasks tab (client id "RDF") or to refreshing
                    // the report list or details window.
                    UserInteraction.ShowMessage(string.Format("Podjęto próbę wysyłania {0} {1} z wykorzystaniem modułu 'eDeklaracje w Chmurze'. {2}", jpkReports2DoBusiness.Count, jpkReports2DoBusiness.Count > 1 ? "raportów JPK" : "raportu JPK",
                                                                            string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? "\nAby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : "\nInformacje o statusie wysyłania raportu można sprawdzić po odświeżeniu listy na oknie Lista raportów JPK lub na oknie e-Szczegóły."));
                }
                else
                    UserInteraction.ShowMessage(string.Format("Brak raportów do wysłania do 'eDeklaracje w Chmurze'."));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Creates a new HttpClientFacade on each call and resolves the logger and client
        /// configuration from FServiceLocator, combining them into one SendElectronicDeclarations
        /// service.
        /// </summary>
        private static SendElectronicDeclarations GetSendElectronicDeclarationsService()
        {
            PrilaDex.Common.Business.HttpClientFacade.HttpClientFacade httpClientFacade = new PrilaDex.Common.Business.HttpClientFacade.HttpClientFacade();

            ILogger logger = FServiceLocator.GetInstance<ILogger>();

            IClientConfig clientConfig = FServiceLocator.GetInstance<IClientConfig>();

            return new SendElectronicDeclarations(httpClientFacade, clientConfig, logger);
        }

        /// <summary>
        /// Both parameters are optional. With null or no identifiers, it works on every document of
        /// the Jpk type in the JpkReports classification that has an eDeclaration GUID, which suits
        /// calls made without a user selection.
        /// </summary>
        public static IResult EDeclarationsGetStatusesForJpkReports(IEnumerable<IIdentifier> elementIds = null, PerformActionArgs args = null)
        {
            CResult result = new CResult("EDeclarationsGetStatusesForJpkReports");
            try
            {
                SendElectronicDeclarations sendElectronicDeclarations = GetSendElectronicDeclarationsService();

                // Cast<JpkReport> throws InvalidCastException if any returned document is not a
                // JpkReport; the catch block below records it.
                List<JpkReport> jpkReports2DoBusiness = elementIds != null
                        && elementIds.Any() ? PrepareJpkList2DoBusiness(elementIds) :
                        GetDocumentsWithEDeclarationGuid(new CIdentifier(DocumentsHierarchy.Types.Jpk.Guid), DocumentsHierarchy.Classifications.JpkReports.Guid).Cast<JpkReport>().ToList();

                // Marks the start of a five-minute window; a report whose last status request
                // falls inside it is left out, so repeated calls do not queue the same report
                // again.
                DateTime timeoutMargin = DateTime.Now.AddMinutes(-5);

                // With no previous try, the null-conditional yields null, the comparison is false
                // and the report is kept. Example: at 12:05 the margin is 12:00. A last try at
                // 12:02 compares at or after the margin and is excluded; a try at 11:58 is kept.
                var jpkReportsNotInTimeout = jpkReports2DoBusiness
                                                            .Where(r => !(r.EDeclarationIsGettingStatusesDateLastTry?.CompareTo(timeoutMargin) >= 0))
                                                            .ToList();

                // Status fetching needs a GUID from an earlier send and IsSending false.
                // EDeclarations-gate reports must also be neither rejected nor confirmed; reports
                // on other gates pass on GUID and IsSending alone.
                var jpkReports2DoBusinessSentToEDeclarations = jpkReportsNotInTimeout
                                                            .Where(r => r.EDeclarationGuid.HasValue
                                                                        && r.IsSending == false
                                                                        && (
                                                                            r.GateType != ElectronicTaxDeclarations.GateType.EDeclarations
                                                                            || r.IsRejected == false && r.IsConfirmed == false
                                                                            )
                                                            ).ToList();
                // The count is taken against the timeout-filtered list, so reports dropped by the
                // five-minute window are skipped without any notice.
                if (jpkReportsNotInTimeout.Count > jpkReports2DoBusinessSentToEDeclarations.Count)
                {
                    UserInteraction.ShowMessage(null, "Niektóre raporty JPK zostaną pominięte ponieważ nie zostały wysłane do 'eDeklaracje w Chmurze' \nlub są w stanie wykluczającym pobranie statusów.", "Raporty JPK", PossibleInteractions.PI_OK);
                }
                // The narrowed list is assigned whether or not the notice was shown; when nothing
                // was removed, both lists hold the same reports.
                jpkReports2DoBusiness = jpkReports2DoBusinessSentToEDeclarations;

                if (jpkReports2DoBusiness.Any())
                {
                    result.CheckAndVerify(FDocuments.BulkModifyDocumentsDescription(jpkReports2DoBusiness, "Trwa pobieranie statusów z 'eDeklaracje w Chmurze' ... "));
                    foreach (var jpk in jpkReports2DoBusiness)
                    {
                        // This stamp feeds the five-minute window above on later calls.
                        jpk.EDeclarationIsGettingStatusesDateLastTry = DateTime.Now;
                        EDeclarationsGetStatusesForJpkReportExecutor.RegisterTask(jpk, sendElectronicDeclarations);
                    }

                    UserInteraction.ShowMessage(string.Format("Rozpoczęto pobieranie statusów dla {0} {1} z 'eDeklaracje w Chmurze'. {2}", jpkReports2DoBusiness.Count, jpkReports2DoBusiness.Count > 1 ? "raportów JPK" : "raportu JPK",
                                                                            string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? "\nAby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : "\nStatus deklaracji można sprawdzić po odświeżeniu listy na oknie Lista raportów JPK lub na oknie e-Szczegóły."));

                }
                else
                    UserInteraction.ShowMessage(string.Format("Brak raportów do pobrania statusów z 'eDeklaracje w Chmurze'."));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Wysyłka raportu JPK z podpisanym plikiem metadanych (SignedMetadataHyperLink)
        /// </summary>
        /// <param name="elementIds"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static IResult SendWithEpuapJpkReport(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("SendWithEpuapJpkReport");
            try
            {
                // Sends only reports that already carry a signed metadata link, registering one
                // SendWithEpuapJpkReportExecutor task for each.
                var jpkReports2DoBusiness = PrepareJpkList2DoBusiness(elementIds);

                // Reports on other gates always pass. EDeclarations-gate reports pass only when
                // none of the sending, sent and confirmed flags is set; unlike the metadata
                // filter, a missing GUID grants no exemption.
                var jpkReports2DoBusinessNotSent = jpkReports2DoBusiness
                                                    .Where(r => r.GateType != ElectronicTaxDeclarations.GateType.EDeclarations
                                                                || r.IsSending == false && r.IsSent == false && r.IsConfirmed == false).ToList();
                if (jpkReports2DoBusiness.Count() > jpkReports2DoBusinessNotSent.Count())
                {
                    UserInteraction.ShowMessage(null, "Niektóre raporty JPK zostały już wysłane lub są w trakcie wysyłania i zostaną pominięte przy ponownym wysyłaniu.", "Raporty JPK", PossibleInteractions.PI_OK);
                    jpkReports2DoBusiness = jpkReports2DoBusinessNotSent;
                }

                // This query is not materialised with ToList, so it is evaluated again on each
                // Count, Any and foreach below, always over the list as narrowed above.
                var jpkReport2DoBusinessWithMetadata = jpkReports2DoBusiness
                                                        .Where(r => !string.IsNullOrEmpty(r.SignedMetadataHyperLink));
                // OK continues with only the reports that have a link; Cancel returns at once with
                // nothing queued.
                if (jpkReports2DoBusiness.Count() > jpkReport2DoBusinessWithMetadata.Count())
                    if (UserInteraction.ShowMessage(null, "Dla niektórych raportów JPK nie udało się znaleźć podpisanych plików metadanych i zostaną one pominięte."
                                                            , "Raporty JPK", PossibleInteractions.PI_OK_CANCEL) == InteractionResult.IR_CANCEL)
                        return result;


                if (jpkReport2DoBusinessWithMetadata.Any())
                {
                    foreach (var jpk in jpkReport2DoBusinessWithMetadata)
                    {
                        SendWithEpuapJpkReportExecutor.RegisterTask(jpk);
                    }

                    // The noun form depends on the count of reports with metadata, not on the full
                    // selection.
                    UserInteraction.ShowMessage(
                                                    string.Format("Rozpoczęto wysyłanie {0}."
                                                                + "{1}", jpkReport2DoBusinessWithMetadata.Count() > 1 ? "raportów JPK" : "raportu JPK",
                                                                        string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? " Aby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : "")
                                                );
                }
                else
                    UserInteraction.ShowMessage("Brak plików do wysłania.");
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Wysyłka raportu JPK z podpisem danymi autoryzującymi (v7)
        /// </summary>
        /// <param name="elementIds"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static IResult SendWithAuthorizationDataJpkReport(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("SendWithAuthorizationDataJpkReport");
            try
            {
                // The authorization data is built before any report is loaded, so invalid
                // configuration throws here and is recorded by the catch below without touching
                // reports.
                var daneAutoryzujace = CreateDaneAutoryzujace(AuthorizationDataService.Configuration);

                List<JpkReport> jpkWithReportData = PrepareJpkV7List2DoBusiness(elementIds);

                List<IJpkReport> jpkReports2DoBusiness = new List<IJpkReport>();
                // Only JpkVat7Report instances with IsNaturalPerson exactly true are kept; a false
                // or null flag excludes the report, as does any other report type.
                foreach (var jpk in jpkWithReportData)
                {
                    if (jpk is JpkVat7Report && ((JpkVat7Report)jpk).IsNaturalPerson == true)
                        jpkReports2DoBusiness.Add(jpk);
                }
                // When no report qualifies, an explanatory dialog is shown and the empty result is
                // returned.
                if (jpkReports2DoBusiness.Count == 0)
                {
                    UserInteraction.ShowMessage(null, "Brak plików do wysłania.\nNie wybrano żadnych raportów JPK V7.\nPodpisywanie 'Danymi Autoryzującymi' możliwe jest tylko dla raportów JPK V7 wystawionych przez osobę fizyczną.", "Raporty JPK", PossibleInteractions.PI_OK);
                    return result;
                }
                // The comparison is against the number of selected identifiers, so the notice also
                // appears when identifiers did not yield a report at all.
                if (elementIds.Count() > jpkReports2DoBusiness.Count())
                {
                    UserInteraction.ShowMessage("Podpisywanie 'Danymi Autoryzującymi' możliwe jest tylko dla raportów JPK V7 wystawionych przez osobę fizyczną.\nPozostałe raporty zostaną pominięte.");
                }

                    // This only warns; the reports with a GUID are actually excluded inside the
                    // loop below.
                    if (jpkReports2DoBusiness.Any(j => j.EDeclarationGuid.HasValue))
                    UserInteraction.ShowMessage(null, 
                        $"Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'EDeklaracje w Chmurze'", 
                        "Wysyłka JPK", PossibleInteractions.PI_OK);

                List<IJpkReport> jpkReports2DoBusinessWithoutTries = new List<IJpkReport>();
                foreach (var jpk in jpkReports2DoBusiness)
                {
                    if (!jpk.EDeclarationGuid.HasValue)
                    { 
                        // The duplicate-sequence check needs both Sequence and FromDate; a report
                        // missing either is queued without asking.
                        if (jpk.Sequence.HasValue && jpk.FromDate.HasValue)
                        {
                            // JpkReportService reports whether this form code, period start and
                            // sequence number was already sent; the dialog shows the period as
                            // year-month.
                            if (JpkReportService.CheckExistsSequenceOnSending(
                                        jpk.FromDate.Value
                                            , jpk.FormCode
                                            , jpk.Sequence.Value))
                            {
                                if (Lorvomex.Common.Defs.UserInteraction.ShowMessage(null,
                                    $"Raport {jpk.FormCode} za okres sprawozdawczy {jpk.FromDate.Value.ToString("yyyy-MM")} o numerze kolejnym {jpk.Sequence.Value} już został wysłany na bramkę.\nCzy kontynuować wysyłkę?"
                                                                        , "Wysyłka JPK"
                                                                        , Lorvomex.Common.Defs.PossibleInteractions.PI_YES_NO) == Lorvomex.Common.Defs.InteractionResult.IR_NO)
                                {
                                    // Answering No ends the whole loop. That report and every
                                    // report after it are not queued, while those already added
                                    // are still sent.
                                    break;
                                }
                            }
                        }
                        //pozycje, które były wysyłane, kontynuujemy wysyłkę.
                        jpkReports2DoBusinessWithoutTries.Add(jpk);
                    }
                }

                if (jpkReports2DoBusinessWithoutTries.Count() > 0)
                {
                    foreach (var jpk in jpkReports2DoBusinessWithoutTries)
                    {
                        // Every task receives the same DaneAutoryzujace instance built at the
                        // start of the method.
                        SendWithAuthorizationDataJpkReportExecutor.RegisterTask(jpk, daneAutoryzujace);
                    }

                    UserInteraction.ShowMessage(
                                                string.Format("Rozpoczęto wysyłanie {0}.{1}", jpkReports2DoBusinessWithoutTries.Count() > 1 ? "raportów JPK" : "raportu JPK",
                                                                (string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? " Aby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : ""))
                                                );
                }
                else
                    UserInteraction.ShowMessage("Brak plików do wysłania.");
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Wysyłka raportu JPK z kwalifikowanym
        /// </summary>
        /// <param name="elementIds"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static IResult SendWithQualifiedJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            CResult result = new CResult("SendWithQualifiedJpkReports");
            try
            {
                // If no certificate comes back, the method returns an empty result without any
                // further dialog.
                X509Certificate2 cert = ChooseSigningCertificate("Wysyłka Jednolitego Pliku Kontrolnego");

                if (cert != null)
                {
                    var jpkReports2DoBusiness = PrepareJpkList2DoBusiness(elementIds);
                    List<IJpkReport> jpkReports2DoBusinessWithoutTries = new List<IJpkReport>();

                    // This is only a warning; reports with an eDeclaration GUID are left out in
                    // the loop below.
                    if (jpkReports2DoBusiness.Any(j => j.EDeclarationGuid.HasValue))
                        UserInteraction.ShowMessage(null,
                            $"Niektóre deklaracje zostaną pominięte, ponieważ zostały wysłane do 'EDeklaracje w Chmurze'",
                            "Wysyłka JPK", PossibleInteractions.PI_OK);

                    foreach (var jpk in jpkReports2DoBusiness)
                    {
                        if (!jpk.EDeclarationGuid.HasValue)
                        {
                            // As in the authorization-data sender, the sequence check runs only
                            // when Sequence and FromDate are both present, and a No answer stops
                            // the loop for that report and all later ones.
                            if (jpk.Sequence.HasValue && jpk.FromDate.HasValue)
                            {
                                if (JpkReportService.CheckExistsSequenceOnSending(
                                            jpk.FromDate.Value
                                                , jpk.FormCode
                                                , jpk.Sequence.Value))
                                {
                                    if (Lorvomex.Common.Defs.UserInteraction.ShowMessage(null,
                                        $"Raport {jpk.FormCode} za okres sprawozdawczy {jpk.FromDate.Value.ToString("yyyy-MM")} o numerze kolejnym {jpk.Sequence.Value} już został wysłany na bramkę."
                                                                                + Environment.NewLine + "Czy kontynuować wysyłkę?"
                                                                            , "Wysyłka JPK"
                                                                            , Lorvomex.Common.Defs.PossibleInteractions.PI_YES_NO) == Lorvomex.Common.Defs.InteractionResult.IR_NO)
                                    {
                                        break;
                                    }
                                }
                            }
                            //pozycje, które były wysyłane, kontynuujemy wysyłkę.
                            jpkReports2DoBusinessWithoutTries.Add(jpk);
                        }
                    }

                    if (jpkReports2DoBusinessWithoutTries.Any())
                    {
                        string msg = null;


                        // A missing or unparsable setting makes TryParse fail and leads to the
                        // CanSignTest branch. Only a value that parses as true runs DoJobSignTest
                        // on the first report.
                        if (Boolean.TryParse(ConfigurationManager.AppSettings.Get("SkipTestSignWhenSendingJPK"), out bool skipTestSign) == true
                            && skipTestSign)
                        {
                            CResult testSignResult = SendWithQualifiedSignatureJpkReportExecutor.DoJobSignTest(jpkReports2DoBusinessWithoutTries.First(), cert, out msg);
                            // The first report is handled by DoJobSignTest, so it is removed from
                            // the list of reports registered as tasks.
                            jpkReports2DoBusinessWithoutTries = jpkReports2DoBusinessWithoutTries.Skip(1).ToList();
                            if (jpkReports2DoBusinessWithoutTries.Any())
                            {
                                // When the first report's test left msg null, CanSignTest checks
                                // the certificate and sets msg for the remaining reports.
                                if (msg == null)
                                { // gdy pierwszy się walidował
                                    CryptographyHelper.CanSignTest(cert, out msg);
                                }
                            }
                            else
                            {
                                // With a single report there is nothing left to queue. The outcome
                                // is shown or recorded directly, using the first exception's
                                // message on failure, and the method returns.
                                if (testSignResult.Success)
                                {
                                    Lorvomex.Common.Defs.UserInteraction.ShowMessage(string.Format(@"Ukończono wysyłanie raportu JPK. "));
                                }
                                else
                                {
                                    result.Add(new Exception(string.Format("Błąd wysyłania raportu JPK. \n{0}", testSignResult.Exceptions.FirstOrDefault()?.Message)));
                                }
                                return result;
                            }
                        }
                        else
                        {
                            CryptographyHelper.CanSignTest(cert, out msg);
                        }

                        // Tasks are registered only when msg is exactly empty; any other value is
                        // shown to the user in the refusal message.
                        if (msg == "")
                        {
                            if (jpkReports2DoBusinessWithoutTries.Any())
                            {
                                foreach (var jpk in jpkReports2DoBusinessWithoutTries)
                                {
                                    SendWithQualifiedSignatureJpkReportExecutor.RegisterTask(jpk, cert);
                                }

                                UserInteraction.ShowMessage(string.Format(@"Rozpoczęto wysyłanie {0}. "
                                                            + Environment.NewLine + "{1}", jpkReports2DoBusinessWithoutTries.Count() > 1 ? "raportów JPK" : "raportu JPK",
                                                                                string.Equals(Lorvomex.Common.Defs.FEnvironment.Commons.ClientId, "RDF") ? "Aby sprawdzić stan przejdź na zakładkę \"Zadania w tle\"." : "")
                                                            );
                            }
                        }
                        else
                            UserInteraction.ShowMessage(
                                                        string.Format(@"Raporty JPK nie zostaną wysłane. " 
                                                        + Environment.NewLine +"{0}", msg));
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Maps the configured authorization data onto DaneAutoryzujace. It returns null when no
        /// data is supplied and throws a wrapped exception when validation or mapping fails.
        /// </summary>
        public static DaneAutoryzujace CreateDaneAutoryzujace(IAuthorizationData authorizationData)
        {
            DaneAutoryzujace daneAutoryzujace = null;
            try
            {
                // A null argument skips validation and the method returns null.
                if (authorizationData != null)
                {
                    authorizationData.Validate();
                    // IdentifierType decides both the identifier value and its element name: Nip
                    // gives the NIP value with ItemChoiceType.NIP; any other type gives the PESEL
                    // value with ItemChoiceType.PESEL. AmountOfIncome is converted to decimal for
                    // Kwota.
                    daneAutoryzujace = new DaneAutoryzujace()
                    {
                        Item = authorizationData.IdentifierType == IdentifierType.Nip
                                            ? authorizationData.Nip
                                            : authorizationData.Pesel,
                        ItemElementName = authorizationData.IdentifierType == IdentifierType.Nip
                                            ? ItemChoiceType.NIP
                                            : ItemChoiceType.PESEL,
                        ImiePierwsze = authorizationData.FirstName,
                        Nazwisko = authorizationData.LastName,
                        DataUrodzenia = authorizationData.DateOfBirth,
                        Kwota = (decimal)authorizationData.AmountOfIncome
                    };
                }
            }
            catch(Exception ex)
            {
                // The original exception is kept as the inner exception, and its message is
                // appended after the Polish prefix so callers can show it directly.
                throw new Exception(string.Format("Niepoprawne dane autoryzacyjne.\n{0}", ex.Message), ex);
            }
            return daneAutoryzujace;
        }


    }
}
