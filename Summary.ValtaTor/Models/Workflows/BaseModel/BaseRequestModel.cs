/*
 * Connection fields shared by request models; services fill a blank host, user name and key from
 * settings.
 */
namespace Summary.ValtaTor.Models.Workflows.BaseModel
{
    public class BaseRequestModel
    {
        public string HostAddress { get; set; }
        public string UserName { get; set; }
        public string UserKey { get; set; }
        public string Password { get; set; }
    }
}
