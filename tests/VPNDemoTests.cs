namespace RasVPNdemo.Tests
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using Genetibase.Network;
	using Xunit;

	/// <summary>
	/// Drives the window as Main makes it, set through its grid, against the stand-in server.
	/// </summary>
	public class VPNDemoTests : IDisposable
	{
		private readonly Stubs.RasServer _server = new Stubs.RasServer("tester", "secret");
		private readonly VPNDemo _form = new VPNDemo();
		private readonly NuGenConnect _connect;

		public VPNDemoTests()
		{
			_server.Start();
			_form.Show();
			_connect = (NuGenConnect)((PropertyGrid)Find("propertyGrid1")).SelectedObject;
			_connect.Destination = "127.0.0.1";
			_connect.UserName = "tester";
			_connect.Password = "secret";
		}

		public void Dispose()
		{
			_server.Stop();
			// Stopping the server ends any open link, so a test left on line goes off line once
			// the watch thread sees the link end.
			WaitFor("OFF Line");
			_form.Dispose();
		}

		private Control Find(string name)
		{
			return _form.Controls.Find(name, false).Single();
		}

		private void Click(string name)
		{
			((Button)Find(name)).PerformClick();
		}

		private string[] Listed()
		{
			return ((ListBox)Find("_lb")).Items.Cast<string>().ToArray();
		}

		private void WaitFor(string text)
		{
			// Polls up to 500 times, 10 ms apart, pumping messages so work posted to the form's
			// thread can run; the assert then fails with the last text.
			for (int i = 0; i < 500 && Find("_lbl").Text != text; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.Equal(text, Find("_lbl").Text);
		}

		[Fact]
		public void StartShowsOffLineAndTheConnectionInTheGrid()
		{
			Assert.Equal("VPN Demo", _form.Text);
			Assert.Equal("OFF Line", Find("_lbl").Text);
			Assert.Equal("testConnect", _connect.EntryName);
		}

		[Fact]
		public void EstablishConnectionTurnsOnLineOrListsWhyNot()
		{
			_connect.Password = "wrong";
			Click("_btConn");
			_connect.Password = "secret";
			_connect.Destination = "127.0.0.2";
			Click("_btConn");
			_connect.Destination = "127.0.0.1";
			_connect.EntryName = "";
			Click("_btConn");
			// Each failure adds its message and then a "***" line.
			Assert.Equal(new[] { "The server refused the user name or password.", "***", "Connection refused", "***", "EntryName is empty.", "***" }, Listed());
			Assert.Equal("OFF Line", Find("_lbl").Text);
			_connect.EntryName = "testConnect";
			Click("_btConn");
			Assert.Equal("ON Line", Find("_lbl").Text);
			Assert.Equal(Color.LimeGreen, Find("_lbl").ForeColor);
			Click("_btConn");
			// Three failures filled indexes 0 to 5, so 6 holds the fourth click's message.
			Assert.Equal("A connection is already established.", Listed()[6]);
		}

		[Fact]
		public void BreakConnectionTurnsOffLineOrListsWhyNot()
		{
			Click("_btConn");
			WaitFor("ON Line");
			Click("_btDisconn");
			WaitFor("OFF Line");
			Assert.Equal(Color.Red, Find("_lbl").ForeColor);
			Click("_btDisconn");
			Assert.Equal(new[] { "No connection is established.", "***" }, Listed());
		}

		[Fact]
		public void ServerHangingUpTurnsOffLine()
		{
			Click("_btConn");
			WaitFor("ON Line");
			_server.Stop();
			WaitFor("OFF Line");
		}
	}
}
