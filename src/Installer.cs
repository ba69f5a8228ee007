using System;
using System.Diagnostics;

namespace TritiumIS
{
    /// <summary>
    /// Runs the runtime redistributables of the distribution disc, one phase per worker thread.
    /// The UI thread polls IsComplete and calls Reset before the next phase.
    /// </summary>
    public class Installer
    {
        private volatile bool m_bComplete;

        public bool IsComplete
        {
            get { return m_bComplete; }
        }

        public void Reset()
        {
            m_bComplete = false;
        }

        public void InstallDirectX()
        {
            Process.Start(Environment.CurrentDirectory + "\\DirectX\\DXSETUP.exe", "/silent").WaitForExit();
            m_bComplete = true;
        }

        public void InstallVCRT()
        {
            Process.Start(Environment.CurrentDirectory + "\\vcredist_x86.exe", "/q").WaitForExit();
            m_bComplete = true;
        }
    }
}
