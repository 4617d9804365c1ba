using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Synerex;
using SynerexEnc;
using Wesecoui.Encription;
using Xunit;

namespace Tests
{
    public class SynerexTests
    {
        static readonly string Key = new AES().Encrypt("SECRET_SEED_PLACEHOLDER", "SECRET_PASSWORD_PLACEHOLDER", 256);

        public SynerexTests()
        {
            Directory.SetCurrentDirectory(Work.Dir);
        }

        [Fact]
        public void VellafenEncription_round_trips()
        {
            Assert.Equal("01100", VellafenEncription.Decript(VellafenEncription.Encript("01100", Key), Key));
        }

        [Fact]
        public void Monitors_reads_browser_flags_and_words()
        {
            File.WriteAllText(Work.File("Settings.hwsc"), VellafenEncription.Encript("01100", Key));
            AES aes = new AES();
            File.WriteAllLines(Work.File("words.hwsc"), new[] { aes.Encrypt("casino", "SECRET_PASSWORD_PLACEHOLDER", 256), "", aes.Encrypt("poker", "SECRET_PASSWORD_PLACEHOLDER", 256) });
            Monitors m = new Monitors();
            m.Start();
            // A reload while the first load still runs is skipped.
            m.ReloadWords();
            Work.Wait(() => Work.Field<ListBox>(m, "lbword").Items.Count == 2 && Work.Field<bool>(m, "FireFox"));
            m.Stop();
            Assert.Equal(new[] { false, true, true, false, false, true }, new[] { "IE", "Chrome", "FireFox", "Opera", "Safari", "WordBlockList" }.Select(b => Work.Field<bool>(m, b)));
            Assert.Equal(new[] { "casino", "poker" }, Work.Field<ListBox>(m, "lbword").Items.Cast<string>());
        }

        [Fact]
        public void Monitors_creates_settings_with_every_browser_off_when_missing()
        {
            File.Delete(Work.File("Settings.hwsc"));
            Monitors m = new Monitors();
            m.Start();
            Work.Wait(() => File.Exists(Work.File("Settings.hwsc")) && new FileInfo(Work.File("Settings.hwsc")).Length > 0);
            m.Stop();
            Assert.Equal("00000", VellafenEncription.Decript(File.ReadAllText(Work.File("Settings.hwsc")), Key));
        }

        [Fact]
        public void Synerex_run_that_finds_the_marker_removes_it_and_ends()
        {
            File.WriteAllText(Work.File("1.hwsc"), "");
            Assert.True(RunMain(""));
            Assert.False(File.Exists(Work.File("1.hwsc")));
        }

        [Fact]
        public void Synerex_ends_when_exit_is_entered()
        {
            Assert.True(RunMain("hello\nexit\n"));
        }

        static bool RunMain(string input)
        {
            System.Console.SetIn(new StringReader(input));
            return Task.Run(() => typeof(Monitors).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] })).Wait(5000);
        }
    }
}
