// The start: `dotnet run --project host -- [scene]`, then commands one a line on standard input (see README.md).
using System;

static class Program
{
    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "main";
        try
        {
            Host.Start(scene);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }
        string line;
        while (!UnityEngine.StandIn.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Console.Write(Host.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        Host.Quit();
        // The game's network thread is a foreground thread, as on the device: end the process here.
        Environment.Exit(0);
        return 0;
    }
}
