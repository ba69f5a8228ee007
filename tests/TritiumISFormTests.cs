/*
 * Drives the installer form through its steps in xUnit tests, checking the visible controls at
 * each step and the files left behind. Each test builds a fresh form and shows it, so its controls
 * have handles and can be inspected. The install test builds a fake disc in a temp folder, points
 * ProgramFiles, XDG_DATA_HOME, XDG_DESKTOP_DIR and the current directory into it, then runs the
 * whole installation. These variables are set process-wide and are not put back, so they carry
 * over into whichever test runs next.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TritiumIS;
using Xunit;

namespace TritiumIS.Tests
{
    /// <summary>
    /// Runs under Mono with MONO_IOMAP=all and an X display, as the README's test command does.
    /// </summary>
    public class TritiumISFormTests
    {
        [Fact]
        public void StartsOnWelcomeStep()
        {
            using (TritiumISForm form = new TritiumISForm())
            {
                form.Show();
                Assert.StartsWith("Thanks for choosing Tritium!", form.Controls["lblMain"].Text);
                Assert.False(((CheckBox)form.Controls["cbEula"]).Checked);
                PictureBox pbNext = (PictureBox)form.Controls["pbNext"];
                Assert.True(pbNext.Visible);
                Assert.Equal(new Size(89, 32), pbNext.Image.Size);
                Assert.Equal(new Size(576, 349), form.BackgroundImage.Size);
            }
        }

        [Fact]
        public void LocationStepShowsChangeAndDefaultPath()
        {
            // The test expects the default path to be this value followed by backslash-joined
            // folder names, as the assertion on the label shows.
            Environment.SetEnvironmentVariable("ProgramFiles", "/opt/pf");
            using (TritiumISForm form = new TritiumISForm())
            {
                form.Show();
                Assert.False(form.Controls["pbChange"].Visible);
                form.ChooseInstallLocation();
                Assert.True(form.Controls["pbChange"].Visible);
                Assert.EndsWith("\n\n/opt/pf\\Bririra Digital\\Tritium\\", form.Controls["lblMain"].Text);

                // Change, then Cancel in the folder dialog, keeps the path.
                using (Timer timer = new Timer())
                {
                    // The WinForms timer ticks on the UI message loop, which keeps running while
                    // the modal folder dialog is open. Closing the second open form, taken to be
                    // that dialog, acts like pressing Cancel.
                    timer.Tick += delegate
                    {
                        timer.Stop();
                        Application.OpenForms[1].Close();
                    };
                    timer.Start();
                    // OnClick is protected, so reflection raises the click as if the user pressed
                    // Change. The call blocks until the dialog closes.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls["pbChange"], new object[] { EventArgs.Empty });
                }
                Assert.EndsWith("\n\n/opt/pf\\Bririra Digital\\Tritium\\", form.Controls["lblMain"].Text);
            }
        }

        [Fact]
        public void InstallsFromTheDisc()
        {
            string strRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string strDisc = Path.Combine(strRoot, "disc");
            string strLog = Path.Combine(strRoot, "setups.log");
            Directory.CreateDirectory(Path.Combine(strDisc, "DirectX"));
            // The test expects the first seven names in the install folder, the three data files
            // in the data folder, and the two images under Textures.
            foreach (string strName in new[] { "IO.exe", "TritiumST.exe", "Tritium.exe", "TritiumUIS.exe", "Interop.IWshRuntimeLibrary.dll", "TritiumST.exe.config", "eula.txt", "a.tcf", "a.mcf", "a.dat", "a.png", "a.jpg" })
            {
                File.WriteAllText(Path.Combine(strDisc, strName), strName);
            }
            foreach (string strSetup in new[] { "DirectX/DXSETUP.exe", "vcredist_x86.exe" })
            {
                // Each fake setup is a shell script that appends its file name and arguments to
                // the log, so the log records which setups ran, in what order, and with which
                // switches.
                File.WriteAllText(Path.Combine(strDisc, strSetup), "#!/bin/sh\necho \"$(basename \"$0\") $*\" >> '" + strLog + "'\n");
                // The scripts need the execute bit before Process.Start can run them.
                Process.Start("chmod", "+x '" + Path.Combine(strDisc, strSetup) + "'").WaitForExit();
            }
            string strProgramFiles = Path.Combine(strRoot, "pf");
            string strData = Path.Combine(strRoot, "data");
            string strDesktop = Path.Combine(strRoot, "desktop");
            Directory.CreateDirectory(strDesktop);
            Environment.SetEnvironmentVariable("ProgramFiles", strProgramFiles);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", strData);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", strDesktop);
            // The Installer finds the setups relative to the current directory, so the disc folder
            // becomes current here and the old directory is restored in the finally block.
            string strOldDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = strDisc;
            try
            {
                using (TritiumISForm form = new TritiumISForm())
                {
                    form.Show();
                    bool bCloseShownDuringInstall = false;
                    // Records whether the Close label was ever visible while the file list was
                    // still changing, that is, during copying.
                    form.Controls["lblFileList"].TextChanged += delegate { bCloseShownDuringInstall |= form.Controls["lblClose"].Visible; };
                    // The assertions that follow assume this call returns only after every phase
                    // has finished.
                    form.StartInstallation();
                    Assert.False(bCloseShownDuringInstall);
                    Assert.True(form.Controls["lblClose"].Visible);
                    Assert.Equal("Installation Complete.", form.Controls["lblMain"].Text);
                    Assert.True(form.Controls["pbExit"].Visible);
                    Assert.Equal(425, form.Controls["pbProgress"].Width);
                }
            }
            finally
            {
                Environment.CurrentDirectory = strOldDirectory;
            }

            // DirectX must run before the Visual C++ runtime, each with its silent switch.
            Assert.Equal(new[] { "DXSETUP.exe /silent", "vcredist_x86.exe /q" }, File.ReadAllLines(strLog));
            string strInstall = Path.Combine(strProgramFiles, "Bririra Digital", "Tritium");
            Assert.Equal(7, Directory.GetFiles(strInstall).Length);
            Assert.True(File.Exists(Path.Combine(strInstall, "Interop.IWshRuntimeLibrary.dll")));
            string strGlobalData = Path.Combine(strData, "Bririra Digital", "Tritium");
            Assert.Equal(3, Directory.GetFiles(strGlobalData).Length);
            Assert.True(File.Exists(Path.Combine(strGlobalData, "a.tcf")));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(strGlobalData, "Textures")).Length);
            string strPrograms = Environment.GetFolderPath(Environment.SpecialFolder.Programs) + "\\Bririra Digital\\";
            Assert.True(File.Exists(strPrograms + "Tritium Command Line.lnk"));
            Assert.True(File.Exists(strPrograms + "Tritium ST.lnk"));
            Assert.True(File.Exists(strPrograms + "Uninstall Tritium.lnk"));
            // Each saved shortcut holds a TargetPath line, so the desktop shortcut can be checked
            // for the installed executable's path.
            Assert.Contains("TargetPath=" + strProgramFiles + "\\Bririra Digital\\Tritium\\Tritium.exe\n", File.ReadAllText(Path.Combine(strDesktop, "Tritium.lnk")));
            Directory.Delete(strRoot, true);
        }
    }
}
