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

        /// <summary>Checks the signature of each document's signed XML and records the outcome in its state and history.</summary>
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
                    d.InternalStateId = new CIdentifier(valid ? Statuses.Verified.Guid : Statuses.NotVerified.Guid);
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

        static readonly (string Name, Guid Type)[] importKinds =
        {
            ("dokument zakupu", Types.Foreign.PurchaseDocuments.Guid),
            ("zamówienie obce", Types.Foreign.ForeignOrders.Guid),
            ("dokument sprzedaży", Types.Own.SaleDocuments.Guid),
            ("zamówienie własne", Types.Own.OwnOrders.Guid),
            ("dokument nieznany", Types.Others.UnknownDocuments.Guid),
        };

        static Guid? AskKind(string question, bool withUnknown)
        {
            var kinds = importKinds.Where(k => withUnknown || k.Type != Types.Others.UnknownDocuments.Guid).ToList();
            var text = question;
            for (int i = 0; i < kinds.Count; i++)
                text += string.Format("\r\n  {0}. {1}", i + 1, kinds[i].Name);
            int n;
            if (!int.TryParse(Session.Ask(text).Trim(), out n) || n < 1 || n > kinds.Count)
                return null;
            return kinds[n - 1].Type;
        }

        /// <summary>Imports a file as a document of the kind the user chooses.</summary>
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
                var kind = AskKind("Jakiego rodzaju jest importowany dokument?", true);
                if (kind == null)
                    return result;
                var doc = DocumentKinds.Create(kind.Value);
                doc.Name = Path.GetFileName(path);
                doc.Attachments.Add(new Attachment { Name = doc.Name, ContentTypeId = DocumentSigning.DataContentType, Content = File.ReadAllBytes(path) });
                if (doc is AcceptableDocument acceptable)
                    doc.Set(DocumentsHierarchy.Dimensions.IsFromOutside.Guid, true);
                Repository.Add(doc);
                Repository.Log(doc.Id, "Zaimportowano dokument z pliku " + path, OperationTypes.CreateDocument.Id);

                if (doc is IAcceptableDocument a && Bool(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept))
                {
                    a.IsAccepted = true;
                    a.InternalStateId = new CIdentifier(Statuses.Accepted.Guid);
                    Repository.Log(doc.Id, OperationTypes.DocumentAcceptationSuccess.Description + " (automatycznie po imporcie)", OperationTypes.DocumentAcceptationSuccess.Id);
                }
                Session.Show(string.Format("Zaimportowano dokument {0} jako nr {1}.", doc.Name, doc.Id));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Makes each unknown document into a document of the kind the user chooses; the unknown one is removed.</summary>
        public static IResult CreateDocumentsFromUnknown(List<IDocument> documents)
        {
            var result = new CResult("DocumentsWizardService.CreateDocumentsFromUnknown");
            try
            {
                foreach (var d in documents ?? new List<IDocument>())
                {
                    var unknown = Stored(d);
                    var kind = AskKind(string.Format("Jakim dokumentem jest {0}? (inna odpowiedź = pomiń)", d.Name), false);
                    if (kind == null)
                        continue;
                    var doc = DocumentKinds.Create(kind.Value);
                    doc.Name = unknown.Name;
                    doc.Attachments.AddRange(unknown.Attachments);
                    doc.History.AddRange(unknown.History);
                    Repository.Add(doc);
                    Repository.Log(doc.Id, "Utworzono dokument z dokumentu nieznanego nr " + unknown.Id, OperationTypes.DocumentCreatedFromUnknown.Id);
                    Repository.Remove(unknown.Id);
                    Session.Show(string.Format("Utworzono dokument nr {0} z dokumentu nieznanego nr {1}.", doc.Id, unknown.Id));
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
    /// <summary>The wizards of the agreements on sending electronic invoices.</summary>
    public static partial class AgreementWizardService
    {
        /// <summary>Registers a new agreement with a contractor (name and NIP asked); its content is an XML that can be signed.</summary>
        public static IResult AddNewAgreementWizard(Guid scopeId)
        {
            var result = new CResult("AgreementWizardService.AddNewAgreementWizard");
            try
            {
                var name = Session.Ask("Nazwa kontrahenta (pusta = anuluj):").Trim();
                if (string.IsNullOrEmpty(name))
                    return result;
                var nip = Session.Ask("NIP kontrahenta:").Trim();
                var agreement = new SendingInvoicesAgreement
                {
                    Name = "Zgoda na e-faktury: " + name,
                    SubjectName = name,
                    NIP = nip,
                    ValidFromDate = DateTime.Today,
                    IsActive = true
                };
                var xml = new XDocument(new XElement("ZgodaNaEFaktury",
                    new XElement("Kontrahent", name),
                    new XElement("NIP", nip),
                    new XElement("ObowiazujeOd", DateTime.Today.ToString("yyyy-MM-dd"))));
                agreement.Attachments.Add(new Attachment { Name = "zgoda.xml", ContentTypeId = DocumentSigning.DataContentType, Content = Encoding.UTF8.GetBytes(xml.ToString()) });
                if (scopeId != Guid.Empty)
                    agreement.Set(DocumentsHierarchy.Dimensions.Directory.Guid, scopeId);
                Repository.Add(agreement);
                Repository.Log(agreement.Id, OperationTypes.AgreementAdded.Description, OperationTypes.AgreementAdded.Id);
                Session.Show(string.Format("Dodano umowę nr {0}.", agreement.Id));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult ConfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            return SetConfirmation(agreements, true);
        }

        public static IResult UnconfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            return SetConfirmation(agreements, false);
        }

        static IResult SetConfirmation(List<ISendingInvoicesAgreement> agreements, bool confirm)
        {
            var result = new CResult(confirm ? "AgreementWizardService.ConfirmWizard" : "AgreementWizardService.UnconfirmWizard");
            try
            {
                if (agreements.Count == 0)
                    return result;
                if (!Session.AskYesNo(string.Format(confirm ? "Czy potwierdzić umowy ({0})?" : "Czy odrzucić umowy ({0})?", agreements.Count)))
                    return result;
                foreach (var a in agreements)
                {
                    a.IsConfirmed = confirm;
                    a.IsObjection = !confirm;
                    ((RepositoryDocument)a).Set(DocumentsHierarchy.Dimensions.InternalState.Guid, confirm ? Statuses.Confirmed.Guid : Statuses.Rejected.Guid);
                    if (result.Check(FDocuments.SaveDocument(a)).Error)
                        return result;
                    var op = confirm ? OperationTypes.AgreementConfirmationSuccess.Id : OperationTypes.AgreementUnconfirmationSuccess.Id;
                    Repository.Log(a.Id, confirm ? OperationTypes.AgreementConfirmationSuccess.Description : OperationTypes.AgreementUnconfirmationSuccess.Description, op);
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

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
                if (!Session.AskYesNo(string.Format("Czy usunąć umowy ({0})?", agreements.Count)))
                    return result;
                result.Check(FDocuments.DeleteDocuments(agreements.Cast<IDocument>()));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Switches the agreement between active and inactive.</summary>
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
                    a.IsActive = activate;
                    if (result.Check(FDocuments.SaveDocument(a)).Error)
                        return result;
                    Repository.Log(a.Id, activate ? OperationTypes.AgreementActivationSucces.Description : OperationTypes.AgreementDesactivationSucces.Description,
                        activate ? OperationTypes.AgreementActivationSucces.Id : OperationTypes.AgreementDesactivationSucces.Id);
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
