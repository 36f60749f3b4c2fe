/*
 * Tests StdRemocon's INI reading and writing and Functions.SetIniToCombo, without a TV. Then
 * AquosCtrl is tested on a port, first with no port set at all and then with a TV that never
 * answers.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static AquosRemocon.Tests.Helpers;

namespace AquosRemocon.Tests
{
	public class StdRemoconTests
	{
		[Fact]
		public void SavedSettings_AreReadBackUnderTheirKeys()
		{
			// A fresh INI with no entries.
			Ini();
			StdRemocon.setSel(1, "BS", false, true);
			// Channel 2 of selector 1 is stored as CH15 (1*12+2+1); the trailing space in the
			// command is gone when it is read back.
			StdRemocon.setChannel(1, 2, "BS3", "BSCH0103 ", true);
			StdRemocon.setExt(0, "HDMI", "IAVD1", true);
			StdRemocon.setCOM("/dev/ttyS0");
			StdRemocon.setKeyCode(16, new[] { 160, 0, 0, 113 }, true);
			// memory only: ReadIniFile must bring the saved values back
			StdRemocon.setChannel(1, 2, "x", "x", false);
			StdRemocon.setKeyCode(16, new[] { 0, 0, 0, 0 }, false);
			StdRemocon.ReadIniFile();
			Assert.Contains("CH15=BS3\tBSCH0103", File.ReadAllText(General.sIniFile));
			Assert.Equal("BS", StdRemocon.getSelName(1));
			Assert.False(StdRemocon.getSelActive(1));
			Assert.Equal("BS3", StdRemocon.getChannelName(1, 2));
			Assert.Equal("BSCH0103", StdRemocon.getChannelCmd(1, 2));
			Assert.Equal("IAVD1", StdRemocon.getExtCmd(0));
			Assert.Equal("/dev/ttyS0", StdRemocon.sCOM);
			Assert.Equal(16, StdRemocon.getKeyCommand(160, 0, 0, 113));
			// Other modifier values than the saved ones do not match, giving -1.
			Assert.Equal(-1, StdRemocon.getKeyCommand(0, 0, 0, 113));
		}

		[Fact]
		public void MissingEntries_GiveActiveSelectorsNamed切替AndNoPort()
		{
			// CH01 has no tab, SEL4 is absent and there is no COM line.
			Ini("CH01=NoTab");
			StdRemocon.ReadIniFile();
			Assert.Equal("切替", StdRemocon.getSelName(4));
			Assert.True(StdRemocon.getSelActive(4));
			Assert.Equal("NoTab", StdRemocon.getChannelName(0, 0));
			Assert.Equal("", StdRemocon.getChannelCmd(0, 0));
			Assert.Equal("", StdRemocon.sCOM);
		}

		[Fact]
		public void SetIniToCombo_EndsAtTheFirstGapAndAnEntryWithoutTabIsEmpty()
		{
			OnUiThread(() =>
			{
				// EXT03 is missing, so EXT04 is never read; EXT02 has no tab.
				Ini("EXT01=入力1\tIAVD1", "EXT02=NoTab", "EXT04=入力4\tIAVD4");
				var combo = new ComboBox();
				Functions.SetIniToCombo(combo, General.keyExt, "00");
				Assert.Equal(2, combo.Items.Count);
				Assert.Equal("IAVD1", ((NameCommand)combo.Items[0]).sCommand);
				// Unlike CH01 above, an input entry without a tab loses its name as well.
				Assert.Equal("", ((NameCommand)combo.Items[1]).sName);
				Assert.Equal("", ((NameCommand)combo.Items[1]).sCommand);
			});
		}
	}

	public class AquosCtrlTests
	{
		[Fact]
		public void NoPort_SendsNothingUntilAPortIsGiven()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					// No COM line, so the window has no port.
					Ini();
					var form = new Form1();
					form.Show();
					System.Threading.Thread.Sleep(300);
					// The TV process prints each command it gets starting with a quote; none may
					// have arrived.
					Assert.Empty(tv.Lines.FindAll(l => l.StartsWith("'")));
					// as 設定's save does
					form.aquosCtrl.PortChange(tv.Path);
					form.SetButtons();
					WaitFor(() => Find<Label>(form, "LbVolume").Text == "20");
					Exit(form);
				}
			});
		}

		[Fact]
		public void SilentTv_TheTimeoutIsShownAsTheAnswer()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv(answer: false))
				{
					Ini();
					var form = new Form1();
					form.Show();
					// A second AquosCtrl on the silent pty; its answers still go to the form's
					// TxResp.
					var ctrl = new AquosCtrl(tv.Path);
					// a shorter wait, for several rounds: the race below shows in some of them
					Field<System.IO.Ports.SerialPort>(ctrl, "sport").ReadTimeout = 300;
					for (int i = 0; i < 10; i++)
					{
						// Emptying the response lets the wait below notice this round's answer.
						form.DspRespInfo = "";
						ctrl.Execute("POWR1", AquosMode.CommandFromForm1);
						// a request made while the command is in flight is discarded: the answer still goes to the main window
						System.Threading.Thread.Sleep(100);
						ctrl.Execute("VOLM?", AquosMode.CommandGetVolume);
						WaitFor(() => Find<TextBox>(form, "TxResp").Text.Length > 0);
						Assert.NotEqual("OK", Find<TextBox>(form, "TxResp").Text);
						// The next round starts only once the worker has given up on this request.
						WaitFor(() => Field<bool>(ctrl, "Idle"));
					}
					ctrl.Dispose();
					Exit(form);
				}
			});
		}
	}
}
