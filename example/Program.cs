// Starts the game at the title, reads key lines from standard input and prints a status line
// after each; see Scenes.Play for the key lines.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("title");
        Console.WriteLine(Scenes.Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Scenes.Play(line));
        }
    }
}
