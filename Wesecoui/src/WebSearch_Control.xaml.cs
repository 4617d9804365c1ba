/*
 * Window whose border can be dragged to move it; closing it kills any process named Search
 * Control, while its close button restarts the application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Wesecoui
{
    /// <summary>
    /// Interaction logic for Web Search Control.xaml
    /// </summary>
    public partial class Web_Search_Control : Window
    {
        public Web_Search_Control()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Kills the matching processes in two passes half a second apart, ignoring any
            // exception, so a process still running after the first pass is caught.
            try
            {
                System.Diagnostics.Process[] prc = System.Diagnostics.Process.GetProcessesByName("Search Control");
                foreach(var ps in prc)
                {
                    ps.Kill();
                }
            }catch(Exception ex)
            {

            }
            System.Threading.Thread.Sleep(500);
            try
            {
                System.Diagnostics.Process[] prc = System.Diagnostics.Process.GetProcessesByName("Search Control");
                foreach (var ps in prc)
                {
                    ps.Kill();
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this event ensures.
            this.DragMove();
        }

        private void btnclose_Click(object sender, RoutedEventArgs e)
        {
            // Restarts the application instead of closing only this window.
            System.Windows.Forms.Application.Restart();
        }
    }
}
