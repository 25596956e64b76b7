// Stand-in for the Windows service manager's ServiceController, which Mono does not implement:
// a service is the mono-service process of the README's start command. It runs while the process
// named in its lock file (/tmp/<executable name>.lock) lives; Stop sends it SIGTERM and Start
// runs mono-service on the service's registered ImagePath.
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        private string m_sImagePath;

        public ServiceController(string sName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + sName))
            {
                m_sImagePath = key.GetValue("ImagePath").ToString().Trim('"');
            }
        }

        private string LockFile
        {
            get { return "/tmp/" + Path.GetFileNameWithoutExtension(m_sImagePath) + ".lock"; }
        }

        private int ProcessID
        {
            get
            {
                try
                {
                    int nPid = Convert.ToInt32(File.ReadAllText(LockFile).Trim());
                    return Directory.Exists("/proc/" + nPid) ? nPid : 0;
                }
                catch
                {
                    return 0;
                }
            }
        }

        public ServiceControllerStatus Status
        {
            get { return ProcessID != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        /// <summary>
        /// mono-service leaves its lock file behind when stopped and will not start while it is
        /// there, so a lock file of an ended process is removed first.
        /// </summary>
        public void Start()
        {
            if (ProcessID == 0)
            {
                File.Delete(LockFile);
            }
            ProcessStartInfo info = new ProcessStartInfo("mono-service", "-l:" + LockFile + " -d:\"" + Path.GetDirectoryName(m_sImagePath) + "\" \"" + m_sImagePath + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process.Start(info).WaitForExit();
        }

        public void Stop()
        {
            int nPid = ProcessID;
            if (nPid != 0)
            {
                Process.Start("kill", "-TERM " + nPid).WaitForExit();
            }
        }
    }
}
