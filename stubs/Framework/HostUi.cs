// Stand-in for the host's user-interface extension points that a plug-in fills: navigation elements
// (panels of the host's settings tree, each with an enable check), parameter groups and definitions,
// menu items, and the panels this plug-in's navigation shows. The panels are plain WinForms
// UserControls whose LoadData reads what they show from the session (company, JPK authorization data,
// certificates of the current user's store, mail settings); the example host prints their lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Company;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem.Services.Plugins;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>Functionalities of the host application a part of the plug-in belongs to.</summary>
    public enum ApplicationFuncionality
    {
        None,
        EDocumentsSend
    }

    public static partial class DocumentsSystemManager
    {
        /// <summary>
        /// Registers the right a user needs to work with documents of the type (none when permission is
        /// null); the host checks it before it performs an action on the type's documents.
        /// </summary>
        public static void AuthorizeDocumentType(Guid documentsTypeId, ApplicationFuncionality funcionality, string permission = null)
        {
            if (!Repository.DocumentTypes.TryGetValue(documentsTypeId, out var type))
                return;
            type.RequiredRight = permission;
        }
    }
}

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>Whether an element is enabled, and why not.</summary>
    public partial class EnableState
    {
        public bool Enable { get; set; } = true;
        public string Reason { get; set; }

        public override string ToString() => Enable ? "włączony" : "wyłączony: " + Reason;
    }

    /// <summary>The kind of a navigation element: its name and its enable check.</summary>
    public abstract partial class NavigationElementType
    {
        protected NavigationElementType(string name) { Name = name; }

        public string Name { get; }

        public virtual EnableState GetEnableState() => new EnableState();
    }

    /// <summary>An element of the host's navigation tree that shows a panel.</summary>
    public partial interface INavigationElement
    {
        string Name { get; }
        EnableState EnableState { get; }

        /// <summary>The element's panel, with its data loaded.</summary>
        Control OpenPanel();
    }

    /// <summary>A navigation element with a panel given as an instance (with the method that loads it) or made by a factory.</summary>
    public partial class CustomDetailedNavigationElement : INavigationElement
    {
        readonly Control control;
        readonly Func<Control> factory;
        readonly Action loadData;

        public CustomDetailedNavigationElement(Guid parentId, NavigationElementType type, Control control, Func<Control> factory)
            : this(parentId, type, control, factory, null)
        {
        }

        public CustomDetailedNavigationElement(Guid parentId, NavigationElementType type, Control control, Func<Control> factory, Action loadData)
        {
            ParentId = parentId;
            Type = type;
            this.control = control;
            this.factory = factory;
            this.loadData = loadData;
        }

        public Guid ParentId { get; }
        public NavigationElementType Type { get; }
        public string Name => Type.Name;
        public EnableState EnableState => Type.GetEnableState();

        public Control OpenPanel()
        {
            var panel = control ?? factory?.Invoke();
            if (loadData != null) loadData();
            else (panel as IDataPanel)?.LoadData();
            return panel;
        }
    }

    /// <summary>A navigation element listing the elements of its type, with the panel of the details.</summary>
    public partial class ListedDetailedNavigationElement : INavigationElement
    {
        readonly Func<Control> factory;

        public ListedDetailedNavigationElement(NavigationElementType type, Func<Control> factory, ApplicationFuncionality funcionality, bool isListed, bool isReadOnly)
        {
            Type = type;
            this.factory = factory;
            Funcionality = funcionality;
            IsListed = isListed;
            IsReadOnly = isReadOnly;
        }

        public NavigationElementType Type { get; }
        public ApplicationFuncionality Funcionality { get; }
        public bool IsListed { get; }
        public bool IsReadOnly { get; }
        public string Name => Type.Name;
        public EnableState EnableState => Type.GetEnableState();

        public Control OpenPanel()
        {
            var panel = factory?.Invoke();
            (panel as IDataPanel)?.LoadData();
            return panel;
        }
    }

    /// <summary>A panel that loads what it shows; Lines is the text of its fields.</summary>
    public partial interface IDataPanel
    {
        void LoadData();
        IList<string> Lines { get; }
    }

    /// <summary>A plain panel: a read-only text box filled by LoadData.</summary>
    public abstract partial class DataPanel : UserControl, IDataPanel
    {
        readonly TextBox box = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill };

        protected DataPanel() { Controls.Add(box); }

        public IList<string> Lines { get; private set; } = new List<string>();

        public void LoadData()
        {
            Lines = ReadLines().ToList();
            box.Lines = Lines.ToArray();
        }

        protected abstract IEnumerable<string> ReadLines();
    }

    /// <summary>A group of parameters.</summary>
    public partial class ParametersGroupDefinition
    {
        public ParametersGroupDefinition(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
    }

    /// <summary>A parameter of the documents system: its key, texts and value type.</summary>
    public partial class ParameterDefinition
    {
        public ParameterDefinition(string key, string name, string description, Type valueType)
        {
            Key = key;
            Name = name;
            Description = description;
            ValueType = valueType;
        }

        public string Key { get; }
        public string Name { get; }
        public string Description { get; }
        public Type ValueType { get; }
    }
}

