using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Forte.DocumentsSystem.Plugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new host session with both plug-ins loaded through the stand-in's plug-in manager.</summary>
public class Host : IDisposable
{
    public readonly PluginManager Manager = new PluginManager();
    public readonly ForteDocumentSystemPlugin Forte = new ForteDocumentSystemPlugin();
    public readonly EtdDocumentsSystemPlugin Etd = new EtdDocumentsSystemPlugin();
    readonly string folder = Path.Combine(Path.GetTempPath(), "host-tests-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter consoleOut = Console.Out;
    readonly TextReader consoleIn = Console.In;
    StringWriter output = new StringWriter();

    public Host(string rights = "*", bool load = true)
    {
        Repository.Reset();
        Session.SetSetting("Rights", rights);
        Directory.CreateDirectory(folder);
        Console.SetOut(output);
        if (load)
        {
            Assert.False(Manager.Load(Forte).Error);
            Assert.False(Manager.Load(Etd).Error);
        }
    }

    /// <summary>What the host printed since the last call.</summary>
    public string Output()
    {
        var text = output.ToString();
        output = new StringWriter();
        Console.SetOut(output);
        return text;
    }

    /// <summary>Answers the host's next questions, one a line.</summary>
    public void Answer(params string[] answers) => Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));

    /// <summary>A document of the type made from an XML file with this content.</summary>
    public RepositoryDocument Add(string type, string xml)
    {
        var file = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(file, xml);
        Assert.False(Manager.AddDocument(Manager.FindType(type), file, out var document).Error);
        return document;
    }

    static bool certificatesInstalled;

    /// <summary>
    /// The test certificates (data/person.pfx "Jan Kowalski", data/stamp.pfx "Firma Testowa pieczec",
    /// data/expired.pfx), password "test", in Mono's store My of the current user, once a run.
    /// </summary>
    public static void InstallCertificates()
    {
        if (certificatesInstalled) return;
        foreach (var pfx in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "*.pfx"))
        {
            var certmgr = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("certmgr", "-add -c -p test My \"" + pfx + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            certmgr.StandardOutput.ReadToEnd();
            certmgr.WaitForExit();
        }
        certificatesInstalled = true;
    }

    public IResult Do(string action, params RepositoryDocument[] documents) =>
        Manager.PerformAction(action, documents.Select(d => d.Id).ToList());

    public void Dispose()
    {
        Console.SetOut(consoleOut);
        Console.SetIn(consoleIn);
        Repository.Reset();
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
