// Stand-in for the host's common services (PrilaDex.DocumentsSystem.Services): the current user's
// rights (from the session's "Rights" setting), the documents-system parameters and licence checks,
// the current user and person, and the loading of documents by id from the in-memory repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Persons;
using Lorvomex.Common.Users;
using Lorvomex.Host;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>The names of the documents-system parameters.</summary>
    public static partial class ParametersFuncionality
    {
        public const string EDF_Allow_Sending_NotSigned = "EDF_Allow_Sending_NotSigned";
        public const string EDF_Block_MultipleSend = "EDF_Block_MultipleSend";
        public const string EDF_Presumed_Agreement_Mode = "EDF_Presumed_Agreement_Mode";
        public const string EDF_SendActsAsSignAndSend = "EDF_SendActsAsSignAndSend";
        public const string EDF_UseStampsForSigning = "EDF_UseStampsForSigning";
        public const string EDF_Use_Data = "EDF_Use_Data";
        public const string EDF_Use_Visualisation = "EDF_Use_Visualisation";
        public const string RDF_ImportedDocumentsAutoAccept = "RDF_ImportedDocumentsAutoAccept";
    }
}

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>The current user's operation rights, read from the session.</summary>
    public static partial class SecurityManager
    {
        public static bool GetCurrentUserOperationRight(string operation)
        {
            return Session.HasRight(operation);
        }

        public static IResult CheckCurrentUserOperationRight(string operation)
        {
            var result = new CResult("SecurityManager.CheckCurrentUserOperationRight");
            if (!Session.HasRight(operation))
                result.Add(new UnauthorizedAccessException(string.Format("Użytkownik {0} nie ma uprawnienia do operacji: {1}.", Session.UserName, operation)));
            return result;
        }
    }

    /// <summary>
    /// The parameters' values: a value set in this session (the host's "set" command) first, else the
    /// session setting of the same name. IsFuncionalityEnabled is the licence check of the host's
    /// licence server, which the stand-in does not have: it always refuses.
    /// </summary>
    public static partial class ParametersService
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Reset() => values.Clear();

        public static void SetParameterValue(string name, object value)
        {
            values[name] = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetParameterValue(string name)
        {
            return values.TryGetValue(name, out var v) ? v : Session.Setting(name);
        }

        public static IResult GetBoolParameterValue(string name, out bool value)
        {
            var result = new CResult("ParametersService.GetBoolParameterValue");
            value = false;
            var text = GetParameterValue(name);
            if (text == null)
                result.Add(new KeyNotFoundException("Parametr " + name + " nie ma wartości."));
            else if (!TryParseBool(text, out value))
                result.Add(new FormatException("Parametr " + name + " nie ma wartości logicznej: " + text));
            return result;
        }

        internal static bool TryParseBool(string text, out bool value)
        {
            switch (text.Trim().ToLowerInvariant())
            {
                case "true": case "1": case "tak": case "t": case "yes": case "y": value = true; return true;
                case "false": case "0": case "nie": case "n": case "no": value = false; return true;
                default: value = false; return false;
            }
        }

        /// <summary>The licence check: the stand-in has no licence server, so no functionality is licensed.</summary>
        public static bool IsFuncionalityEnabled(params string[] functionalities)
        {
            return false;
        }
    }

    /// <summary>Whether the documents system's modules are switched on (settings "ElectronicInvoices" and "ElectronicTaxDeclarations", default on).</summary>
    public static partial class DocumentsSystemParametersService
    {
        public static IResult CheckElectronicInvoicesUsage()
        {
            return CheckUsage("ElectronicInvoices", "Obsługa e-Faktur jest wyłączona.");
        }

        public static IResult CheckElectronicTaxDeclarationsUsage()
        {
            return CheckUsage("ElectronicTaxDeclarations", "Obsługa e-Deklaracji jest wyłączona.");
        }

        static IResult CheckUsage(string setting, string message)
        {
            var result = new CResult("DocumentsSystemParametersService.Check" + setting + "Usage");
            bool on;
            if (!ParametersService.TryParseBool(Session.Setting(setting, "true"), out on) || !on)
                result.Add(new InvalidOperationException(message));
            return result;
        }
    }

    /// <summary>The session's common data: current user, current person (setting "CurrentPerson") and JPK authorization mode.</summary>
    public static partial class CommonDataService
    {
        public static User CurrentUser => User.Named(Session.UserName);

        /// <summary>The person the current user acts as; null when the setting "CurrentPerson" is empty.</summary>
        public static Person CurrentPerson
        {
            get
            {
                var name = Session.Setting("CurrentPerson");
                return string.IsNullOrWhiteSpace(name) ? null : Person.Named(name.Trim());
            }
        }

        public static string JpkAuthorization => Session.Setting("JpkAuthorization", "");
    }

    /// <summary>Loads the selected documents from the repository; ids of removed documents are skipped.</summary>
    public static partial class DocumentsActionManager
    {
        public static IResult GetSpecificDocumentsByIds<T>(IEnumerable<IIdentifier> ids, out List<T> documents)
        {
            var result = new CResult("DocumentsActionManager.GetSpecificDocumentsByIds");
            documents = new List<T>();
            foreach (var id in ids ?? Enumerable.Empty<IIdentifier>())
            {
                var doc = Repository.Find(id);
                if (doc == null) continue;
                if (doc is T t) documents.Add(t);
                else result.Add(new InvalidCastException(string.Format("Dokument {0} nie jest dokumentem oczekiwanego rodzaju ({1}).", doc.Id, typeof(T).Name)));
            }
            return result;
        }

        public static IResult GetDocumentsByIds(IEnumerable<IIdentifier> ids, out List<IDocument> documents)
        {
            return GetSpecificDocumentsByIds(ids, out documents);
        }
    }
}

namespace Lorvomex.Common.Users
{
    /// <summary>A user of the host program; the id is derived from the user's name.</summary>
    public partial class User
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }

        internal static User Named(string name) => new User { Name = name, Id = NameGuid.For("user:" + name) };
        public override string ToString() => Name;
    }
}

namespace Lorvomex.Common.Subjects.Persons
{
    /// <summary>A person registered in the host (the one a user acts as when signing).</summary>
    public partial class Person
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }

        internal static Person Named(string name) => new Person { Name = name, Id = NameGuid.For("person:" + name) };
        public override string ToString() => Name;
    }

    /// <summary>Persons' operations.</summary>
    public static partial class FPersons
    {
        public static PersonOperationsGuids OperationsGuids { get; } = new PersonOperationsGuids();
    }

    /// <summary>The Guids of the persons' operations.</summary>
    public partial class PersonOperationsGuids
    {
        /// <summary>The anonymization operation (its right is named by this Guid's string form).</summary>
        public Guid Anonymization { get; } = new Guid("6f1d3c52-0a7e-4b8e-9a43-2c5b7d1e9f01");
    }

    internal static class NameGuid
    {
        /// <summary>A stable Guid made from a text (MD5 of its UTF-8 bytes).</summary>
        internal static Guid For(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
        }
    }
}
