// The start: does the engine player's part. It registers the scenes, loads "Start", then reads one
// line at a time, `[N] [input ...]`, holds the inputs for N frames of 1/60 s and prints the text view.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Scenes.Register();
        EnginePlayer.Begin("Start");
        Console.Write(EnginePlayer.View());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            bool counted = int.TryParse(words[0], out int frames);
            try
            {
                foreach (string input in words.Skip(counted ? 1 : 0)) Inputs.Hold(input);
            }
            catch (FormatException e)
            {
                Console.Error.WriteLine(e.Message);
                EnginePlayer.Release();
                continue;
            }
            EnginePlayer.Step(counted ? frames : 1);
            EnginePlayer.Release();
            Console.Write(EnginePlayer.View());
        }
    }
}
