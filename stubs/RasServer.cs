// A stand-in for the remote access (VPN) server that NuGenConnect dials, not a real one: one account,
// on 127.0.0.1 port 1723. Enter, or the end of input, stops it and closes every open link.
namespace Stubs
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	/// <summary>
	/// Serves the logins of one account until it is stopped.
	/// </summary>
	public class RasServer
	{
		private readonly string _userName;
		private readonly string _password;
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 1723);
		private readonly List<TcpClient> _links = new List<TcpClient>();

		/// <summary>
		/// Makes a server for the account given.
		/// </summary>
		public RasServer(string userName, string password)
		{
			_userName = userName;
			_password = password;
		}

		/// <summary>
		/// Starts listening.
		/// </summary>
		public void Start()
		{
			_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Stops listening and hangs up every open link.
		/// </summary>
		public void Stop()
		{
			_listener.Stop();
			lock (_links)
			{
				foreach (TcpClient link in _links)
				{
					link.Client.Shutdown(SocketShutdown.Both);
				}
				_links.Clear();
			}
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					new Thread(Serve) { IsBackground = true }.Start(_listener.AcceptTcpClient());
				}
			}
			catch (SocketException)
			{
				// Stop ended the listener.
			}
		}

		private void Serve(object state)
		{
			TcpClient link = (TcpClient)state;
			try
			{
				StreamReader reader = new StreamReader(link.GetStream());
				string userName = reader.ReadLine();
				bool accepted = userName == _userName && reader.ReadLine() == _password;
				Console.WriteLine("Login {0}: {1}", userName, accepted ? "accepted" : "refused");
				byte[] answer = Encoding.UTF8.GetBytes(accepted ? "OK\n" : "REFUSED\n");
				link.GetStream().Write(answer, 0, answer.Length);
				if (accepted)
				{
					lock (_links)
					{
						_links.Add(link);
					}
					while (reader.Read() >= 0)
					{
					}
					lock (_links)
					{
						_links.Remove(link);
					}
					Console.WriteLine("Hang-up {0}", userName);
				}
			}
			catch (IOException)
			{
				// The client went away mid-login.
			}
			link.Close();
		}

		/// <summary>
		/// Serves the account given as user name and password until Enter or the end of input.
		/// </summary>
		public static void Main(string[] args)
		{
			RasServer server = new RasServer(args[0], args[1]);
			server.Start();
			Console.WriteLine("Listening on 127.0.0.1:1723 for {0}; Enter stops.", args[0]);
			Console.ReadLine();
			server.Stop();
		}
	}
}
