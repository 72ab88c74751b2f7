using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Host;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using Xunit;
using Hierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
using Ops = PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes;

public class AgreementTests
{
    /// <summary>
    /// Every action and every enabled-check looks up the agreements' document type by its symbol.
    /// </summary>
    static DocumentsType Type(Host host) => host.Manager.FindType(Hierarchy.Types.Others.SendingInvoicesAgreements.Symbol);

    static IResult Create(Host host, PerformActionArgs args, params string[] answers)
    {
        // The answers must be handed over before PerformAction, because the Create action asks its
        // questions while it runs. The identifier list is empty because Create makes a new
        // document instead of acting on a selection.
        host.Answer(answers);
        return host.Manager.PerformAction(Type(host), "UTWORZ", new List<IIdentifier>(), args);
    }

    /// <summary>New agreements made through the host's Create action, with every question answered by default.</summary>
    static SendingInvoicesAgreement[] Agreements(Host host, int count)
    {
        for (int i = 0; i < count; i++)
            Assert.False(Create(host, null, "umowa" + i + "@klient.pl", "", "", "1").Error);
        host.Output();
        return Repository.Documents.Values.OfType<SendingInvoicesAgreement>().OrderBy(a => a.Id.Id).ToArray();
    }

    static IResult Do(Host host, string action, IEnumerable<SendingInvoicesAgreement> agreements, params string[] answers)
    {
        host.Answer(answers);
        return host.Do(action, agreements.ToArray());
    }

    /// <summary>
    /// This is true if any history entry has the operation, whatever their number or order.
    /// </summary>
    static bool Logged(RepositoryDocument doc, Guid operation) => doc.History.Any(h => h.OperationTypeId == operation);

    [Fact]
    public void CreateInAContractorsScopeMakesItsAgreementFromTheAnswers()
    {
        using (var host = new Host())
        {
            var contractor = Guid.NewGuid();
            // Creating within a contractor's scope passes the contractor's identifier, which
            // becomes the agreement's ContractorId. The answers fill the e-mail and the dates
            // 2026-01-01 to 2026-12-31.
            var result = Create(host, new ParentScopeActionPerformActionArgs(new CIdentifier(contractor)), "biuro@klient.pl", "2026-01-01", "2026-12-31", "3");
            Assert.False(result.Error, result.ToString());
            var agreement = Repository.Documents.Values.OfType<SendingInvoicesAgreement>().Single();
            Assert.Equal(contractor, agreement.ContractorId);
            Assert.Equal("biuro@klient.pl", agreement.RecipientEmail);
            Assert.Equal(new DateTime(2026, 1, 1), agreement.ValidFromDate);
            Assert.Equal(new DateTime(2026, 12, 31), agreement.ValidToDate);
            Assert.Equal(Hierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid, agreement.Get<Guid>(Hierarchy.Dimensions.AgreementsDirection.Guid));
            Assert.Equal(Hierarchy.Dictionaries.AgreementSources.Elements.Created.Guid, agreement.Get<Guid>(Hierarchy.Dimensions.AgreementsSources.Guid));
            Assert.True(agreement.IsActive);
            Assert.True(Logged(agreement, Ops.AgreementAdded.Id));
        }
    }

    [Fact]
    public void CreateWithoutScopeHasNoContractor()
    {
        using (var host = new Host())
        {
            // Without a scope there is no contractor. The empty date answers leave the start at
            // today and the end at null.
            Assert.False(Create(host, new PerformActionArgs(), "a@klient.pl", "", "", "2").Error);
            var agreement = Repository.Documents.Values.OfType<SendingInvoicesAgreement>().Single();
            Assert.Null(agreement.ContractorId);
            Assert.Equal(DateTime.Today, agreement.ValidFromDate);
            Assert.Null(agreement.ValidToDate);
        }
    }

