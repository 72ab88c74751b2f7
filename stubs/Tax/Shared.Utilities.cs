// Stand-in for small host utilities the tax declaration actions use: checking a result (SCTUtility),
// a one-element list, the wait cursor over a form, the history labels of the declarations' operations,
// the environment of the host program (the client id from the setting "ClientId") and the arguments of
// a document action. Declared partial: other parts of the stand-in may add members.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorvomex.Common.Defs;
using Lorvomex.Host;

namespace PrilaDex.Tools
{
    public static partial class SCTUtility
    {
        /// <summary>Throws the first error of a failed result.</summary>
        public static void Verify(IResult result)
        {
            CResult.Verify(result);
        }
    }

    /// <summary>A list holding one element.</summary>
    public partial class SingleElementList<T> : List<T>
    {
        public SingleElementList(T element) : base(1)
        {
            Add(element);
        }
    }
}

namespace PrilaDex.UI
{
    /// <summary>Shows the wait cursor over a form (when there is one) while the scope is open.</summary>
    public partial class WaitCursorScope : IDisposable
    {
        readonly Control control;
        readonly Cursor previous;

        public WaitCursorScope(Control control)
        {
            this.control = control;
            if (control != null)
            {
                previous = control.Cursor;
                control.Cursor = Cursors.WaitCursor;
            }
        }

        public void Dispose()
        {
            if (control != null && !control.IsDisposed)
                control.Cursor = previous;
        }
    }
}

namespace PrilaDex.DocumentsSystem
{
    /// <summary>The history texts of the declarations' operations.</summary>
    public static partial class DocumentHistoryLabels
    {
        public const string EffortToSignDocument = "Próba podpisania dokumentu";
        public const string DocumentSigningSuccess = "Podpisano dokument";
        public const string EffortToSendDocument = "Próba wysłania dokumentu";
        public const string DocumentSendingSuccess = "Wysłano dokument";
        public const string DocumentSendingFail = "Wysyłka dokumentu nie powiodła się";
    }
}

namespace Lorvomex.Common.Defs
{
    /// <summary>The environment of the host program.</summary>
    public static partial class FEnvironment
    {
        public static EnvironmentCommons Commons { get; } = new EnvironmentCommons();
    }

    public partial class EnvironmentCommons
    {
        /// <summary>The id of the host program's product line: the setting "ClientId".</summary>
        public string ClientId => Session.Setting("ClientId", "");
    }
}
