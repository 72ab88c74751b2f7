// Stand-in for the host's message box (Lorvomex.Common.Defs.UserInteraction), the overloads the JPK
// actions use: an error message, a message with a caption, and a question with a kind and a default
// button. Messages are printed; questions are answered from standard input (through the other part).
namespace Lorvomex.Common.Defs
{
    /// <summary>The kind of a message box.</summary>
    public enum InteractionType
    {
        Warning
    }

    /// <summary>The button a message box has selected at first.</summary>
    public enum DefaultInteraction
    {
        Button2
    }

    public static partial class UserInteraction
    {
        public static InteractionResult ShowErrorMessage(string message)
        {
            return ShowMessage(null, message, "Błąd", PossibleInteractions.PI_OK);
        }

        public static InteractionResult ShowMessage(string message, string caption)
        {
            return ShowMessage(null, message, caption, PossibleInteractions.PI_OK);
        }

        /// <summary>A question of a kind; with Button2 first, an answer that is not the first button's is the second's.</summary>
        public static InteractionResult ShowMessage(object owner, string message, string caption, PossibleInteractions interactions,
            InteractionType type, DefaultInteraction defaultInteraction)
        {
            return ShowMessage(owner, (type == InteractionType.Warning ? "UWAGA: " : "") + message, caption, interactions);
        }
    }
}
