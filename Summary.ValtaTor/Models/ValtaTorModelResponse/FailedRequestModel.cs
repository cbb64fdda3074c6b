/*
 * Error details with a title, a code and a message, all kept as strings.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class FailedRequestModel
    {
        public string Title { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
