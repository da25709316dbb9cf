using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MyCasterLib.Class;
using Xunit;

namespace Install.Tests
{
    public class FrmInstallTests
    {
        private static Label PathLabel(Form form, string path)
        {
            return form.Controls["backImageBox"].Controls.OfType<Label>().Single(l => l.Text == path);
        }

        private static string StubServer()
        {
            var setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "setup");
            return new Uri(Path.GetFullPath(setup) + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        /// <summary>Ticks the terms box, presses Install and pumps events until "Abrir" shows.</summary>
        private static void RunInstall(Form form)
        {
            ((CheckBox)form.Controls["chkTerms"]).Checked = true;
            ((Button)form.Controls["btnInstall"]).PerformClick();
            // A failed install stops in CloseWithError's message box, which waits for a click: end the run instead.
            using (new System.Threading.Timer(_ => ExitWith("the install did not finish in 60 s"), null, 60000, Timeout.Infinite))
            {
                while (!form.Controls["btnOpen"].Visible)
                {
                    Application.DoEvents();
                }
            }
        }

        private static void ExitWith(string message)
        {
            Console.Error.WriteLine(message);
            Environment.Exit(1);
        }

        [Fact]
        public void StartShowsDefaultPathAndTermsGateTheInstallButton()
        {
            using (var env = new TestEnvironment())
            using (var form = TestEnvironment.ShowForm())
            {
                var installPath = Path.Combine(env.Folder("ProgramFiles"), "MyCaster");
                Assert.True(PathLabel(form, installPath).Visible);

                var terms = (CheckBox)form.Controls["chkTerms"];
                var install = form.Controls["btnInstall"];
                Assert.False(install.Enabled);
                terms.Checked = true;
                Assert.True(install.Enabled);
                terms.Checked = false;
                Assert.False(install.Enabled);
            }
        }

        [Fact]
        public void UpdateStartUsesSavedPath()
        {
            using (var env = new TestEnvironment())
            {
                var savedPath = env.Folder("Saved");
                MCCommon.WriteCasterInfo("MyCasterPath", savedPath);
                MCCommon.WriteCasterInfo("Version", "1.0.0");

                using (var form = TestEnvironment.ShowForm("update"))
                {
                    Assert.False(PathLabel(form, savedPath).Visible);
                    Assert.False(form.Controls["btnChangePath"].Visible);
                    Assert.Equal("Update", form.Controls["btnInstall"].Text);
                }
            }
        }

        [Fact]
        public void InstallUnpacksRegistersAndMakesShortcut()
        {
            using (var env = new TestEnvironment())
            {
                env.SetVariable("INSTALL_URL", StubServer());
                var riotPath = env.AddRiotClient();
                var installPath = Path.Combine(env.Folder("ProgramFiles"), "MyCaster");

                using (var form = TestEnvironment.ShowForm())
                {
                    RunInstall(form);
                }

                Assert.True(File.Exists(Path.Combine(installPath, "MyCaster.exe")));
                Assert.True(File.Exists(Path.Combine(installPath, "resources", "placeholder.dat")));
                Assert.False(File.Exists(Path.Combine(installPath, "1.2.0.zip")));
                Assert.False(File.Exists(Path.Combine(installPath, "Uninstall.exe")));
                var uninstaller = Path.Combine(MCCommon.FilesPath(), "Uninstall.exe");
                Assert.True(File.Exists(uninstaller));
                Assert.True(File.Exists(Path.Combine(installPath, "Install.exe")));

                var info = MCCommon.GetInstallInfo();
                Assert.Equal(installPath, info.Path);
                Assert.Equal("1.2.0", info.Version);
                Assert.Equal(riotPath, info.RiotPath);

                using (var key = Registry.CurrentUser.OpenSubKey(TestEnvironment.UninstallKey))
                {
                    Assert.Equal("1.2.0", key.GetValue("DisplayVersion"));
                    Assert.Equal("\"" + uninstaller + "\"", key.GetValue("UninstallString"));
                    Assert.Equal(1, key.GetValue("NoModify"));
                    Assert.IsType<int>(key.GetValue("EstimatedSize"));
                }

                Assert.Contains("TargetPath=" + Path.Combine(installPath, "MyCaster.exe"),
                    File.ReadAllLines(Path.Combine(env.Root, "MyCaster.lnk")));
            }
        }

        /// <summary>Saves an install of version 1.0.0 in the folder "Saved" to update from the stand-in server.</summary>
        private static string SavedInstall(TestEnvironment env)
        {
            env.SetVariable("INSTALL_URL", StubServer());
            Directory.CreateDirectory(MCCommon.FilesPath());
            var savedPath = env.Folder("Saved");
            MCCommon.WriteCasterInfo("MyCasterPath", savedPath);
            MCCommon.WriteCasterInfo("Version", "1.0.0");
            MCCommon.WriteCasterInfo("RiotPath", env.AddRiotClient());
            return savedPath;
        }

        [Fact]
        public void UpdateInstallsNewVersionIntoSavedPath()
        {
            using (var env = new TestEnvironment())
            {
                var savedPath = SavedInstall(env);

                using (var form = TestEnvironment.ShowForm("update"))
                {
                    RunInstall(form);
                }

                Assert.True(File.Exists(Path.Combine(savedPath, "MyCaster.exe")));
                Assert.Equal("1.2.0", MCCommon.GetInstallInfo().Version);
            }
        }

        [Fact]
        public void UpdateStopsWithAnErrorWhenAFileCannotBeReplaced()
        {
            using (var env = new TestEnvironment())
            {
                // A folder where MyCaster.exe goes can't be overwritten, as a file still in use can't.
                Directory.CreateDirectory(Path.Combine(SavedInstall(env), "MyCaster.exe"));

                // CloseWithError ends the process it runs in, so the update runs in a process of its own.
                var start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(FrmInstallTests).Assembly.CodeBase).LocalPath + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                };
                using (var update = Process.Start(start))
                {
                    var output = update.StandardOutput.ReadToEnd();
                    update.WaitForExit();

                    Assert.Contains("message box", output);
                    Assert.Equal(1, update.ExitCode);
                }
            }
        }

        /// <summary>
        /// The update in its own process: closes any message box as its user would, and returns 0
        /// once "Abrir" shows.
        /// </summary>
        [STAThread]
        public static int Main()
        {
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => !(f is FrmInstall)).ToList())
                {
                    Console.WriteLine("message box");
                    box.Close();
                }
            };
            answer.Start();
            using (var form = TestEnvironment.ShowForm("update"))
            {
                RunInstall(form);
            }
            return 0;
        }
    }
}
