/*
 * Gathers the document actions, dictionaries and dictionary elements that this plugin hands out as
 * Installable* objects. Each object is built from the Guid, Symbol, Name and Description constants
 * of a static element type, so nothing is computed at run time. GetDocumentActions starts from a
 * fixed base set of actions and then appends the groups returned by the version-suffixed helper
 * methods, in a fixed order. GetDictionaries declares three dictionaries and GetDictionaryElements
 * fills them; each element points at its dictionary through that dictionary's Guid, so the two
 * lists must agree. No state is shared, and every call builds new lists.
 */
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;
using System.Collections.Generic;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    using Sign = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Actions.Elements.Sign;

    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Builds the full action list in two stages: fifteen base actions come first, then six
        /// helper groups are appended one after another. The order of the result is therefore the
        /// base actions followed by each group in the order of the AddRange calls.
        /// </summary>
        private IEnumerable<InstallableDocumentAction> GetDocumentActions()
        {
            // Each entry copies the four constants of one element type, reached without
            // qualification through the static import of Actions.Elements. Sign is resolved
            // through the alias declared inside the namespace, which names the same Elements.Sign
            // type. The blank lines only group the entries visually and have no effect.
            var actions = new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(
                    Create.Guid, 
                    Create.Symbol, 
                    Create.Name, 
                    Create.Description),
                new InstallableDocumentAction(
                    Add.Guid, 
                    Add.Symbol, 
                    Add.Name, 
                    Add.Description),
                new InstallableDocumentAction(
                    Delete.Guid, 
                    Delete.Symbol, 
                    Delete.Name, 
                    Delete.Description),

                new InstallableDocumentAction(
                    Verify.Guid, 
                    Verify.Symbol, 
                    Verify.Name, 
                    Verify.Description),
                new InstallableDocumentAction(
                    Accept.Guid, 
                    Accept.Symbol, 
                    Accept.Name, 
                    Accept.Description),
                new InstallableDocumentAction(
                    Confirm.Guid, 
                    Confirm.Symbol, 
                    Confirm.Name, 
                    Confirm.Description),
                new InstallableDocumentAction(
                    Reject.Guid, 
                    Reject.Symbol, 
                    Reject.Name, 
                    Reject.Description),
                new InstallableDocumentAction(
                    Resign.Guid, 
                    Resign.Symbol, 
                    Resign.Name, 
                    Resign.Description),

                new InstallableDocumentAction(
                    Import.Guid, 
                    Import.Symbol, 
                    Import.Name, 
                    Import.Description),
                new InstallableDocumentAction(
                    Sign.Guid,
                    Sign.Symbol,
                    Sign.Name,
                    Sign.Description),
                new InstallableDocumentAction(
                    Send.Guid,
                    Send.Symbol,
                    Send.Name,
                    Send.Description),

                new InstallableDocumentAction(
                    QuickShow.Guid, 
                    QuickShow.Symbol, 
                    QuickShow.Name, 
                    QuickShow.Description),

                new InstallableDocumentAction(
                    Show.Guid, 
                    Show.Symbol, 
                    Show.Name, 
                    Show.Description),

                new InstallableDocumentAction(
                    ChangeStatus.Guid, 
                    ChangeStatus.Symbol, 
                    ChangeStatus.Name, 
                    ChangeStatus.Description),

                new InstallableDocumentAction(
                    InvertActivity.Guid,
                    InvertActivity.Symbol,
                    InvertActivity.Name,
                    InvertActivity.Description)

            };

            // AddRange copies the items from the new list the helper returns, so later changes to
            // the returned list here cannot reach the helper. Nothing removes duplicates: an
            // action listed both in the base set and in a group, or in two groups, would appear
            // twice in the result.
            actions.AddRange(GetNewDocumentsActionsInForte2013());
            actions.AddRange(GetNewDocumentsActionsInForte2016d());
            // GetNewDocumentsActionsInForte2018 adds exactly one action, RefreshPoolStatus, so the
            // list grows by one at this step.
            actions.AddRange(GetNewDocumentsActionsInForte2018());
            actions.AddRange(GetNewDocumentsActionsInForte2019());
            actions.AddRange(GetNewDocumentsActionsInForte20192());
            // This is the last group appended, so its actions end up at the tail of the returned
            // sequence.
            actions.AddRange(GetNewDocumentsActionsInForte2025());

            // The caller receives the List typed as IEnumerable. A fresh instance is built on
            // every call, so two calls never share one list.
            return actions;
        }

        /// <summary>
        /// Pobiera dodatkowe akcje dodane w Forte 2013.
        /// </summary>
        /// <returns><see cref="List{InstallableDocumentAction}"/>- nowa lista Akcji <see cref="InstallableDocumentAction"/></returns>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte2013()
        {
            // Returns two actions, ConfirmAll and SendToContractor, in a list created anew on each
            // call. Unlike GetDocumentActions this method is public, but calling it directly
            // yields only these two actions, not the base set.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(
                  ConfirmAll.Guid, 
                    ConfirmAll.Symbol, 
                    ConfirmAll.Name, 
                    ConfirmAll.Description),

                new InstallableDocumentAction(
                    SendToContractor.Guid,
                    SendToContractor.Symbol,
                    SendToContractor.Name,
                    SendToContractor.Description),
            };
        }
        /// <summary>
        /// Public helper that returns a new list holding the single RefreshPoolStatus action.
        /// </summary>
        public List<InstallableDocumentAction> GetNewDocumentsActionsInForte2018()
        {
            // Adding an action to this initializer is enough for it to reach the output of
            // GetDocumentActions, because that method appends the whole returned list.
            return new List<InstallableDocumentAction>()
            {
                new InstallableDocumentAction(
                    RefreshPoolStatus.Guid,
                    RefreshPoolStatus.Symbol,
                    RefreshPoolStatus.Name,
                    RefreshPoolStatus.Description),
            };
        }
        /// <summary>
        /// Declares the three dictionaries that GetDictionaryElements refers to by Guid:
        /// InvoiceKinds, AgreementSources and AgreementDirection.
        /// </summary>
        private IEnumerable<InstallableDictionary> GetDictionaries()
        {
            // For every dictionary, Name is passed as both the second and the third argument, so
            // those two constructor parameters always get the same text, and the final argument is
            // false for all three.
            return new List<InstallableDictionary>
            {
                new InstallableDictionary(
                    InvoiceKinds.Guid,
                    InvoiceKinds.Name,
                    InvoiceKinds.Name,
                    false),
                new InstallableDictionary(
                    AgreementSources.Guid,
                    AgreementSources.Name,
                    AgreementSources.Name,
                    false),
                new InstallableDictionary(
                    AgreementDirection.Guid,
                    AgreementDirection.Name,
                    AgreementDirection.Name,
                    false)
            };
        }

        /// <summary>
        /// Returns twelve elements grouped by parent: five InvoiceKinds entries, four
        /// AgreementSources entries and three AgreementDirection entries.
        /// </summary>
        private IEnumerable<InstallableDictionaryElement> GetDictionaryElements()
        {
            // The second argument of each element is the Guid of its parent dictionary, which ties
            // it to one of the three entries from GetDictionaries. For example, Correction carries
            // InvoiceKinds.Guid, so it belongs to InvoiceKinds, while Theirs carries
            // AgreementDirection.Guid. Copying a block and forgetting to change this argument
            // would attach the element to the wrong dictionary even though its own Guid, Symbol,
            // Name and Description are correct.
            return new List<InstallableDictionaryElement>
            {
                new InstallableDictionaryElement(
                    InvoiceKinds.Elements.Invoice.Guid,
                    InvoiceKinds.Guid,
                    InvoiceKinds.Elements.Invoice.Symbol,
                    InvoiceKinds.Elements.Invoice.Name,
                    InvoiceKinds.Elements.Invoice.Description),
                new InstallableDictionaryElement(
                    InvoiceKinds.Elements.Correction.Guid,
                    InvoiceKinds.Guid,
                    InvoiceKinds.Elements.Correction.Symbol,
                    InvoiceKinds.Elements.Correction.Name,
                    InvoiceKinds.Elements.Correction.Description),
                new InstallableDictionaryElement(
                    InvoiceKinds.Elements.Duplicate.Guid,
                    InvoiceKinds.Guid,
                    InvoiceKinds.Elements.Duplicate.Symbol,
                    InvoiceKinds.Elements.Duplicate.Name,
                    InvoiceKinds.Elements.Duplicate.Description),
                new InstallableDictionaryElement(
                    InvoiceKinds.Elements.CorrectionDuplicate.Guid,
                    InvoiceKinds.Guid,
                    InvoiceKinds.Elements.CorrectionDuplicate.Symbol,
                    InvoiceKinds.Elements.CorrectionDuplicate.Name,
                    InvoiceKinds.Elements.CorrectionDuplicate.Description),
                new InstallableDictionaryElement(
                    InvoiceKinds.Elements.CanceledInvoice.Guid,
                    InvoiceKinds.Guid,
                    InvoiceKinds.Elements.CanceledInvoice.Symbol,
                    InvoiceKinds.Elements.CanceledInvoice.Name,
                    InvoiceKinds.Elements.CanceledInvoice.Description),
                new InstallableDictionaryElement(
                    AgreementSources.Elements.Created.Guid,
                    AgreementSources.Guid,
                    AgreementSources.Elements.Created.Symbol,
                    AgreementSources.Elements.Created.Name,
                    AgreementSources.Elements.Created.Description),
                new InstallableDictionaryElement(
                    AgreementSources.Elements.Outside.Guid,
                    AgreementSources.Guid,
                    AgreementSources.Elements.Outside.Symbol,
                    AgreementSources.Elements.Outside.Name,
                    AgreementSources.Elements.Outside.Description),
                new InstallableDictionaryElement(
                    AgreementSources.Elements.BiznesPortal.Guid,
                    AgreementSources.Guid,
                    AgreementSources.Elements.BiznesPortal.Symbol,
                    AgreementSources.Elements.BiznesPortal.Name,
                    AgreementSources.Elements.BiznesPortal.Description),
                new InstallableDictionaryElement(
                    AgreementSources.Elements.BiznesPortalUnverified.Guid,
                    AgreementSources.Guid,
                    AgreementSources.Elements.BiznesPortalUnverified.Symbol,
                    AgreementSources.Elements.BiznesPortalUnverified.Name,
                    AgreementSources.Elements.BiznesPortalUnverified.Description),
                new InstallableDictionaryElement(
                    AgreementDirection.Elements.My.Guid,
                    AgreementDirection.Guid,
                    AgreementDirection.Elements.My.Symbol,
                    AgreementDirection.Elements.My.Name,
                    AgreementDirection.Elements.My.Description),
                new InstallableDictionaryElement(
                    AgreementDirection.Elements.Theirs.Guid,
                    AgreementDirection.Guid,
                    AgreementDirection.Elements.Theirs.Symbol,
                    AgreementDirection.Elements.Theirs.Name,
                    AgreementDirection.Elements.Theirs.Description),
                new InstallableDictionaryElement(
                    AgreementDirection.Elements.Both.Guid,
                    AgreementDirection.Guid,
                    AgreementDirection.Elements.Both.Symbol,
                    AgreementDirection.Elements.Both.Name,
                    AgreementDirection.Elements.Both.Description)                                  
            };
        }
    }
}
