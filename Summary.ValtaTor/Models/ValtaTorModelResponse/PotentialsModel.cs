/*
 * Sales opportunity as returned by the server: name, closing date, stage and owner as plain
 * strings, with an Id trimmed on set.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class PotentialsModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // "2x55" becomes "55", and ids lacking an x are stored as they come.
                if (value.Contains("x", System.StringComparison.InvariantCulture))
                {
                    _id = value.Substring(value.IndexOf('x') + 1);
                }
                else
                    _id = value;
            }
        }

        public string PotentialName { get; set; }
        public string ClosingDate { get; set; }
        public string Sales_Stage { get; set; }
        public string Assigned_User_Id { get; set; }
    }
}
