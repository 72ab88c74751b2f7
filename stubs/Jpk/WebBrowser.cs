// Stand-in for the framework's WebBrowser control (System.Windows.Forms.WebBrowser), which Mono
// cannot show (it has no browser engine, so its Document stays null): the page written into it is
// kept, and its print dialog "prints" the page to a file of the folder in the setting "PrintFolder"
// (the temp folder when unset), as the host's declaration printing does. Declared in the plug-in's
// namespace, where it wins over the framework's type that the calling file imports.
using System;
using System.IO;
using System.Text;
using Lorvomex.Host;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class WebBrowser
    {
        /// <summary>The page shown; null until the browser has gone to an address.</summary>
        public HtmlPage Document { get; private set; }

        public void Navigate(string url) => Document = new HtmlPage();

        /// <summary>Prints the page: writes it to the print folder and tells where.</summary>
        public void ShowPrintDialog()
        {
            if (Document == null)
                throw new InvalidOperationException("Przeglądarka nie wyświetla żadnej strony.");
            string folder = Session.Setting("PrintFolder");
            if (string.IsNullOrEmpty(folder)) folder = Path.GetTempPath();
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "wydruk_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".html");
            File.WriteAllText(file, Document.Html, Encoding.UTF8);
            Session.Show("Wydruk zapisano w pliku " + file);
        }

        /// <summary>The page of the browser: what was written since it was opened anew.</summary>
        public partial class HtmlPage
        {
            readonly StringBuilder html = new StringBuilder();

            public string Html => html.ToString();

            public void OpenNew(bool replaceInHistory) => html.Clear();

            public void Write(string text) => html.Append(text);
        }
    }
}
