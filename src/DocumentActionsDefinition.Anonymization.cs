/*
 * Runs the shared anonymization flow for one document type: documents are fetched by id, the user
 * confirms, every document is checked before any is changed, and then each one is anonymized,
 * saved and logged in turn. One CResult gathers the outcome. The first failing save or history
 * entry stops the loop, so earlier documents stay saved and anonymized while later ones are
 * untouched. Exceptions, including one thrown by check, are added to the result rather than passed
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services;
using Lorvomex.Common.Defs;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public static partial class DocumentActionsDefinition
    {
        /// <summary>
        /// Anonymizes the selected documents of type T after the user's consent. Each document is
        /// first passed to check (an exception refuses the whole selection), then to anonymize,
        /// saved, and given the MadeAnonymous entry in its history.
        /// </summary>
        static IResult AnonymizeDocuments<T>(IEnumerable<IIdentifier> elementIds, Action<T> check, Action<T> anonymize) where T : IDocument
        {
            CResult result = new CResult("DocumentActionsDefinition.AnonymizeDocuments");

            try
            {
                List<T> documents = null;
                // A failed lookup returns its error without showing the user any message.
                if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds(elementIds, out documents)).Error)
                {
                    return result;
                }

                // A null or empty list ends with a message and a result that carries no error.
                if (documents == null || documents.Count == 0)
                {
                    Messenger.ShowMessage(FortePluginResources.NoDocuments2Anonymize);
                    return result;
                }

                // many selects the plural texts for both the question and the closing message. A
                // single document gets the singular ones.
                bool many = documents.Count > 1;
                // Any answer other than Yes returns a result without an error and leaves every
                // document unchanged.
                if (UserInteraction.ShowMessage(null, many ? FortePluginResources.AnonymizeManyExplanation : FortePluginResources.AnonymizeExplanation,
                    many ? FortePluginResources.AnonymizeManyQuestion : FortePluginResources.AnonymizeQuestion, PossibleInteractions.YesNo) != InteractionResult.Yes)
                {
                    return result;
                }

                if (check != null)
                {
                    // check runs over the whole list before anonymize touches any document, so one
                    // refusal leaves every selected document unchanged.
                    documents.ForEach(check);
                }

                foreach (T document in documents)
                {
                    // anonymize may be null, in which case the document is saved and logged as it
                    // is.
                    anonymize?.Invoke(document);

                    if (result.Check(FDocuments.SaveDocument(document)).Error)
                    {
                        return result;
                    }

                    if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentsHierarchy.OperationTypes.MadeAnonymous.Description,
                        DocumentsHierarchy.OperationTypes.MadeAnonymous.Id)).Error)
                    {
                        return result;
                    }
                }

                Messenger.ShowMessage(many ? FortePluginResources.DocumentsHaveBeenJustAnonymized : FortePluginResources.DocumentHasBeenJustAnonymized);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
    }
}
