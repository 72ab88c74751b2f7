// Stand-in for the host's repository of document types and its resource installers
// (PrilaDex.Documents.Services, PrilaDex.DocumentsSystem.Services.Plugins): a document type as the host
// stores it (identity, place in the hierarchy, classifications, display data and filter, the supported
// statuses, attachments, roles and links, its registered actions and the right it needs), the services
// that read and save types, and the installers that create dimensions, dictionary elements,
// classification definitions and classifications. All work on the in-memory repository.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem.Services.Plugins;

namespace PrilaDex.Documents
{
    /// <summary>An attachment of a document type (e.g. its display data).</summary>
    public partial interface IAttachment
    {
        AttachmentContentType ContentType { get; }
        Stream Content { get; }
    }

    /// <summary>Reads the documents of one type from the repository.</summary>
    public partial interface IDocumentsProvider
    {
        IResult GetDocuments(ref IList<IDocument> documents, IEnumerable<ICondition> conditions, object order);
    }

    /// <summary>A document type as the host keeps it.</summary>
    public partial interface IDocumentsType
    {
        IIdentifier Id { get; }
        string Symbol { get; }
        string Name { get; }
        IEnumerable<IAttachment> Attachments { get; }
        IDocumentsProvider DocumentProvider { get; }
    }

    /// <summary>The stored form of a document type.</summary>
    public partial class DBDocumentsType : IDocumentsType
    {
        readonly List<IAttachment> attachments = new List<IAttachment>();

        public DBDocumentsType(Guid id) { Id = new CIdentifier(id); }

        public IIdentifier Id { get; }
        public string Symbol { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public Guid ElementId { get; set; }
        public Guid ParentId { get; set; }
        public bool CanCreateDocument { get; set; }
        public bool CanEditDocument { get; set; }
        public Type NewDocumentControl { get; set; }
        public Type DocumentControl { get; set; }

        /// <summary>The filter of the type's list, as an XML schema text.</summary>
        public string FilterSchema { get; set; }

        public List<InstallableSupportedAttachmentContentType> SupportedAttachmentContentTypes { get; } = new List<InstallableSupportedAttachmentContentType>();
        public List<InstallableSupportedDocumentSubjectRole> SupportedSubjectRoles { get; } = new List<InstallableSupportedDocumentSubjectRole>();
        public List<InstallableSupportedDocumentLinkType> SupportedLinkTypes { get; } = new List<InstallableSupportedDocumentLinkType>();
        public List<InstallableSupportedDocumentStatus> SupportedStatuses { get; } = new List<InstallableSupportedDocumentStatus>();

        /// <summary>The actions registered for the type, in registration order.</summary>
        public List<RegistrableSupportedDocumentAction> Actions { get; } = new List<RegistrableSupportedDocumentAction>();

        /// <summary>The class that reads the type's documents.</summary>
        public Type DocumentProviderType { get; set; }

        /// <summary>The right a user needs to work with the type (null: none), set when the type is authorized.</summary>
        public string RequiredRight { get; set; }

        /// <summary>Whether the current user may work with the type.</summary>
        public bool IsAuthorized => RequiredRight == null || Session.HasRight(RequiredRight);

        public IEnumerable<IAttachment> Attachments => attachments;

        public IDocumentsProvider DocumentProvider =>
            DocumentProviderType == null ? null : Activator.CreateInstance(DocumentProviderType) as IDocumentsProvider;

        /// <summary>Puts an attachment of this content type in place of the one the type had.</summary>
        public void SetAttachment(Guid contentType, byte[] content)
        {
            attachments.RemoveAll(a => a.ContentType?.Id?.GuidId == contentType);
            attachments.Add(new DocumentsTypeAttachment(contentType, content));
        }

        public override string ToString() => Name;
    }

    /// <summary>A document type with its classifications.</summary>
    public partial class DocumentsType : DBDocumentsType
    {
        readonly List<IClasification> classifications = new List<IClasification>();

