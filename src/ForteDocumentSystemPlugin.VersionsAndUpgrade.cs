/*
 * Defines the plugin's release steps and the work done at each one. Each private version property
 * builds a new PluginVersion from a version number and the property before it, so the steps form a
 * chain that ends at CurrentVersion. The two PerformResourcesUpgrade overloads pick the step to
 * run by comparing the target version against these properties. Most steps reload display data and
 * filter schemas for document types from embedded XML strings. Each sub-result goes through
 * CResult.Check, and the first error returns at once. AuthorizeDocumentTypes registers each
 * document type with a permission chosen by its identifier. _EnsureRootLinkedWithMain attaches the
 * Main classification to the root type and classifies the documents not yet in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.Tools;
using PrilaDex.Versions.Forte;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using CID = Lorvomex.Common.Defs.CIdentifier;
using PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Lorvomex.Common.Users;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
  public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
  {
    /// <summary>
    /// Each getter builds a new PluginVersion whose second argument is the step before it, so this
    /// chain continues back through _SymfERP_2018_1a. Reading any step also builds every earlier
    /// step, because the previous property is evaluated as a constructor argument.
    /// </summary>
    private PluginVersion _SymfERP_2018_2
    {
      get
      {
        return new PluginVersion(new Version(18, 20, 1, 0), this._SymfERP_2018_1a);
      }
    }

    private PluginVersion _SymfERP_2019
    {
      get
      {
        return new PluginVersion(new Version(19, 0, 1, 0), this._SymfERP_2018_2);
      }
    }

    private PluginVersion _SymfERP_2019A
    {
      get
      {
        return new PluginVersion(new Version(19, 1, 1, 0), this._SymfERP_2019);
      }
    }

    private PluginVersion _SymfERP_20191
    {
      get
      {
        return new PluginVersion(new Version(19, 10, 2, 0), this._SymfERP_2019A);
      }
    }

    private PluginVersion _SymfERP_2019_1d
    {
      get
      {
        return new PluginVersion(new Version(19, 14, 1, 0), this._SymfERP_20191);
      }
    }

    private PluginVersion _SymfERP_2019_2
    {
      get
      {
        return new PluginVersion(new Version(19, 20, 1, 0), this._SymfERP_2019_1d);
      }
    }

    private PluginVersion _SymfERP_2020
    {
      get
      {
        return new PluginVersion(new Version(20, 0, 2, 0), this._SymfERP_2019_2);
      }
    }

    private PluginVersion _SymfERP_2020_1
    {
      get
      {
        return new PluginVersion(new Version(20, 10, 2, 0), this._SymfERP_2020);
      }
    }

    private PluginVersion _SymfERP_2020_4
    {
      get
      {
        return new PluginVersion(new Version(20, 40, 2, 0), this._SymfERP_2020_1);
      }
    }

    private PluginVersion _SymfERP_2020_5
    {
      get
      {
        return new PluginVersion(new Version(20, 50, 2, 0), this._SymfERP_2020_4);
      }
    }

    private PluginVersion _SymfERP_2021
    {
      get
      {
        return new PluginVersion(new Version(21, 0, 2, 0), this._SymfERP_2020_5);
      }
    }

    private PluginVersion _SymfERP_2021_1
    {
      get
      {
        return new PluginVersion(new Version(21, 10, 1, 0), this._SymfERP_2021);
      }
    }

    private PluginVersion _SymfERP_2021_2
    {
      get
      {
        return new PluginVersion(new Version(21, 20, 1, 0), this._SymfERP_2021_1);
      }
    }

    private PluginVersion _SymfERP_2022
    {
      get
      {
        return new PluginVersion(new Version(22, 0, 2, 0), this._SymfERP_2021_2);
      }
    }

    private PluginVersion _SymfERP_2024
    {
      get
      {
        return new PluginVersion(new Version(24, 0, 1, 0), this._SymfERP_2022);
      }
    }

    private PluginVersion _SymfERP_2025
    {
      get
      {
        return new PluginVersion(new Version(25, 0, 1, 0), this._SymfERP_2024);
      }
    }

    private PluginVersion _SymfERP_2025_1
    {
      get
      {
        return new PluginVersion(new Version(25, 10, 1, 0), this._SymfERP_2025);
      }
    }

    private PluginVersion _SymfERP_2026
    {
      get
      {
        return new PluginVersion(new Version(26, 0, 1, 0), this._SymfERP_2025_1);
      }
    }

    /// <summary>
    /// Returns the newest link, _SymfERP_2026. Because each getter calls the one before it, reading
    /// this builds the whole chain back to the earliest step.
    /// </summary>
    public override PluginVersion CurrentVersion
    {
      get
      {
        return this._SymfERP_2026;
      }
    }

    /// <summary>
    /// With no document types loaded, nothing is authorized and no call reaches the manager.
    /// </summary>
    public override void AuthorizeDocumentTypes()
    {
      if (this.DocumentTypes == null)
        return;

      var declarations = new[] { Types.Own.Declarations.Tax.Guid };
      var jpkTypes = new[] { Types.Jpk.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid
      };
      // Two left outer joins: each GroupJoin plus SelectMany with DefaultIfEmpty pairs a type with
      // its matching identifier, or with Guid.Empty when there is none. For example, a type whose
      // UniqueId equals JpkVat7.Guid finds no tax declaration match, so IsEdx is false, and one
      // JPK match, so IsJpk is true. A type in neither list yields one row with both flags false.
      var typesToAuthorize = DocumentTypes.GroupJoin(
        declarations, docType => docType.UniqueId, edxType => edxType, (docType, edx) => new { docType, edx })
          .SelectMany(withEdx => withEdx.edx.DefaultIfEmpty(), (withEdx, edxOrEmpty) => new { withEdx, edxOrEmpty })
          .GroupJoin(jpkTypes, edxPair => edxPair.withEdx.docType.UniqueId,
              jpkType => jpkType, (edxPair, jpk) => new { edxPair, jpk })
          .SelectMany(withJpk => withJpk.jpk.DefaultIfEmpty(), (withJpk, jpkOrEmpty) => new
          {
            docType = withJpk.edxPair.withEdx.docType,
            IsEdx = !Guid.Empty.Equals(withJpk.edxPair.edxOrEmpty),
            IsJpk = !Guid.Empty.Equals(jpkOrEmpty)
          });
      // The JPK flag is tested first, so a type found in both lists would get only the JPK
      // permission.
      foreach (var auth in typesToAuthorize)
      {
        // A JPK type gets one call with the JPK permission, a tax declaration type one with the
        // e-declaration permission, and any other type one without a permission.
        if (auth.IsJpk)
          DocumentsSystemManager.AuthorizeDocumentType(auth.docType.UniqueId, ApplicationFuncionality.None,
                               PermissionData.RDF_Permission_JpkAccess);
        else if (auth.IsEdx)
          DocumentsSystemManager.AuthorizeDocumentType(auth.docType.UniqueId, ApplicationFuncionality.None,
            PermissionData.RDF_Permission_EDeclarationAccess);
        else
          DocumentsSystemManager.AuthorizeDocumentType(auth.docType.UniqueId, ApplicationFuncionality.None);
      }
    }

    /// <summary>
    /// Upgrade keyed by application version rather than plugin version. Only the Forte2013 target
    /// sets final to true. Any other target, including Forte2012_A, leaves it false.
    /// </summary>
    protected override IResult PerformResourcesUpgrade(
      ApplicationVersion targetApplicationVersion, out bool final)
    {
      CResult result = new CResult("ForteDocumentSystemPlugin.PerformResourcesUpgrade");
      // Set before the try block so the out parameter is assigned on every path, including the
      // exception path.
      final = false;
      try
      {
        if (targetApplicationVersion.Equals(ForteApplicationVersions.Forte2012_A))
        {
          // Check merges the sub-result into result and reports its error state. On error the
          // method returns before final could be set.
          if (result.Check(ResourcesUpgradeTo2012A()).Error)
            return result;
        }
        else if (targetApplicationVersion.Equals(ForteApplicationVersions.Forte2013))
        {
          if (result.Check(ResourcesUpgradeTo2013()).Error)
            return result;

          final = true;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are stored in the result rather than rethrown, so callers see failures only
        // through the returned IResult.
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Runs the single step whose version equals toVersion. Each getter returns a new instance, so
    /// the match depends on how PluginVersion.Equals compares. A toVersion that matches no branch
    /// returns the result with nothing added.
    /// </summary>
    protected override IResult PerformResourcesUpgrade(PluginVersion fromVersion, PluginVersion toVersion)
    {
      CResult result = new CResult("ForteDocumentSystemPlugin.PerformResourcesUpgrade");

      try
      {
        if (toVersion.Equals(this._Forte_2013_1))
        {
          if (result.Check(ResourcesUpgradeTo20131()).Error)
            return result;
        }
        else if (toVersion.Equals(this._Forte_2014))
        {
          if (result.Check(ResourcesUpgradeTo2014()).Error)
            return result;
        }
        else if (toVersion.Equals(this._Forte_2014_a))
        {
          if (result.Check(ResourcesUpgradeTo2014a()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2015))
        {
          if (result.Check(ResourcesUpgradeTo2015()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2015_b))
        {
          if (result.Check(ResourcesUpgradeTo2015b()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2015_c))
        {
          if (result.Check(ResourcesUpgradeTo2015c()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2016_c))
        {
          if (result.Check(ResourcesUpgradeTo2016d()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2017))
        {
          // Hands the JPK upgrade the InstallDocumentType method as a delegate, along with the
          // dimensions from GetDimensions, so that helper installs types through this plugin.
          if (result.Check(JPKDocumentFunctionality.Instance
            .ResourcesUpgradeJPK(InstallDocumentType, GetDimensions())).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2018_a))
        {
          if (result.Check(ResourcesUpgradeTo2018a()).Error)
            return result;
        }
        else if(toVersion.Equals(this._SymfERP_2018_1a))
        {
          // Runs before the 2018_1a resource upgrade; if linking the root to Main fails, that
          // upgrade is not attempted.
          if (result.Check(this._EnsureRootLinkedWithMain()).Error)
            return result;

          if (result.Check(ResourcesUpgradeTo20181a()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2018_2))
        {
          if (result.Check(ResourcesUpgradeTo20182()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2019))
        {
          if (result.Check(ResourcesUpgradeTo2019()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2019A))
        {
          if (result.Check(ResourcesUpgradeTo2019A()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2019_1d))
        {
          if (result.Check(ResourcesUpgradeTo2019_1d()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2019_2))
        {
          if (result.Check(ResourcesUpgradeTo2019_2()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2020))
        {
          if (result.Check(ResourcesUpgradeTo2020()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2020_1))  
        {
          if (result.Check(ResourcesUpgradeTo2020_1()).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2020_4))
        {
          if (result.Check(JPKDocumentFunctionality.Instance
          .ResourcesUpgradeJPK20204(this.InstallDocumentType, this.GetDimensions())).Error)
            return result;
          // Display data is parsed from the embedded string through an XmlReader. Filters are read
          // with XmlSchema.Read and a null validation handler, so a malformed schema throws, and
          // the catch below records the exception.
          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error)
                return result;
          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Jpk.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkReportFilters), null))).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2020_5))
        {
        }
        else if (toVersion.Equals(this._SymfERP_2021))
        {
          if (result.Check(ResourcesUpgradeTo2021()).Error)
            return result;

          // Within this step, JPK display data and filters are reloaded after the shared 2021
          // upgrade and the JPK helper have run. Each type's display data is reloaded before its
          // filter, and the first error stops the rest.
          if (result.Check(ForteDocumentSystemPlugin.JPKDocumentFunctionality.Instance.ResourcesUpgradeJPK2021()).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Jpk.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkReportFilters), null))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkV7ReportType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkV7ReportFilters), null))).Error)
            return result;
		}
        else if (toVersion.Equals(this._SymfERP_2021_1))
        {
          // This step reloads only display data for JPK and JPK V7; their filters are left as the
          // earlier steps set them.
          if (result.Check(ResourcesUpgradeTo20211()).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkV7ReportType)))).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2021_2))
        {
          if (result.Check(ResourcesUpgradeTo20212()).Error)
            return result;

          // Reloads sale document display data after the general 2021_2 upgrade succeeds.
          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.SaleDocuments.Guid, XmlReader.Create(new StringReader(FortePluginResources.SaleDocType)))).Error)
            return result;
        }
        else if (toVersion.Equals(this._SymfERP_2024))
        {
          if (result.Check(ResourcesUpgradeTo2024()).Error)
            return result;

          // Reloads display data, then the filter, for purchase documents, sale documents, JPK and
          // JPK V7, in that order. If one fails, the types after it keep their earlier resources.
          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Foreign.PurchaseDocuments.Guid, XmlReader.Create(new StringReader(FortePluginResources.PurchaseDocType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Foreign.PurchaseDocuments.Guid, XmlSchema.Read(new StringReader(FortePluginResources.PurchaseDocFilters), null))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.SaleDocuments.Guid, XmlReader.Create(new StringReader(FortePluginResources.SaleDocType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Own.SaleDocuments.Guid, XmlSchema.Read(new StringReader(FortePluginResources.SalesDocFilters), null))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(Types.Jpk.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkReportFilters), null))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkV7ReportType)))).Error)
            return result;

          if (result.Check(this.PerformUpgradeDocumentsTypeFilter(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkV7ReportFilters), null))).Error)
            return result;

        }
        else if (toVersion.Equals(this._SymfERP_2025))
        {
            if (result.Check(ResourcesUpgradeTo2025()).Error)
                return result;

            if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Jpk.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkReportType)))).Error)
                return result;

            // Besides the JPK report, this step also refreshes display data for the tax
            // declaration type.
            if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(Types.Own.Declarations.Tax.Guid, XmlReader.Create(new StringReader(FortePluginResources.TaxDeclarationType)))).Error)
                return result;
        }
        else if (toVersion.Equals(this._SymfERP_2025_1))
        {
            // Refreshes only the JPK V7 display data and filter; no general upgrade method runs
            // for this step.
            if (result.Check(this.PerformUpgradeDocumentsTypeDisplayData(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlReader.Create(new StringReader(FortePluginResources.JpkV7ReportType)))).Error)
                return result;

            if (result.Check(this.PerformUpgradeDocumentsTypeFilter(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, XmlSchema.Read(new StringReader(FortePluginResources.JpkV7ReportFilters), null))).Error)
                return result;
        }
        else if (toVersion.Equals(this._SymfERP_2026))
        {
            if (result.Check(ResourcesUpgradeTo2026()).Error)
                return result;
        }
      }
      catch (Exception ex)
      {
        // Steps that finished before the exception stay applied; nothing here undoes them.
        result.Add(ex);
      }

      return result;
    }


    /// <summary>
    /// Attaches the Main classification to the root document type if it is missing, then classifies
    /// every document not yet in Main. Once Main is linked, later calls skip the whole block and
    /// change nothing.
    /// </summary>
    IResult _EnsureRootLinkedWithMain()
    {
      CResult result = new CResult("EnsureRootLinkedWithMain");

      IDocumentsType type = null;
      if (result.Check(FDocumentsTypes.GetDocumentsType(new CID(Elements.Root.Guid), out type)).Error)
        return result;

      // If the stored type is not a DocumentsType, nothing is changed and the result holds only
      // the lookup outcome.
      DocumentsType rootType = type as DocumentsType;
      if (rootType != null)
      {
        List<IClasification> clasifications = new List<IClasification>(rootType.Classifications);
        // Runs the body only when none of the root's classifications has the Main identifier.
        if (clasifications.FindAll(toCheck => toCheck.Id.GuidId == PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid).Count == 0)
        {
          IClasification mainClasification = null;
          if (result.Check(FClasifications.GetClasification(
            new CID(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid), out mainClasification)).Error)
            return result;

          // The classification is added to rootType, and the next line saves type; both names
          // refer to the same object, so the saved type includes Main.
          rootType.AddClassification(mainClasification);

          if (result.Check(FDocumentsTypes.SaveDocumentsType(type)).Error)
            return result;

          List<System.Guid> allDocuments = null;
          if (result.Check(FDocuments.GetAllDocumentsIds(out allDocuments)).Error)
            return result;

          List<IIdentifier> allMarked = null;
          if (result.Check(FClasifications.GetAllRecords(mainClasification.Id, out allMarked)).Error)
            return result;

          // Set difference of all document ids minus those already in Main, each wrapped as a CID.
          // For example, documents {A, B, C} with {B} marked give {A, C}. Except also removes
          // duplicate ids.
          List<IIdentifier> notMarked = new List<IIdentifier>(
            allDocuments.Except(allMarked.Select(i => i.GuidId)).Select(g => new CID(g)));

          // Classifies the remaining documents into Main with an empty dictionary as the third
          // argument. Its error is merged into the result, which is returned next.
          result.Check(FClasifications.ClasifyRecords(
            mainClasification.Id, notMarked, new Dictionary<IIdentifier, object>()));
        }
      }

      return result;
    }

  }
}
