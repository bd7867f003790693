// The start: builds the scene, then runs the typed commands on standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Scene.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null && Scene.Run(line))
        {
        }
    }
}
