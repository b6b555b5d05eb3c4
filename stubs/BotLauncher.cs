// Stand-in for BotLauncher.exe, the bot program that the launcher starts last: it only says that it started.
using System;
using System.IO;

internal static class BotLauncher
{
    private static void Main()
    {
        Console.WriteLine("BotLauncher started in " + Directory.GetCurrentDirectory());
    }
}