        public DocumentsType(Guid id) : base(id) { }

        public IEnumerable<IClasification> Classifications => classifications;

        public void AddClassification(IClasification clasification)
        {
            if (clasification == null) throw new ArgumentNullException(nameof(clasification));
            if (classifications.All(c => c.Id.GuidId != clasification.Id.GuidId))
                classifications.Add(clasification);
        }
    }

    sealed partial class DocumentsTypeAttachment : IAttachment
    {
        readonly byte[] content;

        internal DocumentsTypeAttachment(Guid contentType, byte[] content)
        {
            ContentType = new AttachmentContentType(new CIdentifier(contentType));
            this.content = content ?? new byte[0];
        }

        public AttachmentContentType ContentType { get; }

        /// <summary>A new stream over the content on each read.</summary>
        public Stream Content => new MemoryStream(content, false);
    }
}

namespace PrilaDex.DocumentsSystem
{
    public partial class JpkReportProvider : PrilaDex.Documents.IDocumentsProvider
    {
    }
}

namespace PrilaDex.Documents.Services
{
    /// <summary>Document types of the repository.</summary>
    public static partial class FDocumentsTypes
    {
        public static IResult GetDocumentsType(IIdentifier id, out IDocumentsType type)
        {
            type = id != null && Repository.DocumentTypes.TryGetValue(id.GuidId, out var t) ? t : null;
            return new CResult("FDocumentsTypes.GetDocumentsType");
        }

        public static IResult DocumentsTypeExists(IIdentifier id, out bool exists)
        {
            exists = id != null && Repository.DocumentTypes.ContainsKey(id.GuidId);
            return new CResult("FDocumentsTypes.DocumentsTypeExists");
        }

        public static IResult SaveDocumentsType(IDocumentsType type)
        {
            var result = new CResult("FDocumentsTypes.SaveDocumentsType");
            if (type is DocumentsType dt)
                Repository.DocumentTypes[dt.Id.GuidId] = dt;
            else
                result.Add(new ArgumentException("Nie można zapisać typu dokumentów: " + type));
            return result;
        }

        /// <summary>The type of the document with this id.</summary>
        public static IResult GetDocumentDocumentsType(IIdentifier documentId, out DBDocumentsType type)
        {
            var result = new CResult("FDocumentsTypes.GetDocumentDocumentsType");
            type = null;
            var doc = Repository.Find(documentId);
            if (doc == null)
                result.Add(new KeyNotFoundException("Nie znaleziono dokumentu: " + documentId));
            else if (Repository.DocumentTypes.TryGetValue(doc.DocumentTypeId, out var t))
                type = t;
            return result;
        }

        /// <summary>The ids grouped by their documents' types; ids of documents that are gone are left out.</summary>
        public static IResult ArrangeDocumentsIdsByTypes(IEnumerable<IIdentifier> ids, out Dictionary<Guid, List<IIdentifier>> byTypes)
        {
            byTypes = new Dictionary<Guid, List<IIdentifier>>();
            foreach (var id in ids ?? Enumerable.Empty<IIdentifier>())
            {
                var doc = Repository.Find(id);
                if (doc == null) continue;
                if (!byTypes.TryGetValue(doc.DocumentTypeId, out var list))
                    byTypes[doc.DocumentTypeId] = list = new List<IIdentifier>();
                list.Add(doc.Id);
            }
            return new CResult("FDocumentsTypes.ArrangeDocumentsIdsByTypes");
        }
    }

    /// <summary>The documents part of the store that the definitions need.</summary>
    public static partial class FDocuments
    {
        public static IResult GetAllDocumentsIds(out List<Guid> ids)
        {
            ids = Repository.Documents.Keys.ToList();
            return new CResult("FDocuments.GetAllDocumentsIds");
        }
    }

