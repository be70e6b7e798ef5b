using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on fresh PlayerPrefs, and reads what it prints.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(output);
    }

    /// <summary>Starts the program into the main menu; prefs set before it are what a phone kept.</summary>
    protected string Start()
    {
        Shell.Start();
        return output.ToString();
    }

    /// <summary>Runs commands as typed at the start and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Shell.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    protected static T Find<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Find<Text>(name).text;
    }
}
