/*
 * Drives the JPK report actions on a test host. V7 and generic reports are added from inline XML
 * and sent to a test or production gate using a qualified certificate, authorization data, signed
 * metadata or a remote signer. The tests also confirm reports against the gateway, print, preview,
 * send to the cloud declaration service, delete, and migrate old files. Jpk() installs
 * certificates and stores the authorization mode and gate type in the session. Each test then
 * feeds replies to prompts and checks the report flags, states, reference numbers, history and
 * output. Certificates are looked up in the current user's store, and Pick turns one into the
 * number the picker expects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text.RegularExpressions;
using System.Xml;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Forte.DocumentsSystem.Plugin;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JPK.ApplicationLayer.Upload;
using PrilaDex.Tools;
using Xunit;
using Hierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

public class JpkTests
{
    /// <summary>
    /// The V7 schema namespace that V7 wraps every report in.
    /// </summary>
    const string Ns = "http://crd.gov.pl/wzor/2021/12/27/11148/";

    /// <summary>A JPK V7 report of 2024 with sequence number 1: its month, taxpayer's NIP, a natural person or not.</summary>
    static string V7(int month, string nip = "5250000000", bool natural = true, string extra = "") =>
        "<JPK xmlns=\"" + Ns + "\"><Naglowek><KodFormularza kodSystemowy=\"JPK_V7M (2)\">JPK_VAT</KodFormularza>" +
        "<NazwaSystemu>Handel</NazwaSystemu><Rok>2024</Rok><Miesiac>" + month + "</Miesiac></Naglowek><Podmiot1>" +
        (natural ? "<OsobaFizyczna><NIP>" + nip + "</NIP><ImiePierwsze>Jan</ImiePierwsze></OsobaFizyczna>"
                 : "<OsobaNiefizyczna><NIP>" + nip + "</NIP></OsobaNiefizyczna>") +
        "</Podmiot1><NUMER_KOLEJNY>1</NUMER_KOLEJNY>" + extra +
        "<Deklaracja><PozycjeSzczegolowe><P_51>100</P_51></PozycjeSzczegolowe></Deklaracja><Ewidencja><SprzedazWiersz><LpSprzedazy>1</LpSprzedazy></SprzedazWiersz><SprzedazCtrl><LiczbaWierszySprzedazy>1</LiczbaWierszySprzedazy></SprzedazCtrl></Ewidencja></JPK>";

    /// <summary>
    /// A generic report in another namespace. formCode replaces the form code, while the period and
    /// NIP are fixed.
    /// </summary>
    static string Kr(string formCode = "JPK_KR") =>
        "<JPK xmlns=\"http://jpk.mf.gov.pl/wzor/2016/03/09/03091/\"><Naglowek><KodFormularza>" + formCode + "</KodFormularza>" +
        "<DataOd>2024-01-01</DataOd><DataDo>2024-12-31</DataDo></Naglowek><Podmiot1><NIP>5250000000</NIP></Podmiot1></JPK>";

    /// <summary>
    /// A plain cast, which throws if the document is not a JpkReport.
    /// </summary>
    static JpkReport R(RepositoryDocument d) => (JpkReport)d;

    static List<X509Certificate2> Store()
    {
        // The current user's personal store is opened with OpenExistingOnly, so the call throws if
        // the store does not exist. Pick counts on the order of the returned list.
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.OpenExistingOnly);
        return store.Certificates.Cast<X509Certificate2>().ToList();
    }

    /// <summary>
    /// Takes the first match by simple name. First throws if no certificate has that name.
    /// </summary>
    static X509Certificate2 Certificate(string cn) => Store().First(c => c.GetNameInfo(X509NameType.SimpleName, false) == cn);

    /// <summary>The number the certificate picker gives the certificate.</summary>
    static string Pick(string cn) => (Store().FindIndex(c => c.GetNameInfo(X509NameType.SimpleName, false) == cn) + 1).ToString();

    static Host Jpk(string authorization = "JpkPodpisKwalifikowany", string gate = "Test")
    {
        // Certificates are installed before the host exists. The two settings are written after
        // it, so every test starts with the chosen authorization and gate type.
        Host.InstallCertificates();
        var host = new Host();
        Session.SetSetting("JpkAuthorization", authorization);
        Session.SetSetting("JpkGateType", gate);
        return host;
    }

    static string Sign(string xml, X509Certificate2 certificate)
    {
        // Enveloped XML signature over the whole document. The empty reference URI covers the
        // root, and the enveloped transform leaves the signature out of the digest. KeyInfo
        // carries the certificate so a verifier can find the key. PreserveWhitespace keeps the
        // text the digest was computed over, and the signature is appended as the root's last
        // child.
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml(xml);
        var signed = new SignedXml(doc) { SigningKey = certificate.GetRSAPrivateKey() };
        var reference = new Reference("");
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        signed.AddReference(reference);
        signed.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
        signed.ComputeSignature();
        doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
        return doc.OuterXml;
    }

    /// <summary>The remote data management service: signs with the certificate (or spoils the signature) and gives credentials.</summary>
    class Remote : IRemoteService
    {
        /// <summary>
        /// When set, a form code in the already signed XML is replaced, so the signature no longer
        /// matches that text.
        /// </summary>
        public bool Spoil;
        /// <summary>
        /// Records each call with its argument, so tests can check which calls were made and in
        /// what order.
        /// </summary>
        public List<string> Calls = new List<string>();

        public void SignXml(Guid sessionId, X509Certificate2 certificate, string xml, ref string signedXml)
        {
            Calls.Add("SignXml " + certificate.GetNameInfo(X509NameType.SimpleName, false));
            signedXml = Sign(xml, certificate);
            if (Spoil) signedXml = signedXml.Replace("<FormCode>JPK_VAT<", "<FormCode>JPK_INNY<");
        }

        public void AuthenticateUri(Guid sessionId, Uri uri, ref NetworkCredential credential)
        {
            Calls.Add("AuthenticateUri " + uri.Host);
            // Always gives the same proxy credentials, whatever URI is asked for.
            credential = new NetworkCredential("proxy", "haslo");
        }
    }

    [Fact]
    public void SendWithQualifiedCertificateMarksTheReportsSentWithTheirReferenceNumbers()
    {
        using (var host = Jpk())
        {
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(4));
            // The first reply continues to the test gate. The second is the picker number of the
            // person certificate.
            host.Answer("t", Pick("Jan Kowalski"));
            Assert.False(host.Do("WYSLIJ", a, b).Error);
            foreach (var r in new[] { R(a), R(b) })
            {
                Assert.True(r.IsSent);
                Assert.Equal(Hierarchy.Dictionaries.Statuses.Elements.Sent.Guid, r.InternalStateId.GuidId);
                // Each reference number is checked against the test gateway's status, which
                // answers code 200 for both.
                Assert.Equal("200", JpkGateway.Status(r.ReferenceNumber, GateType.Test).Code);
            }
            // Each report gets its own reference number.
            Assert.NotEqual(R(a).ReferenceNumber, R(b).ReferenceNumber);
            Assert.Contains("Kontynuować wysyłkę na bramkę testową?", host.Output());
        }
    }

    [Fact]
    public void QualifiedSendingAsksAboutTheGateTheCertificateAndARepeatedSequence()
    {
        using (var host = Jpk())
        {
            var a = host.Add("JPK_V7", V7(3));
            // Three attempts that end unsent. The first answers "n" to the test-gate question, the
            // second gives an empty certificate choice, and the third answers "a" after choosing
            // the expired certificate, which prints the invalid-certificate warning.
            host.Answer("n");
            host.Do("WYSLIJ", a);
            host.Answer("t", "");
            host.Do("WYSLIJ", a);
            host.Answer("t", Pick("Jan Kowalski wygasly"), "a");
            host.Do("WYSLIJ", a);
            Assert.False(R(a).IsSent);
            Assert.Contains("Wybrano nieważny certyfikat", host.Output());

            // An expired certificate still signs when the user goes on.
            host.Answer("t", Pick("Jan Kowalski wygasly"), "ok");
            host.Do("WYSLIJ", a);
            Assert.True(R(a).IsSent);

            // The same month and sequence again: "no" stops that report and every later one.
            var again = host.Add("JPK_V7", V7(3, extra: "<P_52>1</P_52>"));
            var later = host.Add("JPK_V7", V7(5));
            host.Answer("t", Pick("Jan Kowalski"), "n");
            host.Do("WYSLIJ", again, later);
            Assert.Contains("o numerze kolejnym 1 już został wysłany na bramkę", host.Output());
            Assert.False(R(again).IsSent || R(later).IsSent);

            // The production gate does not ask; "yes" to the repeated sequence sends it.
            Session.SetSetting("JpkGateType", "Production");
            // The production gate asks no gate question, so the first reply is already the
            // certificate number. "t" then agrees to the repeated sequence, and the report records
            // the production gate.
            host.Answer(Pick("Jan Kowalski"), "t");
            host.Do("WYSLIJ", again);
            Assert.True(R(again).IsSent);
            Assert.Equal(GateType.Production, R(again).GateType);
        }
    }

    [Fact]
    public void AuthorizationDataSendOnlyNaturalPersonsReportsAndTheGatewayChecksTheNip()
    {
        // Token authorization takes the taxpayer's data from the session settings written below.
        using (var host = Jpk("AuthorizedByToken"))
        {
            // Each entry is split at "=" into the setting name suffix and its value.
            foreach (var s in new[] { "Nip=5250000000", "FirstName=Jan", "LastName=Kowalski", "DateOfBirth=1980-01-01", "AmountOfIncome=1000" })
                Session.SetSetting("AuthorizationData." + s.Split('=')[0], s.Split('=')[1]);
            var person = host.Add("JPK_V7", V7(3));
            var firm = host.Add("JPK_V7", V7(4, natural: false));
            var other = host.Add("JPK_V7", V7(5, nip: "1111111111"));
            host.Answer("t");
            // Only the natural person's report with the matching NIP is sent. The non-natural one
            // is skipped with a notice.
            Assert.False(host.Do("WYSLIJ", person, firm, other).Error);
            Assert.Contains("Pozostałe raporty zostaną pominięte", host.Output());
            Assert.True(R(person).IsSent);
            Assert.False(R(firm).IsSent);

            // Confirmation checks the report with the other NIP. The gateway gives it error code
            // 418 and the AuthorizationError state, and it is no longer sent.
            Assert.False(host.Do("POTWIERDZ", person, other).Error);
            Assert.True(R(person).IsConfirmed);
            Assert.Equal(418, R(other).ErrorCode);
            Assert.False(R(other).IsSent);
            Assert.Equal(Hierarchy.Dictionaries.Statuses.Elements.AuthorizationError.Guid, R(other).InternalStateId.GuidId);

            // With only the non-natural report selected there is nothing to send.
            host.Answer("t");
            host.Do("WYSLIJ", firm);
            Assert.Contains("Nie wybrano żadnych raportów JPK V7", host.Output());
        }
    }

    [Fact]
    public void GenerateMetadataWritesTheFileAndMarksTheReport()
    {
        using (var host = Jpk("JpkPunktualny"))
        {
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(4));
            // Generating writes one metadata file per report that names the report file, and moves
            // the report to the HasMetadata state.
            Assert.False(host.Do("GENERUJ_METADANE", a, b).Error);
            foreach (var r in new[] { R(a), R(b) })
            {
                Assert.Equal(Hierarchy.Dictionaries.Statuses.Elements.HasMetadata.Guid, r.InternalStateId.GuidId);
                Assert.Contains(Path.GetFileName(r.HyperLink), File.ReadAllText(r.MetadataHyperLink));
            }
        }
    }

    [Fact]
    public void SignedMetadataSendSkipsReportsWithoutOneAndRegeneratingAsks()
    {
        using (var host = Jpk("JpkPunktualny"))
        {
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(4));
            var spoiled = host.Add("JPK_V7", V7(5));
            host.Do("GENERUJ_METADANE", a, b, spoiled);
            foreach (var r in new[] { R(a), R(spoiled) })
            {
                // Signed metadata is prepared by hand only for a and spoiled. b keeps only its
                // unsigned metadata.
                r.SignedMetadataHyperLink = r.MetadataHyperLink + ".signed";
                File.WriteAllText(r.SignedMetadataHyperLink, Sign(File.ReadAllText(r.MetadataHyperLink), Certificate("Jan Kowalski")));
            }
            // Spoiled's signed file is changed after signing, so its signature no longer matches.
            File.WriteAllText(R(spoiled).SignedMetadataHyperLink, File.ReadAllText(R(spoiled).SignedMetadataHyperLink).Replace("JPK_VAT", "JPK_INNY"));

            // Regenerating: cancel does nothing, "yes" skips the reports with signed metadata.
            host.Answer("a");
            host.Do("GENERUJ_METADANE", a, b);
            host.Answer("t");
            host.Do("GENERUJ_METADANE", a, b);
            Assert.True(File.Exists(R(a).SignedMetadataHyperLink));
            Assert.Contains("Niektóre raporty JPK mają już podpisane pliki metadanych", host.Output());

            // Self-signing mode makes sending use the signed metadata files.
            Session.SetSetting("JpkAuthorization", "BySelfSignatureWithXAdESXmld");
            // Answering "a" after the first reply cancels the whole send.
            host.Answer("t", "a");
            host.Do("WYSLIJ", a, b, spoiled);
            Assert.False(R(a).IsSent);
            // With "ok", the reports with signed metadata are sent and b is skipped with a notice.
            // The spoiled one is sent as well, and only its confirmation rejects it for the
            // signature.
            host.Answer("t", "ok");
            Assert.False(host.Do("WYSLIJ", a, b, spoiled).Error);
            Assert.Contains("nie udało się znaleźć podpisanych plików metadanych", host.Output());
            Assert.True(R(a).IsSent && R(spoiled).IsSent);
            Assert.False(R(b).IsSent);

            host.Do("POTWIERDZ", a, spoiled);
            Assert.True(R(a).IsConfirmed);
            Assert.True(R(spoiled).IsRejected);
            Assert.Contains("Dokument z niepoprawnym podpisem", R(spoiled).RejectReason);

            // "no" regenerates and removes the signed file.
            var c = host.Add("JPK_V7", V7(6));
            // The signed path points to an empty file beside the report. Answering "n" to the
            // regeneration question clears the path and deletes the file.
            R(c).SignedMetadataHyperLink = R(c).HyperLink + ".signed";
            File.WriteAllText(R(c).SignedMetadataHyperLink, "");
            Session.SetSetting("JpkAuthorization", "JpkPunktualny");
            host.Answer("n");
            Assert.False(host.Do("GENERUJ_METADANE", c).Error);
            Assert.Null(R(c).SignedMetadataHyperLink);
            Assert.False(File.Exists(R(c).HyperLink + ".signed"));
        }
    }

    [Fact]
    public void SendOverloadSignsThroughTheRemoteServiceAndStopsAtTheFirstRepeatedReport()
    {
        using (var host = Jpk())
        {
            // The proxy setting makes the send depend on proxy credentials, which here only the
            // remote service supplies.
            Session.SetSetting("JpkGatewayProxy", "http://proxy.firma.local:8080");
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(3, extra: "<P_52>1</P_52>"));
            var c = host.Add("JPK_V7", V7(4));
            var remote = new Remote();
            // b repeats a's month and sequence number, so sending stops at b with a single
            // RepeatedOperationException, and c stays unsent.
            var result = DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(a), R(b), R(c) }, Certificate("Firma Testowa pieczec"), remote);
            Assert.IsType<RepeatedOperationException>(result.Exceptions.Single());
            Assert.True(R(a).IsSent);
            Assert.False(R(b).IsSent || R(c).IsSent);
            // Distinct collapses the repeated calls while keeping first-occurrence order. This
            // shows that signing comes before the proxy authentication.
            Assert.Equal(new[] { "SignXml Firma Testowa pieczec", "AuthenticateUri proxy.firma.local" }, remote.Calls.Distinct());

            // Without the remote service nobody gives the proxy credentials: the report stays unsent.
            Assert.True(DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(c) }, Certificate("Jan Kowalski"), null).Error);
            Assert.True(R(c).IsUnsend);
            Assert.Contains("407", R(c).ErrorDescription);
        }
        // A host with only JPK access returns an error for an empty report list and no
        // certificate.
        using (var host = new Host(rights: "RDF_Permission_JpkAccess"))
            Assert.True(DocumentActionsDefinition.SendJpkReports(new IJpkReport[0], null, null).Error);
    }

    [Fact]
    public void ConfirmAttachesTheUpoAndLogsIt()
    {
        using (var host = Jpk())
        {
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(4));
            // Sent directly without a remote service, so no prompts are involved.
            DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(a), R(b) }, Certificate("Jan Kowalski"), null);
            Assert.False(host.Do("POTWIERDZ", a, b).Error);
            foreach (var r in new[] { R(a), R(b) })
            {
                Assert.True(r.IsConfirmed);
                // The UPO attachment is named after the report file with .upo.xml. The reference
                // number read back from it matches the report's own.
                Assert.Equal(Path.GetFileNameWithoutExtension(r.HyperLink) + ".upo.xml", r.Upo.Name);
                Assert.Equal(r.ReferenceNumber, DocumentActionsDefinition.GetReferenceNumberFromUpo(new StreamReader(r.Upo.Content).ReadToEnd()));
                Assert.Contains(r.History, h => h.OperationTypeId == Hierarchy.OperationTypes.GetConfirmationOfDeliveringDeclarationSuccess.Id);
            }
        }
    }

    [Fact]
    public void ConfirmAppliesTheGatewayStatusTable()
    {
        using (var host = Jpk())
        {
            var unknown = host.Add("JPK_V7", V7(3));
            var spoiled = host.Add("JPK_V7", V7(4));
            var elsewhere = host.Add("JPK_V7", V7(5));
            // unknown and elsewhere are sent normally. spoiled goes through a remote that alters
            // the signed XML.
            DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(unknown), R(elsewhere) }, Certificate("Jan Kowalski"), null);
            DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(spoiled) }, Certificate("Jan Kowalski"), new Remote { Spoil = true });
            // A reference number the gateway never issued. Confirmation turns the report back to
            // unsent, clears the number and sets the IsUnsend state.
            R(unknown).ReferenceNumber = "0000";

            Assert.False(DocumentActionsDefinition.ConfirmJpkReports(new IJpkReport[] { R(unknown), R(spoiled) }, new Remote()).Error);
            Assert.False(R(unknown).IsSent);
            Assert.True(R(unknown).IsUnsend);
            Assert.Equal("", R(unknown).ReferenceNumber);
            Assert.Equal(Hierarchy.Dictionaries.Statuses.Elements.IsUnsend.Guid, R(unknown).InternalStateId.GuidId);
            // The spoiled report ends as rejected with code 415. It has a confirmation date and
            // exactly one history entry for the confirmation attempt.
            Assert.True(R(spoiled).IsRejected);
            Assert.Equal(415, R(spoiled).ErrorCode);
            Assert.NotNull(R(spoiled).ConfirmationDate);
            Assert.Single(R(spoiled).History, h => h.OperationTypeId == Hierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id);

            // A report sent to another gate than the current one, and one not sent, stop the confirmation.
            Session.SetSetting("JpkGateType", "Production");
            Assert.Contains("inną bramkę", DocumentActionsDefinition.ConfirmJpkReports(new IJpkReport[] { R(elsewhere) }, null).ToString());
            Assert.Contains("nie został wysłany", DocumentActionsDefinition.ConfirmJpkReports(new IJpkReport[] { R(unknown) }, null).ToString());
            Assert.False(R(elsewhere).IsConfirmed);
        }
    }

    [Fact]
    public void PrintUpoMergesTheConfirmedReportsIntoOnePage()
    {
        using (var host = Jpk())
        {
            // Printing goes to a fresh folder, so the single file in it is the printed one.
            var folder = Path.Combine(Path.GetTempPath(), "jpk-print-" + Guid.NewGuid().ToString("N"));
            Session.SetSetting("PrintFolder", folder);
            var a = host.Add("JPK_V7", V7(3));
            var b = host.Add("JPK_V7", V7(4));
            var unconfirmed = host.Add("JPK_V7", V7(5));
            DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(a), R(b), R(unconfirmed) }, Certificate("Jan Kowalski"), null);
            host.Do("POTWIERDZ", a, b);

            Assert.False(host.Do("DRUKUJ_UPO", a, b).Error);
            var printed = File.ReadAllText(Directory.GetFiles(folder).Single());
            Assert.Contains(R(a).ReferenceNumber, printed);
            Assert.Contains(R(b).ReferenceNumber, printed);

            // The unconfirmed report is left out. a and b are merged into one body with the footer
            // repeated for each, and the next-page marker lies between their reference numbers.
            Assert.False(DocumentActionsDefinition.PrintJpkReportsUPO(new IJpkReport[] { R(unconfirmed), R(a), R(b) }, "Stopka firmy", out string html).Error);
            Assert.Single(Regex.Matches(html, "<body>"));
            Assert.Single(Regex.Matches(html, "class=\"head_table_next\""));
            Assert.Equal(2, Regex.Matches(html, "Stopka firmy").Count);
            Assert.InRange(html.IndexOf("head_table_next\""), html.IndexOf(R(a).ReferenceNumber), html.IndexOf(R(b).ReferenceNumber));
            Assert.EndsWith("</body></html>", html);

            // With no confirmed report, the HTML is empty and no error is returned.
            Assert.False(DocumentActionsDefinition.PrintJpkReportsUPO(new IJpkReport[] { R(unconfirmed) }, "", out html).Error);
            Assert.Equal("", html);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void CloudSendAndStatusesAreBehindTheLicenceAndRecordTheCloudsAnswer()
    {
        using (var host = Jpk())
        {
            var a = host.Add("JPK", Kr());
            var b = host.Add("JPK", Kr("JPK_FA"));
            // Removing the form code element gives a report without a form code.
            var broken = host.Add("JPK", Kr().Replace("<KodFormularza>JPK_KR</KodFormularza>", ""));
            // Through the host both cloud actions return an error, while the methods called
            // directly below do run.
            Assert.True(host.Do("EDEK_WYSLIJ", a).Error);
            Assert.True(host.Do("EDEK_STATUSY", a).Error);

            var ids = new IIdentifier[] { a.Id, b.Id, broken.Id };
            // The two valid reports are confirmed and get a cloud GUID. The report without a form
            // code is rejected.
            Assert.False(DocumentActionsDefinition.EDeclarationsSendJPKForJpkReports(ids, null).Error);
            Assert.True(R(a).IsConfirmed && R(b).IsConfirmed);
            Assert.NotNull(R(a).EDeclarationGuid);
            Assert.True(R(broken).IsRejected);

            // Sent reports are not sent again; statuses of all cloud reports are asked for at most every five minutes.
            host.Output();
            DocumentActionsDefinition.EDeclarationsSendJPKForJpkReports(ids, null);
            Assert.Contains("Brak raportów do wysłania", host.Output());
            // IsConfirmed is reset by hand to see whether a status request sets it again. The
            // first call does, while a second call right after finds nothing to ask for. Asking
            // for a's id alone changes nothing either.
            R(a).IsConfirmed = false;
            Assert.False(DocumentActionsDefinition.EDeclarationsGetStatusesForJpkReports().Error);
            Assert.True(R(a).IsConfirmed);
            Assert.Contains("Rozpoczęto pobieranie statusów dla 1 raportu JPK", host.Output());
            R(a).IsConfirmed = false;
            DocumentActionsDefinition.EDeclarationsGetStatusesForJpkReports();
            Assert.False(R(a).IsConfirmed);
            Assert.Contains("Brak raportów do pobrania statusów", host.Output());
            DocumentActionsDefinition.EDeclarationsGetStatusesForJpkReports(new[] { a.Id });
            Assert.False(R(a).IsConfirmed);
        }
    }

    [Fact]
    public void ShowOpensTheReportFile()
    {
        using (var host = Jpk())
        {
            var kr = host.Add("JPK", Kr());
            Assert.False(host.Do("POKAZ", kr).Error);
            // FileTools.Started records the files opened, so its last entry is the opened report
            // file.
            Assert.Equal(R(kr).HyperLink, FileTools.Started.Last());
        }
    }

    [Fact]
    public void ShowAndQuickPreviewChooseWhatToOpen()
    {
        using (var host = Jpk())
        {
            var pd = host.Add("JPK", Kr("JPK_KR_PD"));
            var v7 = host.Add("JPK_V7", V7(3));
            host.Do("POKAZ", pd);
            // The PD report's file is not found until an .xlsx beside it exists, and that file is
            // then opened instead.
            Assert.Contains("nie został odnaleziony", host.Output());
            File.WriteAllText(Path.ChangeExtension(R(pd).HyperLink, ".xlsx"), "");
            host.Do("POKAZ", pd);
            Assert.Equal(Path.ChangeExtension(R(pd).HyperLink, ".xlsx"), FileTools.Started.Last());

            // Quick preview: the shipped stylesheet (xslt/ beside the program), with the UPO reference number.
            Session.SetSetting("XsltFolder", "xslt");
            DocumentActionsDefinition.SendJpkReports(new IJpkReport[] { R(v7) }, Certificate("Jan Kowalski"), null);
            host.Do("POTWIERDZ", v7);
            Assert.False(host.Do("PODGLAD", v7).Error);
            var html = File.ReadAllText(FileTools.Started.Last());
            // The preview lists detail fields as name and value cells, leaves out the control
            // counts, shows the UPO reference number and carries print styles.
            Assert.Contains("<td>P_51</td><td>100</td>", html);
            Assert.DoesNotContain("LiczbaWierszySprzedazy", html);
            Assert.Contains("Numer referencyjny:</td><td class=\"wartosc\">" + R(v7).ReferenceNumber, html);
            Assert.Contains("@media print {body", html);
            Assert.DoesNotContain("class=\"lamstrone\"", html);

            // A missing stylesheet folder is an error, and the PD report has no quick preview at
            // all.
            Session.SetSetting("XsltFolder", "brak");
            Assert.True(host.Do("PODGLAD", v7).Error);
            Assert.Contains("Brak szybkiego podglądu", host.Do("PODGLAD", pd).ToString());
        }
    }

    [Fact]
    public void DeleteRemovesTheReportsWithTheJpkDeleteRight()
    {
        using (var host = Jpk())
        {
            var a = host.Add("JPK", Kr());
            var b = host.Add("JPK", Kr("JPK_FA"));
            // With all rights, one confirmation deletes both reports.
            host.Answer("t");
            Assert.False(host.Do("USUN", a, b).Error);
            Assert.Null(Repository.Find(a.Id));
            Assert.Null(Repository.Find(b.Id));
        }
        // Access and send rights without the delete right make deletion fail, and the report
        // stays.
        using (var host = new Host(rights: "RDF_Permission_JpkAccess,RDF_Permission_JpkSend"))
        {
            var a = host.Add("JPK", Kr());
            Assert.True(host.Do("USUN", a).Error);
            Assert.NotNull(Repository.Find(a.Id));
        }
    }

    [Fact]
    public void MigrationMenuMakesJpkReportsOfTheOldFiles()
    {
        using (var host = Jpk())
        {
            var folder = Path.Combine(Path.GetTempPath(), "jpk-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two old files, one generic report and one V7, go into a fresh folder.
            File.WriteAllText(Path.Combine(folder, "kr.xml"), Kr());
            File.WriteAllText(Path.Combine(folder, "v7.xml"), V7(3));
            var menu = host.Manager.MenuItems().Single(m => m.Text == "Migracja raportów JPK");
            Assert.True(menu.Enabled);
            // One folder reply is given per click. After both clicks over the same folder there
            // are exactly two reports, one per form code.
            host.Answer(folder, folder);
            menu.Click();
            menu.Click();
            var reports = Repository.Documents.Values.OfType<JpkReport>().ToList();
            Assert.Equal(new[] { "JPK_KR", "JPK_VAT" }, reports.Select(r => r.FormCode).OrderBy(c => c));
            Assert.Contains("Zmigrowano dokumentów: 2.", host.Output());
            Directory.Delete(folder, true);
        }
    }
}
