// Stand-in for the host's document repository: the documents, their dimension values, attachments
// and history live in memory for the life of the session. The host's real repository is a
// database; this one serves the same reads and writes to the plug-in and to the example host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using PrilaDex.Documents;

namespace Lorvomex.Host
{
    /// <summary>One entry of a document's history.</summary>
    public class HistoryEntry
    {
        public DateTime Date { get; set; } = DateTime.Now;
        public string Description { get; set; }
        public Guid OperationTypeId { get; set; }
        public string User { get; set; }
    }

    /// <summary>One attachment of a document: its name, content type and bytes.</summary>
    public class Attachment
    {
        public string Name { get; set; }
        public Guid ContentTypeId { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>A stored document: its type, dimension values (by dimension Guid), attachments and history.</summary>
    public partial class RepositoryDocument : IDocument
    {
        public RepositoryDocument() { }

        public IIdentifier Id { get; internal set; }
        public Guid DocumentTypeId { get; set; }
        public string Name { get; set; }
        public Dictionary<Guid, object> DimensionValues { get; } = new Dictionary<Guid, object>();
        public List<Attachment> Attachments { get; } = new List<Attachment>();
        public List<HistoryEntry> History { get; } = new List<HistoryEntry>();

        public T Get<T>(Guid dimension)
        {
            return DimensionValues.TryGetValue(dimension, out var v) && v is T t ? t : default(T);
        }

        public void Set(Guid dimension, object value)
        {
            if (value == null) DimensionValues.Remove(dimension);
            else DimensionValues[dimension] = value;
        }

        /// <summary>The main content of the document: its first attachment.</summary>
        public byte[] Content => Attachments.FirstOrDefault()?.Content;
    }

    /// <summary>The in-memory store of the session.</summary>
    public static partial class Repository
    {
        static int lastId;
        public static readonly Dictionary<Guid, RepositoryDocument> Documents = new Dictionary<Guid, RepositoryDocument>();

        /// <summary>Clears the whole store (a new session).</summary>
        public static void Reset()
        {
            Documents.Clear();
            lastId = 0;
            ResetParts();
        }

        /// <summary>A new session: no definitions, parameters, settings set in code, registered data-layer commands, nor what the servers received.</summary>
        static void ResetParts()
        {
            ResetDefinitions();
            PrilaDex.DocumentsSystem.Services.ParametersService.Reset();
            PrilaDex.DocumentsSystem.Services.PoohDocumentsService.Reset();
            PrilaDex.ElectronicTaxDeclarations.Service.TaxGateway.Reset();
            PrilaDex.JPK.ApplicationLayer.Upload.JpkGateway.Reset();
            PrilaDex.JPK.ApplicationLayer.Upload.SendElectronicDeclarations.Reset();
            Session.ClearSettings();
            Lorvomex.Common.DAL.DALFRegistration.Reset();
        }

        public static T Add<T>(T doc) where T : RepositoryDocument
        {
            if (doc.Id == null) doc.Id = new CIdentifier(Guid.NewGuid(), ++lastId);
            Documents[doc.Id.GuidId] = doc;
            return doc;
        }

        public static RepositoryDocument Find(IIdentifier id)
        {
            if (id == null) return null;
            if (Documents.TryGetValue(id.GuidId, out var d)) return d;
            return id.Id != 0 ? Documents.Values.FirstOrDefault(x => x.Id.Id == id.Id) : null;
        }

        public static RepositoryDocument Find(int number) => Documents.Values.FirstOrDefault(x => x.Id.Id == number);

        public static bool Remove(IIdentifier id)
        {
            var d = Find(id);
            return d != null && Documents.Remove(d.Id.GuidId);
        }

        public static void Log(IIdentifier id, string description, Guid operationType)
        {
            Find(id)?.History.Add(new HistoryEntry { Description = description, OperationTypeId = operationType, User = Session.UserName });
        }
    }
}
