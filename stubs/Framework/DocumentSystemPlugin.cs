// Stand-in for the host's plug-in base class (PrilaDex.DocumentsSystem.Services.Plugins): what a
// documents-system plug-in publishes (document types, dimensions, classifications, dictionaries, ...),
// its resources version chain and the upgrade step between two versions, and the helpers the upgrade
// steps use to change already installed document types and classification definitions in the
// in-memory repository. The host's plug-in manager (Lorvomex.Host.PluginManager) drives it through
// the internal bridge at the end of the class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.Plugins;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>A version of a plug-in's resources; each version names the one it upgrades.</summary>
    public partial class PluginVersion : IEquatable<PluginVersion>
    {
        public PluginVersion(Version version) : this(version, null) { }

        public PluginVersion(Version version, PluginVersion predecessor)
        {
            Version = version ?? throw new ArgumentNullException(nameof(version));
            Predecessor = predecessor;
        }

        public Version Version { get; }
        public PluginVersion Predecessor { get; }

        /// <summary>The chain from the oldest version up to this one.</summary>
        public IList<PluginVersion> Chain()
        {
            var chain = new List<PluginVersion>();
            for (var v = this; v != null; v = v.Predecessor)
                chain.Insert(0, v);
            return chain;
        }

        public bool Equals(PluginVersion other) => other != null && other.Version.Equals(Version);
        public override bool Equals(object obj) => Equals(obj as PluginVersion);
        public override int GetHashCode() => Version.GetHashCode();
        public override string ToString() => Version.ToString();
    }

    /// <summary>A version of the host application.</summary>
    public partial class ApplicationVersion : IEquatable<ApplicationVersion>
    {
        public ApplicationVersion(string name, Version version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }
        public Version Version { get; }

        public bool Equals(ApplicationVersion other) => other != null && Equals(other.Version, Version);
        public override bool Equals(object obj) => Equals(obj as ApplicationVersion);
        public override int GetHashCode() => Version?.GetHashCode() ?? 0;
        public override string ToString() => Name;
    }

    public abstract partial class DocumentSystemPlugin
    {
        protected DocumentSystemPlugin(bool installsResources)
        {
            InstallsResources = installsResources;
        }

        /// <summary>Whether the host installs the plug-in's resources (published definitions).</summary>
        public bool InstallsResources { get; }

        public abstract Guid Identifier { get; }
        public abstract string Name { get; }
        public abstract PluginVersion CurrentVersion { get; }

        public virtual IEnumerable<IIdentifiableDocumentType> DocumentTypes => Enumerable.Empty<IIdentifiableDocumentType>();
        public virtual IEnumerable<InstallableDimension> Dimensions => Enumerable.Empty<InstallableDimension>();
        public virtual IEnumerable<InstallableClassificationDef> ClassificationDefinitions => Enumerable.Empty<InstallableClassificationDef>();
        public virtual IEnumerable<InstallableClassification> Classifications => Enumerable.Empty<InstallableClassification>();
        public virtual IEnumerable<InstallableAttachmentContentType> AttachmentContentTypes => Enumerable.Empty<InstallableAttachmentContentType>();
        public virtual IEnumerable<InstallableDocumentSubjectRole> DocumentSubjectRoles => Enumerable.Empty<InstallableDocumentSubjectRole>();
        public virtual IEnumerable<InstallableDocumentLinkType> DocumentLinkTypes => Enumerable.Empty<InstallableDocumentLinkType>();
        public virtual IEnumerable<InstallableDocumentStatusType> DocumentStatusTypes => Enumerable.Empty<InstallableDocumentStatusType>();
        public virtual IEnumerable<InstallableDocumentStatus> DocumentStatuses => Enumerable.Empty<InstallableDocumentStatus>();
        public virtual IEnumerable<InstallableDocumentAction> DocumentActions => Enumerable.Empty<InstallableDocumentAction>();
        public virtual IEnumerable<InstallableDictionary> Dictionaries => Enumerable.Empty<InstallableDictionary>();
        public virtual IEnumerable<InstallableDictionaryElement> DictionaryElements => Enumerable.Empty<InstallableDictionaryElement>();
        public virtual IEnumerable<InstallableOperationType> OperationTypes => Enumerable.Empty<InstallableOperationType>();
        public virtual IEnumerable<InstallableLoginPresentationType> LoginPresentationTypes => Enumerable.Empty<InstallableLoginPresentationType>();

        /// <summary>Sets the rights the plug-in's document types need (DocumentsSystemManager.AuthorizeDocumentType).</summary>
        public virtual void AuthorizeDocumentTypes()
        {
        }

        /// <summary>The upgrade to a version of the host application; final tells the host no later step is needed.</summary>
        protected virtual IResult PerformResourcesUpgrade(ApplicationVersion targetApplicationVersion, out bool final)
        {
            final = true;
            return new CResult("DocumentSystemPlugin.PerformResourcesUpgrade");
        }

        /// <summary>The upgrade of the plug-in's resources from one version of its chain to the next.</summary>
        protected virtual IResult PerformResourcesUpgrade(PluginVersion fromVersion, PluginVersion toVersion)
        {
            return new CResult("DocumentSystemPlugin.PerformResourcesUpgrade");
        }

        protected virtual IList<INavigationElement> GetNavigations() => new List<INavigationElement>();
        protected virtual IList<ParametersGroupDefinition> GetParameterGroups() => new List<ParametersGroupDefinition>();
        protected virtual IDictionary<Guid, IList<ParameterDefinition>> GetParametersDefinitions() => new Dictionary<Guid, IList<ParameterDefinition>>();
        protected virtual IList<IMenuItemToConnect> GetMenuItems() => new List<IMenuItemToConnect>();

        /// <summary>Installs a document type, or updates an installed one (its registered actions and classifications stay).</summary>
        protected IResult InstallDocumentType(IInstallableDocumentType definition)
        {
            var result = new CResult("DocumentSystemPlugin.InstallDocumentType");
            try
            {
                if (definition == null)
                    throw new ArgumentNullException(nameof(definition));
                var type = Repository.DocumentTypes.TryGetValue(definition.UniqueId, out var t) ? t : new DocumentsType(definition.UniqueId);
                type.Symbol = definition.Symbol;
                type.Name = definition.Name;
                type.Description = definition.Description;
                type.Text = definition.Text;
                type.Image = definition.Image;
                type.ElementId = definition.ElementUniqueId;
                type.ParentId = definition.ParentUniqueId;
                type.CanCreateDocument = definition.CanCreateDocument;
                type.CanEditDocument = definition.CanEditDocument;
                type.NewDocumentControl = definition.NewDocumentControl;
                type.DocumentControl = definition.DocumentControl;
                type.SupportedAttachmentContentTypes.Clear();
                type.SupportedAttachmentContentTypes.AddRange(definition.AttachmentContentTypes ?? Enumerable.Empty<InstallableSupportedAttachmentContentType>());
                type.SupportedSubjectRoles.Clear();
                type.SupportedSubjectRoles.AddRange(definition.SubjectRoles ?? Enumerable.Empty<InstallableSupportedDocumentSubjectRole>());
                type.SupportedLinkTypes.Clear();
                type.SupportedLinkTypes.AddRange(definition.LinkTypes ?? Enumerable.Empty<InstallableSupportedDocumentLinkType>());
                type.SupportedStatuses.Clear();
                type.SupportedStatuses.AddRange(definition.Statuses ?? Enumerable.Empty<InstallableSupportedDocumentStatus>());
                using (var display = definition.DisplayDefinition)
                    if (display != null)
                        type.SetAttachment(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid, ReadXml(display));
                if (definition.FilterSchema != null)
                    type.FilterSchema = SchemaText(definition.FilterSchema);
                if (definition.ClassificationUniqueId != Guid.Empty)
                {
                    if (!Repository.Classifications.TryGetValue(definition.ClassificationUniqueId, out var clasification))
                        throw new KeyNotFoundException(string.Format("Typ dokumentów {0}: nie ma klasyfikacji {1}.", definition.Name, definition.ClassificationUniqueId));
                    type.AddClassification(clasification);
                }
                Repository.DocumentTypes[type.Id.GuidId] = type;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Puts new display data (the XML that lays out a document of the type) on an installed type.</summary>
        protected IResult PerformUpgradeDocumentsTypeDisplayData(Guid documentsTypeId, XmlReader displayData)
        {
            var result = new CResult("DocumentSystemPlugin.PerformUpgradeDocumentsTypeDisplayData");
            try
            {
                using (displayData)
                    InstalledType(documentsTypeId).SetAttachment(
                        PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid, ReadXml(displayData));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Puts a new filter (the schema of the type's list filter) on an installed type.</summary>
        protected IResult PerformUpgradeDocumentsTypeFilter(Guid documentsTypeId, XmlSchema filter)
        {
            var result = new CResult("DocumentSystemPlugin.PerformUpgradeDocumentsTypeFilter");
            try
            {
                InstalledType(documentsTypeId).FilterSchema = SchemaText(filter ?? throw new ArgumentNullException(nameof(filter)));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Adds the dimension to the classification definition unless the definition has it.</summary>
        protected IResult AddMissedDimension(Guid clasificationDefinitionId, IClasificationDimension dimension)
        {
            var result = new CResult("DocumentSystemPlugin.AddMissedDimension");
            try
            {
                if (dimension == null)
                    throw new ArgumentNullException(nameof(dimension));
                IClasificationDef def;
                if (result.Check(FClasifications.GetClasificationDef(new CIdentifier(clasificationDefinitionId), out def)).Error)
                    return result;
                if (def == null)
                    throw new KeyNotFoundException("Nie znaleziono definicji klasyfikacji: " + clasificationDefinitionId);
                if (def.DimensionsIds.All(i => i.GuidId != dimension.Id.GuidId))
                {
                    def.ClasificationDimensions.Add(dimension);
                    result.Check(FClasifications.SaveClasificationDef(def));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Adds to the installed type the statuses of the definition it lacks.</summary>
        protected IResult AddMissedStatus(IInstallableDocumentType definition) =>
            AddMissed("AddMissedStatus", definition, t => t.SupportedStatuses, d => d.Statuses, (a, b) => a.StatusUniqueId == b.StatusUniqueId);

        /// <summary>Adds to the installed type the attachment content types of the definition it lacks.</summary>
        protected IResult AddMissedAttachment(IInstallableDocumentType definition) =>
            AddMissed("AddMissedAttachment", definition, t => t.SupportedAttachmentContentTypes, d => d.AttachmentContentTypes, (a, b) => a.ContentTypeUniqueId == b.ContentTypeUniqueId);

        /// <summary>Adds to the installed type the subject roles of the definition it lacks.</summary>
        protected IResult AddMissedSubjectRole(IInstallableDocumentType definition) =>
            AddMissed("AddMissedSubjectRole", definition, t => t.SupportedSubjectRoles, d => d.SubjectRoles, (a, b) => a.RoleUniqueId == b.RoleUniqueId);

        IResult AddMissed<T>(string name, IInstallableDocumentType definition, Func<DocumentsType, List<T>> installed, Func<IInstallableDocumentType, IEnumerable<T>> wanted, Func<T, T, bool> same)
        {
            var result = new CResult("DocumentSystemPlugin." + name);
            try
            {
                var list = installed(InstalledType(definition.UniqueId));
                foreach (var item in wanted(definition) ?? Enumerable.Empty<T>())
                    if (!list.Any(x => same(x, item)))
                        list.Add(item);
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        static DocumentsType InstalledType(Guid id)
        {
            if (!Repository.DocumentTypes.TryGetValue(id, out var type))
                throw new KeyNotFoundException("Nie znaleziono typu dokumentów o identyfikatorze: " + id);
            return type;
        }

        static byte[] ReadXml(XmlReader reader)
        {
            var doc = new XmlDocument();
            doc.Load(reader);
            using (var ms = new MemoryStream())
            {
                doc.Save(ms);
                return ms.ToArray();
            }
        }

        static string SchemaText(XmlSchema schema)
        {
            using (var sw = new StringWriter())
            {
                schema.Write(sw);
                return sw.ToString();
            }
        }

        #region Bridge for the host's plug-in manager

        internal IResult UpgradeResources(PluginVersion fromVersion, PluginVersion toVersion) => PerformResourcesUpgrade(fromVersion, toVersion);
        internal IResult UpgradeResources(ApplicationVersion target, out bool final) => PerformResourcesUpgrade(target, out final);
        internal IResult InstallType(IInstallableDocumentType definition) => InstallDocumentType(definition);
        internal IList<INavigationElement> Navigations() => GetNavigations() ?? new List<INavigationElement>();
        internal IList<ParametersGroupDefinition> ParameterGroups() => GetParameterGroups() ?? new List<ParametersGroupDefinition>();
        internal IDictionary<Guid, IList<ParameterDefinition>> ParametersDefinitions() => GetParametersDefinitions() ?? new Dictionary<Guid, IList<ParameterDefinition>>();
        internal IList<IMenuItemToConnect> MenuItems() => GetMenuItems() ?? new List<IMenuItemToConnect>();

        #endregion
    }
}

namespace PrilaDex.Versions.Forte
{
    /// <summary>The versions of the host application that plug-ins upgrade their resources to.</summary>
    public static partial class ForteApplicationVersions
    {
        public static readonly PrilaDex.DocumentsSystem.Services.Plugins.ApplicationVersion Forte2012_A = new PrilaDex.DocumentsSystem.Services.Plugins.ApplicationVersion("Forte 2012.A", new Version(12, 1));
        public static readonly PrilaDex.DocumentsSystem.Services.Plugins.ApplicationVersion Forte2013 = new PrilaDex.DocumentsSystem.Services.Plugins.ApplicationVersion("Forte 2013", new Version(13, 0));
    }
}
