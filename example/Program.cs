using System;
using UnityHost;

/// <summary>
/// Starts the game as the Unity player would and plays it from lines on standard input:
/// aim C, drop C, click NAME, key NAME, wait N. --seed N makes a run repeatable.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int seed = Environment.TickCount;
        int index = Array.IndexOf(args, "--seed");
        if (index >= 0 && (index + 1 >= args.Length || !int.TryParse(args[index + 1], out seed)))
        {
            Console.WriteLine("usage: --seed N");
            return;
        }
        var session = new Session(Console.Out, seed);
        string line;
        while (!Host.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            session.Do(line);
        }
    }
}
