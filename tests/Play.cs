// Plays the game in-process as the host example does: its scenes, its commands, the engine stand-in's frames.
// Each start resets the engine and the game's static state, on its own saved data and cache.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly StringBuilder Log = new StringBuilder();
	// A closed loopback port: every request fails at once, as with no internet, and nothing leaves the machine.
	public const string Offline = "http://127.0.0.1:1";
	static string folder;

	// Starts from the first scene; fresh saved data unless keepSavedData; the CDN stand-in when online, else a closed port.
	public static void Start(bool keepSavedData = false, bool online = false, Action beforeBoot = null)
	{
		EngineHost.Reset();
		foreach (Type type in typeof(GeneralSettings).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
			if (type.TypeInitializer == null) continue;
			DynamicMethod rerun = new DynamicMethod("rerun", null, null, typeof(Play).Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
		if (!keepSavedData || folder == null) folder = Directory.CreateTempSubdirectory("program-test").FullName;
		EngineHost.PrefsFile = Path.Combine(folder, "prefs.txt");
		EngineHost.CachePath = Path.Combine(folder, "cache");
		EngineHost.WebRoot = online ? Cdn.Root : Offline;
		EngineHost.InstalledPackages.Clear();
		Log.Clear();
		EngineHost.Log = line => Log.AppendLine(line);
		Scenes.Register();
		beforeBoot?.Invoke();
		EngineHost.Boot();
	}

	// Runs frames, each given 2 ms of real time for the loopback requests, until done holds (at most 30 s of game time
	// by default).
	public static bool Until(Func<bool> done, int frames = 1350)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.Frame();
			Thread.Sleep(2);
		}
		return done();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
	}

	public static GameObject Get(string name) => GameObject.Find(name) ?? throw new Xunit.Sdk.XunitException("No active object " + name);

	public static T Get<T>(string name) where T : Component => Get(name).GetComponent<T>();

	public static string TextOf(string name) => Get<Text>(name).text;

	public static bool Active(string name) => GameObject.Find(name) != null;

	public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}

// The CDN stand-in (stubs/cdn/server.py) on a free loopback port, started once and stopped when the tests end.
public static class Cdn
{
	static readonly Lazy<string> root = new Lazy<string>(() =>
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Program.sln"))) dir = Path.GetDirectoryName(dir);
		TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Process server = Process.Start(new ProcessStartInfo("python3", $"stubs/cdn/server.py {port}") { WorkingDirectory = dir, RedirectStandardOutput = true });
		server.StandardOutput.ReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill(true);
		return "http://127.0.0.1:" + port;
	});

	public static string Root => root.Value;
}