    /// <summary>Creates dimensions and installs dictionary elements.</summary>
    public static partial class ResourcesInstaller
    {
        public static IClasificationDimension CreateDimension(Guid id, string symbol, string name, Type clrType)
            => new CDimension(id, symbol, name, Guid.Empty, clrType, true);

        public static IClasificationDimension CreateDimension(Guid id, string symbol, string name, Type clrType, bool allowNull)
            => new CDimension(id, symbol, name, Guid.Empty, clrType, allowNull);

        public static IClasificationDimension CreateDimension(Guid id, string symbol, string name, Guid elementKindId, Type clrType, object defaultValue = null)
            => new CDimension(id, symbol, name, elementKindId, clrType ?? typeof(Guid), true);

        /// <summary>Adds the element to the dictionary, or updates it when it is there.</summary>
        public static IResult InstallDictionaryElement(Guid id, string symbol, string name, string description, Guid dictionaryId)
        {
            var old = Repository.Elements.TryGetValue(id, out var o) ? o : null;
            Repository.Elements[id] = new ElementRecord
            {
                Id = id,
                DictionaryId = dictionaryId,
                Kind = old?.Kind ?? "DictionaryElement",
                Symbol = symbol,
                Name = name,
                Description = description
            };
            return new CResult("ResourcesInstaller.InstallDictionaryElement");
        }
    }
}

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>Installs classification definitions and classifications.</summary>
    public static partial class FDocumentSystemResourcesInstaller
    {
        /// <summary>
        /// Saves each definition with its dimensions: a dimension is the stored one, else it is made from
        /// the given dimensions (and stored); a dimension found in neither is an error of that definition.
        /// </summary>
        public static IResult InstallClasificationDefinitions(IEnumerable<InstallableDimension> dimensions, IEnumerable<InstallableClassificationDef> definitions)
        {
            var result = new CResult("FDocumentSystemResourcesInstaller.InstallClasificationDefinitions");
            var given = (dimensions ?? Enumerable.Empty<InstallableDimension>()).GroupBy(d => d.UniqueId).ToDictionary(g => g.Key, g => g.First());
            foreach (var def in definitions ?? Enumerable.Empty<InstallableClassificationDef>())
            {
                var sub = new CResult("InstallClasificationDefinition " + def.Name);
                var list = new List<IClasificationDimension>();
                foreach (var dimId in def.DimensionsUniqueIds)
                {
                    if (Repository.Dimensions.TryGetValue(dimId, out var stored))
                        list.Add(stored as IClasificationDimension ?? new CClasificationDimension(stored));
                    else if (given.TryGetValue(dimId, out var d))
                    {
                        var created = CreateDimension(d);
                        sub.Check(FDimensions.Save(created));
                        list.Add(created);
                    }
                    else
                        sub.Add(new KeyNotFoundException(string.Format("Definicja klasyfikacji {0}: brak wymiaru {1}.", def.Name, dimId)));
                }
                if (!sub.Error)
                    sub.Check(FClasifications.SaveClasificationDef(new CClasificationDef(new CIdentifier(def.UniqueId), def.Name, def.Description, null, null, Guid.Empty, list)));
                result.Check(sub);
            }
            return result;
        }

        public static IResult InstallClasification(Guid definitionId, Guid id, string name, string description)
            => InstallClasification(definitionId, id, name, description, true);

        public static IResult InstallClasification(Guid definitionId, Guid id, string name, string description, bool isSystem)
        {
            var result = new CResult("FDocumentSystemResourcesInstaller.InstallClasification");
            result.Check(FClasifications.AddClasification(new CIdentifier(definitionId), id, name, description, "Documents", "Documents", isSystem, out _));
            return result;
        }

        internal static IClasificationDimension CreateDimension(InstallableDimension d) =>
            new CDimension(d.UniqueId, d.Symbol, d.Name, d.ElementKindUniqueId, d.ClrType, d.AllowNull);
    }
}
