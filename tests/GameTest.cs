using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch of the game: the scripts' statics back at their first
/// values, empty PlayerPrefs in a temporary file, pinned random rolls, and "Main" loaded by the
/// example's host.
/// </summary>
public abstract class GameTest
{
    static readonly Dictionary<FieldInfo, object> FirstValues = typeof(GameManager).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsGenericType)
        .ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        foreach (KeyValuePair<FieldInfo, object> first in FirstValues)
        {
            first.Key.SetValue(null, first.Value is Array a ? a.Clone() : first.Value);
        }
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + Environment.ProcessId + ".txt"));
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Program.Boot();
    }

    /// <summary>Runs typed commands as the start does and returns what the last one printed.</summary>
    protected string Do(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands)
        {
            StringWriter screen = new StringWriter();
            Program.Do(command, screen);
            printed = screen.ToString();
            Output.Write(printed);
        }
        return printed;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
