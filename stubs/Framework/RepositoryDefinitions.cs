// Stand-in for the host's repository of definitions (the part of Lorvomex.Host.Repository that the
// plug-in framework fills): document types, dimensions, classification definitions and
// classifications, dictionaries and their elements (statuses, actions, link types, ...), operation
// types, login presentation types and the resources version each plug-in reached. In memory for the
// life of the session, like the documents.
using System;
using System.Collections.Generic;
using Lorvomex.Common.StructTree.Struct;
using PrilaDex.Documents;

namespace Lorvomex.Host
{
    /// <summary>A dictionary of the repository.</summary>
    public partial class DictionaryRecord
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsEditable { get; set; }
    }

    /// <summary>An element of a dictionary, or of one of the host's own lists (Kind says which: Action, Status, ...).</summary>
    public partial class ElementRecord
    {
        public Guid Id { get; set; }
        public Guid DictionaryId { get; set; }
        public string Kind { get; set; }
        public string Symbol { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public override string ToString() => Name;
    }

    public static partial class Repository
    {
        public static readonly Dictionary<Guid, DocumentsType> DocumentTypes = new Dictionary<Guid, DocumentsType>();
        public static readonly Dictionary<Guid, IDimension> Dimensions = new Dictionary<Guid, IDimension>();
        public static readonly Dictionary<Guid, CClasificationDef> ClassificationDefs = new Dictionary<Guid, CClasificationDef>();
        public static readonly Dictionary<Guid, CClasification> Classifications = new Dictionary<Guid, CClasification>();
        public static readonly Dictionary<Guid, DictionaryRecord> Dictionaries = new Dictionary<Guid, DictionaryRecord>();
        public static readonly Dictionary<Guid, ElementRecord> Elements = new Dictionary<Guid, ElementRecord>();
        public static readonly Dictionary<Guid, string> OperationTypes = new Dictionary<Guid, string>();
        public static readonly Dictionary<Guid, string> LoginPresentationTypes = new Dictionary<Guid, string>();

        /// <summary>The resources version each plug-in (by its Identifier) has been upgraded to.</summary>
        public static readonly Dictionary<Guid, Version> PluginVersions = new Dictionary<Guid, Version>();

        /// <summary>The name of an element (action, status, ...), or its Guid when it is not installed.</summary>
        public static string ElementName(Guid id) => Elements.TryGetValue(id, out var e) ? e.Name : id.ToString();

        /// <summary>Clears the definitions (a new, empty database).</summary>
        public static void ResetDefinitions()
        {
            DocumentTypes.Clear();
            Dimensions.Clear();
            ClassificationDefs.Clear();
            Classifications.Clear();
            Dictionaries.Clear();
            Elements.Clear();
            OperationTypes.Clear();
            LoginPresentationTypes.Clear();
            PluginVersions.Clear();
        }
    }
}
