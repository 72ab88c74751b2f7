/*
 * Registers a document-system plugin with a fixed identifier and display name, a chain of plugin
 * versions and two menu items that need a loaded firm. Each menu click runs a conversion wizard
 * from another service and passes the wizard's result to Messenger.ShowResult. The version
 * properties nest: each one builds a PluginVersion from a Version and the property before it, and
 * CurrentVersion returns the newest link.
 */
namespace PrilaDex.Forte.DocumentsSystem.Plugin {
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using PrilaDex.DocumentsSystem;
  using PrilaDex.DocumentsSystem.Services.Plugins;
  using PrilaDex.Plugins;
  using Lorvomex.Common.Defs;

  public class EtdDocumentsSystemPlugin :
    DocumentSystemPlugin
    {
    public EtdDocumentsSystemPlugin()
      : base(true)
      {
      }

    public override Guid Identifier
      {
      // The Guid comes from a fixed literal, so every read returns an equal value.
      get { return new Guid("{A1C27165-6F32-41DF-8F0F-BFD958F7EC5C}"); }
      }

    public override String Name
      {
      get { return "Dokumenty e-deklaracji podatkowych"; }
      }

    protected override IResult PerformResourcesUpgrade(PluginVersion fromVersion, PluginVersion toVersion)
      {
      // Both version arguments are ignored. Whatever upgrade is requested, the method returns a
      // new CResult that carries only its own qualified method name.
      return new CResult("EtdDocumentsSystemPlugin.PerformResourcesUpgrade");
      }

    private PluginVersion ForteVersion
      {
      get { return new PluginVersion(new Version(1, 0, 0, 0)); }
      }

    private PluginVersion SymfERP_2014_1
      {
      get { return new PluginVersion(new Version(14, 10, 0, 0), ForteVersion); }
      }

    private PluginVersion SymfERP_2015
      {
      get { return new PluginVersion(new Version(15, 0, 1, 0), SymfERP_2014_1); }
      }

    private PluginVersion SymfERP_2019
      {
      get { return new PluginVersion(new Version(19, 0, 1, 0), SymfERP_2015); }
      }

    private PluginVersion SymfERP_2019_a
      {
      get { return new PluginVersion(new Version(19, 1, 1, 0), SymfERP_2019); }
      }

    private PluginVersion SymfERP_2019_1
      {
      get { return new PluginVersion(new Version(19, 10, 2, 0), SymfERP_2019_a); }
      }

    private PluginVersion SymfERP_2019_1d
      {
      get { return new PluginVersion(new Version(19, 14, 2, 0), SymfERP_2019_1); }
      }

    private PluginVersion SymfERP_2019_2
      {
      get { return new PluginVersion(new Version(19, 20, 1, 0), SymfERP_2019_1d); }
      }

    private PluginVersion SymfERP_2020
      {
      get { return new PluginVersion(new Version(20, 0, 2, 0), SymfERP_2019_2); }
      }

    private PluginVersion SymfERP_2020_1
      {
      get { return new PluginVersion(new Version(20, 10, 2, 0), SymfERP_2020); }
      }

    private PluginVersion SymfERP_2021
      {
      get { return new PluginVersion(new Version(21, 0, 2, 0), SymfERP_2020_1); }
      }

    private PluginVersion SymfERP_2021_1
      {
      get { return new PluginVersion(new Version(21, 10, 1, 0), SymfERP_2021); }
      }

    private PluginVersion SymfERP_2021_2
      {
      get { return new PluginVersion(new Version(21, 20, 1, 0), SymfERP_2021_1); }
      }

    public override PluginVersion CurrentVersion
      {
      get { return SymfERP_2021_2; }
      }

    protected override IList<IMenuItemToConnect> GetMenuItems()
      {
      // Both items are inserted with MenuItemInsertOrder.AsFirstChild and have no shortcut key.
      // Besides its click handler, each takes an enablement argument from
      // DocumentActionsDefinition.
      return new List<IMenuItemToConnect>
      {
        new FirmLoadedMenuItemToConnect("Migracja raportów JPK", null, _MigrateJpkReportsClick, Keys.None, MenuItemInsertOrder.AsFirstChild, DocumentActionsDefinition.JpkReportsMigrateEnabled),
        new FirmLoadedMenuItemToConnect("Migracja e-deklaracji podatkowych", null, _MigrateClick, Keys.None, MenuItemInsertOrder.AsFirstChild, DocumentActionsDefinition.TaxDeclarationsMigrateEnabled)
      };
      }

    private void _MigrateClick(object sender, EventArgs args)
      {
      Messenger.ShowResult(ElectronicTaxDeclarations.Service.TaxDeclarationWizardService.ConversionTaxDeclarationWizard());
      }

    /// <summary>
    /// As in _MigrateClick, sender and args are unused and the wizard's result goes straight to
    /// Messenger.ShowResult.
    /// </summary>
    private void _MigrateJpkReportsClick(object sender, EventArgs args)
      {
      Messenger.ShowResult(PrilaDex.JpkReports.Documents.Services.JpkReportWizardService.ConversionJpkReportWizard());
      }

    }
}
