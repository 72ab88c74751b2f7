/*
 * Builds the list of installable document dimensions for this plugin. Each entry pairs a
 * dimension's Guid, Symbol and Name, taken from the Dimensions hierarchy, with a value kind.
 * GetDimensions starts from a fixed base list and then appends, in a set order, the groups
 * returned by this class's per-release helpers and by JPKDocumentFunctionality.Instance. A value
 * kind is either a CLR type or the Guid of a dictionary from the Dictionaries hierarchy. A
 * separate helper builds status entries for the Statuses dictionary, and two of those entries
 * share their names with two boolean dimensions added by the 2018 group.
 */
using System;
using System.Collections.Generic;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Services.Plugins;
using DocumentDimensions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using DocumentDictionaries = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;


namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Returns one flat sequence made of the base dimensions followed by every release group,
        /// in a fixed order. For example, the first element is ConcludePlace, and
        /// IsSendingCommissioned, the first 2013 entry, comes right after RecentPoohEventDate, the
        /// last base entry. Nothing here filters or merges entries, so a dimension Guid returned by
        /// two sources appears twice in the result.
        /// </summary>
        private IEnumerable<InstallableDimension> GetDimensions()
        {
            // Each entry in the base list has one of two shapes. Most pass a CLR type as the value
            // kind. InvoiceKind, the three state dimensions, AgreementsSources and
            // AgreementsDirection pass a dictionary Guid instead, which binds their values to that
            // dictionary. InternalState, ExternalState and CancelingState all point at the same
            // Statuses dictionary. Widths differ on purpose: Year and ErrorCode are Int32, while
            // Quarter, Month, FormVariant, MFGateType and SubmittingPurpose are Int16. Anonymized
            // is the only entry here built with an extra constructor argument, false.
            List<InstallableDimension> result = new List<InstallableDimension>
            {
                new InstallableDimension(DocumentDimensions.ConcludePlace.Guid, DocumentDimensions.ConcludePlace.Symbol, DocumentDimensions.ConcludePlace.Name, typeof(string)),
                new InstallableDimension(DocumentDimensions.InvoiceKind.Guid, DocumentDimensions.InvoiceKind.Symbol, DocumentDimensions.InvoiceKind.Name, DocumentDictionaries.InvoiceKinds.Guid),
                new InstallableDimension(DocumentDimensions.ReceivedBy.Guid, DocumentDimensions.ReceivedBy.Symbol, DocumentDimensions.ReceivedBy.Name, typeof(Guid)),
                new InstallableDimension(DocumentDimensions.ReceivedDate.Guid, DocumentDimensions.ReceivedDate.Symbol, DocumentDimensions.ReceivedDate.Name, typeof(DateTime)),
                new InstallableDimension(DocumentDimensions.RecipientEmail.Guid, DocumentDimensions.RecipientEmail.Symbol, DocumentDimensions.RecipientEmail.Name, typeof(string)),
                new InstallableDimension(DocumentDimensions.SentBy.Guid, DocumentDimensions.SentBy.Symbol, DocumentDimensions.SentBy.Name, typeof(Guid)),
                new InstallableDimension(DocumentDimensions.SentDate.Guid, DocumentDimensions.SentDate.Symbol, DocumentDimensions.SentDate.Name, typeof(DateTime)),
                new InstallableDimension(DocumentDimensions.SignedBy.Guid, DocumentDimensions.SignedBy.Symbol, DocumentDimensions.SignedBy.Name, typeof(Guid)),
                new InstallableDimension(DocumentDimensions.ValidFromDate.Guid, DocumentDimensions.ValidFromDate.Symbol, DocumentDimensions.ValidFromDate.Name, typeof(DateTime)),
                new InstallableDimension(DocumentDimensions.ValidToDate.Guid, DocumentDimensions.ValidToDate.Symbol, DocumentDimensions.ValidToDate.Name, typeof(DateTime)),
                new InstallableDimension(DocumentDimensions.ForeignDocument.Guid, DocumentDimensions.ForeignDocument.Symbol, DocumentDimensions.ForeignDocument.Name, typeof(Guid)),
                new InstallableDimension(DocumentDimensions.IsAccepted.Guid, DocumentDimensions.IsAccepted.Symbol, DocumentDimensions.IsAccepted.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsRejected.Guid, DocumentDimensions.IsRejected.Symbol, DocumentDimensions.IsRejected.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsActive.Guid, DocumentDimensions.IsActive.Symbol, DocumentDimensions.IsActive.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsSent.Guid, DocumentDimensions.IsSent.Symbol, DocumentDimensions.IsSent.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsCanceled.Guid, DocumentDimensions.IsCanceled.Symbol, DocumentDimensions.IsCanceled.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsConfirmed.Guid, DocumentDimensions.IsConfirmed.Symbol, DocumentDimensions.IsConfirmed.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsSigned.Guid, DocumentDimensions.IsSigned.Symbol, DocumentDimensions.IsSigned.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsValid.Guid, DocumentDimensions.IsValid.Symbol, DocumentDimensions.IsValid.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsVerified.Guid, DocumentDimensions.IsVerified.Symbol, DocumentDimensions.IsVerified.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.LastSentDate.Guid, DocumentDimensions.LastSentDate.Symbol, DocumentDimensions.LastSentDate.Name, typeof(DateTime)),
                new InstallableDimension(DocumentDimensions.ReferenceNumber.Guid, DocumentDimensions.ReferenceNumber.Symbol, DocumentDimensions.ReferenceNumber.Name, typeof(string)),
                new InstallableDimension(DocumentDimensions.MFGateType.Guid,DocumentDimensions.MFGateType.Symbol, DocumentDimensions.MFGateType.Name, typeof(Int16)),
                new InstallableDimension(DocumentDimensions.SubmittingPurpose.Guid, DocumentDimensions.SubmittingPurpose.Symbol, DocumentDimensions.SubmittingPurpose.Name, typeof(Int16)),

                new InstallableDimension(DocumentDimensions.Year.Guid,DocumentDimensions.Year.Symbol, DocumentDimensions.Year.Name, typeof(Int32)),
                new InstallableDimension(DocumentDimensions.Quarter.Guid,DocumentDimensions.Quarter.Symbol, DocumentDimensions.Quarter.Name, typeof(Int16)),
                new InstallableDimension(DocumentDimensions.Month.Guid,DocumentDimensions.Month.Symbol, DocumentDimensions.Month.Name, typeof(Int16)),

                new InstallableDimension(DocumentDimensions.FromDate.Guid,DocumentDimensions.FromDate.Symbol, DocumentDimensions.FromDate.Name, typeof(DateTime)),

                new InstallableDimension(DocumentDimensions.ToDate.Guid,DocumentDimensions.ToDate.Symbol, DocumentDimensions.ToDate.Name, typeof(DateTime)),

                new InstallableDimension(DocumentDimensions.AsOfDate.Guid,DocumentDimensions.AsOfDate.Symbol, DocumentDimensions.AsOfDate.Name, typeof(DateTime)),

                new InstallableDimension(DocumentDimensions.ForPeriod.Guid,DocumentDimensions.ForPeriod.Symbol, DocumentDimensions.ForPeriod.Name, typeof(string)),

                new InstallableDimension(DocumentDimensions.ErrorCode.Guid,DocumentDimensions.ErrorCode.Symbol, DocumentDimensions.ErrorCode.Name, typeof(Int32)),

                new InstallableDimension(DocumentDimensions.ErrorDescription.Guid,DocumentDimensions.ErrorDescription.Symbol, DocumentDimensions.ErrorDescription.Name, typeof(string)),

                 new InstallableDimension(DocumentDimensions.CreatedDate.Guid,DocumentDimensions.CreatedDate.Symbol, DocumentDimensions.CreatedDate.Name, typeof(DateTime)),

                 new InstallableDimension(DocumentDimensions.Module.Guid,DocumentDimensions.Module.Symbol, DocumentDimensions.Module.Name, typeof(string)),

                 new InstallableDimension(DocumentDimensions.Directory.Guid,DocumentDimensions.Directory.Symbol, DocumentDimensions.Directory.Name, typeof(string)),

                  new InstallableDimension(DocumentDimensions.OrderNumber.Guid,DocumentDimensions.OrderNumber.Symbol, DocumentDimensions.OrderNumber.Name, typeof(int)),

                  new InstallableDimension(DocumentDimensions.ApplicationDate.Guid,DocumentDimensions.ApplicationDate.Symbol, DocumentDimensions.ApplicationDate.Name, typeof(DateTime)),

                  new InstallableDimension(DocumentDimensions.FormCode.Guid,DocumentDimensions.FormCode.Symbol, DocumentDimensions.FormCode.Name, typeof(string)),

                  new InstallableDimension(DocumentDimensions.FormVariant.Guid,DocumentDimensions.FormVariant.Symbol, DocumentDimensions.FormVariant.Name, typeof(Int16)),

                  new InstallableDimension(DocumentDimensions.TaxOfficeCode.Guid,DocumentDimensions.TaxOfficeCode.Symbol, DocumentDimensions.TaxOfficeCode.Name, typeof(string)),

                  new InstallableDimension(DocumentDimensions.IsElectronic.Guid,DocumentDimensions.IsElectronic.Symbol, DocumentDimensions.IsElectronic.Name, typeof(bool)),

                new InstallableDimension(DocumentDimensions.InternalState.Guid, DocumentDimensions.InternalState.Symbol, DocumentDimensions.InternalState.Name, DocumentDictionaries.Statuses.Guid),
                new InstallableDimension(DocumentDimensions.ExternalState.Guid, DocumentDimensions.ExternalState.Symbol, DocumentDimensions.ExternalState.Name, DocumentDictionaries.Statuses.Guid),
                new InstallableDimension(DocumentDimensions.CancelingState.Guid, DocumentDimensions.CancelingState.Symbol, DocumentDimensions.CancelingState.Name, DocumentDictionaries.Statuses.Guid),
                new InstallableDimension(DocumentDimensions.DocumentNameToModulesRecognition.Guid, DocumentDimensions.DocumentNameToModulesRecognition.Symbol, DocumentDimensions.DocumentNameToModulesRecognition.Name, typeof(string)),
                new InstallableDimension(DocumentDimensions.AgreementsSources.Guid, DocumentDimensions.AgreementsSources.Symbol, DocumentDimensions.AgreementsSources.Name, DocumentDictionaries.AgreementSources.Guid),
                new InstallableDimension(DocumentDimensions.AgreementsDirection.Guid, DocumentDimensions.AgreementsDirection.Symbol, DocumentDimensions.AgreementsDirection.Name, DocumentDictionaries.AgreementDirection.Guid),

                new InstallableDimension(DocumentDimensions.IsFromOutside.Guid, DocumentDimensions.IsFromOutside.Symbol, DocumentDimensions.IsFromOutside.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.PoohDocumentUUID.Guid,DocumentDimensions.PoohDocumentUUID.Symbol,DocumentDimensions.PoohDocumentUUID.Name,typeof(Guid)),
                new InstallableDimension(DocumentDimensions.Anonymized.Guid,DocumentDimensions.Anonymized.Symbol,DocumentDimensions.Anonymized.Name,typeof(bool),false),
                new InstallableDimension(DocumentDimensions.RecentPoohEventDate.Guid,DocumentDimensions.RecentPoohEventDate.Symbol,DocumentDimensions.RecentPoohEventDate.Name,typeof(DateTime)),
            };

            // The appended groups keep their own internal order, so the position of any dimension
            // in the result depends on the order of these AddRange calls. Reordering them changes
            // the sequence callers receive.
            result.AddRange(GetNewDimensionsInForte2013());
            // These are the three 2014 entries: IsDelivered, RejectReason and ConfirmationDate.
            // They go in directly after the four 2013 entries.
            result.AddRange(GetNewDimensionsInForte2014_a());
            // This is the first of three groups supplied by the shared JPKDocumentFunctionality
            // instance rather than by this class. If the call returns null, List.AddRange throws
            // ArgumentNullException and GetDimensions fails without producing a result.
            result.AddRange(JPKDocumentFunctionality.Instance.GetNewDimension());
            // This is the second JPK group. It is placed before the 2018 group, so it is not
            // appended together with the third JPK group further down.
            result.AddRange(JPKDocumentFunctionality.Instance.GetNewDimension20204());
            // This adds the boolean dimensions IsUnsend and IsSending. Their names match the two
            // Statuses elements built by GetNewDocumentStatusesInForte2018.
            result.AddRange(GetNewDimensionsInForte2018());
            result.AddRange(GetNewDimensionsInForte20181A());
            result.AddRange(GetNewDimensionsInForte20192());
            // This is the third JPK group. It is inserted between the 20192 and 20211 groups, not
            // grouped with the other two JPK calls.
            result.AddRange(JPKDocumentFunctionality.Instance.GetNewDimensions2021());
            result.AddRange(GetNewDimensionsInForte20211());
            result.AddRange(GetNewDimensionsInForte2024());
            result.AddRange(GetNewDimensionsInForte2025());
            // This is the last group appended, so its entries form the tail of the returned
            // sequence.
            result.AddRange(GetNewDimensionsInForte2026());


            // The result is returned as IEnumerable over the concrete List. It has already been
            // filled completely, so enumerating it has no deferred side effects.
            return result;
        }

        /// <summary>
        /// Builds a new list on each call with four boolean dimensions. GetDimensions appends this
        /// list straight after the base list.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2013()
        {
            // Every entry in this group uses typeof(bool), so none of them is tied to a
            // dictionary.
            return new List<InstallableDimension>
            {
                new InstallableDimension(DocumentDimensions.IsSendingCommissioned.Guid, DocumentDimensions.IsSendingCommissioned.Symbol, DocumentDimensions.IsSendingCommissioned.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsInHMF.Guid, DocumentDimensions.IsInHMF.Symbol, DocumentDimensions.IsInHMF.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsObjection.Guid, DocumentDimensions.IsObjection.Symbol, DocumentDimensions.IsObjection.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsRecipientIssued.Guid, DocumentDimensions.IsRecipientIssued.Symbol, DocumentDimensions.IsRecipientIssued.Name, typeof(bool)),
            };
        }

        /// <summary>
        /// Builds a new list on each call with three entries: a bool, a string and a DateTime.
        /// GetDimensions appends it directly after the 2013 group.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2014_a()
        {
	        //wymiary uzupelniają wymiary z Forte2013
            return new List<InstallableDimension>
            {
                new InstallableDimension(DocumentDimensions.IsDelivered.Guid, DocumentDimensions.IsDelivered.Symbol, DocumentDimensions.IsDelivered.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.RejectReason.Guid, DocumentDimensions.RejectReason.Symbol, DocumentDimensions.RejectReason.Name, typeof(string)),
                new InstallableDimension(DocumentDimensions.ConfirmationDate.Guid,DocumentDimensions.ConfirmationDate.Symbol, DocumentDimensions.ConfirmationDate.Name, typeof(DateTime)),
            };
        }

        /// <summary>
        /// Builds a new list on each call with two boolean dimensions, IsUnsend and IsSending.
        /// GetDimensions appends it after both JPK groups that come before it.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2018()
        {
            // The listed order is IsUnsend first, then IsSending, and that order carries through
            // into the GetDimensions result. The status list below uses the reverse order.
            return new List<InstallableDimension>
            {
                new InstallableDimension(DocumentDimensions.IsUnsend.Guid, DocumentDimensions.IsUnsend.Symbol, DocumentDimensions.IsUnsend.Name, typeof(bool)),
                new InstallableDimension(DocumentDimensions.IsSending.Guid, DocumentDimensions.IsSending.Symbol, DocumentDimensions.IsSending.Name, typeof(bool)),
            };
        }

        /// <summary>
        /// Builds a new list on each call with two status definitions for elements of the Statuses
        /// dictionary. This dictionary is the one that InternalState, ExternalState and
        /// CancelingState point to. Each status also takes a Description, which the dimension
        /// entries do not have.
        /// </summary>
        private IEnumerable<InstallableDocumentStatus> GetNewDocumentStatusesInForte2018()
        {
            // Every argument comes from the same element in Statuses.Elements, so the Guid,
            // Symbol, Name and Description of each status stay consistent with the dictionary's
            // own definition. IsSending is listed before IsUnsend here.
            return new List<InstallableDocumentStatus>
            {
                new InstallableDocumentStatus(DocumentDictionaries.Statuses.Elements.IsSending.Guid, DocumentDictionaries.Statuses.Elements.IsSending.Symbol, DocumentDictionaries.Statuses.Elements.IsSending.Name, DocumentDictionaries.Statuses.Elements.IsSending.Description),
                new InstallableDocumentStatus(DocumentDictionaries.Statuses.Elements.IsUnsend.Guid,DocumentDictionaries.Statuses.Elements.IsUnsend.Symbol, DocumentDictionaries.Statuses.Elements.IsUnsend.Name, DocumentDictionaries.Statuses.Elements.IsUnsend.Description),
            };
        }


    }
}
