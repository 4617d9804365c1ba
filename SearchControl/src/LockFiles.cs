using System;
using System.IO;
using System.Windows.Forms;


namespace Search_Control
{
    // All funcation are work with process to lock, it ll give permission to open file
    public  class LockFiles
    {
        // below file name are shold not changed
        private string WordFile = Directory.GetCurrentDirectory() + @"\words.hwsc";
        private string SiteFile = Directory.GetCurrentDirectory() + @"\sites.hwsc";
        private string OptionFile = Directory.GetCurrentDirectory() + @"\options.hwsc";
        private string SettingFile = Directory.GetCurrentDirectory()+ @"\Settings.hwsc";
        private string SynerexEncFile = Directory.GetCurrentDirectory() + @"\SynerexEnc.hwsc";
        private string WesecolFile = Directory.GetCurrentDirectory() + @"\Wesecol";
        private string NotificationFile = Directory.GetCurrentDirectory() + @"\Wesecoscsh.hwsc";
        private string MailFile = Directory.GetCurrentDirectory() + @"\Wesecom.hwsc";
        private string LastUser = Directory.GetCurrentDirectory() + @"\Wesecolu.hwsc";
        private string Applist = Directory.GetCurrentDirectory() + @"\Wesecoapr.hwsc";


        // Below object should be static and not assign any object

        // This work with single object store in various varible..
        private static  FileStream FSWord;

        private static FileStream FSSite;

        private static FileStream FSOption;

        private static FileStream FSSettings;

        private static FileStream FSSynerexEnc;

        private static FileStream FSWesecol;
        
        private static FileStream FSNotification;

        private static FileStream FSLockMail;

        private static FileStream FSLastUser;

        private static FileStream FSAppList;
        
        private static FileStream FSUserLoginLock;


        /// <summary>
        /// Setting this has no effect in either direction.
        /// </summary>
        public bool IsLockUserLogin
        {
            set
            {
                if (value == true)
                {
                }
                else if (value == false)
                {

                }
            }
        }
        /// <summary>
        /// The properties are write-only: true opens and holds the file, false releases it.
        /// </summary>
        public bool IsLockAppList
        {
            set
            {
                if (value == true)
                {
                    LockAppList();
                }
                else if (value == false)
                {

                    UnLockAppList();
                }
            } 
        
        }
        public bool IsLockWord
        {
            set
            {
                if (value == true)
                {
                   LockWord();
                }
                else if (value == false)
                {

                    UnlockWord();
                }
            }
        }
        public bool IsLockSite
        {
            set
            {
                if (value == true)
                {
                    LockSite();
                }
                else if (value == false)
                {

                    UnlockSite();
                }
            }
        }
        public bool IsLockOption
        {
            set
            {
                if (value == true)
                {
                    LockOption();
                }
                else if (value == false)
                {

                    UnlockOption();
                }
            }
        }
        public bool IsLockSetting
        {
            set
            {
                if (value == true)
                {
                    LockSettings();
                }
                else if (value == false)
                {

                    UnlockSettings();
                }
            }
        }
        public bool IsLockSynerexEnc
        {
            set
            {
                if (value == true)
                {
                    LockSynerexEnc();
                }
                else if (value == false)
                {

                    UnlockSynerexEnc();
                }
            }
        }

        public bool IsLockWesecol
        {
            set
            {
                if (value == true)
                {
                   LockWesecol();
                }
                else if (value == false)
                {

                   UnlockWesecol();
                }
            }
        }
        public bool IsLockNotification
        {
            set
            {
                if (value == true)
                {
                    LockNotification();
                }
                else if (value == false)
                {

                    UnlockNotification();
                }
            }
        }

        public bool IsLockLastUser
        {
            set
            {
                if (value == true)
                {
                    LockLastUser();
                }
                else if (value == false)
                {

                    UnlockLastUser();
                }
            }
        }


