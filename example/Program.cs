// The example host: loads both plug-ins through the host stand-in's plug-in manager (install, version
// chain, authorization), prints a summary, then reads typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.Forte.DocumentsSystem.Plugin;

static class Program
{
    /// <summary>
    /// One manager serves both the loading loop in Main and every command in Run, so commands see
    /// the types, actions, menus and parameters of the plug-ins loaded at startup.
    /// </summary>
    static readonly PluginManager manager = new PluginManager();

    static int Main()
    {
        foreach (var plugin in new PrilaDex.DocumentsSystem.Services.Plugins.DocumentSystemPlugin[] { new ForteDocumentSystemPlugin(), new EtdDocumentsSystemPlugin() })
        {
            var result = manager.Load(plugin);
            // On failure the result's own text is printed on a new line after BŁĄD. The version is
            // looked up in Repository.PluginVersions by the plug-in's Identifier and shows "-"
            // when there is no entry.
            Console.WriteLine("{0}: {1}, wersja {2}", plugin.Name, result.Error ? "BŁĄD\n" + result : "zainstalowana", Repository.PluginVersions.TryGetValue(plugin.Identifier, out var v) ? v.ToString() : "-");
        }
        Console.WriteLine("Typy dokumentów: {0}, wymiary: {1}, klasyfikacje: {2}, elementy słowników: {3}",
            Repository.DocumentTypes.Count, Repository.Dimensions.Count, Repository.Classifications.Count, Repository.Elements.Count);

        string line;
        // Prompt gives null at the end of input, which ends the loop just as quit does.
        while ((line = Prompt()) != null)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps, so "  list   OBCE " becomes ["list", "OBCE"]. A blank line yields no words and
            // is skipped.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Any exception from a command is reported and the loop moves on to the next line.
            // Examples are a missing argument (args[0] on an empty array) or text that int.Parse
            // rejects.
            try
            {
                // Only the command word is lower-cased, with the invariant culture, so "LIST"
                // works while arguments keep their case. Run returns false only for quit.
                if (!Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray())) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("BŁĄD: " + e.Message);
            }
        }
        return 0;
    }

    static string Prompt()
    {
        Console.Write("host> ");
        var line = Console.ReadLine();
        // When input is redirected, the line just read is echoed after the prompt, so the
        // transcript shows each command next to its output.
        if (line != null && Console.IsInputRedirected) Console.WriteLine(line);
        return line;
    }

    static bool Run(string command, string[] args)
    {
        switch (command)
        {
            case "types":
                // Types without authorization are still listed, marked "(brak uprawnienia)",
                // together with the symbols of their actions.
                foreach (var t in manager.Types)
                    Console.WriteLine("{0,-12} {1}{2}: {3}", t.Symbol, t.Name, t.IsAuthorized ? "" : " (brak uprawnienia)",
                        string.Join(", ", manager.ActionsOf(t).Select(a => a.Symbol)));
                break;
            case "add":
                // added is read only inside the success callback, which ShowOr calls only when the
                // result has no error.
                manager.AddDocument(manager.FindType(args[0]), args[1], out var added).ShowOr(() => "Dodano dokument nr " + added.Id.Id);
                break;
            case "list":
                // With no argument every document is listed. With a type symbol, only documents
                // whose DocumentTypeId equals that type's Guid are listed. FindType is called
                // again for every document.
                foreach (var d in Repository.Documents.Values.Where(d => args.Length == 0 || d.DocumentTypeId == manager.FindType(args[0])?.Id.GuidId))
                {
                    var type = Repository.DocumentTypes[d.DocumentTypeId];
                    // Only columns for which the document holds a value are printed, each as
                    // name=value and joined with "; ". Dictionary elements appear by name through
                    // Text.
                    Console.WriteLine("{0,4} {1,-12} {2}", d.Id.Id, type.Symbol, string.Join("; ", manager.Columns(type)
                        .Where(c => d.DimensionValues.ContainsKey(c.Key.Id.GuidId)).Select(c => c.Value + "=" + Text(d.DimensionValues[c.Key.Id.GuidId]))));
                }
                break;
            case "show":
                // A number with no matching document throws KeyNotFoundException, which the loop
                // in Main prints as BŁĄD.
                var doc = Repository.Find(int.Parse(args[0])) ?? throw new KeyNotFoundException("Nie ma dokumentu nr " + args[0]);
                Console.WriteLine("Dokument nr {0} ({1}): {2}", doc.Id.Id, Repository.DocumentTypes[doc.DocumentTypeId].Name, doc.Name);
                foreach (var value in doc.DimensionValues)
                    Console.WriteLine("  {0} = {1}", Repository.Dimensions.TryGetValue(value.Key, out var dim) ? dim.Name : value.Key.ToString(), Text(value.Value));
                foreach (var a in doc.Attachments)
                    Console.WriteLine("  załącznik {0} ({1} B)", a.Name, a.Content?.Length ?? 0);
                foreach (var h in doc.History)
                    Console.WriteLine("  {0:yyyy-MM-dd HH:mm} {1} {2}", h.Date, h.User, h.Description);
                break;
            case "do":
                // Words after the action name are sorted: all-digit words are document numbers,
                // the first other word is a type symbol, and any further non-digit words are
                // ignored. For example, "do WYSLIJ 3 OBCE 5" gives numbers [3, 5] and type OBCE.
                var numbers = args.Skip(1).Where(a => a.All(char.IsDigit)).Select(int.Parse).ToArray();
                var typeName = args.Skip(1).FirstOrDefault(a => !a.All(char.IsDigit));
                // Without a type, the numbers go straight to PerformAction along with the action
                // name. With a type, each number is first resolved through Repository.Find, and an
                // unknown type or number throws ArgumentException before any action runs.
                var result = typeName == null ? manager.PerformAction(args[0], numbers)
                    : manager.PerformAction(manager.FindType(typeName) ?? throw new ArgumentException("Nie ma typu " + typeName), args[0],
                        numbers.Select(n => (Repository.Find(n) ?? throw new ArgumentException("Nie ma dokumentu nr " + n)).Id).ToList());
                result.ShowOr(() => "Wykonano " + args[0]);
                break;
            case "menu":
                var items = manager.MenuItems();
                // The index is 1-based, matching the listing below, so "menu 2" clicks items[1]. A
                // number of 0 or one past the end throws, and Main reports the error.
                if (args.Length > 0) items[int.Parse(args[0]) - 1].Click();
                else for (int i = 0; i < items.Count; i++) Console.WriteLine("{0}. {1}{2}", i + 1, items[i].Text, items[i].Enabled ? "" : " (niedostępne)");
                break;
            case "panels":
                foreach (var n in manager.Navigations()) Console.WriteLine("{0}: {1}", n.Name, n.EnableState);
                break;
            case "params":
                // A parameter with no Group prints empty brackets.
                foreach (var p in manager.Parameters()) Console.WriteLine("[{0}] {1} ({2}) = {3}", p.Group?.Name, p.Definition.Key, p.Definition.Name, p.Value);
                break;
            case "set":
                // The value is every word after the parameter name, rejoined with single spaces,
                // so runs of spaces in the input collapse to one.
                manager.SetParameter(args[0], string.Join(" ", args.Skip(1))).ShowOr(() => args[0] + " = " + string.Join(" ", args.Skip(1)));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Polecenia: types, add <typ> <plik>, list [<typ>], show <nr>, do <akcja> <nr>..., do <akcja> <typ> [<nr>...], menu [<n>], panels, params, set <parametr> <wartość>, quit");
                break;
        }
        return true;
    }

    /// <summary>A dimension value as the user reads it: a dictionary element by its name.</summary>
    static string Text(object value) => value is Guid g ? Repository.ElementName(g) : Convert.ToString(value);

    /// <summary>
    /// success is evaluated only when the result has no error, so the callback may safely read
    /// out-values that are set only on success. On error the result's ToString text is printed
    /// after BŁĄD.
    /// </summary>
    static void ShowOr(this IResult result, Func<string> success)
    {
        Console.WriteLine(result.Error ? "BŁĄD: " + result : success());
    }
}
