using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Wesecoui
{
    /// <summary>
    /// Interaction logic for UserManager.xaml
    /// </summary>
    public partial class UserManager : UserControl
    {
        public ObservableCollection<Users> users { get; private set; }
        public UserManager()
        {
            InitializeComponent();
            users = new ObservableCollection<Users>();
            LoadUsers();
            // Set once users is loaded, as the list's binding reads it when the context is set.
            this.DataContext = this;
        }
        public ObservableCollection<Users> AllUser
        {
            get
            {
                return users;
            }

        }
        private bool isNewUser = false;

        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtuser.Text != "" && txtpass.Text != "" && txthr.Text != "" && txtmin.Text != "" && txtsec.Text != "")
                {
                    users.Add(new Users() { UserName = txtuser.Text, Password = txtpass.Text, RemainingTime = txthr.Text + ":" + txtmin.Text + ":" + txtsec.Text, AllowedTime = txthr.Text + ":" + txtmin.Text + ":" + txtsec.Text });
                }
                else
                {
                    MsgBox ms = new MsgBox("Missing Required Info.");
                    ms.ShowDialog();
                }
                lst.Items.Refresh();
            }catch (Exception)
            {

            }
        }
        private void LoadUsers()
        {
            try
            {
                Encription.AES ae = new Encription.AES();
                var tb = new System.Windows.Forms.RichTextBox();
                if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + @"\Wesecol"))
                {
                    tb.LoadFile(System.IO.Directory.GetCurrentDirectory() + @"\Wesecol", System.Windows.Forms.RichTextBoxStreamType.PlainText);
                    users = new ObservableCollection<Users>();
                    foreach (string s in tb.Lines)
                    {
                        try
                        {
                            string[] str = ae.Decrypt(s, "ENCRYPTION_KEY_PLACEHOLDER", 256).Split('|');
                            users.Add(new Users() { UserName = str[0], Password = str[1], RemainingTime = str[2], AllowedTime = str[3] });
                        }catch (Exception)
                        {

                        }
                    }
                    lst.Items.Refresh();
                }else
                {
                    try
                    {
                        tb.SaveFile(System.IO.Directory.GetCurrentDirectory() + @"\Wesecol", System.Windows.Forms.RichTextBoxStreamType.PlainText);
                    }catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Encription.AES ae = new Encription.AES();
                var rtb = new System.Windows.Forms.RichTextBox();
                string str = "";
                foreach (var user in users)
                {
                    str = user.UserName + '|' + user.Password + '|' + user.RemainingTime + '|' + user.AllowedTime;
                    rtb.AppendText(ae.Encrypt(str, "ENCRYPTION_KEY_PLACEHOLDER", 256) + "\n");
                }
                rtb.SaveFile(System.IO.Directory.GetCurrentDirectory() + @"\Wesecol", System.Windows.Forms.RichTextBoxStreamType.PlainText);
            }
            catch (Exception)
            {
                MsgBox ms = new MsgBox("Save Failed.");
                ms.ShowDialog();
            }
        }

        private void lst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                isNewUser = false;
                if (lst.SelectedItems.Count > 0)
                {
                    Users us = (Users)lst.SelectedItem;
                    txtuser.Text = us.UserName;
                    txtpass.Text = us.Password;
                    string[] str = us.AllowedTime.Split(':');
                    txthr.Text = str[0];
                    txtmin.Text = str[1];
                    txtsec.Text = str[2];
                    txtremaining.Content = us.RemainingTime;
                }
            }catch (Exception)
            {

            }
        }

        private void btnsave_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                Encription.AES ae = new Encription.AES();
                var rtb = new System.Windows.Forms.RichTextBox();
                string str = "";
                foreach (Users user in lst.Items)
                {
                    str = user.UserName + '|' + user.Password + '|' + user.RemainingTime + '|' + user.AllowedTime;
                    rtb.AppendText(ae.Encrypt(str, "ENCRYPTION_KEY_PLACEHOLDER", 256) + "\n");
                }
                rtb.SaveFile(System.IO.Directory.GetCurrentDirectory() + @"\Wesecol", System.Windows.Forms.RichTextBoxStreamType.PlainText);
            }
            catch (Exception)
            {
                MsgBox ms = new MsgBox("Save Failed.");
                ms.ShowDialog();
            }
        }

        private void btnremove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(lst.SelectedItems.Count > 0)
                {
                    Users us = (Users)lst.SelectedItem;
                    users.Remove(us);
                }
            }catch(Exception)
            {

            }
        }

        private void btnnew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isNewUser = true;
                txtuser.Text = "";
                txtpass.Text = "";
                txthr.Text = "00";
                txtmin.Text = "00";
                txtsec.Text = "00";
                txtremaining.Content = "00:00:00";
            }catch(Exception)
            {

            }
        }
    }
}
