using System.IO;
using MyCasterLib.Class;
using Xunit;

namespace Install.Tests
{
    public class MCCommonTests
    {
        [Fact]
        public void InstallInfoIsNullUntilSavedThenReadBack()
        {
            using (new TestEnvironment())
            {
                Assert.Null(MCCommon.GetInstallInfo());

                MCCommon.WriteCasterInfo("MyCasterPath", "/opt/MyCaster");
                MCCommon.WriteCasterInfo("Version", "1.1.0");
                MCCommon.WriteCasterInfo("RiotPath", "/opt/Riot/RiotClientServices.exe");

                var info = MCCommon.GetInstallInfo();
                Assert.Equal("/opt/MyCaster", info.Path);
                Assert.Equal("1.1.0", info.Version);
                Assert.Equal("/opt/Riot/RiotClientServices.exe", info.RiotPath);
            }
        }

        [Fact]
        public void RiotClientPathIsReadFromProgramDataOrEmpty()
        {
            using (var env = new TestEnvironment())
            {
                Assert.Equal(string.Empty, MCCommon.GetRiotClientPath());

                var client = env.AddRiotClient();
                Assert.Equal(client, MCCommon.GetRiotClientPath());
            }
        }

        [Fact]
        public void DirectoryUnderAFileIsNotWritable()
        {
            using (var env = new TestEnvironment())
            {
                var file = Path.Combine(env.Root, "file.txt");
                File.WriteAllText(file, "");

                Assert.False(MCCommon.CheckDirectoryAccess(Path.Combine(file, "MyCaster"), true));
            }
        }
    }
}
