/*
 * Sends short text commands to a TV over a serial port from one background thread, and shows each
 * reply in Form1 or in a message box. Callers post a command through Execute and a new port name
 * through PortChange. Both only set fields under syncObject, and the worker loop picks them up,
 * writes the command, reads one reply and then marks itself idle again. While a command is in
 * progress, Execute ignores new requests. Dispose stops the loop, waits for the thread and then
 * closes the port.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace AquosRemocon
{
    /// <summary>
    /// Chooses where the reply goes once the command finishes: Form1's display, a message box, or
    /// Form1's volume setting.
    /// </summary>
    public enum AquosMode
    {
        CommandFromForm1,
        CommandFromForm2,
        CommandGetVolume
    }

    public class AquosCtrl : IDisposable
    {
        /// <summary>
        /// Volatile so the worker thread sees Dispose clearing it; the loop checks it before each
        /// pass.
        /// </summary>
        private volatile bool bActive = true;
        /// <summary>
        /// False while the port name is invalid; the worker then discards commands until PortChange
        /// supplies a name the port accepts.
        /// </summary>
        private bool bOK = true;
        private Thread thread;
        private SerialPort sport;
        private object syncObject = new object();
        /// <summary>
        /// True when no command is in progress; Execute stores a new command only while this is
        /// true.
        /// </summary>
        private bool Idle = true;
        private AquosMode ReqMode;
        private string Command = "";
        private string ComPort = "";

        public AquosCtrl(string com)
        {
            // The port is only configured here; the worker opens it when the first command is
            // sent.
            sport = new SerialPort();
            try
            {
                sport.PortName = com;
            }
            catch
            {
                bOK = false;
            }
            sport.BaudRate = 9600;
            sport.DataBits = 8;
            sport.Parity = Parity.None;
            sport.StopBits = StopBits.One;
            sport.Handshake = Handshake.None;
            sport.ReadBufferSize = 4096;
            sport.ReadTimeout = 3000;
            sport.WriteBufferSize = 2048;
            sport.WriteTimeout = 5000;

            // The thread starts at once and keeps looping until Dispose.
            thread = new Thread(Send);
            thread.Start();
        }

        public void Dispose()
        {
            bActive = false;
            // Join waits for any command in progress, including up to the 3000 ms read timeout,
            // before the port is closed.
            thread.Join();
            if (sport.IsOpen)
            {
                sport.Close();
            }
        }
        public void Execute(string cmd, AquosMode mode)
        {
            lock (syncObject)
            {
                if (Idle)
                {
                    ReqMode = mode;
                    // A command posted while another is in progress is discarded, not queued.
                    Command = cmd.Trim();
                }
            }
        }
        public void PortChange(string port)
        {
            lock (syncObject)
            {
                ComPort = port;
            }
        }
        private void Send()
        {
            string resp;
            int volume;
            while (bActive)
            {
                lock (syncObject)
                {
                    // A pending port change closes the open port, applies the new name and clears
                    // the request, so each change is applied once.
                    if (ComPort.Length > 0)
                    {
                        if (sport.IsOpen)
                        {
                            sport.Close();
                        }
                        try
                        {
                            sport.PortName = ComPort;
                            bOK = true;
                        }
                        catch
                        {
                            bOK = false;
                        }
                        ComPort = "";
                    }
                    if (!bOK)
                    {
                        // An invalid port name: the command is dropped, not held.
                        Command = "";
                    }
                    if (Command.Length > 0)
                    {
                        Idle = false;
                    }
                }
                // Command and ReqMode are read outside the lock; safe because Idle was set false
                // under it, and Execute does not overwrite them once Idle is false.
                if (!Idle)
                {
                    if (ReqMode == AquosMode.CommandFromForm1)
                    {
                        // The command is left-aligned in an 8-wide field, so "POWR1" shows as
                        // "[POWR1   ]".
                        Form1.Form1Instance.DspSendCommand = string.Format("[{0,-8}]", Command);
                        Form1.Form1Instance.DspRespInfo = "";
                    }
                    // Every resp gets one trailing space, so it is never empty and the
                    // Substring(0, Length-1) calls below strip exactly that space.
                    resp = " ";
                    try
                    {
                        if (!sport.IsOpen)
                        {
                            sport.Open();
                        }
                        // Pads with spaces, cuts to exactly 8 characters and adds a carriage
                        // return, so "VOLM" becomes "VOLM    \r".
                        sport.Write((Command + "        ").Substring(0,8) + "\r");
                        // Blocks until a carriage return arrives or ReadTimeout expires; a
                        // timeout's message reaches resp through the catch.
                        resp = sport.ReadTo("\r") + " ";
                    }
                    catch (Exception ex)
                    {
                        resp = ex.Message + " ";
                    }
                    finally
                    {
                        switch (ReqMode)
                        {
                            case AquosMode.CommandFromForm1:
                                Form1.Form1Instance.DspRespInfo = resp.Substring(0,resp.Length-1);
                                break;
                            case AquosMode.CommandFromForm2:
                                MessageBox.Show(resp.Substring(0,resp.Length-1), "結果", MessageBoxButtons.OK);
                                break;
                            case AquosMode.CommandGetVolume:
                                // A reply that is not a number, such as an error message, leaves
                                // volume at 0, so 0 is shown.
                                int.TryParse(resp.Substring(0,resp.Length-1), out volume);
                                Form1.Form1Instance.SetVolume = volume;
                                break;
                        }
                        // Clearing Command and setting Idle together under the lock lets Execute
                        // accept the next request.
                        lock (syncObject)
                        {
                            Command = "";
                            Idle = true;
                        }
                    }
                }
            }
        }
    }
}
