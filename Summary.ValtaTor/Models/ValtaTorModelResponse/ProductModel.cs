/*
 * Product read back from the server, with its name, owner and an Id cut after its first 'x'.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class ProductModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // ProductService.GetIdAsync relies on this: "14x25" is stored as "25", which it
                // then converts to a long.
                if (value.Contains("x",System.StringComparison.InvariantCulture))
                {
                    _id = value.Substring(value.IndexOf('x') + 1);
                }
                else
                    _id = value;
            }
        }

        public string ProductName { get; set; }
        public string Assigned_User_Id { get; set; }
    }
}
