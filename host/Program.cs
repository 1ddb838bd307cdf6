// The start: `dotnet run --project host -- [file]` plays the game with the commands in the file, else from standard input.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot();
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        for (string line; (line = input.ReadLine()) != null;) if (!Host.Exec(line)) break;
    }
}
