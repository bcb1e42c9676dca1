/*
 * Starts the game by passing the console's standard input to GameHost.Run.
 */
using System;

public static class Program
{
    public static void Main() => GameHost.Run(Console.In);
}
