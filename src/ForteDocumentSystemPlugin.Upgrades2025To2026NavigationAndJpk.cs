/*
 * Upgrades stored document-classification resources and supplies the plugin's settings navigation
 * entries, parameter groups and parameter definitions. The 2025 and 2026 upgrades share one
 * pattern: look up the JPK reports and tax declarations classification definitions, create and
 * save each new dimension, attach it to both definitions, then save both definitions. Every step's
 * IResult goes through CResult.Check, so the first error ends the method early. Exceptions are
 * added to the result instead of propagating. A nested singleton lists the JPK document types,
 * classifications, classification definitions and dimensions, and installs them through a callback
 * and dimension collection supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using Lorvomex.Common.Application;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Subjects;
using PrilaDex.Common.Business.HttpClientFacade;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.Forte.DocumentsSystem.Plugin.JPK;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Plugins;
using PrilaDex.MailSettings.UI;
using PrilaDex.Security.Signatures;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.Versions.Forte;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
	using JpkReports = PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.JpkReports;
	using TaxDeclarations = PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.TaxDeclarations;

	public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
	{
		#region PRIVATE

		/// <summary>
		/// Installs the 2025 dictionary elements first and then runs the shared dimension pattern.
		/// When a step fails, anything done in earlier steps or loop iterations is not undone by
		/// this method.
		/// </summary>
		private IResult ResourcesUpgradeTo2025()
		{
			// The name given to CResult labels this operation's result. Check merges each inner
			// result into it, and the Error flag of that check decides whether to return early.
			CResult result = new CResult("ResourcesUpgradeTo2025");

			try
			{
				// These dictionary elements are installed before any classification work. An
				// exception here skips all the dimension steps and ends up in the catch block
				// below.
				foreach (InstallableDictionaryElement el in GetNewDocumentsActionsInForte2025())
				{
					ResourcesInstaller.InstallDictionaryElement(el.UniqueId, el.Symbol, el.Name, el.Description, el.DictionaryUniqueId);
				}

				// Both definitions are fetched before the loop. A failing lookup therefore returns
				// before any new dimension is saved.
				IClasificationDef jpkReportDef = null;
				if (result.Check(
					FClasifications.GetClasificationDef(new CIdentifier(JpkReports.Definition.Guid), out jpkReportDef)).Error)
				{
					return result;
				}

				IClasificationDef taxDeclarationsDef = null;
				if (result.Check(
					FClasifications.GetClasificationDef(new CIdentifier(TaxDeclarations.Definition.Guid), out taxDeclarationsDef)).Error)
				{
					return result;
				}

				foreach (InstallableDimension el in GetNewDimensionsInForte2025())
				{
					// Builds the dimension from the element's id, symbol, name, element kind and
					// CLR type.
					IClasificationDimension clasificationDimension = ResourcesInstaller.CreateDimension(
						el.UniqueId, el.Symbol, el.Name, el.ElementKindUniqueId, el.ClrType);
					// The dimension is saved before it is attached to the definitions. A save
					// error returns at once, so later dimensions in the list are not created.
					if (result.Check(FDimensions.Save(clasificationDimension)).Error)
					{
						return result;
					}

					// A definition that came back null simply does not receive the dimension; the
					// loop carries on with the other definition.
					if (jpkReportDef != null)
					{
						jpkReportDef.ClasificationDimensions.Add(clasificationDimension);
					}

					if (taxDeclarationsDef != null)
					{
						taxDeclarationsDef.ClasificationDimensions.Add(clasificationDimension);
					}


				}


				// The definitions are saved once, after the loop, so each save carries every
				// dimension added above. The JPK definition is saved first, and an error there
				// leaves the tax declarations definition unsaved.
				if (result.Check(FClasifications.SaveClasificationDef(jpkReportDef)).Error)
				{
					return result;
				}

				if (result.Check(FClasifications.SaveClasificationDef(taxDeclarationsDef)).Error)
				{
					return result;
				}

			}
			catch (Exception e)
			{
				// Any exception thrown in the try block is recorded in the result and returned to
				// the caller instead of being rethrown.
				result.Add(e);
			}

			return result;
		}

		/// <summary>
		/// Follows the same steps as the 2025 upgrade without the dictionary-element phase. Its
		/// dimensions come from GetNewDimensionsInForte2026.
		/// </summary>
		private IResult ResourcesUpgradeTo2026()
		{
			CResult result = new CResult("ResourcesUpgradeTo2026");

			try
			{
				IClasificationDef jpkReportDef = null;
				if (result.Check(
					FClasifications.GetClasificationDef(new CIdentifier(JpkReports.Definition.Guid), out jpkReportDef)).Error)
				{
					return result;
				}

				IClasificationDef taxDeclarationsDef = null;
				if (result.Check(
					FClasifications.GetClasificationDef(new CIdentifier(TaxDeclarations.Definition.Guid), out taxDeclarationsDef)).Error)
				{
					return result;
				}

				foreach (InstallableDimension el in GetNewDimensionsInForte2026())
				{
					IClasificationDimension clasificationDimension = ResourcesInstaller.CreateDimension(
						el.UniqueId, el.Symbol, el.Name, el.ElementKindUniqueId, el.ClrType);
					if (result.Check(FDimensions.Save(clasificationDimension)).Error)
					{
						return result;
					}

					if (jpkReportDef != null)
					{
						jpkReportDef.ClasificationDimensions.Add(clasificationDimension);
					}

					if (taxDeclarationsDef != null)
					{
						taxDeclarationsDef.ClasificationDimensions.Add(clasificationDimension);
					}


				}


				if (result.Check(FClasifications.SaveClasificationDef(jpkReportDef)).Error)
				{
					return result;
				}

				if (result.Check(FClasifications.SaveClasificationDef(taxDeclarationsDef)).Error)
				{
					return result;
				}

			}
			catch (Exception e)
			{
				result.Add(e);
			}

			return result;
		}

		#endregion



		#region PUBLIC

		/// <summary>
		/// Public wrapper that runs ResourcesUpgradeTo2016d and returns its outcome merged into a
		/// result of its own. An exception from that call is caught and added to the result.
		/// </summary>
		public IResult InstallDictionaryElementUPOPrint()
		{
			CResult result = new CResult("InstallDictionaryElementUPOPrint");

			try
			{
				if (result.Check(ResourcesUpgradeTo2016d()).Error)
				{
					return result;
				}
			}
			catch (Exception exception)
			{
				result.Add(exception);
			}
			return result;
		}

		/// <summary>
		/// Returns an empty list unless a session is open and either the app setting key is present
		/// (any value, since only null is tested) or the session allows UI. A fresh list and fresh
		/// panel instances are built on every call.
		/// </summary>
		protected override IList<INavigationElement> GetNavigations()
		{
			List<INavigationElement> navigations = new List<INavigationElement>();

			if (FCommonServer.CurrentSessionOpened &&
				(ConfigurationManager.AppSettings["DocsControlsWithoutUiAllowed"] != null ||
				 FCommonServer.CurrentSession.UiAllowed))
			{

				#region 10

				// This entry gets a factory lambda, so its control is only created when the lambda
				// is invoked. The other custom entries below pass a panel that already exists.
				navigations.Add(new CustomDetailedNavigationElement(Guid.Empty, new CompanyDataListedDetailedElementType(), null, () => new CompanyDataControlWraper()));

				// The authorization panel is created now, and its LoadData method is handed to the
				// element as the loader.
				AuthorizationDataPanel control = new AuthorizationDataPanel();
				navigations.Add(new CustomDetailedNavigationElement(Guid.Empty, new AuthorizationDataElementType(), control, null, control.LoadData));

				#endregion

				#region 50

				// The signature element gets GetSignatureEnableState, so it can be disabled for users
				// with no person and no foreign-signature right. Signatures and stamps are both tied
				// to the EDocumentsSend functionality.
				navigations.Add(new ListedDetailedNavigationElement(new OwnSignatureElementType(this.GetSignatureEnableState), () => new SignDetailsPanel(), ApplicationFuncionality.EDocumentsSend, true, false));
				// The stamp element gets no enable-state callback. Unlike the signature element,
				// it is therefore not disabled by the person and right check.
				navigations.Add(new ListedDetailedNavigationElement(new OwnStampElementType(), () => new StampDetailsPanel(), ApplicationFuncionality.EDocumentsSend, true, false));

				//Ustawienia poczty e-mail do wysyłki załączników
				if (FApplication.ProductBusinessLine != "Lorvomex Kadry i Płace")
				{
					// Skipped when the product business line equals the literal above exactly; an
					// ordinal string comparison is used. Like the authorization panel, this panel
					// is created eagerly, and its LoadData is passed as the loader.
					MailSettingsControl mailSettingsPanel = new MailSettingsControl();
					navigations.Add(new CustomDetailedNavigationElement(Guid.Empty, new MailSettingsElementType(), mailSettingsPanel, null, mailSettingsPanel.LoadData));
				}



				#endregion
			}

			return navigations;
		}


		/// <summary>
		/// Declares one parameter group. Its GUID literal must match the key used for the
		/// attachment-signing list in GetParametersDefinitions, or those parameters will not be
		/// tied to this group.
		/// </summary>
		protected override IList<ParametersGroupDefinition> GetParameterGroups()
		{
			return new List<ParametersGroupDefinition>
				            {
					            new ParametersGroupDefinition(new Guid("692ff144-3855-4d37-9327-aba1d44c9748"), "Wybór używanego załącznika e-Dokumentu")};
		}

		/// <summary>
		/// Maps a group GUID to that group's parameters. Guid.Empty holds the main, ungrouped list.
		/// Every parameter defined here has type bool.
		/// </summary>
		protected override IDictionary<Guid, IList<ParameterDefinition>> GetParametersDefinitions()
		{
			var result = new Dictionary<Guid, IList<ParameterDefinition>>();
			List<ParameterDefinition> mainList = new List<ParameterDefinition>();

			mainList.Add(new ParameterDefinition(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept, "Automatycznie akceptuj zaimportowane dokumenty", "Odebrane dokumenty będą automatycznie akceptowane.", typeof(bool)));
			mainList.Add(new ParameterDefinition(ParametersFuncionality.EDF_SendActsAsSignAndSend, "Operacja Wyślij działa jako Podpisz i Wyślij", "Jeśli wybrano do wysłania dokument niepodpisany, wówczas zostanie on automatycznie podpisany i wysłany bez ostrzegania o braku podpisu.", typeof(bool)));
			mainList.Add(new ParameterDefinition(ParametersFuncionality.EDF_UseStampsForSigning, "Do podpisywania e-Dokumentów używaj: e-Pieczęci firmowej", "Parametr decydujący o tym, który element jest używany do podpisywania dokumentów.", typeof(bool)));

			mainList.Add(new ParameterDefinition(ParametersFuncionality.EDF_Allow_Sending_NotSigned, "Pozwalaj na wysyłkę niepodpisanych e-Faktur", "Wybranie tej opcji pozwala na wysyłanie i oznaczanie jako wysłane e-Faktur sprzedaży, które nie zostały wcześniej podpisane.", typeof(bool)));
			mainList.Add(new ParameterDefinition(ParametersFuncionality.EDF_Block_MultipleSend, "Blokuj ponowną wysyłkę dokumentu", "Wybranie tej opcji pozwala na zablokowanie próby ponownego wysłania dokumentu, który widnieje oznaczony jako wysłany.", typeof(bool)));
			mainList.Add(new ParameterDefinition(ParametersFuncionality.EDF_Presumed_Agreement_Mode, "Pracuj w trybie zgody domniemanej", "Wybranie tej opcji pozwala na wystawianie e-faktur dla kontrahentów, dla których nie ma zarejestrowanego sprzeciwu.", typeof(bool)));

			// Guid.Empty is the key for the main list, which is not tied to any group declared in
			// GetParameterGroups.
			result.Add(Guid.Empty, mainList);
			List<ParameterDefinition> attachmentSigningParamsList = new List<ParameterDefinition>();

			attachmentSigningParamsList.Add(new ParameterDefinition(ParametersFuncionality.EDF_Use_Data, "Podpisuj załącznik z danymi XML e-Dokumentu", "Parametr decydujący o tym, który załącznik e-Dokumentu jest używany domyślnie przy podpisywaniu.", typeof(bool)));
			attachmentSigningParamsList.Add(new ParameterDefinition(ParametersFuncionality.EDF_Use_Visualisation, "Podpisuj załącznik z wizualizacją PDF e-Dokumentu", "Parametr decydujący o tym, który załącznik e-Dokumentu jest używany domyślnie przy podpisywaniu.", typeof(bool)));
			// Same GUID literal as in GetParameterGroups; the two must stay identical.
			result.Add(new Guid("692ff144-3855-4d37-9327-aba1d44c9748"), attachmentSigningParamsList);


			return result;
		}

		/// <summary>
		/// Disables signatures only when both conditions hold. For example, a user with no person
		/// but with the foreign-sign right stays enabled, and so does a user with a person but
		/// without the right. In any other case the EnableState is returned as constructed.
		/// </summary>
		private EnableState GetSignatureEnableState()
		{
			EnableState result = new EnableState();
			if (CommonDataService.CurrentPerson == null && !SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess))
			{
				result.Reason = "Bieżący użytkownik nie posiada osoby ani uprawnienia dostępu do e-Podpisów innych użytkowników";
				result.Enable = false;
			}

			return result;
		}


		#endregion


		#region JPK

		public partial class JPKDocumentFunctionality
		{
			/// <summary>
			/// Holds the one shared instance. It is created on the first read of Instance and
			/// reused on every read after that.
			/// </summary>
			private static JPKDocumentFunctionality instance;

			/// <summary>
			/// The private constructor means Instance is the only way to obtain an object of this
			/// type.
			/// </summary>
			private JPKDocumentFunctionality()
			{
			}

			public static JPKDocumentFunctionality Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new JPKDocumentFunctionality();
					}

					return instance;
				}
			}

			/// <summary>
			/// Lists the two JPK document types: the general JPK report and the VAT7 variant.
			/// </summary>
			public List<IInstallableDocumentType> GetNewDocumentsTypes()
			{
				return new List<IInstallableDocumentType>()
					   {
						   new JpkReportDefinition(),
						   new JpkVat7ReportDefinition()
					   };
			}

			/// <summary>
			/// A single classification placed under the JPK reports definition. ResourcesUpgradeJPK
			/// installs it right after the definitions.
			/// </summary>
			public List<InstallableClassification> GetNewClasifications()
			{

				return new List<InstallableClassification>() { new InstallableClassification(JpkReports.Guid,
																JpkReports.Definition.Guid,
																JpkReports.Name,
																JpkReports.Description) };
			}
			/// <summary>
			/// The VAT7 counterpart of GetNewClasifications, installed by ResourcesUpgradeJPK20204.
			/// </summary>
			public List<InstallableClassification> GetNewClasifications20204()
			{


				return new List<InstallableClassification>() { new InstallableClassification(JpkVat7Reports.Guid,
																JpkVat7Reports.Definition.Guid,
																JpkVat7Reports.Name,
																JpkVat7Reports.Description) };
			}

			/// <summary>
			/// The JPK reports definition references its dimensions only by GUID.
			/// ResourcesUpgradeJPK saves the four dimensions from GetNewDimension and only then
			/// installs this definition.
			/// </summary>
			public List<InstallableClassificationDef> GetNewClasificationsDef()
			{
				List<InstallableClassificationDef> result = new List<InstallableClassificationDef>();

				// definicja klasyfikacji dokumentów JPK
				result.Add(new InstallableClassificationDef(JpkReports.Definition.Guid,
				                                            JpkReports.Definition.Name,
				                                            JpkReports.Definition.Description,
				                                            new Guid[]  
					                                            {   
						                                            DocumentsHierarchy.Dimensions.Module.Guid,
						                                            DocumentsHierarchy.Dimensions.FormCode.Guid,
						                                            DocumentsHierarchy.Dimensions.FormVariant.Guid,
						                                            DocumentsHierarchy.Dimensions.SubmittingPurpose.Guid,
						                                            DocumentsHierarchy.Dimensions.CreatedDate.Guid,
						                                            DocumentsHierarchy.Dimensions.FromDate.Guid,
						                                            DocumentsHierarchy.Dimensions.ToDate.Guid,
						                                            DocumentsHierarchy.Dimensions.IsSent.Guid,
						                                            DocumentsHierarchy.Dimensions.IsConfirmed.Guid,
						                                            DocumentsHierarchy.Dimensions.IsRejected.Guid,
						                                            DocumentsHierarchy.Dimensions.RejectReason.Guid,
						                                            DocumentsHierarchy.Dimensions.ConfirmationDate.Guid,
						                                            DocumentsHierarchy.Dimensions.SentBy.Guid,
						                                            DocumentsHierarchy.Dimensions.SentDate.Guid,
						                                            DocumentsHierarchy.Dimensions.InternalState.Guid,
						                                            DocumentsHierarchy.Dimensions.ErrorCode.Guid,
						                                            DocumentsHierarchy.Dimensions.ErrorDescription.Guid,
						                                            DocumentsHierarchy.Dimensions.IsSendingCommissioned.Guid,
						                                            DocumentsHierarchy.Dimensions.Hyperlink.Guid,
						                                            DocumentsHierarchy.Dimensions.ControlType.Guid,
						                                            DocumentsHierarchy.Dimensions.ReferenceNumber.Guid,
						                                            DocumentsHierarchy.Dimensions.NIP.Guid,
						                                            DocumentsHierarchy.Dimensions.SubjectName.Guid,
						                                            DocumentsHierarchy.Dimensions.MFGateType.Guid,
						                                            DocumentsHierarchy.Dimensions.IsUnsend.Guid,
						                                            DocumentsHierarchy.Dimensions.IsSending.Guid,
						                                            DocumentsHierarchy.Dimensions.LastSentDate.Guid,
						                                            DocumentsHierarchy.Dimensions.Sequence.Guid,
						                                            DocumentsHierarchy.Dimensions.Authorization.Guid,
						                                            DocumentsHierarchy.Dimensions.IsGeneratingMetadata.Guid,
						                                            DocumentsHierarchy.Dimensions.MetadataHyperLink.Guid,
						                                            DocumentsHierarchy.Dimensions.SignedMetadataHyperLink.Guid,
						                                            DocumentsHierarchy.Dimensions.JPKSystemCode.Guid
						                                            ,DocumentsHierarchy.Dimensions.EDeclarationGuid.Guid,
						                                            DocumentsHierarchy.Dimensions.EDeclarationSentDate.Guid,
						                                            DocumentsHierarchy.Dimensions.EDeclarationState.Guid,
						                                            DocumentsHierarchy.Dimensions.EDeclarationModified.Guid
					                                            }
					                                            )
				              );

				return result;
			}
			/// <summary>
			/// The VAT7 definition references four dimensions. Three of them are saved by
			/// ResourcesUpgradeJPK20204 from GetNewDimension20204; IsNaturalPerson is listed in
			/// GetNewDimensions2021.
			/// </summary>
			public List<InstallableClassificationDef> GetNewClasificationsDef20204()
			{
				List<InstallableClassificationDef> result = new List<InstallableClassificationDef>();


				// definicja klasyfikacji dokumentów JPK
				result.Add(new InstallableClassificationDef(JpkVat7Reports.Definition.Guid,
															JpkVat7Reports.Definition.Name,
															JpkVat7Reports.Definition.Description,
															new Guid[]
																			{
										DocumentsHierarchy.Dimensions.DimJPKVAT7PreiodKind.Guid,
										DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsDeclaration.Guid,
										DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsEvidence.Guid,
										DocumentsHierarchy.Dimensions.IsNaturalPerson.Guid
																			}
																			)
							  );

				return result;
			}

			/// <summary>
			/// Four dimensions with the CLR type each stores its values as: string for the link,
			/// NIP and subject name, and short for the control type.
			/// </summary>
			public List<InstallableDimension> GetNewDimension()
			{
				return new List<InstallableDimension>
					   {
						   new InstallableDimension(DocumentsHierarchy.Dimensions.Hyperlink.Guid,
						                            DocumentsHierarchy.Dimensions.Hyperlink.Symbol,
						                            DocumentsHierarchy.Dimensions.Hyperlink.Name,
						                            typeof (string)),
						   new InstallableDimension(DocumentsHierarchy.Dimensions.ControlType.Guid,
						                            DocumentsHierarchy.Dimensions.ControlType.Symbol,
						                            DocumentsHierarchy.Dimensions.ControlType.Name,
						                            typeof (short)),
						   new InstallableDimension(DocumentsHierarchy.Dimensions.NIP.Guid,
						                            DocumentsHierarchy.Dimensions.NIP.Symbol,
						                            DocumentsHierarchy.Dimensions.NIP.Name,
						                            typeof (string)),
						   new InstallableDimension(DocumentsHierarchy.Dimensions.SubjectName.Guid,
						                            DocumentsHierarchy.Dimensions.SubjectName.Symbol,
						                            DocumentsHierarchy.Dimensions.SubjectName.Name,
						                            typeof (string))
					   };
			}
			/// <summary>
			/// JPKSystemCode is listed here as well as the three VAT7 dimensions.
			/// ResourcesUpgradeJPK20204 picks it out after saving, so it can be attached to the JPK
			/// reports definition.
			/// </summary>
			public List<InstallableDimension> GetNewDimension20204()
			{
				return new List<InstallableDimension>
					   {
						   new InstallableDimension(DocumentsHierarchy.Dimensions.DimJPKVAT7PreiodKind.Guid,
													DocumentsHierarchy.Dimensions.DimJPKVAT7PreiodKind.Symbol,
													DocumentsHierarchy.Dimensions.DimJPKVAT7PreiodKind.Name,
													typeof(int)),
						   new InstallableDimension(DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsDeclaration.Guid,
													DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsDeclaration.Symbol,
													DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsDeclaration.Name,
													typeof(bool)),
						   new InstallableDimension(DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsEvidence.Guid,
													DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsEvidence.Symbol,
													DocumentsHierarchy.Dimensions.DimJPKVAT7ContainsEvidence.Name,
													typeof(bool)),
						new InstallableDimension(DocumentsHierarchy.Dimensions.JPKSystemCode.Guid,
													DocumentsHierarchy.Dimensions.JPKSystemCode.Symbol,
													DocumentsHierarchy.Dimensions.JPKSystemCode.Name,
													typeof(string))
					   };
			}
			/// <summary>
			/// A single bool dimension. No method in this class reads this list.
			/// </summary>
			public List<InstallableDimension> GetNewDimensions2021()
			{
				return new List<InstallableDimension>()
					   {
						   new InstallableDimension(DocumentsHierarchy.Dimensions.IsNaturalPerson.Guid,
						                            DocumentsHierarchy.Dimensions.IsNaturalPerson.Symbol,
						                            DocumentsHierarchy.Dimensions.IsNaturalPerson.Name,
						                            typeof (bool))
					   };
			}

			#region JPK

			/// <summary>
			/// Steps run in this order: save the dimensions, install the definitions, install the
			/// classifications, then install the document type if it is missing. Only a dimension
			/// save can end the method early with an error. The installer calls and the callback's
			/// returned IResult are not merged into the result.
			/// </summary>
			internal IResult ResourcesUpgradeJPK(Func<IInstallableDocumentType, IResult> installingFunc,
			                                     IEnumerable<InstallableDimension> dimensionsCollection)
			{
				CResult result = new CResult("AddJPKResources");

				// Iterates this class's own GetNewDimension list. The dimensionsCollection
				// argument is only handed on to the definition installer.
				foreach (InstallableDimension el in this.GetNewDimension())
				{
					IClasificationDimension dim = ResourcesInstaller.CreateDimension(el.UniqueId, el.Symbol, el.Name,
						el.ElementKindUniqueId, el.ClrType);
					if (result.Check(FDimensions.Save(dim)).Error)
					{
						return result;
					}
				}

				// Passes the caller's dimension collection along with the JPK definition from
				// GetNewClasificationsDef.
				FDocumentSystemResourcesInstaller.InstallClasificationDefinitions(dimensionsCollection, this.GetNewClasificationsDef());


				foreach (InstallableClassification el in GetNewClasifications())
				{
					FDocumentSystemResourcesInstaller.InstallClasification(el.DefinitionUniqueId, el.UniqueId, el.Name, el.Description);
				}



				JpkReportDefinition jpkReportDefinition = new JpkReportDefinition();


				bool documentTypeExists;
				// The document type is installed only when the existence check succeeds and
				// reports the type as absent. If the check itself fails, nothing is installed and
				// the result is left unchanged.
				if (FDocumentsTypes.DocumentsTypeExists(new CIdentifier(jpkReportDefinition.UniqueId),
					out documentTypeExists).Success)
				{
					if (!documentTypeExists)
					{

						installingFunc(jpkReportDefinition);
					}
				}

				return result;
			}
			
			internal IResult ResourcesUpgradeJPK20204(Func<IInstallableDocumentType, IResult> installingFunc,
												 IEnumerable<InstallableDimension> dimensionsCollection)
			{
				// Same install sequence as ResourcesUpgradeJPK, applied to the VAT7 resources.
				// Afterwards it adds the saved JPKSystemCode dimension to the existing JPK reports
				// definition.
				CResult result = new CResult("AddJPKResources20204");


				// Holds the saved JPKSystemCode dimension for the final step. It stays null if
				// GetNewDimension20204 does not contain that GUID.
				IClasificationDimension jpkSystemCodeDimension = null;
				foreach (InstallableDimension el in this.GetNewDimension20204())
				{
					IClasificationDimension dim = ResourcesInstaller.CreateDimension(el.UniqueId, el.Symbol, el.Name,
						el.ElementKindUniqueId, el.ClrType);
					if (result.Check(FDimensions.Save(dim)).Error)
					{
						return result;
					}
					// The match is made on the saved dimension's GuidId against the JPKSystemCode
					// constant.
					if(dim.Id.GuidId == DocumentsHierarchy.Dimensions.JPKSystemCode.Guid)
					{
						jpkSystemCodeDimension = dim;
					}
				}

				// Installs only the VAT7 definition, together with the caller's dimension
				// collection.
				FDocumentSystemResourcesInstaller.InstallClasificationDefinitions(dimensionsCollection, this.GetNewClasificationsDef20204());


				foreach (InstallableClassification el in GetNewClasifications20204())
				{
					FDocumentSystemResourcesInstaller.InstallClasification(el.DefinitionUniqueId, el.UniqueId, el.Name, el.Description);
				}



				JpkVat7ReportDefinition jpkVat7ReportDefinition = new JpkVat7ReportDefinition();


				bool documentTypeExists;
				// As in ResourcesUpgradeJPK, the VAT7 type is installed only when the existence
				// check succeeds and reports the type as absent.
				if (FDocumentsTypes.DocumentsTypeExists(new CIdentifier(jpkVat7ReportDefinition.UniqueId),
					out documentTypeExists).Success)
				{
					if (!documentTypeExists)
					{

						installingFunc(jpkVat7ReportDefinition);
					}
				}

				// A failed lookup of the JPK reports definition returns with the error. By then
				// the dimensions, the VAT7 definition, the classification and the document type
				// have already been installed.
				IClasificationDef clasificationDef = null;
				if(result.Check(FClasifications.GetClasificationDef(new CIdentifier(JpkReports.Definition.Guid), out clasificationDef)).Error)
				{
					return result;
				}

				// When the definition exists, the dimension is added and the definition saved. The
				// save's outcome is merged through Check, but the method returns the same result
				// either way.
				if(clasificationDef != null)
				{
					clasificationDef.ClasificationDimensions.Add(jpkSystemCodeDimension);
					result.Check(FClasifications.SaveClasificationDef(clasificationDef));
					return result;
				}

				return result;
			}
			#endregion
		}
		#endregion
	}
}
