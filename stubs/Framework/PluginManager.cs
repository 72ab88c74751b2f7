// Stand-in for the host's plug-in manager: installs a documents-system plug-in (every definition it
// publishes goes into the in-memory repository), walks its resources version chain calling the
// upgrade step link by link, registers its document types' actions and lets it authorize them; then
// lists the types with their actions, performs a registered action on documents after its enable
// checks, and gives the plug-ins' navigation panels, parameters and menu items. The example host and
// the tests use it as the host would.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.Plugins;

namespace Lorvomex.Host
{
    /// <summary>An action registered for a document type, with its name from the actions dictionary.</summary>
    public partial class RegisteredAction
    {
        internal RegisteredAction(DocumentsType type, RegistrableSupportedDocumentAction definition)
        {
            Type = type;
            Definition = definition;
            var element = Repository.Elements.TryGetValue(definition.ActionUniqueId, out var e) ? e : null;
            Symbol = element?.Symbol ?? definition.ActionUniqueId.ToString();
            Name = element?.Name ?? definition.ActionUniqueId.ToString();
        }

        public DocumentsType Type { get; }
        public RegistrableSupportedDocumentAction Definition { get; }
        public Guid Id => Definition.ActionUniqueId;
        public string Symbol { get; }
        public string Name { get; }

        /// <summary>The action's own enable check (rights, settings), null when it has none.</summary>
        public bool IsEnabled => Definition.IsEnabled == null || Definition.IsEnabled();

        public override string ToString() => Symbol;
    }

    /// <summary>A parameter with its group and current value.</summary>
    public partial class ParameterEntry
    {
        public ParametersGroupDefinition Group { get; set; }
        public ParameterDefinition Definition { get; set; }
        public string Value => ParametersService.GetParameterValue(Definition.Key);
    }

    public partial class PluginManager
    {
        readonly List<DocumentSystemPlugin> plugins = new List<DocumentSystemPlugin>();

        public IList<DocumentSystemPlugin> Plugins => plugins;

        /// <summary>
        /// Loads a plug-in: installs its definitions, upgrades its resources along its version chain,
        /// registers its document types and lets it authorize them.
        /// </summary>
        public IResult Load(DocumentSystemPlugin plugin)
        {
            var result = new CResult("PluginManager.Load " + plugin?.Name);
            if (plugin == null)
            {
                result.Add(new ArgumentNullException(nameof(plugin)));
                return result;
            }
            if (!plugins.Contains(plugin))
                plugins.Add(plugin);
            if (plugin.InstallsResources)
            {
                result.Check(Install(plugin));
                result.Check(Upgrade(plugin));
            }
            result.Check(Register(plugin));
            plugin.AuthorizeDocumentTypes();
            return result;
        }

