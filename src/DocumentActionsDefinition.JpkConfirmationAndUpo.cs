/*
 * Fetches delivery confirmations (UPO) for sent JPK reports from a gateway, records the outcome on
 * each report, and turns the UPO XML of confirmed reports into printable HTML. _ConfirmJpkReports
 * attaches an authentication handler to SendService for the length of its loop. For each report it
 * checks the report's state, logs the attempt, queries the gateway status by reference number and
 * passes the status to ProcessJpkReportsConfirmStatus. That method maps the status code onto the
 * report's flags and saves the report together with a history entry. Both printing entry points go
 * through _GetPrintedUPO, which builds one HTML page per confirmed report and merges them into a
 * single document, while _DocumentTaxDeclaration exposes an ITaxDeclaration through the electronic
 * declaration interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Documents.DataSetDocuments;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        /// <summary>
        /// Potwierdzenie wysłania dokumentu JPK
        /// </summary>
	    /// <param name="remoteService">Usługa zarządzania danymi</param>
        private static IResult _ConfirmJpkReports(IEnumerable<IJpkReport> docs, IRemoteService remoteService)
        {
            CResult result = new CResult("_ConfirmJpkReports");

            try
            {
                // With a remote service, the service is stored in the class's static field and the
                // external handler answers credential requests. Without one, the interactive
                // handler asks the user. The finally block detaches the matching handler; a new
                // delegate for the same static method compares equal, so removal works.
                if (remoteService != null)
                {
                    DocumentActionsDefinition.remoteService = remoteService;
                    SendService.ShowNetAuthenticate += new ShowNetAuthenticateDialog(SendService_ExternalNetAuthenticate);

                }
                else
                {
                    SendService.ShowNetAuthenticate += new ShowNetAuthenticateDialog(SendService_ShowNetAuthenticate);

                } // else


                // The foreach casts each IJpkReport to JpkReport, so any other implementation
                // throws InvalidCastException. The four checks below throw, and the outer catch
                // then ends the whole loop, so the reports after a failing one are not processed.
                foreach (JpkReport doc in docs)
                {
                    if (doc.EDeclarationGuid.HasValue) throw new Exception("Nie można pobrać potwierdzenia deklaracji.\r\nDokument został już wcześniej wysłany do usługi 'eDeklaracje w Chmurze'.");
                    if (!doc.IsSent) throw new Exception("Nie można pobrać potwierdzenia deklaracji.\r\nDokument nie został wysłany.");
                    // A report that is already confirmed raises RepeatedOperationException rather
                    // than a plain Exception, so callers can tell a repeated request apart from
                    // the other failures.
                    if (doc.IsConfirmed) throw new RepeatedOperationException("Nie można pobrać potwierdzenia deklaracji.\r\nPotwierdzenie deklaracji zostało wcześniej pobrane.");
                    if (doc.GateType != JpkSettings.GateType) throw new Exception("Nie można pobrać potwierdzenia deklaracji.\r\nDokument został wysłany na inną bramkę niż obecnie ustawiona.");

                    // The attempt is logged before the gateway is contacted; if logging fails, the
                    // method returns at once and later reports are skipped.
                    if (result.Add(FDocumentsHistory.LogOnDocumentOperation(doc.Id,
                        "Próba pobrania potwierdzenia dostarczenia deklaracji",
                        DocumentsHierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id)).Error) return result;

                    try
                    {
                        // The gate type passed here is the configured one, which the previous
                        // check made equal to the gate the report was sent to.
                        JPK.ApplicationLayer.Upload.Status status = SendService.GetInstance().Status(doc.ReferenceNumber, JpkSettings.GateType);
                        if (result.Check(ProcessJpkReportsConfirmStatus(doc, status)).Error) return result;
                    }
                    catch (Exception ex)
                    {
                        // When the status query or its processing throws, the report is marked
                        // unsent in memory and its reference number is cleared. The error and a
                        // failure log entry are recorded, and the loop moves on to the next report
                        // unless that logging fails.
                        doc.IsSent = false;
                        doc.IsUnsend = true;
                        doc.ReferenceNumber = string.Empty;
                        result.Add(ex);
                        if (result.Check(FDocumentsHistory.LogOnDocumentOperation(doc.Id,
                            "Wystąpił błąd podczas próby odebrania potwierdzenia",
                            DocumentsHierarchy.OperationTypes.GetConfirmationFail.Id)).Error) return result;
                    }
                }
            } //try
            catch (Exception ex)
            {
                result.Add(ex);
            } //catch ex
            finally
            {
                // Detaches the same handler that was attached above, even when an exception ended
                // the loop, so handlers do not pile up on SendService across calls.
                if (remoteService != null)
                {
                    SendService.ShowNetAuthenticate -= new ShowNetAuthenticateDialog(SendService_ExternalNetAuthenticate);
                } // if
                else
                {
                    SendService.ShowNetAuthenticate -= new ShowNetAuthenticateDialog(SendService_ShowNetAuthenticate);
                } // else
            } // finally

            return result;
        } // _ConfirmJpkReports

        /// <summary>
        /// Returns the credentials the user entered. When the dialog is cancelled and no
        /// credentials came back, an empty NetworkCredential is returned instead of null.
        /// </summary>
        private static System.Net.NetworkCredential SendService_ShowNetAuthenticate(Uri uri)
        {
            NetworkCredential nc = null;
            if (Messenger.AskForCredentials(uri, out nc) == MessengerResult.Cancel && nc == null)
            {
                nc = new NetworkCredential();
            }

            return nc;
        }
        #region Drukowanie UPO

        /// <summary>
        /// Printing the UPO has no condition of its own; the data-dependent checks below decide
        /// availability.
        /// </summary>
        public static bool JpkReportsPrintUPOEnabled()
        {
            return true;

        }

        /// <summary>
        /// Returns true only when at least one id is given, confirmation is enabled, and at least
        /// one of the loaded JPK reports is confirmed. Count() throws ArgumentNullException when
        /// elementIds is null.
        /// </summary>
        public static bool JpkReportsPrintUPOEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            if (JpkReportsPrintUPOEnabled() && elementIds.Count() > 0)
            {
                var JPKs = GetJpkDocumentsById(elementIds);

                if (JpkReportsConfirmationdEnabled())
                {
                    return JPKs.Any(k => k.IsConfirmed);
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Same rule as above, applied to documents of the JPK VAT7 type.
        /// </summary>
        public static bool JpkVat7ReportsPrintUPOEnabledForData(IEnumerable<IIdentifier> elementIds)
        {
            if (JpkReportsPrintUPOEnabled() && elementIds.Count() > 0)
            {
                var JPKs = GetJpkVat7DocumentsById(elementIds);

                if (JpkReportsConfirmationdEnabled())
                {
                    return JPKs.Any(k => k.IsConfirmed);
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Drukowanie UPO dla wygenerowanego raportu JPK
        /// </summary>
        /// <param name="elementIds">Lista Id rekordów dokumentów</param>
        /// <param name="args">Parametry wywołania dodatkowe</param>
        public static IResult PrintJpkReportsUPO(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
        {
            // Loads the reports for the given ids. An empty list means the document was deleted
            // and raises DocumentRemovedException, while a null list does nothing. The merged
            // HTML, with no footer, goes to a print dialog, and every error is collected in the
            // result instead of being thrown.
            CResult result = new CResult("PrintJpkReportsUPO");

            try
            {
                List<IJpkReport> docs = null;
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds<IJpkReport>(elementIds, out docs)).Error) return result;

                if (docs != null)
                {
                    if (docs.Count == 0) throw new DocumentRemovedException("Nie można wykonać akcji 'Drukuj UPO'. Dokument został usunięty.");
                    string upoDoc;
                    _GetPrintedUPO(docs, string.Empty, out upoDoc);

                    // The HTML is written into a blank page of a WebBrowser control, because the
                    // print dialog prints whatever document the control is showing.
                    WebBrowser browser = new WebBrowser();
                    browser.Navigate("about:blank");
                    browser.Document.OpenNew(false);
                    browser.Document.Write(upoDoc);
                    browser.ShowPrintDialog();
                }
            }
            catch (Exception ex)
            { result.Add(ex); }
            return result;
        }

        /// <summary>
        /// Returns the merged HTML to the caller instead of printing it, with mainFooter placed
        /// under each UPO. htmlPrintData stays empty when docs is null or no report is confirmed.
        /// </summary>
        public static IResult PrintJpkReportsUPO(IEnumerable<IJpkReport> docs, string mainFooter, out string htmlPrintData)
        {
            CResult result = new CResult("PrintJpkReportsUPO");
            htmlPrintData = string.Empty;
            try
            {
                if (docs != null)
                {
                    _GetPrintedUPO(docs, mainFooter, out htmlPrintData);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Reports that are not confirmed are skipped. Each confirmed report's UPO XML is turned
        /// into HTML using the upo resource, and a footer table is placed before its closing body
        /// tag. The pages are then merged into one HTML document; with no confirmed reports the
        /// result is an empty string.
        /// </summary>
        private static void _GetPrintedUPO(IEnumerable<IJpkReport> docs, string mainFooter, out string htmlPrintData)
        {
            List<string> resultList = new List<string>();
            htmlPrintData = string.Empty;

            foreach (IJpkReport jpk in docs)
            {
                if (jpk.IsConfirmed)
                {
                    string xmlDoc = "";
                    string additionalFooter = "";

                    // Reads the UPO attachment from the stream's current position to its end.
                    using (StreamReader rdr = new StreamReader(jpk.Upo.Content))
                    {
                        xmlDoc = rdr.ReadToEnd();
                    }
                    string outputHTMLString = PrintDeclarationHelper.GetHtmlFromXml(xmlDoc, FortePluginResources.upo);
                    if (!string.IsNullOrEmpty(mainFooter))
                    {
                        // An empty or null mainFooter leaves the footer cell empty, but the table
                        // and its line breaks are still inserted.
                        additionalFooter += mainFooter + Environment.NewLine;
                    }

                    // The footer table goes directly before "</body>". If the generated HTML had
                    // no such tag, IndexOf would return -1 and Insert would throw.
                    int posBody = outputHTMLString.IndexOf("</body>");
                    string upoDoc = outputHTMLString.Insert(posBody, string.Format(@"<br/><br/><br/><table class=""additional_info""><tr><td style=""border:none;"">{0}</td></tr></table>", additionalFooter));

                    resultList.Add(upoDoc);
                }
            }
            StringBuilder result = new StringBuilder();
            StringBuilder additionalBody = new StringBuilder();
            foreach (String s in resultList)
            {
                // The first page supplies the head and styles of the merged document. Two CSS
                // rules are inserted one character before "</style>": one for the footer table and
                // head_table_next, which forces a page break.
                if (result.Length == 0)
                {
                    int posBody = s.IndexOf("</style>");
                    string temp = s.Insert(posBody - 1, ".additional_info{border:none; font-size: 11px;} .head_table_next {width: 100%; border-collapse: collapse; page-break-before: always;}");
                    result.Append(temp);
                }
                else
                {
                    // Later pages switch their header table to head_table_next, so each UPO after
                    // the first starts on a new printed page.
                    string temp = s.Replace(@"class=""head_table""", @"class=""head_table_next""");
                    int posBody = temp.IndexOf("<body>");
                    // Takes the text after "<body>" (6 characters) and drops the last 14
                    // characters, the length of "</body></html>". For a string of length 100 with
                    // "<body>" at index 40, this copies index 46 up to index 85.
                    additionalBody.Append(temp.Substring(posBody + 6, temp.Length - posBody - 20));

                }
            }
            additionalBody.Append("</body>");
            // Replaces the first page's "</body>" with the bodies of the later pages followed by
            // "</body>", so all pages end up inside one body. With no pages the builder is empty
            // and nothing changes.
            result.Replace("</body>", additionalBody.ToString());
            htmlPrintData = result.ToString();

        }

        #endregion

        /// <summary>
        /// Deleting a JPK report depends only on the current user's right to that operation.
        /// </summary>
        public static bool JpkReportsDeleteEnabled()
        {
            return SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_JpkDelete);
        }
        #region Pobranie dokumentu JPK
        /// <summary>
        /// Resolves the JPK document type by its Guid and loads the matching documents. Cast is
        /// deferred, so a document that is not a JpkReport only fails when the result is
        /// enumerated.
        /// </summary>
        private static IEnumerable<JpkReport> GetJpkDocumentsById(IEnumerable<IIdentifier> elementIds, IEnumerable<ICondition> conditions = null)
        {
            CResult result = new CResult("GetJpkDocumentsById");
            try
            {
                IDocumentsType docType;
                result.CheckAndVerify(FDocumentsTypes.GetDocumentsType(new CIdentifier(DocumentsHierarchy.Types.Jpk.Guid), out docType));
                return GetDocumentsById(docType, elementIds, conditions).Cast<JpkReport>();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same as GetJpkDocumentsById, but for the JPK VAT7 document type and JpkVat7Report.
        /// </summary>
        private static IEnumerable<JpkVat7Report> GetJpkVat7DocumentsById(IEnumerable<IIdentifier> elementIds, IEnumerable<ICondition> conditions = null)
        {
            CResult result = new CResult("GetJpkDocumentsById");
            try
            {
                IDocumentsType docType;
                result.CheckAndVerify(FDocumentsTypes.GetDocumentsType(new CIdentifier(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid), out docType));
                return GetDocumentsById(docType, elementIds, conditions).Cast<JpkVat7Report>();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Combines the id conditions with any extra conditions and asks the type's provider for
        /// documents. A null elementIds adds no id filter, and the catch blocks only rethrow,
        /// keeping the original stack trace.
        /// </summary>
        private static IList<IDocument> GetDocumentsById(IDocumentsType docType, IEnumerable<IIdentifier> elementIds, IEnumerable<ICondition> conditions = null)
        {
            CResult result = new CResult("GetJpkDocumentsById");
            IList<IDocument> docs = new List<IDocument>();
            try
            {
                DocumentsDataTable temp = new DocumentsDataTable();
                List<ICondition> conds = new List<ICondition>();

                if (elementIds != null)
                {
                    conds.AddRange(PrilaDex.Documents.IdentifierUtilities.MakeIdentifiersConditions(elementIds, temp.IdColumn, temp.GuidColumn));
                }
                if (conditions != null)
                {
                    conds.AddRange(conditions);
                }
                result.CheckAndVerify(
                   docType.DocumentProvider.GetDocuments(ref docs, conds, null)
                );
            }
            catch (Exception)
            {
                throw;
            }
            return docs;
        }

        // Pobierz dokumenty wybranego rodzaju
        private static IList<IDocument> GetDocumentsByType(IDocumentsType docType, List<ICondition> conds = null)
        {
            CResult result = new CResult("GetJpkDocumentsById");
            IList<IDocument> docs = new List<IDocument>();
            try
            {
                // A null condition list is replaced with an empty one, so the provider receives no
                // filter for this type.
                if (conds == null)
                {
                    conds = new List<ICondition>();
                }

                result.CheckAndVerify(
                   docType.DocumentProvider.GetDocuments(ref docs, conds, null)
                );
            }
            catch (Exception)
            {
                throw;
            }
            return docs;
        }
        #endregion
        #region Potwierdzenie wysłania
        /// <summary>
        /// Przetwarzanie statusu z bramki e-deklaracji
        /// </summary>
        private static IResult ProcessJpkReportsConfirmStatus(JpkReport declaration, JPK.ApplicationLayer.Upload.Status status)
        {
            CResult res = new CResult("ProcessJpkReportsConfirmStatus");
            try
            {
                // The status code arrives as text. A non-numeric code, or one outside the Int16
                // range, throws here; the exception is caught below and returned as an error, and
                // the report is not saved.
                var statusCode = Int16.Parse(status.Code);

                // A code of 200 with UPO text marks the report confirmed and attaches the UPO as
                // UTF-8 XML. The attachment is named after the hyperlink's file, so
                // "C:\jpk\raport.xml" gives "raport.upo.xml". A 200 without UPO text changes no
                // flags.
                if (statusCode == 200 && !String.IsNullOrEmpty(status.Upo))
                {
                    declaration.IsConfirmed = true;
                    declaration.Upo = new Attachment(AttachmentType.XML_Content, Path.GetFileNameWithoutExtension(declaration.HyperLink) + ".upo.xml",
                        new AttachmentContentType(new CIdentifier(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid)), new MemoryStream(Encoding.UTF8.GetBytes(status.Upo)), null);
                }
                else if (statusCode == 300)
                {
                    declaration.IsSent = false;
                    declaration.IsUnsend = true;
                    declaration.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.IsUnsend.Guid);
                    declaration.ReferenceNumber = string.Empty;
                }
                else if ((statusCode > 300) && (statusCode < 400))
                {
                    // Codes 301–399 keep the report marked as sent.
                    declaration.IsSent = true;
                }
                else if ((statusCode >= 400) && (statusCode < 500))
                {
                    // The listed 4xx codes mark the report unsent with the authorization-error
                    // state. Any other code from 400 to 499 marks it rejected and stores the
                    // description and details as the reason. Codes of 500 and above change no
                    // flags.
                    if (statusCode == 405 || statusCode == 406 || statusCode == 418 || statusCode == 419 || statusCode == 420 || statusCode == 422 || statusCode == 423 || statusCode == 424)
                    {
                        declaration.IsSent = false;
                        declaration.IsUnsend = true;
                        declaration.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.AuthorizationError.Guid);
                    }
                    else
                    {
                        declaration.IsUnsend = true;
                        declaration.IsRejected = true;
                        declaration.RejectReason = status.Description + " \n" + status.Details;
                    }
                }
                // The last code and its text are recorded for every status, including 200.
                declaration.ErrorCode = statusCode;
                declaration.ErrorDescription = status.Description + " \n" + status.Details;

                // The confirmation date is set only when the report ends up confirmed or rejected.
                if (declaration.IsConfirmed || declaration.IsRejected)
                {
                    declaration.ConfirmationDate = DateTime.Now;
                }

                // The success log entry and the save share one scope. Complete is called only when
                // both succeeded; the early returns leave the scope without completing it.
                using (TransScope scope = new TransScope())
                {
                    if (declaration.IsConfirmed)
                    {
                        if (res.Check(FDocumentsHistory.LogOnDocumentOperation(declaration.Id,
                            "Odbieranie potwierdzenia dostarczenia deklaracji zakończone sukcesem",
                            DocumentsHierarchy.OperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Id)).Error) return res;
                    }
                    if (res.Check(FDocuments.SaveDocument(declaration)).Error) return res;
                    if (res.Success)
                    {
                        scope.Complete();
                    }

                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        #endregion
        /// <summary>
        /// Replaces the hyperlink's extension, so "dir\raport.xml" becomes "dir\raport.xlsx". A
        /// null or empty link throws ArgumentException.
        /// </summary>
        private static string ChangeHyperLinkExtensionToXlsx(String hyperLink)
        {
            if (String.IsNullOrEmpty(hyperLink))
                throw new ArgumentException("Hiperłącze nie może być puste.", "hyperLink");
            return Path.ChangeExtension(hyperLink, ".xlsx");
        }
        /// <summary>
        /// The constructor rejects a declaration without original content, so the members below can
        /// assume that content is present.
        /// </summary>
        internal class _DocumentTaxDeclaration : OneElementContainer<ITaxDeclaration>, IElectronicTaxDeclaration2, IElectronicTaxDeclaration
        {
            internal _DocumentTaxDeclaration(ITaxDeclaration declaration) : base(declaration)
            {
                if (Param1.OriginalContent == null)
                    throw new Exception(string.Format("Deklaracja o numerze {0} nie zawiera treści.", declaration.Number));
            }

            internal ITaxDeclaration Source
            {
                get { return this.Param1; }
            }

            /// <summary>
            /// Rewinds the shared content stream each time, so every new reader starts at the
            /// beginning. Readers obtained earlier share that same stream position.
            /// </summary>
            public XmlReader OriginalDocument
            {
                get
                {
                    Param1.OriginalContent.Content.Position = 0;
                    return XmlReader.Create(Param1.OriginalContent.Content);
                }
            }

            public byte[] SignedDocument
            {
                get
                {
                    byte[] result;
                    if (Param1.SignedContent != null)
                    {
                        // Reads from the beginning and leaves the shared signed content stream
                        // open for later readers.
                        Param1.SignedContent.Content.Position = 0;
                        using (BinaryReader b = new BinaryReader(Param1.SignedContent.Content, Encoding.UTF8, true))
                        {
                            // Reads the whole stream; the length is cast to int before reading.
                            result = b.ReadBytes((int)b.BaseStream.Length);
                        }
                    }
                    else
                    {
                        return null;
                    }
                    return result;
                }
                set
                {
                    // A null value is ignored and leaves any existing signed content in place.
                    // Otherwise the bytes are wrapped in a new attachment that replaces the old
                    // one.
                    if (value != null)
                    {
                        Param1.SignedContent = new Attachment(AttachmentType.Signed_Content, "Podpisana deklaracja",
                            new XmlAttachmentContentFormat(), null, new MemoryStream(value), "");
                    }
                }
            }

            public string Response
            {
                get
                {
                    return Param1.ReferenceNumber;
                }
                // The gateway response is stored as the report's reference number, and a null
                // value leaves the current number unchanged.
                set
                {
                    if (value != null)
                    {
                        Param1.ReferenceNumber = value;
                    }
                }
            }

            public string OfficialAcknowledgmentOfReceipt
            {
                get
                {
                    if (Param1.Upo == null) return null;
                    // Reads the whole stream, from its beginning.
                    Param1.Upo.Content.Position = 0;
                    // The StreamReader is not disposed, so the UPO stream stays open for later
                    // reads.
                    return new StreamReader(Param1.Upo.Content).ReadToEnd();
                }
                set
                {
                    // A null value is ignored. Otherwise the text is stored as a UTF-8 attachment
                    // of the signed-content type, replacing the current UPO.
                    if (value != null)
                    {
                        Param1.Upo = new Attachment(AttachmentType.Signed_Content, "Urzędowe Potwierdzenie Odbioru",
                            new XmlAttachmentContentFormat(), null, new MemoryStream(Encoding.UTF8.GetBytes(value)), "");
                    }
                }
            }

            public GateType SendGate
            {
                get
                {
                    return Param1.GateType;
                }
            }

            public bool SignedByAuthorizationData
            {
                get
                {
                    // A declaration counts as signed by authorization data exactly when it has no
                    // certificate.
                    return Param1.Certificate == null;
                }
            }
        }
    }
}
