// Stand-in for Interop.IWshRuntimeLibrary, the COM interop assembly of Windows Script Host,
// which has no COM server here. It holds only the members the installer calls, and writes each
// shortcut as a small text file naming its target and description instead of a .lnk.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string strPathLink)
        {
            return new WshShortcut(strPathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private string m_strPathLink;

        public WshShortcut(string strPathLink)
        {
            m_strPathLink = strPathLink;
        }

        public string Description { get; set; }

        public string TargetPath { get; set; }

        /// <summary>
        /// Writes the shortcut file, replacing one already there. Like the real one, it does not
        /// create missing folders.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(m_strPathLink, "TargetPath=" + TargetPath + "\nDescription=" + Description + "\n");
        }
    }
}
