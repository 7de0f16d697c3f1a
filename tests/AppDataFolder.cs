using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share one data folder and its two files, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WhileAwayWpf.Tests
{
    static class AppDataFolder
    {
        /// <summary>
        /// Points the application data folder ($XDG_CONFIG_HOME on Linux) at a new temporary
        /// folder before any test runs, so no real user's UserInfo.dat or Messages.dat is touched.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTemporaryFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "WhileAwayWpf.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "WhileAway"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static string File(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WhileAway", name);
        }
    }
}
