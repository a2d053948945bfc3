using System;

// Starts the game as its host would: scene 0 first, then one command a line from standard input.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("Menu loaded. Commands: type, set, send, pad, wait, show, inspect, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Execute(line)) break;
    }
}
