/*
 * Invoice as read back from the server: an Id normalized on set, plus number, subject, contact,
 * status, owner and shipping address strings.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class InvoiceModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // IndexOf finds the first x, so "7x12" stores "12" and "7x1x2" stores "1x2"; ids
                // without x are kept as given.
                if (value.Contains("x", System.StringComparison.InvariantCulture))
                {
                    _id = value.Substring(value.IndexOf('x') + 1);
                }
                else
                    _id = value;
            }
        }

        public string Invoice_No { get; set; }
        public string Subject { get; set; }
        public string Contact_Id { get; set; }
        public string InvoiceStatus { get; set; }
        public string Assigned_User_Id { get; set; }


        public string Ship_Street { get; set; }
        public string Ship_City { get; set; }
        public string Ship_State { get; set; }
        public string Ship_Code { get; set; }
    }
}
