/*
 * Tests the two modal dialogs opened from the main window: the key settings dialog (Form3) and the
 * settings dialog (Form2). Clicking the opening button blocks in the dialog's modal loop, so
 * InDialog starts a UI-thread timer first. The timer finds the visible dialog, runs the test's
 * work inside it, then closes it. The work's failure is rethrown only after the click returns.
 * Each test checks the key mode while the dialog is open and after it closes, what Save wrote to
 * the INI, and how the main window changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;
using static AquosRemocon.Tests.Helpers;

namespace AquosRemocon.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Clicks the main window's button, runs work inside the modal dialog it opens, then its 閉じる.
		/// </summary>
		static void InDialog<T>(Form1 form, string button, Action<T> work) where T : Form
		{
			// Work's exception is stored, not let out of the Tick handler, so the dialog still
			// gets closed and the failure surfaces on the test's own call stack.
			Exception error = null;
			// The timer ticks through the message loop that the dialog's modal loop keeps pumping,
			// checking every 100 ms.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				// The first ticks can come before the dialog is shown; returning keeps the timer
				// polling.
				T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (dlg == null)
				{
					return;
				}
				// Stopping before work matters because work calls Application.DoEvents, which
				// could otherwise fire this handler again inside itself.
				timer.Stop();
				try
				{
					work(dlg);
				}
				catch (Exception ex)
				{
					error = ex;
				}
				// Close is clicked even when work failed; otherwise the PerformClick below would
				// never return.
				Find<Button>(dlg, "BtnClose").PerformClick();
				if (dlg.Visible)
				{
					// Mono may leave a dialog disabled after a box of another thread: end its loop
					dlg.DialogResult = DialogResult.Cancel;
				}
			};
			timer.Start();
			// This click blocks until the dialog has closed.
			Find<Button>(form, button).PerformClick();
			timer.Dispose();
			if (error != null)
			{
				// Capture keeps the original stack trace of work's failure.
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		[Fact]
		public void KeySettings_ShowsAPressedKeySavesRevertsAndHandsKeysBack()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				{
					// One saved hotkey, KEY01; Start adds the COM line.
					Form1 form = Start(tv, "KEY01=0\t0\t162\t112");
					string shown = null, ignored = null, reverted = null;
					KeyMode during = KeyMode.KeyDirect;
					InDialog<Form3>(form, "BtnKeySetting", f3 =>
					{
						during = StdRemocon.kMode;
						// DoEvents lets the focus change take effect before the key arrives.
						Find<TextBox>(f3, "TxCh05").Focus();
						Application.DoEvents();
						// Called directly, as the keyboard hook would; 160 with 0x74 shows as
						// "LShiftKey F5".
						form.KeyInput(160, 0, 0, 0x74);
						shown = Find<TextBox>(f3, "TxCh05").Text;
						// Save writes KEY05 as 160, 0, 0, 116 (0x74 in decimal), as asserted
						// below.
						Find<Button>(f3, "BtnSave").PerformClick();
						Find<TextBox>(f3, "TxCh06").Focus();
						Application.DoEvents();
						form.KeyInput(0, 0, 0, 0x75);
						// Clear takes TxCh06 back to its saved value, which is empty because the
						// INI has no KEY06.
						Find<Button>(f3, "BtnClear").PerformClick();
						reverted = Find<TextBox>(f3, "TxCh06").Text;
						// a key pressed while a button has focus is ignored
						Find<Button>(f3, "BtnClose").Focus();
						Application.DoEvents();
						form.KeyInput(0, 0, 0, 0x76);
						// Expected "LShiftKey F5" plus "": neither box took the key.
						ignored = Find<TextBox>(f3, "TxCh05").Text + Find<TextBox>(f3, "TxCh06").Text;
					});
					Assert.Equal(KeyMode.KeyToWindow, during);
					Assert.Equal("LShiftKey F5", shown);
					Assert.Equal("", reverted);
					Assert.Equal("LShiftKey F5", ignored);
					Assert.Contains("KEY05=160\t0\t0\t116", File.ReadAllText(General.sIniFile));
					Assert.Equal(KeyMode.KeyDirect, StdRemocon.kMode);
					// the saved key is a hotkey now
					Assert.Equal(4, StdRemocon.getKeyCommand(160, 0, 0, 0x74));
					Exit(form);
				}
			});
		}

		[Fact]
		public void Settings_SaveWritesTheIniRelabelsTheWindowAndMovesThePort()
		{
			OnUiThread(() =>
			{
				using (var tv = new Tv())
				using (var tv2 = new Tv())
				{
					// The third selector starts inactive under the name CS, with one external
					// input.
					Form1 form = Start(tv, "SEL3=CS\tFalse", "EXT01=入力1\tIAVD1");
					KeyMode during = KeyMode.KeyDirect;
					bool result = false;
					InDialog<Form2>(form, "BtnSetting", f2 =>
					{
						during = StdRemocon.kMode;
						Find<TextBox>(f2, "TxCOM").Text = tv2.Path;
						Find<TextBox>(f2, "TxSel3").Text = "CS2";
						Find<CheckBox>(f2, "ChkSel3").Checked = true;
						// Index 2 shows the third selector's channels; with 12 channels per
						// selector, its row 1 is saved as CH26 (2*12+1+1).
						Find<ComboBox>(f2, "CbSel").SelectedIndex = 2;
						var grid = Find<DataGridView>(f2, "DgvCh");
						grid.Rows[1].Cells[0].Value = "CS-B";
						grid.Rows[1].Cells[1].Value = "CSCH0002";
						// Switching back to selector 0 before Save checks that the edits in
						// selector 2's grid are kept.
						Find<ComboBox>(f2, "CbSel").SelectedIndex = 0;
						Find<DataGridView>(f2, "DgvExt").Rows[1].SetValues("入力2", "IAVD2");
						Find<Button>(f2, "BtnSave").PerformClick();
						// Saving moves the port to tv2, and the main window then asks tv2 for the
						// volume (VOLM? below).
						Done(form);
						Find<TextBox>(f2, "TxCmd").Text = "POWR1";
						Find<Button>(f2, "BtnSend").PerformClick();
						// AquosCtrl shows the answer in its 結果 box
						WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "結果" && f.Visible));
						Form box = Application.OpenForms.Cast<Form>().First(f => f.Text == "結果");
						result = tv2.Got("POWR1");
						// an answer may land before the box's own loop runs: ask until the worker goes on
						WaitFor(() =>
						{
							// BeginInvoke can throw before the box's handle exists or after it is
							// gone; the request is repeated until the worker is idle.
							try { box.BeginInvoke(new MethodInvoker(() => box.DialogResult = DialogResult.OK)); } catch (InvalidOperationException) { }
							return Field<bool>(form.aquosCtrl, "Idle");
						});
						WaitFor(() => !Application.OpenForms.Cast<Form>().Contains(box));
					});
					// While settings are open, hotkeys are passed on (KeyThrow), and KeyDirect
					// returns afterwards.
					Assert.Equal(KeyMode.KeyThrow, during);
					Assert.Equal(KeyMode.KeyDirect, StdRemocon.kMode);
					Assert.True(result);
					string ini = File.ReadAllText(General.sIniFile);
					// The checked box saves the selector as active (True).
					Assert.Contains("SEL3=CS2\tTrue", ini);
					Assert.Contains("CH26=CS-B\tCSCH0002", ini);
					Assert.Contains("EXT02=入力2\tIAVD2", ini);
					Assert.Contains("COM=" + tv2.Path, ini);
					Assert.True(Find<Button>(form, "BtnSel3").Visible);
					Assert.Equal("CS2", Find<Button>(form, "BtnSel3").Text);
					Assert.Equal(2, Find<ComboBox>(form, "CbExt").Items.Count);
					Assert.True(tv2.Got("VOLM?"));
					Exit(form);
				}
			});
		}
	}
}
