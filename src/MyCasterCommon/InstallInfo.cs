namespace MyCasterCommon
{
    /// <summary>
    /// Where MyCaster is installed, as saved under HKEY_CURRENT_USER\Software\MyCaster.
    /// </summary>
    public class InstallInfo
    {
        public string Path { get; set; }
        public string Version { get; set; }
        public string RiotPath { get; set; }
        public string UninstallPath { get; set; }
    }
}
