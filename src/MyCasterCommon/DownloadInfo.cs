namespace MyCasterCommon
{
    /// <summary>
    /// The download server's "version" file, e.g. {"Version":"1.2.0","Url":""}.
    /// </summary>
    public class DownloadInfo
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public long Size { get; set; }
    }
}
