// Stand-in for the host's plug-in definition classes (PrilaDex.DocumentsSystem.Services.Plugins): the
// descriptions of document types, dimensions, classifications, dictionaries and their elements that a
// plug-in publishes, the document actions it registers for a type (with the delegates the host calls to
// perform an action and to check whether it is enabled), and the arguments the host passes to an action.
// They only carry data; the host's plug-in manager (Lorvomex.Host.PluginManager) installs them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Lorvomex.Common.Defs;
using PrilaDex.Documents;

namespace PrilaDex.Documents
{
    /// <summary>Performs a document action on the selected documents.</summary>
    public delegate IResult PerformAction(IEnumerable<IIdentifier> elementIds, PerformActionArgs args);

    /// <summary>Whether an action is enabled at all (rights, settings), before any document is selected.</summary>
    public delegate bool IsActionEnabled();

    /// <summary>Whether an action is enabled for the selected documents.</summary>
    public delegate bool IsActionEnabledForData(IEnumerable<IIdentifier> elementIds);

    /// <summary>The arguments the host passes to an action.</summary>
    public partial class PerformActionArgs
    {
    }

    /// <summary>The arguments of an action started within a parent scope (e.g. the contractor whose list is shown).</summary>
    public partial class ParentScopeActionPerformActionArgs : PerformActionArgs
    {
        public ParentScopeActionPerformActionArgs(IIdentifier actionScopeIdentifier)
        {
            ActionScopeIdentifier = actionScopeIdentifier;
        }

