/*
 * Starts the application with Form1, unless another process with the same name is already running.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace AquosRemocon
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // A count above 1 means another copy exists besides this one, so a message is shown
            // and this copy exits.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                MessageBox.Show("AQUOS Remocon は起動中です。\r\n終了させる場合は画面右下のアイコンを右クリックし終了を選択して下さい。");
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
