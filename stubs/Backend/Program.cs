// Stand-in for the backend servers the site calls: hosts the Core, billing, account and user APIs
// over BasicHttpBinding and the sign-in and authorization service, all on 127.0.0.1 at the ports of
// the program's settings, over one data file (the first argument, else data.xml beside the program).
// Changes live in memory until the program stops.
namespace Backend
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.ServiceModel;
    using System.Threading;

    using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
    using Selmevik.Web.Plugin.ServiceReferences.UserAPI;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml");
            var world = DataFile.Read(dataFile);
            var settings = ConfigurationManager.AppSettings;
            Console.WriteLine("Data: " + Path.GetFullPath(dataFile));
            Host(new CoreApiService(world), typeof(ICoreApi), settings["CoreApiPort"], "CoreApi");
            Host(new BillingApiService(world), typeof(ISelmevikBillingApi), settings["BillingApiPort"], "BillingApi");
            Host(new AccountApiService(world), typeof(ISelmevikAccountApi), settings["AccountApiPort"], "AccountApi");
            Host(new UserApiService(world), typeof(ISelmevikUserApi), settings["UserApiPort"], "UserApi");
            var signIn = "http://127.0.0.1:" + settings["SignInPort"] + "/";
            new SignInService(world, signIn).Start();
            Console.WriteLine("SignIn at " + signIn + "SignIn, Authorize at " + signIn + "Authorize");
            Console.WriteLine("Backend ready");
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Host(object service, Type contract, string port, string name)
        {
            var address = new Uri("http://127.0.0.1:" + port + "/" + name);
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 16 * 1024 * 1024 };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            var host = new ServiceHost(service, address);
            host.AddServiceEndpoint(contract, binding, string.Empty);
            host.Open();
            Console.WriteLine(name + " at " + address);
        }
    }
}
