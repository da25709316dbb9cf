using System;
using System.IO;
using Microsoft.Win32;
using MyCasterCommon;
using Newtonsoft.Json.Linq;

namespace MyCasterLib.Class
{
    public static class MCCommon
    {
        private const string CASTER_KEY = @"Software\MyCaster";
        private const string UNINSTALL_KEY = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\MyCaster";

        /// <summary>
        /// The folder where MyCaster keeps its own files outside the install folder.
        /// </summary>
        public static string FilesPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MyCaster");
        }

        /// <summary>
        /// Whether the user can write (write: true) or read the folder; a folder that does not
        /// exist yet is judged by its nearest existing parent.
        /// </summary>
        public static bool CheckDirectoryAccess(string path, bool write)
        {
            try
            {
                var existing = Path.GetFullPath(path);
                while (!Directory.Exists(existing) && !File.Exists(existing))
                {
                    existing = Path.GetDirectoryName(existing);
                }

                if (write)
                {
                    var probe = Path.Combine(existing, Path.GetRandomFileName());
                    using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                    {
                    }
                }
                else
                {
                    Directory.GetFileSystemEntries(existing);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The Riot client's path (rc_default in %ProgramData%\Riot Games\RiotClientInstalls.json),
        /// or an empty string where it can't be found.
        /// </summary>
        public static string GetRiotClientPath()
        {
            try
            {
                var programData = Environment.GetEnvironmentVariable("ProgramData");
                var installsFile = Path.Combine(programData, "Riot Games", "RiotClientInstalls.json");

                return (string)JObject.Parse(File.ReadAllText(installsFile))["rc_default"] ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static void WriteCasterInfo(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(CASTER_KEY))
            {
                key.SetValue(name, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// The saved install, or null where MyCaster is not installed.
        /// </summary>
        public static InstallInfo GetInstallInfo()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(CASTER_KEY))
            {
                var path = key?.GetValue("MyCasterPath") as string;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }

                return new InstallInfo
                {
                    Path = path,
                    Version = key.GetValue("Version") as string ?? string.Empty,
                    RiotPath = key.GetValue("RiotPath") as string ?? string.Empty,
                };
            }
        }

        public static void WriteUninstallInfo(string name, string value, RegistryValueKind kind)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(UNINSTALL_KEY))
            {
                object data = kind == RegistryValueKind.DWord ? (object)int.Parse(value) : value;
                key.SetValue(name, data, kind);
            }
        }
    }
}
