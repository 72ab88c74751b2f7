/*
 * Builds the fixed catalogs a document-system plugin hands over for installation: attachment
 * content types, document subject roles, document link types, status types and document statuses.
 * Every builder follows one pattern: it reads the Guid, Symbol, Name and Description of static
 * dictionary elements, wraps each set in the matching Installable type, and returns a newly built
 * list on every call. Two catalogs are built in stages. A base list comes first, then the results
 * of the year-named methods are appended with AddRange, so base entries always come before later
 * additions. Only the link-type and status-type builders run inside a PerformanceMeterScope.
 */
using System.Collections.Generic;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.Tools;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Returns seven base attachment content types followed by whatever
        /// GetNewAttachmentsTypeInForte2013 yields, which is one more. The declared result is
        /// IEnumerable, but the object is the List built below, so a caller that casts it back
        /// could change it. Since each call creates a new list, such a change never reaches later
        /// calls.
        /// </summary>
        private System.Collections.Generic.IEnumerable<PrilaDex.DocumentsSystem.Services.Plugins.InstallableAttachmentContentType> GetAttachmentContentTypes()
        {
            // Each constructor call copies four values from one dictionary element in the same
            // positional order: Guid, Symbol, Name, Description. The order matters because nothing
            // checks it. For example, swapping Name and Description still compiles whenever those
            // parameters share a type, but the two texts end up installed in each other's place.
            List<InstallableAttachmentContentType> contentTypes = new List<InstallableAttachmentContentType>()
            {
                new InstallableAttachmentContentType(Signature.Guid, Signature.Symbol, Signature.Name, Signature.Description),
                new InstallableAttachmentContentType(SendingInvoicesAgreement.Guid, SendingInvoicesAgreement.Symbol, SendingInvoicesAgreement.Name, SendingInvoicesAgreement.Description),
                new InstallableAttachmentContentType(SendingInvoicesAgreementAnnex.Guid, SendingInvoicesAgreementAnnex.Symbol, SendingInvoicesAgreementAnnex.Name, SendingInvoicesAgreementAnnex.Description),

                new InstallableAttachmentContentType(SignedDocument.Guid, SignedDocument.Symbol, SignedDocument.Name, SignedDocument.Description),
                new InstallableAttachmentContentType(Upo.Guid, Upo.Symbol, Upo.Name, Upo.Description),
                
                new InstallableAttachmentContentType(AccountingData.Guid, AccountingData.Symbol, AccountingData.Name, AccountingData.Description),
                
                new InstallableAttachmentContentType(OriginalDocument.Guid, OriginalDocument.Symbol, OriginalDocument.Name, OriginalDocument.Description)
            };

            // AddRange appends after the seven base entries and keeps the order it receives, so
            // the list ends with SendingInvoicesAgreementResignation. Repeated Guids are not
            // checked, so an element returned here that already appears above would sit in the
            // list twice. AddRange throws ArgumentNullException if the call returns null.
            contentTypes.AddRange(GetNewAttachmentsTypeInForte2013());

            // With seven base entries plus the one appended entry, the count is 7 + 1 = 8, with
            // Signature first and SendingInvoicesAgreementResignation last.
            return contentTypes;
        }

        /// <summary>
        /// Załączniki do dokumentów, które zostały dodane do plug-inu Forte od 2013.
        /// </summary>
        public List<InstallableAttachmentContentType> GetNewAttachmentsTypeInForte2013()
        {
            // This public method builds a new one-element list on each call.
            // GetAttachmentContentTypes calls it each time it runs, so the resignation entry is
            // defined in one place. Changing the list returned to another caller does not affect
            // the list GetAttachmentContentTypes builds.
            return new List<InstallableAttachmentContentType>()
            {
                new InstallableAttachmentContentType(SendingInvoicesAgreementResignation.Guid, SendingInvoicesAgreementResignation.Symbol, SendingInvoicesAgreementResignation.Name, SendingInvoicesAgreementResignation.Description),
            };
        }

        /// <summary>
        /// Returns six subject roles from SubjectRoles.Elements in a fixed order, from Issuer to
        /// ContributionPayer. Nothing is appended afterwards, so this initializer alone decides the
        /// whole set and order this method supplies.
        /// </summary>
        private System.Collections.Generic.IEnumerable<InstallableDocumentSubjectRole> GetDocumentSubjectRoles()
        {
            // Element names are qualified with SubjectRoles.Elements because the directly imported
            // Elements namespace is the attachment one, not the role one. The prefix keeps each
            // Guid, Symbol, Name and Description tied to the role dictionary.
            return new List<InstallableDocumentSubjectRole>()
            {
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.Issuer.Guid, SubjectRoles.Elements.Issuer.Symbol, SubjectRoles.Elements.Issuer.Name, SubjectRoles.Elements.Issuer.Description),
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.Recipient.Guid, SubjectRoles.Elements.Recipient.Symbol, SubjectRoles.Elements.Recipient.Name, SubjectRoles.Elements.Recipient.Description),
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.TaxPayer.Guid, SubjectRoles.Elements.TaxPayer.Symbol, SubjectRoles.Elements.TaxPayer.Name, SubjectRoles.Elements.TaxPayer.Description),
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.TaxRemitter.Guid, SubjectRoles.Elements.TaxRemitter.Symbol, SubjectRoles.Elements.TaxRemitter.Name, SubjectRoles.Elements.TaxRemitter.Description),
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.Insured.Guid, SubjectRoles.Elements.Insured.Symbol, SubjectRoles.Elements.Insured.Name, SubjectRoles.Elements.Insured.Description),
                new InstallableDocumentSubjectRole(SubjectRoles.Elements.ContributionPayer.Guid, SubjectRoles.Elements.ContributionPayer.Symbol, SubjectRoles.Elements.ContributionPayer.Name, SubjectRoles.Elements.ContributionPayer.Description)
            };
        }

        /// <summary>
        /// Returns five link types from LinkTypes.Elements: Original, Duplicate, Correction, Parent
        /// and Child, each with its Guid, Symbol, Name and Description. The fully qualified names
        /// make clear which dictionary each value comes from.
        /// </summary>
        private System.Collections.Generic.IEnumerable<InstallableDocumentLinkType> GetDocumentLinkTypes()
        {
            // The scope object is created before the list, and the return sits inside the using
            // block. As a result, the scope is disposed only after the list is fully built.
            // Whatever the scope does between construction and Dispose therefore spans the whole
            // build, and Dispose still runs if one of the element constructors throws.
            using (new PerformanceMeterScope("GetDocumentLinkTypes"))
            {
                // The list expression is evaluated completely before control leaves the using
                // block, so the returned list is finished when the scope ends. The trailing comma
                // after the last entry is allowed in a collection initializer and adds no element.
                return new List<InstallableDocumentLinkType>()
                {
                    new InstallableDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Description),
                    new InstallableDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Description),
                    new InstallableDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Description),
                    new InstallableDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Parent.Description),
                    new InstallableDocumentLinkType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Child.Description),
                };
            }
        }

        /// <summary>
        /// Returns three status types from StatusTypes.Elements: Internal, External and Canceling.
        /// It follows the same scoped pattern as GetDocumentLinkTypes.
        /// </summary>
        private System.Collections.Generic.IEnumerable<InstallableDocumentStatusType> GetDocumentStatusTypes()
        {
            // The arrangement is the same as in the link-type builder, but the label is this
            // method's own name. The two builds are therefore reported under separate strings, and
            // the scope ends only after the three-item list exists.
            using (new PerformanceMeterScope("GetDocumentStatusTypes"))
            {
                return new List<InstallableDocumentStatusType>()
                {
                    new InstallableDocumentStatusType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Description),
                    new InstallableDocumentStatusType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Description),
                    new InstallableDocumentStatusType(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Canceling.Description),
                };
            }
        }

        /// <summary>
        /// Builds the largest catalog: twenty-one base statuses, followed by the entries of three
        /// later methods appended in call order. Unlike the link-type and status-type builders,
        /// this method has no PerformanceMeterScope.
        /// </summary>
        private System.Collections.Generic.IEnumerable<InstallableDocumentStatus> GetDocumentStatuses()
        {
            // The order of this initializer fixes the first twenty-one positions of the returned
            // list, from Valid through Paper. Code that relies on position should expect every
            // appended status only after Paper. Names such as FKBuffer and HM are used exactly as
            // the dictionary defines them.
            List<InstallableDocumentStatus> documentStatuses = new List<InstallableDocumentStatus>()
            {
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Valid.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Signed.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Sent.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Delivered.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Confirmed.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.New.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Verified.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Verified.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Verified.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Verified.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.NotVerified.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.NotVerified.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.NotVerified.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.NotVerified.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Processing.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Processing.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Processing.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Processing.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Description),
                new InstallableDocumentStatus(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Symbol, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Description)
            };

            // Appends the statuses from GetNewDocumentStatusesInForte2018 first, so the list grows
            // past the twenty-one base items. AddRange throws ArgumentNullException if this call
            // returns null, and the later appends are then never reached.
            documentStatuses.AddRange(GetNewDocumentStatusesInForte2018());
            // This runs second, so its entries follow the 2018 ones. Reordering these three calls
            // changes only the positions of items, not which items are included.
            documentStatuses.AddRange(GetNewDocumentStatusesInForte20192());
            // This runs last, so the final order is base, 2018, 20192, 2021. For example, if the
            // three calls returned 2, 1 and 3 items, the list would hold 21 + 2 + 1 + 3 = 27, with
            // the 2021 items at positions 25 to 27 counting from one.
            documentStatuses.AddRange(GetNewDocumentStatusesInForte2021());

            // The returned object is this List, created anew on each call, so repeated calls never
            // share an instance. Duplicate Guids among the appended groups are kept as separate
            // entries.
            return documentStatuses;
        }
    }
}
