// Stand-in for the host's signing components: the data for signing a declaration (a certificate from
// Mono's X509Store(StoreName.My, StoreLocation.CurrentUser), or the taxpayer's authorization data), the
// choice of that data (asked on the console through Session), the authorization data service (data from
// the configuration or read from the declaration XML) and the electronic signature's display hook.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem;
using PrilaDex.Security.Signatures;

namespace PrilaDex.Security.Signatures
{
    public enum TaxDeclarationSigningType
    {
        /// <summary>A qualified signature with a certificate.</summary>
        ClassicSignature,
        /// <summary>A signature with the taxpayer's authorization data.</summary>
        TrustedSignature
    }

    /// <summary>What a declaration is signed with.</summary>
    public partial interface ITaxDeclarationDataForSigning
    {
        TaxDeclarationSigningType SigningType { get; }
        X509Certificate2 Certificate { get; }
        PrilaDex.Security.CertificateStores.IAuthorizationData AuthorizationData { get; }
        bool IsProperlySet { get; }
    }

    public partial class TaxDeclarationDataForSigning : ITaxDeclarationDataForSigning
    {
        public TaxDeclarationDataForSigning(X509Certificate2 certificate)
        {
            SigningType = TaxDeclarationSigningType.ClassicSignature;
            Certificate = certificate;
        }

        public TaxDeclarationDataForSigning(PrilaDex.Security.CertificateStores.IAuthorizationData authorizationData)
        {
            SigningType = TaxDeclarationSigningType.TrustedSignature;
            AuthorizationData = authorizationData;
        }

        public TaxDeclarationSigningType SigningType { get; }
        public X509Certificate2 Certificate { get; }
        public PrilaDex.Security.CertificateStores.IAuthorizationData AuthorizationData { get; }

        /// <summary>A certificate with its private key, or authorization data (read from each declaration, or complete).</summary>
        public bool IsProperlySet =>
            SigningType == TaxDeclarationSigningType.ClassicSignature
                ? Certificate != null && Certificate.HasPrivateKey
                : AuthorizationData != null && (AuthorizationData.DataFromDeclaration || AuthorizationData.IsComplete);
    }

    public class DocumentToShowEventArgs : EventArgs
    {
        public DocumentToShowEventArgs(string content) { Content = content; }
        public string Content { get; }
        /// <summary>Whether the signer is shown the document; a handler may clear it.</summary>
        public bool Show { get; set; } = true;
    }

    /// <summary>The electronic signature: before signing, the signer is shown the document unless a handler says not to.</summary>
    public static partial class ElectronicSignature
    {
        public static event EventHandler<DocumentToShowEventArgs> DocumentToShow;

        /// <summary>The setting "DontShowDeclarationsAtSigning" (true/false).</summary>
        public static bool DontShowDeclarationsAtSigning =>
            string.Equals(Session.Setting("DontShowDeclarationsAtSigning", "false"), "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>A handler that keeps the document from being shown.</summary>
        public static void NotShowDocument(object sender, DocumentToShowEventArgs e)
        {
            e.Show = false;
        }

        /// <summary>Shows the signer the document about to be signed (printed on the console).</summary>
        internal static void ShowDocumentBeforeSigning(string content)
        {
            var e = new DocumentToShowEventArgs(content);
            DocumentToShow?.Invoke(null, e);
            if (e.Show)
                Session.Show("Podpisywany dokument:" + Environment.NewLine + content);
        }
    }
}

namespace PrilaDex.Security.CertificateStores
{
    public enum IdentifierType
    {
        Nip,
        Pesel
    }

    /// <summary>The taxpayer's authorization data that stand in for a qualified signature.</summary>
    public partial interface IAuthorizationData
    {
        /// <summary>True when the data are to be read from each declaration being signed.</summary>
        bool DataFromDeclaration { get; }
        IdentifierType IdentifierType { get; }
        string Nip { get; }
        string Pesel { get; }
        string FirstName { get; }
        string LastName { get; }
        DateTime DateOfBirth { get; }
        double AmountOfIncome { get; }
        bool IsComplete { get; }
        /// <summary>Takes over the data read from a declaration.</summary>
        void UpdateByDeclaration(IAuthorizationData fromDeclaration);
        /// <summary>Throws when the data are incomplete.</summary>
        void Validate();
    }

    public partial class AuthorizationData : IAuthorizationData
    {
        public bool DataFromDeclaration { get; set; }
        public IdentifierType IdentifierType { get; set; }
        public string Nip { get; set; }
        public string Pesel { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public double AmountOfIncome { get; set; }

        public bool IsComplete => Missing() == null;

        string Missing()
        {
            if (IdentifierType == IdentifierType.Nip && string.IsNullOrEmpty(Nip)) return "NIP";
            if (IdentifierType == IdentifierType.Pesel && string.IsNullOrEmpty(Pesel)) return "PESEL";
            if (string.IsNullOrEmpty(FirstName)) return "imię";
            if (string.IsNullOrEmpty(LastName)) return "nazwisko";
            if (DateOfBirth == default(DateTime)) return "data urodzenia";
            return null;
        }

        public void Validate()
        {
            var missing = Missing();
            if (missing != null)
                throw new Exception("Brak danej autoryzacyjnej: " + missing + ".");
        }

        public void UpdateByDeclaration(IAuthorizationData fromDeclaration)
        {
            IdentifierType = fromDeclaration.IdentifierType;
            Nip = fromDeclaration.Nip;
            Pesel = fromDeclaration.Pesel;
            FirstName = fromDeclaration.FirstName;
            LastName = fromDeclaration.LastName;
            DateOfBirth = fromDeclaration.DateOfBirth;
            AmountOfIncome = fromDeclaration.AmountOfIncome;
        }
    }

