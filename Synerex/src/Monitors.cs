using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using System.ComponentModel;
using System.Threading;
using Wesecoui.Encription;
using SynerexEnc;

namespace Synerex
{
    /// <summary>
    /// Loads its options, browser flags and word list from encrypted .hwsc files in the current
    /// directory. Once a second it starts one worker per enabled browser that closes tabs whose
    /// window title contains a listed word.
    /// </summary>
    public class Monitors
    {
        private string userName = "";
        /// <summary>
        /// Set to 1 once the word list has loaded without an error. It is never reset, so it does
        /// not show whether a later reload has finished.
        /// </summary>
        public int cnt = 0;

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 1;

        private bool AllowRestart = false;
        private readonly BackgroundWorker ie = new BackgroundWorker();
        private readonly BackgroundWorker chrome = new BackgroundWorker();
        private readonly BackgroundWorker firefox = new BackgroundWorker();
        private readonly BackgroundWorker opera = new BackgroundWorker();
        private readonly BackgroundWorker safari = new BackgroundWorker();
        private readonly BackgroundWorker InitializeOptions = new BackgroundWorker();
        private readonly BackgroundWorker InitializeSettings = new BackgroundWorker();
        private readonly BackgroundWorker InitializeWords = new BackgroundWorker();
        ListBox lbword = new ListBox();
        ListBox lbsites = new ListBox();

        bool IE = false;
        bool Chrome = false;
        bool FireFox = false;
        bool Opera = false;
        bool Safari = false;
        bool WordAllowList = false;
        bool WordBlockList = false;

        int CntIntOpt = 0;
        int nooftime=0;

        private const string permission = "opA2y6mFv0ketRIOVokU9rmCXtvLLvtRc4uP4xXlS3nf7VpNqBnyFi00uP91oz/fmq7aXGOYPHczwblU6ncnSQ==";

        private System.Windows.Forms.Timer timer;
        System.Timers.Timer timer1;

        System.Timers.Timer IntTimer;

        /// <summary>
        /// The three loaders run in parallel with no ordering. The browser timer starts right away,
        /// so early ticks can run with every browser flag still false or with an empty word list.
        /// </summary>
        public void Start()
        {
            lbword.Items.Clear();
            InitializeOptions.DoWork+=InitializeOptions_DoWork;
            InitializeOptions.RunWorkerCompleted+=InitializeOptions_RunWorkerCompleted;
            InitializeOptions.WorkerSupportsCancellation = true;
            InitializeOptions.RunWorkerAsync();

            InitializeSettings.DoWork += InitializeSettings_DoWork;
            InitializeSettings.RunWorkerCompleted += InitializeSettings_RunWorkerCompleted;
            InitializeSettings.WorkerSupportsCancellation = true;
            InitializeSettings.RunWorkerAsync();

            InitializeWords.DoWork += InitializeWords_DoWork;
            InitializeWords.RunWorkerCompleted += InitializeWords_RunWorkerCompleted;
            InitializeWords.WorkerSupportsCancellation = true;
            InitializeWords.RunWorkerAsync();


            ie.DoWork += ie_DoWork;
            ie.RunWorkerCompleted += ie_RunWorkerCompleted;
            chrome.DoWork += chrome_DoWork;
            chrome.RunWorkerCompleted += chrome_RunWorkerCompleted;
            firefox.DoWork += firefox_DoWork;
            firefox.RunWorkerCompleted += firefox_RunWorkerCompleted;
            opera.DoWork += opera_DoWork;
            opera.RunWorkerCompleted += opera_RunWorkerCompleted;
            safari.DoWork += safari_DoWork;
            safari.RunWorkerCompleted += safari_RunWorkerCompleted;

            // One-shot timer. Its first tick disables it and sets nooftime to 1, and nothing else
            // reads that value.
            IntTimer = new System.Timers.Timer();          
            IntTimer.Interval = 720;
            IntTimer.Elapsed += OnTimedEvent;
            IntTimer.Enabled = true;
            Starttimer();
        }

