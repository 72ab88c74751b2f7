// Stand-in for the framework's process start (System.Diagnostics.Process) as the JPK preview uses
// it: the file to open or the program to start (the JPK V7 viewer) with its arguments is recorded
// with FileTools.StartProcess and told; no program is started, so nothing opens a window. Declared in
// the plug-in's namespace, where it wins over the framework's type that the calling file imports.
using System.Diagnostics;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class Process
    {
        public ProcessStartInfo StartInfo { get; set; } = new ProcessStartInfo();

        public bool Start()
        {
            PrilaDex.Tools.FileTools.StartProcess(string.IsNullOrEmpty(StartInfo.Arguments) ? StartInfo.FileName : StartInfo.FileName + " " + StartInfo.Arguments);
            return true;
        }

        public static Process Start(string fileName)
        {
            var process = new Process { StartInfo = new ProcessStartInfo(fileName) };
            process.Start();
            return process;
        }
    }
}
