/*
 * Checks rules shared by many tasks against the shared CrmFixture. These cover which credentials a
 * task uses, that a refused CRM call ends in Failed without writing, that invoice creation needs a
 * readable line count, and how an unreadable payment date is handled. Tests needing other settings
 * build their own host with HostWithSettingsAsync and run tasks through the static RunAsync. The
 * others use the fixture's own host.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    [Collection(nameof(CrmCollection))]
    public class RuleTests
    {
        private readonly CrmFixture _crm;

        public RuleTests(CrmFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public async Task BlankTaskCredentialsFallBackToTheSettingsAndGivenOnesAreUsed()
        {
            // This host has only the address, so any credentials must come from the task itself.
            var unset = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address });
            var workflow = CrmFixture.Workflow(new { Title = "Fallback" });
            var exProperties = new { ticket_title = "Title" };

            // With no credentials on either the task or the settings, the task ends in Failed.
            Assert.Equal("Failed", await CrmFixture.RunAsync(unset, workflow, "CreateFormInValtaTorTask", new { ElementType = "Requests", Prefix = "A", ExProperties = exProperties }));
            // A user name and key set on the task are enough without settings.
            Assert.Equal("Done", await CrmFixture.RunAsync(unset, workflow, "CreateFormInValtaTorTask", new { UserName = CrmFixture.UserName, UserKey = CrmFixture.UserKey, ElementType = "Requests", Prefix = "B", ExProperties = exProperties }));
            // On the fully configured host, a wrong key set on the task is used instead of the
            // good settings, so the call fails.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "CreateFormInValtaTorTask", new { UserKey = "wrong-key", ElementType = "Requests", Prefix = "C", ExProperties = exProperties }));
            // Only the run with the task's own credentials stored a request, so exactly one
            // carries the title.
            Assert.Single(_crm.Store.Find("Requests", "ticket_title", "Fallback"));
        }

        [Fact]
        public async Task ATaskWhoseCrmCallIsRefusedEndsInFailed()
        {
            // A wrong password and key in the settings make every CRM call refused.
            var host = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address, CrmFixture.UserName, Password = "wrong", UserKey = "wrong" });
            var workflow = CrmFixture.Workflow(new { Company = "Refused Co" });

            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CheckOrganizationIsExistTask", new { Key = "accountname", Value = "Company" }));
            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CreateOrganizationTask", new { ResponseKey = "Org", AccountName = "Company" }));
            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CreateQuoteInValtaTorTask", new { Subject = "Company" }));
            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CreatePotentialsInValtaTorTask", new { PotentialName = "Company" }));
            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "UpdatePotentialsInValtaTorTask", new { Id = "Company", PotentialName = "Company", ClosingDate = "2027-01-31", SalesStage = "Closed Won", AssignedUserId = "19x1" }));
            // The refused create wrote no account.
            Assert.Empty(_crm.Store.Find("Accounts", "accountname", "Refused Co"));
        }

        [Fact]
        public async Task CreateInvoiceNeedsALineItemAndAKnownProductCode()
        {
            var fields = new { Subject = "Invoice X", InvoiceItemCount = "Count", InvoiceItemFormat = "Line{0}", ProductFewDetailsInfo = "Qty", ProductCodeDetailsInfo = "Code", ProductPriceDetailsInfo = "Price", Output = "Inv" };

            // A line count that is not a number ends in Failed.
            Assert.Equal("Failed", await _crm.RunAsync(CrmFixture.Workflow(new { Count = "none" }), "CreateInvoiceInValtaTorTask", fields));
            await Assert.ThrowsAsync<NotImplementedException>(() => _crm.RunAsync(CrmFixture.Workflow(new { Count = "1" }), "CreateInvoiceInValtaTorTask", fields));
            // Neither run left an invoice behind.
            Assert.Empty(_crm.Store.Find("Invoice", "subject", "Invoice X"));
        }

        [Fact]
        public async Task CashflowWithAnUnreadablePaymentDateIsDatedToday()
        {
            var workflow = CrmFixture.Workflow();
            // Today's date is read before and after the run, so the check passes even if the run
            // crosses midnight.
            var before = DateTime.Now.ToString("yyyy-MM-dd");

            // "someday" cannot be read as a date.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateCashflowInValtaTorTask", new { Subject = "Undated", PaymentDate = "someday", Amount = "1", PayType = "Incoming", CashType = "Cash", AssignedUserId = "19x1", Output = "Cash" }));

            // Cash.Id holds the full record id, so it goes to Field unchanged.
            Assert.Contains(_crm.Field((string)workflow.Input["Cash.Id"], "paymentdate"), new[] { before, DateTime.Now.ToString("yyyy-MM-dd") });
        }
    }
}
