using System;
using System.Collections;
using System.Net;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.Net;
using RaltaLia.Net.Info;

namespace RaltaLia.Examples
{
	/// <summary>
	/// The caller's part of the acquisition framework: a PAMS-like server on 127.0.0.1 answers each
	/// request of the TCP client with a frame, the router puts its blocks into the buffer of a
	/// dedicated provider, and an LVAcqClient hands the records to its UpdateData. Then the
	/// network information of this machine.
	/// </summary>
	static class AcquisitionExample
	{
		/// <summary>
		/// The provider of the 8540 records: each request goes to the server through the client.
		/// </summary>
		class PamsProvider : LVDedicatedAcqDataProvider
		{
			LVTcpClient mClient;
			LVAcqDataVirtualBuffer mBuffers;

			public PamsProvider(LVTcpClient client, LVAcqDataVirtualBuffer buffers)
			{
				mClient = client;
				mBuffers = buffers;
				InitDataReception(typeof(LVEms8540Data), 16);
			}

			protected override void InitDataReception(Type dataType, int bufferSize)
			{
				mDataBuffer = new LVAcqDataBuffer(dataType, bufferSize, true);
				mBuffers.AddBuffer(mDataBuffer);
			}

			protected override void RequestData()
			{
				mClient.Send(new byte[] { 1 });
			}
		}

		static LVTcpServer sServer;
		static int sRequests;

		public static int Run()
		{
			LVAcqDataVirtualBuffer buffers = new LVAcqDataVirtualBuffer();
			LVAcqDataRouter router = new LVAcqDataRouter(buffers);
			int port = LVTcpBase.FindAvailablePort();
			sServer = new LVTcpServer(1, OnRequest, delegate { }, OnError);
			sServer.Start("127.0.0.1", port);

			LVTcpClient client = new LVTcpClient(4096,
				delegate(LVTcpBase tcp, LVTcpClientArgs e) { router.ProcessData(e.DataBuffer, e.ByteCount); },
				OnError);
			ManualResetEvent connected = new ManualResetEvent(false);
			client.Connected += delegate { connected.Set(); };
			client.Connect("127.0.0.1", port);
			if (!connected.WaitOne(5000))
				return 1;
			Console.WriteLine("client connected to 127.0.0.1:" + port);

			int received = 0;
			ManualResetEvent done = new ManualResetEvent(false);
			LVAcqClient acq = new LVAcqClient("acquisition",
				delegate { return new PamsProvider(client, buffers); },
				delegate(LVAcqData[] data)
				{
					foreach (LVEms8540Data d in data)
						Console.WriteLine("UpdateData: speed {0} torque {1}", d[0], d[1]);
					received += data.Length;
					if (received >= 3)
						done.Set();
				});
			acq.ResumeThread();
			bool ok = done.WaitOne(5000);
			// The client's thread waits for a fourth answer that does not come: Exit wakes it.
			acq.Exit();
			client.Disconnect();
			for (int i = 0; i < 50 && sServer.ClientCount > 0; i++)
				Thread.Sleep(20);
			sServer.Stop();

			Console.WriteLine("host {0}, domain '{1}'", NetworkConfiguration.GetLocalHostName(), NetworkConfiguration.GetLocalDomainName());
			foreach (NetworkConfiguration.AdapterTCPIPSettings a in NetworkConfiguration.GetTCPIPSettings())
				for (int i = 0; i < a.Ips.Length; i++)
					Console.WriteLine("adapter {0} ({1}): {2} mask {3}", a.Id, a.MacAddress, a.Ips[i], a.SubnetMasks[i]);
			foreach (IPAddress ip in NetworkConfiguration.GetDNSServers())
				Console.WriteLine("DNS server " + ip);
			Console.WriteLine("local address for a server at localhost: " + NetworkConfiguration.GetLocalIPFromServerAddress("localhost"));
			return ok ? 0 : 1;
		}

		/// <summary>
		/// The server's side: the first three requests are answered with a frame holding an 8540
		/// block and an initialisation block (id 99) that the router ignores.
		/// </summary>
		static void OnRequest(LVTcpBase tcp, LVTcpClientArgs e)
		{
			if (++sRequests > 3)
				return;
			float speed = 1000 * sRequests, torque = 0.5f * sRequests;
			byte[] values = new byte[8];
			BitConverter.GetBytes(speed).CopyTo(values, 0);
			BitConverter.GetBytes(torque).CopyTo(values, 4);
			ArrayList frame = new ArrayList(new byte[] { 0, 0, 0, 4 + 8 + 4 + 2, 0, (byte)LVAcqDataType.Ems8540, 0, 8 });
			frame.AddRange(values);
			frame.AddRange(new byte[] { 0, 99, 0, 2, 7, 7 });
			Console.WriteLine("server sends: speed {0} torque {1}", speed, torque);
			sServer.Send(sServer.Clients, (byte[])frame.ToArray(typeof(byte)));
		}

		static void OnError(LVTcpBase tcp, Exception e)
		{
			Console.WriteLine(tcp.GetType().Name + " error handler: " + e.Message);
		}
	}
}
