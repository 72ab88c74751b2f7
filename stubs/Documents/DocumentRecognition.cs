// Stand-in for the host's recognition of documents from their content (used when a file is imported
// and when an unknown document is made into a typed one): an invoice ("Faktura") or an order
// ("Zamowienie") is told apart by the parties' NIP ("Sprzedawca/NIP", "Nabywca/NIP") against the
// company's NIP (setting "Company.NIP"); the root's child elements named by a dimension's symbol give
// that dimension's value, as in the host's modules that hand documents over.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Lorvomex.Host;
using Types = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types;

namespace PrilaDex.DocumentsSystem
{
    public static partial class DocumentKinds
    {
        /// <summary>
        /// The document type the content is of: an invoice the company issued is a sale document, one
        /// issued to the company a purchase document; an order the company placed is an own order, one
        /// placed with the company a foreign order. Null when the content is not XML or not one of these.
        /// </summary>
        public static Guid? Recognize(byte[] content)
        {
            XElement root;
            try
            {
                using (var ms = new MemoryStream(content ?? new byte[0]))
                    root = XDocument.Load(ms).Root;
            }
            catch (XmlException)
            {
                return null;
            }
            var company = Nip(Session.Setting("Company.NIP"));
            if (string.IsNullOrEmpty(company))
                return null;
            bool seller = Nip(PartyNip(root, "Sprzedawca")) == company, buyer = Nip(PartyNip(root, "Nabywca")) == company;
            switch (root.Name.LocalName)
            {
                case "Faktura":
                    return buyer ? Types.Foreign.PurchaseDocuments.Guid : seller ? Types.Own.SaleDocuments.Guid : (Guid?)null;
                case "Zamowienie":
                    return buyer ? Types.Own.OwnOrders.Guid : seller ? Types.Foreign.ForeignOrders.Guid : (Guid?)null;
                default:
                    return null;
            }
        }

        static string PartyNip(XElement root, string party) =>
            (string)root.Elements().FirstOrDefault(e => e.Name.LocalName == party)?.Elements().FirstOrDefault(e => e.Name.LocalName == "NIP");

        static string Nip(string text) => text == null ? null : new string(text.Where(char.IsDigit).ToArray());

        /// <summary>Sets the dimension values that the root's child elements name by the dimension's symbol (a dictionary element by its symbol).</summary>
        public static void ReadDimensions(RepositoryDocument doc, XElement root)
        {
            foreach (var element in root.Elements())
            {
                var dimension = Repository.Dimensions.Values.FirstOrDefault(d => d.Symbol == element.Name.LocalName);
                if (dimension == null)
                    continue;
                var type = Nullable.GetUnderlyingType(dimension.ClrType) ?? dimension.ClrType;
                Guid id;
                if (type != typeof(Guid))
                    doc.Set(dimension.Id.GuidId, Convert.ChangeType(element.Value, type, System.Globalization.CultureInfo.InvariantCulture));
                else if (Guid.TryParse(element.Value, out id))
                    doc.Set(dimension.Id.GuidId, id);
                else
                    doc.Set(dimension.Id.GuidId, (Repository.Elements.Values.FirstOrDefault(e => e.DictionaryId == dimension.ElementKindId && e.Symbol == element.Value.Trim())
                        ?? throw new FormatException(string.Format("Słownik wymiaru {0} nie ma elementu {1}.", dimension.Symbol, element.Value))).Id);
            }
        }
    }
}
