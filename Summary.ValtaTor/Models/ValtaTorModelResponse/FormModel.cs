/*
 * Holds a form id and drops everything up to and including the first 'x' when the id is assigned.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class FormModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // For example "5x8" is stored as "8", and a value without x is stored unchanged.
                if (value.Contains("x"))
                {
                    _id = value.Substring(value.IndexOf('x') + 1);
                }
                else
                    _id = value;
            }
        }
    }
}
