// Stand-in for the host's list filters: a filter XML (FilterSet / FilterGroup / FilterValue / <feature>)
// read into groups of feature filter values, and the listed document element type that lists the
// documents of a type in the in-memory repository that pass such a filter. A feature is a dimension,
// named by its node in the constants tree (DocumentsHierarchy.Dimensions.<name>). The host checks a
// received filter XML against the type's filter schema (an element for each filterable dimension, by its
// symbol) before it reads it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem.UI;

namespace PrilaDex.DocumentsSystem.UI
{
    public enum ListedDetailedElementFeatureFilterType
    {
        /// <summary>The element's value of the feature equals one of the values.</summary>
        ElementHasValue,
        /// <summary>The element has no value of the feature.</summary>
        ElementDoesntHaveValue
    }

    /// <summary>A feature (dimension) of listed elements.</summary>
    public partial class ListedDetailedElementFeature
    {
        public ListedDetailedElementFeature(string name, Guid dimension)
        {
            Name = name;
            Dimension = dimension;
        }

        public string Name { get; }
        public Guid Dimension { get; }
    }

    public partial interface IListedDetailedElementFeatureFilterValue
    {
        ListedDetailedElementFeature ParentFeature { get; }
        bool Matches(RepositoryDocument document);
    }

    public partial class SimpleObjetcsFeatureFilterValue : IListedDetailedElementFeatureFilterValue
    {
        public SimpleObjetcsFeatureFilterValue(ListedDetailedElementFeature parentFeature, List<object> values, ListedDetailedElementFeatureFilterType filterType)
        {
            ParentFeature = parentFeature;
            Values = values;
            FilterType = filterType;
        }

        public ListedDetailedElementFeature ParentFeature { get; }
        public List<object> Values { get; }
        public ListedDetailedElementFeatureFilterType FilterType { get; }

        public bool Matches(RepositoryDocument document)
        {
            object value;
            bool has = document.DimensionValues.TryGetValue(ParentFeature.Dimension, out value) && value != null;
            if (FilterType == ListedDetailedElementFeatureFilterType.ElementDoesntHaveValue)
                return !has;
            return has && Values.Any(v => SameValue(value, v));
        }

