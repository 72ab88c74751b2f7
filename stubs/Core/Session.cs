// Stand-in for the host's session: the current user, their rights and the settings the host reads
// from its configuration (the example's Host.exe.config appSettings), plus the console through which
// the host asks its questions.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Lorvomex.Host
{
    public static partial class Session
    {
        static readonly Dictionary<string, string> overrides = new Dictionary<string, string>();

        /// <summary>A setting: a value set in code (tests) first, else the appSettings value.</summary>
        public static string Setting(string key, string fallback = null)
        {
            if (overrides.TryGetValue(key, out var v)) return v;
            return ConfigurationManager.AppSettings[key] ?? fallback;
        }

        public static void SetSetting(string key, string value) => overrides[key] = value;

        public static void ClearSettings() => overrides.Clear();

        public static string UserName => Setting("UserName", "Administrator");

        /// <summary>The rights of the current user: the setting "Rights", names separated by commas, or "*" for all.</summary>
        public static bool HasRight(string right)
        {
            var rights = Setting("Rights", "*");
            return rights.Trim() == "*" || rights.Split(',').Select(r => r.Trim()).Contains(right);
        }

        /// <summary>Prints a question and reads the answer from standard input.</summary>
        public static string Ask(string question)
        {
            Console.WriteLine(question);
            Console.Write("> ");
            var answer = Console.ReadLine();
            Console.WriteLine(answer);
            return answer ?? "";
        }

        public static bool AskYesNo(string question)
        {
            var a = Ask(question + " [t/n]").Trim().ToLowerInvariant();
            return a == "t" || a == "tak" || a == "y" || a == "yes";
        }

        public static void Show(string message) => Console.WriteLine(message);
    }
}
