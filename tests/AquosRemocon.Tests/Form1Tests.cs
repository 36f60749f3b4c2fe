/*
 * Tests the main window against a python3 process listening on a pty, all starting from the shared
 * Channels INI. Each test starts Form1 on the UI thread and clicks a button or feeds KeyInput. It
 * then waits with Done until AquosCtrl is idle and checks which commands the TV process printed
 * (tv.Got) and what the window shows. Exit ends every test through the tray menu.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static AquosRemocon.Tests.Helpers;

namespace AquosRemocon.Tests
{
	public class Form1Tests
	{
		/// <summary>
		/// Three selectors, the third inactive, plus two inputs and three hotkeys; CH13 is channel
		/// 1 of the second selector (1*12+0+1).
		/// </summary>
		static readonly string[] Channels = {
			"SEL1=地デジ\tTrue", "SEL2=BS\tTrue", "SEL3=CS\tFalse",
			"CH01=NHK\tDCCH0011", "CH02=Eテレ\tDCCH0021", "CH13=BS1\tBSCH0101",
			"EXT01=入力1\tIAVD1", "EXT02=入力2\tIAVD2",
			"KEY01=0\t0\t162\t112", "KEY13=0\t0\t0\t120", "KEY17=160\t0\t0\t113" };

		/// <summary>
		/// The pixel at (8,8) tells the selectors apart: blue, green (0,160,0) or red.
		/// </summary>
		static int IconColor(Form1 form)
		{
			return form.Icon.ToBitmap().GetPixel(8, 8).ToArgb();
		}

		[Fact]
		public void Start_LabelsTheButtonsFromTheIniAndShowsTheTvsVolume()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					Assert.Equal("地デジ", Find<Button>(form, "BtnSel1").Text);
					Assert.False(Find<Button>(form, "BtnSel3").Visible);
					// SEL4 is absent, so its button gets the default name.
					Assert.Equal("切替", Find<Button>(form, "BtnSel4").Text);
					Assert.Equal("NHK", Find<Button>(form, "BtnCh01").Text);
					Assert.Equal(2, Find<ComboBox>(form, "CbExt").Items.Count);
					// The volume the TV process answers to the start-up query.
					Assert.Equal("20", Find<Label>(form, "LbVolume").Text);
					Exit(form);
				}
			});
		}

		[Fact]
		public void ChannelButton_SendsItsCommandAndShowsTheAnswer()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					Find<Button>(form, "BtnCh02").PerformClick();
					Done(form);
					Assert.True(tv.Got("DCCH0021"));
					// TxSend shows the sent command in brackets, and TxResp shows the TV's answer.
					Assert.Equal("[DCCH0021]", Find<TextBox>(form, "TxSend").Text);
					Assert.Equal("OK", Find<TextBox>(form, "TxResp").Text);
					Exit(form);
				}
			});
		}

		[Fact]
		public void Selector_ChoosesTheChannelsAndTheIcon()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					Assert.Equal(Color.Blue.ToArgb(), IconColor(form));
					Find<Button>(form, "BtnSel2").PerformClick();
					Assert.Equal("BS1", Find<Button>(form, "BtnCh01").Text);
					Assert.Equal(Color.FromArgb(0, 160, 0).ToArgb(), IconColor(form));
					Find<Button>(form, "BtnCh01").PerformClick();
					Done(form);
					Assert.True(tv.Got("BSCH0101"));
					Exit(form);
				}
			});
		}

		[Fact]
		public void ExternalInput_SendsTheChosenCommand()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					var combo = Find<ComboBox>(form, "CbExt");
					combo.SelectedIndex = 1;
					// SelectionChangeCommitted is raised only by a user's choice
					typeof(Form1).GetMethod("CbExt_SelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { combo, EventArgs.Empty });
					Done(form);
					Assert.True(tv.Got("IAVD2"));
					Exit(form);
				}
			});
		}

		[Fact]
		public void Volume_StepsFromTheShownValueWithin0To60()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					Find<Button>(form, "BtnVolUp").PerformClick();
					Done(form);
					// The step starts from the shown 20, giving 21.
					Assert.True(tv.Got("VOLM21"));
					Assert.Equal("21", Find<Label>(form, "LbVolume").Text);
					// SetVolume changes the shown value; 60 plus one stays 60, and 0 minus one
					// stays 0.
					form.SetVolume = 60;
					Find<Button>(form, "BtnVolUp").PerformClick();
					Done(form);
					Assert.True(tv.Got("VOLM60"));
					form.SetVolume = 0;
					Find<Button>(form, "BtnVolDown").PerformClick();
					Done(form);
					Assert.True(tv.Got("VOLM0"));
					Assert.Equal("0", Find<Label>(form, "LbVolume").Text);
					Exit(form);
				}
			});
		}

		[Fact]
		public void ChannelUpDown_SendChupAndChdw()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					Find<Button>(form, "BtnChUp").PerformClick();
					Done(form);
					Find<Button>(form, "BtnChDown").PerformClick();
					Done(form);
					Assert.True(tv.Got("CHUP") && tv.Got("CHDW"));
					Exit(form);
				}
			});
		}

		[Fact]
		public void Hotkeys_ActPerKeyMode()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					// the hook calls from a thread of its own
					new Thread(() => form.KeyInput(0, 0, 162, 112)).Start();
					// The command is sent from another thread, so the UI is pumped until the TV
					// has it.
					WaitFor(() => tv.Got("DCCH0011"));
					Done(form);
					form.KeyInput(0, 0, 0, 120);
					Done(form);
					// KEY13 (command 12) raises the volume from 20 to 21.
					Assert.True(tv.Got("VOLM21"));
					// チャンネル切替 goes to the next active selector, over the inactive third
					form.KeyInput(160, 0, 0, 113);
					Assert.Equal("BS1", Find<Button>(form, "BtnCh01").Text);
					form.KeyInput(160, 0, 0, 113);
					Assert.Equal(Color.Red.ToArgb(), IconColor(form));
					// In KeyThrow mode the same hotkey changes nothing.
					StdRemocon.kMode = KeyMode.KeyThrow;
					form.KeyInput(160, 0, 0, 113);
					Assert.Equal(Color.Red.ToArgb(), IconColor(form));
					StdRemocon.kMode = KeyMode.KeyDirect;
					// A key with no saved entry does nothing.
					form.KeyInput(0, 0, 0, 0x41);
					Assert.Equal(Color.Red.ToArgb(), IconColor(form));
					Exit(form);
				}
			});
		}

		[Fact]
		public void CloseBox_HidesAndExitEndsTheWorkerAndThePort()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					Form1 form = Start(tv, Channels);
					AquosCtrl ctrl = form.aquosCtrl;
					// Close only hides the window; Exit ends the worker thread and closes the
					// serial port.
					form.Close();
					Assert.False(form.Visible);
					Assert.False(form.IsDisposed);
					Exit(form);
					Assert.False(Field<Thread>(ctrl, "thread").IsAlive);
					Assert.False(Field<System.IO.Ports.SerialPort>(ctrl, "sport").IsOpen);
				}
			});
		}
	}
}
