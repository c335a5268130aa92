using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class ConnectionTests
{
	// The player id the client program's sign-in gives it.
	public const string cPlayerId = "76561197960265729";

	/// <summary>
	/// The test in the sign-in's place for one client: the login package it sends is taken here
	/// and the client gets what a passed login gives it (its name and id); the rest goes on.
	/// </summary>
	private class SignedIn : INetConnection
	{
		private readonly INetConnection connection;

		private readonly ClientInfo cInfo;

		public SignedIn(ClientInfo _cInfo)
		{
			cInfo = _cInfo;
			connection = _cInfo.netConnection[0];
			_cInfo.netConnection[0] = this;
		}

		public List<NetPackage> GetPackages()
		{
			List<NetPackage> packages = connection.GetPackages();
			if (packages.Exists(_p => _p is NetPackagePlayerLogin))
			{
				cInfo.playerId = cPlayerId;
				cInfo.playerName = "Tester";
			}
			return packages.FindAll(_p => !(_p is NetPackagePlayerLogin));
		}

		public void AddToSendQueue(NetPackage _package) => connection.AddToSendQueue(_package);

		public void FlushSendQueue() => connection.FlushSendQueue();

		public void AppendToReaderStream(byte[] _data, int _size) => connection.AppendToReaderStream(_data, _size);

		public void Disconnect() => connection.Disconnect();

		public bool IsDisconnected() => connection.IsDisconnected();
	}

	// A client's end that sends the server the given packages once.
	private class Sending : TestClient, INetConnection
	{
		public readonly List<NetPackage> ToSend = new List<NetPackage>();

		public new List<NetPackage> GetPackages()
		{
			List<NetPackage> packages = new List<NetPackage>(ToSend);
			ToSend.Clear();
			return packages;
		}
	}

	// The client connected to the server now (at most one is at a time here).
	private static ClientInfo client()
	{
		return Enumerable.Range(1, 50).Select(ConnectionManager.Instance.GetClientInfoForUnetConnectionId).FirstOrDefault(_c => _c != null);
	}

	// Runs the client program against the server while the server runs its frames; _onFrame sees
	// the connected client after each frame. Returns the client's exit code once it has left.
	private static int runClient(Action<ClientInfo> _onFrame, params string[] _args)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		start.ArgumentList.Add(typeof(NetClient).Assembly.Location);
		start.ArgumentList.Add("127.0.0.1");
		start.ArgumentList.Add(GamePrefs.GetInt(EnumGamePrefs.ServerPort).ToString());
		_args.ToList().ForEach(start.ArgumentList.Add);
		using (Process process = Process.Start(start))
		{
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			Stopwatch watch = Stopwatch.StartNew();
			while (!process.HasExited && watch.Elapsed.TotalSeconds < 90)
			{
				TestGame.Frames(1);
				Thread.Sleep(10);
				ClientInfo cInfo = client();
				if (cInfo != null)
				{
					_onFrame(cInfo);
				}
			}
			if (!process.HasExited)
			{
				process.Kill();
			}
			process.WaitForExit();
			// The client's folder (TestGame gives each run of the tests' assembly its own).
			Directory.Delete(Path.Combine(Path.GetTempPath(), "game-tests-" + process.Id), true);
			for (int i = 0; i < 100 && client() != null; i++)
			{
				TestGame.Frames(1);
				Thread.Sleep(10);
			}
			return process.ExitCode;
		}
	}

	[Fact]
	public void ClientBehindTheSignInEntersTheGameGetsItsPlayerSpawnedAndChunksSent()
	{
		TestGame.Server();
		World world = GameManager.Instance.World;
		ClientInfo signedIn = null;
		EntityPlayer player = null;
		bool aboveGround = false;
		int exitCode = runClient(delegate(ClientInfo _cInfo)
		{
			if (signedIn != _cInfo)
			{
				signedIn = _cInfo;
				new SignedIn(_cInfo);
			}
			if (player == null && _cInfo.entityId != -1)
			{
				player = (EntityPlayer)world.GetEntity(_cInfo.entityId);
				aboveGround = player.position.y > world.GetHeight(Utils.Fastfloor(player.position.x), Utils.Fastfloor(player.position.z));
			}
		});
		// The client got the chunks around its player, which stood on the ground; once it left,
		// its player was unloaded.
		Assert.Equal(0, exitCode);
		Assert.True(aboveGround);
		Assert.Null(client());
		Assert.Null(world.GetEntity(player.entityId));
	}

	[Fact]
	public void ServerKicksAClientWhoseTicketIsRefused()
	{
		TestGame.Server();
		List<string> log = new List<string>();
		UnityEngine.Application.LogCallback logged = delegate(string _text, string _trace, UnityEngine.LogType _type) { log.Add(_text); };
		UnityEngine.Application.logMessageReceived += logged;
		int exitCode = runClient(delegate { });
		UnityEngine.Application.logMessageReceived -= logged;
		Assert.Equal(2, exitCode);
		Assert.Contains(log, _line => _line.Contains("Kicking player") && _line.Contains("'" + cPlayerId + "'") && _line.Contains("authentication failed"));
		Assert.DoesNotContain(log, _line => _line.Contains("enters the game"));
	}

	[Theory]
	[InlineData("secret", true)]
	[InlineData("wrong", false)]
	public void ServerWithAPasswordLetsInOnlyAClientThatGivesIt(string _password, bool _letIn)
	{
		TestGame.Server();
		Steam.Network.Disconnect();
		Steam.Network.StartServers("secret");
		bool connected = false;
		int exitCode;
		try
		{
			exitCode = runClient(delegate { connected = true; }, _password);
		}
		finally
		{
			Steam.Network.Disconnect();
			Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
		}
		Assert.Equal(2, exitCode);
		Assert.Equal(_letIn, connected);
	}

	// A package meant for clients is not processed when a client sends it: this one would run its
	// command on the server as the server's own.
	[Fact]
	public void ServerIgnoresAPackageMeantForClientsThatAClientSends()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		ClientInfo cInfo = ConnectionManager.Instance.GetClientInfoForEntityId(player.entityId);
		Sending client = new Sending();
		cInfo.netConnection = new INetConnection[] { client, client };
		client.ToSend.Add(new NetPackageConsoleCmdClient("t 9000000", true) { Sender = cInfo });
		TestGame.Frames(1);
		Assert.True(player.world.worldTime < 9000000);
	}
}
