/*
 * Create reply pairing the Success flag with a string Result and a FailedRequestModel Error.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class CreateCrmObjectWithResponseKey
    {
        public bool Success { get; set; }
        public string Result { get; set; }
        public FailedRequestModel Error { get; set; }
    }
}
