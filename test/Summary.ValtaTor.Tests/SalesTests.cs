/*
 * Runs the quote, invoice, sales-opportunity, form and cashflow tasks against the shared
 * CrmFixture and checks the stored records field by field. Task settings either name workflow
 * inputs or give literal values. ExProperties and ExtendedValues map extra CRM field names to
 * inputs. Tasks given an Output or Prefix write results into workflow input under that name, a dot
 * and a field name, such as Inv.Id or Q.subject. The tests use those entries to fetch the record.
 * CrmStore.TextOf reads a stored field as text.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CrmServer;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    [Collection(nameof(CrmCollection))]
    public class SalesTests
    {
        private readonly CrmFixture _crm;

        public SalesTests(CrmFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public async Task CreateQuoteStoresItsFieldsUnderTheQuoteFieldNames()
        {
            // Account holds a full reference id, which is stored unchanged in account_id.
            var workflow = CrmFixture.Workflow(new { Subject = "Quote A", Account = "11x3", Region = "North" });

            // Subject and AccountId name inputs; QuoteStage, the streets and the user id are
            // literals; region is filled from the Region input.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateQuoteInValtaTorTask", new { Subject = "Subject", AccountId = "Account", QuoteStage = "Created", AssignedUserId = "19x1", BillStreet = "Bill 1", ShipStreet = "Ship 2", ExProperties = new { region = "Region" } }));

            // Assert.Single also shows that exactly one quote with this subject was created.
            var quote = Assert.Single(_crm.Store.Find("Quotes", "subject", "Quote A"));
            Assert.Equal("11x3", CrmStore.TextOf(quote["account_id"]));
            Assert.Equal("Created", CrmStore.TextOf(quote["quotestage"]));
            Assert.Equal("Bill 1", CrmStore.TextOf(quote["bill_street"]));
            Assert.Equal("Ship 2", CrmStore.TextOf(quote["ship_street"]));
            Assert.Equal("North", CrmStore.TextOf(quote["region"]));
        }

        [Fact]
        public async Task UpdateQuoteThenExtractItsDetailsUnderThePrefix()
        {
            var id = _crm.Store.Create("Quotes", new JsonObject { ["subject"] = "Quote B", ["quotestage"] = "Created" })["id"].ToString();
            // Quote ids are shortened by two characters here rather than three.
            var workflow = CrmFixture.Workflow(new { QuoteId = id.Substring(2), Stage = "Accepted" });

            // ExtendedValues sets quotestage from Stage; the extract runs afterwards and reads the
            // record again, so it sees the update.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdateQuoteTask", new { QuoteId = "QuoteId", ExtendedValues = new { quotestage = "Stage" } }));
            Assert.Equal("Done", await _crm.RunAsync(workflow, "ExtractQuoteDetailsTask", new { QuoteId = "QuoteId", Prefix = "Q" }));

            // Stored fields are copied under the prefix and a dot, and Q.id holds the full id.
            Assert.Equal("Accepted", workflow.Input["Q.quotestage"]);
            Assert.Equal("Quote B", workflow.Input["Q.subject"]);
            Assert.Equal(id, workflow.Input["Q.id"]);
            // An id with no record makes the extract fail.
            Assert.Equal("Failed", await _crm.RunAsync(workflow, "ExtractQuoteDetailsTask", new { QuoteId = "999999", Prefix = "None" }));
        }

        [Fact]
        public async Task CreateInvoiceLooksUpEachLineItemsProductByItsCodeValue()
        {
            // The store gives each product a product_no, used below as the code each line looks
            // up.
            var first = _crm.Store.Create("Products", new JsonObject { ["productname"] = "First" });
            var second = _crm.Store.Create("Products", new JsonObject { ["productname"] = "Second" });
            // A Dictionary is needed because names like Line1.Code contain dots, which
            // anonymous-type property names cannot.
            var workflow = CrmFixture.Workflow(new System.Collections.Generic.Dictionary<string, string>
            {
                ["Count"] = "2",
                ["Line1.Code"] = first["product_no"].ToString(),
                ["Line1.Qty"] = "2",
                ["Line1.Price"] = "100",
                ["Line2.Code"] = second["product_no"].ToString(),
                ["Line2.Qty"] = "5",
                ["Line2.Price"] = "30"
            });

            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateInvoiceInValtaTorTask", new { Subject = "Invoice A", ContactId = "12x1", InvoiceStatus = "Created", InvoiceItemCount = "Count", InvoiceItemFormat = "Line{0}", ProductFewDetailsInfo = "Qty", ProductCodeDetailsInfo = "Code", ProductPriceDetailsInfo = "Price", Output = "Inv" }));

            // Inv.Id holds the id without its two-character prefix, and Inv.Number receives the
            // invoice_no the store assigned.
            var invoice = _crm.Store.Retrieve("7x" + workflow.Input["Inv.Id"]);
            Assert.Equal(CrmStore.TextOf(invoice["invoice_no"]), workflow.Input["Inv.Number"]);
            Assert.Equal("Invoice A", CrmStore.TextOf(invoice["subject"]));
            // The invoice's own productid is the first line's product, as a full id.
            Assert.Equal(first["id"].ToString(), CrmStore.TextOf(invoice["productid"]));
            var lines = invoice["LineItems"].AsArray();
            // Line items hold product ids without their three-character prefix, in input order,
            // with quantity and listprice taken from the matching inputs.
            Assert.Equal(new[] { first["id"].ToString().Substring(3), second["id"].ToString().Substring(3) }, lines.Select(l => l["productid"].ToString()));
            Assert.Equal(new[] { "2", "5" }, lines.Select(l => l["quantity"].ToString()));
            Assert.Equal(new[] { "100", "30" }, lines.Select(l => l["listprice"].ToString()));
        }

        [Fact]
        public async Task UpdateInvoiceWritesTheGivenFieldsAndKeepsTheStoredOnesWhenBlank()
        {
            // subject and ship_city are seeded, and only InvoiceStatus is given to the task, so
            // both must keep their stored values.
            var id = _crm.Store.Create("Invoice", new JsonObject { ["subject"] = "Invoice B", ["invoicestatus"] = "Created", ["ship_city"] = "Qom" })["id"].ToString();
            var workflow = CrmFixture.Workflow(new { InvoiceId = id.Substring(2) });

            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdateInvoiceInValtaTorTask", new { Id = "InvoiceId", InvoiceStatus = "Paid" }));

            Assert.Equal("Paid", _crm.Field(id, "invoicestatus"));
            Assert.Equal("Invoice B", _crm.Field(id, "subject"));
            Assert.Equal("Qom", _crm.Field(id, "ship_city"));
        }

        [Fact]
        public async Task CreateThenUpdateASalesOpportunity()
        {
            var workflow = CrmFixture.Workflow(new { Name = "Deal A" });

            // PotentialName names an input; ClosingDate, SalesStage and AssignedUserId are
            // literals.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreatePotentialsInValtaTorTask", new { PotentialName = "Name", ClosingDate = "2027-01-31", SalesStage = "Prospecting", AssignedUserId = "19x1" }));
            // No output name is given to the create, so the record is found by searching for its
            // name.
            var id = Assert.Single(_crm.Store.Find("Potentials", "potentialname", "Deal A"))["id"].ToString();
            Assert.Equal("Prospecting", _crm.Field(id, "sales_stage"));

            // The id goes into the workflow input directly, with three characters of prefix
            // stripped.
            workflow.Input["DealId"] = id.Substring(3);
            // Only SalesStage is given, so the name and closing date must stay as stored.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "UpdatePotentialsInValtaTorTask", new { Id = "DealId", SalesStage = "Closed Won" }));

            Assert.Equal("Closed Won", _crm.Field(id, "sales_stage"));
            Assert.Equal("Deal A", _crm.Field(id, "potentialname"));
            Assert.Equal("2027-01-31", _crm.Field(id, "closingdate"));
            // One match over all Potentials shows the update changed the record in place rather
            // than adding another.
            Assert.Single(_crm.Store.Records("Potentials"), r => CrmStore.TextOf(r["potentialname"]) == "Deal A");
        }

        [Fact]
        public async Task CreateFormStoresARecordOfTheGivenTypeAndItsId()
        {
            var workflow = CrmFixture.Workflow(new { Title = "Need help" });

            // ElementType picks the record type, and Form.id receives the new id without its
            // prefix.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateFormInValtaTorTask", new { ElementType = "HelpDesk", Prefix = "Form", ExProperties = new { ticket_title = "Title" } }));

            // PrefixOf gives the type's id prefix, so the full id is rebuilt as that prefix, "x"
            // and the id.
            Assert.Equal("Need help", _crm.Field($"{_crm.Store.PrefixOf("HelpDesk")}x{workflow.Input["Form.id"]}", "ticket_title"));
        }

        [Fact]
        public async Task CreateCashflowStoresTheDocumentAndWritesItsIdAndNumber()
        {
            var workflow = CrmFixture.Workflow(new { Amount = "2400", Day = "2026-12-14" });

            // PaymentDate and Amount name the Day and Amount inputs; InvoiceId is a literal,
            // stored as relationid.
            Assert.Equal("Done", await _crm.RunAsync(workflow, "CreateCashflowInValtaTorTask", new { Subject = "Payment A", PaymentDate = "Day", Amount = "Amount", PayType = "OutGoing", CashType = "Cash", AssignedUserId = "19x1", InvoiceId = "7x9", Output = "Cash" }));

            var id = (string)workflow.Input["Cash.Id"];
            // Cash.Number receives the cashflow4you_no the store assigned.
            Assert.Equal(_crm.Field(id, "cashflow4you_no"), workflow.Input["Cash.Number"]);
            Assert.Equal("Payment A", _crm.Field(id, "cashflow4youname"));
            Assert.Equal("2026-12-14", _crm.Field(id, "paymentdate"));
            Assert.Equal("2400", _crm.Field(id, "paymentamount"));
            Assert.Equal("OutGoing", _crm.Field(id, "cashflow4you_paytype"));
            Assert.Equal("7x9", _crm.Field(id, "relationid"));
        }
    }
}
