/*
 * Checks the document-system plug-in end to end through a Host. Each test builds a host: either a
 * default one, or one with load: false so that the test installs, loads or upgrades the plug-in
 * itself through host.Manager. The tests then read the static Repository dictionaries and the
 * manager's views of types, actions, parameters, columns and navigations. Before an upgrade, tests
 * also edit the repository directly, seeding documents or removing records, so the upgrade steps
 * have something to create or classify. The nested subclass exposes the protected
 * application-version step, and two helpers turn a symbol into its parent's symbol and a type's
 * attachment into text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.Forte.DocumentsSystem.Plugin;
using PrilaDex.Versions.Forte;
using Xunit;
using Hierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

public class PluginTests
{
    /// <summary>
    /// Name of the data-access command the upgrade's last step runs. Tests register a handler under
    /// this name to count its runs or to make it fail.
    /// </summary>
    const string FinalizeCommand = "NonQuery_FinalizeUpgrade_20205_2021";

    /// <summary>The plug-in with its application-version upgrade step callable, as the plug-in manager calls it.</summary>
    class UpgradableForte : ForteDocumentSystemPlugin
    {
        /// <summary>
        /// Passes straight through to the protected step, so a test can call it with any target
        /// version and read back the final flag.
        /// </summary>
        public IResult UpgradeTo(ApplicationVersion target, out bool final) => PerformResourcesUpgrade(target, out final);
    }

    /// <summary>
    /// Finds the type through the manager, then looks its ParentId up in the repository. A parent
    /// id with no stored type yields null, which is how the top-level branches in the first test
    /// read as having no parent.
    /// </summary>
    static string Parent(Host host, string symbol) =>
        Repository.DocumentTypes.TryGetValue(host.Manager.FindType(symbol).ParentId, out var parent) ? parent.Symbol : null;

    /// <summary>
    /// Single() throws unless the type has exactly one attachment, so every assertion using this
    /// also proves the display definition is stored as one attachment.
    /// </summary>
    static string Display(Guid type) =>
        new StreamReader(Repository.DocumentTypes[type].Attachments.Single().Content).ReadToEnd();

    [Fact]
    public void InstallPublishesTheDocumentTypeTreeWithActions()
    {
        // Unlike the load: false hosts below, this host is used as built; the test installs
        // nothing and only reads what is published.
        using (var host = new Host())
        {
            // The top-level branches name no parent (the host shows them under its root); JPK names the root.
            var tree = new Dictionary<string, string>
            {
                ["WLASNE"] = null, ["SPRZEDAZ"] = "WLASNE", ["ZAM_WLASNE"] = "WLASNE", ["DEKLARACJE"] = "WLASNE",
                ["DEK_ZUS"] = "DEKLARACJE", ["ZUS_ROZL"] = "DEK_ZUS", ["DRA"] = "ZUS_ROZL", ["ZUS_ZGL"] = "DEK_ZUS", ["ZUA"] = "ZUS_ZGL",
                ["DEK_POD"] = "DEKLARACJE", ["OBCE"] = null, ["ZAKUP"] = "OBCE", ["ZAM_OBCE"] = "OBCE",
                ["JPK"] = "DOKUMENTY", ["JPK_V7"] = "JPK", ["INNE"] = null, ["UMOWY_EF"] = "INNE", ["NIEZNANE"] = "INNE", ["ARCHIWUM"] = "DOKUMENTY"
            };
            // A null expected value passes only when the parent lookup misses. JPK and ARCHIWUM
            // expect DOKUMENTY, a symbol that is not itself a key of this tree.
            foreach (var link in tree)
                Assert.Equal(link.Value, Parent(host, link.Key));
            var published = host.Forte.DocumentTypes.Select(t => t.UniqueId).ToList();
            // Distinct keeps one entry per id, so any duplicate published id makes the two counts
            // differ.
            Assert.Equal(published.Count, published.Distinct().Count());

            // The purchase type serves as the sample. Its accept action must carry the name of the
            // dictionary element it comes from, and the purchase classification's definition must
            // include the accepted dimension.
            var purchase = Repository.DocumentTypes[Hierarchy.Types.Foreign.PurchaseDocuments.Guid];
            Assert.Contains(host.Manager.ActionsOf(purchase), a => a.Symbol == "AKCEPTUJ" && a.Name == Repository.ElementName(Hierarchy.Dictionaries.Actions.Elements.Accept.Guid));
            Assert.NotEmpty(purchase.SupportedStatuses);
            Assert.Contains(purchase.Classifications, c => c.Id.GuidId == Hierarchy.Classifications.PurchaseDocuments.Guid);
            Assert.True(Repository.Dimensions.ContainsKey(Hierarchy.Dimensions.IsAccepted.Guid));
            Assert.Contains(Repository.ClassificationDefs[Hierarchy.Classifications.PurchaseDocuments.Definition.Guid].DimensionsIds, d => d.GuidId == Hierarchy.Dimensions.IsAccepted.Guid);
            // Each listed kind needs at least one installed element, so a dictionary that installs
            // nothing fails here.
            foreach (var kind in new[] { "AttachmentContentType", "SubjectRole", "LinkType", "StatusType", "Status", "Action", "DictionaryElement" })
                Assert.Contains(Repository.Elements.Values, e => e.Kind == kind);
            Assert.True(Repository.Dictionaries.Count > 0);
            Assert.True(Repository.OperationTypes.ContainsKey(Hierarchy.OperationTypes.CreateDocument.Id));
            Assert.True(Repository.LoginPresentationTypes.Count > 0);
        }
    }

    [Fact]
    public void UpgradeWalksTheChainClassifiesDocumentsAndRunsTheFinalisingCommand()
    {
        // load: false leaves the plug-in out, so the test installs it itself and then rewinds the
        // stored version to drive the whole upgrade chain.
        using (var host = new Host(load: false))
        {
            Assert.False(host.Manager.Install(host.Forte).Error);
            var chain = host.Forte.CurrentVersion.Chain().Select(v => v.Version).ToList();
            // OrderBy yields the same sequence only when the chain already runs oldest first, so
            // this proves the steps are in ascending order.
            Assert.Equal(chain.OrderBy(v => v), chain);
            // A repository at 2016.1a with documents, whose root type is not linked with the Main classification.
            Repository.PluginVersions[host.Forte.Identifier] = new Version(16, 11, 1, 0);
            // With both JPK types removed, the asserts after the upgrade can only pass if a step
            // creates them again, with their filter schema and display.
            Repository.DocumentTypes.Remove(Hierarchy.Types.Jpk.JpkVat7.Guid);
            Repository.DocumentTypes.Remove(Hierarchy.Types.Jpk.Guid);
            // These two documents are the only ones in the repository, so the Main classification
            // must end up holding exactly their ids.
            var documents = new[] { Hierarchy.Types.Foreign.PurchaseDocuments.Guid, Hierarchy.Types.Own.SaleDocuments.Guid }
                .Select(t => Repository.Add(new RepositoryDocument { DocumentTypeId = t })).ToList();
            var runs = 0;
            // The handler takes the place of the command's execution. It counts calls and returns
            // a result with no error, so the upgrade can finish and the test can see the command
            // ran once.
            DALFRegistration.Register("SCTReservedAnyEntity", FinalizeCommand, r => { runs++; return new CResult(r.CommandName); });

            Assert.False(host.Manager.Upgrade(host.Forte).Error);

            // After a successful walk the stored version is the chain's end, 26.0.1.0.
            Assert.Equal(new Version(26, 0, 1, 0), Repository.PluginVersions[host.Forte.Identifier]);
            Assert.Equal(1, runs);
            var main = Repository.Classifications[Hierarchy.Classifications.Main.Guid];
            // The repository's root document type must now be linked with Main, the link the
            // seeded state lacked.
            Assert.Contains(Repository.DocumentTypes[PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid].Classifications, c => c.Id.GuidId == main.Id.GuidId);
            Assert.Equal(documents.Select(d => d.Id.GuidId).OrderBy(g => g), main.Records.Keys.OrderBy(g => g));
            Assert.Contains(Repository.ClassificationDefs[Hierarchy.Classifications.JpkReports.Definition.Guid].DimensionsIds, d => d.GuidId == Hierarchy.Dimensions.FormVariant.Guid);
            Assert.True(Repository.Elements.ContainsKey(Hierarchy.Dictionaries.Actions.Elements.PrintUPO.Guid));
            Assert.Contains("KSEF_NUMER", Display(Hierarchy.Types.Foreign.PurchaseDocuments.Guid));
            Assert.Contains("JPK_V7", host.Manager.Types.Select(t => t.Symbol));
            Assert.Contains("JPK", host.Manager.Types.Select(t => t.Symbol));
            Assert.Contains("V7_EWIDENCJA", Repository.DocumentTypes[Hierarchy.Types.Jpk.JpkVat7.Guid].FilterSchema);
            Assert.Contains("V7_EWIDENCJA", Display(Hierarchy.Types.Jpk.JpkVat7.Guid));

            // A second walk: what the code checks first stays as it is.
            var statuses = Repository.DocumentTypes[Hierarchy.Types.Foreign.PurchaseDocuments.Guid].SupportedStatuses.Count;
            var saleDimensions = Repository.ClassificationDefs[Hierarchy.Classifications.SaleDocuments.Definition.Guid].DimensionsIds.Count();
            var elements = Repository.Elements.Count;
            Repository.PluginVersions[host.Forte.Identifier] = new Version(16, 11, 1, 0);
            Assert.False(host.Manager.Upgrade(host.Forte).Error);
            Assert.Equal(2, main.Records.Count);
            Assert.Equal(statuses, Repository.DocumentTypes[Hierarchy.Types.Foreign.PurchaseDocuments.Guid].SupportedStatuses.Count);
            Assert.Equal(saleDimensions, Repository.ClassificationDefs[Hierarchy.Classifications.SaleDocuments.Definition.Guid].DimensionsIds.Count());
            Assert.Equal(elements, Repository.Elements.Count);
        }
    }

    [Fact]
    public void UpgradeStopsAtAFailingStep()
    {
        using (var host = new Host(load: false))
        {
            // The install result is not checked here; only the upgrade's failure is asserted.
            host.Manager.Install(host.Forte);
            // The command now returns a result carrying an exception, which the upgrade reports as
            // its own error.
            DALFRegistration.Register("SCTReservedAnyEntity", FinalizeCommand, r =>
            {
                var failed = new CResult(r.CommandName);
                failed.Add(new InvalidOperationException("odmowa"));
                return failed;
            });
            var result = host.Manager.Upgrade(host.Forte);
            Assert.True(result.Error);
            Assert.Contains("odmowa", result.ToString());
            Assert.Equal(new Version(20, 50, 2, 0), Repository.PluginVersions[host.Forte.Identifier]);
        }
    }

    [Fact]
    public void ApplicationVersionStepsTellWhenTheyAreFinal()
    {
        using (var host = new Host(load: false))
        {
            // A fresh subclass instance is installed instead of host.Forte, because only the
            // subclass exposes the step.
            var forte = new UpgradableForte();
            host.Manager.Install(forte);
            // Removing the dimension lets the first step show that it adds it back.
            Repository.Dimensions.Remove(Hierarchy.Dimensions.PoohDocumentUUID.Guid);

            // Traced results: the 2012 target succeeds with final false and restores the
            // dimension; the 2013 target reports final true; a hand-built target at 11.0 succeeds
            // with final false.
            Assert.False(forte.UpgradeTo(ForteApplicationVersions.Forte2012_A, out var final).Error);
            Assert.False(final);
            Assert.True(Repository.Dimensions.ContainsKey(Hierarchy.Dimensions.PoohDocumentUUID.Guid));
            Assert.False(forte.UpgradeTo(ForteApplicationVersions.Forte2013, out final).Error);
            Assert.True(final);
            Assert.False(forte.UpgradeTo(new ApplicationVersion("Forte 2011", new Version(11, 0)), out final).Error);
            Assert.False(final);
        }
    }

    [Fact]
    public void TaxDeclarationsAndJpkTypesNeedTheirOwnRights()
    {
        // The host holds only the JPK access right.
        using (var host = new Host(rights: PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_JpkAccess))
        {
            Assert.True(host.Manager.FindType("JPK").IsAuthorized);
            Assert.True(host.Manager.FindType("JPK_V7").IsAuthorized);
            Assert.True(host.Manager.FindType("ZAKUP").IsAuthorized);
            // The purchase type needs neither right, while the tax declarations type stays
            // unauthorized. Adding a document to it therefore returns an error.
            Assert.False(host.Manager.FindType("DEK_POD").IsAuthorized);
            Assert.True(host.Manager.AddDocument(host.Manager.FindType("DEK_POD"), "deklaracja.xml", out _).Error);
        }
        // With only the e-declaration right the result flips. Declarations open, both JPK types
        // close, and an action on JPK returns a result naming the missing right.
        using (var host = new Host(rights: PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_EDeclarationAccess))
        {
            Assert.True(host.Manager.FindType("DEK_POD").IsAuthorized);
            Assert.False(host.Manager.FindType("JPK").IsAuthorized);
            Assert.False(host.Manager.FindType("JPK_V7").IsAuthorized);
            Assert.Contains("RDF_Permission_JpkAccess", host.Manager.PerformAction(host.Manager.FindType("JPK"), "POKAZ", new List<IIdentifier>()).ToString());
        }
    }

    [Fact]
    public void EtdPluginWalksItsOwnChainWithoutChangingTheRepository()
    {
        using (var host = new Host(load: false))
        {
            // Forte is loaded first so the four counts include its types. Loading the second
            // plug-in must leave all of them unchanged.
            host.Manager.Load(host.Forte);
            var before = new[] { Repository.DocumentTypes.Count, Repository.Dimensions.Count, Repository.ClassificationDefs.Count, Repository.Elements.Count };
            Assert.False(host.Manager.Load(host.Etd).Error);
            // The second plug-in still stores its own version, the end of its 13-step chain, even
            // though its walk touches none of the counted collections.
            Assert.Equal(new Version(21, 20, 1, 0), Repository.PluginVersions[host.Etd.Identifier]);
            Assert.Equal(13, host.Etd.CurrentVersion.Chain().Count);
            Assert.Equal(before, new[] { Repository.DocumentTypes.Count, Repository.Dimensions.Count, Repository.ClassificationDefs.Count, Repository.Elements.Count });
        }
    }

    [Fact]
    public void ParameterSetByTheHostIsWhatTheCodeReads()
    {
        using (var host = new Host())
        {
            // With the current person cleared, the sign action starts disabled. The same action
            // object is read again after the parameter changes, so IsEnabled reflects the setting
            // at the time it is read.
            Session.SetSetting("CurrentPerson", "");
            var sign = host.Manager.FindAction(host.Manager.FindType("SPRZEDAZ"), "PODPISZ");
            // One parameter sits in a named group while the stamps parameter has none, so grouping
            // is decided per parameter.
            Assert.Equal("Wybór używanego załącznika e-Dokumentu", host.Manager.Parameters().Single(p => p.Definition.Key == ParametersFuncionality.EDF_Use_Data).Group.Name);
            Assert.Null(host.Manager.Parameters().Single(p => p.Definition.Key == ParametersFuncionality.EDF_UseStampsForSigning).Group);
            Assert.False(sign.IsEnabled);

            // A value set through the manager must be what the service reads, with the text "true"
            // read back as the boolean true.
            Assert.False(host.Manager.SetParameter(ParametersFuncionality.EDF_UseStampsForSigning, "true").Error);
            Assert.False(ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out var useStamps).Error);
            Assert.True(useStamps);
            Assert.True(sign.IsEnabled);
        }
    }

    [Fact]
    public void NavigationPanelsFollowTheSessionTheProductLineAndTheUser()
    {
        using (var host = new Host())
        {
            // With default settings five panels are enabled. The session settings persist within
            // the host, so each later step builds on the one before: another product line leaves
            // four panels, and turning the UI off leaves none.
            Assert.Equal(5, host.Manager.Navigations().Count(n => n.EnableState.Enable));

            Session.SetSetting("ProductBusinessLine", "Lorvomex Kadry i Płace");
            Assert.Equal(4, host.Manager.Navigations().Count);

            Session.SetSetting("UiAllowed", "false");
            Assert.Empty(host.Manager.Navigations());
        }
        // A host holding only the JPK right, with no current person, disables exactly one panel
        // and gives its reason; naming a current person enables every panel.
        using (var host = new Host(rights: "RDF_Permission_JpkAccess"))
        {
            Session.SetSetting("CurrentPerson", "");
            var disabled = host.Manager.Navigations().Where(n => !n.EnableState.Enable).ToList();
            Assert.Equal("Bieżący użytkownik nie posiada osoby ani uprawnienia dostępu do e-Podpisów innych użytkowników", disabled.Single().EnableState.Reason);

            Session.SetSetting("CurrentPerson", "Jan Kowalski");
            Assert.All(host.Manager.Navigations(), n => Assert.True(n.EnableState.Enable));
        }
    }

    [Fact]
    public void PrintUpoActionElementIsInstalledOnlyWhenMissing()
    {
        using (var host = new Host())
        {
            var printUpo = Hierarchy.Dictionaries.Actions.Elements.PrintUPO.Guid;
            // The element is removed first, so the install call must create it and store it under
            // its own symbol.
            Repository.Elements.Remove(printUpo);
            Assert.False(host.Forte.InstallDictionaryElementUPOPrint().Error);
            Assert.Equal(Hierarchy.Dictionaries.Actions.Elements.PrintUPO.Symbol, Repository.Elements[printUpo].Symbol);

            // With the element present nothing is looked at; without it the tax declarations type must be there.
            Repository.DocumentTypes.Remove(Hierarchy.Types.Own.Declarations.Tax.Guid);
            Assert.False(host.Forte.InstallDictionaryElementUPOPrint().Error);
            Repository.Elements.Remove(printUpo);
            Assert.True(host.Forte.InstallDictionaryElementUPOPrint().Error);
        }
    }

    [Fact]
    public void DisplayDefinitionChoosesListColumnsAndFilterSchemaChecksReceivedFilters()
    {
        using (var host = new Host())
        {
            // The display definition fixes the purchase list's first two column captions and keeps
            // the created-date dimension out of the columns.
            Assert.Equal(new[] { "Elektroniczny", "Rodzaj faktury" }, host.Manager.Columns(host.Manager.FindType("ZAKUP")).Take(2).Select(c => c.Value));
            Assert.DoesNotContain(host.Manager.Columns(host.Manager.FindType("ZAKUP")), c => c.Key.Id.GuidId == Hierarchy.Dimensions.CreatedDate.Guid);

            var taxType = new CIdentifier(Hierarchy.Types.Own.Declarations.Tax.Guid);
            // Builds a filter set with one group demanding all values, where the given feature is
            // set to 1. Each type's schema decides which feature names it accepts.
            string Filter(string feature) => "<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><" + feature + ">1</" + feature + "></FilterValue></FilterGroup></FilterSet>";
            // The tax type accepts IsSent and returns one filter holding one value. It rejects
            // IsAccepted, which the purchase type accepts.
            Assert.False(DocumentsTypesFilters.GetListedDetailedFilter(taxType, Filter("IsSent"), out var filter).Error);
            Assert.Single(filter.Single().FilterValues);
            Assert.True(DocumentsTypesFilters.GetListedDetailedFilter(taxType, Filter("IsAccepted"), out _).Error);
            Assert.False(DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(Hierarchy.Types.Foreign.PurchaseDocuments.Guid), Filter("IsAccepted"), out _).Error);

            // The code's own filter (sent and unconfirmed declarations) passes the schema.
            Assert.False(host.Manager.PerformAction(host.Manager.FindType("DEK_POD"), "POTWIERDZ_WSZYSTKIE", new List<IIdentifier>()).Error);
        }
    }
}
