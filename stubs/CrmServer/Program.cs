// Stand-in for the CRM's LorbelioVT web service, written for this module's tests and example.
namespace CrmServer
{
    /// <summary>
    /// Starts the stand-in CRM from the command line, for example
    /// <c>dotnet run --project stubs/CrmServer -- --urls http://127.0.0.1:5080 --user admin --password secret --key key123</c>.
    /// </summary>
    internal static class Program
    {
        public static void Main(string[] args)
        {
            CrmServerHost.Create(args).Run();
        }
    }
}
