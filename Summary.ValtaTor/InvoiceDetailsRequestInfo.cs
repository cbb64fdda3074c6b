namespace Summary.ValtaTor
{
    /// <summary>
    /// One line item of an invoice; the lowercase names match the CRM's field names.
    /// </summary>
    public class InvoiceDetailsRequestInfo
    {
        public long productid { get; set; }
        public string quantity { get; set; }
        public string listprice { get; set; }
    }
}
