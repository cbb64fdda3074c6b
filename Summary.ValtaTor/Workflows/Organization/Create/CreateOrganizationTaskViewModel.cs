/*
 * The form model for the create-organization activity editor; each string holds the raw expression
 * text for one activity property, filled and read by the display driver.
 */
namespace Summary.ValtaTor.Workflows.Organization.Create
{
    public class CreateOrganizationTaskViewModel
    {
        /// <summary>
        /// This holds a plain input name under which the created key is stored, not an expression
        /// evaluated at run time.
        /// </summary>
        public string ResponseKey { get; set; }
        public string AccountName { get; set; }
        public string SICCode { get; set; }
        public string Phone { get; set; }
        public string WebSite { get; set; }
        public string Fax { get; set; }
        public string TickerSymbol { get; set; }
        public string OtherPhone { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string BillStreet { get; set; }
        public string BillCity { get; set; }
        public string BillState { get; set; }
        public string BillCode { get; set; }
        public string BillCountry { get; set; }
        public string BillPoBox { get; set; }
        public string Description { get; set; }
    }
}
