// Stand-in for the host's background executors of JPK reports: a registered task runs its job at
// once (synchronously) against the JPK gateway replacement (JpkGateway) or the e-declarations cloud
// replacement, and records the outcome on the report (its dimension values and history).
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Domain;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
using Statuses = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;

namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    /// <summary>The authorization data of a JPK V7 report sent without a qualified signature.</summary>
    public partial class DaneAutoryzujace
    {
        /// <summary>The NIP or PESEL, as ItemElementName says.</summary>
        public object Item { get; set; }
        public ItemChoiceType ItemElementName { get; set; }
        public string ImiePierwsze { get; set; }
        public string Nazwisko { get; set; }
        public DateTime DataUrodzenia { get; set; }
        public decimal Kwota { get; set; }
    }

    public enum ItemChoiceType
    {
        NIP,
        PESEL
    }

    /// <summary>The sending of one report shared by the executors.</summary>
    internal static class JpkSending
    {
        /// <summary>Thrown when the metadata could not be signed or authorized.</summary>
        internal class SigningException : Exception
        {
            internal SigningException(string message, Exception inner = null) : base(message, inner) { }
        }

        internal static JpkReport AsReport(IJpkReport jpk) =>
            jpk as JpkReport ?? throw new ArgumentException("Dokument nie jest raportem JPK.", nameof(jpk));

        internal static string FileName(JpkReport report) =>
            string.IsNullOrEmpty(report.HyperLink) ? report.Name : Path.GetFileName(report.HyperLink);

        /// <summary>
        /// Sends the report to the current gate with its metadata made by authorize (which gets the
        /// plain metadata); marks it sending, then sent with its reference number, or unsent on failure.
        /// </summary>
        internal static void Send(JpkReport report, Func<string, string> authorize)
        {
            GateType gate = JpkSettings.GateType;
            report.IsSending = true;
            report.InternalStateId = new CIdentifier(Statuses.IsSending.Guid);
            FDocumentsHistory.LogOnDocumentOperation(report.Id, "Próba wysłania raportu JPK", DocumentsHierarchy.OperationTypes.EffortToSendDocument.Id);
            try
            {
                byte[] document = report.ReadReport();
                string metadata = JpkMetadata.Create(report.FormCode, FileName(report), document);
                string authorized;
                try
                {
                    authorized = authorize(metadata);
                }
                catch (Exception ex)
                {
                    throw new SigningException("Nie udało się podpisać pliku metadanych raportu JPK.\n" + ex.Message, ex);
                }
                if (string.IsNullOrEmpty(authorized))
                    throw new SigningException("Nie udało się podpisać pliku metadanych raportu JPK.");

                string referenceNumber = SendService.GetInstance().Upload(document, authorized, gate);

                report.ReferenceNumber = referenceNumber;
                report.GateType = gate;
                report.IsSent = true;
                report.IsUnsend = false;
                report.IsRejected = false;
                report.IsConfirmed = false;
                report.RejectReason = null;
                report.ErrorCode = null;
                report.ErrorDescription = null;
                report.Upo = null;
                report.SentDate = report.LastSentDate = DateTime.Now;
                report.InternalStateId = new CIdentifier(Statuses.Sent.Guid);
                FDocumentsHistory.LogOnDocumentOperation(report.Id, string.Format("Raport JPK wysłany na bramkę {0}, numer referencyjny {1}", gate, referenceNumber),
                    DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id);
            }
            catch (Exception ex)
            {
                report.IsUnsend = true;
                report.ErrorDescription = ex.Message;
                report.InternalStateId = new CIdentifier(Statuses.IsUnsend.Guid);
                FDocumentsHistory.LogOnDocumentOperation(report.Id, "Wysyłanie raportu JPK nie powiodło się: " + ex.Message, DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id);
                throw;
            }
            finally
            {
                report.IsSending = false;
            }
        }

        /// <summary>Runs a registered task now; a failure is told to the user as the host's task list would show it.</summary>
        internal static void Run(string taskName, IJpkReport jpk, Action job)
        {
            try
            {
                job();
                Session.Show(string.Format("Zadanie w tle '{0}' ({1}) zakończone.", taskName, jpk?.Name));
            }
            catch (Exception ex)
            {
                Session.Show(string.Format("Zadanie w tle '{0}' ({1}) zakończone błędem: {2}", taskName, jpk?.Name, ex.Message));
            }
        }
    }

    /// <summary>Sends a JPK V7 report with authorization data in place of a signature.</summary>
    public static partial class SendWithAuthorizationDataJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk, DaneAutoryzujace daneAutoryzujace)
        {
            JpkSending.Run("Wysyłanie raportu JPK", jpk, () => DoJob(jpk, daneAutoryzujace));
        }

        public static void DoJob(IJpkReport jpk, DaneAutoryzujace daneAutoryzujace)
        {
            JpkSending.Send(JpkSending.AsReport(jpk), metadata =>
            {
                if (daneAutoryzujace == null)
                    throw new InvalidOperationException("Nie skonfigurowano danych autoryzujących.");
                return JpkMetadata.WithAuthorizationData(metadata, daneAutoryzujace);
            });
        }
    }

    /// <summary>Sends a report with the metadata file the user signed outside (SignedMetadataHyperLink).</summary>
    public static partial class SendWithEpuapJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk)
        {
            JpkSending.Run("Wysyłanie raportu JPK", jpk, () => DoJob(jpk));
        }

        public static void DoJob(IJpkReport jpk)
        {
            JpkReport report = JpkSending.AsReport(jpk);
            JpkSending.Send(report, metadata =>
            {
                if (string.IsNullOrEmpty(report.SignedMetadataHyperLink) || !File.Exists(report.SignedMetadataHyperLink))
                    throw new FileNotFoundException(string.Format("Nie znaleziono podpisanego pliku metadanych '{0}'.", report.SignedMetadataHyperLink));
                return File.ReadAllText(report.SignedMetadataHyperLink);
            });
        }
    }

    /// <summary>Writes the metadata file of a report next to it, for the user to sign.</summary>
    public static partial class GenerateMetadataForJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk)
        {
            JpkSending.Run("Generowanie metadanych raportu JPK", jpk, () => DoJob(jpk));
        }

        public static void DoJob(IJpkReport jpk)
        {
            JpkReport report = JpkSending.AsReport(jpk);
            report.IsGeneratingMetadata = true;
            report.InternalStateId = new CIdentifier(Statuses.IsGeneratingMetadata.Guid);
            try
            {
                byte[] document = report.ReadReport();
                string metadata = JpkMetadata.Create(report.FormCode, JpkSending.FileName(report), document);
                string path = !string.IsNullOrEmpty(report.HyperLink)
                    ? Path.ChangeExtension(report.HyperLink, ".metadata.xml")
                    : Path.Combine(Path.GetTempPath(), report.Id.GuidId + ".metadata.xml");
                File.WriteAllText(path, metadata);

                // A new metadata file makes an earlier signed one useless: it is removed.
                if (!string.IsNullOrEmpty(report.SignedMetadataHyperLink) && File.Exists(report.SignedMetadataHyperLink))
                    File.Delete(report.SignedMetadataHyperLink);
                report.SignedMetadataHyperLink = null;
                report.MetadataHyperLink = path;
                report.InternalStateId = new CIdentifier(Statuses.HasMetadata.Guid);
                FDocumentsHistory.LogOnDocumentOperation(report.Id, "Wygenerowano plik metadanych " + path, DocumentsHierarchy.OperationTypes.SavedFile.Id);
            }
            catch (Exception)
            {
                report.InternalStateId = new CIdentifier(Statuses.UngeneratedMetadata.Guid);
                throw;
            }
            finally
            {
                report.IsGeneratingMetadata = false;
            }
        }
    }

    /// <summary>Sends a report to 'eDeklaracje w Chmurze'.</summary>
    public static partial class EDeclarationsSendForJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk, SendElectronicDeclarations service)
        {
            JpkSending.Run("Wysyłanie do 'eDeklaracje w Chmurze'", jpk, () => DoJob(jpk, service));
        }

        public static void DoJob(IJpkReport jpk, SendElectronicDeclarations service)
        {
            JpkReport report = JpkSending.AsReport(jpk);
            Guid id = service.Send(report.FormCode, report.ReadReport());
            report.EDeclarationGuid = id;
            report.EDeclarationSentDate = DateTime.Now;
            report.GateType = GateType.EDeclarations;
            report.IsSent = true;
            report.IsUnsend = false;
            report.SentDate = report.LastSentDate = DateTime.Now;
            report.InternalStateId = new CIdentifier(Statuses.Sent.Guid);
            FDocumentsHistory.LogOnDocumentOperation(report.Id, "Wysłano do 'eDeklaracje w Chmurze'", DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id);
            EDeclarationsGetStatusesForJpkReportExecutor.Apply(report, service.GetStatus(id));
        }
    }

    /// <summary>Gets the status of a report from 'eDeklaracje w Chmurze' and records it.</summary>
    public static partial class EDeclarationsGetStatusesForJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk, SendElectronicDeclarations service)
        {
            JpkSending.Run("Pobieranie statusów z 'eDeklaracje w Chmurze'", jpk, () => DoJob(jpk, service));
        }

        public static void DoJob(IJpkReport jpk, SendElectronicDeclarations service)
        {
            JpkReport report = JpkSending.AsReport(jpk);
            if (!report.EDeclarationGuid.HasValue)
                throw new InvalidOperationException(string.Format("Raport {0} nie został wysłany do 'eDeklaracje w Chmurze'.", report.Name));
            Apply(report, service.GetStatus(report.EDeclarationGuid.Value));
        }

        /// <summary>Writes the cloud's answer into the report: confirmed with its reference number and UPO, or rejected with the reason.</summary>
        internal static void Apply(JpkReport report, ElectronicDeclarationStatus status)
        {
            report.EDeclarationState = status.State;
            if (status.Rejected)
            {
                report.IsRejected = true;
                report.RejectReason = status.Details;
                report.ConfirmationDate = DateTime.Now;
                report.InternalStateId = new CIdentifier(Statuses.Rejected.Guid);
                FDocumentsHistory.LogOnDocumentOperation(report.Id, "Raport odrzucony przez 'eDeklaracje w Chmurze': " + status.Details, DocumentsHierarchy.OperationTypes.GetConfirmationFail.Id);
            }
            else if (status.Upo != null && !report.IsConfirmed)
            {
                report.ReferenceNumber = status.ReferenceNumber;
                report.IsConfirmed = true;
                report.ConfirmationDate = DateTime.Now;
                report.Upo = new PrilaDex.Documents.Attachment(PrilaDex.Documents.AttachmentType.XML_Content, JpkSending.FileName(report) + ".upo.xml",
                    new PrilaDex.Documents.AttachmentContentType(new CIdentifier(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Upo.Guid)),
                    new MemoryStream(System.Text.Encoding.UTF8.GetBytes(status.Upo)), null);
                report.InternalStateId = new CIdentifier(Statuses.Confirmed.Guid);
                FDocumentsHistory.LogOnDocumentOperation(report.Id, "Odebrano UPO z 'eDeklaracje w Chmurze'", DocumentsHierarchy.OperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Id);
            }
        }
    }
}

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>Sends a report with its metadata signed by a qualified certificate.</summary>
    public static partial class SendWithQualifiedSignatureJpkReportExecutor
    {
        public static void RegisterTask(IJpkReport jpk, X509Certificate2 certificate)
        {
            PrilaDex.JPK.ApplicationLayer.Upload.JpkSending.Run("Wysyłanie raportu JPK", jpk, () => DoJob(jpk, certificate));
        }

        public static void DoJob(IJpkReport jpk, X509Certificate2 certificate)
        {
            PrilaDex.JPK.ApplicationLayer.Upload.JpkSending.Send(PrilaDex.JPK.ApplicationLayer.Upload.JpkSending.AsReport(jpk), metadata => SendService.GetInstance().SignXml(certificate, metadata));
        }

        /// <summary>
        /// Sends one report at once, as the test that the certificate signs: msg is the reason when
        /// signing failed, else null; the result holds any failure.
        /// </summary>
        public static CResult DoJobSignTest(IJpkReport jpk, X509Certificate2 certificate, out string msg)
        {
            CResult result = new CResult("DoJobSignTest");
            msg = null;
            try
            {
                DoJob(jpk, certificate);
            }
            catch (PrilaDex.JPK.ApplicationLayer.Upload.JpkSending.SigningException ex)
            {
                msg = ex.Message;
                result.Add(ex);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }
}
