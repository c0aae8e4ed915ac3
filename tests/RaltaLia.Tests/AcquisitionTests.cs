/*
 * Tests for the acquisition chain and its network helpers. Raw frames pass through LVAcqDataRouter
 * into the LVAcqDataBuffer held by a LVAcqDataVirtualBuffer. Buffers are drained by a provider or
 * by an LVAcqClient that calls back with the data. Other tests cover the ring buffer, driver
 * factories loaded into their own domain, TCP round trips on the loopback, and the choice of a
 * local address on a server's subnet. The static helpers Values, Frame and Block build the byte
 * layouts fed in, and they keep no state. Each test builds its own objects, and the TCP tests ask
 * for a free port every time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.Collections;
using RaltaLia.Net;
using RaltaLia.Net.Info;
using Xunit;

namespace RaltaLia.Tests
{
	/// <summary>
	/// The driver factory that LVAcqFactory finds in this assembly, after an abstract one that it
	/// must pass over; it tells the domain it lives in.
	/// </summary>
	public abstract class AbstractAcqFactory : MarshalByRefObject, IFactory
	{
		/// <summary>
		/// Reports the friendly name of whatever domain runs it, so a call through a remoting proxy
		/// names the domain the factory was created in. The other members return null; the tests
		/// only read this property.
		/// </summary>
		public string ComponentName { get { return AppDomain.CurrentDomain.FriendlyName; } }
		public object CreateInstance(Type interfaceType, object[] args) { return null; }
		public object GetInstanceOf(Type type) { return null; }
		public object CreateMultiInstance(Type interfaceType, int index, object[] args) { return null; }
		public object GetMultiInstanceOf(Type type, int index) { return null; }
	}

	/// <summary>
	/// Empty concrete subclass: the factory loader has to pick this type and pass over the abstract
	/// base.
	/// </summary>
	public class TestAcqFactory : AbstractAcqFactory
	{
	}

	public class AcquisitionTests
	{
		/// <summary>
		/// Eight bytes: the two floats in machine byte order, one after the other. This is the
		/// record the tests write into an LVEms8540Data buffer and read back as indexes 0 and 1.
		/// For example, Values(5, 6) is read back with [1] == 6f.
		/// </summary>
		static byte[] Values(float a, float b)
		{
			return BitConverter.GetBytes(a).Concat(BitConverter.GetBytes(b)).ToArray();
		}

		/// <summary>
		/// Holds LVEms8540Data records with a size argument of 4. With allow false, writes are
		/// dropped: BufferErrorPaths writes into such a buffer and still finds it empty.
		/// </summary>
		static LVAcqDataBuffer NewBuffer(bool allow = true)
		{
			return new LVAcqDataBuffer(typeof(LVEms8540Data), 4, allow);
		}

		/// <summary>
		/// Wraps a buffer given by the test through the protected mDataBuffer, skips reception
		/// setup, and counts every RequestData call. This lets tests see when the provider asks for
		/// more data.
		/// </summary>
		class BufferProvider : LVDedicatedAcqDataProvider
		{
			public int Requests;
			public BufferProvider(LVAcqDataBuffer buffer) { mDataBuffer = buffer; }
			protected override void InitDataReception(Type dataType, int bufferSize) { }
			protected override void RequestData() { Requests++; }
		}

		[Fact]
		public void ClientDeliversProviderDataOnlyAfterResume()
		{
			LVAcqDataBuffer buffer = NewBuffer();
			buffer.Write(Values(5, 6), 0, 8);
			ManualResetEvent initialized = new ManualResetEvent(false), updated = new ManualResetEvent(false);
			LVAcqData[] got = null;
			LVAcqClient client = new LVAcqClient(
				delegate { initialized.Set(); return new BufferProvider(buffer); },
				delegate(LVAcqData[] data) { got = data; updated.Set(); });
			// The provider delegate runs without any resume, but no update may arrive within 100
			// ms until ResumeThread is called.
			Assert.True(initialized.WaitOne(2000));
			Assert.False(updated.WaitOne(100));
			client.ResumeThread();
			Assert.True(updated.WaitOne(2000));
			client.Exit();
			// The single delivered record is the one written before the client started, so its
			// second float is 6.
			Assert.Equal(6f, ((LVEms8540Data)Assert.Single(got))[1]);
		}

		[Fact]
		public void SuspendBeforeTheProviderExistsDoesNotThrow()
		{
			ManualResetEvent release = new ManualResetEvent(false);
			// The provider delegate blocks until release is set, so SuspendThread runs while the
			// client has no provider yet. The test passes if neither Suspend nor Exit throws.
			LVAcqClient client = new LVAcqClient(delegate { release.WaitOne(); return new BufferProvider(NewBuffer()); }, delegate { });
			client.SuspendThread();
			release.Set();
			client.Exit();
		}

		[Fact]
		public void DedicatedProviderRequestsOnlyWhenEmptyAndRetries()
		{
			LVAcqDataBuffer buffer = NewBuffer();
			BufferProvider provider = new BufferProvider(buffer);
			buffer.Write(Values(1, 2), 0, 8);
			// Data is already waiting, so GetData returns the one record without issuing any
			// request.
			Assert.Single(provider.GetData(1000));
			Assert.Equal(0, provider.Requests);

			// On an empty buffer with a 10 ms timeout, the provider throws a plain Exception
			// carrying its timeout message. By then it has made exactly 3 requests.
			Exception e = Assert.Throws<Exception>(() => provider.GetData(10));
			Assert.Equal("Timeout dépassé", e.Message);
			Assert.Equal(3, provider.Requests);
		}

		[Fact]
		public void RingBufferOverwritesTheOldest()
		{
			// Capacity 3 with four writes: writing 4 replaces the oldest value, 1. The buffer
			// reads back 2, 3, 4, and then null once it is empty.
			LVRingBuffer ring = new LVRingBuffer(typeof(object), 3);
			for (int i = 1; i <= 4; i++)
				ring.Write(i);
			Assert.True(ring.IsFull());
			Assert.Equal(new object[] { 2, 3, 4, null }, new[] { ring.Read(), ring.Read(), ring.Read(), ring.Read() });
			Assert.True(ring.IsEmpty());
		}

		[Fact]
		public void BufferReadBlocksUntilWriteOrTimeout()
		{
			LVAcqDataBuffer buffer = NewBuffer();
			// Read on an empty buffer returns null when its timeout runs out.
			Assert.Null(buffer.Read(50));
			new Thread(() => { Thread.Sleep(50); buffer.Write(Values(3, 4), 0, 8); }).Start();
			// This Read blocks until the writer thread writes 50 ms later, then returns the record
			// whose first float is 3.
			Assert.Equal(3f, ((LVEms8540Data)buffer.Read(2000))[0]);
		}

		[Fact]
		public void BufferErrorPaths()
		{
			LVAcqDataBuffer buffer = NewBuffer(false);
			buffer.Write(Values(1, 1), 0, 8);
			Assert.True(buffer.IsEmpty());	// reception not opened yet
			// Unlike Read, ReadAll throws when its timeout runs out with nothing to return.
			Assert.Throws<Exception>(() => buffer.ReadAll(20));
			new Thread(() => { Thread.Sleep(50); buffer.Stop(); }).Start();
			Assert.Empty(buffer.ReadAll());	// Stop wakes the reader
			buffer.Write(Values(1, 1), 0, 8);
			Assert.True(buffer.IsEmpty());	// Stop closed the reception
		}

		/// <summary>
		/// Frame header: two zero bytes, then the total size of the blocks as a big-endian 16-bit
		/// value. For example, one 12-byte block gives the header 0,0,0,12 and a 16-byte frame.
		/// </summary>
		static byte[] Frame(params byte[][] blocks)
		{
			int size = blocks.Sum(b => b.Length);
			return new byte[] { 0, 0, (byte)(size >> 8), (byte)size }.Concat(blocks.SelectMany(b => b)).ToArray();
		}

		/// <summary>
		/// Block header: the id in byte 1 and the data length in byte 3, followed by the data. Only
		/// lengths up to 255 fit in this helper. Id 0 reaches the buffer added to the virtual
		/// buffer.
		/// </summary>
		static byte[] Block(int id, byte[] data)
		{
			return new byte[] { 0, (byte)id, 0, (byte)data.Length }.Concat(data).ToArray();
		}

		[Fact]
		public void RouterDispatchesWholeAndSplitFrames()
		{
			LVAcqDataVirtualBuffer buffers = new LVAcqDataVirtualBuffer();
			LVAcqDataBuffer buffer = NewBuffer();
			buffers.AddBuffer(buffer);
			LVAcqDataRouter router = new LVAcqDataRouter(buffers);

			// The block with id 99 carries 2 bytes and is skipped. Only the block with id 0
			// (values 1, 2) is stored. Total size is 6 + 12 = 18, so the frame is 22 bytes.
			byte[] whole = Frame(Block(99, new byte[] { 7, 7 }), Block(0, Values(1, 2)));
			router.ProcessData(whole, whole.Length);
			byte[] split = Frame(Block(0, Values(3, 4)), Block(0, Values(5, 6)));
			// The first 10 of 28 bytes are the frame header, the first block's header and 2 data
			// bytes. The router must keep that partial state until the next call completes both
			// blocks.
			router.ProcessData(split, 10);
			router.ProcessData(split.Skip(10).ToArray(), split.Length - 10);

			ArrayList read = buffer.ReadAll(0);
			// One record from the whole frame, then two from the split one: first floats 1, 3, 5.
			Assert.Equal(new[] { 1f, 3f, 5f }, read.Cast<LVEms8540Data>().Select(d => d[0]));
		}

		[Fact]
		public void RouterDropsBadFramesAndRecovers()
		{
			LVAcqDataVirtualBuffer buffers = new LVAcqDataVirtualBuffer();
			LVAcqDataBuffer buffer = NewBuffer();
			buffers.AddBuffer(buffer);
			LVAcqDataRouter router = new LVAcqDataRouter(buffers);

			byte[] badId = Frame(Block(0, Values(9, 9)));
			// A nonzero second header byte makes the router drop the whole frame, so its 9 never
			// reaches the buffer.
			badId[1] = 1;
			router.ProcessData(badId, badId.Length);
			byte[] cutHeader = Frame(Block(0, Values(9, 9)));
			// Six bytes end inside the block header, so nothing can be stored yet.
			router.ProcessData(cutHeader, 6);
			Assert.True(buffer.IsEmpty());
			router.ProcessData(cutHeader.Skip(6).ToArray(), cutHeader.Length - 6);	// the rest of the block header
			Assert.Equal(9f, ((LVEms8540Data)buffer.Read(0))[0]);

			byte[] good = Frame(Block(0, Values(8, 8)));
			// A normal frame after the bad and cut ones still parses, so the router recovered its
			// framing.
			router.ProcessData(good, good.Length);
			Assert.Equal(8f, ((LVEms8540Data)buffer.Read(0))[0]);
		}

		[Fact]
		public void FactoryCreatesTheDriverFactoryInItsOwnDomain()
		{
			// Given the test assembly's path, the result is a transparent proxy whose
			// ComponentName is the new domain's friendly name.
			IFactory factory = LVAcqFactory.CreateInstance(typeof(TestAcqFactory).Assembly.Location);
			Assert.True(RemotingServices.IsTransparentProxy(factory));
			Assert.Equal("RaltaLia.Tests", factory.ComponentName);
		}

		[Fact]
		public void TcpRoundTripOnLoopback()
		{
			int port = LVTcpBase.FindAvailablePort();
			byte[] atServer = null, atClient = null;
			ManualResetEvent serverGot = new ManualResetEvent(false), clientGot = new ManualResetEvent(false);
			ManualResetEvent connected = new ManualResetEvent(false), disconnected = new ManualResetEvent(false);
			// A connection that nothing answers is reported to the error handler.
			ManualResetEvent refused = new ManualResetEvent(false);
			// Nothing listens on the fresh port, so the third constructor argument, the error
			// handler, must be called within 2 s.
			new LVTcpClient(64, (tcp, e) => { }, (tcp, e) => refused.Set()).Connect("127.0.0.1", port);
			Assert.True(refused.WaitOne(2000));
			// The first argument caps the server at one client. Then come the receive, connection
			// and error handlers.
			LVTcpServer server = new LVTcpServer(1,
				(tcp, e) => { atServer = e.DataBuffer.Take(e.ByteCount).ToArray(); serverGot.Set(); },
				socket => { }, (tcp, e) => { });
			server.Start("127.0.0.1", port);
			LVTcpClient client = new LVTcpClient(64,
				(tcp, e) => { atClient = e.DataBuffer.Take(e.ByteCount).ToArray(); clientGot.Set(); },
				(tcp, e) => { });
			client.Connected += delegate { connected.Set(); };
			client.Disconnected += delegate { disconnected.Set(); };
			client.Connect("127.0.0.1", port);
			Assert.True(connected.WaitOne(2000));

			// Each side copies only ByteCount bytes of its receive buffer, which is all that was
			// sent.
			client.Send(new byte[] { 1, 2, 3 });
			Assert.True(serverGot.WaitOne(2000));
			Assert.Equal(new byte[] { 1, 2, 3 }, atServer);
			Assert.Equal(1, server.ClientCount);
			server.Send(server.Clients, new byte[] { 4, 5 });
			Assert.True(clientGot.WaitOne(2000));
			Assert.Equal(new byte[] { 4, 5 }, atClient);
			// A second client is over the server's maximum of one: its connection is closed.
			ManualResetEvent overClosed = new ManualResetEvent(false);
			LVTcpClient over = new LVTcpClient(64, (tcp, e) => { }, (tcp, e) => { });
			over.Disconnected += delegate { overClosed.Set(); };
			// This third client connection, the second one open at the server, exceeds its limit
			// of one, so the server closes it and Disconnected fires.
			over.Connect("127.0.0.1", port);
			Assert.True(overClosed.WaitOne(2000));

			// Stopping the server must also drop the connected client, which raises its
			// Disconnected.
			server.Stop();
			Assert.True(disconnected.WaitOne(2000));
			Assert.False(server.IsRunning);
		}

		[Fact]
		public void TcpClientWithItsHandlerBusyWaitsWhenItsBufferIsFull()
		{
			int port = LVTcpBase.FindAvailablePort();
			List<byte> got = new List<byte>();
			Exception error = null;
			ManualResetEvent connected = new ManualResetEvent(false);
			LVTcpServer server = new LVTcpServer(1, (tcp, e) => { }, socket => connected.Set(), (tcp, e) => { });
			server.Start("127.0.0.1", port);
			// A 4-byte receive buffer and a handler that holds each call for 300 ms. While the
			// first 2 bytes are being handled, the next 4 must wait for a free buffer rather than
			// raise an error.
			LVTcpClient client = new LVTcpClient(4,
				(tcp, e) => { lock (got) got.AddRange(e.DataBuffer.Take(e.ByteCount)); Thread.Sleep(300); },
				(tcp, e) => error = e);
			client.Connect("127.0.0.1", port);
			Assert.True(connected.WaitOne(2000));
			server.Send(server.Clients, new byte[] { 1, 2 });
			Thread.Sleep(100);
			// These fill the second buffer while the handler still holds the first.
			server.Send(server.Clients, new byte[] { 3, 4, 5, 6 });
			// Polls for up to 100 × 20 ms = 2 s until all six bytes have arrived.
			for (int i = 0; i < 100 && got.Count < 6; i++)
				Thread.Sleep(20);
			Assert.Null(error);
			lock (got) Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, got);
			server.Stop();
		}

		[Fact]
		public void LocalAddressOnTheServersSubnet()
		{
			// GetTCPIPSettings returns a mixed collection, so OfType keeps only the adapter
			// entries.
			List<NetworkConfiguration.AdapterTCPIPSettings> adapters = NetworkConfiguration.GetTCPIPSettings()
				.OfType<NetworkConfiguration.AdapterTCPIPSettings>().ToList();
			Assert.All(adapters, a => Assert.Equal(a.Ips.Length, a.SubnetMasks.Length));
			int i = 0;
			// The predicate assigns i as it runs, and FirstOrDefault stops at the first match.
			// Afterwards i holds the index of the first non-Any address of the chosen adapter.
			NetworkConfiguration.AdapterTCPIPSettings adapter = adapters.FirstOrDefault(a => (i = Array.FindIndex(a.Ips, ip => !ip.Equals(IPAddress.Any))) >= 0);
			// The test is skipped for a mask ending in 255, because that subnet has no other host
			// to build.
			if (adapter != null && adapter.SubnetMasks[i].GetAddressBytes()[3] != 255)
			{
				// Another host on the same subnet: the last byte differs in its lowest bit.
				byte[] server = adapter.Ips[i].GetAddressBytes();
				server[3] ^= 1;
				Assert.Equal(adapter.Ips[i], NetworkConfiguration.CheckHostServerSubnet(adapters, new[] { new IPAddress(server) }));
			}
			// An adapter with no addresses is passed over for the next one.
			NetworkConfiguration.AdapterTCPIPSettings none = new NetworkConfiguration.AdapterTCPIPSettings(), lan = new NetworkConfiguration.AdapterTCPIPSettings();
			lan.Ips = new[] { IPAddress.Parse("192.168.1.5") };
			lan.SubnetMasks = new[] { IPAddress.Parse("255.255.255.0") };
			Assert.Equal(lan.Ips[0], NetworkConfiguration.CheckHostServerSubnet(new List<NetworkConfiguration.AdapterTCPIPSettings> { none, lan }, new[] { IPAddress.Parse("192.168.1.9") }));
			// The loopback is no adapter: nothing matches and the loopback fallback is returned.
			Assert.Equal("127.0.0.1", NetworkConfiguration.GetLocalIPFromServerAddress("localhost"));
		}
	}
}
