// Stand-in for the host's messenger and user-interaction dialogs (Lorvomex.Common.Defs): every
// message is printed and every question is printed and answered from standard input through
// Lorvomex.Host.Session, so typed commands and tests answer it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lorvomex.Host;

namespace Lorvomex.Common.Defs
{
    public enum MessengerResult
    {
        None,
        Yes,
        No,
        OK,
        Cancel
    }

    /// <summary>The buttons a dialog offers (the files spell them two ways).</summary>
    public enum PossibleInteractions
    {
        PI_OK,
        PI_OK_CANCEL,
        PI_YES_NO,
        PI_YES_NO_CANCEL,
        Information = PI_OK,
        OK = PI_OK,
        OKCancel = PI_OK_CANCEL,
        YesNo = PI_YES_NO,
        YesNoCancel = PI_YES_NO_CANCEL
    }

    /// <summary>The button the user chose (the files spell them two ways).</summary>
    public enum InteractionResult
    {
        IR_NONE,
        IR_OK,
        IR_CANCEL,
        IR_YES,
        IR_NO,
        None = IR_NONE,
        OK = IR_OK,
        Cancel = IR_CANCEL,
        Yes = IR_YES,
        No = IR_NO
    }

    /// <summary>The host's messages and questions.</summary>
    public static partial class Messenger
    {
        public static MessengerResult AskYesNo(string question)
        {
            return Session.AskYesNo(question) ? MessengerResult.Yes : MessengerResult.No;
        }

        public static MessengerResult AskYesNoWarning(string question)
        {
            return AskYesNo("UWAGA: " + question);
        }

        /// <summary>A warning question inside a repeat-ask scope: "w" (wszystkie) answers yes for the rest of the scope.</summary>
        public static MessengerResult AskYesNoWarning(Guid key, string question)
        {
            var remembered = MessengerRepeatAskScope.Answer(key);
            if (remembered != MessengerResult.None)
                return remembered;
            var a = Session.Ask("UWAGA: " + question + " [t/n/w = tak dla wszystkich]").Trim().ToLowerInvariant();
            if (a == "w")
            {
                MessengerRepeatAskScope.Remember(key, MessengerResult.Yes);
                return MessengerResult.Yes;
            }
            return a == "t" || a == "tak" || a == "y" || a == "yes" ? MessengerResult.Yes : MessengerResult.No;
        }

        public static void ShowMessage(string message)
        {
            Session.Show(message);
        }

        public static void ShowWarning(string message)
        {
            Session.Show("UWAGA: " + message);
        }

        public static void ShowWarning(Guid key, string message)
        {
            ShowWarning(message);
        }

        public static void ShowError(string message)
        {
            Session.Show("BŁĄD: " + message);
        }

        /// <summary>Shows a result: its errors, else its information for the user, else that the operation succeeded.</summary>
        public static void ShowResult(IResult result)
        {
            if (result == null) return;
            var errors = Errors(result).ToList();
            if (errors.Count > 0)
            {
                foreach (var e in errors) ShowError(e);
                return;
            }
            var infos = Infos(result).ToList();
            if (infos.Count > 0)
                foreach (var i in infos) ShowMessage(i);
            else
                ShowMessage("Operacja zakończona powodzeniem.");
        }

        static IEnumerable<string> Errors(IResult r) =>
            r.Exceptions.Select(e => e.Message).Concat(r.Subresults.Where(s => s != null).SelectMany(Errors));

        static IEnumerable<string> Infos(IResult r) =>
            (r.UsersInfos ?? new string[0]).Concat(r.Subresults.Where(s => s != null).SelectMany(Infos));

        /// <summary>Asks the user name and password for a network address; an empty user name cancels.</summary>
        public static MessengerResult AskForCredentials(Uri uri, out NetworkCredential credential)
        {
            var user = Session.Ask("Podaj nazwę użytkownika dla " + uri + " (pusta = anuluj):");
            if (string.IsNullOrEmpty(user))
            {
                credential = null;
                return MessengerResult.Cancel;
            }
            var password = Session.Ask("Podaj hasło:");
            credential = new NetworkCredential(user, password);
            return MessengerResult.OK;
        }
    }

    /// <summary>A scope in which an answer "for all" given to a keyed question is remembered.</summary>
    public partial class MessengerRepeatAskScope : IDisposable
    {
        static readonly Dictionary<Guid, MessengerResult> answers = new Dictionary<Guid, MessengerResult>();
        static readonly HashSet<Guid> open = new HashSet<Guid>();
        readonly Guid key;

        public MessengerRepeatAskScope(Guid key)
        {
            this.key = key;
            open.Add(key);
        }

        internal static MessengerResult Answer(Guid key) =>
            open.Contains(key) && answers.TryGetValue(key, out var a) ? a : MessengerResult.None;

        internal static void Remember(Guid key, MessengerResult answer)
        {
            if (open.Contains(key)) answers[key] = answer;
        }

        public void Dispose()
        {
            open.Remove(key);
            answers.Remove(key);
        }
    }

    /// <summary>The host's message box: the message is printed; a question is answered from standard input.</summary>
    public static partial class UserInteraction
    {
        public static InteractionResult ShowMessage(string message)
        {
            return ShowMessage(null, message, null, PossibleInteractions.PI_OK);
        }

        public static InteractionResult ShowMessage(object owner, string message, string caption, PossibleInteractions interactions = PossibleInteractions.PI_OK)
        {
            var text = string.IsNullOrEmpty(caption) ? message : caption + ": " + message;
            switch (interactions)
            {
                case PossibleInteractions.PI_YES_NO:
                    return Session.AskYesNo(text) ? InteractionResult.IR_YES : InteractionResult.IR_NO;
                case PossibleInteractions.PI_YES_NO_CANCEL:
                    {
                        var a = Session.Ask(text + " [t/n/a = anuluj]").Trim().ToLowerInvariant();
                        if (a == "t" || a == "tak" || a == "y" || a == "yes") return InteractionResult.IR_YES;
                        if (a == "n" || a == "nie" || a == "no") return InteractionResult.IR_NO;
                        return InteractionResult.IR_CANCEL;
                    }
                case PossibleInteractions.PI_OK_CANCEL:
                    {
                        var a = Session.Ask(text + " [ok/a = anuluj]").Trim().ToLowerInvariant();
                        return a == "ok" || a == "o" || a == "t" || a == "tak" ? InteractionResult.IR_OK : InteractionResult.IR_CANCEL;
                    }
                default:
                    Session.Show(text);
                    return InteractionResult.IR_OK;
            }
        }
    }
}