    [Fact]
    public void SignSignsEachAgreementsDataWithTheCompanyStamp()
    {
        // The certificates are installed before the Host is made. The stamp parameter and the
        // CompanyStampCertificate name are then set between creating the agreements and signing
        // them, so that PODPISZ signs with that stamp.
        Host.InstallCertificates();
        using (var host = new Host())
        {
            var agreements = Agreements(host, 2);
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, true);
            Session.SetSetting("CompanyStampCertificate", "Firma Testowa pieczec");
            var result = Do(host, "PODPISZ", agreements);
            Assert.False(result.Error, result.ToString());
            foreach (var a in agreements)
            {
                Assert.True(a.IsSigned);
                Assert.True(Logged(a, Ops.DocumentSigningSuccess.Id));
                // The last attachment is taken as the signed data. The signer's certificate must
                // name the stamp, and the verification's reason serves as the failure message.
                Assert.True(DocumentSigning.VerifyXml(a.Attachments.Last().Content, out var signer, out var reason), reason);
                Assert.Contains("Firma Testowa pieczec", signer.Subject);
            }
        }
    }

    [Fact]
    public void SendRecordsTheSendingOfEachAgreement()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 2);
            // The two answers serve the questions of the sending. The test checks only that each
            // agreement ends sent and has its sending logged.
            var result = Do(host, "WYSLIJ", agreements, "1111111111", "2222222222");
            Assert.False(result.Error, result.ToString());
            Assert.All(agreements, a => Assert.True(a.IsSent && Logged(a, Ops.DocumentSendingSuccess.Id)));
        }
    }

    [Fact]
    public void ConfirmConfirmsTheAgreements()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 2);
            Assert.False(Do(host, "POTWIERDZ", agreements, "t").Error);
            Assert.All(agreements, a => Assert.True(a.IsConfirmed && Logged(a, Ops.AgreementConfirmationSuccess.Id)));
        }
    }

    [Fact]
    public void ResignWithdrawsTheConfirmation()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 1);
            Assert.False(Do(host, "POTWIERDZ", agreements, "t").Error);
            // Resigning comes after a confirmation, so the test sees the flag go from set back to
            // cleared, with its own history entry.
            Assert.False(Do(host, "ZREZYGNUJ", agreements, "1").Error);
            Assert.False(agreements[0].IsConfirmed);
            Assert.True(Logged(agreements[0], Ops.AgreementUnconfirmationSuccess.Id));
        }
    }

    [Fact]
    public void InvertActivityTogglesExactlyOneAgreement()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 2);
            // Toggling is run twice on the first agreement only: the first run deactivates it and
            // the second activates it again, each logging its own operation.
            Assert.False(Do(host, "ZMIEN_AKTYWNOSC", agreements.Take(1), "t").Error);
            Assert.False(agreements[0].IsActive);
            Assert.True(Logged(agreements[0], Ops.AgreementDesactivationSucces.Id));
            Assert.False(Do(host, "ZMIEN_AKTYWNOSC", agreements.Take(1), "t").Error);
            Assert.True(agreements[0].IsActive);
            Assert.True(Logged(agreements[0], Ops.AgreementActivationSucces.Id));

            // With two agreements selected the action fails as a whole, and both agreements stay
            // active.
            var several = Do(host, "ZMIEN_AKTYWNOSC", agreements, "t", "t");
            Assert.True(several.Error);
            Assert.Contains("wyłącznie na pojedynczym dokumencie", several.ToString());
            Assert.True(agreements.All(a => a.IsActive));
        }
    }

    [Fact]
    public void DeleteRemovesTheAgreementsTheUserAgreesTo()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 3);
            // Answering "n" declines the deletion, so all three remain. Answering "t" removes the
            // first two and leaves only agreements[2].
            Assert.False(Do(host, "USUN", agreements.Take(2), "n").Error);
            Assert.Equal(3, Repository.Documents.Count);
            Assert.False(Do(host, "USUN", agreements.Take(2), "t").Error);
            Assert.Equal(new[] { agreements[2] }, Repository.Documents.Values.ToArray());
        }
    }

    [Fact]
    public void ShowPrintsTheDataOfOneAgreementOnly()
    {
        using (var host = new Host())
        {
            var agreements = Agreements(host, 2);
            // Show writes the agreement's data as XML to the host's output, where the recipient
            // e-mail is looked for.
            Assert.False(Do(host, "POKAZ", agreements.Take(1)).Error);
            Assert.Contains("<EmailOdbiorcy>umowa0@klient.pl</EmailOdbiorcy>", host.Output());
            var several = Do(host, "POKAZ", agreements);
            Assert.True(several.Error);
            Assert.Contains("wyłącznie na pojedynczym dokumencie", several.ToString());
        }
    }

    [Fact]
    public void EachActionNeedsItsRightAndTheElectronicInvoices()
    {
        // Each permission maps to the actions it alone enables. POKAZ needs none of them and is
        // expected in every case.
        var rights = new Dictionary<string, string[]>
        {
            { PermissionData.EDF_Permission_AgreementsManagement, new[] { "UTWORZ", "USUN" } },
            { PermissionData.EDF_Permission_AgreementsConfirmationAndDecline, new[] { "POTWIERDZ", "ZREZYGNUJ", "ZMIEN_AKTYWNOSC" } },
            { PermissionData.EDF_Permission_AgreementsSign, new[] { "PODPISZ" } },
            { PermissionData.EDF_Permission_AgreementsSend, new[] { "WYSLIJ" } },
        };
        var all = rights.Values.SelectMany(a => a).ToArray();
        foreach (var right in rights)
        {
            using (var host = new Host(rights: right.Key))
            {
                // A current person is set because PODPISZ stays disabled with neither stamps nor a
                // current person, as the last block shows.
                Session.SetSetting("CurrentPerson", "Jan Kowalski");
                var enabled = host.Manager.ActionsOf(Type(host)).Where(a => a.IsEnabled).Select(a => a.Symbol).ToArray();
                // The enabled symbols must be exactly the right's actions plus POKAZ; both sides
                // are sorted, so the order does not matter.
                Assert.Equal(right.Value.Concat(new[] { "POKAZ" }).OrderBy(s => s), enabled.OrderBy(s => s));

                // Turning the electronic invoices off disables every action but POKAZ, whatever
                // the right.
                Session.SetSetting("ElectronicInvoices", "false");
                Assert.Equal(new[] { "POKAZ" }, host.Manager.ActionsOf(Type(host)).Where(a => a.IsEnabled).Select(a => a.Symbol));
            }
        }
        using (var host = new Host())
        {
            Session.SetSetting("CurrentPerson", "");
            Assert.False(host.Manager.FindAction(Type(host), "PODPISZ").IsEnabled);   // neither stamps nor a current person
            ParametersService.SetParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, true);
            // Turning on the use of stamps is enough to enable signing even with no current
            // person.
            Assert.True(host.Manager.FindAction(Type(host), "PODPISZ").IsEnabled);
        }
    }
}
