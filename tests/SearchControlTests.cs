using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Search_Control;
using Synerex;
using Wesecoui.Encription;
using Xunit;

namespace Tests
{
    public class SearchControlTests
    {
        const string Explorer = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";
        static readonly string[] Own = { Work.Dir + "/Search Control.exe", Work.Dir + "/Synerex.exe", Work.Dir + "/Wesecoui.dll" };

        public SearchControlTests()
        {
            Directory.SetCurrentDirectory(Work.Dir);
            // An entry saved before the lock, which Lock clears.
            Registry.CurrentUser.CreateSubKey(Explorer + @"\RestrictRun").SetValue(@"C:\Games\game.exe", "game.exe");
        }

        [Fact]
        public void LockFiles_holds_a_data_file_until_released()
        {
            File.WriteAllText(Work.File("words.hwsc"), "");
            LockFiles lf = new LockFiles();
            lf.IsLockWord = true;
            Assert.Throws<IOException>(() => File.ReadAllText(Work.File("words.hwsc")));
            lf.IsLockWord = false;
            Assert.Equal("", File.ReadAllText(Work.File("words.hwsc")));
        }

        [Fact]
        public void loadentry_locks_RestrictRun_to_the_three_own_files()
        {
            new LockApplicationsdisable().loadentry(new LockFiles());
            AssertPolicy(1, 0, Own);
            // A fresh profile has no Explorer policies key yet.
            Registry.CurrentUser.DeleteSubKeyTree(Explorer);
            new LockApplicationsdisable().loadentry(new LockFiles());
            AssertPolicy(1, 0, Own);
        }

        [Fact]
        public void UnLock_with_Only_lets_just_the_saved_apps_run()
        {
            UnLock("true,false");
            AssertPolicy(1, 0, new[] { @"C:\Windows\notepad.exe" });
        }

        [Fact]
        public void UnLock_with_except_keeps_the_own_files_beside_the_saved_apps()
        {
            UnLock("false,true");
            AssertPolicy(1, 0, Own.Concat(new[] { @"C:\Windows\notepad.exe" }));
            // Lines that fail to decrypt or to split are skipped, the flags line too (except stays as
            // loadentry read it); the rest of the list still applies.
            UnLock("false", "not encrypted", new AES().Encrypt("notepad", "YOUR_ENCRYPTION_KEY", 256));
            AssertPolicy(1, 0, Own.Concat(new[] { @"C:\Windows\notepad.exe" }));
        }

        static void UnLock(string flags, params string[] badLines)
        {
            AES aes = new AES();
            LockFiles lf = new LockFiles();
            lf.IsLockAppList = false;
            File.WriteAllLines(Work.File("Wesecoapr.hwsc"), new[] { aes.Encrypt(flags, "YOUR_ENCRYPTION_KEY", 256) }.Concat(badLines).Concat(new[] { aes.Encrypt(@"notepad,C:\Windows\notepad.exe", "YOUR_ENCRYPTION_KEY", 256) }));
            LockApplicationsdisable lad = new LockApplicationsdisable();
            lad.loadentry(lf);
            lad.UnLock();
            lf.IsLockAppList = false;
        }

        static void AssertPolicy(int restrictRun, int disallowRun, System.Collections.Generic.IEnumerable<string> allowed)
        {
            RegistryKey explorer = Registry.CurrentUser.OpenSubKey(Explorer);
            Assert.Equal(restrictRun, explorer.GetValue("RestrictRun"));
            Assert.Equal(disallowRun, explorer.GetValue("DisallowRun"));
            Assert.Equal(allowed.OrderBy(n => n), explorer.OpenSubKey("RestrictRun").GetValueNames().Where(n => n != "").OrderBy(n => n));
        }

        [Fact]
        public void LimitTime_takes_one_second_off_each_tick()
        {
            Assert.Equal("1:0:59", Tick(1, 1, 0));
            Assert.Equal("0:59:59", Tick(1, 0, 0));
            Assert.Equal("1:0:29", Tick(1, 0, 30));
        }

        static string Tick(int hr, int min, int sec)
        {
            LimitTime lt = new LimitTime();
            typeof(LimitTime).GetField("hr", Work.Private).SetValue(lt, hr);
            typeof(LimitTime).GetField("min", Work.Private).SetValue(lt, min);
            typeof(LimitTime).GetField("sec", Work.Private).SetValue(lt, sec);
            typeof(LimitTime).GetMethod("OnTimedEvent1", Work.Private).Invoke(lt, new object[] { null, null });
            return Work.Field<int>(lt, "hr") + ":" + Work.Field<int>(lt, "min") + ":" + Work.Field<int>(lt, "sec");
        }

        [Fact]
        public void Login_starts_the_users_countdown_saved_where_the_users_manager_reads_it()
        {
            WriteUsers("kid|pw|1:0:0|1:0:0", "mum|pw2|0:30:0|0:30:0");
            LockFiles lf = new LockFiles();
            LockApplicationsdisable lad = new LockApplicationsdisable();
            lad.loadentry(lf);
            LimitTime lt = new LimitTime();
            lt.Init(lf);
            Login login = new Login(lad, lt);
            Work.Field<TextBox>(login, "txtuser").Text = "kid";
            Work.Field<TextBox>(login, "txtpass").Text = "pw";
            typeof(Login).GetMethod("btnlogin_Click", Work.Private).Invoke(login, new object[] { null, EventArgs.Empty });
            Work.Wait(() => ReadUsers().Contains("kid|pw|0:59:59|1:0:0"));
            Work.Field<System.Timers.Timer>(lt, "timer1").Enabled = false;
            Work.Field<Monitors>(lt, "monitors").Stop();
            Work.Field<ScreenShort>(lt, "scs").Stop();
            Assert.Equal(new[] { "kid|pw|0:59:59|1:0:0", "mum|pw2|0:30:0|0:30:0" }, ReadUsers());
            Assert.NotEmpty(Directory.GetFiles(Work.Dir, "Screen_*.png"));
        }

        [Fact]
        public void Login_with_an_empty_field_or_a_wrong_password_starts_nothing()
        {
            WriteUsers("kid|pw|1:0:0|1:0:0");
            LimitTime lt = new LimitTime();
            Login login = new Login(new LockApplicationsdisable(), lt);
            Assert.Equal("Wrong user name or password.", login.LogIn("kid", "bad"));
            Assert.Equal("Enter user name and password.", login.LogIn("kid", ""));
            Assert.Empty(lt.users);
        }

        static void WriteUsers(params string[] users)
        {
            File.WriteAllLines(Work.File("Wesecol"), users.Select(u => new AES().Encrypt(u, "ENCRYPTION_KEY_PLACEHOLDER", 256)));
        }

        static string[] ReadUsers()
        {
            try
            {
                return File.ReadAllLines(Work.File("Wesecol")).Where(l => l != "").Select(l => new AES().Decrypt(l, "ENCRYPTION_KEY_PLACEHOLDER", 256)).ToArray();
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
    }
}
