// Stand-in for the WellaNor repository web service (see RepositoryServer.cs): RepositoryServer.exe <prefix>
namespace WellaNor.Stubs.RepositoryServer
{
    using System;

    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            using (RepositoryServer.Start(prefix))
            {
                Console.WriteLine("Stand-in repository serving " + prefix + "<Name>.svc; Ctrl+C stops it.");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }

            return 0;
        }
    }
}
