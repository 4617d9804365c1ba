using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace Synerex
{
    /// <summary>
    /// Runs the keep-alive loop for "Search Control" as a console process.
    /// </summary>
    class Program
    {
        static bool isruningmonitor = false;
        static bool isrunningalive = false;
        static KeepAlive keepAlive = new KeepAlive();

        static void Main(string[] args)
        {
            // The marker file makes this run remove the file and end.
            if (File.Exists(Directory.GetCurrentDirectory() + "/1.hwsc"))
            {
                File.Delete(Directory.GetCurrentDirectory() + "/1.hwsc");
                return;
            }

            Process[] pros = Process.GetProcessesByName("Synerex");
            // The process count includes this process, so the keep-alive starts only when no other
            // "Synerex" instance is running.
            if (pros.Length < 2)
            {
                keepAlive.start();
                while (true)
                {
                    Thread.Sleep(10);

                    // ReadLine blocks. Entering "exit" ends the loop and the program.
                    if (Console.ReadLine() != "exit")
                    {
                        continue;
                    }
                    break;
                }
            }
        }
    }
}
