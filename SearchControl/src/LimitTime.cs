using System;
using System.Linq;
using System.Windows.Forms;
using System.Timers;
using System.IO;
using System.Collections.ObjectModel;
using Wesecoui.Encription;
using System.ComponentModel;
using System.Diagnostics;
using Wesecoui;
using Synerex;

namespace Search_Control
{
    /// <summary>
    /// Counts down one user's session time, saves it encrypted after every tick, and while no
    /// session is running closes windows whose titles are not allowed.
    /// </summary>
    public class LimitTime
    {

        // variables holding the remaining time
        private DateTime remaining;
        private int hr;
        private int sec;
        private int min;
        private int mil;
        // no class can acess only this class can acess
        // Timer counts the remaining time down every second

        private System.Timers.Timer timer1;

        // Timer continuously closes not allowed processes every second
        private System.Timers.Timer timer2;

        RichTextBox rich;

        readonly BackgroundWorker closeWindows = new BackgroundWorker();
       
        // any class can acess
        public ObservableCollection<Users> users = new ObservableCollection<Users>();
        ScreenShort scs;

        readonly BackgroundWorker savetime = new BackgroundWorker();

        int user;
        Monitors monitors;
        LockFiles FileLock;
        // This function hooks up the background worker
        // and starts the timer that closes not allowed programs
        public void Init(LockFiles lf)
        {
            FileLock = lf;
            this.closeWindows.DoWork += new DoWorkEventHandler(this.closeWindows_DoWork);
            this.closeWindows.WorkerSupportsCancellation = true;
            timer2 = new System.Timers.Timer(1000);
            // Hook up timer elapsed event
            timer2.Elapsed += new ElapsedEventHandler(OnTimedEvent2);
            // Set to  raise event
            timer2.Enabled = true;

        }
        // THis funcation are call while the session stops or the time is up
        // store last user name with remainng time and zero
        void LastUser(String user)
        {
            // The file is always overwritten with one encrypted line. The callers pass "name,0",
            // so the last user is recorded with no time left.
            try
            {
                RichTextBox rtb = new RichTextBox();
                AES aes = new AES();
                rtb.AppendText(aes.Encrypt(user, "YOUR_ENCRYPTION_KEY",256));
                rtb.SaveFile(Directory.GetCurrentDirectory() + @"/Wesecolu.hwsc", RichTextBoxStreamType.PlainText);

            }
            catch (Exception ex)
            { }
        }
        // This timer works on every second from Init function
        // and runs the closeWindows worker if it is not busy
        private void OnTimedEvent2(object source, ElapsedEventArgs e)
        {
            // A tick is skipped while the previous scan is still running, so scans never overlap
            // on the worker.
            if (this.closeWindows.IsBusy != true)
            {
                this.closeWindows.RunWorkerAsync();
            }
        }
        // This is timer start from the start funcation
        // and it call at very 1 Seconds
        // it decrements hr, min, sec and saves the remaining time
        private void OnTimedEvent1(object source, ElapsedEventArgs e)
        {
            {

                // Takes one second off, borrowing a minute or an hour when the seconds are zero. For
                // example, 1:01:00 becomes 1:00:59 and 1:00:00 becomes 0:59:59.
                if (sec == 0 && min > 0)
                {
                    min = min - 1;
                    sec = 59;

                }
                else if (sec == 0 && min == 0 && hr > 0)
                {
                    sec = 59;
                    min = 59;

                    hr = hr - 1;
                }
                else if (sec > 0)
                {
                    sec--;
                }


                // If the previous save is still running, this tick is not written. The next save
                // writes whatever hr, min and sec hold by then.
                if (this.savetime.IsBusy != true)
                {
                    this.savetime.RunWorkerAsync();

                }


                // 0:0:0 ends the session once it is saved.
                if (hr == 0 && min == 0 && sec == 0)
                {
                    timer1.Enabled = false;

                    scs.Stop();

                    monitors.Stop();

                    try
                    {
                        // The catch covers an index that is out of range, so the restart below
                        // still happens.
                        LastUser(users[user].UserName + ",0");

                    }catch(Exception ex)
                    { }

                    // This blocks the timer thread for two seconds before the message box and the
                    // restart.
                    System.Threading.Thread.Sleep(2000);
                    MessageBox.Show("Time's Up");

                    Application.Restart();
                }
            }



        }
        /// <summary>
        /// time must parse as a clock time, so the session is limited to under 24 hours. The
        /// millisecond part is read but not counted down.
        /// </summary>
        public void start(string time, ObservableCollection<Users> u, int uno, ScreenShort ss,Monitors mm)
        {
            monitors = mm;
            // hr, min and sec are initilized from the remaining time
            users = u; user = uno;
            scs = ss;
            try
            {
                // The catch covers Init not having run, which leaves timer2 null.
                timer2.Enabled = false;

            }
            catch (Exception ex) { }


            rich = new RichTextBox();
            remaining = Convert.ToDateTime(time);
            hr = remaining.Hour;
            min = remaining.Minute;
            sec = remaining.Second;
            mil = remaining.Millisecond;

            // The handler is added on every call, so calling start more than once runs
            // savetime_DoWork once per call for each save.
            this.savetime.DoWork += new DoWorkEventHandler(this.savetime_DoWork);
            this.savetime.WorkerSupportsCancellation = true;


            monitors.Start();
            // Initilize Timer1 
            timer1 = new System.Timers.Timer(1000);
            // Hook up timer elapsed event
            timer1.Elapsed += new ElapsedEventHandler(OnTimedEvent1);
            // Set to  raise event
            timer1.Enabled = true;

        }
        public void Stop()
        {
            // Stop remaing work save last user to file
            FileLock.IsLockLastUser = false;
            // Releases the last-user file first so this write is not blocked by the lock this
            // process holds on it.
            LastUser(users[user].UserName + ",0");

            Application.Restart();


        }

