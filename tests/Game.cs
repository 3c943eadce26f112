using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the game through the host's scene, with a fresh saved game, and drives it by host commands.</summary>
	public static class Game
	{
		/// <summary>
		/// Kept between calls so that a start with _keepSave reopens the same save file, like a
		/// restart.
		/// </summary>
		public static string prefs;

		public static void start(string _language = "English", bool _keepSave = false)
		{
			// A new GUID-named file per start gives every test an empty save.
			if (!_keepSave)
				prefs = Path.Combine(Path.GetTempPath(), "th-test-" + Guid.NewGuid().ToString("N") + ".prefs");
			Environment.SetEnvironmentVariable("TH_PREFS", prefs);
			Environment.SetEnvironmentVariable("TH_LANGUAGE", _language);
			// Loopback port 9, so no test reaches an outside server; dateServer replaces this when
			// a test needs an answer.
			Environment.SetEnvironmentVariable("TH_WWW_SERVER", "http://127.0.0.1:9");
			Scene.build();
		}

		/// <summary>From a fresh start to the title screen.</summary>
		public static void toTitle(string _language = "English")
		{
			start(_language);
			run("wait 1", "key Escape", "wait 2");
			Assert.Equal(GameManager.STATE.title, GM.state);
		}

		/// <summary>Marks the first-visit game tips and the packages popup as seen, so that screens take input at once.</summary>
		public static void passTips()
		{
			for (int i = 0; i < GM.isGameTipPassed.Length; i++)
				GM.isGameTipPassed[i] = true;
			StarterPackageManager.instance.isCheckedNeverShowPackage = true;
		}

		/// <summary>From a fresh start through hero select (Novice) to the upgrade screen, tips passed.</summary>
		public static void toUpgrade()
		{
			toTitle();
			passTips();
			run("call GameManager onClassic", "wait 1", "call HeroScene onSelect", "wait 1");
			Assert.Equal(GameManager.STATE.upgrade, GM.state);
		}

		/// <summary>A web server on this machine that answers every request with the date (today's, or _date); TH_WWW_SERVER points at it.</summary>
		public static TcpListener dateServer(string _date = null)
		{
			// Port 0 lets the OS choose a free port; useServer reads back the port it was given.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Set before the accept loop starts, so the variable is already in place when this
			// returns.
			useServer(listener);
			Task.Run(() =>
			{
				// Stop on the listener makes AcceptTcpClient throw a SocketException, which ends
				// the loop quietly.
				try
				{
					while (true)
						using (var client = listener.AcceptTcpClient())
						{
							var stream = client.GetStream();
							// Only the request line is read; headers and body are ignored, and
							// "Connection: close" gives each request its own connection.
							new StreamReader(stream).ReadLine();
							// The "r" format is the RFC 1123 form that an HTTP Date header uses.
							var answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + (_date ?? DateTime.UtcNow.ToString("r")) + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
							stream.Write(answer, 0, answer.Length);
						}
				}
				catch (SocketException) { }
			});
			return listener;
		}

		/// <summary>Points the game's web requests at the server (again, after a restart).</summary>
		public static void useServer(TcpListener _server)
		{
			Environment.SetEnvironmentVariable("TH_WWW_SERVER", "http://127.0.0.1:" + ((IPEndPoint)_server.LocalEndpoint).Port);
		}

		public static string run(params string[] _commands)
		{
			// The commands run in the given order, since Join enumerates them; their outputs are
			// joined by newlines.
			return string.Join("\n", _commands.Select(Program.execute));
		}

		public static string screen { get { return Scene.show(); } }
		public static GameManager GM { get { return GameManager.instance; } }
		public static Player player { get { return Player.instance; } }

		/// <summary>No script threw while the game ran.</summary>
		public static void noErrors()
		{
			// The failure message lists every exception the engine recorded.
			Assert.True(Engine.exceptions.Count == 0, string.Join("\n", Engine.exceptions));
		}
	}
}
