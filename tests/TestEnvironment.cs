using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Install.Tests
{
    /// <summary>
    /// A temporary folder with ProgramFiles, ProgramData and the config folder under it, the
    /// current directory in it and no MyCaster registry keys; all undone on Dispose.
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        public const string CasterKey = @"Software\MyCaster";
        public const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\MyCaster";

        private readonly Dictionary<string, string> savedVariables = new Dictionary<string, string>();
        private readonly string savedDirectory = Environment.CurrentDirectory;

        public string Root { get; } = Path.Combine(Path.GetTempPath(), "install-tests-" + Guid.NewGuid().ToString("N"));

        public TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            SetVariable("ProgramFiles", Folder("ProgramFiles"));
            SetVariable("ProgramData", Folder("ProgramData"));
            SetVariable("XDG_CONFIG_HOME", Folder("config"));
            Environment.CurrentDirectory = Root;
            DeleteKeys();
        }

        public string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        public void SetVariable(string name, string value)
        {
            if (!savedVariables.ContainsKey(name))
            {
                savedVariables[name] = Environment.GetEnvironmentVariable(name);
            }
            Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>Writes RiotClientInstalls.json under ProgramData naming a client file that exists.</summary>
        public string AddRiotClient()
        {
            var client = Path.Combine(Folder("Riot Client"), "RiotClientServices.exe");
            File.WriteAllText(client, "");
            File.WriteAllText(Path.Combine(Folder(Path.Combine("ProgramData", "Riot Games")), "RiotClientInstalls.json"),
                "{\"rc_default\": \"" + client + "\"}");
            return client;
        }

        public static Form ShowForm(params string[] args)
        {
            var form = new FrmInstall(args);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = savedDirectory;
            foreach (var variable in savedVariables)
            {
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }
            DeleteKeys();
            Directory.Delete(Root, true);
        }

        private static void DeleteKeys()
        {
            Registry.CurrentUser.DeleteSubKeyTree(CasterKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(UninstallKey, false);
        }
    }
}
