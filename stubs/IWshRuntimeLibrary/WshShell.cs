// Stand-in for the Windows Script Host's COM library (IWshRuntimeLibrary), which Mono can't load:
// a "shortcut" is a small text file at the shortcut's path naming its target, icon and description.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new TextShortcut(pathLink);
        }

        private class TextShortcut : IWshShortcut
        {
            private readonly string pathLink;

            public TextShortcut(string pathLink)
            {
                this.pathLink = pathLink;
            }

            public string Description { get; set; }
            public string IconLocation { get; set; }
            public string TargetPath { get; set; }

            public void Save()
            {
                File.WriteAllLines(pathLink, new[]
                {
                    "TargetPath=" + TargetPath,
                    "IconLocation=" + IconLocation,
                    "Description=" + Description,
                });
            }
        }
    }
}
