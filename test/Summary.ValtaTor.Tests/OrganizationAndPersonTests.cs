/*
 * Runs the organization and person workflow tasks against the fake CRM held by the shared
 * CrmFixture. Each test checks both the outcome a task reports and what lands in the store. It
 * seeds or reads records through _crm.Store and builds a workflow whose input maps names to
 * values. It then runs one task by name, with its settings given as an anonymous object, and reads
 * stored fields back by full record id. Tasks write ids into workflow input without the
 * three-character prefix the store's ids carry. So assertions add "11x" or "12x" back, and ids fed
 * to tasks have three characters stripped.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using Summary.ValtaTor.Models.Workflows.Organization.Update;
using Summary.ValtaTor.Services;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    /// <summary>
    /// xUnit gives every class in this collection one shared CrmFixture and runs them one at a
    /// time, so records created here stay visible to later tests; each test uses its own names to
    /// avoid matching them.
    /// </summary>
    [Collection(nameof(CrmCollection))]
    public class OrganizationAndPersonTests
    {
        private readonly CrmFixture _crm;

        public OrganizationAndPersonTests(CrmFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public async Task CheckOrganizationIsExistAnswersNoThenYes()
        {
            // The company name holds a quote and a backslash, and the lookup must keep both intact
            // to match the record seeded below.
            var workflow = CrmFixture.Workflow(new { Company = "O'Brien \\ Sons" });
            // Key is the CRM field searched; Value names the workflow input whose value is
            // searched for.
            var fields = new { Key = "accountname", Value = "Company" };

            // The same workflow is run before and after the account is seeded, so only the seeding
            // changes the answer.
            Assert.Equal("No", await _crm.RunAsync(workflow, "CheckOrganizationIsExistTask", fields));
            _crm.Store.Create("Accounts", new JsonObject { ["accountname"] = "O'Brien \\ Sons" });
            Assert.Equal("Yes", await _crm.RunAsync(workflow, "CheckOrganizationIsExistTask", fields));
        }

        [Fact]
        public async Task CreateOrganizationStoresTheCompanyAndItsKey()
        {
            var workflow = CrmFixture.Workflow(new { Company = "Created Co", Phone = "021-1" });

            // ResponseKey names the input entry that receives the new key; AccountName and Phone
            // name inputs, while BillCity is stored as given.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateOrganizationTask", new { ResponseKey = "Org", AccountName = "Company", Phone = "Phone", BillCity = "Tehran" }));

            // The key written under Org lacks the store's prefix, so it is added back to read the
            // record.
            var id = "11x" + workflow.Input["Org"];
            Assert.Equal("Created Co", _crm.Field(id, "accountname"));
            Assert.Equal("021-1", _crm.Field(id, "phone"));
            Assert.Equal("Tehran", _crm.Field(id, "billcity"));

            // The admin enables the feature by this id; the task is registered only under it.
            Assert.Equal("Summary.ValtaTor.CreateOrganizationTask", typeof(Workflows.Organization.Create.Startup).GetCustomAttribute<FeatureAttribute>().Id);
        }

        [Fact]
        public async Task ExtractOrganizationCrmIdNeedsExactlyOneMatch()
        {
            // Both accounts share siccode "77", so a search on that field has two matches, while
            // the name search has one.
            var id = _crm.Store.Create("Accounts", new JsonObject { ["accountname"] = "Unique Co", ["siccode"] = "77" })["id"].ToString();
            _crm.Store.Create("Accounts", new JsonObject { ["accountname"] = "Twin Co", ["siccode"] = "77" });
            var workflow = CrmFixture.Workflow();

            Assert.Equal("Done", await _crm.RunAsync(workflow, "ExtractOrganizationCrmIdTask", new { Field = "accountname", Value = "Unique Co", Key = "OrgId" }));
            Assert.Equal(id, "11x" + workflow.Input["OrgId"]);
            // Two matches end in Failed, and the next line shows nothing was written under the
            // task's Key.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "ExtractOrganizationCrmIdTask", new { Field = "siccode", Value = "77", Key = "Twin" }));
            Assert.False(workflow.Input.ContainsKey("Twin"));
        }

        [Fact]
        public async Task OrganizationServiceUpdateWritesTheGivenFieldsAndKeepsTheOthers()
        {
            // website is seeded but left out of the request, to show that omitted fields keep
            // their values.
            var id = _crm.Store.Create("Accounts", new JsonObject { ["accountname"] = "Old Co", ["phone"] = "111", ["website"] = "old.example" })["id"].ToString();
            using var scope = _crm.Host.Services.CreateScope();

            // The service is called directly, with no workflow; Key is the record id with its
            // three-character prefix removed.
            await scope.ServiceProvider.GetRequiredService<IOrganizationService>().UpdateAsync(new UpdateOrganizationRequestDto
            {
                Key = id.Substring(3),
                AccountName = "New Co",
                BillCity = "Shiraz",
                Phone = "222"
            });

            Assert.Equal("New Co", _crm.Field(id, "accountname"));
            Assert.Equal("Shiraz", _crm.Field(id, "bill_city"));
            Assert.Equal("222", _crm.Field(id, "phone"));
            Assert.Equal("old.example", _crm.Field(id, "website"));
        }

        [Fact]
        public async Task CheckPersonIsExistAnswersNoThenYes()
        {
            var workflow = CrmFixture.Workflow(new { Mobile = "0912-000" });
            // Key is the CRM field to search and Value the input holding the mobile number.
            var fields = new { Key = "mobile", Value = "Mobile" };

            // No contact exists yet, so the first run answers No and the run after seeding answers
            // Yes.
            Assert.Equal("No", await _crm.RunAsync(workflow, "CheckPersonIsExistTask", fields));
            _crm.Store.Create("Contacts", new JsonObject { ["mobile"] = "0912-000" });
            Assert.Equal("Yes", await _crm.RunAsync(workflow, "CheckPersonIsExistTask", fields));
        }

        [Fact]
        public async Task CreatePersonStoresTheContactWithItsExtraFieldsAndKey()
        {
            var workflow = CrmFixture.Workflow(new { First = "Sara", Last = "Karimi", Dept = "Sales" });

            // ExProperties maps a CRM field name to an input name, so department receives the
            // value of Dept.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreatePersonInValtaTorTask", new { ResponseKey = "Person", FirstName = "First", LastName = "Last", MailingCity = "Tabriz", ExProperties = new { department = "Dept" } }));

            var id = "12x" + workflow.Input["Person"];
            Assert.Equal("Sara", _crm.Field(id, "firstname"));
            Assert.Equal("Karimi", _crm.Field(id, "lastname"));
            Assert.Equal("Tabriz", _crm.Field(id, "mailingcity"));
            Assert.Equal("Sales", _crm.Field(id, "department"));

            // This host has a user name and password but no user key, and the create still ends in
            // Done.
            var byPassword = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address, CrmFixture.UserName, CrmFixture.Password });
            Assert.Equal("Done", await CrmFixture.RunAsync(byPassword, workflow, "CreatePersonInValtaTorTask", new { ResponseKey = "Person", FirstName = "First", LastName = "Last" }));
        }

        [Fact]
        public async Task ExtractPersonCrmIdWritesTheIdOfTheOneMatch()
        {
            var id = _crm.Store.Create("Contacts", new JsonObject { ["email"] = "one@example.com" })["id"].ToString();
            var workflow = CrmFixture.Workflow(new { Email = "one@example.com" });

            Assert.Equal("Done", await _crm.RunAsync(workflow, "ExtractPersonCrmIdTask", new { Field = "email", Value = "Email", Key = "PersonId" }));
            Assert.Equal(id, "12x" + workflow.Input["PersonId"]);
        }

        [Fact]
        public async Task UpdatePersonWritesTheFieldsAndLeavesBlankOptionalOnesAlone()
        {
            // firstname and phone are seeded but not given to the task, so they must survive the
            // update.
            var id = _crm.Store.Create("Contacts", new JsonObject { ["firstname"] = "Ali", ["lastname"] = "Old", ["phone"] = "333" })["id"].ToString();
            var workflow = CrmFixture.Workflow(new { PersonId = id.Substring(3), Title = "Manager" });

            // FirstName and phone are left unset on the task; title comes from the Title input
            // through ExProperties.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdatePersonTask", new { Key = "PersonId", LastName = "Rezaei", MailingCity = "Yazd", ExProperties = new { title = "Title" } }));

            Assert.Equal("Rezaei", _crm.Field(id, "lastname"));
            Assert.Equal("Yazd", _crm.Field(id, "mailingcity"));
            Assert.Equal("Manager", _crm.Field(id, "title"));
            Assert.Equal("Ali", _crm.Field(id, "firstname"));
            Assert.Equal("333", _crm.Field(id, "phone"));
        }
    }
}
