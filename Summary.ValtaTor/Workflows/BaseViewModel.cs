/*
 * Connection fields inherited by the editor view models of the workflow tasks.
 */
namespace Summary.ValtaTor.Workflows
{
    public abstract class BaseViewModel
    {
        public string HostAddress { get; set; }
        public string UserName { get; set; }
        public string UserKey { get; set; }
        public string Password { get; set; }
    }
}
