// The program: boots the game, then reads the user's typed commands from standard input until `quit` or the end of input.
using System;

public static class Program
{
    public static int Main()
    {
        Boot.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.Execute(line, Console.Out)) break;
        return 0;
    }
}
