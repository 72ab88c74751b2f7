/*
 * Drives tax and ZUS declarations through the host's console. Documents are added from XML text,
 * answers to prompts are queued with host.Answer before an action runs through host.Do, and
 * printed text is read back with host.Output. The statically imported Sign, Send, Confirm, Verify,
 * Print, Anonymize and EDeclarations calls are also called directly, to reach overloads and error
 * results. A declaration moves through verify, sign, send and confirm, and the helpers here build
 * those states from certificates with private keys in the current user's store. NewHost sets the
 * session gate to Test, the gate the console actions use, while direct calls name their own gate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.Forte.DocumentsSystem.Plugin;
using PrilaDex.Security.CertificateStores;
using PrilaDex.Security.Signatures;
using Xunit;
using static PrilaDex.Forte.DocumentsSystem.Plugin.DocumentActionsDefinition;
using Hierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

/// <summary>Tax declarations, ZUS declarations and the tax declarations migration menu.</summary>
public class TaxTests
{
    /// <summary>
    /// string.Format fills {0} with the month and {1} with the module name. The month is what tells
    /// declarations apart in prints and what the tampering test edits later.
    /// </summary>
    const string Vat = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Deklaracja xmlns=""http://crd.gov.pl/wzor/2020/05/08/9393/"">
  <Naglowek><KodFormularza>VAT-7</KodFormularza><WariantFormularza>21</WariantFormularza><CelZlozenia>1</CelZlozenia>
    <Rok>2026</Rok><Miesiac>{0}</Miesiac><KodUrzedu>1471</KodUrzedu></Naglowek>
  <Podmiot1><OsobaNiefizyczna><NIP>5250000000</NIP><PelnaNazwa>Firma Testowa sp. z o.o.</PelnaNazwa></OsobaNiefizyczna></Podmiot1>
  <NAZWA_DLA_MODULOW>VAT-7 {0}/2026 Firma Testowa sp. z o.o.</NAZWA_DLA_MODULOW><MODUL>{1}</MODUL>
</Deklaracja>";

    /// <summary>
    /// A natural-person declaration. It is the only kind the authorization-data signing accepts,
    /// and its module name is cut down to the form code by anonymization.
    /// </summary>
    const string Pit = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Deklaracja xmlns=""http://crd.gov.pl/wzor/2025/12/01/13000/"">
  <Naglowek><KodFormularza>PIT-37</KodFormularza><Rok>2025</Rok><KodUrzedu>1471</KodUrzedu></Naglowek>
  <Podmiot1><OsobaFizyczna><PESEL>80010112345</PESEL><ImiePierwsze>Anna</ImiePierwsze><Nazwisko>Nowak</Nazwisko>
    <DataUrodzenia>1980-01-01</DataUrodzenia></OsobaFizyczna></Podmiot1>
  <KwotaPrzychodu>52000.00</KwotaPrzychodu><NAZWA_DLA_MODULOW>PIT-37 Nowak Anna</NAZWA_DLA_MODULOW>
</Deklaracja>";

    /// <summary>
    /// Has a header with only a year and no form code, so verification fails with error code 2 and
    /// names KodFormularza.
    /// </summary>
    const string Broken = @"<Deklaracja xmlns=""http://crd.gov.pl/wzor/2020/05/08/9393/""><Naglowek><Rok>2026</Rok></Naglowek></Deklaracja>";

    /// <summary>
    /// The cast assumes the host returns a TaxDeclaration for the DEK_POD type; the module defaults
    /// to Handel.
    /// </summary>
    static TaxDeclaration AddVat(Host host, int month, string module = "Handel") =>
        (TaxDeclaration)host.Add("DEK_POD", string.Format(Vat, month, module));

    static Host NewHost()
    {
        // Certificates are installed before the host is built, so the signing tests find them in
        // the store. Printed files go to a folder under the temp path.
        Host.InstallCertificates();
        var host = new Host();
        Session.SetSetting("TaxGateType", "Test");
        Session.SetSetting("PrintFolder", Path.Combine(Path.GetTempPath(), "tax-tests-print"));
        return host;
    }

    /// <summary>The console answer that picks the certificate with this common name in the signing question.</summary>
    static string CertificateAnswer(string commonName) => (Certificates().FindIndex(c => c.GetNameInfo(X509NameType.SimpleName, false) == commonName) + 1).ToString();

    static List<X509Certificate2> Certificates()
    {
        // Only certificates with a private key are kept, in store order. CertificateAnswer counts
        // positions in this list: it gives 1 for the first entry and 0 when no entry has the name.
        // The store is closed even if enumeration throws.
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadOnly);
        try { return store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey).ToList(); }
        finally { store.Close(); }
    }

    /// <summary>
    /// First throws when no certificate carries the common name.
    /// </summary>
    static ITaxDeclarationDataForSigning Certificate(string commonName) =>
        new TaxDeclarationDataForSigning(Certificates().First(c => c.GetNameInfo(X509NameType.SimpleName, false) == commonName));

    static void Sign(params TaxDeclaration[] docs) => Assert.False(SignTaxDeclarations(docs, Certificate("Jan Kowalski")).Error);

    static void SignAndSend(GateType gate, params TaxDeclaration[] docs)
    {
        Sign(docs);
        Assert.False(SendTaxDeclarations(docs, gate).Error);
    }

    /// <summary>
    /// Collects the result's exceptions and, recursively, those of every non-null subresult, so a
    /// refusal recorded deep in a batch result still appears. Tests apply Single to it to prove
    /// exactly one exception was raised.
    /// </summary>
    static IEnumerable<Exception> Exceptions(IResult r) => r.Exceptions.Concat(r.Subresults.Where(s => s != null).SelectMany(Exceptions));

    static string Text(PrilaDex.Documents.Attachment a) => new StreamReader(a.Content).ReadToEnd();

    [Fact]
    public void VerifyMarksValidAndBrokenAndAsksWhetherToGoOn()
    {
        using (var host = NewHost())
        {
            // The broken declaration sits between two valid ones. Answering t to the continue
            // question lets verification pass it and reach the third.
            var a = AddVat(host, 10);
            var broken = (TaxDeclaration)host.Add("DEK_POD", Broken);
            var b = AddVat(host, 11);
            host.Answer("t");
            Assert.False(host.Do("WERYFIKUJ", a, broken, b).Error);
            Assert.Contains("Czy chcesz kontynuować weryfikację", host.Output());
            Assert.True(a.IsValid && b.IsValid);
            Assert.Equal(Hierarchy.Dictionaries.Statuses.Elements.Valid.Guid, a.InternalStateId.GuidId);
            Assert.False(broken.IsValid);
            // The broken one gets error code 2 and a description naming the missing form code
            // element.
            Assert.Equal(2, broken.ErrorCode);
            Assert.Contains("KodFormularza", broken.ErrorDescription);

            // Many schema errors are saved as a shortened list, even when the cut row holds a brace.
            var schemas = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tax-tests-xsd")).FullName;
            // The schema allows only decimals in Kwota. Each of the 20 rows, braces around 300
            // ones, is then a separate schema error: enough for the saved description to be cut
            // and to end with a count of further errors.
            File.WriteAllText(Path.Combine(schemas, "t.xsd"), @"<xs:schema xmlns:xs=""http://www.w3.org/2001/XMLSchema"" targetNamespace=""urn:t"" elementFormDefault=""qualified"">
  <xs:element name=""Deklaracja""><xs:complexType><xs:sequence><xs:element name=""KodFormularza"" type=""xs:string""/>
    <xs:element name=""Kwota"" type=""xs:decimal"" maxOccurs=""unbounded""/></xs:sequence></xs:complexType></xs:element></xs:schema>");
            Session.SetSetting("TaxSchemaFolder", schemas);
            var many = (TaxDeclaration)host.Add("DEK_POD", "<Deklaracja xmlns=\"urn:t\"><KodFormularza>VAT-7</KodFormularza>" +
                string.Concat(Enumerable.Repeat("<Kwota>{" + new string('1', 300) + "}</Kwota>\n", 20)) + "</Deklaracja>");
            Assert.False(host.Do("WERYFIKUJ", many).Error);
            Assert.False(many.IsValid);
            Assert.Contains("innych błędów", many.ErrorDescription);
        }
    }

    [Fact]
    public void VerifyStopsOnNoOrOnASingleErrorAndIsSilentWithoutShowError()
    {
        using (var host = NewHost())
        {
            var broken = (TaxDeclaration)host.Add("DEK_POD", Broken);
            var b = AddVat(host, 11);
            // Answering n at the broken first declaration stops the run. The second is never
            // verified and keeps error code 0.
            host.Answer("n");
            Assert.False(host.Do("WERYFIKUJ", broken, b).Error);
            Assert.False(b.IsValid);
            Assert.Equal(0, b.ErrorCode);

            // A single declaration shows its error without a question.
            host.Output();
            Assert.False(host.Do("WERYFIKUJ", broken).Error);
            Assert.DoesNotContain("kontynuować", host.Output());

            // The overload without showing errors returns the error and stops at it.
            var res = VerifyTaxDeclarations(new ITaxDeclaration[] { broken, b }, false, true);
            Assert.True(res.Error);
            Assert.Contains("zawiera błędy", res.ToString());
            Assert.False(b.IsValid);
            Assert.False(VerifyTaxDeclarations(new ITaxDeclaration[] { b }, false, true).Error);
            Assert.True(b.IsValid);
        }
    }

    [Fact]
    public void SignWithACertificateAttachesTheSignedContent()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            // The answer is the certificate's 1-based position in the Certificates list.
            host.Answer(CertificateAnswer("Jan Kowalski"));
            Assert.False(host.Do("PODPISZ", a, b).Error);
            foreach (var d in new[] { a, b })
            {
                Assert.True(d.IsSigned && d.IsValid);
                Assert.Equal(CommonDataService.CurrentUser.Id, d.SignedById);
                Assert.Equal("Jan Kowalski", d.Certificate.GetNameInfo(X509NameType.SimpleName, false));
                // Skipping the first history entry, the rest must be exactly the signing attempt
                // followed by the signing success.
                Assert.Equal(new[] { Hierarchy.OperationTypes.EffortToSignDocument.Id, Hierarchy.OperationTypes.DocumentSigningSuccess.Id },
                    d.History.Skip(1).Select(h => h.OperationTypeId));
            }
        }
    }

    [Fact]
    public void SignRefusesRepeatedExpiredBrokenAndUnfitAuthorizationData()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var pit = (TaxDeclaration)host.Add("DEK_POD", Pit);
            var broken = (TaxDeclaration)host.Add("DEK_POD", Broken);

            // An expired certificate. The result mentions invalidity and the document stays
            // unsigned, yet the attempt is still recorded as the last history entry.
            var expired = SignTaxDeclarations(new[] { a }, Certificate("Jan Kowalski wygasly"));
            Assert.Contains("nieważny", expired.ToString());
            Assert.False(a.IsSigned);
            Assert.Equal(Hierarchy.OperationTypes.EffortToSignDocument.Id, a.History.Last().OperationTypeId);

            // An unverified declaration is verified first; a broken one is not signed.
            Assert.True(SignTaxDeclarations(new[] { broken }, Certificate("Jan Kowalski")).Error);
            Assert.False(broken.IsSigned);
            Assert.Equal(2, broken.ErrorCode);

            // Authorization data sign only a natural person's declaration, with the data it carries.
            var fromDeclaration = new TaxDeclarationDataForSigning(new AuthorizationData { DataFromDeclaration = true });
            Assert.Contains("danymi autoryzacyjnymi", SignTaxDeclarations(new[] { a }, fromDeclaration).ToString());
            Assert.False(SignTaxDeclarations(new[] { pit }, fromDeclaration).Error);
            Assert.True(pit.IsSigned);
            Assert.Null(pit.Certificate);
            Assert.Equal("Nowak", fromDeclaration.AuthorizationData.LastName);

            // Signing an already signed declaration yields exactly one RepeatedOperationException
            // somewhere in the result tree.
            var again = SignTaxDeclarations(new[] { pit }, Certificate("Jan Kowalski"));
            Assert.IsType<RepeatedOperationException>(Exceptions(again).Single());
        }
    }

    [Fact]
    public void SendToTheTestGateAsksFirstAndStoresTheReferenceNumber()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            Sign(a, b);
            // Answering n declines the send question. Nothing is sent, and the result is still not
            // an error.
            host.Answer("n");
            Assert.False(host.Do("WYSLIJ", a, b).Error);
            Assert.False(a.IsSent);

            host.Answer("t");
            Assert.False(host.Do("WYSLIJ", a, b).Error);
            Assert.Contains("bramkę testową", host.Output());
            foreach (var d in new[] { a, b })
            {
                // The signed content is copied out as bytes because the expected reference number
                // is derived from them by TaxGateway.
                var signed = new MemoryStream();
                d.SignedContent.Content.CopyTo(signed);
                Assert.True(d.IsSent);
                Assert.Equal(TaxGateway.ReferenceNumberOf(signed.ToArray()), d.ReferenceNumber);
                Assert.Equal(GateType.Test, d.GateType);
                Assert.NotNull(d.SentDate);
                Assert.Equal(Hierarchy.OperationTypes.DocumentSendingSuccess.Id, d.History.Last().OperationTypeId);
            }
        }
    }

    [Fact]
    public void SendRefusesUnsignedAndSentAndTheGatewayRejectsABrokenSignature()
    {
        using (var host = NewHost())
        {
            // unsigned is listed before a, so the batch's refusal comes before the signed one
            // could be sent.
            var unsigned = AddVat(host, 9);
            var a = AddVat(host, 10);
            var tampered = AddVat(host, 11);
            Sign(a, tampered);

            // The unsigned one stops the batch before the signed one.
            Assert.Contains("nie została podpisana", SendTaxDeclarations(new[] { unsigned, a }, GateType.Production).ToString());
            Assert.False(a.IsSent);

            Assert.False(SendTaxDeclarations(new[] { a }, GateType.Production).Error);
            Assert.Equal(GateType.Production, a.GateType);
            Assert.IsType<RepeatedOperationException>(Exceptions(SendTaxDeclarations(new[] { a }, GateType.Production)).Single());

            // The last attachment is edited after signing, changing month 11 to 12, so the
            // signature no longer matches. The production gate answers 403 with a reject reason
            // about the signature, and a sending-fail history entry is added.
            var content = tampered.Attachments.Last();
            content.Content = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(content.Content).Replace("<Miesiac>11", "<Miesiac>12"));
            Assert.True(SendTaxDeclarations(new[] { tampered }, GateType.Production).Error);
            Assert.False(tampered.IsSent);
            Assert.True(tampered.IsRejected);
            Assert.Equal(403, tampered.ErrorCode);
            Assert.Contains("podpisu", tampered.RejectReason);
            Assert.Equal(Hierarchy.OperationTypes.DocumentSendingFail.Id, tampered.History.Last().OperationTypeId);
        }
    }

    [Fact]
    public void ConfirmAttachesTheUpoNamingTheReferenceNumber()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            SignAndSend(GateType.Test, a, b);
            Assert.False(host.Do("POTWIERDZ", a, b).Error);
            foreach (var d in new[] { a, b })
            {
                Assert.True(d.IsConfirmed);
                Assert.NotNull(d.ConfirmationDate);
                // The UPO's text must hold the declaration's own reference number inside its
                // element.
                Assert.Contains("<NumerReferencyjny>" + d.ReferenceNumber + "</NumerReferencyjny>", Text(d.Upo));
            }
        }
    }

    [Fact]
    public void ConfirmRefusesUnsentConfirmedAndOtherGateAndMarksA4xxAnswerRejected()
    {
        using (var host = NewHost())
        {
            var unsent = AddVat(host, 9);
            var a = AddVat(host, 10);
            var lost = AddVat(host, 11);
            var production = AddVat(host, 12);
            // a and lost go to the test gate and production to the production gate. With the
            // session gate set to Test, confirming production is refused as sent to another gate.
            SignAndSend(GateType.Test, a, lost);
            SignAndSend(GateType.Production, production);

            Assert.Contains("nie został wysłany", ConfirmTaxDeclarations(new[] { unsent }).ToString());
            Assert.Contains("inną bramkę", ConfirmTaxDeclarations(new[] { production }).ToString());
            Assert.False(ConfirmTaxDeclarations(new[] { a }).Error);
            Assert.IsType<RepeatedOperationException>(Exceptions(ConfirmTaxDeclarations(new[] { a })).Single());

            // A gateway that knows nothing of the reference number answers 404.
            lost.ReferenceNumber = new string('0', 32);
            // A reference of 32 zeros is unknown to the gateway. The declaration is marked
            // rejected with code 404 and a reason quoting the reference, and a confirmation-fail
            // history entry is added.
            Assert.True(ConfirmTaxDeclarations(new[] { lost }).Error);
            Assert.True(lost.IsRejected);
            Assert.False(lost.IsConfirmed);
            Assert.Equal(404, lost.ErrorCode);
            Assert.Contains(lost.ReferenceNumber, lost.RejectReason);
            Assert.Equal(Hierarchy.OperationTypes.GetConfirmationFail.Id, lost.History.Last().OperationTypeId);
        }
    }

    [Fact]
    public void ConfirmAllTakesTheSentAndUnconfirmedOfTheCurrentGate()
    {
        using (var host = NewHost())
        {
            // Of the five declarations, only a and b are both sent to the current gate and
            // unconfirmed. The UPO text saved for confirmed must stay unchanged; production must
            // show no confirmation attempt in its history; the never-sent PIT stays neither
            // confirmed nor rejected.
            var a = AddVat(host, 9);
            var b = AddVat(host, 10);
            var confirmed = AddVat(host, 11);
            var production = AddVat(host, 12);
            var unsent = (TaxDeclaration)host.Add("DEK_POD", Pit);
            SignAndSend(GateType.Test, a, b, confirmed);
            Assert.False(ConfirmTaxDeclarations(new[] { confirmed }).Error);
            var upo = Text(confirmed.Upo);
            SignAndSend(GateType.Production, production);

            Assert.False(host.Manager.PerformAction(host.Manager.FindType("DEK_POD"), "POTWIERDZ_WSZYSTKIE", new List<IIdentifier>()).Error);
            Assert.True(a.IsConfirmed && b.IsConfirmed);
            Assert.Contains(b.ReferenceNumber, Text(b.Upo));
            Assert.Equal(upo, Text(confirmed.Upo));
            Assert.False(production.IsConfirmed);
            Assert.False(unsent.IsConfirmed || unsent.IsRejected);
            Assert.DoesNotContain(production.History, h => h.OperationTypeId == Hierarchy.OperationTypes.EffortToGetConfirmationOfDeliveringDeclaration.Id);
        }
    }

    [Fact]
    public void PrintAsksWhatToPrintWhenThereIsAUpo()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            SignAndSend(GateType.Test, a);
            Assert.False(ConfirmTaxDeclarations(new[] { a }).Error);
            // Two answers are queued for the print questions. With n then t, the saved HTML holds
            // a's reference number but not the taxpayer identifier from the declaration body.
            host.Answer("n", "t");
            Assert.False(host.Do("DRUKUJ_UPO", a, b).Error);
            var output = host.Output();
            Assert.Contains("Drukować UPO?", output);
            // The saved file's path follows the 24-character prefix on its output line. Trim
            // removes any trailing carriage return before the file is read.
            var html = File.ReadAllText(output.Split('\n').First(l => l.StartsWith("Wydruk zapisano w pliku ")).Substring(24).Trim());
            Assert.Contains(a.ReferenceNumber, html);
            Assert.DoesNotContain("5250000000", html);
        }
    }

    [Fact]
    public void PrintOverloadMakesTheChosenPartsAndWithoutUpoNothingIsAsked()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            SignAndSend(GateType.Test, a);
            Assert.False(ConfirmTaxDeclarations(new[] { a }).Error);

            // With both flags set, the HTML has the reference number, the declaration's identifier
            // and the footer; clearing the second flag drops the reference number.
            Assert.False(Print(new[] { a, b }, true, true, "stopka wydruku", out var html).Error);
            Assert.Contains(a.ReferenceNumber, html);
            Assert.Contains("5250000000", html);
            Assert.Contains("stopka wydruku", html);
            Assert.False(Print(new[] { a }, true, false, "", out html).Error);
            Assert.DoesNotContain(a.ReferenceNumber, html);

            // b has no UPO, so printing asks nothing and goes straight to saving the file.
            Assert.False(host.Do("DRUKUJ_UPO", b).Error);
            var output = host.Output();
            Assert.DoesNotContain("Drukować", output);
            Assert.Contains("Wydruk zapisano", output);
        }
    }

    [Fact]
    public void AnonymizeMasksTheTaxpayersNameInTheDocumentName()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var pit = (TaxDeclaration)host.Add("DEK_POD", Pit);
            // After consent, each name keeps its leading part and ends in "...": the VAT keeps its
            // form code and period, the PIT only its form code. A second attempt on an anonymized
            // declaration returns an error.
            host.Answer("t");
            Assert.False(host.Do("ANONIMIZUJ", a, pit).Error);
            Assert.Equal("VAT-7 10/2026 ...", a.DocumentNameToModulesRecognition);
            Assert.Equal("PIT-37 ...", pit.DocumentNameToModulesRecognition);
            Assert.True(a.IsAnonymized() && pit.IsAnonymized());
            Assert.Contains("Dokumenty zostały zanonimizowane", host.Output());
            Assert.True(host.Do("ANONIMIZUJ", a).Error);
        }
    }

    [Fact]
    public void AnonymizeRefusesFkDeclarationsAndChangesNothingWithoutConsent()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            // The second declaration's module is the FK value. The console action on the pair then
            // returns an error.
            var fk = AddVat(host, 11, "Fk-Księgi");
            Assert.True(host.Do("ANONIMIZUJ", a, fk).Error);

            // Behind the enable check the FK declaration's refusal stops the whole selection.
            host.Answer("t");
            var res = AnonymizeTaxDeclarations(new[] { a.Id, fk.Id }, null);
            Assert.Contains("Fk-Księgi", res.ToString());
            Assert.False(a.IsAnonymized());
            Assert.Contains("Firma Testowa", a.DocumentNameToModulesRecognition);

            // Answering n withholds consent. The call is not an error, and the declaration is not
            // anonymized.
            host.Answer("n");
            Assert.False(host.Do("ANONIMIZUJ", a).Error);
            Assert.False(a.IsAnonymized());

            host.Output();
            // An empty selection is not an error; the call only prints that nothing was chosen.
            Assert.False(AnonymizeTaxDeclarations(new IIdentifier[0], null).Error);
            Assert.Contains("Nie wybrano żadnego dokumentu", host.Output());
        }
    }

    [Fact]
    public void EDeclarationsCloudIsBehindTheLicenceAndSendsAndTakesStatusesBack()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var broken = (TaxDeclaration)host.Add("DEK_POD", Broken);
            var signed = AddVat(host, 11);
            Sign(signed);
            // Through the console both cloud actions report themselves unavailable, while the
            // direct calls below go through.
            Assert.Contains("niedostępna", host.Do("EDEK_WYSLIJ", a).ToString());
            Assert.Contains("niedostępna", host.Do("EDEK_STATUSY", a).ToString());

            // Of the three sent, the signed one is skipped with a message and gets no cloud GUID.
            // The valid one takes the cloud gate and is confirmed with a UPO naming its reference.
            // The broken one is rejected with a reason naming the missing element.
            Assert.False(EDeclarationsSend(new[] { a.Id, broken.Id, signed.Id }, null).Error);
            Assert.Contains("zostaną pominięte", host.Output());
            Assert.Null(signed.EDeclarationGuid);
            Assert.Equal(GateType.EDeclarations, a.GateType);
            Assert.True(a.IsConfirmed);
            Assert.Contains(a.ReferenceNumber, Text(a.Upo));
            Assert.True(broken.IsRejected);
            Assert.Contains("KodFormularza", broken.RejectReason);

            // No selection: every declaration sent to the cloud; none again within five minutes.
            a.EDeclarationState = null;
            Assert.False(EDeclarationsGetStatuses(null, null).Error);
            Assert.Contains("Rozpoczęto pobieranie statusów dla 2 deklaracji", host.Output());
            Assert.Equal("Potwierdzona", a.EDeclarationState);
            Assert.True(a.EDeclarationModified);
            Assert.False(EDeclarationsGetStatuses(null, null).Error);
            Assert.Contains("Brak raportów do pobrania statusów", host.Output());

            // Declarations in the cloud are left out of the gateway's actions.
            Assert.False(VerifyTaxDeclarations(new[] { a.Id }, null).Error);
            Assert.Contains("zostały wysłane do 'eDeklaracje w Chmurze'", host.Output());
        }
    }

    [Fact]
    public void DeleteAndShowTaxDeclarations()
    {
        using (var host = NewHost())
        {
            var a = AddVat(host, 10);
            var b = AddVat(host, 11);
            Assert.False(host.Do("POKAZ", a).Error);
            Assert.Contains("<Miesiac>10</Miesiac>", host.Output());
            // Answering n refuses deletion, so both stay; answering t removes both, leaving no
            // documents.
            host.Answer("n");
            Assert.False(host.Do("USUN", a, b).Error);
            Assert.Equal(2, Repository.Documents.Count);
            host.Answer("t");
            Assert.False(host.Do("USUN", a, b).Error);
            Assert.Empty(Repository.Documents);
        }
    }

    [Fact]
    public void ZusDeclarationsChangeStatusAnonymizeShowAndDelete()
    {
        using (var host = NewHost())
        {
            // Two ZUS declarations with different root elements. ZMIEN_STATUS toggles each between
            // New and Sent: a becomes Sent; then the pair flips to New and Sent; after an n answer
            // nothing changes.
            var a = (ZusDeclaration)host.Add("DEK_ZUS", "<KEDU><ZUSDRA><NIP>5250000000</NIP></ZUSDRA></KEDU>");
            var b = (ZusDeclaration)host.Add("DEK_ZUS", "<KEDU><ZUSRCA><NIP>5250000000</NIP></ZUSRCA></KEDU>");
            var sent = Hierarchy.Dictionaries.Statuses.Elements.Sent.Guid;
            var created = Hierarchy.Dictionaries.Statuses.Elements.New.Guid;
            host.Answer("t");
            Assert.False(host.Do("ZMIEN_STATUS", a).Error);
            Assert.Equal(sent, a.InternalStateId.GuidId);
            host.Answer("t");
            Assert.False(host.Do("ZMIEN_STATUS", a, b).Error);
            Assert.Equal(created, a.InternalStateId.GuidId);
            Assert.Equal(sent, b.InternalStateId.GuidId);
            host.Answer("n");
            Assert.False(host.Do("ZMIEN_STATUS", a, b).Error);
            Assert.Equal(created, a.InternalStateId.GuidId);

            host.Output();
            Assert.False(host.Do("POKAZ", b).Error);
            Assert.Contains("<ZUSRCA>", host.Output());

            host.Answer("t");
            Assert.False(host.Do("ANONIMIZUJ", a, b).Error);
            // Anonymizing adds a MadeAnonymous history entry, and a second attempt on a returns an
            // error. Showing an anonymized declaration prints a notice about it.
            Assert.Equal(Hierarchy.OperationTypes.MadeAnonymous.Id, b.History.Last().OperationTypeId);
            Assert.True(host.Do("ANONIMIZUJ", a).Error);

            host.Output();
            Assert.False(host.Do("POKAZ", b).Error);
            Assert.Contains("zanonimizowany", host.Output());
            host.Answer("t");
            Assert.False(host.Do("USUN", a, b).Error);
            Assert.Empty(Repository.Documents);
        }
    }

    [Fact]
    public void MigrationMenuMakesDeclarationsOfTheOldFiles()
    {
        using (var host = NewHost())
        {
            // A unique folder name keeps runs apart; the folder is deleted at the end.
            var folder = Path.Combine(Path.GetTempPath(), "tax-migration-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The VAT file gets an empty module name.
            File.WriteAllText(Path.Combine(folder, "vat-10.xml"), string.Format(Vat, 10, ""));
            File.WriteAllText(Path.Combine(folder, "pit.xml"), Pit);
            var menu = host.Manager.MenuItems().Single(m => m.Text == "Migracja e-deklaracji podatkowych");
            Assert.True(menu.Enabled);

            // One answer per click: the folder twice, then a path that does not exist. The first
            // click migrates both files, the second reports 0 documents from the same folder, and
            // the third reports the missing folder.
            host.Answer(folder, folder, Path.Combine(folder, "brak"));
            menu.Click();
            Assert.Contains("Zmigrowano dokumentów: 2.", host.Output());
            var docs = Repository.Documents.Values.OfType<TaxDeclaration>().OrderBy(d => d.FormCode).ToList();
            Assert.Equal(new[] { "PIT-37", "VAT-7" }, docs.Select(d => d.FormCode));
            // The month from the VAT file is stored in the Month dimension as a short, and the
            // ordering by form code puts the VAT second.
            Assert.Equal((short)10, docs[1].Get<short>(Hierarchy.Dimensions.Month.Guid));

            menu.Click();
            Assert.Contains("Zmigrowano dokumentów: 0.", host.Output());
            menu.Click();
            Assert.Contains("Nie znaleziono folderu", host.Output());
            Directory.Delete(folder, true);
        }
    }
}