        /// <summary>
        /// Loads the word list again, once a call, with or without Start. A call while a load is
        /// still running is skipped.
        /// </summary>
        public void ReloadWords()
        {
            if (!InitializeWords.IsBusy)
            {
                InitializeWords.DoWork -= InitializeWords_DoWork;
                InitializeWords.RunWorkerCompleted -= InitializeWords_RunWorkerCompleted;
                InitializeWords.DoWork += InitializeWords_DoWork;
                InitializeWords.RunWorkerCompleted += InitializeWords_RunWorkerCompleted;
                InitializeWords.WorkerSupportsCancellation = true;
                InitializeWords.RunWorkerAsync();
            }
        }

        private void Starttimer()
        {
            timer1 = new System.Timers.Timer(1000);
            timer1.Elapsed += OnTimedEvent1;
            timer1.Enabled = true;
        }

        void InitializeOptions_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadOptions();
        }

        void InitializeOptions_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        void InitializeSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadSettings();
        }

        void InitializeSettings_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        void InitializeWords_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadWords();
        }

        void InitializeWords_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                cnt = 1;
            }
        }

        /// <summary>
        /// The first character of the decrypted text selects the mode: "1" sets WordAllowList and
        /// "2" sets WordBlockList. Any other value leaves both false. An empty result throws from
        /// ElementAt.
        /// </summary>
        void LoadOptions()
        {
            RichTextBox richTextBox = new RichTextBox();
            AES aes = new AES();

            var fpath = Directory.GetCurrentDirectory() + "\\options.hwsc";

            if (File.Exists(fpath))
            {
                // RichTextBox is used only to read and write the files as plain text.
                richTextBox.LoadFile(fpath, RichTextBoxStreamType.PlainText);
                var d = VellafenEncription.Decript(richTextBox.Text, aes.Encrypt("SECRET_SEED_PLACEHOLDER", "SECRET_PASSWORD_PLACEHOLDER", 256));
                if (d.ElementAt(0).ToString() == "1")
                {
                    WordAllowList = true;
                }
                else if (d.ElementAt(0).ToString() == "2")
                {
                    WordBlockList = true;
                }
            }
            else
            {
                if (!(File.Exists(fpath)))
                {
                    // Exit only ends a running message loop, so LoadOptions returns normally
                    // afterwards.
                    System.Windows.Forms.MessageBox.Show("System File Missing.");
                    System.Windows.Forms.Application.Exit();
                }
            }

            richTextBox.Dispose();
        }

        /// <summary>
        /// The decrypted text is one flag character per browser, in the order IE, Chrome, Firefox,
        /// Opera, Safari. Each flag is set by "1" and cleared by "0". Any other character leaves
        /// the current value. For example, "01100" enables only Chrome and Firefox.
        /// </summary>
        void LoadSettings()
        {
            RichTextBox richTextBox = new RichTextBox();
            AES aes = new AES();

            var fpath = Directory.GetCurrentDirectory() + "\\Settings.hwsc";

            if (File.Exists(fpath))
            {
                richTextBox.LoadFile(fpath, RichTextBoxStreamType.PlainText);
                var d = VellafenEncription.Decript(richTextBox.Text, aes.Encrypt("SECRET_SEED_PLACEHOLDER", "SECRET_PASSWORD_PLACEHOLDER", 256));
                // Fewer than five characters makes ElementAt throw. That exception ends the
                // worker, so only the flags read before it keep their values.
                if (d.ElementAt(0).ToString() == "1")
                {
                    IE = true;
                }
                else if (d.ElementAt(0).ToString() == "0")
                {
                    IE = false;
                }

                if (d.ElementAt(1).ToString() == "1")
                {
                    Chrome = true;
                }
                else if (d.ElementAt(1).ToString() == "0")
                {
                    Chrome = false;
                }

                if (d.ElementAt(2).ToString() == "1")
                {
                    FireFox = true;
                }
                else if (d.ElementAt(2).ToString() == "0")
                {
                    FireFox = false;
                }

                if (d.ElementAt(3).ToString() == "1")
                {
                    Opera = true;
                }
                else if (d.ElementAt(3).ToString() == "0")
                {
                    Opera = false;
                }

                if (d.ElementAt(4).ToString() == "1")
                {
                    Safari = true;
                }
                else if (d.ElementAt(4).ToString() == "0")
                {
                    Safari = false;
                }

            }
            else
            {
                if (!(File.Exists(fpath)))
                {
                    richTextBox.Clear();
                    // A missing file is created as "00000", which turns all five browsers off, and
                    // is then read back through the same path as an existing file.
                    richTextBox.AppendText(VellafenEncription.Encript("00000", aes.Encrypt("SECRET_SEED_PLACEHOLDER", "SECRET_PASSWORD_PLACEHOLDER", 256)));

                    try
                    {
                        richTextBox.SaveFile(fpath, RichTextBoxStreamType.PlainText);
                        richTextBox.Clear();
                    }
                    catch (Exception)
                    {
                        richTextBox.Clear();
                    }
                    // If the save failed, this LoadFile throws because the file still does not
                    // exist, and every browser flag stays false.
                    richTextBox.Clear();
                    richTextBox.LoadFile(fpath, RichTextBoxStreamType.PlainText);
                    var d = VellafenEncription.Decript(richTextBox.Text, aes.Encrypt("SECRET_SEED_PLACEHOLDER", "SECRET_PASSWORD_PLACEHOLDER", 256));
                    if (d.ElementAt(0).ToString() == "1")
                    {
                        IE = true;
                    }
                    else if (d.ElementAt(0).ToString() == "0")
                    {
                        IE = false;
                    }

                    if (d.ElementAt(1).ToString() == "1")
                    {
                        Chrome = true;
                    }
                    else if (d.ElementAt(1).ToString() == "0")
                    {
                        Chrome = false;
                    }

                    if (d.ElementAt(2).ToString() == "1")
                    {
                        FireFox = true;
                    }
                    else if (d.ElementAt(2).ToString() == "0")
                    {
                        FireFox = false;
                    }

                    if (d.ElementAt(3).ToString() == "1")
                    {
                        Opera = true;
                    }
                    else if (d.ElementAt(3).ToString() == "0")
                    {
                        Opera = false;
                    }

                    if (d.ElementAt(4).ToString() == "1")
                    {
                        Safari = true;
                    }
                    else if (d.ElementAt(4).ToString() == "0")
                    {
                        Safari = false;
                    }
                }
            }

            richTextBox.Dispose();
        }

        /// <summary>
        /// Each non-empty line of words.hwsc is one separately encrypted word. A missing file is
        /// created empty, which gives an empty list.
        /// </summary>
        void LoadWords()
        {
            RichTextBox richTextBox = new RichTextBox();
            AES aes = new AES();

            var fpath = Directory.GetCurrentDirectory() + "\\words.hwsc";

            richTextBox.Clear();

            if (File.Exists(fpath))
            {
                richTextBox.LoadFile(fpath, RichTextBoxStreamType.PlainText);
            }
            else
            {
                if (!(File.Exists(fpath)))
                {
                    try
                    {
                        richTextBox.SaveFile(fpath, RichTextBoxStreamType.PlainText);
                        richTextBox.LoadFile(fpath, RichTextBoxStreamType.PlainText);
                    }
                    catch(Exception)
                    {
                        
                    }
                }
            }

            // The list is cleared before refilling, so a reload replaces the old words. Checks
            // running at the same time can see a partial list.
            lbword.Items.Clear();
            foreach (var e in richTextBox.Lines)
            {
                if (e != "")
                {
                    // Only the password is passed here, while the settings files use a key built
                    // from seed and password. The two formats are not interchangeable.
                    lbword.Items.Add(aes.Decrypt(e, "SECRET_PASSWORD_PLACEHOLDER", 256));
                }
            }
            richTextBox.Clear();
            richTextBox.Dispose();

        }

        /// <summary>
        /// Runs every second on a thread-pool thread.
        /// </summary>
        void OnTimedEvent1(Object source, ElapsedEventArgs e)
        {
            VerifyAndRunRestrictors();
        }

        void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (nooftime == 0)
            {
                IntTimer.Enabled = false;
                nooftime = 1;
            }
        }

        /// <summary>
        /// Stops only the browser-check timer. Workers that are already running finish their
        /// current pass.
        /// </summary>
        public void Stop()
        {
            timer1.Stop();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct KBDLLHOOKSTRUCT
        {
            public Keys key;
            public int scanCode;
            public int flags;
            public int time;
            public IntPtr extra;
        }

        //System Hook
        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int id, LowLevelKeyboardProc callback, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hook, int nCode, IntPtr wp, IntPtr lp);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string name);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern short GetAsyncKeyState(Keys key);

        [DllImport("user32.dll")]
        static extern int ExitWindowsEx(int operationFlag, int operationReason);

        [DllImport("user32")]
        private static extern void LockWorkStation();

        [DllImport("Shell32.dll")]
        public static extern int ExtractIconEx(string libName, int iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        

        /// <summary>
        /// Only the first iexplore process with a non-empty main window title is checked, and only
        /// that one window title.
        /// </summary>
        private void RestrictInternetExplorer()
        {
            try
            {
                Process[] pros = Process.GetProcessesByName("iexplore");
                IntPtr mainwindohandle = IntPtr.Zero;
                int wid = 0;

                foreach (var p in pros)
                {
                    if (p.MainWindowTitle.Length > 0)
                    {
                        mainwindohandle = p.MainWindowHandle;
                        wid = p.Id;
                        break;
                    }
                }
                // If no process had a titled window, wid stays 0 and GetProcessById throws.
                // The catch below then ends the pass quietly.
                string mname = Process.GetProcessById(wid).MainWindowTitle.Replace(" - Windows Internet Explorer", "");
                foreach (string ss in lbword.Items)
                {
                    // This is a case-insensitive substring match. An empty word matches every
                    // title.
                    if (mname.ToUpper().Contains(ss.ToUpper()))
                    {
                        SetForegroundWindow(mainwindohandle);
                        // Ctrl+W goes to whichever window has focus when SendWait runs. If
                        // SetForegroundWindow did not take effect, another window receives it.
                        SendKeys.SendWait("^{w}");
                        // One match is enough, so the rest of the word list is skipped.
                        break;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        private void BackgroundTask(IntPtr hwd)
        {
            SetForegroundWindow(hwd);
            SendKeys.SendWait("^{w}");
        }
        private void RestrictChrome()
        {
            try
            {
                // Chrome runs many processes, but usually only one of them reports a main window
                // title. That is the only window checked.
                Process[] pros = Process.GetProcessesByName("chrome");
                IntPtr mainwindohandle = IntPtr.Zero;
                int wid = 0;
                // The loop runs pros.Length - 2 times and re-reads the same title each time, so a
                // window whose title still matches can get Ctrl+W several times in one pass.
                int passes = pros.Length - 2;
                foreach (var p in pros)
                {
                    if (p.MainWindowTitle.Length > 0)
                    {
                        mainwindohandle = p.MainWindowHandle;
                        wid = p.Id;
                        break;
                    }
                }
                for (int i = 1; i <= passes; i++)
                {
                    string mname = Process.GetProcessById(wid).MainWindowTitle.Replace("- Google Chrome", "");
                    foreach (string ss in lbword.Items)
                    {
                        // There is no break, so every matching word sends another Ctrl+W.
                        if (mname.ToUpper().Contains(ss.ToUpper()))
                        {
                            SetForegroundWindow(mainwindohandle);
                            SendKeys.SendWait("^{w}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        private void RestrictFireFox()
        {
            try
            {
                Process[] pros = Process.GetProcessesByName("firefox");
                IntPtr mainwindohandle = IntPtr.Zero;
                int wid = 0;
                // The loop count equals the process count. For example, 4 firefox processes with
                // one matching word send up to 4 Ctrl+W presses to the same window.
                int passes = pros.Length;
                foreach (var p in pros)
                {
                    if (p.MainWindowTitle.Length > 0)
                    {
                        mainwindohandle = p.MainWindowHandle;
                        wid = p.Id;
                        break;
                    }
                }
                for (int i = 1; i <= passes; i++)
                {
                    string mname = Process.GetProcessById(wid).MainWindowTitle.Replace(" - Mozilla Firefox", "");
                    foreach (string ss in lbword.Items)
                    {
                        if (mname.ToUpper().Contains(ss.ToUpper()))
                        {
                            SetForegroundWindow(mainwindohandle);
                            SendKeys.SendWait("^{w}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        private void RestrictOpera()
        {
            try
            {
                Process[] pros = Process.GetProcessesByName("opera");
                IntPtr mainwindohandle = IntPtr.Zero;
                int wid = 0;
                // The same repeat-per-process behaviour applies here. The title is re-read on each
                // pass, so a page that closed stops matching.
                int passes = pros.Length;
                foreach (var p in pros)
                {
                    if (p.MainWindowTitle.Length > 0)
                    {
                        mainwindohandle = p.MainWindowHandle;
                        wid = p.Id;
                        break;
                    }
                }
                for (int i = 1; i <= passes; i++)
                {
                    string mname = Process.GetProcessById(wid).MainWindowTitle.Replace(" - Opera", "");
                    foreach (string ss in lbword.Items)
                    {
                        if (mname.ToUpper().Contains(ss.ToUpper()))
                        {
                            SetForegroundWindow(mainwindohandle);
                            SendKeys.SendWait("^{w}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        private void RestrictSafari()
        {
            try
            {
                Process[] pros = Process.GetProcessesByName("safari");
                IntPtr mainwindohandle = IntPtr.Zero;
                int wid = 0;
                // The same repeat-per-process behaviour applies here. If the process list is
                // empty, wid stays 0 and nothing is sent.
                int passes = pros.Length;
                foreach (var p in pros)
                {
                    if (p.MainWindowTitle.Length > 0)
                    {
                        mainwindohandle = p.MainWindowHandle;
                        wid = p.Id;
                        break;
                    }
                }
                for (int i = 1; i <= passes; i++)
                {
                    string mname = Process.GetProcessById(wid).MainWindowTitle.Replace(" - Safari", "");
                    foreach (string ss in lbword.Items)
                    {
                        if (mname.ToUpper().Contains(ss.ToUpper()))
                        {
                            SetForegroundWindow(mainwindohandle);
                            SendKeys.SendWait("^{w}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Each browser has its own worker. A slow browser check does not delay the others, and a
        /// busy worker skips this tick.
        /// </summary>
        private void VerifyAndRunRestrictors()
        {
            if (IE)
            {
                if (!ie.IsBusy)
                {
                    ie.RunWorkerAsync();
                }            
            }
            if (Chrome)
            {
                if (!chrome.IsBusy)
                {
                    chrome.RunWorkerAsync();
                }
            }
            if (FireFox)
            {
                if (!firefox.IsBusy)
                {
                    firefox.RunWorkerAsync();
                }
            }
            if (Opera)
            {
                if (!opera.IsBusy)
                {
                    opera.RunWorkerAsync();
                }
            }
            if (Safari)
            {
                if (!safari.IsBusy)
                {
                    safari.RunWorkerAsync();
                }
            }
        }

        private void ie_DoWork(object sender, DoWorkEventArgs e)
        {
            RestrictInternetExplorer();
        }

        private void ie_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        private void chrome_DoWork(object sender, DoWorkEventArgs e)
        {
            RestrictChrome();
        }

        private void chrome_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }
        private void firefox_DoWork(object sender, DoWorkEventArgs e)
        {
            RestrictFireFox();
        }

        private void firefox_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        private void safari_DoWork(object sender, DoWorkEventArgs e)
        {
            RestrictSafari();
        }

        private void safari_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        private void opera_DoWork(object sender, DoWorkEventArgs e)
        {
            RestrictOpera();
        }

        private void opera_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void RestartApp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }
}
