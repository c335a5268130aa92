/*
 * Batches outgoing packages into framed, optionally zipped byte blocks and sends them; also
 * reassembles incoming frames back into packages. Callers queue packages with AddToSendQueue, then
 * FlushSendQueue starts a writer task. The writer serialises each batch into a frame: a 4-byte
 * body length, a 1-byte compressed flag, a 2-byte package count, then the body. It moves each
 * finished frame into bufsToSend, which the SendAvailableData coroutine drains through callRPC.
 * Incoming bytes go to AppendToReaderStream, which starts a reader task that parses complete
 * frames into packages for GetPackages. Per-type counters, per-interval byte and package totals
 * and two 30-entry ring buffers record traffic for diagnostics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;

public class NetConnectionRPC : INetConnection
{
	/// <summary>
	/// Frames shorter than this go out in one send; longer frames are split into chunks of at most
	/// this many bytes.
	/// </summary>
	private const int c_maxBufSize = 1350;

	/// <summary>
	/// Seconds the send coroutine waits after a NoResources failure before trying again.
	/// </summary>
	private const float c_sendAvailableDataInterval = 0.5f;

	public volatile bool bDisconnected;

	private volatile int bytesPerSecondSent;

	private volatile int packagesPerSecondSent;

	private volatile int bytesPerSecondReceived;

	private volatile int packagesPerSecondReceived;

	private float recordStartTime;

	private ThreadManager.TaskInfo thread_CommWriter_ti;

	protected Stream writerStream;

	private ThreadManager.TaskInfo thread_CommReader_ti;

	protected Stream readerStream;

	/// <summary>
	/// Indexed by the package id cast to a byte, so every id must be below NetPackageType.Last.
	/// </summary>
	private int[] packagesPerTypeReceived = new int[(int)NetPackageType.Last];

	private int[] packagesPerTypeSent = new int[(int)NetPackageType.Last];

	private RingBuffer<SNetPackageInfo> rbLastPackagesSent = new RingBuffer<SNetPackageInfo>(30);

	private RingBuffer<SNetPackageInfo> rbLastPackagesReceived = new RingBuffer<SNetPackageInfo>(30);

	private object sendPackagesSyncObj = new object();

	/// <summary>
	/// Producers add here under sendPackagesSyncObj; the writer swaps this list with
	/// sendPackages_writer, so new packages can be queued while a batch is serialised.
	/// </summary>
	private List<NetPackage> sendPackages = new List<NetPackage>();

	private List<NetPackage> sendPackages_writer = new List<NetPackage>();

	private byte[] buffer_writer = new byte[4096];

	/// <summary>
	/// Holds one uncompressed frame body. A MemoryStream over a fixed array cannot grow, so a body
	/// over 10 MiB throws, and the writer's catch then disconnects.
	/// </summary>
	private MemoryStream streamCompressed_writer = new MemoryStream(new byte[10485760]);

	protected object receivedPackagesSyncObj = new object();

	protected List<NetPackage> receivedPackages = new List<NetPackage>();

	protected int estimatedSendStreamSize;

	protected int channel;

	protected ClientInfo cInfo;

	private INetworkClient netClient;

	private byte[] buffer_reader = new byte[4096];

	/// <summary>
	/// Holds the current incoming frame body; its length is also the limit for both the stated
	/// frame length and the unzipped size.
	/// </summary>
	private byte[] streamCompressed_reader = new byte[10485760];

	protected bool isServer;

	/// <summary>
	/// Finished frames waiting to be sent, oldest first; every access locks on the list itself.
	/// </summary>
	protected LinkedList<byte[]> bufsToSend = new LinkedList<byte[]>();

	protected byte[] buffer = new byte[4096];

	private byte[] sendChunkBuffer = new byte[c_maxBufSize];

	private static readonly List<NetPackage> EmptyPackageList = new List<NetPackage>();

	private static string sZipEntryName = "sdfdsf";

	/// <summary>
	/// Set once a frame header has been read but its body is still incomplete, so the next reader
	/// run skips straight to copying body bytes.
	/// </summary>
	private bool bInProgress;

	private int sw_writer_compLength;

	private int sw_writer_uncompLength;

	private int sw_writer_numPackages;

	private bool isNetReaderCompressed;

	private int netReaderPackageCount;

	private int netReaderPackageSize;

	private int netReaderLength;

	/// <summary>
	/// Number of body bytes of the current frame copied so far.
	/// </summary>
	private int netReaderLength_p;

	public NetConnectionRPC(int _channel, ClientInfo _clientInfo, INetworkClient _netClient)
	{
		channel = _channel;
		cInfo = _clientInfo;
		netClient = _netClient;
		// A connection that carries client info is the server side of the link.
		isServer = _clientInfo != null;
		readerStream = new MemoryStream(new byte[3145728]);
		// The stream keeps its preallocated 3 MiB array but starts with zero length.
		readerStream.SetLength(0L);
		writerStream = new MemoryStream(new byte[3145728]);
		writerStream.SetLength(0L);
		// The coroutine runs until disconnect, polling bufsToSend every frame.
		ThreadManager.StartCoroutine(SendAvailableData());
	}

	public void Disconnect()
	{
		bDisconnected = true;
	}

	public bool IsDisconnected()
	{
		return bDisconnected;
	}

	/// <summary>
	/// Swaps in a fresh list, so the caller owns the returned packages. When nothing is waiting,
	/// the shared static empty list is returned, and callers must not add to it.
	/// </summary>
	public List<NetPackage> GetPackages()
	{
		if (receivedPackages.Count == 0)
		{
			return EmptyPackageList;
		}
		lock (receivedPackagesSyncObj)
		{
			List<NetPackage> result = receivedPackages;
			receivedPackages = new List<NetPackage>();
			return result;
		}
	}

	public void AddToSendQueue(NetPackage _package)
	{
		lock (sendPackagesSyncObj)
		{
			sendPackages.Add(_package);
			// The estimate is reset to zero when the writer takes the batch, so it covers only
			// packages not yet serialised.
			estimatedSendStreamSize += _package.GetLength();
		}
	}

	public void AddToSendQueue(List<NetPackage> _packages)
	{
		lock (sendPackagesSyncObj)
		{
			sendPackages.AddRange(_packages);
			List<NetPackage>.Enumerator enumerator = _packages.GetEnumerator();
			while (enumerator.MoveNext())
			{
				estimatedSendStreamSize += enumerator.Current.GetLength();
			}
		}
	}

	public void FlushSendQueue()
	{
		lock (sendPackagesSyncObj)
		{
			// Starts a writer only if none is running; a zero timeout makes the check
			// non-blocking. A writer that is still running picks up new packages on its next loop.
			if (sendPackages.Count > 0 && (thread_CommWriter_ti == null || thread_CommWriter_ti.evStopped.WaitOne(0)))
			{
				thread_CommWriter_ti = ThreadManager.AddSingleTask(thread_CommWriter, null, null, true);
			}
		}
	}

	public int GetEstimatedSendStreamSize()
	{
		return estimatedSendStreamSize;
	}

	public void AppendToReaderStream(byte[] _data, int _size)
	{
		if (bDisconnected)
		{
			return;
		}
		using (ProfilerUsingFactory.Profile("AppendToReaderStream"))
		{
			lock (readerStream)
			{
				// Once everything has been consumed, the stream is emptied so it refills from
				// offset 0 instead of growing.
				if (readerStream.Length == readerStream.Position)
				{
					readerStream.SetLength(0L);
				}
				// The reader's position is saved and restored so it continues from where it
				// stopped, while the new data goes at the end.
				long position = readerStream.Position;
				using (ProfilerUsingFactory.Profile("AppendToReaderStream.02"))
				{
					readerStream.Seek(0L, SeekOrigin.End);
					readerStream.Write(_data, 0, _size);
					readerStream.Seek(position, SeekOrigin.Begin);
				}
			}
		}
		// Ensures a reader task is running to parse the bytes just appended.
		if (thread_CommReader_ti == null || thread_CommReader_ti.evStopped.WaitOne(0))
		{
			thread_CommReader_ti = ThreadManager.AddSingleTask(thread_CommReader, null, null, true);
		}
	}

	/// <summary>
	/// Reads frames until the stream runs dry or an error occurs, resuming a half-received frame
	/// across calls through bInProgress and netReaderLength_p.
	/// </summary>
	protected void thread_CommReader(ThreadManager.TaskInfo _threadInfo)
	{
		try
		{
			while (!bDisconnected)
			{
				lock (readerStream)
				{
					if (readerStream.Length == 0L)
					{
						return;
					}
					if (!bInProgress)
					{
						// The 7-byte header is read only at the start of a frame; the length is
						// checked against the body buffer.
						netReaderLength = NetworkUtils.ReadInt32(readerStream);
						if (netReaderLength < 0 || netReaderLength > streamCompressed_reader.Length)
						{
							throw new IOException(string.Format("Invalid package stream length {0}", netReaderLength));
						}
						isNetReaderCompressed = (NetworkUtils.ReadByte(readerStream) == 1);
						netReaderPackageCount = NetworkUtils.ReadUInt16(readerStream);
						if (netReaderPackageCount == 0)
						{
							return;
						}
						bInProgress = true;
					}
					// Copies whatever part of the body is available. For example, with length 1000
					// and 600 bytes present, netReaderLength_p becomes 600 and the run returns.
					// The next append then supplies the remaining 400.
					while (netReaderLength_p < netReaderLength && readerStream.Position < readerStream.Length)
					{
						netReaderLength_p += readerStream.Read(streamCompressed_reader, netReaderLength_p, netReaderLength - netReaderLength_p);
					}
					if (netReaderLength_p < netReaderLength)
					{
						return;
					}
					bInProgress = false;
					netReaderLength_p = 0;
					onReaderStreamFinished();
				}
				bytesPerSecondReceived += netReaderLength;
				packagesPerSecondReceived += netReaderPackageCount;
				// Decoding happens outside the readerStream lock, so network threads can keep
				// appending while packages are parsed.
				Stream stream = new MemoryStream(streamCompressed_reader, 0, netReaderLength);
				if (isNetReaderCompressed)
				{
					ZipInputStream zipInputStream = new ZipInputStream(stream);
					ZipEntry zipEntry = zipInputStream.GetNextEntry();
					MemoryStream memoryStream = new MemoryStream();
					int uncompressedLength = 0;
					int read;
					while ((read = zipInputStream.Read(buffer_reader, 0, buffer_reader.Length)) > 0)
					{
						uncompressedLength += read;
						// Caps the unzipped size at the buffer size so that a small compressed
						// frame cannot expand without limit.
						if (uncompressedLength > streamCompressed_reader.Length)
						{
							throw new IOException("Uncompressed package stream exceeds maximum size");
						}
						memoryStream.Write(buffer_reader, 0, read);
					}
					memoryStream.Position = 0L;
					// Closing the zip stream would otherwise also close the underlying stream.
					zipInputStream.IsStreamOwner = false;
					zipInputStream.Close();
					stream = memoryStream;
				}
				BinaryReader binaryReader = new BinaryReader(stream);
				// The header's package count, not the body length, decides how many packages are
				// parsed.
				while (netReaderPackageCount-- > 0)
				{
					long position = binaryReader.BaseStream.Position;
					NetPackage netPackage = NetPackage.Parse(binaryReader, cInfo);
					int packageSize = (int)(binaryReader.BaseStream.Position - position);
					if (onPackageReceived(netPackage.GetPackageId(), netPackage))
					{
						lock (receivedPackagesSyncObj)
						{
							receivedPackages.Add(netPackage);
						}
					}
					NetPackageType packageId = netPackage.GetPackageId();
					packagesPerTypeReceived[(int)((byte)packageId)]++;
					rbLastPackagesReceived.Add(new SNetPackageInfo(packageId, packageSize));
				}
			}
		}
		catch (Exception ex)
		{
			if (cInfo != null)
			{
				Log.Error(string.Format("[NET-Reader] Package parse error from client {0} on channel {1}", cInfo.playerId, channel));
			}
			else
			{
				Log.Error(string.Format("[NET-Reader] Package parse error from server on channel {0}", channel));
			}
			Log.Exception(ex);
			Disconnect();
		}
		// Reached only when the loop ends on disconnect or after an error; the returns inside the
		// loop skip this close.
		readerStream.Close();
	}

	/// <summary>
	/// Serialises queued packages into frames, one frame per loop iteration, until the queue is
	/// empty or the connection drops.
	/// </summary>
	protected void thread_CommWriter(ThreadManager.TaskInfo _threadInfo)
	{
		sendPackages_writer.Clear();
		try
		{
			while (!bDisconnected)
			{
				int pendingCount = 0;
				lock (sendPackagesSyncObj)
				{
					pendingCount = sendPackages.Count;
				}
				if (pendingCount == 0)
				{
					break;
				}
				lock (sendPackagesSyncObj)
				{
					// Double-buffer swap: the writer takes the filled list, and producers get the
					// cleared old one.
					List<NetPackage> previousWriter = sendPackages_writer;
					sendPackages_writer = sendPackages;
					sendPackages = previousWriter;
					sendPackages.Clear();
					estimatedSendStreamSize = 0;
				}
				int count = sendPackages_writer.Count;
				if (count == 0)
				{
					break;
				}
				streamCompressed_writer.Position = 0L;
				streamCompressed_writer.SetLength(0L);
				BinaryWriter binaryWriter = new BinaryWriter(streamCompressed_writer);
				int packageCount = 0;
				for (int i = 0; i < sendPackages_writer.Count; i++)
				{
					long position = binaryWriter.BaseStream.Position;
					sendPackages_writer[i].write(binaryWriter);
					int packageSize = (int)(binaryWriter.BaseStream.Position - position);
					packageCount++;
					NetPackageType packageId = sendPackages_writer[i].GetPackageId();
					packagesPerTypeSent[(int)((byte)packageId)]++;
					rbLastPackagesSent.Add(new SNetPackageInfo(packageId, packageSize));
				}
				sendPackages_writer.Clear();
				streamCompressed_writer.Position = 0L;
				// Bodies over 500 bytes are zipped into a single entry; smaller ones are sent raw
				// with flag 0.
				bool compress = streamCompressed_writer.Length > 500L;
				Stream stream = streamCompressed_writer;
				if (compress)
				{
					MemoryStream memoryStream = new MemoryStream();
					ZipOutputStream zipOutputStream = new ZipOutputStream(memoryStream);
					ZipEntry entry = new ZipEntry(sZipEntryName);
					zipOutputStream.PutNextEntry(entry);
					Utils.StreamCopy(streamCompressed_writer, zipOutputStream, buffer_writer, true);
					zipOutputStream.IsStreamOwner = false;
					zipOutputStream.Close();
					memoryStream.Position = 0L;
					stream = memoryStream;
				}
				bytesPerSecondSent += (int)stream.Length;
				packagesPerSecondSent += packageCount;
				// The header layout must match what thread_CommReader reads: int length, byte
				// flag, ushort count.
				NetworkUtils.Write(writerStream, (int)stream.Length);
				NetworkUtils.Write(writerStream, (byte)(compress ? 1 : 0));
				NetworkUtils.Write(writerStream, (ushort)packageCount);
				Utils.StreamCopy(stream, writerStream, buffer_writer, true);
				// Moves the finished frame into bufsToSend and empties writerStream for the next
				// frame.
				onWriterStreamFinished();
			}
		}
		catch (Exception ex)
		{
			if (cInfo != null)
			{
				Log.Error(string.Format("[NET] Package write error to client {0} on channel {1}", cInfo.playerId, channel));
			}
			else
			{
				Log.Error(string.Format("[NET] Package write error to server on channel {0}", channel));
			}
			Log.Exception(ex);
			Disconnect();
		}
	}

	protected void onWriterStreamFinished()
	{
		lock (bufsToSend)
		{
			// ToArray copies the frame, so writerStream can be reset at once under the same lock
			// that callRPC uses.
			LinkedListNode<byte[]> last = bufsToSend.AddLast(((MemoryStream)writerStream).ToArray());
			writerStream.SetLength(0L);
		}
	}

	protected void onReaderStreamFinished()
	{
		// Empties the reader stream once all of its bytes have been consumed, so later appends
		// start at offset 0.
		if (readerStream.Position == readerStream.Length)
		{
			readerStream.SetLength(0L);
		}
	}

	/// <summary>
	/// Returning false would keep a package out of GetPackages while still counting it; here every
	/// package is kept.
	/// </summary>
	protected bool onPackageReceived(NetPackageType _packageId, NetPackage _package)
	{
		return true;
	}

	/// <summary>
	/// Adds the counts into the caller's arrays rather than overwriting them. Both arrays must be
	/// at least as long as _packagesPerTypeReceived and no longer than the internal arrays.
	/// </summary>
	public void GetPackageTypes(int[] _packagesPerTypeReceived, int[] _packagesPerTypeSent, bool _reset)
	{
		for (int i = 0; i < _packagesPerTypeReceived.Length; i++)
		{
			_packagesPerTypeReceived[i] += packagesPerTypeReceived[i];
			_packagesPerTypeSent[i] += packagesPerTypeSent[i];
		}
		if (_reset)
		{
			Array.Clear(packagesPerTypeReceived, 0, packagesPerTypeReceived.Length);
			Array.Clear(packagesPerTypeSent, 0, packagesPerTypeSent.Length);
		}
	}

	public RingBuffer<SNetPackageInfo> GetLastPackagesSent()
	{
		return rbLastPackagesSent;
	}

	public RingBuffer<SNetPackageInfo> GetLastPackagesReceived()
	{
		return rbLastPackagesReceived;
	}

	/// <summary>
	/// Returns the totals gathered since the previous call, not values divided by time, and then
	/// starts a new recording period.
	/// </summary>
	public void GetStats(float _interval, out int _bytesPerSecondSent, out int _packagesPerSecondSent, out int _bytesPerSecondReceived, out int _packagesPerSecondReceived)
	{
		_bytesPerSecondSent = bytesPerSecondSent;
		_packagesPerSecondSent = packagesPerSecondSent;
		_bytesPerSecondReceived = bytesPerSecondReceived;
		_packagesPerSecondReceived = packagesPerSecondReceived;
		initRecord();
	}

	private void initRecord()
	{
		bytesPerSecondReceived = 0;
		packagesPerSecondReceived = 0;
		bytesPerSecondSent = 0;
		packagesPerSecondSent = 0;
		recordStartTime = Time.time;
	}

	[DebuggerHidden]
	public IEnumerator SendAvailableData()
	{
		// Starting at 0 lets the first send happen as soon as game time passes the interval.
		float lastFailTime = 0f;
		while (!bDisconnected)
		{
			float elapsed = Time.time - lastFailTime;
			// After a failure at Time.time 10, nothing is sent until Time.time exceeds 10.5.
			if (elapsed > c_sendAvailableDataInterval && bufsToSend.Count > 0)
			{
				try
				{
					if (!callRPC())
					{
						if (isServer)
						{
							Log.Warning("[NET] Sending to client {0} failed, retrying in {1}s on channel {2}", new object[] { cInfo.ToString(), c_sendAvailableDataInterval, channel });
						}
						else
						{
							Log.Warning("[NET] Sending to server failed, retrying in {0}s on channel {1}", new object[] { c_sendAvailableDataInterval, channel });
						}
						lastFailTime = Time.time;
					}
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
					Disconnect();
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Sends queued frames in order until the queue is empty and returns true. On NoResources it
	/// puts the unsent bytes back at the front and returns false.
	/// </summary>
	protected bool callRPC()
	{
		NetworkError error = NetworkError.Ok;
		using (ProfilerUsingFactory.Profile("callRPC"))
		{
			while (bufsToSend.Count > 0)
			{
				byte[] data;
				lock (bufsToSend)
				{
					if (bufsToSend.Count == 0)
					{
						break;
					}
					data = bufsToSend.First.Value;
					bufsToSend.RemoveFirst();
				}
				// Frames below the chunk limit are sent as one whole buffer.
				if (data.Length < c_maxBufSize)
				{
					if (!bDisconnected)
					{
						if (isServer)
						{
							error = cInfo.network.SendData(cInfo, channel, data);
						}
						else
						{
							error = netClient.SendData(channel, data);
						}
					}
					if (error != NetworkError.NoResources)
					{
						continue;
					}
					lock (bufsToSend)
					{
						// Re-adding at the front keeps the frame order when the retry happens.
						LinkedListNode<byte[]> last = bufsToSend.AddFirst(data);
					}
					return false;
				}
				// Larger frames are split into chunks; for example, 3000 bytes go as 1350, 1350
				// and 300.
				int offset = 0;
				while (offset < data.Length)
				{
					int chunkSize = Utils.FastMin(c_maxBufSize, data.Length - offset);
					// Full-size chunks reuse one buffer; a shorter last chunk gets an array of its
					// exact size, because the whole array is passed to SendData.
					byte[] chunk = sendChunkBuffer;
					if (chunkSize < c_maxBufSize)
					{
						chunk = new byte[chunkSize];
					}
					Array.Copy(data, offset, chunk, 0, chunkSize);
					if (!bDisconnected)
					{
						if (isServer)
						{
							error = cInfo.network.SendData(cInfo, channel, chunk);
						}
						else
						{
							error = netClient.SendData(channel, chunk);
						}
					}
					if (error == NetworkError.NoResources)
					{
						// The failed chunk and everything after it are requeued as one buffer. A
						// failure at offset 1350 of 3000 requeues 1650 bytes, which are later sent
						// as 1350 and 300.
						byte[] rest = new byte[data.Length - offset];
						Array.Copy(data, offset, rest, 0, data.Length - offset);
						lock (bufsToSend)
						{
							LinkedListNode<byte[]> last2 = bufsToSend.AddFirst(rest);
						}
						return false;
					}
					offset += chunkSize;
				}
			}
		}
		return true;
	}
}
