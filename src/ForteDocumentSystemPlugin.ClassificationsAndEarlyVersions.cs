using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PrilaDex.Tools;
using Symf = PrilaDex.Common.Business.HttpClientFacade;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    using Plugins = PrilaDex.DocumentsSystem.Services.Plugins;

    /// <summary>
    /// Plugin wtyczki "Dokumenty Lorvomex" do Forte
    /// </summary>
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Builds the classification definitions in a fixed order: nine fixed entries, then the
        /// 2021-1 batch and two JPK batches. Each entry is the Guid, Name and Description of a
        /// Classifications.X.Definition member plus an array of dimension Guids. Dimensions are
        /// referenced only by Guid and none is created here. Each call makes a new list; the
        /// constructor calls it once and keeps the result in classificationDefs.
        /// </summary>
        private IEnumerable<InstallableClassificationDef> GetClassificationDefinitions()
        {
            // A List keeps insertion order, so the result lists definitions exactly in the order
            // of the Add and AddRange calls below. Nothing checks for duplicate Guids, so an entry
            // added twice would appear twice.
            var toInstall = new List<InstallableClassificationDef>();

            // Klasa grupująca wszystkie dokumenty systemu
            var mainDimensions = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.PoohDocumentUUID.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RecentPoohEventDate.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Anonymized.Guid };

            // The Main definition gets three dimensions: document UUID, most recent event date and
            // the anonymized flag. Each definition has its own array, so editing mainDimensions
            // affects no other entry.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Definition.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Definition.Name,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Definition.Description,
                mainDimensions));

            // Klasa grupująca nieznane dokumenty systemu
            var unknownDimensions = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedDate.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedBy.Guid };

            // The unknown-documents definition has only two dimensions, received date and received
            // by, the fewest of any definition built here.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Definition.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Definition.Name,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Definition.Description,
                unknownDimensions));

            // Klasy grupujące dokumenty systemu
            // Klasa grupująca dokumenty zakupowe

            var purchasesDefinition = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsElectronic.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InvoiceKind.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedDate.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedBy.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsVerified.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsAccepted.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRejected.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ForeignDocument.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InternalState.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ExternalState.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsFromOutside.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsInHMF.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRecipientIssued.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.OwnDocumentNumber.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefStatus.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefNumber.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefIssueDate.Guid,
                                            PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EArchiveGuid.Guid, };

            // The purchase definition has 18 dimension Guids. The trailing comma after
            // EArchiveGuid is legal in a C# array initializer and adds no element. IsRejected,
            // InternalState, ExternalState, the three Ksef Guids and EArchiveGuid also appear in
            // the sales list. A shared Guid names the same dimension in both classes, but the
            // arrays are separate, so removing it from one leaves the other intact.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Definition.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Definition.Name,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Definition.Description,
                purchasesDefinition));

            // Klasa grupująca dokumenty sprzedazowe

            var salesDefinition = new [] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsElectronic.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InvoiceKind.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSendingCommissioned.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSent.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentDate.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.LastSentDate.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentBy.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSigned.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SignedBy.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsDelivered.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsConfirmed.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRejected.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RejectReason.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ConfirmationDate.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsCanceled.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InternalState.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ExternalState.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.CancelingState.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefStatus.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefNumber.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.KsefIssueDate.Guid,
                                         PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EArchiveGuid.Guid,};

            // The sales definition has 22 dimension Guids. It adds sending, signing, delivery,
            // confirmation and cancelling fields to the electronic and invoice kind flags it
            // shares with purchases. Unlike the purchase list, it has no received-side Guid such
            // as ReceivedDate or ReceivedBy.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Definition.Name,
                PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Definition.Description,
                salesDefinition));

            //Klasa grupująca umowy na wystawianie faktur
            var sendingInvoicesAgreementsDimensions = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ValidFromDate.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ValidToDate.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RecipientEmail.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSigned.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SignedBy.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSendingCommissioned.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSent.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentBy.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsConfirmed.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsActive.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsObjection.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ConcludePlace.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.AgreementsSources.Guid,
                                                              PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.AgreementsDirection.Guid, };

            // The invoice agreements definition has 14 dimension Guids. They cover the validity
            // dates, recipient email, signing, sending, confirmation, active and objection flags,
            // conclude place, and agreement source and direction.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Definition.Name,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Definition.Description,
                    sendingInvoicesAgreementsDimensions));

            //Klasa grupująca dokumenty DeklaracjeZUS
            var zusDeclarationsDimensions = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ApplicationDate.Guid,
                                                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Year.Guid,
                                                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Month.Guid,
                                                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.OrderNumber.Guid,
                                                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InternalState.Guid, };

            // The ZUS declarations definition has five dimensions: application date, year, month,
            // order number and internal state. The Year and Month Guids are the same ones the tax
            // declaration definition below uses.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Definition.Name,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Definition.Description,
                    zusDeclarationsDimensions));

            //Klasa grupująca dokumenty DeklaracjeUS
            var usDeclarationsDimensions = new[]{PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FormCode.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FormVariant.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.CreatedDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.TaxOfficeCode.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Module.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Directory.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SubmittingPurpose.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Year.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Month.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Quarter.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.FromDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ToDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.AsOfDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ForPeriod.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.MFGateType.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReferenceNumber.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsValid.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSigned.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSent.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsConfirmed.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRejected.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RejectReason.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ConfirmationDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SignedBy.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentBy.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ErrorCode.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ErrorDescription.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InternalState.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.DocumentNameToModulesRecognition.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EDeclarationGuid.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EDeclarationSentDate.Guid,
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EDeclarationState.Guid, 
                                                 PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.EDeclarationModified.Guid,};

            // The tax declaration definition is the largest here, with 34 dimension Guids. They
            // cover form identity, period fields (Year, Month, Quarter, FromDate, ToDate,
            // AsOfDate, ForPeriod), signing, sending and confirmation status, error code and
            // description, and four EDeclaration fields. Its Guid, name and description come from
            // Classifications.TaxDeclarations; the local array is named usDeclarationsDimensions.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Name,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Description,
                    usDeclarationsDimensions));

            //Klasa grupująca dokumenty zewnętrzne zamówienia własne
            var ownOrderDimensions = new[] { PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InvoiceKind.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSendingCommissioned.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsSent.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentDate.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.LastSentDate.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.SentBy.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsDelivered.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsConfirmed.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRejected.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RejectReason.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ConfirmationDate.Guid,
                                             PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ExternalState.Guid, };

            // The own orders definition has 12 dimension Guids, a send-side set like the sales
            // list. It leaves out the electronic, signing, cancelling, internal state, Ksef and
            // EArchive fields.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Definition.Name,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Definition.Description,
                    ownOrderDimensions));

            //Klasa grupująca dokumenty zewnętrzne otrzymany obcy zamówień
            var foreignOrderDimensions = new[] {PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedDate.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ReceivedBy.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsAccepted.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsRejected.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.ForeignDocument.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.IsFromOutside.Guid,
                                                PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.InternalState.Guid, };

            // The foreign orders definition has seven receive-side dimension Guids, and each of
            // them also appears in the purchase list.
            toInstall.Add(new InstallableClassificationDef(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Definition.Name,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Definition.Description,
                    foreignOrderDimensions));

            // The 2021-1 definitions come right after the nine fixed ones. GetClassifications
            // appends GetNewClasifications20211 at the same point, keeping the two lists in step.
            toInstall.AddRange(GetNewClasificationsDef20211());
            // Both JPK batches come from the same JPKDocumentFunctionality.Instance member. The
            // 20204 batch goes after the first and so ends the list, which is the same order
            // GetClassifications uses for the JPK classifications.
            toInstall.AddRange(JPKDocumentFunctionality.Instance.GetNewClasificationsDef()); // JPK
            toInstall.AddRange(JPKDocumentFunctionality.Instance.GetNewClasificationsDef20204()); //JPK 2020-04-20

            // The List is returned as is under the IEnumerable type, and the constructor keeps
            // that same instance in classificationDefs.
            return toInstall;
        }

        /// <summary>
        /// Builds the installable classifications, one per fixed definition above and in the same
        /// order. Each entry passes the classification's own Guid, its definition's Guid, and the
        /// classification's Name and Description. Here the name and description come from the
        /// classification member itself, while GetClassificationDefinitions reads them from its
        /// Definition. The Definition.Guid argument links each classification to the definition
        /// entry with that Guid.
        /// </summary>
        private IEnumerable<Plugins.InstallableClassification> GetClassifications()
        {
            // The nine entries match the nine fixed definitions one to one: Main,
            // UnknownDocuments, PurchaseDocuments, SaleDocuments, SendingInvoicesAgreements,
            // ZusDeclarations, TaxDeclarations, OwnOrders and ForeignOrders. Nothing compares the
            // two lists, so a classification whose definition Guid matched no definition would not
            // be noticed here.
            var classifications = new List<Plugins.InstallableClassification> {
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.UnknownDocuments.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.PurchaseDocuments.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SaleDocuments.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ZusDeclarations.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.OwnOrders.Description),
                new Plugins.InstallableClassification(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Guid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Definition.Guid,
                    PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Name, PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.ForeignOrders.Description),
            };

            // These batches follow the fixed nine in the same order as the matching definition
            // batches: the 2021-1 set first, then the two JPK sets.
            classifications.AddRange(GetNewClasifications20211());
            classifications.AddRange(JPKDocumentFunctionality.Instance.GetNewClasifications());
            classifications.AddRange(JPKDocumentFunctionality.Instance.GetNewClasifications20204());

            // As with the definitions, the List instance itself is returned, and the constructor
            // keeps it in classifications.
            return classifications;
        }


        /// <summary>
        /// Domyślny konstruktor obiektu.
        /// </summary>
        public ForteDocumentSystemPlugin()
            : base(true)
        {
            // The using block disposes the PerformanceMeterScope after all fourteen builder calls,
            // and also when one of them throws. In that case the exception leaves the constructor
            // and no plugin is produced. The base(true) call runs before this body, so any of
            // these properties read during the base constructor would still return null.
            using (new PerformanceMeterScope("ForteDocumentSystemPlugin"))
            {
                // Each builder runs exactly once per instance. The overridden properties below
                // only return these fields, so every later read gives back the same object without
                // rebuilding it.
                this.dimensions = GetDimensions();
                // GetClassificationDefinitions and GetClassifications each return a new List. The
                // two are kept parallel because each classification names its definition by Guid.
                this.classificationDefs = GetClassificationDefinitions();
                this.classifications = GetClassifications();
                this.attachmentContentTypes = GetAttachmentContentTypes();
                this.subjectRoles = GetDocumentSubjectRoles();
                this.linkTypes = GetDocumentLinkTypes();
                this.statusTypes = GetDocumentStatusTypes();
                this.statuses = GetDocumentStatuses();
                this.actions = GetDocumentActions();
                this.dictionaries = GetDictionaries();
                this.dictionaryElements = GetDictionaryElements();
                this.documentTypes = GetDocumentTypes();
                this.operationTypes = GetOperationTypes();
                this.loginPresentationTypes = GetLoginPresentationTypes();
            }
        }

        /// <summary>
        /// Globalnie unikatowy identyfikator wtyczki.
        /// </summary>
        public override Guid Identifier
        {
            // Nothing is cached; each read constructs a new Guid from the fixed literal.
            get
            {
                // Guid is a value type compared by value, so every read yields an equal
                // identifier. Editing the literal changes the identity the plugin reports.
                return new Guid("48c170a2-5e50-482b-a761-d4c9002c6813");
            }
        }

        /// <summary>
        /// Nazwa wtyczki.
        /// </summary>
        public override string Name
        {
            // A fixed display name, the same string on every read.
            get
            {
                return "Dokumenty Lorvomex®";
            }
        }

        /// <summary>
        /// Lista typów dokumentów obsługiwanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<IIdentifiableDocumentType> DocumentTypes
        {
            // Returns the list GetDocumentTypes produced in the constructor; it is never rebuilt.
            get
            {
                return this.documentTypes;
            }
        }

        /// <summary>
        /// Lista wymiarów definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<Plugins.InstallableDimension> Dimensions
        {
            // Returns what GetDimensions produced in the constructor, the same object on each
            // read.
            get
            {
                return this.dimensions;
            }
        }

        /// <summary>
        /// Licza definicji klasyfikacji definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableClassificationDef> ClassificationDefinitions
        {
            // Returns classificationDefs: the nine fixed definitions, then the 2021-1 and JPK
            // batches in that order.
            get
            {
                return this.classificationDefs;
            }
        }

        /// <summary>
        /// Lista klasyfikacji definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<Plugins.InstallableClassification> Classifications
        {
            // Returns classifications, built in the same order as ClassificationDefinitions so the
            // entries pair up.
            get
            {
                return this.classifications;
            }
        }

        /// <summary>
        /// Lista typów zewnętrznych załączników obsługiwanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<Plugins.InstallableAttachmentContentType> AttachmentContentTypes
        {
            // Returns the field GetAttachmentContentTypes set in the constructor.
            get
            {
                return this.attachmentContentTypes;
            }
        }

        /// <summary>
        /// Lista rodzajów podmiotów, które mogą brać udział w dokumentach obsługiwanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableDocumentSubjectRole> DocumentSubjectRoles
        {
            // Returns the field GetDocumentSubjectRoles set in the constructor.
            get
            {
                return this.subjectRoles;
            }
        }

        /// <summary>
        /// Lista typów powiązań między dokumentami obsługiwana przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableDocumentLinkType> DocumentLinkTypes
        {
            // Returns the field GetDocumentLinkTypes set in the constructor.
            get
            {
                return this.linkTypes;
            }
        }
        /// <summary>
        /// Lista typów stanów dokumentów obsługiwanych przez wtycze
        /// </summary>
        public override IEnumerable<InstallableDocumentStatusType> DocumentStatusTypes
        {
            // Returns the field GetDocumentStatusTypes set in the constructor.
            get
            {
                 return this.statusTypes;
            }
        }

        /// <summary>
        /// Lista stanów dokumentów obsługiwanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableDocumentStatus> DocumentStatuses
        {
            // Returns the field GetDocumentStatuses set in the constructor.
            get
            {
                return this.statuses;
            }
        }

        /// <summary>
        /// Lista tworzonych przez wtyczkę zdarzeń dla dokumentów.
        /// </summary>
        public override IEnumerable<InstallableDocumentAction> DocumentActions
        {
            // Returns the field GetDocumentActions set in the constructor.
            get
            {
                return this.actions;
            }
        }

        /// <summary>
        /// Lista słowników definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<Plugins.InstallableDictionary> Dictionaries
        {
            // Returns the field GetDictionaries set in the constructor.
            get
            {
                return this.dictionaries;
            }
        }

        /// <summary>
        /// Lista elementów słowników definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<Plugins.InstallableDictionaryElement> DictionaryElements
        {
            // Returns the field GetDictionaryElements set in the constructor.
            get
            {
                return this.dictionaryElements;
            }
        }

        /// <summary>
        /// Lista rodzajów operacji definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableOperationType> OperationTypes
        {
            // Returns the field GetOperationTypes set in the constructor.
            get
            {
                return this.operationTypes;
            }
        }

        /// <summary>
        /// Lista typów prezentacji definiowanych przez wtyczkę.
        /// </summary>
        public override IEnumerable<InstallableLoginPresentationType> LoginPresentationTypes
        {
            // Returns the field GetLoginPresentationTypes set in the constructor, the last of the
            // fourteen builders.
            get
            {
                return this.loginPresentationTypes;
            }
        }

        /// <summary>
        /// Root of the version chain, at 13.0.1.0. It is the only PluginVersion here built without
        /// a predecessor, so every other getter's recursion ends at this one.
        /// </summary>
        PluginVersion _Forte_2013
        {
            get { return new PluginVersion(
                new Version(13, 0, 1, 0)); }
        }

        PluginVersion _Forte_2013_1
        {
            get
            {
                return new PluginVersion(new Version(13, 10, 1, 0), this._Forte_2013);
            }
        }

        PluginVersion _Forte_2014
        {
            get
            {
                return new PluginVersion(new Version(14, 0, 1, 0), this._Forte_2013_1);
            }
        }

        PluginVersion _Forte_2014_a
        {
            get
            {
                return new PluginVersion(new Version(14, 1, 1, 0), this._Forte_2014);
            }
        }

        PluginVersion _SymfERP_2014_1
        {
            get
            {
                return new PluginVersion(new Version(14, 10, 1, 0), this._Forte_2014_a);
            }
        }

        PluginVersion _SymfERP_2015
        {
            get
            {
                return new PluginVersion(new Version(15, 0, 1, 0), this._SymfERP_2014_1);
            }
        }

        PluginVersion _SymfERP_2015_b
        {
            get
            {
                return new PluginVersion(new Version(15, 2, 1, 0), this._SymfERP_2015);
            }
        }

        PluginVersion _SymfERP_2015_c
        {
            get
            {
                return new PluginVersion(new Version(15, 3, 1, 0), this._SymfERP_2015_b);
            }
        }

        PluginVersion _SymfERP_2016_c
        {
            get { return new PluginVersion(
                new Version(16, 3, 1, 0), this._SymfERP_2015_c); }
        }

        PluginVersion _SymfERP_2016_1
        {
            get
            {
                return new PluginVersion(new Version(16, 10, 1, 0), this._SymfERP_2016_c);
            }
        }

        PluginVersion _SymfERP_2016_1a
        {
            get
            {
                return new PluginVersion(new Version(16, 11, 1, 0), this._SymfERP_2016_1);
            }
        }

        PluginVersion _SymfERP_2017
        {
            get
            {
                return new PluginVersion(new Version(17, 0, 1, 0), this._SymfERP_2016_1a);
            }
        }

        PluginVersion _SymfERP_2018
        {
            get
            {
                return new PluginVersion(new Version(18, 0, 1, 0), this._SymfERP_2017);
            }
        }

        PluginVersion _SymfERP_2018_a
        {
            get
            {
                return new PluginVersion(new Version(18, 1, 1, 0), this._SymfERP_2018);
            }
        }

        /// <summary>
        /// None of these getters caches its result, so each read recurses through all fourteen
        /// predecessors and creates fifteen PluginVersion objects.
        /// </summary>
        PluginVersion _SymfERP_2018_1a
        {
            get
            {
                return new PluginVersion(new Version(18, 11, 1, 0), this._SymfERP_2018_a);
            }
        }
    }
}