        /// <summary>Installs (or updates) every definition the plug-in publishes.</summary>
        public IResult Install(DocumentSystemPlugin plugin)
        {
            var result = new CResult("PluginManager.Install " + plugin.Name);
            try
            {
                foreach (var d in plugin.Dictionaries ?? Enumerable.Empty<InstallableDictionary>())
                    Repository.Dictionaries[d.UniqueId] = new DictionaryRecord { Id = d.UniqueId, Name = d.Name, Description = d.Description, IsEditable = d.IsEditable };

                InstallElements(plugin.DictionaryElements, "DictionaryElement");
                InstallElements(plugin.AttachmentContentTypes, "AttachmentContentType");
                InstallElements(plugin.DocumentSubjectRoles, "SubjectRole");
                InstallElements(plugin.DocumentLinkTypes, "LinkType");
                InstallElements(plugin.DocumentStatusTypes, "StatusType");
                InstallElements(plugin.DocumentStatuses, "Status");
                InstallElements(plugin.DocumentActions, "Action");

                foreach (var d in plugin.Dimensions ?? Enumerable.Empty<InstallableDimension>())
                    result.Check(FDimensions.Save(FDocumentSystemResourcesInstaller.CreateDimension(d)));

                result.Check(FDocumentSystemResourcesInstaller.InstallClasificationDefinitions(plugin.Dimensions, plugin.ClassificationDefinitions));
                foreach (var c in plugin.Classifications ?? Enumerable.Empty<InstallableClassification>())
                    result.Check(FDocumentSystemResourcesInstaller.InstallClasification(c.DefinitionUniqueId, c.UniqueId, c.Name, c.Description));

                foreach (var o in plugin.OperationTypes ?? Enumerable.Empty<InstallableOperationType>())
                    Repository.OperationTypes[o.Id] = o.Description;
                foreach (var l in plugin.LoginPresentationTypes ?? Enumerable.Empty<InstallableLoginPresentationType>())
                    Repository.LoginPresentationTypes[l.Id] = l.Description;

                EnsureRootType();
                foreach (var t in (plugin.DocumentTypes ?? Enumerable.Empty<IIdentifiableDocumentType>()).OfType<IInstallableDocumentType>())
                    result.Check(plugin.InstallType(t));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Walks the version chain from the version the repository has (the oldest one on a first load) to
        /// CurrentVersion, one upgrade step per link; stops at the first step that fails.
        /// </summary>
        public IResult Upgrade(DocumentSystemPlugin plugin)
        {
            var result = new CResult("PluginManager.Upgrade " + plugin.Name);
            try
            {
                var chain = plugin.CurrentVersion?.Chain() ?? new List<PluginVersion>();
                if (chain.Count == 0)
                    return result;
                int start = 0;
                if (Repository.PluginVersions.TryGetValue(plugin.Identifier, out var reached))
                    start = Math.Max(0, chain.ToList().FindIndex(v => v.Version.Equals(reached)));
                else
                {
                    // A first load: the host's application-version steps run first, until one is final.
                    foreach (var target in new[] { PrilaDex.Versions.Forte.ForteApplicationVersions.Forte2012_A, PrilaDex.Versions.Forte.ForteApplicationVersions.Forte2013 })
                    {
                        var step = plugin.UpgradeResources(target, out var final);
                        result.Check(step);
                        if (step.Error || final)
                            break;
                    }
                    Repository.PluginVersions[plugin.Identifier] = chain[0].Version;
                }
                for (int i = start + 1; i < chain.Count; i++)
                {
                    var step = plugin.UpgradeResources(chain[i - 1], chain[i]);
                    var link = new CResult(string.Format("{0} -> {1}", chain[i - 1], chain[i]));
                    link.Check(step);
                    result.Check(link);
                    if (step != null && step.Error)
                        break;
                    Repository.PluginVersions[plugin.Identifier] = chain[i].Version;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>Registers the actions and document provider of each of the plug-in's types, and their classification.</summary>
        public IResult Register(DocumentSystemPlugin plugin)
        {
            var result = new CResult("PluginManager.Register " + plugin.Name);
            foreach (var t in (plugin.DocumentTypes ?? Enumerable.Empty<IIdentifiableDocumentType>()).OfType<IRegistrableDocumentType>())
            {
                if (!Repository.DocumentTypes.TryGetValue(t.UniqueId, out var type))
                {
                    result.Add(new KeyNotFoundException("Typ dokumentów nie jest zainstalowany: " + t.UniqueId));
                    continue;
                }
                type.Actions.Clear();
                type.Actions.AddRange(t.Actions ?? Enumerable.Empty<RegistrableSupportedDocumentAction>());
                type.DocumentProviderType = t.DocumentProvider;
                var classification = (t as IClassifiableDocumentType)?.ClassificationUniqueId ?? Guid.Empty;
                if (classification != Guid.Empty && Repository.Classifications.TryGetValue(classification, out var c))
                    type.AddClassification(c);
            }
            return result;
        }

        /// <summary>The installed document types, in the order they were installed.</summary>
        public IList<DocumentsType> Types => Repository.DocumentTypes.Values.ToList();

        public DocumentsType FindType(string symbolOrName)
        {
            return Repository.DocumentTypes.Values.FirstOrDefault(t => Same(t.Symbol, symbolOrName) || Same(t.Name, symbolOrName) || Same(t.Id.GuidId.ToString(), symbolOrName));
        }

        public IList<RegisteredAction> ActionsOf(DocumentsType type) =>
            type == null ? new List<RegisteredAction>() : type.Actions.Select(a => new RegisteredAction(type, a)).ToList();

        public RegisteredAction FindAction(DocumentsType type, string action) =>
            ActionsOf(type).FirstOrDefault(a => Same(a.Symbol, action) || Same(a.Name, action) || Same(a.Id.ToString(), action));

        /// <summary>
        /// Performs the action (by symbol, name or Guid) registered for the type of the given documents,
        /// which must all be of one type.
        /// </summary>
        public IResult PerformAction(string action, IEnumerable<IIdentifier> documentIds, PerformActionArgs args = null)
        {
            var result = new CResult("PluginManager.PerformAction " + action);
            var ids = (documentIds ?? Enumerable.Empty<IIdentifier>()).ToList();
            var docs = ids.Select(id => Repository.Find(id)).ToList();
            if (ids.Count == 0)
                result.Add(new ArgumentException("Nie wskazano dokumentów."));
            else if (docs.Any(d => d == null))
                result.Add(new KeyNotFoundException("Nie znaleziono dokumentu: " + ids[docs.FindIndex(d => d == null)]));
            else if (docs.Select(d => d.DocumentTypeId).Distinct().Count() > 1)
                result.Add(new ArgumentException("Wskazane dokumenty są różnych typów."));
            else if (!Repository.DocumentTypes.TryGetValue(docs[0].DocumentTypeId, out var type))
                result.Add(new KeyNotFoundException("Typ dokumentu nie jest zainstalowany: " + docs[0].DocumentTypeId));
            else
                return PerformAction(type, action, docs.Select(d => d.Id).ToList(), args);
            return result;
        }

        /// <summary>Performs the action on the documents with these numbers (as the host's lists show them).</summary>
        public IResult PerformAction(string action, params int[] documentNumbers)
        {
            var ids = new List<IIdentifier>();
            foreach (var n in documentNumbers ?? new int[0])
            {
                var doc = Repository.Find(n);
                if (doc == null)
                {
                    var result = new CResult("PluginManager.PerformAction " + action);
                    result.Add(new KeyNotFoundException("Nie ma dokumentu nr " + n));
                    return result;
                }
                ids.Add(doc.Id);
            }
            return PerformAction(action, ids);
        }

        /// <summary>
        /// Performs the type's registered action on the documents (none for an action such as Create or
        /// Import): refused when the user lacks the type's right or an enable check of the action fails.
        /// </summary>
        public IResult PerformAction(DocumentsType type, string action, IList<IIdentifier> documentIds, PerformActionArgs args = null)
        {
            var result = new CResult("PluginManager.PerformAction " + action);
            try
            {
                var registered = FindAction(type, action);
                if (type == null)
                    throw new ArgumentNullException(nameof(type));
                if (registered == null)
                    throw new KeyNotFoundException(string.Format("Typ dokumentów {0} nie ma akcji {1}.", type.Name, action));
                if (!type.IsAuthorized)
                    throw new UnauthorizedAccessException(string.Format("Brak uprawnienia {0} do dokumentów typu {1}.", type.RequiredRight, type.Name));
                var ids = documentIds ?? new List<IIdentifier>();
                if (!registered.IsEnabled)
                    throw new InvalidOperationException(string.Format("Akcja {0} jest niedostępna.", registered.Name));
                if (registered.Definition.IsEnabledForData != null && !registered.Definition.IsEnabledForData(ids))
                    throw new InvalidOperationException(string.Format("Akcja {0} jest niedostępna dla wskazanych dokumentów.", registered.Name));
                if (registered.Definition.PerformAction == null)
                    throw new InvalidOperationException(string.Format("Akcja {0} nie ma obsługi.", registered.Name));
                result.Check(registered.Definition.PerformAction(ids, args ?? new PerformActionArgs()));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>A new document of the type made from a file by the type's provider (as the host's modules hand documents over).</summary>
        public IResult AddDocument(DocumentsType type, string file, out RepositoryDocument document)
        {
            var result = new CResult("PluginManager.AddDocument");
            document = null;
            try
            {
                if (type == null)
                    throw new ArgumentNullException(nameof(type));
                if (!type.IsAuthorized)
                    throw new UnauthorizedAccessException(string.Format("Brak uprawnienia {0} do dokumentów typu {1}.", type.RequiredRight, type.Name));
                var factory = type.DocumentProviderType == null ? null : Activator.CreateInstance(type.DocumentProviderType) as IDocumentsFactory;
                if (factory == null)
                    throw new InvalidOperationException("Nie można tworzyć dokumentów typu " + type.Name + ".");
                document = factory.CreateDocument(file);
                Repository.Log(document.Id, "Utworzono dokument z pliku " + file, PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes.CreateDocument.Id);
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// The columns of the type's list as its display definition names them (Column elements with the
        /// dimension's symbol), the nearest ancestor's definition when the type has none.
        /// </summary>
        public IList<KeyValuePair<IDimension, string>> Columns(DocumentsType type)
        {
            var columns = new List<KeyValuePair<IDimension, string>>();
            var display = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid;
            for (var t = type; t != null; t = Repository.DocumentTypes.TryGetValue(t.ParentId, out var parent) ? parent : null)
            {
                var attachment = t.Attachments.FirstOrDefault(a => a.ContentType?.Id?.GuidId == display);
                if (attachment == null)
                    continue;
                foreach (var column in System.Xml.Linq.XDocument.Load(attachment.Content).Descendants("Column"))
                {
                    var dimension = Repository.Dimensions.Values.FirstOrDefault(d => Same(d.Symbol, (string)column.Attribute("Dimension")));
                    if (dimension != null)
                        columns.Add(new KeyValuePair<IDimension, string>(dimension, (string)column.Attribute("Header") ?? dimension.Name));
                }
                break;
            }
            return columns;
        }

        /// <summary>The navigation elements of all loaded plug-ins.</summary>
        public IList<INavigationElement> Navigations() => plugins.SelectMany(p => p.Navigations()).ToList();

        /// <summary>The parameters of all loaded plug-ins, with their groups (null for the main group).</summary>
        public IList<ParameterEntry> Parameters()
        {
            var list = new List<ParameterEntry>();
            foreach (var p in plugins)
            {
                var groups = p.ParameterGroups();
                foreach (var pair in p.ParametersDefinitions())
                    foreach (var d in pair.Value ?? new List<ParameterDefinition>())
                        list.Add(new ParameterEntry { Group = groups.FirstOrDefault(g => g.Id == pair.Key), Definition = d });
            }
            return list;
        }

        /// <summary>Sets a parameter (by key) to a value of its type.</summary>
        public IResult SetParameter(string key, string value)
        {
            var result = new CResult("PluginManager.SetParameter " + key);
            var entry = Parameters().FirstOrDefault(e => Same(e.Definition.Key, key));
            if (entry == null)
                result.Add(new KeyNotFoundException("Nie ma parametru " + key));
            else if (entry.Definition.ValueType == typeof(bool) && !ParametersService.TryParseBool(value ?? "", out _))
                result.Add(new FormatException(string.Format("Parametr {0} przyjmuje wartość logiczną (true/false).", key)));
            else
                ParametersService.SetParameterValue(entry.Definition.Key, value);
            return result;
        }

        /// <summary>The menu items of all loaded plug-ins.</summary>
        public IList<IMenuItemToConnect> MenuItems() => plugins.SelectMany(p => p.MenuItems()).ToList();

        static void InstallElements(IEnumerable<InstallableDictionaryElement> elements, string kind)
        {
            foreach (var e in elements ?? Enumerable.Empty<InstallableDictionaryElement>())
                Repository.Elements[e.UniqueId] = new ElementRecord
                {
                    Id = e.UniqueId,
                    DictionaryId = e.DictionaryUniqueId,
                    Kind = kind,
                    Symbol = e.Symbol,
                    Name = e.Name,
                    Description = e.Description
                };
        }

        /// <summary>The host's own root of the document types.</summary>
        static void EnsureRootType()
        {
            var root = PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid;
            if (!Repository.DocumentTypes.ContainsKey(root))
                Repository.DocumentTypes[root] = new DocumentsType(root) { Symbol = "DOKUMENTY", Name = "Dokumenty" };
        }

        static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