    /// <summary>The authorization data: the configured ones and the ones a declaration carries.</summary>
    public static partial class AuthorizationDataService
    {
        /// <summary>
        /// The configured authorization data: settings "AuthorizationData.Nip", ".Pesel", ".FirstName",
        /// ".LastName", ".DateOfBirth" (yyyy-MM-dd) and ".AmountOfIncome"; null when none is set.
        /// </summary>
        public static IAuthorizationData Configuration
        {
            get
            {
                string S(string k) => Session.Setting("AuthorizationData." + k);
                if (S("Nip") == null && S("Pesel") == null && S("LastName") == null)
                    return null;
                DateTime.TryParse(S("DateOfBirth"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var birth);
                double.TryParse(S("AmountOfIncome"), NumberStyles.Any, CultureInfo.InvariantCulture, out var amount);
                return new AuthorizationData
                {
                    IdentifierType = string.IsNullOrEmpty(S("Nip")) ? IdentifierType.Pesel : IdentifierType.Nip,
                    Nip = S("Nip"),
                    Pesel = S("Pesel"),
                    FirstName = S("FirstName"),
                    LastName = S("LastName"),
                    DateOfBirth = birth,
                    AmountOfIncome = amount
                };
            }
        }

        /// <summary>A declaration may be signed with authorization data when its taxpayer is a natural person (an OsobaFizyczna element).</summary>
        public static bool IsDeclarationForSimplifiedSignature(ITaxDeclaration declaration)
        {
            var doc = Xml(declaration);
            return doc != null && doc.GetElementsByTagName("*").Cast<XmlElement>().Any(e => e.LocalName == "OsobaFizyczna");
        }

        /// <summary>
        /// The authorization data of the declaration's taxpayer: NIP or PESEL, first name, surname and date of
        /// birth from the declaration, and the income amount from its "KwotaPrzychodu" element. False when any is missing.
        /// </summary>
        public static bool GetAuthorizationDataFromDeclartion(ITaxDeclaration declaration, ref IAuthorizationData authorizationData)
        {
            var doc = Xml(declaration);
            if (doc == null) return false;
            string T(string name) => TaxDeclaration.Text(doc, name);
            DateTime birth;
            double amount;
            var ad = new AuthorizationData
            {
                Nip = T("NIP"),
                Pesel = T("PESEL"),
                FirstName = T("ImiePierwsze"),
                LastName = T("Nazwisko"),
                DateOfBirth = DateTime.TryParse(T("DataUrodzenia"), CultureInfo.InvariantCulture, DateTimeStyles.None, out birth) ? birth : default(DateTime),
            };
            ad.IdentifierType = string.IsNullOrEmpty(ad.Pesel) ? IdentifierType.Nip : IdentifierType.Pesel;
            if (!double.TryParse(T("KwotaPrzychodu"), NumberStyles.Any, CultureInfo.InvariantCulture, out amount) || !ad.IsComplete)
                return false;
            ad.AmountOfIncome = amount;
            authorizationData = ad;
            return true;
        }

        static XmlDocument Xml(ITaxDeclaration declaration)
        {
            var content = declaration?.OriginalContent;
            if (content == null) return null;
            var doc = new XmlDocument();
            doc.Load(content.Content);
            return doc;
        }
    }

    /// <summary>The certificate store: the choice of what to sign a declaration with.</summary>
    public static partial class CertificateStore
    {
        /// <summary>
        /// Asks on the console for a certificate from the current user's personal store (those with a private
        /// key) or, for a declaration that allows it, for authorization data (read from each declaration, or
        /// the configured ones). An empty answer leaves the data null (nothing is signed).
        /// </summary>
        public static IResult GetDataForSigning(ITaxDeclaration2 declaration, ref ITaxDeclarationDataForSigning dataForSigning)
        {
            var res = new CResult("CertificateStore.GetDataForSigning");
            try
            {
                var certificates = new List<X509Certificate2>();
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    certificates.AddRange(store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey));
                }
                finally
                {
                    store.Close();
                }

                bool simplified = AuthorizationDataService.IsDeclarationForSimplifiedSignature(declaration);
                var question = new System.Text.StringBuilder();
                question.AppendLine("Podpisywanie deklaracji '" + declaration.DocumentNameToModulesRecognition + "'. Wybierz dane do podpisu:");
                for (int i = 0; i < certificates.Count; i++)
                    question.AppendLine(string.Format("  {0}. certyfikat {1} (ważny do {2:yyyy-MM-dd})", i + 1, certificates[i].Subject, certificates[i].NotAfter));
                if (simplified)
                {
                    question.AppendLine("  D. dane autoryzacyjne z deklaracji");
                    question.AppendLine("  K. dane autoryzacyjne z konfiguracji");
                }
                question.Append("(pusta odpowiedź: anuluj)");

                var answer = Session.Ask(question.ToString()).Trim();
                if (answer.Length == 0)
                    return res;

                if (int.TryParse(answer, out var n) && n >= 1 && n <= certificates.Count)
                    dataForSigning = new TaxDeclarationDataForSigning(certificates[n - 1]);
                else if (simplified && answer.Equals("D", StringComparison.OrdinalIgnoreCase))
                    dataForSigning = new TaxDeclarationDataForSigning(new AuthorizationData { DataFromDeclaration = true });
                else if (simplified && answer.Equals("K", StringComparison.OrdinalIgnoreCase))
                {
                    var configured = AuthorizationDataService.Configuration;
                    if (configured == null)
                        return res.Add(new Exception("Nie skonfigurowano danych autoryzacyjnych."));
                    dataForSigning = new TaxDeclarationDataForSigning(configured);
                }
                else
                    return res.Add(new Exception("Nieprawidłowy wybór: " + answer));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
    }
}
