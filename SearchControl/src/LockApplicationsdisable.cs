using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;
using Wesecoui.Encription;
namespace Search_Control
{
    /// <summary>
    /// Switches the per-user Explorer RestrictRun/DisallowRun policies between this program's lock
    /// and the saved user choice.
    /// </summary>
    public class LockApplicationsdisable
    {


        string strKeyExplorer;
        string strKeyRestrictRun;
        string strKeyDisallowRun;
        string strSrcFile;
        string assName;
        bool Only = false; bool except = false;
        RegistryKey keyExplorer;
        RegistryKey keyRestrictRun;
        RegistryKey keyDisallowRun;
        System.Collections.Generic.List<Apps> lst;
        LockFiles FileLock;
        public void loadentry(LockFiles lf)
        {
            // Initilize Registry folder enviroment
            FileLock = lf;
            lst = new System.Collections.Generic.List<Apps>();
            strKeyExplorer = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";
            strKeyRestrictRun = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\RestrictRun";
            strKeyDisallowRun = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\DisallowRun";
            try
            {
                // Assigen enviroment variabel
                keyExplorer = Registry.CurrentUser.CreateSubKey(strKeyExplorer, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // CreateSubKey opens these keys if they exist and creates them if they don't, as a
                // fresh profile has none of them.
                keyRestrictRun = Registry.CurrentUser.CreateSubKey(strKeyRestrictRun, RegistryKeyPermissionCheck.ReadWriteSubTree);
                keyDisallowRun = Registry.CurrentUser.CreateSubKey(strKeyDisallowRun, RegistryKeyPermissionCheck.ReadWriteSubTree);



              

                strSrcFile = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;

                // assName is the last path segment, meaning the file name of this module.
                string[] name = strSrcFile.Split('\\');
                assName = name[name.Length - 1];

                // A missing value reads as 2. 0 sets Only, and 1 sets except.
                int i = (int)keyExplorer.GetValue("RestrictRun", 2);
                if (i == 0)
                {
                    Only = true;
                   
                }
                if (i == 1)
                {
                except= true;
                   
                }
                // first time whn you are not registory defalut value
                if (i == 2)
                {


                    // On the first run RestrictRun 0 and DisallowRun 1 are written before any lock
                    // is applied.
                    keyExplorer.SetValue("RestrictRun", 0, RegistryValueKind.DWord);
                    keyExplorer.SetValue("DisallowRun", 1, RegistryValueKind.DWord);

                  

                }
               



            }
            catch (Exception ex) { }
            // This runs even if the registry setup threw, and it always ends in Lock().
            RefreshList();
        }

        void Lock()
        {

            try
            {
                // Lock mode: RestrictRun is on, and the allowed list is rebuilt to hold just this
                // program's three files.
                keyExplorer.SetValue("RestrictRun", 1, RegistryValueKind.DWord);
                try
                {
                    string[] names = keyRestrictRun.GetValueNames();
                    foreach (string Name in names)
                    {
                        // An empty name is the key's default value, which is kept.
                        if (Name != "")
                        {
                            keyRestrictRun.DeleteValue(Name);
                        }
                    }
                }
                catch (Exception ex)
                { }


                // The value name is the full path and the data is the file name, the same layout
                // BackToDefault writes.
                keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Wesecoui.dll", "Wesecoui.dll", RegistryValueKind.String);
                keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Search Control.exe", "Search Control.exe", RegistryValueKind.String);
                keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Synerex.exe", "Synerex.exe", RegistryValueKind.String);

                keyExplorer.SetValue("DisallowRun", 0, RegistryValueKind.DWord);

            }
            catch (Exception ex)
            {
            }
        
        // Locks the app-list file again after the registry changes, even if they failed.
        FileLock.IsLockAppList = true;
        
        }

        /// <summary>
        /// Back the RestrictRun and DisallowRun to the default value as Windows
        /// </summary>
        public void UnLock()
        {
            // Releases this process's own hold on the app-list file so it can be read.
            FileLock.IsLockAppList = false;
            try
            {
                // File layout: line 0 holds the encrypted "Only,except" flags, and each later line
                // holds an encrypted "name,path".
                if (System.IO.File.Exists(Directory.GetCurrentDirectory() + @"\Wesecoapr.hwsc"))
                {
                    RichTextBox rtb = new RichTextBox();
                    rtb.LoadFile(Directory.GetCurrentDirectory() + @"\Wesecoapr.hwsc", RichTextBoxStreamType.PlainText);
                    string r = rtb.Lines.Length > 0 ? rtb.Lines[0] : "";
                    AES aes = new AES();
                    // If the first line is empty or can't be read, the flags read in loadentry stay
                    // in effect.
                    if (r != "")
                    {
                        try
                        {
                            string[] op = aes.Decrypt(r, "YOUR_ENCRYPTION_KEY", 256).Split(',');
                            // Values other than "true" or "false" leave the flag unchanged.
                            if (op[0] == "true")
                            {
                                Only = true;                          

                            }
                            else if (op[0] == "false")

                            {
                                Only = false;
                           
                            }
                            if (op[1] == "true")
                            {
                                except = true;

                            }
                            else if (op[1] == "false")

                            {
                                except = false;

                            }
                        }
                        catch (Exception ex) { }


                    }

                    lst = new System.Collections.Generic.List<Apps>();

                    // Read application files
                    for (int i = 1; i < rtb.Lines.Length; i++)
                    {
                        string v = rtb.Lines[i];
                        if (v != "")
                        {
                            try
                            {
                                string[] q = aes.Decrypt(v, "YOUR_ENCRYPTION_KEY", 256).Split(',');
                                // A line that fails to decrypt, or has no comma, is skipped.
                                lst.Add(new Apps { name = q[0], path = q[1] });
                            }
                            catch (Exception ex) { }
                        }

                    }

                    // The registry is only restored when the file exists. Otherwise the Lock()
                    // settings stay in place.
                    BackToDefault();

                    // SetValue in Window registry



                }
            }
            catch (Exception ex) { }
            FileLock.IsLockAppList = true;
        }

        private void BackToDefault()
        {
            try
            {

                // on when user select only those program entered in lst are executacable
                if (Only)
                {
                    keyExplorer.SetValue("RestrictRun", 1, RegistryValueKind.DWord);
                    keyExplorer.SetValue("DisallowRun", 0, RegistryValueKind.DWord);
                    try
                    {
                        foreach (Apps app in lst)
                        {
                            keyRestrictRun.SetValue(app.path, app.name, RegistryValueKind.String);
                            keyDisallowRun.SetValue(app.path, app.name, RegistryValueKind.String);
                            

                        }
                        // This program's own entries are removed after the saved list is written.
                        // If the saved list held these paths, they are removed too.
                        keyRestrictRun.DeleteValue(Directory.GetCurrentDirectory() + @"/Wesecoui.dll");
                        keyRestrictRun.DeleteValue(Directory.GetCurrentDirectory() + @"/Search Control.exe");
                        keyRestrictRun.DeleteValue(Directory.GetCurrentDirectory() + @"/Synerex.exe");
                    }
                    catch (Exception ex)
                    { }

                }



                // when user select except, the own program and the entered apps are set

                else if (except)
                {



                    // Unlike the Only branch, this program's three entries stay allowed next to
                    // the listed apps.
                    keyExplorer.SetValue("RestrictRun", 1, RegistryValueKind.DWord);
                    keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Wesecoui.dll", "Wesecoui.dll", RegistryValueKind.String);
                    keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Search Control.exe", "Search Control.exe", RegistryValueKind.String);
                    keyRestrictRun.SetValue(Directory.GetCurrentDirectory() + @"/Synerex.exe", "Synerex.exe", RegistryValueKind.String);
                   
                    try
                    {
                       
                        foreach (Apps app in lst)
                        {
                            

                            keyRestrictRun.SetValue(app.path, app.name, RegistryValueKind.String);
                            keyDisallowRun.SetValue(app.path, app.name, RegistryValueKind.String);

                        }
                    }
                    catch (Exception ex) { }
                    // The outer try has no finally, so an exception before this line leaves
                    // DisallowRun as it was.
                    keyExplorer.SetValue("DisallowRun", 0, RegistryValueKind.DWord);

                }



            }
            catch (Exception ex)
            {


            }

        }
        void RefreshList()
        {

            try
            {
                // Captures whatever is in RestrictRun before Lock() clears it.
                var names = keyRestrictRun.GetValueNames();
                foreach (string Name in names)
                {


                    // The name is the value data up to its first dot, for example "app.exe" gives
                    // "app".
                    lst.Add(new Apps { name = keyRestrictRun.GetValue(Name).ToString().Split('.')[0], path = keyRestrictRun.GetValue(Name).ToString() });
                }

               
            }
            catch (Exception ex)
            { }
            Lock();
        }
    }
}
