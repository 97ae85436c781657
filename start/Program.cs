// The console start: dotnet run --project start -- [--data DIR] [--seed N] [SCRIPT]
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        // PlayerPrefs live under this folder, which Reset creates; --data replaces it.
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
        // Without --seed each run gets a different Random seed; give one to repeat a run.
        int seed = Environment.TickCount;
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data")
                data = args[++i];
            else if (args[i] == "--seed")
                seed = int.Parse(args[++i]);
            else
                script = args[i];
        }
        Host.Start(data, seed);
        TextReader input = script != null ? new StringReader(File.ReadAllText(script)) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Script lines are echoed after "> " so each command appears before its output.
            if (script != null)
                Console.WriteLine("> " + line);
            if (!Host.Run(line))
                break;
        }
        return 0;
    }
}
