// Stand-in for the framework's process start (System.Diagnostics.Process) as the JPK preview uses
// it: a program started with its StartInfo (the JPK V7 viewer) is handed on to the framework's
// Process, which Mono runs; opening a file or the preview page with its associated program, which
// needs a desktop, is recorded with FileTools.StartProcess and told. Declared in the plug-in's
// namespace, where it wins over the framework's type that the calling file imports.
using System.Diagnostics;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class Process
    {
        public ProcessStartInfo StartInfo { get; set; } = new ProcessStartInfo();

        public bool Start() => System.Diagnostics.Process.Start(StartInfo) != null;

        public static Process Start(string fileName)
        {
            PrilaDex.Tools.FileTools.StartProcess(fileName);
            return new Process { StartInfo = new ProcessStartInfo(fileName) };
        }
    }
}
