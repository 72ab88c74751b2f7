// Stand-in for the framework's certificate picker (X509Certificate2UI.SelectFromCollection), a
// Windows dialog that Mono does not implement: it lists the certificates on the console and reads
// the number of the chosen one from standard input. Declared in the plug-in's namespace, where it
// wins over the framework's type that the calling file imports.
using System.Security.Cryptography.X509Certificates;
using Lorvomex.Host;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class X509Certificate2UI
    {
        /// <summary>The chosen certificate; an empty collection when the user cancels (empty or unknown number).</summary>
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
        {
            Session.Show(title + ": " + message);
            for (int i = 0; i < certificates.Count; i++)
                Session.Show(string.Format("  {0}. {1} (ważny {2:yyyy-MM-dd} - {3:yyyy-MM-dd})", i + 1, certificates[i].Subject, certificates[i].NotBefore, certificates[i].NotAfter));
            var chosen = new X509Certificate2Collection();
            if (int.TryParse(Session.Ask("Numer certyfikatu (pusta = anuluj):").Trim(), out int n) && n >= 1 && n <= certificates.Count)
                chosen.Add(certificates[n - 1]);
            return chosen;
        }
    }
}
