/*
 * Removes an installed application by deleting the registry key that Server writes for the app ID,
 * under the local-machine hive in admin mode or the current-user hive otherwise, and then deleting
 * the whole installation folder.
 */
using Microsoft.Win32;
using System.IO;

namespace UpdateServer
{
    public class Uninstaller
    {
        public void Run(string AppID, string installationRoot, bool adminMode)
        {
            if (adminMode)
            {
                RegistryKey baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                RegistryKey appKey = baseRegistryKey.OpenSubKey(@"Software\Classes\RENROTOR UpdateServer" + "\\" + AppID, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // The tree is deleted only when the key opens, and passing false also stops
                // DeleteSubKeyTree from throwing on a missing key.
                if (appKey != null) baseRegistryKey.DeleteSubKeyTree(@"Software\Classes\RENROTOR UpdateServer" + "\\" + AppID, false);
            }
            else
            {
                RegistryKey baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                RegistryKey appKey = baseRegistryKey.OpenSubKey(@"Software\RENROTOR UpdateServer" + "\\" + AppID, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (appKey != null) baseRegistryKey.DeleteSubKeyTree(@"Software\RENROTOR UpdateServer" + "\\" + AppID, false);
            }

            // Recursive delete removes the folder and all its contents, and throws
            // DirectoryNotFoundException if the folder is missing.
            Directory.Delete(installationRoot, true);
        }
    }
}
