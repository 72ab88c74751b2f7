// Stand-in for the B2B document exchange "Między firmami" (a server) and the host's services that
// talk to it (PrilaDex.DocumentsSystem.Services): in process, it records every sending of a
// document, its state and its events (sent, received, rejected, cancelled), the documents received
// from partners, and copies the events into the documents' history when asked to synchronize. A
// document sent to the company's own NIP (setting "Company.NIP") is delivered to the company's own
// inbox: it arrives as an unknown document, and its rejection reaches the sending.
// Whether the exchange is reachable is the session setting "B2BConnection" (default on).
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using OperationTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes;
using Attachment = Lorvomex.Host.Attachment;

namespace PrilaDex.DocumentsSystem.Services
{
    public enum PoohSendingState
    {
        Sent,
        Received,
        Rejected,
        Cancelled
    }

    /// <summary>One event of a sending, as the exchange recorded it.</summary>
    public partial class PoohEvent
    {
        public DateTime Date { get; internal set; }
        public PoohSendingState State { get; internal set; }
        public string Description { get; internal set; }
        /// <summary>Whether the event has been copied into the document's history.</summary>
        public bool Synchronized { get; internal set; }
    }

    /// <summary>One sending of a document through the exchange.</summary>
    public partial class PoohSendingInfo
    {
        public Guid SendingId { get; internal set; }
        public Guid DocumentId { get; internal set; }
        public string Recipient { get; internal set; }
        public DateTime SentDate { get; internal set; }
        public PoohSendingState State { get; internal set; }
        public List<PoohEvent> Events { get; } = new List<PoohEvent>();

        internal void AddEvent(PoohSendingState state, string description)
        {
            State = state;
            Events.Add(new PoohEvent { Date = DateTime.Now, State = state, Description = description });
        }
    }

    /// <summary>A document a partner sent to the company through the exchange.</summary>
    public partial class PoohReceivedDocument
    {
        public Guid PoohDocumentUUID { get; internal set; }
        /// <summary>The sending it came by, when the sender is this company.</summary>
        public Guid? SendingId { get; internal set; }
    }

    /// <summary>The exchange's records of sendings.</summary>
    public static partial class PoohDocumentsService
    {
        internal static readonly List<PoohSendingInfo> Sendings = new List<PoohSendingInfo>();
        internal static readonly List<PoohReceivedDocument> Received = new List<PoohReceivedDocument>();

        /// <summary>The sendings of a document that were not cancelled.</summary>
        public static IResult GetDocumentPoohSendingInfos(Guid documentId, ref List<PoohSendingInfo> infos)
        {
            var result = new CResult("PoohDocumentsService.GetDocumentPoohSendingInfos");
            if (infos == null) infos = new List<PoohSendingInfo>();
            infos.AddRange(Sendings.Where(s => s.DocumentId == documentId && s.State != PoohSendingState.Cancelled));
            return result;
        }

        /// <summary>All sendings of a document, cancelled ones too.</summary>
        public static IEnumerable<PoohSendingInfo> AllSendings(Guid documentId) => Sendings.Where(s => s.DocumentId == documentId);

        /// <summary>A partner's document arrives: the host stores it as an unknown document that keeps the exchange's id.</summary>
        public static UnknownDocument ReceiveDocument(string sender, string name, byte[] content, Guid? sendingId = null)
        {
            var received = new PoohReceivedDocument { PoohDocumentUUID = Guid.NewGuid(), SendingId = sendingId };
            Received.Add(received);
            var doc = new UnknownDocument { Name = name, PoohDocumentUUID = received.PoohDocumentUUID };
            doc.Attachments.Add(new Attachment
            {
                Name = name,
                ContentTypeId = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid,
                Content = content
            });
            Repository.Add(doc);
            Repository.Log(doc.Id, "Odebrano dokument z Między firmami od " + sender, OperationTypes.DocumentReceived.Id);
            return doc;
        }

        /// <summary>Forgets every sending and received document (a new session).</summary>
        public static void Reset()
        {
            Sendings.Clear();
            Received.Clear();
        }
    }

    /// <summary>The host's client of the exchange.</summary>
    public static partial class FortePoohService
    {
        /// <summary>Whether the exchange answers (setting "B2BConnection"); the flags ask for messages, which the stand-in prints.</summary>
        public static bool CheckConnection(bool showMessage, bool askForReconnection)
        {
            bool on;
            if (!ParametersService.TryParseBool(Session.Setting("B2BConnection", "true"), out on))
                on = false;
            if (!on && showMessage)
                Session.Show("Brak połączenia z Między firmami.");
            return on;
        }

        /// <summary>Records a sending of the document to the recipient.</summary>
        public static IResult Send(IDocument document, string recipient, out PoohSendingInfo sending)
        {
            var result = new CResult("FortePoohService.Send");
            sending = null;
            if (!CheckConnection(false, false))
            {
                result.Add(new InvalidOperationException("Nie można wysłać dokumentu: brak połączenia z Między firmami."));
                return result;
            }
            sending = new PoohSendingInfo
            {
                SendingId = Guid.NewGuid(),
                DocumentId = document.Id.GuidId,
                Recipient = recipient,
                SentDate = DateTime.Now
            };
            sending.AddEvent(PoohSendingState.Sent, "Wysłano dokument do " + recipient);
            // The sender's host writes the sending into the history itself.
            sending.Events[0].Synchronized = true;
            PoohDocumentsService.Sendings.Add(sending);

            var company = new string((Session.Setting("Company.NIP") ?? "").Where(char.IsDigit).ToArray());
            if (company.Length > 0 && new string(recipient.Where(char.IsDigit).ToArray()) == company)
            {
                var doc = document as RepositoryDocument ?? Repository.Find(document.Id);
                var content = DocumentSigning.SignedAttachment(doc) ?? DocumentSigning.DataAttachment(doc);
                PoohDocumentsService.ReceiveDocument(company, document.Name, content?.Content, sending.SendingId);
                sending.AddEvent(PoohSendingState.Received, "Odbiorca odebrał dokument");
            }
            return result;
        }

