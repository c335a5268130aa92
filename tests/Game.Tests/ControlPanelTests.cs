/*
 * The server's web control panel is driven over HTTP. post sends a text body to /query on the
 * loopback address. login keeps the key the panel answers with. query adds that key as the cookie
 * field, then splits the answer at its first '_' into the next key and the page. Requests must run
 * one after another, because every answer replaces the key the next request sends. The last test
 * starts a separate server process with its own user directory and panel prefs, then stops it from
 * the panel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using Xunit;

/// <summary>
/// The web control panel of the dedicated server, as a browser uses it: every answer starts with
/// the key for the next request.
/// </summary>
public class ControlPanelTests
{
	/// <summary>
	/// One client is shared by all tests and all requests.
	/// </summary>
	private static readonly HttpClient http = new HttpClient();

	private string key = string.Empty;

	private static string post(int _port, string _body)
	{
		return http.PostAsync("http://127.0.0.1:" + _port + "/query", new StringContent(_body, Encoding.UTF8, "text/plain")).Result.Content.ReadAsStringAsync().Result;
	}

	// Sends the request with the session's key and keeps the next key.
	private string query(int _port, string _body)
	{
		string answer = post(_port, _body + "&cookie=" + key);
		// When the answer has no '_', IndexOf gives -1. Math.Max then leaves the key empty, and
		// the whole answer is returned, because -1 + 1 is 0.
		key = answer.Substring(0, Math.Max(0, answer.IndexOf('_')));
		return answer.Substring(answer.IndexOf('_') + 1);
	}

	private void login(int _port, string _password)
	{
		string answer = post(_port, "query=login&password=" + _password);
		// A good login answers with the key followed by one '_' and nothing else.
		Assert.EndsWith("_", answer);
		key = answer.TrimEnd('_');
	}

	[Fact]
	public void LoginRunsCommandsAndShowsTheirOutput()
	{
		TestGame.Server();
		int port = GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort);
		login(port, GamePrefs.GetString(EnumGamePrefs.ControlPanelPassword));
		Assert.Contains("id=\"entCommand\"", query(port, "query=panel"));
		// The command post answers with an empty page. The command runs on the next frame, and its
		// output line appears in the following clearConsole answer.
		Assert.Equal(string.Empty, query(port, "query=entCommand&entCommand=settime+2+8+15"));
		TestGame.Frames(1);
		Assert.Contains("Set time to " + GameUtils.DayTimeToWorldTime(2, 8, 15) + "<br>", query(port, "query=clearConsole"));
		// The page sends the command as an encoded form value.
		query(port, "query=entCommand&entCommand=settime%203%209%2030");
		TestGame.Frames(1);
		Assert.Contains("Set time to " + GameUtils.DayTimeToWorldTime(3, 9, 30) + "<br>", query(port, "query=clearConsole"));
	}

	[Fact]
	public void WrongPasswordAndUsedKeyAreRefused()
	{
		TestGame.Server();
		int port = GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort);
		// A wrong password gets plain text with no key.
		Assert.Equal("wrongPassword", post(port, "query=login&password=guess"));
		login(port, GamePrefs.GetString(EnumGamePrefs.ControlPanelPassword));
		// A key serves a single request: once refresh has used it, the saved key is answered with
		// the login form.
		string used = key;
		query(port, "query=command&command=refresh");
		Assert.StartsWith("sessionCheckExpired:<form id=\"loginForm\"", post(port, "query=clearConsole&cookie=" + used));
	}

	// The dedicated server as the README starts it; the shutdown command ends the process.
	[Fact]
	public void ShutdownFromThePanelEndsTheServer()
	{
		int port = TestGame.FreePort();
		string userDir = Directory.CreateTempSubdirectory("game-panel-").FullName;
		// Each pref line holds a type letter, the name and the value, separated by tabs.
		File.WriteAllText(userDir + "/PlayerPrefs.txt", "i\tControlPanelPort\t" + port + "\ns\tControlPanelPassword\tpaneltest\n");
		// The game port is a second free port, separate from the panel's.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + " -dedicated -gamename=PanelTest -port=" + TestGame.FreePort());
		start.Environment["GAME_USER_DIR"] = userDir;
		start.RedirectStandardOutput = true;
		using (Process server = Process.Start(start))
		{
			try
			{
				string line;
				// Output is read until the ready line appears or the stream ends. A null line
				// means the process ended first, which Assert.NotNull catches.
				while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("Dedicated server ready"))
				{
				}
				Assert.NotNull(line);
				// The rest of the output is read in the background so the redirected pipe keeps
				// draining while the test waits.
				server.StandardOutput.ReadToEndAsync();
				login(port, "paneltest");
				query(port, "query=entCommand&entCommand=shutdown");
				// The server has up to 30 seconds to exit after the shutdown command.
				Assert.True(server.WaitForExit(30000));
			}
			finally
			{
				// The process is killed if it is still running and then awaited before its user
				// directory is deleted.
				if (!server.HasExited)
				{
					server.Kill();
				}
				server.WaitForExit();
				Directory.Delete(userDir, true);
			}
		}
	}
}
