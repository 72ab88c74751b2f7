// Stand-in for the host's database transaction scope (Lorvomex.Common.DAL): it takes a snapshot of the
// in-memory repository (which documents exist, and their dimension values, attachments and history);
// disposing the scope without Complete() restores that snapshot, so the writes made inside are undone.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Host;

namespace Lorvomex.Common.DAL
{
    public partial class TransScope : IDisposable
    {
        class DocumentState
        {
            public RepositoryDocument Document;
            public Dictionary<Guid, object> DimensionValues;
            public List<Attachment> Attachments;
            public List<HistoryEntry> History;
        }

        readonly List<DocumentState> snapshot;
        bool completed;
        bool disposed;

        public TransScope()
        {
            snapshot = Repository.Documents.Values.Select(d => new DocumentState
            {
                Document = d,
                DimensionValues = new Dictionary<Guid, object>(d.DimensionValues),
                Attachments = d.Attachments.ToList(),
                History = d.History.ToList()
            }).ToList();
        }

        /// <summary>Keeps the writes made inside the scope.</summary>
        public void Complete()
        {
            completed = true;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (completed) return;

            Repository.Documents.Clear();
            foreach (var s in snapshot)
            {
                var d = s.Document;
                d.DimensionValues.Clear();
                foreach (var kv in s.DimensionValues) d.DimensionValues[kv.Key] = kv.Value;
                d.Attachments.Clear();
                d.Attachments.AddRange(s.Attachments);
                d.History.Clear();
                d.History.AddRange(s.History);
                Repository.Documents[d.Id.GuidId] = d;
            }
        }
    }
}
