/*
 * Runs a resource upgrade for JPK documents: it adds a short-typed FormVariant dimension to the
 * JpkReports classification, saves the 2021 dimensions that Instance supplies, attaches them to
 * the JpkVat7Reports classification, and then runs a finalizing database command if one is
 * registered. Each step reports into one CResult, and the method returns as soon as a step fails,
 * so a later step runs only after the earlier ones succeed. A small nested predicate class matches
 * identifiers by Guid.
 */
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        public partial class JPKDocumentFunctionality
        {
            private static object lockMe = new object();

            /// <summary>
            /// Returns the shared CResult. A classification that comes back null without an error
            /// skips only its own step and does not stop the upgrade.
            /// </summary>
            internal IResult ResourcesUpgradeJPK2021()
            {
                var result = new CResult("AddJPKResources2021");

                if (result.Check(FClasifications.GetClasificationDef(new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.JpkReports.Definition.Guid), out IClasificationDef jpkReportsClassification)).Error)
                    return result;

                if (jpkReportsClassification != null)
                {
                    jpkReportsClassification.ClasificationDimensions.Add(ResourcesInstaller.CreateDimension(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FormVariant.Guid,
                                                                                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FormVariant.Symbol,
                                                                                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FormVariant.Name,
                                                                                                            typeof(short)));

                    if (!result.Check(FClasifications.SaveClasificationDef(jpkReportsClassification)))
                        return result;
                }

                // The Select is deferred, so the foreach below and the later AddRange each
                // enumerate it, and each enumeration calls CreateDimension again for every entry.
                var jpkDimensions = Instance.GetNewDimensions2021().Select(x => ResourcesInstaller.CreateDimension(x.UniqueId, x.Symbol, x.Name, x.ClrType));

                foreach (var dim in jpkDimensions)
                {
                    if (result.Check(FDimensions.Save(dim)).Error)
                        return result;
                }

                if (result.Check(FClasifications.GetClasificationDef(new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.JpkVat7Reports.Definition.Guid), out IClasificationDef jpkVat7Classification)).Error)
                    return result;

                if (jpkVat7Classification != null)
                {
                    jpkVat7Classification.ClasificationDimensions.AddRange(jpkDimensions);

                    if (!result.Check(FClasifications.SaveClasificationDef(jpkVat7Classification)))
                        return result;
                }

                // The command is looked up before it is run, so a database that does not register
                // NonQuery_FinalizeUpgrade_20205_2021 finishes the upgrade without running it, and
                // a failed lookup also skips the execution.
                result.Check(DALFRegistration.CommandExists("SCTReservedAnyEntity", "NonQuery_FinalizeUpgrade_20205_2021", out bool exists));
                if (result.Success && exists)
                    result.Check(DALFExec.ExecuteCmd(new CDALRequest("NonQuery_FinalizeUpgrade_20205_2021", new DataTable("SCTReservedAnyEntity"))));

                return result;
            }
        }

        private sealed class GuidIdentifierPredicate : OneElementContainer<Guid>
        {
            internal GuidIdentifierPredicate(Guid toSearch) : base(toSearch)
            {
            }

            /// <summary>
            /// Compares the identifier's GuidId with Param1 of the base container, which the
            /// constructor fills from toSearch. A null identifier throws a NullReferenceException.
            /// </summary>
            internal bool Check(IIdentifier identifier) => identifier.GuidId.Equals(Param1);
        }
    }
}
