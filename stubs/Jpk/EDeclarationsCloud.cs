// Stand-in for a server and its client: the 'eDeklaracje w Chmurze' service, in process. It takes a
// declaration or JPK report, gives it an id derived from its content, checks that it is a well-formed
// declaration with a form code, and answers its status: confirmed with a UPO naming a reference number
// derived from the content, or rejected with the reason. Nothing reaches a remote address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Lorvomex.PL.Common.eArchive.API.Interfaces;
using Microsoft.Extensions.Logging;

namespace PrilaDex.Common.Business.HttpClientFacade
{
    /// <summary>The host's HTTP client wrapper; the in-process cloud replacement sends nothing through it.</summary>
    public partial class HttpClientFacade
    {
    }
}

namespace Lorvomex.PL.Common.eArchive.API.Interfaces
{
    /// <summary>The configuration of the cloud client.</summary>
    public partial interface IClientConfig
    {
    }
}

namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    /// <summary>The state of one declaration in the cloud service.</summary>
    public partial class ElectronicDeclarationStatus
    {
        public Guid Id { get; set; }
        public string State { get; set; }
        public bool Rejected { get; set; }
        public string Details { get; set; }
        public string ReferenceNumber { get; set; }
        public string Upo { get; set; }
    }

    /// <summary>The client of 'eDeklaracje w Chmurze' with the service itself in process.</summary>
    public partial class SendElectronicDeclarations
    {
        static readonly Dictionary<Guid, ElectronicDeclarationStatus> store = new Dictionary<Guid, ElectronicDeclarationStatus>();

        public SendElectronicDeclarations(PrilaDex.Common.Business.HttpClientFacade.HttpClientFacade httpClientFacade, IClientConfig clientConfig, ILogger logger)
        {
            HttpClient = httpClientFacade;
            ClientConfig = clientConfig;
            Logger = logger;
        }

        public PrilaDex.Common.Business.HttpClientFacade.HttpClientFacade HttpClient { get; }
        public IClientConfig ClientConfig { get; }
        public ILogger Logger { get; }

        /// <summary>Forgets every declaration (a new session).</summary>
        public static void Reset()
        {
            lock (store) store.Clear();
        }

        /// <summary>Takes a declaration; returns its id in the service.</summary>
        public Guid Send(string formCode, byte[] content)
        {
            if (content == null || content.Length == 0)
                throw new ArgumentException("Brak treści deklaracji.", nameof(content));
            Logger?.LogInformation("eDeklaracje w Chmurze: wysyłanie {0}", formCode);
            byte[] hash;
            using (var sha = SHA256.Create()) hash = sha.ComputeHash(content);
            Guid id = new Guid(hash.Take(16).ToArray());
            ElectronicDeclarationStatus status = new ElectronicDeclarationStatus { Id = id };
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                using (var ms = new MemoryStream(content)) doc.Load(ms);
                string declaredCode = doc.SelectSingleNode("//*[local-name()='KodFormularza']")?.InnerText;
                if (string.IsNullOrEmpty(declaredCode))
                    throw new XmlException("Dokument nie zawiera kodu formularza (KodFormularza).");
                if (!string.IsNullOrEmpty(formCode) && !string.Equals(declaredCode.Trim(), formCode.Trim(), StringComparison.OrdinalIgnoreCase))
                    throw new XmlException(string.Format("Kod formularza dokumentu '{0}' nie odpowiada '{1}'.", declaredCode, formCode));
                status.State = "Potwierdzona";
                status.ReferenceNumber = string.Concat(hash.Skip(16).Select(b => b.ToString("x2")));
                status.Upo = Upo(status.ReferenceNumber, declaredCode, hash);
            }
            catch (XmlException ex)
            {
                status.State = "Odrzucona";
                status.Rejected = true;
                status.Details = ex.Message;
            }
            lock (store) store[id] = status;
            return id;
        }

        /// <summary>The state of a declaration the service took; "Nieznana" for an id it does not know.</summary>
        public ElectronicDeclarationStatus GetStatus(Guid id)
        {
            Logger?.LogInformation("eDeklaracje w Chmurze: status {0}", id);
            lock (store)
                if (store.TryGetValue(id, out var s)) return s;
            return new ElectronicDeclarationStatus { Id = id, State = "Nieznana", Details = "Usługa nie zna deklaracji o identyfikatorze " + id };
        }

        static string Upo(string referenceNumber, string formCode, byte[] hash)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Potwierdzenie");
                w.WriteElementString("NazwaPodmiotuPrzyjmujacego", "Ministerstwo Finansów");
                w.WriteElementString("NumerReferencyjny", referenceNumber);
                w.WriteElementString("SkrotDokumentu", Convert.ToBase64String(hash));
                w.WriteElementString("KodFormularza", formCode);
                string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                w.WriteElementString("DataWplyniecia", now);
                w.WriteElementString("DataPrzyjecia", now);
                w.WriteEndElement();
            }
            return sb.ToString();
        }
    }
}
