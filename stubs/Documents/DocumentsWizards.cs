// Stand-in for the host's document wizards (PrilaDex.DocumentsSystem.UI and .UI.Wizards): accept,
// reject and their cancelling, signature verification, signing, sending (through the B2B exchange
// replacement) and sending to a contractor, deleting, importing, creating from unknown documents,
// and the agreements' wizards. Each does its plain work on the in-memory repository and writes the
// history; each choice a wizard page would offer is printed and answered from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services;
using Attachment = Lorvomex.Host.Attachment;
using OperationTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes;
using Statuses = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;
using Types = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types;

namespace PrilaDex.DocumentsSystem.UI
{
    public static partial class DocumentsWizardService
    {
        static RepositoryDocument Stored(IDocument document)
        {
            var doc = document as RepositoryDocument ?? Repository.Find(document?.Id);
            if (doc == null || Repository.Find(doc.Id) == null)
                throw new DocumentRemovedException("Dokument został usunięty.");
            return doc;
        }

        static string Names(IEnumerable<IDocument> docs) => string.Join(", ", docs.Select(d => d.Name ?? d.Id.ToString()));

        static bool Confirm(string question, IList<IDocument> docs) =>
            Session.AskYesNo(string.Format("{0} ({1}: {2})", question, docs.Count, Names(docs)));

        // ---- accept / reject ----

        public static IResult AcceptDocuments(List<IDocument> documents)
        {
            return Decide(documents, true);
        }

        public static IResult RejectDocuments(List<IDocument> documents)
        {
            return Decide(documents, false);
        }

