using System;
using System.Windows.Forms;

namespace Search_Control
{
    static class Program
    {
        /// <summary>
        /// Locks RestrictRun and starts closing windows that aren't allowed until a user logs in.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            LockFiles lf = new LockFiles();
            LockApplicationsdisable lad = new LockApplicationsdisable();
            lad.loadentry(lf);
            LimitTime lt = new LimitTime();
            lt.Init(lf);
            Application.Run(new Login(lad, lt));
        }
    }
}