        public IIdentifier ActionScopeIdentifier { get; }
    }
}

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>A document type known by its Guid.</summary>
    public partial interface IIdentifiableDocumentType
    {
        Guid UniqueId { get; }
    }

    /// <summary>A document type placed in a classification.</summary>
    public partial interface IClassifiableDocumentType
    {
        Guid ClassificationUniqueId { get; }
    }

    /// <summary>A document type whose documents the host handles: its provider and its actions.</summary>
    public partial interface IRegistrableDocumentType : IIdentifiableDocumentType
    {
        Type DocumentProvider { get; }
        IEnumerable<RegistrableSupportedDocumentAction> Actions { get; }
    }

    /// <summary>A document type the host installs in its repository of types.</summary>
    public partial interface IInstallableDocumentType : IIdentifiableDocumentType
    {
        string Symbol { get; }
        string Name { get; }
        string Description { get; }
        Guid ElementUniqueId { get; }
        Guid ParentUniqueId { get; }
        Guid ClassificationUniqueId { get; }
        bool CanCreateDocument { get; }
        bool CanEditDocument { get; }
        Type NewDocumentControl { get; }
        Type DocumentControl { get; }
        string Text { get; }
        Image Image { get; }
        XmlReader DisplayDefinition { get; }
        XmlSchema FilterSchema { get; }
        IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes { get; }
        IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles { get; }
        IEnumerable<InstallableSupportedDocumentLinkType> LinkTypes { get; }
        IEnumerable<InstallableSupportedDocumentStatus> Statuses { get; }
    }

    /// <summary>A type that is only registered (its actions), not installed.</summary>
    public abstract partial class RegistrableDocumentType : IRegistrableDocumentType
    {
        public abstract Guid UniqueId { get; }
        public virtual Type DocumentProvider => null;
        public virtual IEnumerable<RegistrableSupportedDocumentAction> Actions => Enumerable.Empty<RegistrableSupportedDocumentAction>();
    }

    /// <summary>A type that is installed and registered; everything but its identity has a default.</summary>
    public abstract partial class InstallableAndRegistrableDocumentType : RegistrableDocumentType, IInstallableDocumentType, IClassifiableDocumentType
    {
        public virtual string Symbol => null;
        public virtual string Name => null;
        public virtual string Description => null;
        public virtual Guid ElementUniqueId => Guid.Empty;
        public virtual Guid ParentUniqueId => Guid.Empty;
        public virtual Guid ClassificationUniqueId => Guid.Empty;
        public virtual bool CanCreateDocument => false;
        public virtual bool CanEditDocument => false;
        public virtual Type NewDocumentControl => null;
        public virtual Type DocumentControl => null;
        public virtual string Text => null;
        public virtual Image Image => null;
        public virtual XmlReader DisplayDefinition => null;
        public virtual XmlSchema FilterSchema => null;
        public virtual IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes => Enumerable.Empty<InstallableSupportedAttachmentContentType>();
        public virtual IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles => Enumerable.Empty<InstallableSupportedDocumentSubjectRole>();
        public virtual IEnumerable<InstallableSupportedDocumentLinkType> LinkTypes => Enumerable.Empty<InstallableSupportedDocumentLinkType>();
        public virtual IEnumerable<InstallableSupportedDocumentStatus> Statuses => Enumerable.Empty<InstallableSupportedDocumentStatus>();
    }

    /// <summary>An action registered for a document type: the delegate that performs it and its enable checks.</summary>
    public partial class RegistrableSupportedDocumentAction
    {
        public RegistrableSupportedDocumentAction(Guid actionUniqueId, PerformAction performAction, IsActionEnabled isEnabled, Image image)
            : this(actionUniqueId, performAction, isEnabled, null, image)
        {
        }

        public RegistrableSupportedDocumentAction(Guid actionUniqueId, PerformAction performAction, IsActionEnabled isEnabled, IsActionEnabledForData isEnabledForData, Image image)
        {
            ActionUniqueId = actionUniqueId;
            PerformAction = performAction;
            IsEnabled = isEnabled;
            IsEnabledForData = isEnabledForData;
            Image = image;
        }

        public Guid ActionUniqueId { get; }
        public PerformAction PerformAction { get; }
        public IsActionEnabled IsEnabled { get; }
        public IsActionEnabledForData IsEnabledForData { get; }
        public Image Image { get; }
    }

    /// <summary>An attachment content type a document type supports.</summary>
    public partial class InstallableSupportedAttachmentContentType
    {
        public InstallableSupportedAttachmentContentType(Guid contentTypeUniqueId, bool isVisible)
            : this(contentTypeUniqueId, Guid.Empty, null, isVisible)
        {
        }

        public InstallableSupportedAttachmentContentType(Guid contentTypeUniqueId, Guid schemaContentTypeUniqueId, string schema, bool isVisible)
        {
            ContentTypeUniqueId = contentTypeUniqueId;
            SchemaContentTypeUniqueId = schemaContentTypeUniqueId;
            Schema = schema;
            IsVisible = isVisible;
        }

        public Guid ContentTypeUniqueId { get; }
        public Guid SchemaContentTypeUniqueId { get; }
        public string Schema { get; }
        public bool IsVisible { get; }
    }

    /// <summary>A subject role a document type supports.</summary>
    public partial class InstallableSupportedDocumentSubjectRole
    {
        public InstallableSupportedDocumentSubjectRole(Guid roleUniqueId) : this(roleUniqueId, false) { }

        public InstallableSupportedDocumentSubjectRole(Guid roleUniqueId, bool isRequired)
        {
            RoleUniqueId = roleUniqueId;
            IsRequired = isRequired;
        }

        public Guid RoleUniqueId { get; }
        public bool IsRequired { get; }
    }

    /// <summary>A link type a document type supports.</summary>
    public partial class InstallableSupportedDocumentLinkType
    {
        public InstallableSupportedDocumentLinkType(Guid linkTypeUniqueId) { LinkTypeUniqueId = linkTypeUniqueId; }

        public Guid LinkTypeUniqueId { get; }
    }

    /// <summary>A status a document type supports, with the status type it belongs to.</summary>
    public partial class InstallableSupportedDocumentStatus
    {
        public InstallableSupportedDocumentStatus(Guid statusUniqueId, Guid statusTypeUniqueId)
        {
            StatusUniqueId = statusUniqueId;
            StatusTypeUniqueId = statusTypeUniqueId;
        }

        public Guid StatusUniqueId { get; }
        public Guid StatusTypeUniqueId { get; }
    }

    /// <summary>A dimension: a value every classified document may carry, of a CLR type or a dictionary's element.</summary>
    public partial class InstallableDimension
    {
        public InstallableDimension(Guid uniqueId, string symbol, string name, Type clrType)
            : this(uniqueId, symbol, name, Guid.Empty, clrType, true)
        {
        }

        public InstallableDimension(Guid uniqueId, string symbol, string name, Type clrType, bool allowNull)
            : this(uniqueId, symbol, name, Guid.Empty, clrType, allowNull)
        {
        }

        /// <summary>A dimension whose values are elements of a dictionary (stored as their Guid).</summary>
        public InstallableDimension(Guid uniqueId, string symbol, string name, Guid elementKindUniqueId)
            : this(uniqueId, symbol, name, elementKindUniqueId, typeof(Guid), true)
        {
        }

        InstallableDimension(Guid uniqueId, string symbol, string name, Guid elementKindUniqueId, Type clrType, bool allowNull)
        {
            UniqueId = uniqueId;
            Symbol = symbol;
            Name = name;
            ElementKindUniqueId = elementKindUniqueId;
            ClrType = clrType;
            AllowNull = allowNull;
        }

        public Guid UniqueId { get; }
        public string Symbol { get; }
        public string Name { get; }
        public Guid ElementKindUniqueId { get; }
        public Type ClrType { get; }
        public bool AllowNull { get; }
    }

    /// <summary>A classification definition: the dimensions its classified documents carry.</summary>
    public partial class InstallableClassificationDef
    {
        public InstallableClassificationDef(Guid uniqueId, string name, string description, IEnumerable<Guid> dimensionsUniqueIds)
        {
            UniqueId = uniqueId;
            Name = name;
            Description = description;
            DimensionsUniqueIds = (dimensionsUniqueIds ?? Enumerable.Empty<Guid>()).ToList();
        }

        public Guid UniqueId { get; }
        public string Name { get; }
        public string Description { get; }
        public IList<Guid> DimensionsUniqueIds { get; }
    }

    /// <summary>A classification made by a definition.</summary>
    public partial class InstallableClassification
    {
        public InstallableClassification(Guid uniqueId, Guid definitionUniqueId, string name, string description)
        {
            UniqueId = uniqueId;
            DefinitionUniqueId = definitionUniqueId;
            Name = name;
            Description = description;
        }

        public Guid UniqueId { get; }
        public Guid DefinitionUniqueId { get; }
        public string Name { get; }
        public string Description { get; }
    }

    /// <summary>A dictionary whose elements other resources refer to.</summary>
    public partial class InstallableDictionary
    {
        public InstallableDictionary(Guid uniqueId, string name, string description, bool isEditable)
        {
            UniqueId = uniqueId;
            Name = name;
            Description = description;
            IsEditable = isEditable;
        }

        public Guid UniqueId { get; }
        public string Name { get; }
        public string Description { get; }
        public bool IsEditable { get; }
    }

    /// <summary>An element of a dictionary. The host's own dictionaries (actions, statuses, ...) hold the kinds below.</summary>
    public partial class InstallableDictionaryElement
    {
        public InstallableDictionaryElement(Guid uniqueId, Guid dictionaryUniqueId, string symbol, string name, string description)
        {
            UniqueId = uniqueId;
            DictionaryUniqueId = dictionaryUniqueId;
            Symbol = symbol;
            Name = name;
            Description = description;
        }

        public Guid UniqueId { get; }
        public Guid DictionaryUniqueId { get; }
        public string Symbol { get; }
        public string Name { get; }
        public string Description { get; }
    }

    /// <summary>A document action: an element of the actions dictionary.</summary>
    public partial class InstallableDocumentAction : InstallableDictionaryElement
    {
        public InstallableDocumentAction(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Guid, symbol, name, description)
        {
        }
    }

    /// <summary>A document status: an element of the statuses dictionary.</summary>
    public partial class InstallableDocumentStatus : InstallableDictionaryElement
    {
        public InstallableDocumentStatus(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Guid, symbol, name, description)
        {
        }
    }

    /// <summary>A link type between documents: an element of the link types dictionary.</summary>
    public partial class InstallableDocumentLinkType : InstallableDictionaryElement
    {
        public InstallableDocumentLinkType(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Guid, symbol, name, description)
        {
        }
    }

    /// <summary>A status type (internal, external, canceling).</summary>
    public partial class InstallableDocumentStatusType : InstallableDictionaryElement
    {
        public InstallableDocumentStatusType(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, Guid.Empty, symbol, name, description)
        {
        }
    }

    /// <summary>A role a subject plays in a document (issuer, recipient, ...).</summary>
    public partial class InstallableDocumentSubjectRole : InstallableDictionaryElement
    {
        public InstallableDocumentSubjectRole(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, Guid.Empty, symbol, name, description)
        {
        }
    }

    /// <summary>A content type of attachments.</summary>
    public partial class InstallableAttachmentContentType : InstallableDictionaryElement
    {
        public InstallableAttachmentContentType(Guid uniqueId, string symbol, string name, string description)
            : base(uniqueId, Guid.Empty, symbol, name, description)
        {
        }
    }

    /// <summary>A kind of operation written to documents' history.</summary>
    public partial class InstallableOperationType
    {
        public InstallableOperationType(Guid id, string description)
        {
            Id = id;
            Description = description;
        }

        public Guid Id { get; }
        public string Description { get; }
    }

    /// <summary>A kind of login presentation.</summary>
    public partial class InstallableLoginPresentationType
    {
        public InstallableLoginPresentationType(Guid id, string description)
        {
            Id = id;
            Description = description;
        }

        public Guid Id { get; }
        public string Description { get; }
    }
}