        /// <summary>Cancels the document's sendings that were not received yet, and marks the document as not sent.</summary>
        public static IResult PerformPoohCancelSent(Guid documentId, string reason, bool showMessages)
        {
            var result = new CResult("FortePoohService.PerformPoohCancelSent");
            try
            {
                if (!CheckConnection(showMessages, false))
                    throw new InvalidOperationException("Nie można anulować wysyłki: brak połączenia z Między firmami.");
                var sendings = PoohDocumentsService.Sendings.Where(s => s.DocumentId == documentId && s.State == PoohSendingState.Sent).ToList();
                if (sendings.Count == 0)
                    throw new InvalidOperationException("Dokument nie ma wysyłki, którą można anulować.");
                foreach (var s in sendings)
                    s.AddEvent(PoohSendingState.Cancelled, "Anulowano wysyłkę: " + reason);

                var doc = Repository.Find(new CIdentifier(documentId));
                if (doc is ISendableDocument sendable)
                {
                    sendable.IsSent = false;
                    sendable.SentDate = null;
                }
                if (doc != null)
                    Repository.Log(doc.Id, "Anulowano wysyłkę z Między firmami: " + reason, OperationTypes.DocumentCancelled.Id);
                if (showMessages)
                    Session.Show("Anulowano wysyłkę dokumentu.");
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Copies the exchange's new events of the document's sendings into its history and updates its delivery.</summary>
        public static void SynchronizePoohDocumentHistory(IIdentifier documentId)
        {
            var doc = Repository.Find(documentId);
            if (doc == null)
                throw new DocumentRemovedException("Nie można zsynchronizować historii. Dokument został usunięty.");
            foreach (var s in PoohDocumentsService.Sendings.Where(x => x.DocumentId == doc.Id.GuidId))
            {
                foreach (var e in s.Events.Where(x => !x.Synchronized))
                {
                    doc.History.Add(new HistoryEntry { Date = e.Date, Description = "Między firmami: " + e.Description, OperationTypeId = OperationTypeOf(e.State), User = Session.UserName });
                    doc.Set(DocumentsHierarchy.Dimensions.RecentPoohEventDate.Guid, e.Date);
                    e.Synchronized = true;
                }
            }
            if (doc is ISendableDocumentWithDeliverConfirmation d)
                d.IsDelivered = PoohDocumentsService.Sendings.Any(x => x.DocumentId == doc.Id.GuidId && x.Events.Any(e => e.State == PoohSendingState.Received));
        }

        static Guid OperationTypeOf(PoohSendingState state)
        {
            switch (state)
            {
                case PoohSendingState.Received: return OperationTypes.DocumentReceivedByKontrahent.Id;
                case PoohSendingState.Rejected: return OperationTypes.DocumentRejectedByKontrahent.Id;
                case PoohSendingState.Cancelled: return OperationTypes.DocumentCancelled.Id;
                default: return OperationTypes.DocumentSentByKontrahent.Id;
            }
        }

        /// <summary>The recipient's side: the recipient receives (collects) the document of that sending.</summary>
        public static IResult RecipientReceives(Guid documentId)
        {
            return RecipientAnswers(documentId, PoohSendingState.Received, "Odbiorca odebrał dokument");
        }

        /// <summary>The recipient's side: the recipient rejects the document of that sending.</summary>
        public static IResult RecipientRejects(Guid documentId, string reason)
        {
            return RecipientAnswers(documentId, PoohSendingState.Rejected, "Odbiorca odrzucił dokument: " + reason);
        }

        static IResult RecipientAnswers(Guid documentId, PoohSendingState state, string description)
        {
            var result = new CResult("FortePoohService.RecipientAnswers");
            var sending = PoohDocumentsService.Sendings.LastOrDefault(s => s.DocumentId == documentId && s.State == PoohSendingState.Sent);
            if (sending == null)
                result.Add(new InvalidOperationException("Dokument nie ma wysyłki oczekującej na odbiorcę."));
            else
                sending.AddEvent(state, description);
            return result;
        }

        /// <summary>Tells the exchange that a document received from a partner is rejected.</summary>
        public static IResult RejectReceived(Guid poohDocumentUUID, string reason)
        {
            var result = new CResult("FortePoohService.RejectReceived");
            if (!CheckConnection(false, false))
            {
                result.Add(new InvalidOperationException("Nie można odrzucić dokumentu: brak połączenia z Między firmami."));
                return result;
            }
            var received = PoohDocumentsService.Received.FirstOrDefault(r => r.PoohDocumentUUID == poohDocumentUUID);
            if (received == null)
                result.Add(new InvalidOperationException("Między firmami nie zna dokumentu " + poohDocumentUUID + "."));
            else
                PoohDocumentsService.Sendings.FirstOrDefault(s => s.SendingId == received.SendingId)?.AddEvent(PoohSendingState.Rejected, "Odbiorca odrzucił dokument: " + reason);
            return result;
        }
    }
}
