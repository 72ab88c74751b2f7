// Stand-in for the host's document store services: saving and deleting documents, their history
// (PrilaDex.Documents), the preview of a document's data, the list conditions the host's data layer
// evaluates (Lorvomex.Common.DAL), all working on the in-memory repository of Lorvomex.Host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;

namespace PrilaDex.Documents
{
    /// <summary>A document the repository loads on demand: every repository document is one.</summary>
    public abstract partial class DocumentOnDemand
    {
    }
}

namespace Lorvomex.Host
{
    public partial class RepositoryDocument : DocumentOnDemand
    {
    }
}

namespace PrilaDex.Documents.Services
{
    /// <summary>Saving and deleting documents in the repository.</summary>
    public static partial class FDocuments
    {
        public static IResult SaveDocument(IDocument document)
        {
            var result = new CResult("FDocuments.SaveDocument");
            try
            {
                var doc = document as RepositoryDocument;
                if (doc == null)
                    throw new ArgumentException("Dokumentu nie można zapisać w repozytorium.");
                Repository.Add(doc);
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult SaveDocuments(params IDocument[] documents)
        {
            var result = new CResult("FDocuments.SaveDocuments");
            foreach (var d in documents ?? new IDocument[0])
                if (result.Check(SaveDocument(d)).Error)
                    break;
            return result;
        }

        /// <summary>Sets the description of every document of the batch and saves them.</summary>
        public static IResult BulkModifyDocumentsDescription<T>(IEnumerable<T> documents, string description) where T : IDocument
        {
            var result = new CResult("FDocuments.BulkModifyDocumentsDescription");
            try
            {
                foreach (var d in documents ?? Enumerable.Empty<T>())
                {
                    var p = d.GetType().GetProperty("Description", typeof(string));
                    if (p != null && p.CanWrite) p.SetValue(d, description);
                    else d.Name = description;
                    if (result.Check(SaveDocument(d)).Error)
                        break;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Removes the documents from the repository.</summary>
        public static IResult DeleteDocuments(IEnumerable<IDocument> documents)
        {
            var result = new CResult("FDocuments.DeleteDocuments");
            foreach (var d in documents ?? Enumerable.Empty<IDocument>())
            {
                if (!Repository.Remove(d.Id))
                    result.Add(new DocumentsSystem.DocumentRemovedException(string.Format("Dokument {0} został już usunięty.", d.Id)));
            }
            return result;
        }
    }
}

namespace PrilaDex.Documents
{
    /// <summary>The documents' history.</summary>
    public static partial class FDocumentsHistory
    {
        public static IResult LogOnDocumentOperation(IIdentifier documentId, string description, Guid operationTypeId)
        {
            var result = new CResult("FDocumentsHistory.LogOnDocumentOperation");
            if (Repository.Find(documentId) == null)
                result.Add(new DocumentsSystem.DocumentRemovedException(string.Format("Nie można zapisać historii dokumentu {0}. Dokument został usunięty.", documentId)));
            else
                Repository.Log(documentId, description, operationTypeId);
            return result;
        }

        /// <summary>The documents among ids whose history has an entry of that operation type.</summary>
        public static IResult CheckDocumentsHistoryEntries(IEnumerable<IIdentifier> ids, Guid operationTypeId, out IEnumerable<IIdentifier> found)
        {
            var result = new CResult("FDocumentsHistory.CheckDocumentsHistoryEntries");
            var list = new List<IIdentifier>();
            foreach (var id in ids ?? Enumerable.Empty<IIdentifier>())
            {
                var doc = Repository.Find(id);
                if (doc != null && doc.History.Any(h => h.OperationTypeId == operationTypeId))
                    list.Add(id);
            }
            found = list;
            return result;
        }
    }
}

namespace PrilaDex.DocumentsSystem
{
    /// <summary>Raised when an action reaches a document that is no longer in the repository.</summary>
    public partial class DocumentRemovedException : Exception
    {
        public DocumentRemovedException(string message) : base(message) { }
    }

    public static partial class DocumentsSystemManager
    {
        /// <summary>Shows the document's data: the text of its data attachment (else its first one), or its size when it is not text.</summary>
        public static IResult PreviewDocumentAttachmentData(IDocument document)
        {
            var result = new CResult("DocumentsSystemManager.PreviewDocumentAttachmentData");
            try
            {
                var doc = document as RepositoryDocument ?? Repository.Find(document?.Id);
                if (doc == null)
                    throw new DocumentRemovedException("Nie można wykonać akcji 'Podgląd'. Dokument został usunięty.");
                var dataType = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid;
                var att = doc.Attachments.FirstOrDefault(a => a.ContentTypeId == dataType) ?? doc.Attachments.FirstOrDefault();
                if (att == null || att.Content == null)
                    throw new InvalidOperationException(string.Format("Dokument {0} nie ma danych do podglądu.", doc.Id));
                Session.Show(string.Format("--- {0}: {1} ---", doc.Name, att.Name));
                Session.Show(IsText(att.Content) ? Encoding.UTF8.GetString(att.Content).TrimStart('\uFEFF') : string.Format("(dane binarne, {0} B)", att.Content.Length));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        static bool IsText(byte[] bytes) => !bytes.Take(4096).Any(b => b == 0);
    }
}

namespace PrilaDex.Tools
{
    /// <summary>The help topic of the dialogs shown while the scope is open (the console has no help).</summary>
    public partial class HelpNumberScope : IDisposable
    {
        public HelpNumberScope(string helpNumber) { }

        public void Dispose() { }
    }
}

namespace Lorvomex.Common.DAL
{
    public enum SSLogic
    {
        And,
        Or
    }

    public enum SSOperationType
    {
        Equal,
        NotEqual,
        IsNull,
        IsNotNull
    }

    /// <summary>A condition on the documents of a list, evaluated on a repository document.</summary>
    public partial interface ICondition
    {
        bool IsMetBy(RepositoryDocument document);
    }

    /// <summary>Conditions joined by one logic operator.</summary>
    public partial class CCondition : ICondition
    {
        readonly SSLogic logic;
        readonly ICondition[] conditions;

        public CCondition(SSLogic logic, params ICondition[] conditions)
        {
            this.logic = logic;
            this.conditions = conditions ?? new ICondition[0];
        }

        public bool IsMetBy(RepositoryDocument document) =>
            logic == SSLogic.And ? conditions.All(c => c.IsMetBy(document)) : conditions.Any(c => c.IsMetBy(document));
    }

    /// <summary>A document feature: a dimension of the documents of a classification.</summary>
    public partial class DocumentFeatureColumn
    {
        public DocumentFeatureColumn(Guid classificationId, Guid dimensionId)
        {
            ClassificationId = classificationId;
            DimensionId = dimensionId;
        }

        public Guid ClassificationId { get; }
        public Guid DimensionId { get; }
    }

    /// <summary>A comparison of a document's feature value.</summary>
    public partial class DocumentFeatureCondition : ICondition
    {
        readonly DocumentFeatureColumn column;
        readonly SSOperationType operation;
        readonly object value;

        public DocumentFeatureCondition(DocumentFeatureColumn column, SSOperationType operation, object value)
        {
            this.column = column;
            this.operation = operation;
            this.value = value;
        }

        public bool IsMetBy(RepositoryDocument document)
        {
            object v;
            var has = document.DimensionValues.TryGetValue(column.DimensionId, out v) && v != null;
            switch (operation)
            {
                case SSOperationType.IsNull: return !has;
                case SSOperationType.IsNotNull: return has;
                case SSOperationType.Equal: return has && Equals(v, value);
                default: return !(has && Equals(v, value));
            }
        }
    }
}
