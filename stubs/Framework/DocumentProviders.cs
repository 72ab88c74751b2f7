// Stand-in for the host's document providers and document controls of the plug-in's document types:
// a provider reads the documents of its type from the in-memory repository (those that meet the
// given conditions) and makes a new document of its type from a file, as the host's modules hand
// documents over; the controls are the plain WinForms controls the host would show a document in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Documents
{
    /// <summary>Makes a new document of the provider's type from a file.</summary>
    public partial interface IDocumentsFactory
    {
        RepositoryDocument CreateDocument(string file);
    }
}

namespace PrilaDex.DocumentsSystem
{
    /// <summary>The provider of one document type's documents.</summary>
    public abstract partial class DocumentsTypeProvider : IDocumentsProvider, IDocumentsFactory
    {
        protected abstract Guid DocumentTypeGuid { get; }

        protected virtual bool IsOfType(RepositoryDocument document) => document.DocumentTypeId == DocumentTypeGuid;

        /// <summary>The documents of the type that meet every condition (the order argument is not used).</summary>
        public IResult GetDocuments(ref IList<IDocument> documents, IEnumerable<ICondition> conditions, object order)
        {
            var result = new CResult("GetDocuments");
            try
            {
                var conds = (conditions ?? Enumerable.Empty<ICondition>()).ToList();
                documents = Repository.Documents.Values
                    .Where(d => IsOfType(d) && conds.All(c => c.IsMetBy(d)))
                    .OrderBy(d => d.Id.Id)
                    .Cast<IDocument>()
                    .ToList();
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// A new document of the type: named after the file, whose content becomes its data attachment;
        /// the root's child elements named by a dimension's symbol give that dimension's value (a dictionary element by its symbol).
        /// </summary>
        public virtual RepositoryDocument CreateDocument(string file)
        {
            var doc = NewDocument(File.ReadAllBytes(file), Path.GetFileName(file));
            DocumentKinds.ReadDimensions(doc, System.Xml.Linq.XDocument.Load(file).Root);
            return Repository.Add(doc);
        }

        protected virtual RepositoryDocument NewDocument(byte[] content, string name)
        {
            var doc = DocumentKinds.Create(DocumentTypeGuid)
                ?? throw new InvalidOperationException("Nie można tworzyć dokumentów tego typu.");
            doc.Name = name;
            doc.Attachments.Add(new Lorvomex.Host.Attachment
            {
                Name = name,
                ContentTypeId = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid,
                Content = content
            });
            return doc;
        }
    }

    /// <summary>The root of the types: every document of the repository; it makes none itself.</summary>
    public partial class RootDocumentsProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid;
        protected override bool IsOfType(RepositoryDocument document) => true;
        protected override RepositoryDocument NewDocument(byte[] content, string name) =>
            throw new InvalidOperationException("Dokument musi mieć określony typ.");
    }

    public partial class ArchiveDocumentsProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Archive.Guid;
    }

    public partial class PurchaseDocumentProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid;
    }

    public partial class ForeignOrderProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid;
    }

    public partial class OwnOrderProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Own.OwnOrders.Guid;
    }

    public partial class SaleDocumentProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Own.SaleDocuments.Guid;
    }

    public partial class SendingInvoicesAgreementProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid;
    }

    public partial class UnknownDocumentsProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Others.UnknownDocuments.Guid;
    }

    public partial class ZusDeclarationProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Own.Declarations.Zus.Guid;
    }

    /// <summary>Tax declarations: made from their XML (form code, period, tax office read from it).</summary>
    public partial class TaxDeclarationProvider : DocumentsTypeProvider
    {
        protected override Guid DocumentTypeGuid => DocumentsHierarchy.Types.Own.Declarations.Tax.Guid;

        protected override RepositoryDocument NewDocument(byte[] content, string name) => new TaxDeclaration(content, name, "");
    }

    /// <summary>JPK reports are made by the JPK provider's own CreateDocument.</summary>
    public partial class JpkReportProvider : IDocumentsFactory
    {
        RepositoryDocument IDocumentsFactory.CreateDocument(string file) => CreateDocument(file);
    }
}

namespace PrilaDex.DocumentsSystem.UI
{
    public partial class EDeclarationDocControl : UserControl { }
}

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public partial class ArchiveDocControl : UserControl { }
    public partial class NewPurchaseDocControl : UserControl { }
    public partial class PurchaseDocControl : UserControl { }
    public partial class NewForeignOrderDocControl : UserControl { }
    public partial class ForeignOrderDocControl : UserControl { }
    public partial class OwnOrderDocControl : UserControl { }
    public partial class SalesDocControl : UserControl { }
    public partial class SendingDocsAgreementControl : UserControl { }
    public partial class UnknownDocControl : UserControl { }
    public partial class ZusDeclarationDocControl : UserControl { }
}

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesPanel
{
    public partial class JpkReportDocControl : UserControl { }
    public partial class JpkV7ReportDocControl : UserControl { }
}
