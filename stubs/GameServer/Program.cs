// Start of the stand-in for the game's server: listens on 127.0.0.1 and prints one line per request.
namespace GameServer;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0])
            : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8930;
        string resources = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? FindResources();
        var server = Server.Start(port, resources, Console.WriteLine);
        server.MaintenanceEndTime = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE") ?? "";
        server.LatestVersion = Environment.GetEnvironmentVariable("GAME_SERVER_LATEST_VERSION");
        server.UpdateUrl = Environment.GetEnvironmentVariable("GAME_SERVER_UPDATE_URL") ?? "";
        Console.WriteLine($"game server stand-in at {server.Url} (master data from {resources})");

        // Runs until killed or Ctrl+C; it does not read stdin.
        var quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; quit.Set(); };
        quit.Wait();
        server.Stop();
    }

    // The nearest folder above the program that holds Resources/.
    static string FindResources()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(path)) return path;
        }
        return "Resources";
    }
}