        /// <summary>Compares a stored value with a filter value (text from the filter XML: "1"/"0" for flags, numbers, text).</summary>
        static bool SameValue(object stored, object filter)
        {
            if (filter == null) return false;
            var text = Convert.ToString(filter, CultureInfo.InvariantCulture).Trim();
            if (stored is bool b)
                return text == (b ? "1" : "0") || string.Equals(text, b.ToString(), StringComparison.OrdinalIgnoreCase);
            if (stored is Enum || stored is short || stored is int || stored is long || stored is decimal || stored is double)
                return decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var n) && Convert.ToDecimal(stored, CultureInfo.InvariantCulture) == n;
            return string.Equals(Convert.ToString(stored, CultureInfo.InvariantCulture), text, StringComparison.Ordinal);
        }
    }

    /// <summary>A group of filter values: all of them must hold (RequireAllValues) or any one.</summary>
    public partial interface IListedDetailedElementFeatureGroupValue
    {
        bool RequireAllValues { get; }
        List<IListedDetailedElementFeatureFilterValue> FilterValues { get; }
    }

    public partial class ListedDetailedElementFeatureGroupValue : IListedDetailedElementFeatureGroupValue
    {
        public bool RequireAllValues { get; set; }
        public List<IListedDetailedElementFeatureFilterValue> FilterValues { get; } = new List<IListedDetailedElementFeatureFilterValue>();
    }

    /// <summary>A listed element: a document's identifier.</summary>
    public partial interface IListedDetailedElement
    {
        Guid Identifier { get; }
    }

    public partial class ListedDetailedElement : IListedDetailedElement
    {
        public ListedDetailedElement(Guid identifier) { Identifier = identifier; }
        public Guid Identifier { get; }
    }

    public partial interface IListedDetailedDocumentElementType
    {
        IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filter);
    }

    /// <summary>The documents of one type, listed from the repository.</summary>
    public partial class ListedDetailedDocumentElementType : IListedDetailedDocumentElementType
    {
        public ListedDetailedDocumentElementType(Guid documentType) { DocumentType = documentType; }

        public Guid DocumentType { get; }

        /// <summary>The documents of the type that pass every group of the filter (all documents of the type when there is no filter).</summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filter)
        {
            var res = new CResult("ListedDetailedDocumentElementType.GetElements");
            elements = new List<IListedDetailedElement>();
            try
            {
                foreach (var doc in Repository.Documents.Values.Where(d => d.DocumentTypeId == DocumentType).OrderBy(d => d.Id.Id))
                {
                    if (filter == null || filter.All(g => Matches(g, doc)))
                        elements.Add(new ListedDetailedElement(doc.Id.GuidId));
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        static bool Matches(IListedDetailedElementFeatureGroupValue group, RepositoryDocument doc)
        {
            if (group.FilterValues.Count == 0) return true;
            return group.RequireAllValues ? group.FilterValues.All(v => v.Matches(doc)) : group.FilterValues.Any(v => v.Matches(doc));
        }
    }

    public static partial class ListedDetailedDocumentElementTypeFactory
    {
        public static IListedDetailedDocumentElementType GetListedDetailedDocumentElementType(Guid documentType)
        {
            return new ListedDetailedDocumentElementType(documentType);
        }
    }
}

namespace PrilaDex.DocumentsSystem.Services
{
    public static partial class DocumentsTypesFilters
    {
        /// <summary>
        /// Reads a filter XML: each FilterGroup (attribute RequireAllValues "1"/"0") holds FilterValue elements,
        /// each naming one feature, either with the value as its text or with Operator and Value children.
        /// </summary>
        public static IResult GetListedDetailedFilter(IIdentifier documentsTypeId, string filterXml, out List<IListedDetailedElementFeatureGroupValue> filter)
        {
            var res = new CResult("DocumentsTypesFilters.GetListedDetailedFilter");
            filter = new List<IListedDetailedElementFeatureGroupValue>();
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(filterXml);
                CheckAgainstSchema(documentsTypeId, doc);
                foreach (XmlElement groupElement in doc.DocumentElement.GetElementsByTagName("FilterGroup"))
                {
                    var group = new ListedDetailedElementFeatureGroupValue { RequireAllValues = groupElement.GetAttribute("RequireAllValues") == "1" };
                    foreach (XmlElement valueElement in groupElement.GetElementsByTagName("FilterValue"))
                    {
                        foreach (XmlElement featureElement in valueElement.ChildNodes.OfType<XmlElement>())
                        {
                            var feature = new ListedDetailedElementFeature(featureElement.LocalName, DimensionGuid(featureElement.LocalName));
                            var valueChild = featureElement["Value"];
                            var value = valueChild != null ? valueChild.InnerText : featureElement.InnerText;
                            group.FilterValues.Add(new SimpleObjetcsFeatureFilterValue(feature, new List<object> { value }, ListedDetailedElementFeatureFilterType.ElementHasValue));
                        }
                    }
                    filter.Add(group);
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        /// <summary>
        /// Each FilterValue, its features written by their dimension symbols, must be valid against the
        /// filter schema the type has (none: not checked).
        /// </summary>
        static void CheckAgainstSchema(IIdentifier documentsTypeId, XmlDocument doc)
        {
            if (documentsTypeId == null || !Repository.DocumentTypes.TryGetValue(documentsTypeId.GuidId, out var type) || type.FilterSchema == null)
                return;
            var schemas = new XmlSchemaSet();
            schemas.Add(XmlSchema.Read(new StringReader(type.FilterSchema), null));
            schemas.Compile();
            var root = schemas.GlobalElements.Names.OfType<XmlQualifiedName>().First();
            foreach (XmlElement valueElement in doc.GetElementsByTagName("FilterValue"))
            {
                var filter = new XElement(XName.Get(root.Name, root.Namespace), valueElement.ChildNodes.OfType<XmlElement>()
                    .Select(f => new XElement(XName.Get(Dimension(f.LocalName, "Symbol") as string ?? f.LocalName, root.Namespace), (f["Value"] ?? f).InnerText)));
                new XDocument(filter).Validate(schemas, (s, e) =>
                    throw new XmlSchemaValidationException(string.Format("Filtr typu dokumentów {0} nie przyjmuje {1}: {2}", type.Name, filter, e.Message)));
            }
        }

        /// <summary>The Guid of the dimension named by the constants tree node DocumentsHierarchy.Dimensions.&lt;name&gt;.</summary>
        static Guid DimensionGuid(string name)
        {
            if (Dimension(name, "Guid") is Guid g) return g;
            throw new Exception("Nieznana cecha filtra: " + name);
        }

        /// <summary>A member (Guid, Symbol) of the constants tree node DocumentsHierarchy.Dimensions.&lt;name&gt;, null when there is none.</summary>
        static object Dimension(string name, string member)
        {
            const string prefix = "PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions";
            var asm = typeof(DocumentsTypesFilters).Assembly;
            var type = asm.GetType(prefix + "." + name) ?? asm.GetType(prefix + "+" + name);
            return type?.GetField(member)?.GetValue(null) ?? type?.GetProperty(member)?.GetValue(null);
        }
    }
}
