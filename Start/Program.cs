using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Casino
{
    /// <summary>
    /// The program's start: the lobby scene and every game's scene are registered, the lobby is loaded and the
    /// console drives it (standard input in, what the player sees out).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start();
            ConsoleHost console = new ConsoleHost(Console.Out);
            Console.WriteLine("Casino lobby started. " + ConsoleHost.Help);
            Console.Write(ConsoleHost.Show(null));
            console.Run(Console.In);
            return 0;
        }

        /// <summary>Registers the scenes, loads the lobby and runs its first second.</summary>
        public static void Start()
        {
            SceneRegistry.Register(LobbyScene.Name, LobbyScene.Build);
            RegisterGames();
            SceneManager.LoadScene(LobbyScene.Name);
            Runtime.Run(1f);
        }

        /// <summary>
        /// A game's scene start is a static class in a "*.Game" assembly with a const SceneName and a static
        /// Build(); each is registered under its scene name.
        /// </summary>
        public static void RegisterGames()
        {
            // Games load into the program's own load context (tests run each program in a context of its own)
            AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Program).Assembly);
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.Game.dll"))
            {
                Assembly asm = context.LoadFromAssemblyPath(file);
                foreach (Type t in asm.GetExportedTypes())
                {
                    FieldInfo name = t.GetField("SceneName", BindingFlags.Public | BindingFlags.Static);
                    MethodInfo build = t.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                    if (name == null || build == null || name.FieldType != typeof(string)) continue;
                    SceneRegistry.Register((string)name.GetValue(null), (Action)Delegate.CreateDelegate(typeof(Action), build));
                }
            }
        }
    }
}
