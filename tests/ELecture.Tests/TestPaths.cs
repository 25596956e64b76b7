using System;
using System.IO;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// Tests that change the registry run one at a time.
    /// </summary>
    [CollectionDefinition("Registry", DisableParallelization = true)]
    public class RegistryCollection
    {
    }

    static class TestPaths
    {
        /// <summary>
        /// The checkout's root, found from the test assembly's folder.
        /// </summary>
        public static string Root
        {
            get
            {
                string sFolder = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(sFolder, "ELecture.sln")))
                    sFolder = Path.GetDirectoryName(sFolder);
                return sFolder;
            }
        }

        public static void PutStubsOnPath()
        {
            string sStubs = Path.Combine(Root, "stubs");
            string sPath = Environment.GetEnvironmentVariable("PATH");
            if (!sPath.StartsWith(sStubs))
                Environment.SetEnvironmentVariable("PATH", sStubs + ":" + sPath);
        }
    }
}
