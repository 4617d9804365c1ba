/*
 * A small draggable message dialog. The constructor shows the given text, the OK button closes the
 * window, and pressing the left mouse button anywhere on the window lets the user drag it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Wesecoui
{
    /// <summary>
    /// Interaction logic for MsgBox.xaml
    /// </summary>
    public partial class MsgBox : Window
    {
        public MsgBox(String msg)
        {
            InitializeComponent();
            txtmsg.Content = msg;
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, which is always the case
            // inside this handler.
            this.DragMove();
        }
    }
}
