/*
 * Builds a separate server project with the dotnet CLI, starts it as a child process on a free
 * loopback port with a temp files folder of its own, and waits for it to print "listening". The
 * xUnit class fixture makes one such process for all tests in GameServerTests and disposes it
 * after them, killing the process tree and deleting the folder. Each test resets the engine loop,
 * points the game at the process through the GAME_SERVER_URL environment variable, runs frames
 * with RunUntil until an answer arrives, and clears the variable in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using aeJson;
using UnityEngine;
using Xunit;

namespace Tests.Server
{
	/// <summary>
	/// The game server stand-in (stubs/GameServer), built and run as its own process on a free
	/// loopback port, with a download folder of its own. The game reaches it through GAME_SERVER_URL.
	/// </summary>
	public sealed class GameServerProcess : IDisposable
	{
		/// <summary>
		/// Base address built from the loopback IP and the chosen port, ending in a slash.
		/// </summary>
		public readonly string Url;
		/// <summary>
		/// Passed to the server as its second argument; Dispose deletes it with all contents.
		/// </summary>
		public readonly string FilesDir;
		readonly Process m_process;

		/// <summary>
		/// CallerFilePath fills in this source file's path at the call site, giving the start point
		/// for the upward search for the work tree.
		/// </summary>
		static string ThisFile([CallerFilePath] string path = null)
		{
			return path;
		}

		public GameServerProcess()
		{
			// The work tree: the folder above this file that holds Game.slnx.
			string root = Path.GetDirectoryName(ThisFile());
			while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
			// With --artifacts-path the build output lands under this folder, which fixes the
			// bin/GameServer/debug path used to start the dll below.
			string artifacts = Path.Combine(AppContext.BaseDirectory, "gameserver");
			// Run asserts a zero exit code, so a failed build fails the fixture before any test
			// runs.
			Run("build \"" + Path.Combine(root, "stubs", "GameServer", "GameServer.csproj") + "\" --artifacts-path \"" + artifacts + "\" -nologo -v q", null);

			FilesDir = Path.Combine(Path.GetTempPath(), "gameserver-files-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(FilesDir);

			// Binding port 0 makes the OS pick a free port; the probe is stopped again so the
			// server can bind that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";

			// Completed by the first stdout line containing "listening"; TrySetResult ignores
			// later matches.
			TaskCompletionSource<bool> listening = new TaskCompletionSource<bool>();
			m_process = Start("\"" + Path.Combine(artifacts, "bin", "GameServer", "debug", "GameServer.dll") + "\" " + port + " \"" + FilesDir + "\"",
				line => { if (line != null && line.Contains("listening")) listening.TrySetResult(true); });
			// If no such line comes within 30 s, the constructor fails and so does every test in
			// the class.
			Assert.True(listening.Task.Wait(TimeSpan.FromSeconds(30)), "the stand-in did not start");
		}

		/// <summary>
		/// Starts dotnet with both streams redirected and read asynchronously; stderr lines are
		/// dropped, and each stdout line, including the null sent at end of stream, goes to
		/// on_line.
		/// </summary>
		static Process Start(string args, Action<string> on_line)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", args) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			Process process = Process.Start(info);
			process.OutputDataReceived += (s, e) => { if (on_line != null) on_line(e.Data); };
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			return process;
		}

		/// <summary>
		/// Blocks until the command exits; a nonzero exit code fails the assertion, whose message
		/// names the arguments.
		/// </summary>
		static void Run(string args, Action<string> on_line)
		{
			using (Process process = Start(args, on_line))
			{
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, "dotnet " + args + " failed");
			}
		}

		/// <summary>
		/// Kill(true) ends the whole process tree, and the wait makes sure it has exited before its
		/// folder is deleted.
		/// </summary>
		public void Dispose()
		{
			m_process.Kill(true);
			m_process.WaitForExit();
			m_process.Dispose();
			Directory.Delete(FilesDir, true);
		}
	}

	/// <summary>
	/// The shared collection keeps these tests from running in parallel with other tests that use
	/// the global frame loop and singletons.
	/// </summary>
	[Collection("EngineLoop")]
	public class GameServerTests : IClassFixture<GameServerProcess>
	{
		readonly GameServerProcess m_server;

		public GameServerTests(GameServerProcess server)
		{
			m_server = server;
		}

		/// <summary>
		/// Records whichever callback the request makes, so a test can check data and error after
		/// the request ends.
		/// </summary>
		class Response : aeHttpResponseBase
		{
			public aeJsonData data;
			public string error;
			public void OnSuccess(aeJsonData data) { this.data = data; }
			public void OnError(string error) { this.error = error; }
		}

		/// <summary>
		/// RunUntil polls error turning non-null as the sign that the sequence finished.
		/// </summary>
		class SequencerCallback : AppHttpSequencerCallback
		{
			public string error;
			public void RequestDone(string error, object data) { this.error = error; }
		}

		/// <summary> Runs frames until done() or 20 s. </summary>
		static void RunUntil(Func<bool> done)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed < TimeSpan.FromSeconds(20))
			{
				EngineLoop.RunFrame();
				Thread.Sleep(1);
			}
			// The final done() check fails the test when the 20 s run out without an answer.
			Assert.True(done(), "no answer in time");
		}

		[Fact]
		public void LoginThroughTheSequencerStoresTheUserKeyAndTheSession()
		{
			// The start as the Player runs it: the first scene makes the application manager, which
			// opens the local DB, makes the player data and runs the sequencer each frame.
			EngineLoop.Reset();
			EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
			// Registers a scene for every room below RoomMax, each built from the
			// App<room>SceneSetting type found in the game's assembly.
			for (var room = (AppApplicationManager.eRoom)0; room < AppApplicationManager.eRoom.RoomMax; room++)
			{
				Type setting = typeof(AppSceneSetting).Assembly.GetType("App" + room + "SceneSetting");
				EngineLoop.RegisterScene(room.ToString(), () => new GameObject(setting.Name).AddComponent(setting));
			}
			EngineLoop.LoadSceneNow(AppApplicationManager.eRoom.Caution.ToString());
			EngineLoop.Run(3);
			// Set only around the request and cleared in finally, so later tests do not inherit
			// the override.
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.Url);
			try
			{
				SequencerCallback callback = new SequencerCallback();
				AppHttpSequencer sequencer = AppHttpSequencer.GetInstance();
				Assert.True(sequencer.RequestStart(callback, new AppRequestLogin(), AppHttpSequencer.eSequenceType.AtFirst));
				RunUntil(() => callback.error != null);

				// The login result is checked in three places: the net data container, the
				// net_data row in the local DB, and the Cookie header kept for later requests.
				Assert.Equal("S0000", callback.error);
				AppNetDataContainer net = AppNetDataContainer.GetInstance();
				Assert.Equal("0123456789abcdef0123456789abcdef", net.GetUserKey());
				Assert.Equal("100000001", net.GetPlayerId());
				Assert.Equal("0123456789abcdef0123456789abcdef", aeLocalDb.aeLocalDbManager.GetInstance().Select(null, "net_data", null, null, null)[0]["user_key"]);
				Assert.Equal("session_id=" + net.GetSessionId(), aeHttpRequestManager.GetInstance().GetSustainHeader()["Cookie"]);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			}
		}

		[Fact]
		public void AuthRequestGetsTokensThenABareSuccessWithTheSessionCookie()
		{
			EngineLoop.Reset();
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.Url);
			try
			{
				Response response = new Response();
				aeHttpRequestAuthBase request = new aeHttpRequestAuthBase();
				request.Create(response, "index.php/no/data_file", new Dictionary<string, object> { { "session_id", "" } });
				RunUntil(request.IsEnd);

				Assert.Null(response.error);
				// A bare success: the response data has no entries.
				Assert.Equal(0, response.data.Count);
				aeHttpRequestManager manager = aeHttpRequestManager.GetInstance();
				Assert.Equal("stand-in-access-token", manager.GetAuthAccessToken());
				Assert.Equal("stand-in-refresh-token", manager.GetAuthRefreshToken());
				Assert.Equal(3600, manager.GetAuthExpiresIn());
				Assert.StartsWith("session_id=", manager.GetSustainHeader()["Cookie"]);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			}
			// With the variable cleared, the URL getter returns its built-in address again.
			Assert.Equal("https://api.game-server.example/", aeHttpRequestManager.GetGameServerURL());
		}

		[Fact]
		public void ThePurchaseRequestIsRefusedWhateverItHolds()
		{
			EngineLoop.Reset();
			// A fresh folder per run, so no files are shared with other tests.
			EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
			EngineLoop.RegisterScene("Caution", () => new GameObject("setting").AddComponent<AppCautionSceneSetting>());
			EngineLoop.LoadSceneNow("Caution");
			EngineLoop.Run(3);
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.Url);
			try
			{
				SequencerCallback callback = new SequencerCallback();
				AppProductBuyRequest request = new AppProductBuyRequest();
				request.SetProductKey("diamond_100");
				request.SetPurchaseInfo("{\"orderId\":\"1\"}");
				Assert.True(AppHttpSequencer.GetInstance().RequestStart(callback, request, AppHttpSequencer.eSequenceType.Default));
				RunUntil(() => callback.error != null);
				// The refusal arrives as the error string handed to RequestDone.
				Assert.Equal("E9110", callback.error);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			}
		}
	}
}