        /// <summary>Accepts or rejects the documents that are neither accepted nor rejected yet.</summary>
        static IResult Decide(List<IDocument> documents, bool accept)
        {
            var result = new CResult(accept ? "DocumentsWizardService.AcceptDocuments" : "DocumentsWizardService.RejectDocuments");
            try
            {
                var open = (documents ?? new List<IDocument>()).OfType<IAcceptableDocument>().Where(d => !d.IsAccepted && !d.IsRejected).Cast<IDocument>().ToList();
                if (open.Count == 0)
                {
                    Session.Show(accept ? "Brak dokumentów do akceptacji." : "Brak dokumentów do odrzucenia.");
                    return result;
                }
                if (!Confirm(accept ? "Czy zaakceptować dokumenty?" : "Czy odrzucić dokumenty?", open))
                    return result;
                string reason = accept ? null : Session.Ask("Podaj powód odrzucenia:");
                foreach (IAcceptableDocument d in open)
                {
                    var doc = Stored(d);
                    if (accept)
                    {
                        d.IsAccepted = true;
                        d.InternalStateId = new CIdentifier(Statuses.Accepted.Guid);
                    }
                    else
                    {
                        d.IsRejected = true;
                        d.InternalStateId = new CIdentifier(Statuses.Rejected.Guid);
                        doc.Set(DocumentsHierarchy.Dimensions.RejectReason.Guid, string.IsNullOrEmpty(reason) ? null : reason);
                    }
                    if (result.Check(FDocuments.SaveDocument(d)).Error)
                        return result;
                    Repository.Log(d.Id, accept ? OperationTypes.DocumentAcceptationSuccess.Description : OperationTypes.DocumentRejectionSuccess.Description + (string.IsNullOrEmpty(reason) ? "" : ": " + reason),
                        accept ? OperationTypes.DocumentAcceptationSuccess.Id : OperationTypes.DocumentRejectionSuccess.Id);
                }
                Session.Show(string.Format(accept ? "Zaakceptowano dokumentów: {0}." : "Odrzucono dokumentów: {0}.", open.Count));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult CancelDocumentAcceptation(IAcceptableDocument document)
        {
            return CancelDecision(document, true);
        }

        public static IResult CancelDocumentRejectation(IAcceptableDocument document)
        {
            return CancelDecision(document, false);
        }

        static IResult CancelDecision(IAcceptableDocument d, bool acceptation)
        {
            var result = new CResult(acceptation ? "DocumentsWizardService.CancelDocumentAcceptation" : "DocumentsWizardService.CancelDocumentRejectation");
            try
            {
                var doc = Stored(d);
                if (acceptation ? !d.IsAccepted : !d.IsRejected)
                    throw new InvalidOperationException(acceptation ? "Dokument nie jest zaakceptowany." : "Dokument nie jest odrzucony.");
                if (!Session.AskYesNo(string.Format(acceptation ? "Czy anulować akceptację dokumentu {0}?" : "Czy anulować odrzucenie dokumentu {0}?", d.Name)))
                    return result;
                if (acceptation) d.IsAccepted = false;
                else
                {
                    d.IsRejected = false;
                    doc.Set(DocumentsHierarchy.Dimensions.RejectReason.Guid, null);
                }
                d.InternalStateId = new CIdentifier(Statuses.Registered.Guid);
                if (result.Check(FDocuments.SaveDocument(d)).Error)
                    return result;
                var op = acceptation ? OperationTypes.DocumentAcceptationCancelSuccess.Id : OperationTypes.DocumentRejectationCancelSuccess.Id;
                Repository.Log(d.Id, acceptation ? OperationTypes.DocumentAcceptationCancelSuccess.Description : OperationTypes.DocumentRejectationCancelSuccess.Description, op);
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        // ---- signatures ----

        /// <summary>Checks the signature of each document's signed XML and records the outcome in its external state and history.</summary>
        public static IResult VerifyPurchaseDocumentsSignature(List<IPurchaseDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.VerifyPurchaseDocumentsSignature");
            try
            {
                foreach (var d in documents ?? new List<IPurchaseDocument>())
                {
                    var doc = Stored(d);
                    var signedAttachment = DocumentSigning.SignedAttachment(doc);
                    X509Certificate2 signer = null;
                    string reason = "Dokument nie jest podpisany.";
                    bool valid = signedAttachment != null && DocumentSigning.VerifyXml(signedAttachment.Content, out signer, out reason);
                    doc.Set(DocumentsHierarchy.Dimensions.IsVerified.Guid, valid);
                    doc.Set(DocumentsHierarchy.Dimensions.ExternalState.Guid, valid ? Statuses.Verified.Guid : Statuses.NotVerified.Guid);
                    if (result.Check(FDocuments.SaveDocument(d)).Error)
                        return result;
                    var text = valid
                        ? string.Format("Podpis dokumentu jest prawidłowy. Podpisał: {0}", signer.Subject)
                        : "Weryfikacja podpisu negatywna: " + reason;
                    Repository.Log(d.Id, text, valid ? OperationTypes.DocSignVerificationPositive.Id : OperationTypes.DocSignVerificationNegative.Id);
                    Session.Show(string.Format("{0}: {1}", d.Name, text));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Signs the documents' data XML (company stamp or the current person's certificate).</summary>
        public static IResult SignSaleDocuments(List<ISaleDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.SignSaleDocuments");
            try
            {
                if (documents == null || documents.Count == 0)
                    return result;
                X509Certificate2 certificate;
                if (result.Check(DocumentSigning.ChooseSigningCertificate(out certificate)).Error)
                    return result;
                foreach (var d in documents)
                {
                    if (result.Check(SignOne(d, certificate)).Error)
                        return result;
                }
                Session.Show(string.Format("Podpisano dokumentów: {0} (certyfikat: {1}).", documents.Count, certificate.Subject));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        internal static IResult SignOne(ISignableDocument d, X509Certificate2 certificate)
        {
            var result = new CResult("DocumentsWizardService.SignDocument");
            var doc = Stored(d);
            Repository.Log(d.Id, OperationTypes.EffortToSignDocument.Description, OperationTypes.EffortToSignDocument.Id);
            try
            {
                DocumentSigning.SignDocument(doc, certificate);
                d.IsSigned = true;
                doc.Set(DocumentsHierarchy.Dimensions.SignedBy.Guid, CommonDataService.CurrentUser.Name);
                if (result.Check(FDocuments.SaveDocument(d)).Error)
                    return result;
                Repository.Log(d.Id, OperationTypes.DocumentSigningSuccess.Description + ": " + certificate.Subject, OperationTypes.DocumentSigningSuccess.Id);
            }
            catch (Exception e)
            {
                Repository.Log(d.Id, OperationTypes.DocumentSigningFail.Description + ": " + e.Message, OperationTypes.DocumentSigningFail.Id);
                result.Add(e);
            }
            return result;
        }

        // ---- sending ----

        /// <summary>
        /// Sends the documents through the B2B exchange: records the sending, marks the document sent
        /// and writes the history. A sale document that is not signed is signed first when
        /// EDF_SendActsAsSignAndSend is set, and refused unless EDF_Allow_Sending_NotSigned is set; a
        /// document already sent is refused when EDF_Block_MultipleSend is set, else sent again after
        /// the user agrees.
        /// </summary>
        public static IResult SendDocuments(List<IDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.SendDocuments");
            try
            {
                if (documents == null || documents.Count == 0)
                    return result;
                if (!FortePoohService.CheckConnection(true, false))
                    throw new InvalidOperationException("Nie można wysłać dokumentów: brak połączenia z Między firmami.");
                bool signAndSend = Bool(ParametersFuncionality.EDF_SendActsAsSignAndSend);
                bool allowNotSigned = Bool(ParametersFuncionality.EDF_Allow_Sending_NotSigned);
                bool blockMultiple = Bool(ParametersFuncionality.EDF_Block_MultipleSend);
                X509Certificate2 certificate = null;
                int sent = 0;

                foreach (var d in documents)
                {
                    var doc = Stored(d);
                    var sendable = d as ISendableDocument;
                    if (sendable != null && sendable.IsSent)
                    {
                        if (blockMultiple)
                        {
                            Session.Show(string.Format("Dokument {0} został już wysłany; ponowna wysyłka jest zablokowana.", d.Name));
                            continue;
                        }
                        if (!Session.AskYesNo(string.Format("Dokument {0} został już wysłany. Czy wysłać go ponownie?", d.Name)))
                            continue;
                    }
                    if (d is ISaleDocument sale && !sale.IsSigned)
                    {
                        if (signAndSend)
                        {
                            if (certificate == null && result.Check(DocumentSigning.ChooseSigningCertificate(out certificate)).Error)
                                return result;
                            if (result.Check(SignOne(sale, certificate)).Error)
                                return result;
                        }
                        else if (!allowNotSigned)
                        {
                            Session.Show(string.Format("Dokument {0} nie jest podpisany i nie zostanie wysłany.", d.Name));
                            continue;
                        }
                    }

                    var recipient = doc.Get<string>(DocumentsHierarchy.Dimensions.NIP.Guid);
                    if (string.IsNullOrWhiteSpace(recipient))
                        recipient = Session.Ask(string.Format("Podaj NIP odbiorcy dokumentu {0} w Między firmami:", d.Name)).Trim();
                    if (string.IsNullOrEmpty(recipient))
                    {
                        Session.Show(string.Format("Nie podano odbiorcy; dokument {0} nie zostanie wysłany.", d.Name));
                        continue;
                    }

                    Repository.Log(d.Id, OperationTypes.EffortToSendDocument.Description, OperationTypes.EffortToSendDocument.Id);
                    PoohSendingInfo sending;
                    if (result.Check(FortePoohService.Send(d, recipient, out sending)).Error)
                    {
                        Repository.Log(d.Id, OperationTypes.DocumentSendingFail.Description, OperationTypes.DocumentSendingFail.Id);
                        return result;
                    }
                    MarkSent(d, doc, sending.SentDate);
                    if (result.Check(FDocuments.SaveDocument(d)).Error)
                        return result;
                    Repository.Log(d.Id, OperationTypes.DocumentSendingSuccess.Description + " do " + recipient + " (Między firmami)", OperationTypes.DocumentSendingSuccess.Id);
                    sent++;
                }
                Session.Show(string.Format("Wysłano dokumentów: {0}.", sent));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Sends the documents to the contractor's e-mail address (the document's, else asked), recording the sending.</summary>
        public static IResult SendDocumentToContractor(List<IDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.SendDocumentToContractor");
            try
            {
                foreach (var d in documents ?? new List<IDocument>())
                {
                    var doc = Stored(d);
                    var email = doc.Get<string>(DocumentsHierarchy.Dimensions.RecipientEmail.Guid);
                    var answer = Session.Ask(string.Format("Adres e-mail kontrahenta dla dokumentu {0}{1}:", d.Name,
                        string.IsNullOrEmpty(email) ? " (pusty = pomiń)" : " [Enter = " + email + "]")).Trim();
                    if (!string.IsNullOrEmpty(answer)) email = answer;
                    if (string.IsNullOrEmpty(email) || !email.Contains("@"))
                    {
                        Session.Show(string.Format("Nie podano poprawnego adresu; dokument {0} nie zostanie wysłany.", d.Name));
                        continue;
                    }
                    Repository.Log(d.Id, OperationTypes.EffortToSendDocument.Description, OperationTypes.EffortToSendDocument.Id);
                    doc.Set(DocumentsHierarchy.Dimensions.RecipientEmail.Guid, email);
                    MarkSent(d, doc, DateTime.Now);
                    if (result.Check(FDocuments.SaveDocument(d)).Error)
                        return result;
                    Repository.Log(d.Id, OperationTypes.NotificationSent.Description + ": " + email, OperationTypes.NotificationSent.Id);
                    Session.Show(string.Format("Wysłano dokument {0} na adres {1}.", d.Name, email));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        static void MarkSent(IDocument d, RepositoryDocument doc, DateTime date)
        {
            if (d is ISendableDocument sendable)
            {
                sendable.IsSent = true;
                sendable.SentDate = date;
            }
            else
            {
                doc.Set(DocumentsHierarchy.Dimensions.IsSent.Guid, true);
                doc.Set(DocumentsHierarchy.Dimensions.SentDate.Guid, date);
            }
            doc.Set(DocumentsHierarchy.Dimensions.LastSentDate.Guid, date);
            doc.Set(DocumentsHierarchy.Dimensions.SentBy.Guid, CommonDataService.CurrentUser.Name);
        }

        static bool Bool(string parameter)
        {
            bool v;
            return !ParametersService.GetBoolParameterValue(parameter, out v).Error && v;
        }

        // ---- delete ----

        public static IResult DeleteDocuments(List<IDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.DeleteDocuments");
            try
            {
                if (documents == null || documents.Count == 0)
                    return result;
                if (!Confirm("Czy usunąć dokumenty?", documents))
                    return result;
                if (result.Check(FDocuments.DeleteDocuments(documents)).Error)
                    return result;
                Session.Show(string.Format("Usunięto dokumentów: {0}.", documents.Count));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        // ---- import and unknown documents ----

        /// <summary>A new document of the type with the content as its data, and the dimension values the content names.</summary>
        static RepositoryDocument FromContent(Guid type, byte[] content, string name)
        {
            var doc = DocumentKinds.Create(type);
            doc.Name = name;
            doc.Attachments.Add(new Attachment { Name = name, ContentTypeId = DocumentSigning.DataContentType, Content = content });
            if (type != Types.Others.UnknownDocuments.Guid)
                using (var ms = new MemoryStream(content))
                    DocumentKinds.ReadDimensions(doc, XDocument.Load(ms).Root);
            return doc;
        }

        /// <summary>
        /// Imports a file (its path asked) as a document of the kind the host recognises from its content,
        /// else as an unknown document; a received kind is accepted at once when RDF_ImportedDocumentsAutoAccept is set.
        /// </summary>
        public static IResult ImportDocuments()
        {
            var result = new CResult("DocumentsWizardService.ImportDocuments");
            try
            {
                var path = Session.Ask("Podaj ścieżkę pliku do zaimportowania (pusta = anuluj):").Trim().Trim('"');
                if (string.IsNullOrEmpty(path))
                    return result;
                if (!File.Exists(path))
                    throw new FileNotFoundException("Nie znaleziono pliku " + path + ".", path);
                var content = File.ReadAllBytes(path);
                var doc = FromContent(DocumentKinds.Recognize(content) ?? Types.Others.UnknownDocuments.Guid, content, Path.GetFileName(path));
                if (doc is AcceptableDocument)
                    doc.Set(DocumentsHierarchy.Dimensions.IsFromOutside.Guid, true);
                Repository.Add(doc);
                Repository.Log(doc.Id, "Zaimportowano dokument z pliku " + path, OperationTypes.CreateDocument.Id);

                if (doc is IAcceptableDocument a && Bool(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept))
                {
                    a.IsAccepted = true;
                    a.InternalStateId = new CIdentifier(Statuses.Accepted.Guid);
                    Repository.Log(doc.Id, OperationTypes.DocumentAcceptationSuccess.Description + " (automatycznie po imporcie)", OperationTypes.DocumentAcceptationSuccess.Id);
                }
                Session.Show(string.Format("Zaimportowano dokument {0} jako nr {1} ({2}).", doc.Name, doc.Id.Id, Repository.DocumentTypes[doc.DocumentTypeId].Name));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Makes each unknown document whose kind the host recognises from its content into a document of
        /// that kind (content, attachments and history carried over); the unknown one is removed. One not
        /// recognised stays.
        /// </summary>
        public static IResult CreateDocumentsFromUnknown(List<IDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.CreateDocumentsFromUnknown");
            try
            {
                foreach (var d in documents ?? new List<IDocument>())
                {
                    var unknown = Stored(d);
                    var content = DocumentSigning.DataAttachment(unknown)?.Content;
                    var kind = DocumentKinds.Recognize(content);
                    if (kind == null)
                    {
                        Session.Show(string.Format("Nie rozpoznano rodzaju dokumentu {0}; pozostaje wśród nierozpoznanych.", d.Name));
                        continue;
                    }
                    var doc = FromContent(kind.Value, content, unknown.Name);
                    doc.Attachments.Clear();
                    doc.Attachments.AddRange(unknown.Attachments);
                    doc.History.AddRange(unknown.History);
                    if (doc is AcceptableDocument)
                        doc.Set(DocumentsHierarchy.Dimensions.IsFromOutside.Guid, true);
                    Repository.Add(doc);
                    Repository.Log(doc.Id, "Utworzono dokument z dokumentu nieznanego nr " + unknown.Id.Id, OperationTypes.DocumentCreatedFromUnknown.Id);
                    Repository.Remove(unknown.Id);
                    Session.Show(string.Format("Utworzono dokument nr {0} ({1}) z dokumentu nieznanego nr {2}.", doc.Id.Id, Repository.DocumentTypes[doc.DocumentTypeId].Name, unknown.Id.Id));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Rejects the unknown documents at the B2B exchange (those received through it) and deletes them.</summary>
        public static IResult RejectAndDeleteUnknownDocuments(List<IUnknownDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.RejectAndDeleteUnknownDocuments");
            try
            {
                if (documents == null || documents.Count == 0)
                    return result;
                if (!Confirm("Czy odrzucić i usunąć dokumenty nieznane?", documents.Cast<IDocument>().ToList()))
                    return result;
                var reason = Session.Ask("Podaj powód odrzucenia:");
                foreach (var d in documents)
                {
                    Stored(d);
                    if (d.PoohDocumentUUID != null && result.Check(FortePoohService.RejectReceived(d.PoohDocumentUUID.Value, reason)).Error)
                        return result;
                    Repository.Remove(d.Id);
                }
                Session.Show(string.Format("Odrzucono i usunięto dokumentów: {0}.", documents.Count));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}

namespace PrilaDex.DocumentsSystem.UI.Wizards
{
    using Directions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AgreementDirection.Elements;
    using Sources = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AgreementSources.Elements;

    /// <summary>The wizards of the agreements on sending electronic invoices.</summary>
    public static partial class AgreementWizardService
    {
        static readonly (Guid Guid, string Name)[] directions =
        {
            (Directions.Both.Guid, Directions.Both.Name),
            (Directions.My.Guid, Directions.My.Name),
            (Directions.Theirs.Guid, Directions.Theirs.Name),
        };

        static DateTime? AskDate(string question, DateTime? empty)
        {
            var text = Session.Ask(question).Trim();
            if (text.Length == 0)
                return empty;
            DateTime date;
            if (!DateTime.TryParseExact(text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                throw new FormatException("Niepoprawna data: " + text + " (oczekiwano rrrr-mm-dd).");
            return date;
        }

        /// <summary>
        /// Makes a new agreement: asks the recipient's e-mail, the validity dates and the direction; the
        /// agreement belongs to the contractor of the scope (none when scopeId is empty), its source is
        /// "Created" and its data is an XML of those values, which can be signed and sent.
        /// </summary>
        public static IResult AddNewAgreementWizard(Guid scopeId)
        {
            var result = new CResult("AgreementWizardService.AddNewAgreementWizard");
            try
            {
                var email = Session.Ask("Adres e-mail odbiorcy faktur (pusty = anuluj):").Trim();
                if (string.IsNullOrEmpty(email))
                    return result;
                var at = email.IndexOf('@');
                if (at <= 0 || at == email.Length - 1 || email.Contains(" "))
                    throw new FormatException("Niepoprawny adres e-mail: " + email);
                var from = AskDate("Umowa ważna od (rrrr-mm-dd, pusta = dziś):", DateTime.Today).Value;
                var to = AskDate("Umowa ważna do (rrrr-mm-dd, pusta = bezterminowo):", null);
                if (to < from)
                    throw new ArgumentException(string.Format("Data końca ważności ({0:yyyy-MM-dd}) jest wcześniejsza niż data początku ({1:yyyy-MM-dd}).", to, from));
                var question = "Kierunek umowy:";
                for (int i = 0; i < directions.Length; i++)
                    question += string.Format("\r\n  {0}. {1}", i + 1, directions[i].Name);
                int n;
                if (!int.TryParse(Session.Ask(question).Trim(), out n) || n < 1 || n > directions.Length)
                    throw new OperationCanceledException("Nie wybrano kierunku umowy. Umowa nie została dodana.");
                var direction = directions[n - 1];

                var agreement = new SendingInvoicesAgreement
                {
                    Name = DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SendingInvoicesAgreement.Name + " (" + email + ")",
                    ContractorId = scopeId == Guid.Empty ? (Guid?)null : scopeId,
                    RecipientEmail = email,
                    ValidFromDate = from,
                    ValidToDate = to,
                    IsActive = true,
                    IsConfirmed = false,
                    IsSigned = false,
                    IsSent = false
                };
                agreement.Set(DocumentsHierarchy.Dimensions.AgreementsDirection.Guid, direction.Guid);
                agreement.Set(DocumentsHierarchy.Dimensions.AgreementsSources.Guid, Sources.Created.Guid);
                var xml = new XDocument(new XElement("UmowaEFaktury",
                    new XElement("Kontrahent", agreement.ContractorId),
                    new XElement("EmailOdbiorcy", email),
                    new XElement("WaznaOd", from.ToString("yyyy-MM-dd")),
                    new XElement("WaznaDo", to?.ToString("yyyy-MM-dd")),
                    new XElement("Kierunek", direction.Name)));
                agreement.Attachments.Add(new Attachment { Name = "umowa.xml", ContentTypeId = DocumentSigning.DataContentType, Content = Encoding.UTF8.GetBytes(xml.ToString()) });
                if (result.Check(FDocuments.SaveDocument(agreement)).Error)
                    return result;
                Repository.Log(agreement.Id, OperationTypes.AgreementAdded.Description, OperationTypes.AgreementAdded.Id);
                Session.Show(string.Format("Dodano umowę nr {0}.", agreement.Id.Id));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Confirms the agreements not confirmed yet (an earlier objection is withdrawn by it).</summary>
        public static IResult ConfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            var result = new CResult("AgreementWizardService.ConfirmWizard");
            try
            {
                var open = agreements.Where(a => !a.IsConfirmed).ToList();
                foreach (var a in agreements.Where(a => a.IsConfirmed))
                    Session.Show(string.Format("{0}: umowa jest już potwierdzona.", a.Name));
                if (open.Count == 0 || !Session.AskYesNo(string.Format("Czy potwierdzić umowy ({0})?", open.Count)))
                    return result;
                foreach (var a in open)
                {
                    Repository.Log(a.Id, OperationTypes.EffortToConfirmAgreement.Description, OperationTypes.EffortToConfirmAgreement.Id);
                    a.IsConfirmed = true;
                    a.IsObjection = false;
                    if (result.Check(FDocuments.SaveDocument(a)).Error)
                        return result;
                    Repository.Log(a.Id, OperationTypes.AgreementConfirmationSuccess.Description, OperationTypes.AgreementConfirmationSuccess.Id);
                }
                Session.Show(string.Format("Potwierdzono umów: {0}.", open.Count));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Resigns from the agreements in one of two ways the user chooses: withdraw the confirmation (of
        /// the confirmed ones) or decline (the contractor's objection, which also ends the confirmation).
        /// </summary>
        public static IResult UnconfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            var result = new CResult("AgreementWizardService.UnconfirmWizard");
            try
            {
                if (agreements.Count == 0)
                    return result;
                var answer = Session.Ask(string.Format("Rezygnacja z umów ({0}):\r\n  1. Wycofaj potwierdzenie\r\n  2. Odmów (sprzeciw)\r\n(inna odpowiedź = anuluj)", agreements.Count)).Trim();
                if (answer != "1" && answer != "2")
                    return result;
                bool decline = answer == "2";
                int done = 0;
                foreach (var a in agreements)
                {
                    if (decline ? a.IsObjection : !a.IsConfirmed)
                    {
                        Session.Show(string.Format(decline ? "{0}: umowa została już odrzucona." : "{0}: umowa nie jest potwierdzona.", a.Name));
                        continue;
                    }
                    Repository.Log(a.Id, OperationTypes.EffortToUnconfirmAgreement.Description, OperationTypes.EffortToUnconfirmAgreement.Id);
                    a.IsConfirmed = false;
                    if (decline)
                        a.IsObjection = true;
                    if (result.Check(FDocuments.SaveDocument(a)).Error)
                        return result;
                    Repository.Log(a.Id, OperationTypes.AgreementUnconfirmationSuccess.Description + (decline ? ": odmowa (sprzeciw)" : ": wycofano potwierdzenie"), OperationTypes.AgreementUnconfirmationSuccess.Id);
                    done++;
                }
                Session.Show(string.Format(decline ? "Odrzucono umów: {0}." : "Wycofano potwierdzenie umów: {0}.", done));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Signs the agreements' data XML, as the sale documents are signed (company stamp or the current person's certificate).</summary>
        public static IResult SignWizard(List<ISendingInvoicesAgreement> agreements)
        {
            var result = new CResult("AgreementWizardService.SignWizard");
            try
            {
                if (agreements.Count == 0)
                    return result;
                X509Certificate2 certificate;
                if (result.Check(DocumentSigning.ChooseSigningCertificate(out certificate)).Error)
                    return result;
                foreach (var a in agreements)
                    if (result.Check(DocumentsWizardService.SignOne(a, certificate)).Error)
                        return result;
                Session.Show(string.Format("Podpisano umów: {0} (certyfikat: {1}).", agreements.Count, certificate.Subject));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult DeleteWizard(List<ISendingInvoicesAgreement> agreements)
        {
            var result = new CResult("AgreementWizardService.DeleteWizard");
            try
            {
                if (agreements.Count == 0)
                    return result;
                if (!Session.AskYesNo(string.Format("Czy usunąć umowy ({0}: {1})?", agreements.Count, string.Join(", ", agreements.Select(a => a.Name)))))
                    return result;
                if (result.Check(FDocuments.DeleteDocuments(agreements.Cast<IDocument>())).Error)
                    return result;
                Session.Show(string.Format("Usunięto umów: {0}.", agreements.Count));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Switches each agreement between active and inactive, after the user agrees.</summary>
        public static IResult InvertActivityWizard(List<ISendingInvoicesAgreement> agreements)
        {
            var result = new CResult("AgreementWizardService.InvertActivityWizard");
            try
            {
                foreach (var a in agreements)
                {
                    var activate = !a.IsActive;
                    if (!Session.AskYesNo(string.Format(activate ? "Czy aktywować umowę {0}?" : "Czy dezaktywować umowę {0}?", a.Name)))
                        continue;
                    Repository.Log(a.Id, activate ? OperationTypes.EffortToActivateAgreement.Description : OperationTypes.EffortToDesactivateAgreement.Description,
                        activate ? OperationTypes.EffortToActivateAgreement.Id : OperationTypes.EffortToDesactivateAgreement.Id);
                    a.IsActive = activate;
                    if (result.Check(FDocuments.SaveDocument(a)).Error)
                        return result;
                    Repository.Log(a.Id, activate ? OperationTypes.AgreementActivationSucces.Description : OperationTypes.AgreementDesactivationSucces.Description,
                        activate ? OperationTypes.AgreementActivationSucces.Id : OperationTypes.AgreementDesactivationSucces.Id);
                    Session.Show(string.Format(activate ? "Aktywowano umowę {0}." : "Dezaktywowano umowę {0}.", a.Name));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}