        // saves the remaining time of all users to file
        private void savetime_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // Releases the hold on the last-user file before each save.
            FileLock.IsLockLastUser = false;

            // variable to initilize
            if (user >= 0)
            {
                try
                {
                    String s1 = "";
                    users[user].RemainingTime = hr + ":" + min + ":" + sec;

                    AES aes = new AES();
                    RichTextBox rtb = new RichTextBox();





                    // Puts a new Users object at the same index and then removes the old one, now
                    // at user + 1. The list keeps its order and its length.
                    Users updated = new Users { UserName = users[user].UserName, Password = users[user].Password, RemainingTime = hr + ":" + min + ":" + sec, AllowedTime = users[user].AllowedTime };
                    users.Insert(user, updated);
                    users.RemoveAt(user + 1);

                    
                    foreach (Users ul in users)
                    {
                        // Each record is "name|password|remaining|allowed" and is encrypted
                        // separately, one per line.
                        s1 = ul.UserName + "|" + ul.Password + "|" + ul.RemainingTime + "|" + ul.AllowedTime;
                        rtb.AppendText(aes.Encrypt(s1, "ENCRYPTION_KEY_PLACEHOLDER", 256) + "\n");
                    }

                    // Save to file
                    rtb.SaveFile(Directory.GetCurrentDirectory() + @"\Wesecol", RichTextBoxStreamType.PlainText);
                    rtb.Dispose();

                }
                catch (Exception ex)
                { }

            }
            else
            {

                UserError();
            }
        }

        // Names the WPF window alone, as Mono can't compile a method that names a WPF type
        private void UserError()
        {
            MsgBox m = new MsgBox("User Error");
            m.ShowDialog();
        }
        private void closeWindows_DoWork(object sender, DoWorkEventArgs e)
        {
                     
                                    
                CloseNotAllowedWindows();
            

        }
        // Called by the closeWindows worker
        private void CloseNotAllowedWindows()
        {
            try
            {
                foreach (Process pr in Process.GetProcesses())
                {

                    // Only processes that have a main window with a non-empty title are checked.
                    // Background processes are never closed.
                    if (pr.MainWindowHandle.ToInt32() > 0 && pr.MainWindowTitle != "")
                    {
                        // this funcation are allow to specify which process you are allow
                        if (pr.MainWindowTitle.ToUpper().Contains("Windows Explorer".ToUpper())
                            | pr.MainWindowTitle.ToUpper().Contains("Microsoft Visual Studio 2013".ToUpper())
                            | pr.MainWindowTitle.ToUpper().Contains("Task Manager".ToUpper())
                            | pr.MainWindowTitle.ToUpper().Contains("Login".ToUpper())
                            | pr.MainWindowTitle.ToUpper().Contains("Search Control".ToUpper()))
                        { }
                        else
                        {

                            pr.Kill();

                            // The loop stops after the first kill, so at most one window is closed
                            // per second.
                            break;
                        }
                    }




                }
            }
            catch (Exception ex)
            { }
        }
    }
}
