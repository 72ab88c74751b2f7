// Stand-in for the host's structure services (Lorvomex.Common.StructTree.Struct): dimensions,
// dictionary elements, classification definitions and classifications with their classified
// records. Each service reads and writes the definitions part of the in-memory repository
// (Lorvomex.Host.Repository); a definition is handed out as a copy, so a change counts once saved.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>A dimension: a named value of a CLR type, or of a dictionary's elements.</summary>
    public partial interface IDimension
    {
        IIdentifier Id { get; }
        string Symbol { get; }
        string Name { get; }
        Guid ElementKindId { get; }
        System.Type ClrType { get; }
        bool AllowNull { get; }
    }

    /// <summary>A dimension as a classification definition lists it.</summary>
    public partial interface IClasificationDimension : IDimension
    {
    }

    /// <summary>The host's dimension object.</summary>
    public partial class CDimension : IClasificationDimension
    {
        public CDimension(Guid id, string symbol, string name, Guid elementKindId, System.Type clrType, bool allowNull)
        {
            Id = new CIdentifier(id);
            Symbol = symbol;
            Name = name;
            ElementKindId = elementKindId;
            ClrType = clrType;
            AllowNull = allowNull;
        }

        public IIdentifier Id { get; }
        public string Symbol { get; }
        public string Name { get; }
        public Guid ElementKindId { get; }
        public System.Type ClrType { get; }
        public bool AllowNull { get; }

        public override string ToString() => Name;
    }

    /// <summary>A stored dimension taken into a classification definition.</summary>
    public partial class CClasificationDimension : IClasificationDimension
    {
        readonly IDimension dimension;

        public CClasificationDimension(IDimension dimension)
        {
            this.dimension = dimension ?? throw new ArgumentNullException(nameof(dimension));
        }

        public IIdentifier Id => dimension.Id;
        public string Symbol => dimension.Symbol;
        public string Name => dimension.Name;
        public Guid ElementKindId => dimension.ElementKindId;
        public System.Type ClrType => dimension.ClrType;
        public bool AllowNull => dimension.AllowNull;

        public override string ToString() => Name;
    }

    /// <summary>A classification definition: the dimensions its classified records carry.</summary>
    public partial interface IClasificationDef
    {
        IIdentifier Id { get; }
        string Name { get; }
        string Description { get; }
        List<IClasificationDimension> ClasificationDimensions { get; set; }
        IEnumerable<IIdentifier> DimensionsIds { get; }
    }

    public partial class CClasificationDef : IClasificationDef
    {
        public CClasificationDef(IIdentifier id, string name, string description, string symbol, string shortName, Guid parentId, IEnumerable<IClasificationDimension> dimensions)
        {
            Id = id;
            Name = name;
            Description = description;
            Symbol = symbol;
            ShortName = shortName;
            ParentId = parentId;
            ClasificationDimensions = (dimensions ?? Enumerable.Empty<IClasificationDimension>()).ToList();
        }

        public IIdentifier Id { get; }
        public string Name { get; }
        public string Description { get; }
        public string Symbol { get; }
        public string ShortName { get; }
        public Guid ParentId { get; }
        public List<IClasificationDimension> ClasificationDimensions { get; set; }
        public IEnumerable<IIdentifier> DimensionsIds => ClasificationDimensions.Where(d => d != null).Select(d => d.Id);

        internal CClasificationDef Copy() =>
            new CClasificationDef(Id, Name, Description, Symbol, ShortName, ParentId, ClasificationDimensions);
    }

    /// <summary>A classification: made by a definition, it holds the classified records (documents) and their values.</summary>
    public partial interface IClasification
    {
        IIdentifier Id { get; }
        IIdentifier DefinitionId { get; }
        string Name { get; }
        string Description { get; }
    }

    public partial class CClasification : IClasification
    {
        public CClasification(IIdentifier id, IIdentifier definitionId, string name, string description, string entity, string tableName, bool isSystem)
        {
            Id = id;
            DefinitionId = definitionId;
            Name = name;
            Description = description;
            Entity = entity;
            TableName = tableName;
            IsSystem = isSystem;
        }

        public IIdentifier Id { get; }
        public IIdentifier DefinitionId { get; }
        public string Name { get; }
        public string Description { get; }
        public string Entity { get; }
        public string TableName { get; }
        public bool IsSystem { get; }

        /// <summary>The classified records (by Guid) and the value each was classified with.</summary>
        public Dictionary<Guid, object> Records { get; } = new Dictionary<Guid, object>();

        public override string ToString() => Name;
    }

    /// <summary>Dimensions of the repository.</summary>
    public static partial class FDimensions
    {
        public static IResult Save(IDimension dimension)
        {
            var result = new CResult("FDimensions.Save");
            if (dimension?.Id == null)
                result.Add(new ArgumentNullException(nameof(dimension)));
            else
                Repository.Dimensions[dimension.Id.GuidId] = dimension;
            return result;
        }

        public static IResult GetDimension(IIdentifier id, out IDimension dimension)
        {
            var result = new CResult("FDimensions.GetDimension");
            dimension = null;
            if (id == null || !Repository.Dimensions.TryGetValue(id.GuidId, out dimension))
                result.Add(new KeyNotFoundException("Nie znaleziono wymiaru o identyfikatorze: " + id));
            return result;
        }

        public static IResult DimensionExists(IIdentifier id, out bool exists)
        {
            exists = id != null && Repository.Dimensions.ContainsKey(id.GuidId);
            return new CResult("FDimensions.DimensionExists");
        }
    }

    /// <summary>Dictionary elements of the repository.</summary>
    public static partial class FElements
    {
        public static IResult ElementExists(IIdentifier id, out bool exists)
        {
            exists = id != null && Repository.Elements.ContainsKey(id.GuidId);
            return new CResult("FElements.ElementExists");
        }
    }

    /// <summary>Classification definitions, classifications and their classified records.</summary>
    public static partial class FClasifications
    {
        public static IResult ClasificationDefExists(IIdentifier id, ref bool exists)
        {
            exists = id != null && Repository.ClassificationDefs.ContainsKey(id.GuidId);
            return new CResult("FClasifications.ClasificationDefExists");
        }

        public static IResult GetClasificationDef(IIdentifier id, out IClasificationDef definition)
        {
            definition = id != null && Repository.ClassificationDefs.TryGetValue(id.GuidId, out var stored) ? stored.Copy() : null;
            return new CResult("FClasifications.GetClasificationDef");
        }

        /// <summary>Stores the definition; each dimension is listed once and must be a stored dimension.</summary>
        public static CResult SaveClasificationDef(IClasificationDef definition)
        {
            var result = new CResult("FClasifications.SaveClasificationDef");
            try
            {
                if (definition?.Id == null)
                    throw new ArgumentNullException(nameof(definition));
                var dimensions = new List<IClasificationDimension>();
                foreach (var d in definition.ClasificationDimensions ?? new List<IClasificationDimension>())
                {
                    if (d == null)
                        throw new ArgumentException("Definicja klasyfikacji " + definition.Name + " zawiera pusty wymiar.");
                    if (!Repository.Dimensions.ContainsKey(d.Id.GuidId))
                        throw new KeyNotFoundException(string.Format("Definicja klasyfikacji {0} zawiera niezapisany wymiar {1}.", definition.Name, d.Name));
                    if (dimensions.All(x => x.Id.GuidId != d.Id.GuidId))
                        dimensions.Add(d);
                }
                var old = Repository.ClassificationDefs.TryGetValue(definition.Id.GuidId, out var o) ? o : null;
                Repository.ClassificationDefs[definition.Id.GuidId] = new CClasificationDef(definition.Id, definition.Name, definition.Description,
                    (definition as CClasificationDef)?.Symbol ?? old?.Symbol, (definition as CClasificationDef)?.ShortName ?? old?.ShortName,
                    (definition as CClasificationDef)?.ParentId ?? Guid.Empty, dimensions);
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult ClasificationExists(IIdentifier id, ref bool exists)
        {
            exists = id != null && Repository.Classifications.ContainsKey(id.GuidId);
            return new CResult("FClasifications.ClasificationExists");
        }

        public static IResult AddClasification(IIdentifier definitionId, Guid id, string name, string description, string entity, string tableName, bool isSystem, out IIdentifier newId)
        {
            var result = new CResult("FClasifications.AddClasification");
            newId = null;
            if (definitionId == null || !Repository.ClassificationDefs.ContainsKey(definitionId.GuidId))
            {
                result.Add(new KeyNotFoundException("Nie znaleziono definicji klasyfikacji: " + definitionId));
                return result;
            }
            var old = Repository.Classifications.TryGetValue(id, out var o) ? o : null;
            var clasification = new CClasification(new CIdentifier(id), definitionId, name, description, entity, tableName, isSystem);
            if (old != null)
                foreach (var r in old.Records) clasification.Records[r.Key] = r.Value;
            Repository.Classifications[id] = clasification;
            newId = clasification.Id;
            return result;
        }

        /// <summary>The classification with this id.</summary>
        public static IResult GetClasification(IIdentifier id, out IClasification clasification)
        {
            var result = new CResult("FClasifications.GetClasification");
            clasification = FindClasification(id);
            if (clasification == null)
                result.Add(new KeyNotFoundException("Nie znaleziono klasyfikacji: " + id));
            return result;
        }

        public static IResult GetAllRecords(IIdentifier clasificationId, out List<IIdentifier> records)
        {
            var result = new CResult("FClasifications.GetAllRecords");
            records = new List<IIdentifier>();
            var c = FindClasification(clasificationId);
            if (c == null)
                result.Add(new KeyNotFoundException("Nie znaleziono klasyfikacji: " + clasificationId));
            else
                records.AddRange(c.Records.Keys.Select(g => (IIdentifier)new CIdentifier(g)));
            return result;
        }

        public static IResult ClasifyRecords(IIdentifier clasificationId, List<IIdentifier> records, Dictionary<IIdentifier, object> values)
        {
            var result = new CResult("FClasifications.ClasifyRecords");
            var c = FindClasification(clasificationId);
            if (c == null)
            {
                result.Add(new KeyNotFoundException("Nie znaleziono klasyfikacji: " + clasificationId));
                return result;
            }
            foreach (var r in records ?? new List<IIdentifier>())
                c.Records[r.GuidId] = values != null && values.TryGetValue(r, out var v) ? v : null;
            return result;
        }

        static CClasification FindClasification(IIdentifier id)
        {
            if (id == null) return null;
            return Repository.Classifications.TryGetValue(id.GuidId, out var c) ? c : null;
        }
    }
}
