/*
 * Builds the plugin's catalogue of document types as one flat list of definitions that are linked
 * into a tree through the parent Guid each entry carries. GetDocumentTypes adds a root and then
 * the own, foreign, JPK and other branches in a fixed order, timing the whole build and each
 * branch with nested PerformanceMeterScope blocks. The declaration subtree comes from
 * GetDeclarationsWithImageChangedIn2013 and is appended inside the own branch. Most nodes are
 * SimpleDocumentDefinition objects filled from the matching DocumentsHierarchy.Types entry (Guid,
 * ElementGuid, Symbol, Name, Description, parent Guid, Text, display icon), and the rest are
 * dedicated definition classes.
 */
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.Tools;
using System;
using System.Collections.Generic;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
	public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
	{
		/// <summary>
		/// Holders for each kind of installable item the plugin deals with. None has an
		/// initializer, so each stays null until code assigns it, and a reader must not assume it
		/// holds a sequence.
		/// </summary>
		IEnumerable<IIdentifiableDocumentType> documentTypes;
		IEnumerable<InstallableDimension> dimensions;
		IEnumerable<InstallableClassificationDef> classificationDefs;
		IEnumerable<InstallableClassification> classifications;
		IEnumerable<InstallableAttachmentContentType> attachmentContentTypes;
		IEnumerable<InstallableDocumentSubjectRole> subjectRoles;
		IEnumerable<InstallableDocumentLinkType> linkTypes;
		IEnumerable<InstallableDocumentStatusType> statusTypes;
		IEnumerable<InstallableDocumentStatus> statuses;
		IEnumerable<InstallableDocumentAction> actions;
		IEnumerable<InstallableDictionary> dictionaries;
		IEnumerable<InstallableDictionaryElement> dictionaryElements;
		IEnumerable<InstallableOperationType> operationTypes;
		IEnumerable<InstallableLoginPresentationType> loginPresentationTypes;


		/// <summary>
		/// Returns a new list on every call, built from freshly constructed definition objects, so
		/// nothing is cached or shared between calls and a caller may change its copy freely.
		/// </summary>
		IEnumerable<IIdentifiableDocumentType> GetDocumentTypes()
		{
			// The outer scope times the whole build, and the inner scopes reuse the same name with
			// a second label to time each branch. Each using disposes its scope when the block
			// exits, including on an exception, so the branch timings always close before the
			// outer one.
			using (new PerformanceMeterScope("GetDocumentTypes"))
			{
				List<IIdentifiableDocumentType> result = new List<IIdentifiableDocumentType>();
				// The root definition goes in first, so it heads the list ahead of every branch.
				result.Add(new RootDefinition());
				//MOJE
				using (new PerformanceMeterScope("GetDocumentTypes", "Own"))
				{
					// The Own branch node passes Guid.Empty as its parent Guid, as the Foreign and
					// Others branch nodes do, while deeper nodes pass the Guid of their parent
					// node. The global:: prefix starts name lookup at the root namespace, so
					// PrilaDex.DocumentsSystem cannot bind to a nested namespace of the same name.
					result.Add(new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Guid, DocumentsHierarchy.Types.Own.ElementGuid, DocumentsHierarchy.Types.Own.Symbol,
					DocumentsHierarchy.Types.Own.Name, DocumentsHierarchy.Types.Own.Description, Guid.Empty, DocumentsHierarchy.Types.Own.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Own_16));
					// The sale and own order definitions are dedicated classes that take no
					// arguments, so their identifiers and parents are set inside those classes,
					// not here.
					result.Add(new SaleDocumentDefinition());
					result.Add(new OwnOrderDefinition());
					// The declaration subtree is appended inside the Own scope, so its cost is
					// counted under the "Own" label. Its top node names
					// DocumentsHierarchy.Types.Own.Guid as parent, which ties it to the node added
					// just above.
					result.AddRange(GetDeclarationsWithImageChangedIn2013());
				}
				//OBCE
				using (new PerformanceMeterScope("GetDocumentTypes", "Foreign"))
				{
					// The Foreign branch node follows the own branch, with the same argument
					// layout and an empty parent Guid, and is shown with the Foreign_16 icon.
					result.Add(new SimpleDocumentDefinition(DocumentsHierarchy.Types.Foreign.Guid, DocumentsHierarchy.Types.Foreign.ElementGuid, DocumentsHierarchy.Types.Foreign.Symbol,
					DocumentsHierarchy.Types.Foreign.Name, DocumentsHierarchy.Types.Foreign.Description, Guid.Empty, DocumentsHierarchy.Types.Foreign.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Foreign_16));
					result.Add(new PurchaseDocumentDefinition());
					result.Add(new ForeignOrderDefinition());
				}
				//formalne JPK
				using (new PerformanceMeterScope("GetDocumentTypes", "JPK"))
				{
					// The JPK types come from a shared singleton and are appended in the order it
					// yields them. An empty sequence adds nothing, and a null one makes AddRange
					// throw ArgumentNullException, which ends the whole build.
					result.AddRange(JPKDocumentFunctionality.Instance.GetNewDocumentsTypes());
				}
				//INNE
				using (new PerformanceMeterScope("GetDocumentTypes", "Other"))
				{
					// The Others branch node is the last top-level node; the three dedicated
					// definitions after it are appended at the end of the list.
					result.Add(new SimpleDocumentDefinition(DocumentsHierarchy.Types.Others.Guid, DocumentsHierarchy.Types.Others.ElementGuid, DocumentsHierarchy.Types.Others.Symbol,
					DocumentsHierarchy.Types.Others.Name, DocumentsHierarchy.Types.Others.Description, Guid.Empty, DocumentsHierarchy.Types.Others.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Other_16));
					result.Add(new SendingInvoicesAgreementDefinition());
					result.Add(new UnknownDocumentDefinition());
					result.Add(new ArchiveDocumentDefinition());
				}
				// The list keeps insertion order: for example result[0] is the RootDefinition,
				// result[1] the Own branch node, result[2] the SaleDocumentDefinition and
				// result[3] the OwnOrderDefinition, followed by the declaration subtree.
				return result;
			}
		}
		/// <summary>
		/// Returns a short list of three leaf definitions, RPA and RIA under the ZUS financial
		/// group and OSW under the ZUS notification group, without the group nodes themselves.
		/// </summary>
		List<IIdentifiableDocumentType> GetNewDeclarationZUS2019_1_e()
		{
			// These three entries are built with the same arguments as the matching entries in
			// GetDeclarationsWithImageChangedIn2013, so a change to one of them here should be
			// matched there to keep identifiers, parents and icons consistent.
			return new List<IIdentifiableDocumentType>() {
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Symbol,
				DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Symbol,
				DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Symbol,
				DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true)
			};
		}

		/// <summary>
		/// Builds the declaration subtree that GetDocumentTypes appends to the own branch: the
		/// Declarations node, the ZUS financial and notification groups with their leaf forms, and
		/// the tax declaration definition.
		/// </summary>
		List<IIdentifiableDocumentType> GetDeclarationsWithImageChangedIn2013()
		{

			// Each group node comes before its children: Declarations names Own.Guid as parent,
			// the Financial and Notification groups name Declarations.Zus.Guid, and each leaf
			// names its group. For example the DRA entry names Zus.Financial.Guid, and Financial
			// names Zus.Guid. Leaves pass two extra boolean arguments, false and true, that the
			// group nodes leave out. Financial entries use the financial icon and notification
			// entries the notification icon, and TaxDeclarationDefinition comes last.
			return new List<IIdentifiableDocumentType>()
			{
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Guid, DocumentsHierarchy.Types.Own.Declarations.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Name, DocumentsHierarchy.Types.Own.Declarations.Description, DocumentsHierarchy.Types.Own.Guid, DocumentsHierarchy.Types.Own.Declarations.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_16),
				new ZusDeclarationDefinition(),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_financial_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new SimpleDocumentDefinition(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.ElementGuid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Symbol,
					DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Name, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Description, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid, DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Text, global::PrilaDex.DocumentsSystem.UI.DisplayResource.Declaration_zus_notification_16, false, true),
				new TaxDeclarationDefinition()


			};
		}

	}
}
