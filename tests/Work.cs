using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// All tests share one new working folder, which each test class makes the current one before
    /// the parts first read it (LockFiles keeps its paths from the first use). Mono keeps the registry under $HOME/.mono: the test command
    /// points HOME at a new folder.
    /// </summary>
    static class Work
    {
        public const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static readonly string Dir = Enter();

        static string Enter()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wesecotests");
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "options.hwsc"), Path.Combine(dir, "options.hwsc"));
            // As the program's form does, sets up Mono's text drawing on this thread before the
            // parts' workers make their text boxes at the same time.
            new System.Windows.Forms.RichTextBox().AppendText(dir);
            return dir;
        }

        public static string File(string name)
        {
            return Path.Combine(Dir, name);
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Private).GetValue(o);
        }

        public static void Wait(Func<bool> done)
        {
            // The parts post their workers' completion to the thread that made them, as to a form's.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
