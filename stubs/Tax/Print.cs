// Stand-in for the host's declaration printing: an HTML page made from the declaration XML and the
// UPO XML (with the XSLT "<form code>.xsl" of the folder in the setting "XsltFolder" when there is one,
// else with a plain XSLT that lists the elements), the page of a UPO with a description below it, and
// the dialog that asks what to print. "Printing"
// writes the page to the folder in the setting "PrintFolder" (the temp folder when unset or empty).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.UI.Tools
{
    public static partial class PrintDeclarationHelper
    {
        /// <summary>A plain XSLT: a page with a heading table and a table of every element that has text.</summary>
        const string PlainXslt =
@"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
<xsl:output method=""html"" encoding=""utf-8""/>
<xsl:template match=""/"">
<html><head><meta charset=""utf-8""/><title><xsl:value-of select=""local-name(*)""/></title>
<style type=""text/css"">body{font-family:sans-serif;font-size:12px;} .head_table{width:100%;border-collapse:collapse;} td{border:1px solid #999;padding:2px 4px;}
</style>
</head><body>
<table class=""head_table""><tr><td><b><xsl:value-of select=""local-name(*)""/></b></td></tr></table>
<table>
<xsl:for-each select=""//*[text()[normalize-space()]]"">
<tr><td><xsl:for-each select=""ancestor-or-self::*[parent::*]""><xsl:value-of select=""local-name()""/><xsl:if test=""position() != last()"">/</xsl:if></xsl:for-each></td><td><xsl:value-of select=""normalize-space(text())""/></td></tr>
</xsl:for-each>
</table>
</body></html>
</xsl:template>
</xsl:stylesheet>";

        /// <summary>The HTML page of an XML document (a UPO): its elements in a table, the description (HTML) below them.</summary>
        public static string GetHtmlFromXml(string xml, string description)
        {
            var page = Transform(xml, PlainXslt).TrimEnd();
            int end = page.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            return page.Substring(0, end) + "<p class=\"description\">" + description + "</p></body></html>";
        }

        /// <summary>The HTML made from the XML by the XSLT.</summary>
        static string Transform(string xml, string xslt)
        {
            var transform = new XslCompiledTransform();
            using (var r = XmlReader.Create(new StringReader(xslt)))
                transform.Load(r);
            var sb = new StringBuilder();
            using (var input = XmlReader.Create(new StringReader(xml)))
            using (var output = new StringWriter(sb))
                transform.Transform(input, null, output);
            return sb.ToString();
        }

        /// <summary>Makes the page and writes it to the print folder.</summary>
        public static IResult PrintDeclarationAndUPO(IEnumerable<ITaxDeclaration> docs, bool printDeclaration, bool printUPO, string mainFooter)
        {
            string html = string.Empty;
            var res = new CResult("PrintDeclarationHelper.PrintDeclarationAndUPO");
            if (res.Check(PrintDeclarationAndUPO(docs, printDeclaration, printUPO, mainFooter, ref html)).Error || html.Length == 0)
                return res;
            try
            {
                var folder = Session.Setting("PrintFolder");
                if (string.IsNullOrEmpty(folder)) folder = Path.GetTempPath();
                Directory.CreateDirectory(folder);
                var file = Path.Combine(folder, "wydruk_deklaracji_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".html");
                File.WriteAllText(file, html, Encoding.UTF8);
                Session.Show("Wydruk zapisano w pliku " + file);
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        /// <summary>One HTML page with, for each declaration, its declaration and/or its UPO, each on a new page, with the footer.</summary>
        public static IResult PrintDeclarationAndUPO(IEnumerable<ITaxDeclaration> docs, bool printDeclaration, bool printUPO, string mainFooter, ref string htmlPrintData)
        {
            var res = new CResult("PrintDeclarationHelper.PrintDeclarationAndUPO");
            try
            {
                var parts = new List<string>();
                foreach (var doc in docs)
                {
                    if (printDeclaration && doc.OriginalContent != null)
                    {
                        var xml = Read(doc.OriginalContent.Content);
                        parts.Add(Body(Transform(xml, XsltFor(xml))));
                    }
                    if (printUPO && doc.Upo != null)
                        parts.Add(Body(Transform(Read(doc.Upo.Content), PlainXslt)));
                }

                var page = new StringBuilder();
                page.Append("<html><head><meta charset=\"utf-8\"/><style type=\"text/css\">body{font-family:sans-serif;font-size:12px;} td{border:1px solid #999;padding:2px 4px;} .page{page-break-after:always;} .additional_info{border:none;font-size:11px;}</style></head><body>");
                foreach (var p in parts)
                {
                    page.Append("<div class=\"page\">").Append(p);
                    if (!string.IsNullOrEmpty(mainFooter))
                        page.Append("<table class=\"additional_info\"><tr><td style=\"border:none;\">").Append(System.Net.WebUtility.HtmlEncode(mainFooter)).Append("</td></tr></table>");
                    page.Append("</div>");
                }
                page.Append("</body></html>");
                htmlPrintData = parts.Count > 0 ? page.ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        static string Read(Stream s)
        {
            if (s.CanSeek) s.Position = 0;
            return new StreamReader(s).ReadToEnd();
        }

        /// <summary>The part of a page between its body tags.</summary>
        static string Body(string html)
        {
            int start = html.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            int end = html.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            if (start < 0 || end < 0) return html;
            start = html.IndexOf('>', start) + 1;
            return html.Substring(start, end - start);
        }

        /// <summary>The form's XSLT from the XSLT folder ("<KodFormularza>.xsl"), else the plain one.</summary>
        static string XsltFor(string xml)
        {
            var folder = Session.Setting("XsltFolder");
            if (!string.IsNullOrEmpty(folder))
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                var code = TaxDeclaration.Text(doc, "KodFormularza");
                if (!string.IsNullOrEmpty(code))
                {
                    var file = Path.Combine(folder, code + ".xsl");
                    if (File.Exists(file)) return File.ReadAllText(file);
                }
            }
            return PlainXslt;
        }
    }
}

namespace PrilaDex.ElectronicTaxDeclarations.UI.Forms
{
    /// <summary>
    /// The dialog that asks whether to print the declaration and/or its UPO. In the console host it asks
    /// the two questions through Session instead of showing itself.
    /// </summary>
    public partial class PrintTaxDeclarationSettingsForm : Form
    {
        public bool PrintDeclaration { get; private set; }
        public bool PrintUPO { get; private set; }

        /// <summary>Asks on the console: print the declaration? print the UPO? OK when at least one is chosen.</summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            PrintDeclaration = Session.AskYesNo("Drukować deklarację?");
            PrintUPO = Session.AskYesNo("Drukować UPO?");
            DialogResult = PrintDeclaration || PrintUPO ? DialogResult.OK : DialogResult.Cancel;
            return DialogResult;
        }
    }
}
