/*
 * Describes the foreign purchase-document type for the documents system. It covers the type's
 * identity, its provider and UI control types, its display definition and filter schema, and the
 * attachment content types, subject roles, link types, statuses and actions it supports. The
 * constructor fills all five lists and parses the filter schema once; the overriding properties
 * then return those stored objects. Identity values come from
 * DocumentsHierarchy.Types.Foreign.PurchaseDocuments, while the display definition and filter
 * schema are read from FortePluginResources strings. Six of the eight actions are wrapped so that
 * they run through ForteCommonActions.PerformActionInNotAnonymized.
 */
namespace PrilaDex.Forte.DocumentsSystem.Plugin {
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Xml;
  using System.Xml.Schema;
  using PrilaDex.Documents;
  using PrilaDex.DocumentsSystem;
  using PrilaDex.DocumentsSystem.Services.Plugins;
  using PrilaDex.Resources;
  using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
  using PredefinedResources = PrilaDex.Documents.PredefinedResources;

  public class PurchaseDocumentDefinition :
    InstallableAndRegistrableDocumentType
    {
    /// <summary>
    /// Parsed in the constructor and returned unchanged by FilterSchema, so every caller shares the
    /// same XmlSchema instance.
    /// </summary>
    private XmlSchema filterSchema;
    /// <summary>
    /// The five lists are filled only in the constructor and exposed as IEnumerable by the matching
    /// properties, which return the list objects themselves rather than copies.
    /// </summary>
    private List<InstallableSupportedAttachmentContentType> attachmentTypes = new List<InstallableSupportedAttachmentContentType>();
    private List<InstallableSupportedDocumentSubjectRole> subjectRoles = new List<InstallableSupportedDocumentSubjectRole>();
    private List<InstallableSupportedDocumentLinkType> linkTypes = new List<InstallableSupportedDocumentLinkType>();
    private List<InstallableSupportedDocumentStatus> statuses = new List<InstallableSupportedDocumentStatus>();
    private List<RegistrableSupportedDocumentAction> actions = new List<RegistrableSupportedDocumentAction>();

    public PurchaseDocumentDefinition()
      {
      // When the ValidationEventHandler is null, XmlSchema.Read throws XmlSchemaException on a
      // schema error. A malformed PurchaseDocFilters resource therefore makes constructing this
      // definition fail.
      filterSchema = XmlSchema.Read(new System.IO.StringReader(FortePluginResources.PurchaseDocFilters), null);
      // Only the document-data content type is registered with a second Guid (the document schema
      // type) and a null argument. The visualisation and accounting-data types get just their Guid
      // and true.
      attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid, PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentSchema.Guid, null, true));
      attachmentTypes.Add(new InstallableSupportedAttachmentContentType(PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid, true));
      attachmentTypes.Add(new InstallableSupportedAttachmentContentType(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid, true));
      // Issuer and Recipient are the only two subject roles, each registered with true.
      subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid, true));
      subjectRoles.Add(new InstallableSupportedDocumentSubjectRole(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid, true));
      // Original, Correction and Duplicate are the three supported link types.
      linkTypes.Add(new InstallableSupportedDocumentLinkType(DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Original.Guid));
      linkTypes.Add(new InstallableSupportedDocumentLinkType(DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Correction.Guid));
      linkTypes.Add(new InstallableSupportedDocumentLinkType(DocumentsHierarchy.Dictionaries.LinkTypes.Elements.Duplicate.Guid));
      // Seven statuses, from Registered through Rejected, are paired with the Internal status
      // type, and four (Paper, Electronic, Verified, NotVerified) with External. Each entry ties a
      // status Guid to its type Guid, so moving a status to the other group means changing its
      // second argument.
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Accepted.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.HM.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountAssigned.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Rejected.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.Verified.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
      statuses.Add(new InstallableSupportedDocumentStatus(DocumentsHierarchy.Dictionaries.Statuses.Elements.NotVerified.Guid, DocumentsHierarchy.Dictionaries.StatusTypes.Elements.External.Guid));
      // Eight actions are registered. Import and Delete pass their DocumentActionsDefinition
      // handler directly. The other six wrap theirs in a lambda that forwards both arguments to
      // ForteCommonActions.PerformActionInNotAnonymized, with the target handler as the third
      // argument.
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Import.Guid, DocumentActionsDefinition.ImportDocuments, DocumentActionsDefinition.PurchaseDocumentsImportEnabled, PublicImageResource.Import_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Send.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.SendDocuments); }, DocumentActionsDefinition.PurchaseDocumentsSendEnabled, PublicImageResource.Send_16));
      // Verify, Accept and Reject use the constructor overload that has an extra null argument
      // before the enablement delegate. Accept and Reject take the EnabledForData variants rather
      // than the plain Enabled ones.
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Verify.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.VerifyPurchaseDocuments); }, null, DocumentActionsDefinition.PurchaseDocumentsVerifyEnabled, PublicImageResource.Verify_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Accept.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.AcceptPurchaseDocuments); }, null, DocumentActionsDefinition.PurchaseDocumentsAcceptEnabledForData, PublicImageResource.Confirm_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Reject.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.RejectPurchaseDocuments); }, null, DocumentActionsDefinition.PurchaseDocumentsRejectEnabledForData, PublicImageResource.Reject_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Delete.Guid, DocumentActionsDefinition.DeleteDocuments, DocumentActionsDefinition.PurchaseDocumentsDeleteEnabled, PublicImageResource.Delete_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.Show.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.PreviewDocument); }, DocumentActionsDefinition.PurchaseDocumentsPreviewEnabled, PublicImageResource.Preview_16));
      actions.Add(new RegistrableSupportedDocumentAction(DocumentsHierarchy.Dictionaries.Actions.Elements.ChangeStatus.Guid, (a, b) => { return ForteCommonActions.PerformActionInNotAnonymized(a, b, DocumentActionsDefinition.ChangeStatusPurchaseDocuments); }, DocumentActionsDefinition.PurchaseDocumentsChangeStatusEnabled, PublicImageResource.Reject_16));
      }

    /// <summary>
    /// All identity properties read from the same
    /// DocumentsHierarchy.Types.Foreign.PurchaseDocuments entry, so UniqueId, Symbol, Name,
    /// Description, ElementUniqueId and Text stay consistent with one another.
    /// </summary>
    public override Guid UniqueId
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid; }
      }

    public override String Symbol
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Symbol; }
      }

    public override String Name
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Name; }
      }

    public override String Description
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Description; }
      }

    public override Guid ElementUniqueId
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.ElementGuid; }
      }

    /// <summary>
    /// The parent is the Guid of the Foreign group itself, not of the purchase-documents entry.
    /// </summary>
    public override Guid ParentUniqueId
      {
      get { return DocumentsHierarchy.Types.Foreign.Guid; }
      }

    public override Guid ClassificationUniqueId
      {
      get { return DocumentsHierarchy.Classifications.PurchaseDocuments.Guid; }
      }

    /// <summary>
    /// The provider and control properties return Type objects rather than instances, so this class
    /// never constructs them.
    /// </summary>
    public override Type DocumentProvider
      {
      get { return typeof(PurchaseDocumentProvider); }
      }

    /// <summary>
    /// CanCreateDocument and CanEditDocument are both fixed at true, matching the
    /// NewPurchaseDocControl and PurchaseDocControl types returned below.
    /// </summary>
    public override Boolean CanCreateDocument
      {
      get { return true; }
      }

    public override Type NewDocumentControl
      {
      get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.NewPurchaseDocControl); }
      }

    public override Boolean CanEditDocument
      {
      get { return true; }
      }

    public override Type DocumentControl
      {
      get { return typeof(PrilaDex.DocumentsSystem.UI.Controls.PurchaseDocControl); }
      }

    public override String Text
      {
      get { return DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Text; }
      }

    public override Image Image
      {
      get { return PrilaDex.DocumentsSystem.UI.DisplayResource.Foreign_purchase_16; }
      }

    public override XmlReader DisplayDefinition
      {
      // Unlike FilterSchema, each read creates a new XmlReader over the PurchaseDocType resource,
      // positioned at its start. This class keeps no reference to the reader and never disposes
      // it.
      get { return XmlReader.Create(new System.IO.StringReader(FortePluginResources.PurchaseDocType)); }
      }

    public override XmlSchema FilterSchema
      {
      get { return filterSchema; }
      }

    public override IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes
      {
      get { return attachmentTypes; }
      }

    public override IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles
      {
      get { return subjectRoles; }
      }

    public override IEnumerable<InstallableSupportedDocumentLinkType> LinkTypes
      {
      get { return linkTypes; }
      }

    public override IEnumerable<InstallableSupportedDocumentStatus> Statuses
      {
      get { return statuses; }
      }

    /// <summary>
    /// Returns the list built in the constructor, so the eight actions are enumerated in
    /// registration order, from Import to ChangeStatus.
    /// </summary>
    public override IEnumerable<RegistrableSupportedDocumentAction> Actions
      {
      get { return actions; }
      }
    }
}
