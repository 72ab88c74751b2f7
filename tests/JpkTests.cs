using System;
using System.IO;
using System.Linq;
using Lorvomex.Host;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Xunit;
using Xunit.Abstractions;

public class JpkTests
{
    readonly ITestOutputHelper log;
    public JpkTests(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Dbg()
    {
        Host.InstallCertificates();
        using (var host = new Host())
        {
            var a = host.Add("JPK_V7", File.ReadAllText("/tmp/jpk/v7a.xml"));
            host.Answer("1");
            var r = host.Do("WYSLIJ", a);
            r = host.Do("POTWIERDZ", a);
            r = host.Do("DRUKUJ_UPO", a);
            log.WriteLine(host.Output());
            foreach (var e in ((Lorvomex.Common.Defs.CResult)r).Exceptions) log.WriteLine(e.ToString());
            foreach (var s in ((Lorvomex.Common.Defs.CResult)r).Subresults) foreach (var e in ((Lorvomex.Common.Defs.CResult)s).Exceptions) log.WriteLine(e.ToString());
        }
    }
}
