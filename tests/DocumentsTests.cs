/*
 * Exercises the document actions through a test host. Each test builds a host with a rights string
 * and the company settings, adds documents of one kind from inline XML, and preloads the replies
 * to the prompts an action raises. It then runs the action by name on the selected documents and
 * checks the result flag, the message text, and the document flags, dimensions and history.
 * Helpers build invoice XML, temporary files and certificates. Settings and parameters changed
 * inside a test go through the shared Session and ParametersService, so each test sets what it
 * relies on.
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
using PrilaDex.Forte.DocumentsSystem.Plugin;
using Xunit;
using Dimensions = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using Statuses = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;

public class DocumentsTests
{
    /// <summary>
    /// NewHost stores Company as the session's company number. Partner is the counterparty. Tests
    /// pass Company as the buyer of purchase invoices and as the seller of sale invoices.
    /// </summary>
    const string Company = "5250000000", Partner = "1112223344";

    /// <summary>
    /// Rights default to "*". The refusal tests pass a single permission instead. The two settings
    /// are written after the host is created, so every test starts with the same company number and
    /// current person.
    /// </summary>
    static Host NewHost(string rights = "*")
    {
        var host = new Host(rights);
        Session.SetSetting("Company.NIP", Company);
        Session.SetSetting("CurrentPerson", "Jan Kowalski");
        return host;
    }

    /// <summary>
    /// The dimensions text becomes the first child of the root, which is how tests put extra tags
    /// such as a foreign number or a NIP into the invoice. The amount is always the same.
    /// </summary>
    static string Invoice(string seller, string buyer, string dimensions = "") =>
        $"<Faktura>{dimensions}<Sprzedawca><NIP>{seller}</NIP></Sprzedawca><Nabywca><NIP>{buyer}</NIP></Nabywca><Kwota>100.00</Kwota></Faktura>";

    static string TempFile(string content)
    {
        // A fresh GUID in "N" format gives every call its own file name. The file is not deleted
        // here.
        var path = Path.Combine(Path.GetTempPath(), "docs-tests-" + Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>
    /// Runs an action on a type found by name rather than through a document. Tests use this for
    /// type-level actions such as import and for the generic DOKUMENTY type. Only the documents'
    /// Ids are passed on.
    /// </summary>
    static IResult DoOnType(Host host, string type, string action, params RepositoryDocument[] docs) =>
        host.Manager.PerformAction(host.Manager.FindType(type), action, docs.Select(d => d.Id).ToList());

    /// <summary>
    /// Certificates are read from the data folder beside the test binaries with a fixed password.
    /// Exportable keeps the private key available for signing.
    /// </summary>
    static X509Certificate2 Pfx(string name) =>
        new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), "test", X509KeyStorageFlags.Exportable);

    static string Signer(RepositoryDocument doc)
    {
        // Single throws unless exactly one attachment ends in .signed.xml. A failed verification
        // fails the test with the verifier's reason. Otherwise the signer's subject is returned
        // for the callers' Contains checks.
        var signed = doc.Attachments.Single(a => a.Name.EndsWith(".signed.xml"));
        Assert.True(DocumentSigning.VerifyXml(signed.Content, out var signer, out var reason), reason);
        return signer.Subject;
    }

    /// <summary>
    /// Matches a substring of any history description, so a short fragment of the entry is enough.
    /// </summary>
    static bool Has(RepositoryDocument doc, string history) => doc.History.Any(h => h.Description.Contains(history));

    [Fact]
    public void ImportAsksThePathAndMakesTheDocument()
    {
        using (var host = NewHost())
        {
            var file = TempFile(Invoice(Partner, Company, "<NUMER_OBCY>FZ/1</NUMER_OBCY>"));
            // The temporary file path is the reply to the import's prompt for a path.
            host.Answer(file);
            Assert.False(DoOnType(host, "ZAKUP", "IMPORTUJ").Error);
            // Single also proves that the import created exactly one document in the repository.
            var first = (PurchaseDocument)Repository.Documents.Values.Single();
            Assert.Equal("FZ/1", first.Number);
            Assert.False(first.IsAccepted);
            Assert.True(first.Get<bool>(Dimensions.IsFromOutside.Guid));
        }
    }

    [Fact]
    public void AcceptAndRejectAreEnabledWhileASelectedDocumentIsOpen()
    {
        using (var host = NewHost())
        {
            var a = (PurchaseDocument)host.Add("ZAKUP", "<F/>");
            var b = (PurchaseDocument)host.Add("ZAKUP", "<F/>");
            host.Answer("t");
            // Accepting two open documents succeeds. Rejecting the same two afterwards fails as a
            // whole, because accepted documents are no longer eligible for it.
            Assert.False(host.Do("AKCEPTUJ", a, b).Error);
            Assert.True(a.IsAccepted && b.IsAccepted);

            var refused = host.Do("ODRZUC", a, b);
            Assert.True(refused.Error);
            Assert.Contains("niedostępna dla wskazanych dokumentów", refused.ToString());

            var c = (PurchaseDocument)host.Add("ZAKUP", "<F/>");
            // The first reply confirms and the second becomes the reject reason stored in
            // RejectReason. In the mixed selection only c changes, while a stays accepted and not
            // rejected.
            host.Answer("t", "błędna kwota");
            Assert.False(host.Do("ODRZUC", a, c).Error);
            Assert.True(c.IsRejected);
            Assert.Equal("błędna kwota", c.Get<string>(Dimensions.RejectReason.Guid));
            Assert.True(a.IsAccepted && !a.IsRejected);
        }
    }

    [Fact]
    public void ForeignOrdersAreAcceptedAndRejected()
    {
        using (var host = NewHost())
        {
            var a = (ForeignOrder)host.Add("ZAM_OBCE", "<Z/>");
            var b = (ForeignOrder)host.Add("ZAM_OBCE", "<Z/>");
            host.Answer("t");
            Assert.False(host.Do("AKCEPTUJ", a).Error);
            // Foreign orders take the same actions, and an empty reason is accepted for them.
            // Rejecting a selection that holds an already accepted order rejects only the other
            // one.
            host.Answer("t", "");
            Assert.False(host.Do("ODRZUC", a, b).Error);
            Assert.True(a.IsAccepted && !a.IsRejected);
            Assert.True(b.IsRejected && !b.IsAccepted);
        }
    }

    [Fact]
    public void UndoActsOnTheFirstDocumentOnly()
    {
        using (var host = NewHost())
        {
            // The status flags are set directly through XML tags, so no accept or reject action is
            // needed to prepare these states.
            var accepted = (PurchaseDocument)host.Add("ZAKUP", "<F><ZAAKCEPTOWANY>true</ZAAKCEPTOWANY></F>");
            var rejected = (PurchaseDocument)host.Add("ZAKUP", "<F><ODRZUCONY>true</ODRZUCONY><PRZYCZYNA_ODRZUCENIA>x</PRZYCZYNA_ODRZUCENIA></F>");
            var open = (PurchaseDocument)host.Add("ZAKUP", "<F/>");

            host.Answer("t");
            // Given two documents, ZMIEN_STATUS undoes only the first. The accepted one loses its
            // flag while the rejected one keeps its flag.
            Assert.False(host.Do("ZMIEN_STATUS", accepted, rejected).Error);
            Assert.False(accepted.IsAccepted);
            Assert.True(rejected.IsRejected);

            host.Answer("t");
            Assert.False(host.Do("ZMIEN_STATUS", rejected).Error);
            Assert.False(rejected.IsRejected);
            // Undoing a rejection also clears the stored reason, so the dimension reads null.
            Assert.Null(rejected.Get<string>(Dimensions.RejectReason.Guid));

            // A purchase document with neither status is an error, unlike the foreign order below.
            var neither = host.Do("ZMIEN_STATUS", open);
            Assert.True(neither.Error);
            Assert.Contains("Nie można anulować akceptacji/odrzucenia", neither.ToString());

            // A foreign order that is neither accepted nor rejected is left alone, with no error.
            var order = (ForeignOrder)host.Add("ZAM_OBCE", "<Z/>");
            // The history count taken beforehand lets an unchanged count prove that nothing was
            // logged.
            var history = order.History.Count;
            Assert.False(host.Do("ZMIEN_STATUS", order).Error);
            Assert.Equal(history, order.History.Count);
        }
    }

    [Fact]
    public void VerifyChecksTheSignatureAndMarksTheDocument()
    {
        using (var host = NewHost())
        {
            // The invoice is signed with the stamp certificate before it is added, so the
            // document's content is already signed XML.
            var signed = DocumentSigning.SignXml(Encoding.UTF8.GetBytes(Invoice(Partner, Company)), Pfx("stamp.pfx"));
            var good = (PurchaseDocument)host.Add("ZAKUP", Encoding.UTF8.GetString(signed));
            Assert.False(host.Do("WERYFIKUJ", good).Error);
            Assert.True(good.IsVerified);
            // Verification sets the external state to Verified but leaves the internal state at
            // Registered. The last history entry names the stamp's signer.
            Assert.Equal(Statuses.Verified.Guid, good.Get<Guid>(Dimensions.ExternalState.Guid));
            Assert.Contains("Firma Testowa pieczec", good.History.Last().Description);
            Assert.Equal(Statuses.Registered.Guid, good.InternalStateId.GuidId);
        }
    }

    [Fact]
    public void VerifyIsDisabledForHmDocumentsWithoutTheRightOrTheEInvoices()
    {
        using (var host = NewHost())
        {
            // HM is set as the internal state through the XML tag.
            var hm = host.Add("ZAKUP", "<F><STAN_WEWNETRZNY>HM</STAN_WEWNETRZNY></F>");
            var other = host.Add("ZAKUP", "<F/>");
            // On its own, the HM document makes verification fail. Together with another document
            // the same call returns no error.
            Assert.True(host.Do("WERYFIKUJ", hm).Error);
            Assert.False(host.Do("WERYFIKUJ", hm, other).Error);

            // Turning electronic invoices off makes verification fail even for the plain document.
            Session.SetSetting("ElectronicInvoices", "false");
            Assert.True(host.Do("WERYFIKUJ", other).Error);
        }
        // A host holding only the acceptation right gets an error from verification.
        using (var host = NewHost(PermissionData.RDF_Permission_DocumentAcceptation))
            Assert.True(host.Do("WERYFIKUJ", host.Add("ZAKUP", "<F/>")).Error);
    }

    [Fact]
    public void SignSignsWithThePersonOrTheCompanyStamp()
    {
        // Certificates are installed before the thumbprint settings below refer to them.
        Host.InstallCertificates();
        using (var host = NewHost())
        {
            // The person certificate is chosen by thumbprint. With default parameters both
            // documents are signed with it, and the signer's subject carries the person's name.
            Session.SetSetting("PersonCertificate", Pfx("person.pfx").Thumbprint);
            var a = (SaleDocument)host.Add("SPRZEDAZ", Invoice(Company, Partner));
            var b = (SaleDocument)host.Add("SPRZEDAZ", Invoice(Company, Partner));
            Assert.False(host.Do("PODPISZ", a, b).Error);
            Assert.True(a.IsSigned && b.IsSigned);
            Assert.Contains("CN=Jan Kowalski", Signer(a));

            // Enabling stamps for signing and clearing the current person switches the signature
            // to the company stamp certificate. Document a is signed again and now carries the
            // stamp's subject.
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, true);
            Session.SetSetting("CompanyStampCertificate", Pfx("stamp.pfx").Thumbprint);
            Session.SetSetting("CurrentPerson", "");
            Assert.False(host.Do("PODPISZ", a).Error);
            Assert.Contains("Firma Testowa pieczec", Signer(a));
        }
    }

    [Fact]
    public void SignRefusesPaperAndSentDocumentsWithoutTheEditRight()
    {
        Host.InstallCertificates();
        // The host holds only the signing right and none of the other rights.
        using (var host = NewHost(PermissionData.EDF_Permission_ElectronicInvoiceSign))
        {
            Session.SetSetting("PersonCertificate", Pfx("person.pfx").Thumbprint);
            var paper = (SaleDocument)host.Add("SPRZEDAZ", "<F><NUMER_WLASNY>FS/P</NUMER_WLASNY><ELEKTRONICZNY>false</ELEKTRONICZNY></F>");
            var sent = (SaleDocument)host.Add("SPRZEDAZ", "<F><NUMER_WLASNY>FS/S</NUMER_WLASNY><WYSLANY>true</WYSLANY></F>");
            // Reading Output once drains earlier text, so the next read holds only this action's
            // messages.
            host.Output();
            // Refused documents do not make the call fail. They are listed by number under their
            // reason, with sent ones and paper ones grouped separately.
            Assert.False(host.Do("PODPISZ", paper, sent).Error);
            var text = host.Output();
            Assert.Contains("Dokumenty nie mogą zostać podpisane", text);
            Assert.Contains("- z powodu wcześniejszego wysłania:\r\n  FS/S", text);
            Assert.Contains("- ponieważ są dokumentami papierowymi:\r\n  FS/P", text);

            var open = (SaleDocument)host.Add("SPRZEDAZ", Invoice(Company, Partner));
            // With an open document in the selection the user is asked to go on. "n" signs
            // nothing. "t" signs only the open document, while the paper and sent ones stay
            // unsigned.
            host.Answer("n");
            Assert.False(host.Do("PODPISZ", paper, open).Error);
            Assert.False(open.IsSigned);
            host.Answer("t");
            Assert.False(host.Do("PODPISZ", paper, sent, open).Error);
            Assert.True(open.IsSigned);
            Assert.False(paper.IsSigned || sent.IsSigned);
        }
    }

    [Fact]
    public void SignSortsSentDocumentsByTheirExchangeState()
    {
        Host.InstallCertificates();
        using (var host = NewHost())
        {
            Session.SetSetting("PersonCertificate", Pfx("person.pfx").Thumbprint);
            // This parameter lets unsigned sale documents be sent, which the setup below needs.
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned, true);
            var waiting = (SaleDocument)host.Add("SPRZEDAZ", "<F><NIP>" + Partner + "</NIP></F>");
            var received = (SaleDocument)host.Add("SPRZEDAZ", "<F><NIP>" + Partner + "</NIP></F>");
            // noInfo is marked as sent only through XML, so the exchange service holds no sending
            // for it.
            var noInfo = (SaleDocument)host.Add("SPRZEDAZ", "<F><WYSLANY>true</WYSLANY></F>");
            Assert.False(host.Do("WYSLIJ", waiting, received).Error);
            // Only one recipient receives. After the refresh, received counts as received while
            // waiting is still not received.
            Assert.False(FortePoohService.RecipientReceives(received.Id.GuidId).Error);
            Assert.False(host.Do("ODSWIEZ_STATUS", received).Error);

            // No to the cancelling question: nothing is cancelled and nothing signed.
            host.Answer("t", "n");
            Assert.False(host.Do("PODPISZ", waiting, received, noInfo).Error);
            Assert.True(waiting.IsSent);
            Assert.False(waiting.IsSigned || received.IsSigned || noInfo.IsSigned);

            // Yes to cancelling, then No to a later warning: the sending stays and nothing is signed.
            host.Answer("t", "t", "n");
            Assert.False(host.Do("PODPISZ", waiting, received, noInfo).Error);
            Assert.True(waiting.IsSent);
            Assert.False(waiting.IsSigned);

            // With "t" to all three questions every document is signed. Only the not yet received
            // sending is cancelled, while the received one stays sent.
            host.Output();
            host.Answer("t", "t", "t");
            Assert.False(host.Do("PODPISZ", waiting, received, noInfo).Error);
            var text = host.Output();
            Assert.Contains("nie zostanie anulowana, ponieważ dokumenty zostały już odebrane", text);
            Assert.Contains("zostanie anulowana ponieważ dokumenty nie zostały jeszcze odebrane", text);
            Assert.Contains("Dokument został już wysłany", text);
            Assert.True(waiting.IsSigned && received.IsSigned && noInfo.IsSigned);
            Assert.False(waiting.IsSent);
            // The cancelled sending stays in the service's list with the Cancelled state instead
            // of being removed.
            Assert.Equal(PoohSendingState.Cancelled, PoohDocumentsService.AllSendings(waiting.Id.GuidId).Single().State);
            Assert.True(received.IsSent);

            // Without a connection a not received sending cannot be cancelled; it is signed after consent.
            Assert.False(host.Do("WYSLIJ", waiting).Error);
            Session.SetSetting("B2BConnection", "false");
            host.Answer("t");
            Assert.False(host.Do("PODPISZ", waiting).Error);
            Assert.Contains("z powodu braku połączenia z Między firmami", host.Output());
            Assert.True(waiting.IsSent);
        }
    }

    [Fact]
    public void RefreshPoolStatusTakesTheExchangeEventsIntoTheHistory()
    {
        using (var host = NewHost())
        {
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned, true);
            var a = (SaleDocument)host.Add("SPRZEDAZ", "<F><NIP>" + Partner + "</NIP></F>");
            var b = (SaleDocument)host.Add("SPRZEDAZ", "<F><NIP>" + Partner + "</NIP></F>");
            Assert.False(host.Do("WYSLIJ", a, b).Error);
            // One recipient receives and the other rejects with a reason. The documents do not
            // change until the refresh.
            FortePoohService.RecipientReceives(a.Id.GuidId);
            FortePoohService.RecipientRejects(b.Id.GuidId, "zła kwota");

            Assert.False(host.Do("ODSWIEZ_STATUS", a, b).Error);
            // Only reception sets IsDelivered. A rejection shows up only as a history entry that
            // carries the reason.
            Assert.True(a.IsDelivered);
            Assert.True(Has(a, "Odbiorca odebrał dokument"));
            Assert.False(b.IsDelivered);
            Assert.True(Has(b, "Odbiorca odrzucił dokument: zła kwota"));
        }
    }

    [Fact]
    public void SendGoesThroughTheExchangeAndSendToContractorByMail()
    {
        using (var host = NewHost())
        {
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned, true);
            var sent = host.Add("ZAKUP", "<F/>");
            // The reply is the recipient's number for the exchange sending, and the sending is
            // recorded with it.
            host.Answer(Partner);
            Assert.False(host.Do("WYSLIJ", sent).Error);
            Assert.Equal(Partner, PoohDocumentsService.AllSendings(sent.Id.GuidId).Single().Recipient);
            Assert.True(sent.Get<bool>(Dimensions.IsSent.Guid));

            var doc = host.Add("SPRZEDAZ", "<F/>");
            var other = host.Add("SPRZEDAZ", "<F/>");
            // One reply is given per document. The first reply is an address that is stored and
            // logged. The second is not an address, so that document is not marked as sent.
            host.Answer("biuro@kontrahent.pl", "bez-adresu");
            Assert.False(host.Do("WYSLIJ_DO_KONTRAHENTA", doc, other).Error);
            Assert.Equal("biuro@kontrahent.pl", doc.Get<string>(Dimensions.RecipientEmail.Guid));
            Assert.True(Has(doc, "biuro@kontrahent.pl"));
            Assert.False(other.Get<bool>(Dimensions.IsSent.Guid));
        }
    }

    [Fact]
    public void DeleteRemovesTheDocumentsAfterConfirmation()
    {
        using (var host = NewHost())
        {
            var a = host.Add("ZAKUP", "<F/>");
            var b = host.Add("ZAKUP", "<F/>");
            // Answering "n" to the delete confirmation keeps the document and still returns no
            // error.
            host.Answer("n");
            Assert.False(host.Do("USUN", a).Error);
            Assert.NotNull(Repository.Find(a.Id));
            host.Answer("t");
            Assert.False(host.Do("USUN", a, b).Error);
            Assert.Null(Repository.Find(a.Id));
            Assert.Null(Repository.Find(b.Id));
            var kept = host.Add("ZAKUP", "<F/>");
            // Called directly with an id that is not in the repository, with null as the second
            // argument. It returns an error and leaves the other documents in place.
            var result = DocumentActionsDefinition.DeleteDocuments(new List<IIdentifier> { new CIdentifier(Guid.NewGuid()) }, null);
            Assert.True(result.Error);
            Assert.Contains("Dokument został usunięty", result.ToString());
            Assert.NotNull(Repository.Find(kept.Id));
        }
    }

    [Fact]
    public void ShowPrintsTheDataOfOneDocument()
    {
        using (var host = NewHost())
        {
            var a = host.Add("ZAKUP", "<A/>");
            // Earlier output is drained so the check sees only this action's text.
            host.Output();
            Assert.False(host.Do("POKAZ", a).Error);
            Assert.Contains("<A/>", host.Output());
            var b = host.Add("SPRZEDAZ", "<B/>");
            // The generic DOKUMENTY type also shows a sale document. Selecting two documents is
            // refused.
            Assert.False(DoOnType(host, "DOKUMENTY", "POKAZ", b).Error);
            Assert.Contains("<B/>", host.Output());
            var two = DoOnType(host, "DOKUMENTY", "POKAZ", a, b);
            Assert.True(two.Error);
            Assert.Contains("wyłącznie na pojedynczym dokumencie", two.ToString());
        }
    }

    [Fact]
    public void CreateFromUnknownMakesTheRecognisedKind()
    {
        using (var host = NewHost())
        {
            var invoice = host.Add("NIEZNANE", Invoice(Partner, Company, "<NUMER_OBCY>FZ/7</NUMER_OBCY>"));
            var strange = host.Add("NIEZNANE", "<Pismo/>");
            // UTWORZ turns the recognisable invoice into a new purchase document with the same
            // attachment and removes the unknown one. The unknown document that is not an invoice
            // stays where it is.
            Assert.False(host.Do("UTWORZ", invoice, strange).Error);

            Assert.Null(Repository.Find(invoice.Id));
            var made = Repository.Documents.Values.OfType<PurchaseDocument>().Single();
            Assert.Equal("FZ/7", made.Number);
            Assert.Equal(invoice.Attachments.Single().Content, made.Attachments.Single().Content);
            Assert.True(Has(made, "Utworzono dokument z dokumentu nieznanego"));
            Assert.NotNull(Repository.Find(strange.Id));
        }
    }

    [Fact]
    public void RejectUnknownAnswersTheSenderAndIsOnlyForExchangeDocuments()
    {
        using (var host = NewHost())
        {
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned, true);
            // A sale document sent to the company's own NIP arrives in its own inbox as an unknown document.
            var sale = (SaleDocument)host.Add("SPRZEDAZ", Invoice(Company, Company, "<NIP>" + Company + "</NIP>"));
            Assert.False(host.Do("WYSLIJ", sale).Error);
            var arrived = Repository.Documents.Values.OfType<UnknownDocument>().Single();
            // The arrived document carries the exchange document's UUID. The local unknown
            // document, which has none, is refused by ODRZUC.
            Assert.NotNull(arrived.PoohDocumentUUID);

            var local = host.Add("NIEZNANE", "<Pismo/>");
            Assert.True(host.Do("ODRZUC", local).Error);

            // The replies are the confirmation and the reason. The unknown document is removed,
            // and after a refresh the sender sees the reason in the sale document's history.
            host.Answer("t", "nie zamawialiśmy");
            Assert.False(host.Do("ODRZUC", arrived).Error);
            Assert.Null(Repository.Find(arrived.Id));
            Assert.False(host.Do("ODSWIEZ_STATUS", sale).Error);
            Assert.True(Has(sale, "Odbiorca odrzucił dokument: nie zamawialiśmy"));
        }
    }

    [Fact]
    public void AnonymizedDocumentsAreLeftAlone()
    {
        using (var host = NewHost())
        {
            var a = (PurchaseDocument)host.Add("ZAKUP", "<F/>");
            var b = (PurchaseDocument)host.Add("ZAKUP", "<F/>");
            // Logging the MadeAnonymous operation is enough for the document to count as
            // anonymized.
            Repository.Log(a.Id, "anonimizacja", PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes.MadeAnonymous.Id);
            host.Output();
            host.Answer("t");
            // One anonymized document blocks acceptance of the whole selection. Neither document
            // is accepted, and no error is returned.
            Assert.False(host.Do("AKCEPTUJ", a, b).Error);
            Assert.Contains("Dokumenty zostały zanonimizowane", host.Output());
            Assert.False(a.IsAccepted || b.IsAccepted);

            // Showing the anonymized document prints a notice instead of the stored XML.
            Assert.False(DoOnType(host, "DOKUMENTY", "POKAZ", a).Error);
            var text = host.Output();
            Assert.Contains("Dokument został zanonimizowany", text);
            Assert.DoesNotContain("<F/>", text);
        }
    }

    [Fact]
    public void ActionsWhoseRightTheUserLacksAreRefused()
    {
        // Only the acceptation right is granted. Import, delete, create and sign are refused with
        // the same message, while accept still works.
        using (var host = NewHost(PermissionData.RDF_Permission_DocumentAcceptation))
        {
            var purchase = host.Add("ZAKUP", "<F/>");
            var unknown = host.Add("NIEZNANE", "<F/>");
            var sale = host.Add("SPRZEDAZ", "<F/>");
            // Each action runs once when the array is built, before any assertion is made.
            foreach (var refused in new[] { DoOnType(host, "ZAKUP", "IMPORTUJ"), host.Do("USUN", purchase), host.Do("UTWORZ", unknown), host.Do("PODPISZ", sale) })
            {
                Assert.True(refused.Error);
                Assert.Contains("jest niedostępna", refused.ToString());
            }
            Assert.NotNull(Repository.Find(purchase.Id));
            Assert.NotNull(Repository.Find(unknown.Id));
            host.Answer("t");
            Assert.False(host.Do("AKCEPTUJ", purchase).Error);
        }
    }
}
