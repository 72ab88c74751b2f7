// Stand-in for the host's migration wizards (tax e-declarations and JPK reports kept by the older
// modules): the wizard asks on the console for the folder the old module kept its XML files in and
// makes each file not migrated yet (no document of the type has its name) into a document of the
// type, through the type's provider; it reports how many it migrated.
using System;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;

namespace Lorvomex.Host
{
    internal static partial class MigrationWizard
    {
        internal static IResult Run(string name, Guid documentTypeId, IDocumentsFactory factory)
        {
            var result = new CResult(name);
            try
            {
                var folder = Session.Ask("Podaj folder z plikami XML do migracji (pusta = anuluj):").Trim().Trim('"');
                if (string.IsNullOrEmpty(folder))
                    return result;
                if (!Directory.Exists(folder))
                    throw new DirectoryNotFoundException("Nie znaleziono folderu " + folder + ".");
                int migrated = 0;
                foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    var fileName = Path.GetFileName(file);
                    if (Repository.Documents.Values.Any(d => d.DocumentTypeId == documentTypeId && d.Name == fileName))
                        continue;
                    try
                    {
                        var doc = factory.CreateDocument(file);
                        Repository.Log(doc.Id, "Zmigrowano z pliku " + file, PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes.CreateDocument.Id);
                        migrated++;
                    }
                    catch (Exception e)
                    {
                        result.Add(new InvalidDataException(string.Format("Pliku {0} nie zmigrowano: {1}", fileName, e.Message), e));
                    }
                }
                result.AddUserInfo(string.Format("Zmigrowano dokumentów: {0}.", migrated));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}

namespace PrilaDex.ElectronicTaxDeclarations.Service
{
    public static partial class TaxDeclarationWizardService
    {
        public static IResult ConversionTaxDeclarationWizard() =>
            MigrationWizard.Run("TaxDeclarationWizardService.ConversionTaxDeclarationWizard",
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Guid, new TaxDeclarationProvider());
    }
}

namespace PrilaDex.JpkReports.Documents.Services
{
    public static partial class JpkReportWizardService
    {
        public static IResult ConversionJpkReportWizard() =>
            MigrationWizard.Run("JpkReportWizardService.ConversionJpkReportWizard",
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.Guid, new JpkReportProvider());
    }
}
