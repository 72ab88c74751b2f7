// Stand-in for the host's data access used by the JPK getters: the identifier conditions, the
// documents table's columns, a container of one value, and the JPK document providers that read the
// reports of their type from the repository.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace Lorvomex.Common.Defs
{
    /// <summary>A container of one value.</summary>
    public partial class OneElementContainer<T>
    {
        public OneElementContainer(T param1) { Param1 = param1; }

        public T Param1 { get; }
    }
}

namespace PrilaDex.Documents
{
    public static partial class IdentifierUtilities
    {
        /// <summary>The condition "the document is one of these" (by Guid, or by number when the Guid is empty).</summary>
        public static IEnumerable<ICondition> MakeIdentifiersConditions(IEnumerable<IIdentifier> ids, DataColumn idColumn, DataColumn guidColumn)
        {
            return new ICondition[] { new IdentifiersCondition(ids) };
        }

        sealed class IdentifiersCondition : OneElementContainer<List<IIdentifier>>, ICondition
        {
            internal IdentifiersCondition(IEnumerable<IIdentifier> ids) : base(ids.Where(i => i != null).ToList()) { }

            public bool IsMetBy(RepositoryDocument document) =>
                Param1.Any(i => i.GuidId != Guid.Empty ? i.GuidId == document.Id.GuidId : i.Id == document.Id.Id);
        }
    }
}

namespace PrilaDex.Documents.DataSetDocuments
{
    /// <summary>The host's table of documents: its name and the columns of their number and Guid.</summary>
    public partial class DocumentsDataTable : DataTable
    {
        public DocumentsDataTable() : base("Documents")
        {
            IdColumn = Columns.Add("Id", typeof(int));
            GuidColumn = Columns.Add("Guid", typeof(Guid));
        }

        public DataColumn IdColumn { get; }
        public DataColumn GuidColumn { get; }
    }
}

namespace PrilaDex.DocumentsSystem
{
    /// <summary>The provider of JPK reports: reads the reports of its type from the repository.</summary>
    public partial class JpkReportProvider
    {
        /// <summary>The document type whose documents this provider reads.</summary>
        protected virtual Guid DocumentTypeGuid => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Guid;

        /// <summary>The documents of the type that meet every condition (the third argument, a sort order, is not used).</summary>
        public IResult GetDocuments(ref IList<IDocument> documents, IEnumerable<ICondition> conditions, object order)
        {
            CResult result = new CResult("GetDocuments");
            try
            {
                var conds = (conditions ?? Enumerable.Empty<ICondition>()).ToList();
                var found = Repository.Documents.Values
                    .Where(d => d.DocumentTypeId == DocumentTypeGuid && conds.All(c => c.IsMetBy(d)))
                    .OrderBy(d => d.Id.Id)
                    .Cast<IDocument>();
                documents = found.ToList();
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>A new report of this type made from a JPK XML file (as the host's modules make them).</summary>
        public virtual JpkReport CreateDocument(string xmlFile)
        {
            JpkReport report = NewReport();
            Fill(report, xmlFile);
            return Repository.Add(report);
        }

        protected virtual JpkReport NewReport() => new JpkReport();

        /// <summary>Reads the report's header: form code, period, taxpayer's NIP; keeps the file as its content.</summary>
        protected virtual void Fill(JpkReport report, string xmlFile)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(xmlFile);
            string T(string name) => doc.SelectSingleNode("//*[local-name()='Naglowek']/*[local-name()='" + name + "']")?.InnerText?.Trim();

            report.Name = Path.GetFileName(xmlFile);
            report.HyperLink = Path.GetFullPath(xmlFile);
            report.FormCode = T("KodFormularza");
            DateTime d;
            if (DateTime.TryParse(T("DataOd"), out d))
                report.FromDate = d;
            else if (int.TryParse(T("Rok"), out int year) && int.TryParse(T("Miesiac"), out int month))
                report.FromDate = new DateTime(year, month, 1);
            if (DateTime.TryParse(T("DataDo"), out d))
                report.ToDate = d;
            else if (report.FromDate.HasValue)
                report.ToDate = report.FromDate.Value.AddMonths(1).AddDays(-1);
            report.NIP = doc.SelectSingleNode("//*[local-name()='Podmiot1']//*[local-name()='NIP']")?.InnerText?.Trim();
            report.Module = T("NazwaSystemu");
            report.Attachments.Add(new Lorvomex.Host.Attachment
            {
                Name = report.Name,
                ContentTypeId = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid,
                Content = File.ReadAllBytes(xmlFile)
            });
            report.InternalStateId = new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid);
            // What the host keeps beside the file (e.g. the sequence number NUMER_KOLEJNY): root child elements named by a dimension symbol.
            DocumentKinds.ReadDimensions(report, System.Xml.Linq.XDocument.Load(xmlFile).Root);
        }
    }

    /// <summary>The provider of JPK V7 reports.</summary>
    public partial class JpkVat7ReportProvider : JpkReportProvider
    {
        protected override Guid DocumentTypeGuid => PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid;

        protected override JpkReport NewReport() => new JpkVat7Report();

        protected override void Fill(JpkReport report, string xmlFile)
        {
            base.Fill(report, xmlFile);
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(xmlFile);
            ((JpkVat7Report)report).IsNaturalPerson = doc.SelectSingleNode("//*[local-name()='Podmiot1']/*[local-name()='OsobaFizyczna']") != null;
        }
    }
}
