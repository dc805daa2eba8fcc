namespace Genetibase.Network
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	/// <summary>
	/// Dials a VPN connection to the remote access server at <see cref="Destination"/>, port 1723:
	/// sends the user name and password, each on a line, and reads back "OK" or a refusal.
	/// </summary>
	public class NuGenConnect : Component
	{
		private TcpClient _link;

		/// <summary>
		/// The name of the connection; no dial is made without one.
		/// </summary>
		public string EntryName { get; set; }

		/// <summary>
		/// The host name or address of the remote access server.
		/// </summary>
		public string Destination { get; set; }

		/// <summary>
		/// The user name that the server checks.
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// The password that the server checks.
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// When set, the events are raised on its thread, without waiting for it.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject { get; set; }

		/// <summary>
		/// Raised after a good dial.
		/// </summary>
		public event EventHandler Connected;

		/// <summary>
		/// Raised once when the link ends, by <see cref="Disconnect"/> or by the server.
		/// </summary>
		public event EventHandler Disconnected;

		/// <summary>
		/// Dials and waits for the server's answer; a failed dial throws <see cref="RasException"/>.
		/// </summary>
		public void Connect()
		{
			if (String.IsNullOrEmpty(EntryName))
			{
				throw new RasException("EntryName is empty.");
			}
			if (_link != null)
			{
				throw new RasException("A connection is already established.");
			}
			TcpClient link = new TcpClient();
			string answer;
			try
			{
				link.Connect(Destination, 1723);
				byte[] login = Encoding.UTF8.GetBytes(UserName + "\n" + Password + "\n");
				link.GetStream().Write(login, 0, login.Length);
				answer = new StreamReader(link.GetStream()).ReadLine();
			}
			catch (Exception ex) when (ex is SocketException || ex is IOException)
			{
				link.Close();
				throw new RasException(ex.Message);
			}
			if (answer != "OK")
			{
				link.Close();
				throw new RasException("The server refused the user name or password.");
			}
			_link = link;
			new Thread(Watch) { IsBackground = true }.Start(link);
			Raise(Connected);
		}

		/// <summary>
		/// Hangs up; with no link up it throws <see cref="RasException"/>.
		/// </summary>
		public void Disconnect()
		{
			TcpClient link = Interlocked.Exchange(ref _link, null);
			if (link == null)
			{
				throw new RasException("No connection is established.");
			}
			link.Client.Shutdown(SocketShutdown.Both);
		}

		private void Watch(object state)
		{
			TcpClient link = (TcpClient)state;
			try
			{
				while (link.GetStream().Read(new byte[1], 0, 1) > 0)
				{
				}
			}
			catch (IOException)
			{
				// The link was reset: it has ended all the same.
			}
			Interlocked.CompareExchange(ref _link, null, link);
			link.Close();
			Raise(Disconnected);
		}

		private void Raise(EventHandler handler)
		{
			if (handler == null)
			{
				return;
			}
			if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
			{
				SynchronizingObject.BeginInvoke(handler, new object[] { this, EventArgs.Empty });
			}
			else
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
