using System.IO;
using MileVio.RTTManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MileVio.RTTManager.Tests
{
    /// <summary>
    /// Points the settings at a new, empty data folder and loads them from there.
    /// </summary>
    internal static class TestData
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            RTTManagerSettings.DataPath = folder;
            RTTManagerSettings.LoadConfig();
            return folder;
        }

        public static string SettingsFile(string folder)
        {
            return folder + RTTResources.RTTManagerDataFileName;
        }
    }
}
