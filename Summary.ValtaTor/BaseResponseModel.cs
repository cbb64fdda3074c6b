/*
 * Base for response models; it holds the success flag as a string.
 */
namespace Summary.ValtaTor
{
    public class BaseResponseModel
    {
        public string Success { get; set; }
    }
}