        private void LockWord()
        {
            if (System.IO.File.Exists(WordFile))
            {
                try
                {
                    // This only runs after the Exists check, so OpenOrCreate never creates the
                    // file here.
                    FSWord = FIWord.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockWord()
        {
            try
            {
                // If the file was never locked, FSWord is null and the exception is swallowed.
                FSWord.Close();
                FSWord.Dispose();


            }
            catch (Exception ex)
            { }
        }
        private void LockSite()
        {
            if (System.IO.File.Exists(SiteFile))
            {
                try
                {
                    FSSite = FISite.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockSite()
        {
            try
            {
                FSSite.Close();
                FSSite.Dispose();


            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Empty. Nothing is released.
        /// </summary>
        private void UnLockUserLogin()
        {
            try
            {
              

            }
            catch (Exception ex)
            { }
        }

        private void UnLockSchedule()
        {
            try
            {

            }
            catch (Exception ex)
            { }
        }
        private void LockOption()
        {
            if (System.IO.File.Exists(OptionFile))
            {
                try
                {
                    FSOption = FIOption.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockOption()
        {
            try
            {
                FSOption.Close();
                FSOption.Dispose();
            }
            catch (Exception ex)
            { }
        }

        private void LockSettings()
        {
            if (System.IO.File.Exists(SettingFile))
            {
                try
                {
                    FSSettings = FISettings.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockSettings()
        {
            try
            {
                FSSettings.Close();
                FSSettings.Dispose();


            }
            catch (Exception ex)
            { }
        }

        private void LockSynerexEnc()
        {
            if (System.IO.File.Exists(SynerexEncFile))
            {
                try
                {
                    FSSynerexEnc = FISynerexEnc.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockSynerexEnc()
        {
            try
            {
                FSSynerexEnc.Close();
                FSSynerexEnc.Dispose();
            }
            catch (Exception ex)
            { }
        }

        private void LockWesecol()
        {
            if (System.IO.File.Exists(WesecolFile))
            {
                try
                {
                    FSWesecol = FIWesecol.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockWesecol()
        {
            try
            {
                FSWesecol.Close();
                FSWesecol.Dispose();
            }
            catch (Exception ex)
            { }
        }

        private void LockNotification()
        {
            if (System.IO.File.Exists(NotificationFile))
            {
                try
                {
                    FSNotification = FINotification.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        private void UnlockNotification()
        {
            try
            {
                FSNotification.Close();
                FSNotification.Dispose();
            }
            catch (Exception ex)
            { }
        }

        private void UnlockLastUser()
        {
            try
            {
                FSLastUser.Close();
                FSLastUser.Dispose();
            }
            catch (Exception ex)
            { }
        }

        private void UnLockAppList()
        {
            try
            {
                FSAppList.Close();
                FSAppList.Dispose();

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Same pattern as LockWord, applied to the app list that LockApplicationsdisable reads.
        /// </summary>
        private void LockAppList()
        {
            if (System.IO.File.Exists(Applist))
            {
                try
                {
                    FSAppList = FIAppList.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }

        private void LockLastUser()
        {
            if (System.IO.File.Exists(LastUser))
            {
                try
                {
                    FSLastUser = FILastUser.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);


                }
                catch (Exception ex)
                { }
            }
        }
        // up  all funcation are specail funcation for lock funcation class

        private static FileInfo FIWord = new FileInfo(Directory.GetCurrentDirectory() + @"\words.hwsc");
        private static FileInfo FISite = new FileInfo(Directory.GetCurrentDirectory() + @"\sites.hwsc");
        private static FileInfo FIOption = new FileInfo(Directory.GetCurrentDirectory() + @"\options.hwsc");
        private static FileInfo FISettings = new FileInfo(Directory.GetCurrentDirectory() + @"\Settings.hwsc");
        private static FileInfo FISynerexEnc = new FileInfo(Directory.GetCurrentDirectory() + @"\SynerexEnc.hwsc");
        private static FileInfo FIWesecol = new FileInfo(Directory.GetCurrentDirectory() + @"\Wesecol");
        private static FileInfo FINotification = new FileInfo(Directory.GetCurrentDirectory() + @"\Wesecoscsh.hwsc");
        private static FileInfo FILockMail = new FileInfo(Directory.GetCurrentDirectory() + @"\Wesecom.hwsc");
        /// <summary>
        /// Windows accepts '/' as a path separator, so this names the same file as LastUser.
        /// </summary>
        private static FileInfo FILastUser = new FileInfo(Directory.GetCurrentDirectory() + @"/Wesecolu.hwsc");
        private static FileInfo FIAppList = new FileInfo(Directory.GetCurrentDirectory() + @"\Wesecoapr.hwsc");
        private static FileInfo FIUserLoginLock = new FileInfo(Directory.GetCurrentDirectory() + @"\Wesecoull.hwsc");
    }
}
