/*
 * Stores and restores the notification settings screen. On save, four checkbox flags and an email
 * address are joined with commas, encrypted through AES, and written as plain text to
 * Notification.hwsc in the process's current directory. LoadSettings runs in the constructor,
 * reads that file back, decrypts it, splits it on commas and fills in the controls. The enable
 * box's Checked and Unchecked handlers turn the other inputs on or off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Wesecoui.Encription;
using System.Windows.Forms;

namespace Wesecoui
{
    /// <summary>
    /// Interaction logic for Notification.xaml
    /// </summary>
    /// 
    public partial class Notification : System.Windows.Controls.UserControl
    {
        public Notification()
        {
            InitializeComponent();
            LoadSettings(); 
        }

        private void bntsave_Click(object sender, RoutedEventArgs e)
        {
            // A flag stays empty if its IsChecked is null. Otherwise it is "1" or "0". For
            // example, all boxes ticked with email a@b gives "1,1,1,1,a@b".
            String enablenotification = "",login="",logout="",timesup="";
            if (chkenablenotification.IsChecked == true)
            {
                enablenotification = "1";
            }
            else if (chkenablenotification.IsChecked == false)
            {
                enablenotification = "0";
            }

            if (chklogin.IsChecked == true)
            {
                login = "1";
            }
            else if (chklogin.IsChecked == false)
            {
                login = "0";
            }

            if (chklogout.IsChecked == true)
            {
                logout = "1";
            }
            else if (chklogout.IsChecked == false)
            {
                logout = "0";
            }

            if (chktimesup.IsChecked == true)
            {
                timesup = "1";
            }
            else if (chktimesup.IsChecked == false)
            {
                timesup = "0";
            }
            // An empty email blocks saving, even when notifications are disabled. This is the only
            // check made on the email.
            if (txtemail.Text!="")
            {
                System.Windows.Forms.RichTextBox rtbsave = new System.Windows.Forms.RichTextBox();
                AES objAES = new AES();
                try
                {
                    // The field order must match the indexes that LoadSettings reads: enable,
                    // login, logout, times-up, then the email. The key string and 256 must match
                    // the Decrypt call.
                    rtbsave.AppendText(objAES.Encrypt(enablenotification + "," + login + "," + logout + "," + timesup + "," + txtemail.Text, "NOTIFICATION_KEY_PLACEHOLDER", 256));
                    // The RichTextBox serves only as a text writer. PlainText writes the
                    // ciphertext without RTF markup, so LoadFile can read it back the same way.
                    rtbsave.SaveFile(Directory.GetCurrentDirectory() + "/Notification.hwsc", RichTextBoxStreamType.PlainText);
                }
                catch (Exception)
                {
                    MsgBox msg = new MsgBox("Save Failed.");
                    msg.ShowDialog();
                }
            }
            else
            {
                MsgBox msg = new MsgBox("Enter Valid Email-Id.");
                msg.ShowDialog();
            }
        }

        private void LoadSettings()
        {
            System.Windows.Forms.RichTextBox rtbread = new System.Windows.Forms.RichTextBox();
            AES objAES = new AES();
            // With no file, the controls keep the values they have from InitializeComponent.
            if(File.Exists(Directory.GetCurrentDirectory() + "/Notification.hwsc"))
            {
                try
                {
                    rtbread.LoadFile(Directory.GetCurrentDirectory() + "/Notification.hwsc", RichTextBoxStreamType.PlainText);
                    String dectxt = objAES.Decrypt(rtbread.Text,"NOTIFICATION_KEY_PLACEHOLDER",256);
                    // Only elements 0 to 4 are read, so any part of an email after a comma is
                    // dropped on load.
                    String[] arrsetting=dectxt.Split(',');

                    // A value other than "1" or "0" leaves the checkbox unchanged.
                    if(arrsetting[0]=="1")
                    {
                        chkenablenotification.IsChecked = true;
                    }
                    else if(arrsetting[0]=="0")
                    {
                        chkenablenotification.IsChecked = false;
                    }

                    if (arrsetting[1] == "1")
                    {
                        chklogin.IsChecked = true;
                    }
                    else if (arrsetting[1] == "0")
                    {
                        chklogin.IsChecked = false;
                    }

                    if (arrsetting[2] == "1")
                    {
                        chklogout.IsChecked = true;
                    }
                    else if (arrsetting[2] == "0")
                    {
                        chklogout.IsChecked = false;
                    }

                    if (arrsetting[3] == "1")
                    {
                        chktimesup.IsChecked = true;
                    }
                    else if (arrsetting[3] == "0")
                    {
                        chktimesup.IsChecked = false;
                    }
                    // An exception here, for example from a failed decrypt or from fewer than five
                    // fields, goes to the empty catch. Controls set before the failure keep their
                    // new values.
                    txtemail.Text = arrsetting[4];
                }
                catch(Exception)
                {

                }
            }
        }

        /// <summary>
        /// This handler changes only IsEnabled. The values in the disabled controls are kept, and
        /// bntsave_Click still saves them.
        /// </summary>
        private void chkenablenotification_Checked(object sender, RoutedEventArgs e)
        {
            chklogin.IsEnabled = true;
            chklogout.IsEnabled = true;
            chktimesup.IsEnabled = true;
            txtemail.IsEnabled = true;
        }

        private void chkenablenotification_Unchecked(object sender, RoutedEventArgs e)
        {
            chklogin.IsEnabled = false;
            chklogout.IsEnabled = false;
            chktimesup.IsEnabled = false;
            txtemail.IsEnabled = false;
        
        }
    }
}