namespace PrilaDex.Plugins
{
    public enum MenuItemInsertOrder
    {
        AsFirstChild,
        AsLastChild
    }

    /// <summary>A menu item a plug-in connects to the host's menu.</summary>
    public partial interface IMenuItemToConnect
    {
        string Text { get; }
        bool Enabled { get; }
        void Click();
    }

    /// <summary>A menu item available once a firm (database) is loaded; its enable check runs each time the menu is shown.</summary>
    public partial class FirmLoadedMenuItemToConnect : IMenuItemToConnect
    {
        readonly EventHandler onClick;
        readonly Func<bool> isEnabled;

        public FirmLoadedMenuItemToConnect(string text, System.Drawing.Image image, EventHandler onClick, Keys shortcut, MenuItemInsertOrder order, Func<bool> isEnabled)
        {
            Text = text;
            Image = image;
            this.onClick = onClick;
            Shortcut = shortcut;
            Order = order;
            this.isEnabled = isEnabled;
        }

        public string Text { get; }
        public System.Drawing.Image Image { get; }
        public Keys Shortcut { get; }
        public MenuItemInsertOrder Order { get; }
        public bool Enabled => isEnabled == null || isEnabled();

        public void Click()
        {
            if (!Enabled)
                throw new InvalidOperationException("Pozycja menu jest niedostępna: " + Text);
            onClick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace PrilaDex.UI
{
    /// <summary>The company data element of the settings tree.</summary>
    public partial class CompanyDataListedDetailedElementType : NavigationElementType
    {
        public CompanyDataListedDetailedElementType() : base("Dane firmy") { }
    }

    /// <summary>The panel of the company data (session settings "Company.*").</summary>
    public partial class CompanyDataControlWraper : DataPanel
    {
        protected override IEnumerable<string> ReadLines()
        {
            ICompany company;
            CResult.Verify(FCompany.GetCompany(out company));
            var a = company.Contact?.MainPostOfficeAddress;
            yield return "Nazwa: " + company.Name;
            yield return "Nazwa skrócona: " + company.ShortName;
            yield return "NIP: " + company.NIP;
            if (a != null)
                yield return string.Format("Adres: {0} {1}{2}, {3} {4}", a.Street, a.HouseNo, string.IsNullOrEmpty(a.ApartmentNo) ? "" : "/" + a.ApartmentNo, a.PostCode, a.Place);
        }
    }
}

namespace PrilaDex.DocumentsSystem.Forte.DocumentsSystem.Plugin.JPK
{
    /// <summary>The JPK authorization data element of the settings tree.</summary>
    public partial class AuthorizationDataElementType : NavigationElementType
    {
        public AuthorizationDataElementType() : base("Dane autoryzujące JPK") { }
    }

    /// <summary>The panel of the configured authorization data (session settings "AuthorizationData.*").</summary>
    public partial class AuthorizationDataPanel : DataPanel
    {
        protected override IEnumerable<string> ReadLines()
        {
            var data = PrilaDex.Security.CertificateStores.AuthorizationDataService.Configuration;
            if (data == null)
            {
                yield return "Brak skonfigurowanych danych autoryzujących.";
                yield break;
            }
            yield return "NIP: " + data.Nip;
            yield return "PESEL: " + data.Pesel;
            yield return "Imię: " + data.FirstName;
            yield return "Nazwisko: " + data.LastName;
            yield return "Data urodzenia: " + data.DateOfBirth.ToString("yyyy-MM-dd");
            yield return "Kwota przychodu: " + data.AmountOfIncome;
        }
    }
}

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>The element of the user's own e-signatures; its enable check is the plug-in's.</summary>
    public partial class OwnSignatureElementType : NavigationElementType
    {
        readonly Func<EnableState> enableCheck;

        public OwnSignatureElementType(Func<EnableState> enableCheck) : base("Własne e-Podpisy") { this.enableCheck = enableCheck; }

        public override EnableState GetEnableState() => enableCheck?.Invoke() ?? new EnableState();
    }

    /// <summary>The element of the firm's e-stamps.</summary>
    public partial class OwnStampElementType : NavigationElementType
    {
        public OwnStampElementType() : base("e-Pieczęcie firmowe") { }
    }

    /// <summary>The certificates of the current user's personal store that can sign (have a private key).</summary>
    public partial class SignDetailsPanel : DataPanel
    {
        protected override IEnumerable<string> ReadLines() => Certificates(c => true);

        internal static IEnumerable<string> Certificates(Func<X509Certificate2, bool> which)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var list = store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey && which(c)).ToList();
                if (list.Count == 0)
                    return new[] { "Brak certyfikatów z kluczem prywatnym." };
                return list.Select(c => string.Format("{0} (ważny do {1:yyyy-MM-dd}, odcisk {2})", c.Subject, c.NotAfter, c.Thumbprint)).ToList();
            }
            finally
            {
                store.Close();
            }
        }
    }

    /// <summary>The e-stamps: certificates of the store issued to an organization (with an O= in the subject).</summary>
    public partial class StampDetailsPanel : DataPanel
    {
        protected override IEnumerable<string> ReadLines() => SignDetailsPanel.Certificates(c => c.Subject.Contains("O="));
    }
}

