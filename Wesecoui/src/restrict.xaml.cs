/*
 * Toggles per-user Windows policy flags under HKEY_CURRENT_USER: Task Manager under
 * Policies\System and the rest under Policies\Explorer. Each Checked handler creates the key if
 * needed and writes a DWORD flag of 1 (autorun writes 255). Each Unchecked handler opens the
 * existing key and writes 0, except the autorun one, which removes its value. Handlers share no
 * state and need no call order, since each opens its own key. No handler reads the registry, and
 * every failure goes into an empty catch, so the UI gets no signal when a write fails.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Wesecoui
{
    /// <summary>
    /// Interaction logic for restrict.xaml
    /// </summary>
    public partial class Restrict : System.Windows.Controls.UserControl
    {
        public Restrict()
        {
            // Loads the control's markup; nothing else runs at construction, so no checkbox is set
            // from values already stored in the registry.
            InitializeComponent();
        }

        /// <summary>
        /// Writes DisableTaskMgr=1 in the current user's Policies\System key; only
        /// HKEY_CURRENT_USER is touched, so other accounts on the machine keep their own settings.
        /// </summary>
        private void chktaskmanager_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // CreateSubKey opens the Policies\System key for writing, or creates it when it
                // does not exist yet.
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
                // Because the kind is DWord, the string "1" is converted to the integer 1 before
                // writing; a string that could not convert would throw and be dropped by the catch
                // below.
                registryKey.SetValue("DisableTaskMgr", "1", RegistryValueKind.DWord);
            }
            catch (Exception     )
            {
            }
        }

        private void chktaskmanager_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // OpenSubKey returns null when the key does not exist, so SetValue then throws and
                // the empty catch drops it; unchecking before the key was ever created writes
                // nothing.
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", true);
                // Writes 0 rather than deleting, so the value stays present with its flag cleared.
                registryKey.SetValue("DisableTaskMgr", "0", RegistryValueKind.DWord);
            }
            catch (Exception     )
            {
            }
        }

        /// <summary>
        /// Same pattern as the Task Manager pair but on the Explorer key; the pairs below differ
        /// only in value name, apart from the autorun pair.
        /// </summary>
        private void chknocontrolpanel_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every Checked handler below opens the Policies\Explorer key for writing, and
                // creates it when it is missing.
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                registryKey.SetValue("NoControlPanel", "1", RegistryValueKind.DWord);
            }
            catch (Exception  )
            {
            }
        }

        private void chknocontrolpanel_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same null case as the Task Manager uncheck: with no Explorer key, nothing is
                // written and no error reaches the UI.
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                registryKey.SetValue("NoControlPanel", "0", RegistryValueKind.DWord);
            }
            catch (Exception  )
            {
            }
        }

        private void chknocontex_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                registryKey.SetValue("NoViewContextMenu", "1", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chknocontex_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                registryKey.SetValue("NoViewContextMenu", "0", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chkautorun_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                // 0xFF is an int literal, so it is written as DWORD 255 directly, with no string
                // conversion as in the other flags.
                registryKey.SetValue("NoDriveTypeAutoRun", 0xFF, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chkautorun_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                // Unchecking removes the value instead of writing 0; if the value or key is
                // absent, the call throws and the catch ignores it, so a second uncheck has no
                // effect.
                registryKey.DeleteValue("NoDriveTypeAutoRun");
            }
            catch (Exception)
            {
            }
        }

        private void chkpersonalization_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                registryKey.SetValue("NoPersonalization", "1", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chkpersonalization_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                // Cleared to 0 on uncheck rather than deleted, like every flag here except
                // autorun.
                registryKey.SetValue("NoPersonalization", "0", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chkdleteprinter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                registryKey.SetValue("NoDeletePrinter", "1",RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        private void chkdleteprinter_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                registryKey.SetValue("NoDeletePrinter", "0",RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }

        }

        private void chklowdiskspace_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", true);
                registryKey.SetValue("NoLowDiskSpaceChecks", "0", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes 1 under the Explorer key, creating it if needed; the Unchecked handler declared
        /// above clears it to 0 again.
        /// </summary>
        private void chklowdiskspace_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
                registryKey.SetValue("NoLowDiskSpaceChecks", "1", RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }

        }
    }
}
