// Shared frame for the tests: one collection (the engine is global state), the server stand-in as a child process, a fresh save folder per test, and short ways to drive the host.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Server : IDisposable {
	public readonly string Host, Codes = Path.GetTempFileName();
	readonly Process p;
	readonly StringBuilder log = new StringBuilder();

	public Server() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Host = "127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		ProcessStartInfo si = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\"") { RedirectStandardOutput = true, UseShellExecute = false };
		si.Environment["TRUCK_SERVER"] = Host;
		si.Environment["TRUCK_CODES"] = Codes;
		File.WriteAllText(Codes, "WELCOME:100\n"); // an operator's list; the game cannot read an empty one
		p = Process.Start(si);
		p.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
		p.BeginOutputReadLine();
		using HttpClient c = new HttpClient();
		for (int i = 0; ; i++) {
			try { c.PostAsync("http://" + Host + "/ping", null).GetAwaiter().GetResult(); return; } catch { if (i > 200) throw; Thread.Sleep(50); }
		}
	}

	public string Log { get { lock (log) return log.ToString(); } }
	public void Dispose() { try { p.Kill(); } catch { } p.Dispose(); File.Delete(Codes); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<Server> { }

[Collection("game")]
public abstract class GameTest : IDisposable {
	protected readonly Server server;
	protected readonly string data;
	protected string output = "";

	protected GameTest(Server s) {
		server = s;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Environment.SetEnvironmentVariable("TRUCK_SERVER", s.Host);
		data = Directory.CreateTempSubdirectory("truck").FullName;
		Application.persistentDataPath = data;
		Application.platform = RuntimePlatform.WindowsPlayer;
		Commands.Pace = false;
	}

	public void Dispose() {
		EngineLoop.Reset();
		AppStore.SetPaidForTest(false);
		Directory.Delete(data, true);
	}

	protected void Begin(int scene) { output += Commands.Begin(scene); }

	protected string Do(params string[] lines) {
		string o = string.Concat(lines.Select(Commands.Run));
		output += o;
		return o;
	}

	// Runs frames until the condition holds, giving the server real time to answer.
	protected void Until(Func<bool> done, double seconds = 10) {
		Stopwatch w = Stopwatch.StartNew();
		while (!done()) {
			Assert.True(w.Elapsed.TotalSeconds < seconds, "timed out");
			Do("wait 0.05");
			Thread.Sleep(5);
		}
	}

	// Posts a form straight to the server stand-in and returns its answer.
	protected string Post(string page, params string[] kv) {
		Dictionary<string, string> f = new Dictionary<string, string>();
		for (int i = 0; i < kv.Length; i += 2) f[kv[i]] = kv[i + 1];
		using HttpClient c = new HttpClient();
		return c.PostAsync("http://" + server.Host + "/" + page, new FormUrlEncodedContent(f)).GetAwaiter().GetResult().Content.ReadAsStringAsync().GetAwaiter().GetResult();
	}

	protected static GameObject Get(string name) => Scenes.FindAny(name);
	protected static T Get<T>(string name) => Get(name).GetComponent<T>();
	protected static Transform[] Kids(string name) => Get(name).transform.Cast<Transform>().ToArray();
	protected static UILabel FindLabel(string text) => Get("UI Root").GetComponentsInChildren<UILabel>(true).First(l => l.text == text);
	protected static string Label(string name) => Get<UILabel>(name).text;
	protected static int Money => PlayerPrefs.GetInt("Money");

	protected static List<TruckUpgrades> Trucks() {
		return (List<TruckUpgrades>)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString("Trucks"))));
	}

	// Saves the money and the trucks owned (by vehicle type), the first selected.
	protected static void Own(int money, params TruckUpgrades[] trucks) {
		MemoryStream m = new MemoryStream();
		new BinaryFormatter().Serialize(m, trucks.ToList());
		if (trucks.Length > 0) PlayerPrefs.SetString("Trucks", Convert.ToBase64String(m.ToArray()));
		PlayerPrefs.SetInt("Money", money);
		PlayerPrefs.SetInt("SelectedVehicle", 0);
	}

	protected static TruckUpgrades T(int type, int tires = 0) => new TruckUpgrades { vehicleType = type, tires = tires };

	// The main menu with that money and trucks, settled.
	protected void Menu(int money, params TruckUpgrades[] trucks) {
		Own(money, trucks);
		Begin(1);
		Do("wait 0.5");
	}

	protected void Garage(int money, params TruckUpgrades[] trucks) {
		Menu(money, trucks);
		Do("click GarageButton", "wait 1");
	}

	// The level scene with a Rustbucket, settled.
	protected void Level() {
		Own(0, T(0));
		Begin(2);
		Do("wait 0.5");
	}

	// Puts the truck on the platform and drives it off, which starts the timer.
	protected void Drive() => Do("click playLevelButton", "wait 0.3", "push Truck 0 0 5", "wait 0.5");

	// Passes Meadow's two checkpoints and stops: the end screen opens a second later.
	protected void Arrive() => Do("enter CheckpointLine Truck", "enter CheckpointLine Truck", "push Truck 0 0 0", "wait 1.1");

	protected LevelStuff Stuff => Get<LevelStuff>("LevelStuff");

	protected static void Near(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 0.01f, a + " != " + b);

	// No exception logged. With no truck owned, a main menu button makes the garage roll back a part of the empty list, which throws as in the game.
	protected void Clean(bool noTruck = false) {
		int known = noTruck ? output.Split("Exception: ").Count(e => e.Contains("at VehicleEditor.revertParts")) : 0;
		Assert.True(EngineLoop.ExceptionCount == known, output);
	}
}
