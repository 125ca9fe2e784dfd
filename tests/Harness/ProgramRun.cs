using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using GameServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Casino.Tests
{
    /// <summary>
    /// One run of the program as its start command runs it: the server stand-in on a free port, a fresh data
    /// folder, and the program's own assemblies loaded into a context of their own (so no static state carries
    /// over from another test). It is driven only through console commands and read through the screen.
    /// </summary>
    public sealed class ProgramRun : IDisposable
    {
        sealed class Context : AssemblyLoadContext
        {
            public Context() : base("program", true) { }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                if (name.Name == "GameServer" || !File.Exists(path)) return null;
                return LoadFromAssemblyPath(path);
            }
        }

        readonly Context context = new Context();
        readonly object console;
        readonly MethodInfo execute;
        readonly StringWriter output = new StringWriter();
        public readonly Host Server;
        public readonly string DataFolder;
        bool ownsServer = true;

        /// <summary>Starts the program with a new server stand-in (every game, or only 'extraGames' catalogue games) and no saved data.</summary>
        public ProgramRun(int extraGames = 0) : this(CatalogueGame.ServerWith(extraGames), null) { }

        ProgramRun(Host server, string dataFolder)
        {
            Server = server;
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "casino-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("CASINO_SERVER", Server.BaseAddress);
            Environment.SetEnvironmentVariable("CASINO_DATA", DataFolder);

            Assembly program = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Casino.dll"));
            program.GetType("Casino.Program").GetMethod("Start").Invoke(null, null);
            Type host = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.StandIn.ConsoleHost");
            console = Activator.CreateInstance(host, (TextWriter)output);
            execute = host.GetMethod("Execute");
        }

        /// <summary>Runs console commands (one per line) and returns what the console printed.</summary>
        public string Do(string commands)
        {
            output.GetStringBuilder().Clear();
            foreach (string line in commands.Split('\n'))
                execute.Invoke(console, new object[] { line.Trim() });
            return output.ToString();
        }

        /// <summary>The screen as 'show' prints it, optionally only the lines containing 'filter'.</summary>
        public string Show(string filter = null)
        {
            return Do(filter == null ? "show" : "show \"" + filter + "\"");
        }

        /// <summary>Makes an account on the server stand-in as the lobby's register call does.</summary>
        public void RegisterAccount(string user, string password)
        {
            string body = "{\"action\":\"rapiregister\",\"Items\":[{\"Key\":\"username\",\"Value\":\"" + user + "\"},{\"Key\":\"password\",\"Value\":\"" + password + "\"},{\"Key\":\"casinoid\",\"Value\":\"1\"}]}";
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                string reply = client.PostAsync(Server.BaseAddress + "/CGE/", new System.Net.Http.StringContent(body)).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("\"IsSuccess\":true", reply);
            }
        }

        /// <summary>Logs in through the login panel and waits for the lobby.</summary>
        public string Login(string user, string password)
        {
            return Do("type LoginPanel/Username " + user + "\ntype LoginPanel/Password " + password + "\nclick LoginBtn\nwait 1");
        }

        /// <summary>True once the program has quit (Application.Quit).</summary>
        public bool HasQuit
        {
            get
            {
                Type runtime = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.StandIn.Runtime");
                return (bool)runtime.GetProperty("QuitRequested").GetValue(null);
            }
        }

        /// <summary>Errors and exceptions the program logged.</summary>
        public string Errors
        {
            get
            {
                Type debug = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Debug");
                object list = debug.GetProperty("RecordedErrors").GetValue(null);
                return string.Join("\n", (System.Collections.Generic.IEnumerable<string>)list);
            }
        }

        /// <summary>Quits this program and starts it again on the same server and saved data.</summary>
        public ProgramRun Restart()
        {
            ownsServer = false;
            Dispose();
            return new ProgramRun(Server, DataFolder);
        }

        public void Dispose()
        {
            try { Do("quit"); } catch (TargetInvocationException) { }
            if (ownsServer) Server.Stop();
            context.Unload();
        }
    }
}
