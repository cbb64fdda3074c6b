/*
 * Runs workflow tasks by name and checks the outcome string each one returns, then checks what
 * ended up in the CRM store. Each test seeds records straight through _crm.Store and builds a
 * workflow whose Input holds named values. The task settings then name those inputs, for example
 * Value = "Name" to read the input Name. The Collection attribute puts the class in an xUnit
 * collection, whose fixture instance is shared. Records from one test therefore stay visible to
 * the others, which is why each test uses values no other test uses.
 */
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    [Collection(nameof(CrmCollection))]
    public class CrmObjectAndProductTests
    {
        private readonly CrmFixture _crm;

        public CrmObjectAndProductTests(CrmFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public async Task CheckCrmObjectIsExistAnswersNoThenYes()
        {
            // The apostrophe in O'Neil makes sure the lookup value reaches the query intact.
            var workflow = CrmFixture.Workflow(new { Name = "O'Neil" });
            var fields = new { Entity = "Leads", Key = "lastname", Value = "Name" };

            // The same workflow and settings are run twice. Only the record inserted in between
            // turns No into Yes.
            Assert.Equal("No", await _crm.RunAsync(workflow, "CheckCrmObjectIsExistTask", fields));
            _crm.Store.Create("Leads", new JsonObject { ["lastname"] = "O'Neil" });
            Assert.Equal("Yes", await _crm.RunAsync(workflow, "CheckCrmObjectIsExistTask", fields));
        }

        [Fact]
        public async Task ExtractCrmObjectCrmIdWritesTheIdOfTheOneMatchOnly()
        {
            // Store ids take the form prefix, x, number. The two identical Twin records make that
            // name match twice.
            var id = _crm.Store.Create("Vendors", new JsonObject { ["vendorname"] = "Acme" })["id"].ToString();
            _crm.Store.Create("Vendors", new JsonObject { ["vendorname"] = "Twin" });
            _crm.Store.Create("Vendors", new JsonObject { ["vendorname"] = "Twin" });
            var workflow = CrmFixture.Workflow();

            Assert.Equal("Done", await _crm.RunAsync(workflow, "ExtractCrmObjectCrmIdTask", new { Entity = "Vendors", Key = "vendorname", Value = "Acme", Field = "VendorId" }));
            // The task writes only the part after the x, so the full id is rebuilt here with
            // PrefixOf before comparing.
            Assert.Equal(id, $"{_crm.Store.PrefixOf("Vendors")}x{workflow.Input["VendorId"]}");
            // Two matching records give Failed even though a record with that name exists.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "ExtractCrmObjectCrmIdTask", new { Entity = "Vendors", Key = "vendorname", Value = "Twin", Field = "TwinId" }));
        }

        [Fact]
        public async Task UpdateCrmObjectExtendedPropertySetsOneField()
        {
            var id = _crm.Store.Create("Contacts", new JsonObject { ["lastname"] = "Extended" })["id"].ToString();
            // Substring(3) drops the first three characters of the stored id. This yields the bare
            // number only when the prefix and x take exactly three characters.
            var workflow = CrmFixture.Workflow(new { Key = id.Substring(3), Source = "Web" });

            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdateCrmObjectExtendedPropertyTask", new { Filter = "12", Key = "Key", Field = "leadsource", Value = "Source" }));
            // Two checks here: leadsource is set from the input Source, and lastname stays
            // untouched.
            Assert.Equal("Web", _crm.Field(id, "leadsource"));
            Assert.Equal("Extended", _crm.Field(id, "lastname"));
            // With Key set to 999999, no record is updated and the outcome is Failed.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "UpdateCrmObjectExtendedPropertyTask", new { Filter = "12", Key = "999999", Field = "leadsource", Value = "Source" }));
        }

        [Fact]
        public async Task CreateProductThenCheckAndExtractIt()
        {
            var workflow = CrmFixture.Workflow(new { Code = "P-200" });

            // Check, create, check and extract run in order on one workflow. Each step reads the
            // input Code, which is P-200.
            Assert.Equal("No", await _crm.RunAsync(workflow, "CheckProductIsExistTask", new { Filter = "Code" }));
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateProductTask", new { Name = "Widget", Code = "Code", UnitType = "Box", BasePrice = "1200", IsActive = "true", Stock = "10", Description = "A widget" }));
            Assert.Equal("Yes", await _crm.RunAsync(workflow, "CheckProductIsExistTask", new { Filter = "Code" }));
            Assert.Equal("Done", await _crm.RunAsync(workflow, "ExtractProductIdTask", new { Field = "productcode", Value = "Code", Key = "ProductId" }));

            var id = "14x" + workflow.Input["ProductId"];
            Assert.Equal("Widget", _crm.Field(id, "productname"));
            Assert.Equal("Box", _crm.Field(id, "usageunit"));
            Assert.Equal("1200", _crm.Field(id, "unit_price"));
            // IsActive "true" is stored as discontinued "1". The text is not copied as is.
            Assert.Equal("1", _crm.Field(id, "discontinued"));
            Assert.Equal("10", _crm.Field(id, "qtyinstock"));
        }

        [Fact]
        public async Task CreateProductFailsWhenIsActiveIsNotABoolean()
        {
            var workflow = CrmFixture.Workflow(new { Code = "P-bad" });

            // "yes" is not accepted as a boolean. The create fails, and the next line confirms
            // that no product was stored.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "CreateProductTask", new { Name = "Bad", Code = "Code", UnitType = "Box", BasePrice = "1", IsActive = "yes", Stock = "1" }));
            Assert.Equal("No", await _crm.RunAsync(workflow, "CheckProductIsExistTask", new { Filter = "Code" }));
        }

        [Fact]
        public async Task UpdateProductSendsTheFieldsAndKeepsTheStoredNameAndOwnerWhenBlank()
        {
            var id = _crm.Store.Create("Products", new JsonObject { ["productname"] = "Gadget", ["assigned_user_id"] = "19x5", ["unit_price"] = "10" })["id"].ToString();
            var workflow = CrmFixture.Workflow(new { ProductId = id.Substring(3), Price = "15" });

            // ExProperties maps the CRM field unit_price to the input Price. The name and owner
            // are left blank in the task settings.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdateProductInValtaTorTask", new { Id = "ProductId", ExProperties = new { unit_price = "Price" } }));

            Assert.Equal("15", _crm.Field(id, "unit_price"));
            Assert.Equal("Gadget", _crm.Field(id, "productname"));
            // The owner and name that were stored before the update survive, because blank fields
            // are not sent over them.
            Assert.Equal("19x5", _crm.Field(id, "assigned_user_id"));
        }
    }
}
