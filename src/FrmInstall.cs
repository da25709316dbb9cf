/*
 * Installs or updates MyCaster from a borderless WinForms window. The load handler reads any
 * existing install record to choose the target folder. Ticking the terms box enables the install
 * button, which queues InstallMyCaster through ThreadSafe. InstallMyCaster stops running copies,
 * reads the latest version from the setup server, finds the Riot client, downloads and extracts
 * the zip, moves the uninstaller, and writes registry entries and shortcuts. The form's properties
 * carry state between these steps, and any failure goes through CloseWithError, which ends the
 * process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using MyCasterCommon;
using Newtonsoft.Json;
using MyCasterLib.Class;
using Install.Properties;
using System.Drawing;

namespace Install
{
    public partial class FrmInstall : Form
    {
        /// <summary>
        /// Base address for the version file and the zip downloads; the INSTALL_URL environment
        /// variable overrides it when set.
        /// </summary>
        private const string INSTALL_URL = "https://setup.vendor.example/";
        private const string VERSION_FILE = "version";

        /// <summary>
        /// Version manifest read from the server; its Size is later overwritten with the extracted
        /// size in kilobytes.
        /// </summary>
        private DownloadInfo Download { get; set; }
        private string CurrentVersionStr { get; set; }
        private Version CurrentVersion { get; set; }

        private bool UserHasMyCaster { get; set; }
        private string MyCasterCurrentPath { get; set; }
        private string InstallationPath { get; set; }
        /// <summary>
        /// Existing install record, or a fresh record built in InstallMyCaster when none exists;
        /// its UninstallPath and Version are filled in during installation.
        /// </summary>
        private InstallInfo Info { get; set; }
        /// <summary>
        /// True when the program is started with "update" as its first argument, which hides path
        /// selection and relabels the install button.
        /// </summary>
        private readonly bool IsUpdating;
        private Label lblInstallationPath;
        private Label lblInstalling;
        private Label lblDoing;
        private Label lblTerms;

        public FrmInstall(string[] args)
        {
            InitializeComponent();
            
            // The check is case-insensitive, so "Update" and "UPDATE" also count; any later
            // arguments are ignored.
            this.IsUpdating = args.Length > 0 && args[0].ToLower().Equals("update");

            // The logo and the labels below are children of the background picture box rather than
            // the form, so their transparent backgrounds show the image behind them.
            var pictureBox = new PictureBox()
            {
                Parent = backImageBox,
                Image = Resources.mycaster_logo,
                Width = 512,
                Height = 138,
                Location = new Point(154, 34),
                BackColor = Color.Transparent
            };
            pictureBox.BringToFront();

            lblInstallationPath = new Label()
            {
                Parent = backImageBox,
                Font = new Font("Figtree", 12, FontStyle.Bold),
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                Size = new Size(776, 27),
                Location = new Point(43, 195)
            };
            lblInstallationPath.BringToFront();
            lblInstalling = new Label()
            {
                Parent = backImageBox,
                Font = new Font("Figtree", 15.75F, FontStyle.Bold),
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                Size = new Size(776, 49),
                Location = new Point(12, 239),
                Text = "Instalando MyCaster...",
                TextAlign = ContentAlignment.MiddleCenter
            };
            lblInstalling.BringToFront();
            lblDoing = new Label()
            {
                Parent = backImageBox,
                Font = new Font("Figtree", 12, FontStyle.Bold),
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                Size = new Size(776, 27),
                Location = new Point(12, 304),
                Text = string.Empty
            };
            lblDoing.BringToFront();

            // The field is typed as Label, but it holds a LinkLabel so the terms wording can be
            // coloured as a link.
            lblTerms =
                new LinkLabel()
                {
                    Parent = backImageBox,
                    Font = new Font("Figtree", 10, FontStyle.Bold),
                    BackColor = Color.Transparent,
                    ForeColor = Color.White,
                    Location = new Point(30, 311),
                    AutoSize = true,
                    Text = "He leído y acepto los términos y condiciones",
                    LinkArea = new LinkArea(22, 29),
                    LinkVisited = false,
                    ActiveLinkColor = ColorTranslator.FromHtml("#ff5507"),
                    LinkColor = ColorTranslator.FromHtml("#ff5507"),
                    VisitedLinkColor = ColorTranslator.FromHtml("#ff5507")
                };
           lblTerms.BringToFront();

            // The handler is attached to Click, not LinkClicked, so clicking anywhere on the label
            // opens the page.
            lblTerms.Click += LblTerms_Click;
        }

        private void LblTerms_Click(object sender, EventArgs e)
        {
            // The installer's own product version is sent in the query string; Focus brings the
            // installer back in front of the opened page.
            Process.Start("https://vendor.example/?v=" + Application.ProductVersion + "#footer-copyright");
            this.Focus();  
        }

        /// <summary>
        /// The worker has no DoWork handler, so it completes at once, and the callback runs from
        /// the completion event. In WinForms that event is raised on the thread that called
        /// RunWorkerAsync, and the InvokeRequired check still marshals the call onto the form's
        /// thread if needed.
        /// </summary>
        private void ThreadSafe(Action callback, Form form)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.RunWorkerCompleted += (obj, e) =>
            {
                if (form.InvokeRequired)
                {
                    form.Invoke(callback);
                }
                else
                {
                    callback.Invoke();
                }
            };
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// CheckUserHasMyCaster must run first, because it sets InstallationPath, which is shown in
        /// the path label.
        /// </summary>
        private void FrmInstall_Load(object sender, EventArgs e)
        {
            try
            {
                // Comprobaciones previas a la instalación

                // Si ya está instalado MyCaster, miramos donde está
                CheckUserHasMyCaster();

                BackColor = ColorTranslator.FromHtml("#0f0c14");
                btnChangePath.BackColor = ColorTranslator.FromHtml("#0f0c14");
                lblInstallationPath.Text = InstallationPath;
                lblInstalling.Text = "";

                if (IsUpdating)
                {
                    btnChangePath.Visible = false;
                    lblInstallationPath.Visible = false;
                    btnInstall.Text = "Update";
                }
            }
            catch (Exception ex)
            {
                // Load errors are written to a relative path, so the file lands in the current
                // working directory and the form still opens.
                File.WriteAllText("MyCasterError.txt", $"{ex}");
            }
        }

        /// <summary>
        /// Runs through ThreadSafe after the install button is clicked. Progress moves through 0,
        /// 5, 10, 30, 50, 80 and 100, with each extracted entry reported at 50. Any exception
        /// reaches the outer catch and closes the process with its text.
        /// </summary>
        private void InstallMyCaster()
        {
            try
            {
                string tempPath = MCCommon.FilesPath();

                if (IsUpdating)
                {
                    lblInstalling.Text = "Actualizando MyCaster...";
                }
                else
                {
                    lblInstalling.Text = "Instalando MyCaster...";
                }

                SetProgress("La instalación de MyCaster ha comenzado, espera...", 0);

                // For a fresh install, the install and temp folders are checked for write access
                // and created before anything is downloaded. A failed check ends the process,
                // because CloseWithError does not return.
                if (!UserHasMyCaster)
                {
                    // Comprobamos acceso de escritura a las rutas que estamos usando antes de iniciar la instalación
                    if (!Directory.Exists(InstallationPath))
                    {
                        if(MCCommon.CheckDirectoryAccess(InstallationPath, true))
                            Directory.CreateDirectory(InstallationPath);
                        else 
                            CloseWithError($"No tienes permisos para instalar en el directorio: {InstallationPath}");
                    }

                    if(!Directory.Exists(tempPath))
                    {
                        if(MCCommon.CheckDirectoryAccess(tempPath, true))
                            Directory.CreateDirectory(tempPath);
                        else
                            CloseWithError($"No tienes permisos en el directorio temporal: {tempPath}");
                    }
                    Info = new InstallInfo
                    {
                        Path = InstallationPath,
                        Version = string.Empty,
                        RiotPath = string.Empty,
                    };
                }

                // Running copies are stopped before extraction so their files can be overwritten.
                KillMyCaster();

                // The uninstaller's final location is the temp files folder, not the install
                // folder.
                Info.UninstallPath = Path.Combine(tempPath, "Uninstall.exe");

                SetProgress("Buscando la última versión...", 5);

                //Get Download Url
                var installUri = new Uri(Environment.GetEnvironmentVariable("INSTALL_URL") ?? INSTALL_URL);
                var versionUri = new Uri(installUri, VERSION_FILE);
                var client = new WebClient();
               
                var res = client.DownloadString(versionUri);

                Download = JsonConvert.DeserializeObject<DownloadInfo>(res);

                SetProgress($"La última versión de MyCaster version es {Download.Version}", 10);

                // Get Current Version
                CurrentVersionStr = Download.Version;
                // Version.Parse throws on a malformed version string, which reaches the outer
                // catch; the parsed value feeds the major and minor registry entries.
                CurrentVersion = Version.Parse(CurrentVersionStr);

                var isUpToDate = CurrentVersionStr.Equals(Info.Version);

                // The zip is named after the version, so version "1.2.0" is fetched as "1.2.0.zip"
                // next to the version file.
                var url = new Uri(installUri, CurrentVersionStr + ".zip");

                var riotPath = MCCommon.GetRiotClientPath();

                // Ask user if we can't find Riot Path
                if (!File.Exists(riotPath))
                {
                    OpenFileDialog ofn = new OpenFileDialog
                    {
                        Filter = "RiotClientServices|RiotClientServices.exe",
                        Title = "Busca y selecciona el cliente de Riot"
                    };
                    
                    if (ofn.ShowDialog() == DialogResult.OK)
                    {
                        riotPath = ofn.FileName;
                    }
                }

                // The file dialog may have been cancelled or the file may have gone missing, so
                // the path is checked again; without it the install stops.
                if (!File.Exists(riotPath))
                {
                    CloseWithError("Installer can't continue without Riot Path");
                }

                SetProgress("Riot Path: " + riotPath, 30);

                // Get Zip file path

                
                var zipPath = Path.Combine(InstallationPath, CurrentVersionStr + ".zip");

                SetProgress("Descargando MyCaster " + CurrentVersionStr, 50);
                //Download Zip to Zip file path
                try
                {
                    // The zip is saved inside the install folder itself and deleted after
                    // extraction.
                    client.DownloadFile(url, zipPath);
                }
                catch (Exception)
                {
                    CloseWithError("Imposible conectar a los servidores de MyCaster. Prueba más tarde.");
                }


                SetProgress("Instalando MyCaster " + CurrentVersionStr, 50);

                //Extract zip to Installation Path
                long size = 0;
                // Normalises the install folder to a full path ending in a separator, so the
                // prefix test below cannot match a sibling folder such as "MyCaster2".
                var extractBase = Path.GetFullPath(Path.Combine(InstallationPath, "."));
                if (!extractBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    extractBase += Path.DirectorySeparatorChar;
                using (FileStream zipToOpen = File.OpenRead(zipPath))
                using (var archive = new ZipArchive(zipToOpen))
                {
                    // Entries with an empty Name are directory entries; folders are created as
                    // needed for the files instead.
                    var files = archive.Entries.Where(x => !String.IsNullOrEmpty(x.Name)).ToList();

                    foreach (ZipArchiveEntry entry in files)
                    {
                        try
                        {
                            var destinationPath = Path.GetFullPath(Path.Combine(extractBase, entry.FullName));
                            // Entries whose resolved path falls outside the install folder, for
                            // example through ".." segments, are skipped without error.
                            if (!destinationPath.StartsWith(extractBase, StringComparison.OrdinalIgnoreCase))
                                continue;

                            var dirName = Path.GetDirectoryName(destinationPath);
                            if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
                                Directory.CreateDirectory(dirName);

                            // Existing files are overwritten, which is what lets an update replace
                            // the previous install.
                            entry.ExtractToFile(destinationPath, true);

                            // Sums uncompressed entry lengths to estimate the installed size.
                            size+=entry.Length;
                        }
                        catch (Exception ex)
                        {
                            CloseWithError($"Imposible instalar {entry.FullName}: {ex.Message}");
                        }
                        SetProgress(entry.FullName, 50);
                    }
                    
                }

                // Converts bytes to kilobytes with integer division, for example 5,242,880 bytes
                // become 5120; the result is used as EstimatedSize.
                Download.Size = size / 1024;

                File.Delete(zipPath);

                //Move the uninstaller from installation path
                //to files path
                if (File.Exists(Info.UninstallPath))
                {
                    // File.Move fails when the destination exists, so any earlier uninstaller is
                    // removed first.
                    File.Delete(Info.UninstallPath);
                }

                // The zip must contain Uninstall.exe at its root; otherwise Move throws and the
                // outer catch ends the install.
                File.Move(Path.Combine(InstallationPath, "Uninstall.exe"), Info.UninstallPath);

                SetProgress("Finalizando instalación...", 80);

                //Register Uninstaller on Add Remove Programs
                UninstallRegistryInit();

                //Write registry for future launchs
                MCCommon.WriteCasterInfo("RiotPath", riotPath);
                MCCommon.WriteCasterInfo("MyCasterPath", InstallationPath);
                MCCommon.WriteCasterInfo("Version", CurrentVersionStr);

                Info.Version = CurrentVersionStr;
                Info.RiotPath = riotPath;

                if(!string.IsNullOrEmpty(Download.Url))
                { 
                    // When the manifest carries a URL, it is opened after installation.
                    Process.Start(Download.Url);
                }

                if (!IsUpdating)
                {
                    // Fresh installs copy the running installer into the install folder,
                    // overwriting any earlier copy.
                    File.Copy(Assembly.GetExecutingAssembly().Location, Path.Combine(InstallationPath, "Install.exe"), true);

                    SetProgress("Instalación completada. ¡Disfruta!", 100);
                }
                else
                {
                    SetProgress("MyCaster se ha actualizado correctamente. Puedes abrir la aplicación ahora.", 100);                    
                }

                btnInstall.Visible = false;
                lblInstallationPath.Visible = false;
                btnChangePath.Visible = false;
                // The open button takes the install button's place once installation succeeds.
                btnOpen.Top = btnInstall.Top;
                lblInstalling.Visible = false;
                btnOpen.Visible = true;
                
            }
            catch (Exception ex)
            {
                CloseWithError($"Error inesperado: {ex}");
            }
        }

        /// <summary>
        /// Uses the stored install record when there is one. Otherwise it defaults to a MyCaster
        /// folder under the path in the ProgramFiles environment variable, since the enum name
        /// ToString() gives "ProgramFiles".
        /// </summary>
        private bool CheckUserHasMyCaster()
        {
            Info = MCCommon.GetInstallInfo();

            UserHasMyCaster = ( Info != null );

            if (UserHasMyCaster)
            {
                InstallationPath = Info.Path;
            }else
            { 
                var rootPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());

                InstallationPath = Path.Combine(rootPath, "MyCaster");
            }

            return UserHasMyCaster;
        }

        /// <summary>
        /// Must run after extraction, because it needs CurrentVersion and Download.Size from
        /// InstallMyCaster. It fills the Add/Remove Programs entry and then creates shortcuts.
        /// </summary>
        private void UninstallRegistryInit()
        {
            //I know this looks gross, but is easy to maintain and read
            var mycasterPath = Path.Combine(InstallationPath, "MyCaster.exe");

            MCCommon.WriteUninstallInfo("Contact", "contact@vendor.example", RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("DisplayIcon", mycasterPath, RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("DisplayName", "MyCaster", RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("DisplayVersion", CurrentVersionStr, RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("SetupVersion", Application.ProductVersion, RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("InstallLocation", InstallationPath, RegistryValueKind.String);
            // InstallDate is written as the four-digit year followed by a zero-padded month and
            // day.
            MCCommon.WriteUninstallInfo("InstallDate", $"{DateTime.Now.Year}{DateTime.Now.Month:D2}{DateTime.Now.Day:D2}",
                RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("Publisher", Application.CompanyName, RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("MajorVersion", $"{CurrentVersion.Major}", RegistryValueKind.DWord);
            MCCommon.WriteUninstallInfo("MinorVersion", $"{CurrentVersion.Minor}", RegistryValueKind.DWord);
            MCCommon.WriteUninstallInfo("VersionMajor", $"{CurrentVersion.Major}", RegistryValueKind.DWord);
            MCCommon.WriteUninstallInfo("VersionMinor", $"{CurrentVersion.Minor}", RegistryValueKind.DWord);
            MCCommon.WriteUninstallInfo("NoModify", "1", RegistryValueKind.DWord);
            MCCommon.WriteUninstallInfo("NoRepair", "1", RegistryValueKind.DWord);
            // The uninstaller path is quoted so paths containing spaces work as a command line.
            MCCommon.WriteUninstallInfo("UninstallString", "\"" + Info.UninstallPath + "\"", RegistryValueKind.String);
            MCCommon.WriteUninstallInfo("EstimatedSize", $"{Download.Size}", RegistryValueKind.DWord);

            var targetDir = Environment.GetFolderPath(Environment.SpecialFolder.Startup);

            // One shortcut goes in the Startup folder, so MyCaster starts at login, and another
            // goes in the Start menu Programs folder. CreateShortcut adds the ".exe".
            CreateShortcut("MyCaster", targetDir, Path.Combine(InstallationPath, "MyCaster"));

            targetDir = Environment.GetFolderPath(Environment.SpecialFolder.Programs);

            CreateShortcut("MyCaster", targetDir, Path.Combine(InstallationPath, "MyCaster"));
        }

        /// <summary>
        /// Builds the .lnk path from the folder and name, and points both the target and the icon
        /// at the executable. ",0" selects the first icon in the file.
        /// </summary>
        private static void CreateShortcut(string shortcutName, string shortcutPath, string targetFileLocation)
        {
            string shortcutLocation = Path.Combine(shortcutPath, shortcutName + ".lnk");
            WshShell shell = new WshShell();
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutLocation);

            shortcut.Description = shortcutName;   // The description of the shortcut
            targetFileLocation += ".exe";
            shortcut.IconLocation = targetFileLocation + ",0";          // The icon of the shortcut
            shortcut.TargetPath = targetFileLocation;                 // The path of the file that will launch when the shortcut is run
            shortcut.Save();                                    // Save the shortcut
        }

        /// <summary>
        /// Stops every process named MyCaster and waits for each to exit. Any failure, such as
        /// access being denied, ends the installer with a request to run elevated.
        /// </summary>
        private void KillMyCaster()
        {
            try
            {
                foreach (Process p in Process.GetProcessesByName("MyCaster"))
                {
                    p.Kill();
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {
                CloseWithError(
                    "Imposible cerrar MyCaster. Ejecuta el instalador con permisos elevados.");
            }
        }

        /// <summary>
        /// Shows the message, then Environment.Exit ends the process with code 1. Callers rely on
        /// this never returning, so no step after a failed check runs.
        /// </summary>
        private void CloseWithError(string message)
        {
            MessageBox.Show(message);
            Application.Exit();
            Environment.Exit(1);
        }

        /// <summary>
        /// Values above 100 are clamped to 100. DoEvents lets the form repaint, because
        /// installation runs on the form's thread between these calls.
        /// </summary>
        private void SetProgress(string text, int pct)
        {
            progressBar.Visible = true;

            if (pct > 100)
            {
                pct = 100;
            }

            progressBar.Value = pct;
            

            lblDoing.Text = text;

            Application.DoEvents();
        }

        private void btnChangePath_Click(object sender, EventArgs e)
        {
            var rootPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
            var defaultInstallationPath = Path.Combine(rootPath, "MyCaster");

            // The loop repeats only while no path has ever been set. Because the load handler
            // already sets one, cancelling the dialog normally keeps the previous path.
            do
            {
                using (var dialog = new CommonOpenFileDialog())
                {
                    dialog.IsFolderPicker = true;
                    dialog.InitialDirectory = rootPath;
                    
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        InstallationPath = dialog.FileName;
                    }
                } 
            } while (InstallationPath == null);


            // Choosing the Program Files folder itself is turned into its MyCaster subfolder, so
            // files are not extracted straight into Program Files.
            if (InstallationPath.Equals(rootPath))
            {
                InstallationPath = defaultInstallationPath;
            }

            lblInstallationPath.Text = InstallationPath;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // Controls are disabled before installing so the install cannot be started twice.
                // DoEvents repaints them before the work begins.
                this.btnInstall.Enabled = false;
                this.btnChangePath.Enabled = false;

                Application.DoEvents();

                this.chkTerms.Visible = false;
                this.lblTerms.Visible = false;
                // The close button is hidden so the window cannot be closed partway through
                // installation.
                this.btnClose.Visible = false;

                ThreadSafe(InstallMyCaster, this);
            }
            catch (Exception ex)
            {
                File.WriteAllText("MyCasterError.txt", $"{ex}");
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Starts MyCaster from the install folder and then closes the installer.
            Process.Start(Path.Combine(this.InstallationPath, "MyCaster"));
            Application.Exit();
        }

        private void chkTerms_CheckedChanged(object sender, EventArgs e)
        {
            // The install button stays disabled until the terms box is ticked.
            btnInstall.Enabled = chkTerms.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing the window only happens after the user confirms with Yes.
            if(MessageBox.Show("Se finalizará el proceso de instalación. ¿Estás seguro?", "Cerrar Setup", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.Close();
            }
        }
    }
}
