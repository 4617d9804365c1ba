using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Synerex;
using Wesecoui;
using Wesecoui.Encription;

namespace Search_Control
{
    /// <summary>
    /// Logs a user of Wesecol in and starts their session; Logout ends it.
    /// </summary>
    public class Login : Form
    {
        TextBox txtuser = new TextBox();
        TextBox txtpass = new TextBox();
        Button btnlogin = new Button();
        Button btnlogout = new Button();
        Button btnsettings = new Button();
        Label lblstatus = new Label();
        LockApplicationsdisable lockapps;
        LimitTime limit;

        public Login(LockApplicationsdisable lad, LimitTime lt)
        {
            lockapps = lad;
            limit = lt;
            Text = "Login";
            ClientSize = new System.Drawing.Size(260, 170);
            Controls.Add(new Label { Text = "User Name", Left = 10, Top = 15, Width = 80 });
            Controls.Add(new Label { Text = "Password", Left = 10, Top = 45, Width = 80 });
            txtuser.SetBounds(95, 12, 150, 24);
            txtpass.SetBounds(95, 42, 150, 24);
            txtpass.PasswordChar = '*';
            btnlogin.Text = "Login";
            btnlogin.SetBounds(95, 75, 70, 26);
            btnlogin.Click += btnlogin_Click;
            btnsettings.Text = "Settings";
            btnsettings.SetBounds(175, 75, 70, 26);
            btnsettings.Click += btnsettings_Click;
            lblstatus.SetBounds(10, 112, 240, 20);
            btnlogout.Text = "Logout";
            btnlogout.SetBounds(95, 135, 70, 26);
            btnlogout.Visible = false;
            btnlogout.Click += btnlogout_Click;
            Controls.AddRange(new Control[] { txtuser, txtpass, btnlogin, btnsettings, lblstatus, btnlogout });
            AcceptButton = btnlogin;
        }

        private void btnlogin_Click(object sender, EventArgs e)
        {
            string msg = LogIn(txtuser.Text, txtpass.Text);
            if (msg != "")
            {
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Starts the session of the user with this name and password and returns "", or returns
        /// what is wrong and starts nothing.
        /// </summary>
        public string LogIn(string name, string password)
        {
            if (name == "" || password == "")
            {
                return "Enter user name and password.";
            }
            ObservableCollection<Users> users = LoadUsers();
            for (int i = 0; i < users.Count; i++)
            {
                if (users[i].UserName == name && users[i].Password == password)
                {
                    lockapps.UnLock();
                    ScreenShort ss = new ScreenShort();
                    ss.Start();
                    limit.start(users[i].RemainingTime, users, i, ss, new Monitors());
                    lblstatus.Text = "Logged in: " + name;
                    btnlogin.Enabled = false;
                    btnlogout.Visible = true;
                    return "";
                }
            }
            return "Wrong user name or password.";
        }

        // Reads Wesecol as UserManager stores it: one encrypted "name|password|remaining|allowed" a line
        private ObservableCollection<Users> LoadUsers()
        {
            ObservableCollection<Users> users = new ObservableCollection<Users>();
            if (File.Exists(Directory.GetCurrentDirectory() + @"\Wesecol"))
            {
                AES ae = new AES();
                RichTextBox tb = new RichTextBox();
                tb.LoadFile(Directory.GetCurrentDirectory() + @"\Wesecol", RichTextBoxStreamType.PlainText);
                foreach (string s in tb.Lines)
                {
                    try
                    {
                        string[] str = ae.Decrypt(s, "ENCRYPTION_KEY_PLACEHOLDER", 256).Split('|');
                        users.Add(new Users() { UserName = str[0], Password = str[1], RemainingTime = str[2], AllowedTime = str[3] });
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return users;
        }

        private void btnlogout_Click(object sender, EventArgs e)
        {
            limit.Stop();
        }

        // Names the WPF window alone, as Mono can't compile a method that names a WPF type
        private void btnsettings_Click(object sender, EventArgs e)
        {
            new Web_Search_Control().ShowDialog();
        }
    }
}
