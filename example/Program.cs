// The console host: dotnet run --project example [-- PLATFORM [SCENE]]; commands on standard input, one a line.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments, the host runs LinuxEditor with the Loader scene.
            string platform = args.Length > 0 ? args[0] : "LinuxEditor";
            string scene = args.Length > 1 ? args[1] : "Loader";
            try
            {
                Host.Start(platform, scene);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            Console.WriteLine(Host.Help);
            string line;
            // Reading stops at end of input or at a line that is "quit" in any case or padding.
            // Empty output prints nothing.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().ToLowerInvariant() == "quit") break;
                string output = Host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }
    }
}
