/*
 * Tests drive Setup's main form without showing it, calling its private Load and Install click
 * handlers by reflection and reading the status label's text afterwards. Each test starts and ends
 * with the SQL Server key and both service keys deleted from the local machine hive, and
 * RegisterPrerequisites writes them when a test needs them. The package path is worked out from
 * the test host's folder, and Dispose removes the package along with its bin folder if nothing
 * else is left in it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// Setup's outcomes through its form's own Load and Install handlers, with the prerequisites
    /// written to (Mono's) registry and the stand-ins msiexec.exe and cmd.exe on PATH.
    /// </summary>
    [Collection("Registry")]
    public class SetupTests : IDisposable
    {
        const string SqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        /// <summary>
        /// Ends in a backslash so that a service name can be appended directly.
        /// </summary>
        const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        string m_sPackage;

        public SetupTests()
        {
            // PATH is only prepended when it does not already begin with the stubs folder, so
            // building several instances does not grow it.
            TestPaths.PutStubsOnPath();
            // Setup looks for bin\ELectureServer.msi beside its executable, here the test host,
            // whose file name is not Setup.exe.
            string sFolder = Path.GetDirectoryName(Application.ExecutablePath);
            m_sPackage = Path.Combine(sFolder, "bin", "ELectureServer.msi");
            // Clearing the keys here as well as in Dispose means a test starts without
            // prerequisites even if an earlier run stopped before cleaning up.
            DeleteKeys();
        }

        public void Dispose()
        {
            DeleteKeys();
            if (File.Exists(m_sPackage))
                File.Delete(m_sPackage);
            string sBin = Path.GetDirectoryName(m_sPackage);
            // The bin folder is removed only when it is empty, so anything else placed there
            // survives.
            if (Directory.Exists(sBin) && Directory.GetFileSystemEntries(sBin).Length == 0)
                Directory.Delete(sBin);
        }

        static void DeleteKeys()
        {
            // Passing false makes a missing key a no-op instead of an exception.
            Registry.LocalMachine.DeleteSubKeyTree(SqlKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "UMediaServer", false);
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "UArchivalServer", false);
        }

        static void RegisterPrerequisites()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SqlKey))
                key.SetValue("InstalledInstances", new string[] { "SQLEXPRESS" });
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServicesKey + "UMediaServer"))
                key.SetValue("ImagePath", "\"" + MediaServerFile() + "\"");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServicesKey + "UArchivalServer"))
                key.SetValue("ImagePath", "/usr/bin/true");
        }

        /// <summary>
        /// A file whose version resource says 7.5, as the media server's does.
        /// </summary>
        static string MediaServerFile()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "electure-media-server");
            string sFile = Path.Combine(sFolder, "UMediaServer.dll");
            if (!File.Exists(sFile))
            {
                Directory.CreateDirectory(sFolder);
                // The assembly is only built when the file is missing, so later runs reuse the
                // same file in the temp folder.
                AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("UMediaServer"), AssemblyBuilderAccess.Save, sFolder);
                builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new Type[] { typeof(string) }), new object[] { "7.5.0.0" }));
                builder.DefineDynamicModule("UMediaServer", "UMediaServer.dll");
                builder.DefineVersionInfoResource();
                builder.Save("UMediaServer.dll");
            }
            return sFile;
        }

        static string Run(bool bInstall)
        {
            using (Setup.FormMain form = new Setup.FormMain())
            {
                // Load always runs first, as it would when the form opened; Install only follows
                // when asked.
                Invoke(form, "FormMain_Load");
                if (bInstall)
                    Invoke(form, "buttonInstall_Click");
                // The status label is private, so its text is read through the field.
                return ((System.Windows.Forms.Label)typeof(Setup.FormMain).GetField("labelStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
            }
        }

        static void Invoke(Form form, string sHandler)
        {
            typeof(Setup.FormMain).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        [Fact]
        public void LoadWithoutSqlServerSaysNotFound()
        {
            Assert.StartsWith("SQL Server not found!", Run(false));
        }

        [Fact]
        public void InstallWithPackageSucceeds()
        {
            RegisterPrerequisites();
            Directory.CreateDirectory(Path.GetDirectoryName(m_sPackage));
            // Only the file's presence at the expected path is arranged here.
            File.WriteAllText(m_sPackage, "package");
            Assert.Equal("eLecture Server installed successfully!", Run(true));
        }

        [Fact]
        public void InstallWithoutPackageDoesNotComplete()
        {
            RegisterPrerequisites();
            // No package exists, because Dispose deletes the one the other test writes.
            Assert.Equal("Installation did not complete.", Run(true));
        }
    }
}
