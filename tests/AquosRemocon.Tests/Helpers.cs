using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// StdRemocon, Form1.Form1Instance and the hook are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AquosRemocon.Tests
{
	/// <summary>
	/// The TV stand-in (stubs/tv.py) on a pty linked at Path; Lines holds the commands it printed.
	/// With answer false a bare pty stands there instead: a TV that does not answer.
	/// </summary>
	sealed class Tv : IDisposable
	{
		public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "aquos-test-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Lines = new List<string>();
		private readonly Process process;

		public Tv(bool answer = true)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(System.IO.Path.Combine(dir, "stubs", "tv.py")))
			{
				dir = System.IO.Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			string args = answer ? "stubs/tv.py " + Path
				: "-c \"import os,sys,time; m,s=os.openpty(); os.symlink(os.ttyname(s),sys.argv[1]); time.sleep(60)\" " + Path;
			process = new Process { StartInfo = new ProcessStartInfo("python3", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true } };
			process.OutputDataReceived += (s, e) => { lock (Lines) { if (e.Data != null) Lines.Add(e.Data); } };
			process.Start();
			process.BeginOutputReadLine();
			Helpers.WaitFor(() => File.Exists(Path));
		}

		public bool Got(string command)
		{
			lock (Lines)
			{
				return Lines.Exists(l => l.StartsWith("'" + command.PadRight(8) + "'"));
			}
		}

		public void Dispose()
		{
			process.Kill();
			File.Delete(Path);
		}
	}

	static class Helpers
	{
		private static readonly BlockingCollection<Action> uiWork = StartUiThread();

		/// <summary>
		/// Mono's Windows Forms wants one GUI thread, as the program has: every test runs its work on
		/// this one, and its failure is rethrown here.
		/// </summary>
		public static void OnUiThread(Action work)
		{
			Exception error = null;
			var done = new ManualResetEvent(false);
			uiWork.Add(() =>
			{
				try { work(); } catch (Exception ex) { error = ex; }
				done.Set();
			});
			done.WaitOne();
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		private static BlockingCollection<Action> StartUiThread()
		{
			var queue = new BlockingCollection<Action>();
			var thread = new Thread(() => { foreach (Action work in queue.GetConsumingEnumerable()) work(); }) { IsBackground = true };
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			return queue;
		}

		/// <summary>Points the program at a fresh INI holding these lines of [General].</summary>
		public static string Ini(params string[] lines)
		{
			General.sIniFile = Path.GetTempFileName();
			File.WriteAllText(General.sIniFile, "[General]\n" + string.Join("\n", lines) + "\n");
			return General.sIniFile;
		}

		/// <summary>Pumps the UI thread until cond holds (at most 10 s), then asserts it.</summary>
		public static void WaitFor(Func<bool> cond)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!cond() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(cond());
		}

		public static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		/// <summary>Starts Form1 as Program.Main does, on an INI naming the TV's port.</summary>
		public static Form1 Start(Tv tv, params string[] ini)
		{
			var lines = new List<string>(ini) { "COM=" + tv.Path };
			Ini(lines.ToArray());
			var form = new Form1();
			form.Show();
			Done(form);
			return form;
		}

		/// <summary>Waits until AquosCtrl has finished the request in hand, then pumps what it showed.</summary>
		public static void Done(Form1 form)
		{
			WaitFor(() => Field<string>(form.aquosCtrl, "Command") == "" && Field<bool>(form.aquosCtrl, "Idle"));
			Application.DoEvents();
		}

		/// <summary>A private field, for what the program keeps to itself (the tray menu, AquosCtrl's thread and port).</summary>
		public static T Field<T>(object obj, string name)
		{
			return (T)obj.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(obj);
		}

		/// <summary>Ends Form1 the way its tray menu's 終了 does.</summary>
		public static void Exit(Form1 form)
		{
			Field<ToolStripMenuItem>(form, "MenuExit").PerformClick();
			form.Dispose();
		}
	}
}
