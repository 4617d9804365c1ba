using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace Synerex
{
    /// <summary>
    /// Polls every 500 ms and relaunches "Search Control.exe" from this executable's folder whenever
    /// no process with that name is running.
    /// </summary>
    class KeepAlive
    {
        private readonly BackgroundWorker keepguialive = new BackgroundWorker();
        System.Timers.Timer timer1;

        public void start()
        {
            keepguialive.DoWork += keepguialive_DoWork;
            keepguialive.WorkerSupportsCancellation = true;
            // The System.Timers.Timer raises Elapsed on a thread-pool thread, so a tick can
            // overlap a worker run that is still in progress.
            timer1 = new System.Timers.Timer(500);
            timer1.Elapsed += OnTimedEvent1;
            timer1.Enabled = true;
        }

        private void OnTimedEvent1(Object source, System.Timers.ElapsedEventArgs e)
        {
            // RunWorkerAsync throws if the worker is already running, so a tick that arrives
            // during a run is skipped rather than queued.
            if (!keepguialive.IsBusy)
            {
                keepguialive.RunWorkerAsync();
            }
        }

        void keepguialive_DoWork(object sender, DoWorkEventArgs e)
        {
            MakeItAlive();
        }

        private void MakeItAlive()
        {
            try
            {
                // The process name has no ".exe" suffix. Any running instance with this name, even
                // one started from another folder, counts as alive.
                Process existingProcess = Process.GetProcessesByName("Search Control").FirstOrDefault();
                if (existingProcess == null)
                {
                    // The program lies beside this executable and is started in that folder, where
                    // its data files are, whatever the working directory of this process.
                    if (File.Exists(Application.StartupPath + "\\Search Control.exe"))
                    {
                        var p = new Process();
                        p.StartInfo.FileName = Application.StartupPath + "\\Search Control.exe";
                        p.StartInfo.WorkingDirectory = Application.StartupPath;
                        p.Start();
                        p.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                
            }

            // Any failure to find or start the process is ignored. The next tick simply tries
            // again.
            Thread.Sleep(10);
        }
    }
}
