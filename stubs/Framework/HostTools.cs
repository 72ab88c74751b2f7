// Stand-in for small host services the plug-in framework part uses: the performance meter (times
// named scopes), stream comparison, the host's registry of data-layer commands (a command runs only if
// it was registered; none is by default) and the agreements service of the upgrade to 2013.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;

namespace PrilaDex.Tools
{
    /// <summary>Times the code within a using block; the measurements stay in Measurements.</summary>
    public partial class PerformanceMeterScope : IDisposable
    {
        public static readonly List<KeyValuePair<string, TimeSpan>> Measurements = new List<KeyValuePair<string, TimeSpan>>();

        readonly string name;
        readonly Stopwatch watch = Stopwatch.StartNew();
        bool disposed;

        public PerformanceMeterScope(string name) : this(name, null) { }

        public PerformanceMeterScope(string name, string part)
        {
            this.name = part == null ? name : name + "." + part;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            watch.Stop();
            lock (Measurements)
                Measurements.Add(new KeyValuePair<string, TimeSpan>(name, watch.Elapsed));
        }
    }

    public static partial class StreamUtilities
    {
        /// <summary>Compares two streams from their current positions: 0 when equal, else the sign of the first difference (a shorter one is less).</summary>
        public static int StreamCompare(Stream first, Stream second)
        {
            if (first == null || second == null)
                return first == second ? 0 : first == null ? -1 : 1;
            while (true)
            {
                int a = first.ReadByte(), b = second.ReadByte();
                if (a != b) return a < b ? -1 : 1;
                if (a == -1) return 0;
            }
        }
    }
}

namespace Lorvomex.Common.DAL
{
    /// <summary>A request to the data layer: a command's name and the table that names its entity.</summary>
    public partial class CDALRequest
    {
        public CDALRequest(string commandName, DataTable table)
        {
            CommandName = commandName;
            Table = table;
        }

        public string CommandName { get; }
        public DataTable Table { get; }
    }

    /// <summary>The registry of the data layer's commands, by entity and name.</summary>
    public static partial class DALFRegistration
    {
        static readonly Dictionary<string, Func<CDALRequest, IResult>> commands = new Dictionary<string, Func<CDALRequest, IResult>>();

        static string Key(string entity, string command) => entity + "/" + command;

        public static void Register(string entity, string command, Func<CDALRequest, IResult> run) => commands[Key(entity, command)] = run;

        internal static void Reset() => commands.Clear();

        public static IResult CommandExists(string entity, string command, out bool exists)
        {
            exists = commands.ContainsKey(Key(entity, command));
            return new CResult("DALFRegistration.CommandExists");
        }

        internal static Func<CDALRequest, IResult> Find(CDALRequest request) =>
            commands.TryGetValue(Key(request?.Table?.TableName, request?.CommandName), out var run) ? run : null;
    }

    /// <summary>Runs a registered command.</summary>
    public static partial class DALFExec
    {
        public static IResult ExecuteCmd(CDALRequest request)
        {
            var result = new CResult("DALFExec.ExecuteCmd");
            var run = DALFRegistration.Find(request);
            if (run == null)
                result.Add(new KeyNotFoundException(string.Format("Polecenie {0} nie jest zarejestrowane.", request?.CommandName)));
            else
                result.Check(run(request));
            return result;
        }
    }
}

namespace PrilaDex.DocumentsSystem.Services
{
    public static partial class AgreementService
    {
        /// <summary>Marks every agreement that is not an objection as agreed (confirmed).</summary>
        public static IResult SetAllAgreementsAsAgrees()
        {
            var result = new CResult("AgreementService.SetAllAgreementsAsAgrees");
            var type = PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid;
            foreach (var doc in Repository.Documents.Values.Where(d => d.DocumentTypeId == type))
                if (!doc.Get<bool>(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsObjection.Guid))
                    doc.Set(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsConfirmed.Guid, true);
            return result;
        }
    }
}
