/*
 * Implements the JPK report actions of the documents system. Sending checks the user's right and,
 * on the test gate, asks for confirmation, then picks a send route from the configured
 * authorization type. A programmatic send path hooks static signing and authentication handlers to
 * a shared remote service only for the duration of one call. Previews either open the stored file,
 * start an external viewer, or turn the report XML into HTML through the form's XSLT stylesheet
 * and open a temporary file. Enablement checks and confirmation entry points decide and run the
 * confirmation of sent reports.
 */
namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Security.Cryptography.X509Certificates;
	using System.IO;
	using System.Linq;
	using System.Diagnostics;
	using System.Xml.Xsl;
	using System.Xml;
	using System.Net;

	using Lorvomex.Common.Defs;

	using UI = Lorvomex.Common.Defs.UserInteraction;

	using PrilaDex.Documents;
	using PrilaDex.Documents.Services;
	using PrilaDex.Tools;

	using DocumentsActionManager = PrilaDex.DocumentsSystem.Services.DocumentsActionManager;
	using PrilaDex.DocumentsSystem;
	using PrilaDex.DocumentsSystem.Services;
	using PrilaDex.JPK.ApplicationLayer.Domain;
	using PrilaDex.JPK_SF.Interfaces.DTO;
	using PrilaDex.Resources;
	using Lorvomex.Common.Subjects.Company;
	using PrilaDex.JPK_SF.Interfaces.DTO.Mappers;
	using System.Configuration;
	using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

	public static partial class DocumentActionsDefinition
	{
		#region [ Helpers ]

		/// <summary>
		/// Groups the ids by document type, passing the grouping result to SCTUtility.Verify before
		/// typedSet is read. General JPK and JPK VAT7 reports are loaded from their groups and
		/// other types are ignored, so the list is empty when no id is of either type.
		/// </summary>
		private static List<JpkReport> PrepareJpkList2DoBusiness(IEnumerable<IIdentifier> elementIds)
		{
			//przygotowanie listy raportow do wyslania
			Dictionary<Guid, List<IIdentifier>> typedSet;
			SCTUtility.Verify(FDocumentsTypes.ArrangeDocumentsIdsByTypes(elementIds, out typedSet));
			List<JpkReport> docs = new List<JpkReport>();

			if (typedSet.ContainsKey(DocumentsHierarchy.Types.Jpk.Guid))
				docs.AddRange(GetJpkDocumentsById(typedSet[DocumentsHierarchy.Types.Jpk.Guid], null).ToArray());
			if (typedSet.ContainsKey(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid))
				docs.AddRange(GetJpkVat7DocumentsById(typedSet[DocumentsHierarchy.Types.Jpk.JpkVat7.Guid], null).ToArray());

			return docs;
		}

		/// <summary>
		/// Same grouping as above, but only JPK VAT7 ids are loaded; general JPK ids yield nothing
		/// here.
		/// </summary>
		private static List<JpkReport> PrepareJpkV7List2DoBusiness(IEnumerable<IIdentifier> elementIds)
		{
			//przygotowanie listy raportow do wyslania
			Dictionary<Guid, List<IIdentifier>> typedSet;
			SCTUtility.Verify(FDocumentsTypes.ArrangeDocumentsIdsByTypes(elementIds, out typedSet));
			List<JpkReport> docs = new List<JpkReport>();

			if (typedSet.ContainsKey(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid))
				docs.AddRange(GetJpkVat7DocumentsById(typedSet[DocumentsHierarchy.Types.Jpk.JpkVat7.Guid], null).ToArray());

			return docs;
		}

		/// <summary>
		/// Returns false only when the gate is Test and the user does not answer Yes; any other
		/// gate type never prompts and always returns true.
		/// </summary>
		private static bool UserDecisionSendingJPK()
		{
			if (JpkSettings.GateType == ElectronicTaxDeclarations.GateType.Test &&
				UI.ShowMessage(null, "Kontynuować wysyłkę na bramkę testową?", "Wysyłka JPK",
								PossibleInteractions.YesNo) != InteractionResult.Yes)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows a single-selection dialog over the current user's personal store and returns null
		/// when nothing is chosen or when the user declines a warning about an expired or
		/// not-yet-valid certificate.
		/// </summary>
		private static X509Certificate2 ChooseSigningCertificate(string actionMessage)
		{
			X509Certificate2 chosenCertificate = null;

			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.OpenExistingOnly);
			X509Certificate2Collection certificateCollection = X509Certificate2UI.SelectFromCollection(
				store.Certificates, actionMessage, "Wybierz certyfikat do podpisania dokumentu", X509SelectionFlag.SingleSelection);

			// With single selection the collection holds one certificate when the user picks one
			// and none when the dialog is cancelled.
			if (certificateCollection.Count == 1)
			{
				chosenCertificate = certificateCollection[0];
				if (chosenCertificate != null)
				{
					// Validity is compared with local time; NotAfter and NotBefore are also
					// reported in local time, so both sides use the same clock.
					if (DateTime.Now > chosenCertificate.NotAfter)
					{
						InteractionResult result = UI.ShowMessage(null, string.Format("Wybrano nieważny certyfikat.\nWażność ceryfikatu wygasła: {0}. \n\nCzy chcesz kontynuować?", chosenCertificate.GetExpirationDateString()),
							"Ostrzeżenie", PossibleInteractions.OKCancel, InteractionType.Warning, DefaultInteraction.Button2);

						// The default button is the second one (Cancel), so just pressing Enter
						// rejects the invalid certificate.
						if (result != InteractionResult.OK)
							chosenCertificate = null;
					}
					else if (DateTime.Now < chosenCertificate.NotBefore)
					{
						InteractionResult result = UI.ShowMessage(null, string.Format("Wybrano nieważny certyfikat.\nWybrany certyfikat będzie ważny od: {0}. \r\n\r\nCzy chcesz kontynuować ? ", chosenCertificate.GetEffectiveDateString()),
							"Ostrzeżenie", PossibleInteractions.OKCancel, InteractionType.Warning, DefaultInteraction.Button2);
						if (result != InteractionResult.OK)
							chosenCertificate = null;
					}
				}
			}

			return chosenCertificate;
		}
		#endregion

		#region [ Send JPK - IDocumentAction ]

		/// <summary>
		/// Entry point for the send action: every exception is collected into the returned result
		/// instead of being thrown to the caller.
		/// </summary>
		public static IResult SendJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
		{
			CResult result = new CResult("SendJpkReports");
			try
			{
				IResult rightCheck = SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_JpkSend);

				if (rightCheck.Success)
				{
					// When the user declines sending to the test gate, nothing is sent and the
					// result stays without errors.
					if (UserDecisionSendingJPK())
					{
						// The setting is compared with enum names as text, so any other value,
						// including null, falls through to the qualified-signature route.
						if (CommonDataService.JpkAuthorization == AuthorizationType.BySelfSignatureWithXAdESXmld.ToString())  //Wysyłane z podpisem zewnętrznym z bramki eDeklaracji
						{
							result.Add(SendWithEpuapJpkReport(elementIds, args));
						}
						else if (CommonDataService.JpkAuthorization == AuthorizationType.AuthorizedByToken.ToString())
						{
							result.Add(SendWithAuthorizationDataJpkReport(elementIds, args));
						}
						else
						{
							result.Add(SendWithQualifiedJpkReports(elementIds, args));
						}
					}
				}
				else
				{
					// A denied right is both shown to the user and added to the result so the
					// caller sees the failure.
					UI.ShowErrorMessage(string.Format("Raporty nie zostaną wysłane.\n{0}", rightCheck.ToString()));
					result.Add(rightCheck);
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		#endregion

		#region [ Interface ]

		/// <summary>
		/// Unlike the action above, the right check here throws on failure, which lands in the
		/// catch and ends the call before any handler is attached.
		/// </summary>
		public static IResult SendJpkReports(IEnumerable<IJpkReport> docs, X509Certificate2 certificate, IRemoteService remoteService)
		{
			CResult result = new CResult("SendJpkReports");
			try
			{
				SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_JpkSend));

				// The static remote service is what both event handlers below read; it must be set
				// before the handlers can be raised during sending.
				DocumentActionsDefinition.remoteService = remoteService;

				SendService.ShowNetAuthenticate += SendService_ExternalNetAuthenticate;
				SendService.ExternalSigner += SendService_ExternalSigner;
				
				// A null sequence yields an empty result, and items that are not JpkReport
				// instances are skipped without any message.
				if (docs != null)
				{
					foreach (IJpkReport doc in docs)
					{
						JpkReport jpkReport = doc as JpkReport;
						if (jpkReport != null)
						{
							// The duplicate-sequence check runs only when both Sequence and
							// FromDate are set. Any throw here ends the whole loop: with three
							// reports where the second fails, the first has already been sent and
							// the third is never processed.
							if (jpkReport.Sequence.HasValue && jpkReport.FromDate.HasValue)
								if (JpkReportService.CheckExistsSequenceOnSending(jpkReport.FromDate.Value, jpkReport.FormCode, doc.Sequence.Value))
									throw new RepeatedOperationException(String.Format(
										"Raport {0} za okres sprawozdawczy {1} o numerze kolejnym {2} już został wysłany na bramkę.\n", 
										jpkReport.FormCode,jpkReport.FromDate.Value.ToString("yyyy-MM"),doc.Sequence.Value)
										);
							if (jpkReport.IsSent)
								throw new RepeatedOperationException("Nie można wysłać deklaracji.\r\nDeklaracja została wcześniej wysłana.");
							if (jpkReport.IsSending)
								throw new RepeatedOperationException("Nie można wysłać deklaracji.\r\nDeklaracja jest w trakcie wysyłania.");
							if (jpkReport.IsGeneratingMetadata)
								throw new RepeatedOperationException("Nie można wysłać deklaracji.\r\nDeklaracja jest w trakcie generowania metadanych.");

							//Deklaracje kwalifikowane
							SendWithQualifiedSignatureJpkReportExecutor.DoJob(jpkReport, certificate);
						}
					}
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			finally
			{
				// Handlers are detached and the service cleared in finally, so a later send does
				// not reuse this call's remote service even after an exception.
				SendService.ShowNetAuthenticate -= SendService_ExternalNetAuthenticate;
				SendService.ExternalSigner -= SendService_ExternalSigner;
				DocumentActionsDefinition.remoteService = null;
			}
			return result;
		}

		/// <summary>
		/// Returns null when no remote service is set; otherwise whatever the service writes into
		/// signedXml.
		/// </summary>
		private static string SendService_ExternalSigner(X509Certificate2 certificate, string xml)
		{
			string signedXml = null;
			if (remoteService != null)
				remoteService.SignXml(Guid.Empty, certificate, xml, ref signedXml);
			return signedXml;
		}

		/// <summary>
		/// Never returns null: when no service is set or it gives no credential, an empty
		/// NetworkCredential is returned.
		/// </summary>
		private static NetworkCredential SendService_ExternalNetAuthenticate(Uri uri)
		{
			NetworkCredential credential = null;
			if (remoteService != null)
				remoteService.AuthenticateUri(Guid.Empty, uri, ref credential);
			if (credential == null)
				credential = new NetworkCredential();
			return credential;
		}

		#endregion

		public static bool JpkReportsPreviewEnabled()
		{
			return true;
		}

		public static bool JpkReportsQuickPreviewEnabled()
		{
			return true;
		}

		/// <summary>
		/// Enabled only for exactly one selected element; zero or several disable the preview.
		/// </summary>
		public static bool JpkReportsPreviewEnabledForData(IEnumerable<IIdentifier> elementIds)
		{
			return (JpkReportsPreviewEnabled() && elementIds.Count() == 1);
		}

		public static bool JpkReportsQuickPreviewEnabledForData(IEnumerable<IIdentifier> elementIds)
		{
			return (JpkReportsQuickPreviewEnabled() && elementIds.Count() == 1);
		}

		/// <summary>
		/// Opens the first JPK VAT7 report among the ids. A missing file only shows a message and
		/// returns a result without errors; with no viewer found the file is opened by its shell
		/// association, otherwise the viewer is started with encoded parameters.
		/// </summary>
		public static IResult PreviewJpkVat7Reports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
		{
			CResult result = new CResult("PreviewJpkReports");
			try
			{
				JpkVat7Report jpk_v7 = GetJpkVat7DocumentsById(elementIds).FirstOrDefault();
				if (jpk_v7 == null)
					return result;

				if (!File.Exists(jpk_v7.HyperLink))
				{
					UI.ShowMessage(string.Format("Nie można znaleźć raportu JPK V7 w zapamiętanej lokalizacji:\n{0}\nUstaw aktualną ścieżkę do raportu JPK V7 w kontrolce szczegółów.", jpk_v7.HyperLink));
					return result;
				}

				string jpkV7Browser = FindJPK_SF_exe();
				if (string.IsNullOrEmpty(jpkV7Browser) || !File.Exists(jpkV7Browser))
				{
					FileTools.StartProcess(jpk_v7.HyperLink);
				}
				else
				{
					ICompany companyCmnData;
					// Company data is loaded and its result checked before it is used to build the
					// viewer parameters.
					result.CheckAndVerify(FCompany.GetCompany(out companyCmnData));
					JPK_V7Parameters jpkV7Params = PrepareJPK_V7Parameters(jpk_v7, companyCmnData);

					Process process = new Process();
					process.StartInfo.FileName = jpkV7Browser;
					process.StartInfo.Arguments = jpkV7Params.EncodeToString();
					// Without the shell, FileName is started directly as an executable with the
					// encoded parameters as its command line.
					process.StartInfo.UseShellExecute = false;
					process.Start();
				}
			}
			catch (System.Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Builds an HTML rendering of the first VAT7 report, adds print styles and, when a UPO
		/// exists, its reference number, then writes it to a temporary file and opens it with the
		/// shell.
		/// </summary>
		public static IResult QuickPreviewJpkVat7Reports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
		{
			IResult result = new CResult("QuickPreviewJpkVat7Reports");
			try
			{
				JpkVat7Report jpkVat7 = GetJpkVat7DocumentsById(elementIds).FirstOrDefault();

				if (jpkVat7 == null)
				{
					result.Add(new Exception("Brak szybkiego podglądu dla tego typu dokumentu"));
					return result;
				}

				string html = GetJpkHtmlFromXml(File.ReadAllText(jpkVat7.HyperLink));
				html = AddPrintCssStyle(html);

				if(jpkVat7.Upo != null)
					html = AddUpoReferenceNumber(html, jpkVat7);


				// A fresh GUID names each temporary file, so the append flag below always starts a
				// new file.
				string tempPath = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.html");
				using (StreamWriter outputFile = new StreamWriter(tempPath, true))
				{
					outputFile.Write(html);
					outputFile.Dispose();
				}
				Process.Start(tempPath);
			}
			catch (OutOfMemoryException)
			{
				UI.ShowMessage("Ten raport JPK jest zbyt duży na szybki podgląd. Użyj opcji 'Podgląd'.", "Coś poszło nie tak");
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Transforms JPK XML into HTML using the stylesheet published under the document's own
		/// namespace, and rethrows any failure.
		/// </summary>
		private static string GetJpkHtmlFromXml(string xml)
		{
			StringBuilder builder = new StringBuilder();
			try
			{
				// load xml document and remove 'Ewidencja' node
				XmlDocument xmlDocument = new XmlDocument();
				// With no resolver, DTDs and external entities in the report are not fetched while
				// loading.
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(xml);
				// Only the first element named Ewidencja, in any namespace, is removed, together
				// with everything inside it.
				XmlNode ewidencja = xmlDocument.SelectSingleNode("//*[local-name()='Ewidencja']");
				if (ewidencja != null)
				{
					ewidencja.ParentNode.RemoveChild(ewidencja);
				}

				// find XSL file
				string jpkNamespace = string.Empty;
				XmlNodeList nodeList = xmlDocument.GetElementsByTagName("JPK", "*");
				if (nodeList != null && nodeList.Count > 0)
				{
					// The stylesheet address is the namespace URI of the first JPK element with
					// styl.xsl appended, so a namespace ending in a slash gives a file beside it;
					// without a JPK element the method returns null.
					jpkNamespace = nodeList.Item(0).NamespaceURI;
				}
				else
				{
					return null;
				}

				string xslPath = jpkNamespace + "styl.xsl";

				// prepare transform
				CrdXmlResolver xmlResolver = new CrdXmlResolver();
				XslCompiledTransform xsltDocument = new XslCompiledTransform(true);
				// The stylesheet may use the document() function but no embedded script, and it
				// and its includes are fetched through CrdXmlResolver.
				xsltDocument.Load(xslPath, new XsltSettings(true, false), xmlResolver);
				using (XmlWriter xmlWriter = XmlWriter.Create(builder))
				{
					using (XmlReader xmlReader = new XmlNodeReader(xmlDocument))
					{
						XsltArgumentList args = new XsltArgumentList();
						// The whole modified report is also passed to the stylesheet as the
						// xmlinput parameter.
						args.AddParam("xmlinput", string.Empty, xmlDocument.OuterXml);
						xsltDocument.Transform(xmlReader, args, xmlWriter, xmlResolver);
					}
				}
				// remove document annotation
				xmlDocument.LoadXml(builder.ToString());
				XmlNode anotacja = xmlDocument.SelectSingleNode("//*[local-name()='div' and @class='lamstrone']");
				if (anotacja != null)
				{
					XmlNode parent = anotacja.ParentNode;
					// Removes the first div with class lamstrone and every sibling that follows it
					// under the same parent.
					while (anotacja != null)
					{
						XmlNode sibling = anotacja.NextSibling;
						parent.RemoveChild(anotacja);
						anotacja = sibling;
					}
				}
				return xmlDocument.OuterXml;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private static string AddPrintCssStyle(string html)
		{
			int i = html.IndexOf("@media print {");
			if (i > 0)
				html = html.Insert(i + "@media print {".Length, "body, html{ margin: 0; padding:0; font-size: 9pt;} .podtytul {font-size:1.0em;} table {font-size: 1.1em;} h1 {font-size: 1.2em;} h2 {font-size: 1.15em;} h3 {font-size: 1.1em;} .kod-formularza {font-size: 1.7em;} .wypelniane {font-size: 1.0em;}");
			return html;
		}

		/// <summary>
		/// Reads the UPO content stream to its end and puts its reference number into the report
		/// header block.
		/// </summary>
		private static string AddUpoReferenceNumber(string html, JpkVat7Report jpkReport)
		{
			string upoXml = String.Empty;

			using (StreamReader reader = new StreamReader(jpkReport.Upo.Content))
			{
				upoXml = reader.ReadToEnd();
			}

			if (upoXml != null)
			{
				// The header is taken from the first naglowek div up to the first closing div tag
				// in the whole document.
				int start = html.IndexOf("<div class=\"naglowek\">");
				int end = (html.IndexOf("</div>") + "</div>".Length);

				string htmlHeader = html.Substring(start, end - start);

				// Inline styles make the header table full width and keep the labels, values and
				// spanning cells on one line at minimal width.
				string upoRef = htmlHeader.Replace("<table>", "<table style=\"width:100%; white-space:nowrap; border:0;\">");
				upoRef = upoRef.Replace("<td class=\"etykieta\">", "<td class=\"etykieta\" style=\"width:1%; white-space:nowrap;\">");
				upoRef = upoRef.Replace("<td class=\"wartosc\">", "<td class=\"wartosc\" style=\"width:1%; white-space:nowrap;\">");
				upoRef = upoRef.Replace("<td colspan=\"2\">", "<td colspan=\"2\" style=\"width:1%;\">");

				// The reference number goes right after the first closing td tag in the restyled
				// header.
				int indeks = (upoRef.IndexOf("</td>") + "</td>".Length);

				// UpoRefNumberHtml is formatted with the reference number as argument 0, which is
				// null when the UPO does not yield exactly one number.
				upoRef = upoRef.Insert(indeks, String.Format(PublicTextResource.UpoRefNumberHtml, GetReferenceNumberFromUpo(upoXml)));

				return html.Replace(htmlHeader, upoRef);
			}

			return html;
		}

		/// <summary>
		/// Returns the text of NumerReferencyjny only when exactly one element has that qualified
		/// name; zero or several matches give null, and a prefixed name does not match.
		/// </summary>
		public static string GetReferenceNumberFromUpo(string upoXml)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(upoXml);
			XmlNodeList upoNodes = xmlDocument.GetElementsByTagName("NumerReferencyjny");

			if (upoNodes != null && upoNodes.Count == 1)
			{
				return upoNodes[0].InnerText;
			}

			return null;
		}

		/// <summary>
		/// Copies the company's main post-office address, names and NIP, and splits the report path
		/// into file name and directory for the viewer.
		/// </summary>
		private static JPK_V7Parameters PrepareJPK_V7Parameters(JpkVat7Report jpk_v7, ICompany companyCmnData)
		{
			Address address = new Address()
			{
				Country = companyCmnData.Contact.MainPostOfficeAddress.Country,
				Province = companyCmnData.Contact.MainPostOfficeAddress.Province,
				District = companyCmnData.Contact.MainPostOfficeAddress.District,
				Commune = companyCmnData.Contact.MainPostOfficeAddress.Commune,
				Street = companyCmnData.Contact.MainPostOfficeAddress.Street,
				HouseNo = companyCmnData.Contact.MainPostOfficeAddress.HouseNo,
				ApartmentNo = companyCmnData.Contact.MainPostOfficeAddress.ApartmentNo,
				Place = companyCmnData.Contact.MainPostOfficeAddress.Place,
				PostCode = companyCmnData.Contact.MainPostOfficeAddress.PostCode,
				PostOffice = companyCmnData.Contact.MainPostOfficeAddress.PostOffice
			};

			CompanyData cmpData = new CompanyData()
			{
				ShortName = companyCmnData.ShortName,
				Name = companyCmnData.Name,
				Nip = companyCmnData.NIP,
				Address = address
			};

			return new JPK_V7Parameters()
			{
				FileName = Path.GetFileName(jpk_v7.HyperLink),
				RepositoryPath = Path.GetDirectoryName(jpk_v7.HyperLink),
				ModuleName = jpk_v7.Module,
				CompanyData = cmpData
			};
		}

		/// <summary>
		/// The viewer name comes from the JPK_V7Viewer app setting or a default and is resolved
		/// against the entry assembly's folder; an absolute setting replaces that folder. A missing
		/// file gives an empty string.
		/// </summary>
		private static string FindJPK_SF_exe()
		{
			string appPath = System.Reflection.Assembly.GetEntryAssembly().Location;
			string viewerLocation = ConfigurationManager.AppSettings.Get("JPK_V7Viewer");
			if (string.IsNullOrEmpty(viewerLocation))
				viewerLocation = "PrilaDex.JPK_V7.Viewer.exe";
			string viewerPath = Path.Combine(Path.GetDirectoryName(appPath), viewerLocation);

			if (File.Exists(viewerPath))
				return viewerPath;
			else
				return string.Empty;
		}

		public static IResult PreviewJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
		{
			CResult result = new CResult("PreviewJpkReports");
			try
			{
				DBDocumentsType type;
				// Only the first id decides the type; a failed type lookup returns the result
				// carrying that error.
				if (result.Check(FDocumentsTypes.GetDocumentDocumentsType(elementIds.FirstOrDefault(), out type)).Error)
				{
					return result;
				}

				// JPK VAT7 reports are handed to the VAT7 preview with the same ids and arguments.
				if (type != null && type.Id.GuidId == DocumentsHierarchy.Types.Jpk.JpkVat7.Guid)
				{
					return PreviewJpkVat7Reports(elementIds, args);
				}

				JpkReport jpk = GetJpkDocumentsById(elementIds)?.FirstOrDefault();

				if (jpk != null)
				{
					// For form code JPK_KR_PD the path with an xlsx extension is opened instead of
					// the stored one.
					string path = jpk.FormCode == "JPK_KR_PD" ? ChangeHyperLinkExtensionToXlsx(jpk.HyperLink) : jpk.HyperLink;
					if (File.Exists(path))
					{
						FileTools.StartProcess(path);
					}
					else
						UI.ShowMessage("Plik '" + path + "' nie został odnaleziony w oczekiwanej lokalizacji. Upewnij się, że plik istnieje i spróbuj ponownie.", "Nie znaleziono pliku");
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		public static bool JpkReportsConfirmationdEnabled()
		{
			return true;
		}

		/// <summary>
		/// False as soon as any selected report has an e-declaration GUID; otherwise true when at
		/// least one is sent and not yet confirmed. For example, one sent unconfirmed report and
		/// one unsent report, neither with a GUID, give true.
		/// </summary>
		public static bool JpkReportsConfirmationdEnabledForData(IEnumerable<IIdentifier> elementIds)
		{
			if (JpkReportsConfirmationdEnabled() && elementIds.Count() > 0)
			{
				IEnumerable<JpkReport> jpks = GetJpkDocumentsById(elementIds);
				if (jpks.Any(d => d.EDeclarationGuid != null))
					return false;

				if (JpkReportsConfirmationdEnabled())
				{
					return jpks.Any(k => k.IsConfirmed == false && k.IsSent && k.EDeclarationGuid == null);
				}
			}

			return false;
		}

		/// <summary>
		/// Same rule as the general JPK check, applied to JPK VAT7 reports.
		/// </summary>
		public static bool JpkVat7ReportsConfirmationdEnabledForData(IEnumerable<IIdentifier> elementIds)
		{
			if (JpkReportsConfirmationdEnabled() && elementIds.Count() > 0)
			{
				IEnumerable<JpkVat7Report> jpkVat7s = GetJpkVat7DocumentsById(elementIds);
				if (jpkVat7s.Any(d => d.EDeclarationGuid != null))
					return false;

				if (JpkReportsConfirmationdEnabled())
				{
					return jpkVat7s.Any(k => k.IsConfirmed == false && k.IsSent && k.EDeclarationGuid == null);
				}
			}

			return false;
		}

		/// <summary>
		/// An empty list for non-empty ids means the documents were deleted; the thrown exception
		/// is caught and added to the result, while a null list does nothing.
		/// </summary>
		public static IResult ConfirmJpkReports(IEnumerable<IIdentifier> elementIds, PerformActionArgs args)
		{
			CResult result = new CResult("ConfirmJpkReports");
			try
			{
				List<IJpkReport> docs = null;
				if (result.Check(DocumentsActionManager.GetSpecificDocumentsByIds<IJpkReport>(elementIds, out docs)).Error)
				{
					return result;
				}

				if (docs != null)
				{
					if (docs.Count == 0)
					{
						throw new DocumentRemovedException("Nie można wykonać akcji 'Potwierdzenie'. Dokument został usunięty.");
					}
					result.Check(_ConfirmJpkReports(docs, null));
				}

			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// For callers that already hold the reports and may pass a remote service; a null sequence
		/// returns an empty result.
		/// </summary>
		public static IResult ConfirmJpkReports(IEnumerable<IJpkReport> docs, IRemoteService remoteService)
		{
			CResult result = new CResult("ConfirmJpkReports");
			if (docs != null)
			{
				result.Add(_ConfirmJpkReports(docs, remoteService));
			}
			return result;
		}
	}

}
