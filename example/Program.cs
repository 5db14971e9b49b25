// The start: `dotnet run --project example [--prefs FILE]`, then typed commands, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--prefs");
        var host = new GameHost(at >= 0 && at + 1 < args.Length ? args[at + 1] : "playerprefs.txt");
        host.Wait(GameHost.FrameSeconds);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var output = host.Run(line);
            if (output != "") Console.WriteLine(output);
        }
        host.Save();
    }
}
