using System;
using System.Threading.Tasks;
using OrchardCore.Mvc.Utilities;
using Summary.ValtaTor.Workflows;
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
        public void GetInputOrDefaultReadsTheNamedInputElseTheTextItself()
        {
            var workflow = CrmFixture.Workflow(new { Name = "Sara", Count = 3 });

            Assert.Equal("Sara", workflow.GetInputOrDefault("Name"));
            Assert.Equal("3", workflow.GetInputOrDefault("Count"));
            Assert.Equal("Tehran", workflow.GetInputOrDefault("Tehran"));
            Assert.Null(workflow.GetInputOrDefault(null));
        }

        [Fact]
        public void ConvertToGivesNullForTextThatDoesNotConvert()
        {
            Assert.Equal(12L, "12".ConvertTo<long>());
            Assert.Equal(new DateTime(2026, 12, 14), "2026-12-14".ConvertTo<DateTime>());
            Assert.Null("twelve".ConvertTo<int>());
            Assert.Null(((string)null).ConvertTo<int>());
        }

        [Fact]
        public async Task BlankTaskCredentialsFallBackToTheSettingsAndGivenOnesAreUsed()
        {
            var unset = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address });
            var workflow = CrmFixture.Workflow(new { Title = "Fallback" });
            var exProperties = new { ticket_title = "Title" };

            Assert.Equal("Failed", await CrmFixture.RunAsync(unset, workflow, "CreateFormInValtaTorTask", new { ElementType = "Requests", Prefix = "A", ExProperties = exProperties }));
            Assert.Equal("Done", await CrmFixture.RunAsync(unset, workflow, "CreateFormInValtaTorTask", new { UserName = CrmFixture.UserName, UserKey = CrmFixture.UserKey, ElementType = "Requests", Prefix = "B", ExProperties = exProperties }));
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "CreateFormInValtaTorTask", new { UserKey = "wrong-key", ElementType = "Requests", Prefix = "C", ExProperties = exProperties }));
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateFormInValtaTorTask", new { ElementType = "Requests", Prefix = "D", ExProperties = exProperties }));
            Assert.Equal(2, _crm.Store.Find("Requests", "ticket_title", "Fallback").Count);
        }

        [Fact]
        public async Task ATaskWhoseCrmCallIsRefusedEndsInFailed()
        {
            var host = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address, CrmFixture.UserName, Password = "wrong", UserKey = "wrong" });
            var workflow = CrmFixture.Workflow(new { Company = "Refused Co" });

            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CheckOrganizationIsExistTask", new { Key = "accountname", Value = "Company" }));
            Assert.Equal("Failed", await CrmFixture.RunAsync(host, workflow, "CreateOrganizationTask", new { ResponseKey = "Org", AccountName = "Company" }));
            Assert.Empty(_crm.Store.Find("Accounts", "accountname", "Refused Co"));
        }

        [Fact]
        public async Task CreateInvoiceNeedsALineItemAndAKnownProductCode()
        {
            var fields = new { Subject = "Invoice X", InvoiceItemCount = "Count", InvoiceItemFormat = "Line{0}", ProductFewDetailsInfo = "Qty", ProductCodeDetailsInfo = "Code", ProductPriceDetailsInfo = "Price", Output = "Inv" };

            Assert.Equal("Failed", await _crm.RunAsync(CrmFixture.Workflow(new { Count = "none" }), "CreateInvoiceInValtaTorTask", fields));
            await Assert.ThrowsAsync<NotImplementedException>(() => _crm.RunAsync(CrmFixture.Workflow(new { Count = "1" }), "CreateInvoiceInValtaTorTask", fields));
            Assert.Empty(_crm.Store.Find("Invoice", "subject", "Invoice X"));
        }

        [Fact]
        public async Task CashflowWithAnUnreadablePaymentDateIsDatedToday()
        {
            var workflow = CrmFixture.Workflow();

            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateCashflowInValtaTorTask", new { Subject = "Undated", PaymentDate = "someday", Amount = "1", PayType = "Incoming", CashType = "Cash", AssignedUserId = "19x1", Output = "Cash" }));

            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), _crm.Field((string)workflow.Input["Cash.Id"], "paymentdate"));
        }
    }
}
