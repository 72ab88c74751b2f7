// Stand-in for the host's background executors that work with the e-declarations cloud service for
// tax declarations (the cloud replacement itself is SendElectronicDeclarations, in process). The
// host's task registry runs a registered task at once; each job writes the cloud's answer into the
// declaration (its id there, state, and when the cloud confirmed it, the reference number and UPO)
// and saves it.
using System;
using System.IO;
using System.Text;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Upload;
using Attachment = PrilaDex.Documents.Attachment;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>The host's background task that sends a tax declaration to the e-declarations cloud.</summary>
    public static partial class EDeclarationsSendForTaxDeclarationsExecutor
    {
        /// <summary>Registers the task; the stand-in's host runs it at once.</summary>
        public static void RegisterTask(TaxDeclaration declaration, SendElectronicDeclarations service)
        {
            var res = DoJob(declaration, service);
            Session.Show(string.Format("Zadanie w tle: wysyłanie deklaracji {0} do 'eDeklaracje w Chmurze' - {1}", declaration.Number, res.Error ? "błąd: " + res : declaration.EDeclarationState));
        }

        public static IResult DoJob(TaxDeclaration declaration, SendElectronicDeclarations service)
        {
            var res = new CResult("EDeclarationsSendForTaxDeclarationsExecutor.DoJob");
            try
            {
                var content = declaration.OriginalContent;
                if (content == null)
                    throw new Exception(string.Format("Deklaracja {0} nie zawiera treści.", declaration.Number));
                var ms = new MemoryStream();
                content.Content.CopyTo(ms);

                declaration.EDeclarationGuid = service.Send(declaration.FormCode, ms.ToArray());
                declaration.EDeclarationSentDate = DateTime.Now;
                declaration.GateType = GateType.EDeclarations;
                res.Check(EDeclarationsGetStatusesForTaxDeclarationsExecutor.Apply(declaration, service.GetStatus(declaration.EDeclarationGuid.Value)));
                if (res.Check(FDocuments.SaveDocument(declaration)).Error)
                    return res;
                res.Check(FDocumentsHistory.LogOnDocumentOperation(declaration.Id, "Wysłano do 'eDeklaracje w Chmurze'", DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id));
            }
            catch (Exception ex)
            {
                res.Add(ex);
                declaration.Description = ex.Message;
                FDocuments.SaveDocument(declaration);
            }
            return res;
        }
    }

    /// <summary>The host's background task that fetches a tax declaration's status from the e-declarations cloud.</summary>
    public static partial class EDeclarationsGetStatusesForTaxDeclarationsExecutor
    {
        /// <summary>Registers the task; the stand-in's host runs it at once.</summary>
        public static void RegisterTask(TaxDeclaration declaration, SendElectronicDeclarations service)
        {
            var res = DoJob(declaration, service);
            Session.Show(string.Format("Zadanie w tle: status deklaracji {0} z 'eDeklaracje w Chmurze' - {1}", declaration.Number, res.Error ? "błąd: " + res : declaration.EDeclarationState));
        }

        public static IResult DoJob(TaxDeclaration declaration, SendElectronicDeclarations service)
        {
            var res = new CResult("EDeclarationsGetStatusesForTaxDeclarationsExecutor.DoJob");
            try
            {
                if (!declaration.EDeclarationGuid.HasValue)
                    throw new Exception(string.Format("Deklaracja {0} nie została wysłana do 'eDeklaracje w Chmurze'.", declaration.Number));
                if (res.Check(Apply(declaration, service.GetStatus(declaration.EDeclarationGuid.Value))).Error)
                    return res;
                res.Check(FDocuments.SaveDocument(declaration));
            }
            catch (Exception ex)
            {
                res.Add(ex);
                declaration.Description = ex.Message;
                FDocuments.SaveDocument(declaration);
            }
            return res;
        }

        /// <summary>Writes the cloud's status into the declaration: rejected with the reason, or confirmed with the reference number and UPO.</summary>
        internal static IResult Apply(TaxDeclaration declaration, ElectronicDeclarationStatus status)
        {
            var res = new CResult("EDeclarationsGetStatusesForTaxDeclarationsExecutor.Apply");
            declaration.EDeclarationModified = declaration.EDeclarationState != status.State;
            declaration.EDeclarationState = status.State;
            if (status.Rejected)
            {
                declaration.IsRejected = true;
                declaration.RejectReason = status.Details;
                declaration.ConfirmationDate = DateTime.Now;
                declaration.Description = status.Details;
            }
            else if (status.Upo != null)
            {
                declaration.ReferenceNumber = status.ReferenceNumber;
                declaration.Upo = new Attachment(AttachmentType.Signed_Content, "Urzędowe Potwierdzenie Odbioru", new XmlAttachmentContentFormat(), null, new MemoryStream(Encoding.UTF8.GetBytes(status.Upo)), "");
                declaration.IsSent = true;
                declaration.IsConfirmed = true;
                declaration.IsRejected = false;
                declaration.SentDate = declaration.EDeclarationSentDate;
                declaration.ConfirmationDate = DateTime.Now;
                declaration.Description = "Deklaracja potwierdzona przez 'eDeklaracje w Chmurze'.";
            }
            else
            {
                declaration.Description = status.Details ?? status.State;
                if (status.State == "Nieznana")
                    res.Add(new Exception(declaration.Description));
            }
            return res;
        }
    }
}
