// Runs a test body with every singleton of the game and the engine stand-in new: the game, the
// stand-ins, the host and these tests are loaded anew into a load context of their own, and the
// body's lambda is run there. Each run gets its own PlayerPrefs file, so no save is left over,
// unless it names the file of an earlier run, as a second start of the program would find it.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Fresh : AssemblyLoadContext
{
    // The save game's BinaryFormatter too: it caches the types it finds by name.
    static readonly string[] Own = { "Game", "Stubs", "Host", "Game.Tests", "System.Runtime.Serialization.Formatters" };

    protected override Assembly Load(AssemblyName name)
    {
        return Array.IndexOf(Own, name.Name) >= 0
            ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
            : null;
    }

    public static void Run(Action body, string prefsFile = null)
    {
        MethodInfo method = body.Method;
        Fresh context = new Fresh();
        Assembly tests = context.LoadFromAssemblyPath(method.DeclaringType.Assembly.Location);
        MethodBase copy = tests.ManifestModule.ResolveMethod(method.MetadataToken);
        object target = copy.IsStatic ? null : Activator.CreateInstance(copy.DeclaringType, true);
        try
        {
            tests.GetType("Fresh").GetMethod("Prepare", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { prefsFile });
            copy.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    static void Prepare(string prefsFile)
    {
        UnityEngine.PlayerPrefs.FilePath = prefsFile ?? Path.GetTempFileName();
    }
}
