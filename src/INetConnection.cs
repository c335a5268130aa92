using System.Collections.Generic;

/// <summary>
/// One channel of a connection: packages queued here are written, framed and sent by the
/// connection; bytes received are appended to its reader stream and come back as packages.
/// </summary>
public interface INetConnection
{
	void AddToSendQueue(NetPackage _package);

	void FlushSendQueue();

	List<NetPackage> GetPackages();

	void AppendToReaderStream(byte[] _data, int _size);

	void Disconnect();

	bool IsDisconnected();
}
