using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh in the host, as a new run would, types the commands and returns what
/// the host printed.
/// </summary>
static class Play
{
    public static string Run(params string[] commands)
    {
        Engine.Reset();
        foreach (Type type in typeof(MenuController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
        }
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Host.Boot();
            foreach (string command in commands)
            {
                Host.Run(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("exception", output.ToString());
        return output.ToString();
    }

    // The last printed line of the object at the start of a line (after its indent).
    public static string Line(string output, string start)
    {
        return output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(start + " ") || l == start);
    }

    // The lines of the last `show`.
    public static string LastShow(string output)
    {
        return output.Substring(output.LastIndexOf("scene "));
    }

    // The line after the object's own: its first shown child.
    public static string After(string output, string start)
    {
        string[] lines = output.Split('\n');
        int i = System.Array.FindLastIndex(lines, l => l.Trim().StartsWith(start + " ") || l.Trim() == start);
        return i < 0 || i + 1 >= lines.Length ? null : lines[i + 1].Trim();
    }

    // The object's line and those of its children, up to the next root.
    public static string Section(string show, string root)
    {
        string part = show.Substring(show.IndexOf("\n" + root + " ") + 1);
        int end = part.IndexOf('\n');
        while (end >= 0 && end + 1 < part.Length && part[end + 1] == ' ')
        {
            end = part.IndexOf('\n', end + 1);
        }
        return end < 0 ? part : part.Substring(0, end);
    }

    public static int Count(string text, string part)
    {
        return text.Split('\n').Count(l => l.Trim().StartsWith(part));
    }

    // From the menu into a local match: one player unless LoadLevelMulti is given.
    public static string[] Match(string load = "LoadLevelSingle")
    {
        return new[] { "wait 0.1", "click MenuController " + load, "wait 1.2" };
    }

    public static string[] With(string[] first, params string[] then)
    {
        return first.Concat(then).ToArray();
    }
}
