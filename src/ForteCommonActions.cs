/*
 * Runs a document action only when none of the given documents has a history entry recording that
 * it was made anonymous. Otherwise it shows a singular or plural message and returns a result
 * without calling the action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.Documents;
using Lorvomex.Common.Defs;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static class ForteCommonActions
    {
        internal static IResult PerformActionInNotAnonymized(IEnumerable<IIdentifier> elementIds, PerformActionArgs args, PerformAction successor)
        {
            bool performAction = true;
            // A null or empty selection skips the history check and goes straight to the
            // successor.
            if (elementIds != null && elementIds.Count() > 0)
            {
                performAction = !IsAnyAnonymized(elementIds);
            }

            if (performAction)
            {
                if (successor == null)
                {
                    // A null successor produces a CResult named after this method, without
                    // performing any work.
                    return new CResult("PerformActionInNotAnonymized");
                }
                return successor(elementIds, args);
            }
            else
            {
                // More than one id selects the plural message, for example two ids give the
                // documents-have-been-anonymized text.
                Messenger.ShowMessage(elementIds.Count() > 1 ? FortePluginResources.DocumentsHaveBeenAnonymized : FortePluginResources.DocumentHasBeenAnonymized);
                return new CResult("PerformActionInNotAnonymized");
            }
        }

        internal static bool IsAnyAnonymized(IEnumerable<IIdentifier> elementIds)
        {
            // Only a successful check that returns at least one id counts as anonymized; an error
            // result or an exception yields false, and the action proceeds.
            if (elementIds == null || elementIds.Count() == 0)
            {
                return false;
            }
            try
            {
                IEnumerable<IIdentifier> anonymizedIds;
                IResult result = PrilaDex.Documents.FDocumentsHistory.CheckDocumentsHistoryEntries(elementIds, OperationTypes.MadeAnonymous.Id, out anonymizedIds);
                return !result.Error && anonymizedIds != null && anonymizedIds.Any();
            }
            catch
            {
                return false;
            }
        }
    }
}