namespace PrilaDex.MailSettings.UI
{
    /// <summary>The element of the mail settings for sending attachments.</summary>
    public partial class MailSettingsElementType : NavigationElementType
    {
        public MailSettingsElementType() : base("Ustawienia poczty e-mail") { }
    }

    /// <summary>The mail settings (session settings "Mail.SmtpHost", "Mail.SmtpPort", "Mail.From").</summary>
    public partial class MailSettingsControl : DataPanel
    {
        protected override IEnumerable<string> ReadLines()
        {
            yield return "Serwer SMTP: " + Session.Setting("Mail.SmtpHost", "(nie ustawiono)");
            yield return "Port: " + Session.Setting("Mail.SmtpPort", "25");
            yield return "Nadawca: " + Session.Setting("Mail.From", "(nie ustawiono)");
        }
    }
}

namespace Lorvomex.Common.Application
{
    /// <summary>The host application: its product line (setting "ProductBusinessLine").</summary>
    public static partial class FApplication
    {
        public static string ProductBusinessLine => Session.Setting("ProductBusinessLine", "Lorvomex Finanse i Księgowość");
    }

    /// <summary>The session with the host's server: open while the host runs; UI allowed unless the setting "UiAllowed" is false.</summary>
    public static partial class FCommonServer
    {
        public static bool CurrentSessionOpened => true;

        public static ServerSession CurrentSession { get; } = new ServerSession();
    }

    public partial class ServerSession
    {
        public bool UiAllowed => !string.Equals(Session.Setting("UiAllowed", "true"), "false", StringComparison.OrdinalIgnoreCase);
    }
}
