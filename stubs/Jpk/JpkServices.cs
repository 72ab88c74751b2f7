// Stand-in for the host's JPK services: the JPK settings (the gate comes from the session settings),
// the duplicate-sequence check over the reports in the repository, and the sending service through
// which the plug-in reaches the JPK gateway (here the in-process gateway replacement JpkGateway).
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Lorvomex.Host;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Upload;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>Asks for the credentials a network address (a proxy on the way to the gateway) requires.</summary>
    public delegate NetworkCredential ShowNetAuthenticateDialog(Uri uri);

    /// <summary>Signs an XML text with a certificate outside the sending service; null when it did not sign it.</summary>
    public delegate string ExternalSignerDialog(X509Certificate2 certificate, string xml);

    /// <summary>The JPK settings of the session.</summary>
    public static partial class JpkSettings
    {
        /// <summary>The gate JPK reports go to: the setting "JpkGateType" (Production, Test or EDeclarations), Production when unset.</summary>
        public static GateType GateType
        {
            get
            {
                GateType gate;
                return Enum.TryParse(Session.Setting("JpkGateType", "Production"), true, out gate) ? gate : GateType.Production;
            }
        }
    }

    public static partial class JpkReportService
    {
        /// <summary>
        /// Whether a report of that form code, for the month of fromDate and with that sequence number,
        /// has already gone to the gate (it is sending, sent or confirmed).
        /// </summary>
        public static bool CheckExistsSequenceOnSending(DateTime fromDate, string formCode, int sequence)
        {
            return Repository.Documents.Values.OfType<JpkReport>().Any(r =>
                r.FromDate.HasValue && r.FromDate.Value.Year == fromDate.Year && r.FromDate.Value.Month == fromDate.Month
                && string.Equals(r.FormCode, formCode, StringComparison.OrdinalIgnoreCase)
                && r.Sequence == sequence
                && (r.IsSent || r.IsSending || r.IsConfirmed));
        }
    }

    /// <summary>The client of the JPK gateway.</summary>
    public partial class SendService
    {
        static readonly SendService instance = new SendService();

        public static SendService GetInstance() => instance;

        /// <summary>Raised when the way to the gateway asks for credentials (the setting "JpkGatewayProxy" names a proxy).</summary>
        public static event ShowNetAuthenticateDialog ShowNetAuthenticate;

        /// <summary>When handled, signatures are made by the handler (the service signs what it leaves unsigned).</summary>
        public static event ExternalSignerDialog ExternalSigner;

        /// <summary>The gateway's status of the document with that reference number.</summary>
        public Status Status(string referenceNumber, GateType gateType)
        {
            Connect(gateType);
            return JpkGateway.Status(referenceNumber, gateType);
        }

        /// <summary>Sends a report with its authorized (signed, or carrying authorization data) metadata; returns the reference number.</summary>
        public string Upload(byte[] document, string authorizedMetadata, GateType gateType)
        {
            Connect(gateType);
            return JpkGateway.Upload(document, authorizedMetadata, gateType);
        }

        /// <summary>
        /// Signs an XML text with the certificate: by the external signer when one is set and signs it,
        /// else with the certificate's private key.
        /// </summary>
        public string SignXml(X509Certificate2 certificate, string xml)
        {
            var external = ExternalSigner;
            string signed = external?.Invoke(certificate, xml);
            return signed ?? JpkXmlSignature.Sign(xml, certificate);
        }

        /// <summary>
        /// The way to the gate: when a proxy is set ("JpkGatewayProxy"), it wants a user name (the setting
        /// "JpkGatewayProxyUser" when given, else any), asked for through ShowNetAuthenticate, or the
        /// messenger when nobody handles it.
        /// </summary>
        static void Connect(GateType gateType)
        {
            string proxy = Session.Setting("JpkGatewayProxy");
            if (string.IsNullOrEmpty(proxy))
                return;
            var handler = ShowNetAuthenticate;
            NetworkCredential credential = null;
            if (handler != null)
                credential = handler(new Uri(proxy));
            else
                Lorvomex.Common.Defs.Messenger.AskForCredentials(new Uri(proxy), out credential);
            string expected = Session.Setting("JpkGatewayProxyUser");
            if (credential == null || string.IsNullOrEmpty(credential.UserName)
                || (!string.IsNullOrEmpty(expected) && credential.UserName != expected))
                throw new WebException(string.Format("Serwer pośredniczący {0} wymaga uwierzytelnienia (407).", proxy), WebExceptionStatus.ProtocolError);
        }
    }
}
