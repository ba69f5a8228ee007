/*
 * Runs a borderless installer wizard in which the Next button advances m_nStep from the license
 * screen to the install-location screen and then to the installation itself. The installation runs
 * on the UI thread and stays responsive only through Application.DoEvents. It starts two
 * runtime-installer stages on worker threads and polls an Installer until each reports completion.
 * It then wipes and recreates the target folders, copies files found in the current directory into
 * the install path, a local application-data folder and its Textures subfolder, and creates
 * Start-menu and desktop shortcuts. A plain PictureBox whose width grows in pixels serves as the
 * progress bar, and the picture-box buttons swap images on hover and press.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Threading;

namespace TritiumIS
{
    public class TritiumISForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblMain;
        private Label lblClose;
        private PictureBox pbNext;
        private PictureBox pbChange;
        private FolderBrowserDialog fbdFolderDlg;
        private PictureBox pbBack;
        private Label lblFileList;
        private PictureBox pbExit;
        private PictureBox pbProgress;
        /// <summary>
        /// Wizard position: 0 before the location screen is shown, 1 while it is shown, and 2 once
        /// StartInstallation has returned. pbNext_Click dispatches on this value.
        /// </summary>
        private int m_nStep;
        /// <summary>
        /// Target folder for the program files. pbChange_Click and StartInstallation both make sure
        /// it ends with a backslash, because file names are appended to it directly.
        /// </summary>
        private string m_strInstallPath;
        private string m_strBririraPath;
        private string m_strProgramFilesPath;
        private CheckBox cbEula;
        private Label lblViewEula;
        /// <summary>
        /// Number of dots appended to lblFileList since its text was last reset to "Updating ".
        /// </summary>
        private int m_nTicks;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMain = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.pbNext = new System.Windows.Forms.PictureBox();
            this.pbChange = new System.Windows.Forms.PictureBox();
            this.fbdFolderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.pbBack = new System.Windows.Forms.PictureBox();
            this.lblFileList = new System.Windows.Forms.Label();
            this.pbExit = new System.Windows.Forms.PictureBox();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.cbEula = new System.Windows.Forms.CheckBox();
            this.lblViewEula = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMain
            // 
            this.lblMain.BackColor = System.Drawing.Color.Transparent;
            this.lblMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(243)))), ((int)(((byte)(255)))));
            this.lblMain.Location = new System.Drawing.Point(72, 124);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(422, 118);
            this.lblMain.TabIndex = 1;
            this.lblMain.Text = "label1";
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.BackColor = System.Drawing.Color.Transparent;
            this.lblClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(243)))), ((int)(((byte)(255)))));
            this.lblClose.Location = new System.Drawing.Point(556, 8);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(14, 13);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            this.lblClose.MouseEnter += new System.EventHandler(this.lblClose_MouseEnter);
            this.lblClose.MouseLeave += new System.EventHandler(this.lblClose_MouseLeave);
            // 
            // pbNext
            // 
            this.pbNext.Location = new System.Drawing.Point(413, 297);
            this.pbNext.Name = "pbNext";
            this.pbNext.Size = new System.Drawing.Size(89, 32);
            this.pbNext.TabIndex = 3;
            this.pbNext.TabStop = false;
            this.pbNext.Click += new System.EventHandler(this.pbNext_Click);
            this.pbNext.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbNext_MouseDown);
            this.pbNext.MouseEnter += new System.EventHandler(this.pbNext_MouseEnter);
            this.pbNext.MouseLeave += new System.EventHandler(this.pbNext_MouseLeave);
            this.pbNext.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbNext_MouseUp);
            // 
            // pbChange
            // 
            this.pbChange.Location = new System.Drawing.Point(308, 297);
            this.pbChange.Name = "pbChange";
            this.pbChange.Size = new System.Drawing.Size(89, 32);
            this.pbChange.TabIndex = 5;
            this.pbChange.TabStop = false;
            this.pbChange.Visible = false;
            this.pbChange.Click += new System.EventHandler(this.pbChange_Click);
            this.pbChange.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbChange_MouseDown);
            this.pbChange.MouseEnter += new System.EventHandler(this.pbChange_MouseEnter);
            this.pbChange.MouseLeave += new System.EventHandler(this.pbChange_MouseLeave);
            this.pbChange.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbChange_MouseUp);
            // 
            // fbdFolderDlg
            // 
            this.fbdFolderDlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // pbBack
            // 
            this.pbBack.Location = new System.Drawing.Point(202, 297);
            this.pbBack.Name = "pbBack";
            this.pbBack.Size = new System.Drawing.Size(89, 32);
            this.pbBack.TabIndex = 6;
            this.pbBack.TabStop = false;
            this.pbBack.Click += new System.EventHandler(this.pbBack_Click);
            this.pbBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbBack_MouseDown);
            this.pbBack.MouseEnter += new System.EventHandler(this.pbBack_MouseEnter);
            this.pbBack.MouseLeave += new System.EventHandler(this.pbBack_MouseLeave);
            this.pbBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbBack_MouseUp);
            // 
            // lblFileList
            // 
            this.lblFileList.BackColor = System.Drawing.Color.Transparent;
            this.lblFileList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(243)))), ((int)(((byte)(255)))));
            this.lblFileList.Location = new System.Drawing.Point(72, 157);
            this.lblFileList.Name = "lblFileList";
            this.lblFileList.Size = new System.Drawing.Size(430, 34);
            this.lblFileList.TabIndex = 7;
            this.lblFileList.Text = "label1";
            this.lblFileList.Visible = false;
            // 
            // pbExit
            // 
            this.pbExit.Location = new System.Drawing.Point(413, 259);
            this.pbExit.Name = "pbExit";
            this.pbExit.Size = new System.Drawing.Size(89, 32);
            this.pbExit.TabIndex = 8;
            this.pbExit.TabStop = false;
            this.pbExit.Click += new System.EventHandler(this.pbExit_Click);
            this.pbExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbExit_MouseDown);
            this.pbExit.MouseEnter += new System.EventHandler(this.pbExit_MouseEnter);
            this.pbExit.MouseLeave += new System.EventHandler(this.pbExit_MouseLeave);
            this.pbExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbExit_MouseUp);
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(75, 229);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(427, 24);
            this.pbProgress.TabIndex = 9;
            this.pbProgress.TabStop = false;
            // 
            // cbEula
            // 
            this.cbEula.AutoSize = true;
            this.cbEula.Location = new System.Drawing.Point(75, 173);
            this.cbEula.Name = "cbEula";
            this.cbEula.Size = new System.Drawing.Size(80, 17);
            this.cbEula.TabIndex = 10;
            this.cbEula.Text = "checkBox1";
            this.cbEula.UseVisualStyleBackColor = true;
            // 
            // lblViewEula
            // 
            this.lblViewEula.AutoSize = true;
            this.lblViewEula.Location = new System.Drawing.Point(255, 173);
            this.lblViewEula.Name = "lblViewEula";
            this.lblViewEula.Size = new System.Drawing.Size(35, 13);
            this.lblViewEula.TabIndex = 11;
            this.lblViewEula.Text = "label1";
            this.lblViewEula.Click += new System.EventHandler(this.lblViewEula_Click);
            // 
            // TritiumISForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::TritiumIS.Resource1.InstallBG;
            this.ClientSize = new System.Drawing.Size(576, 349);
            this.Controls.Add(this.lblViewEula);
            this.Controls.Add(this.cbEula);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.pbExit);
            this.Controls.Add(this.lblFileList);
            this.Controls.Add(this.pbBack);
            this.Controls.Add(this.pbChange);
            this.Controls.Add(this.pbNext);
            this.Controls.Add(this.lblClose);
            this.Controls.Add(this.lblMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TritiumISForm";
            this.Text = "Tritium";
            this.Load += new System.EventHandler(this.TritiumISForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        public TritiumISForm()
        {
            m_nTicks = 0;
            // Every path below is built by string concatenation, so m_strBririraPath must keep its
            // leading and trailing backslashes; "C:\Program Files" becomes "C:\Program
            // Files\Bririra Digital\Tritium\".
            m_strProgramFilesPath = Environment.GetEnvironmentVariable("ProgramFiles");
            m_strBririraPath = "\\Bririra Digital\\Tritium\\";
            m_strInstallPath = m_strProgramFilesPath + m_strBririraPath;
            m_nStep = 0;
            InitializeComponent();
            // Applies the form's text color to the labels after InitializeComponent, so these
            // values replace the designer's colors and placeholder texts.
            this.ForeColor = System.Drawing.Color.FromArgb(187, 243, 255);
            lblMain.ForeColor = this.ForeColor;
            lblClose.ForeColor = this.ForeColor;
            lblFileList.ForeColor = this.ForeColor;
            lblMain.Text = "Thanks for choosing Tritium!  Please accept the license agreement and\nclick NEXT to begin installation..";
            cbEula.ForeColor = lblMain.ForeColor;
            cbEula.BackColor = lblMain.BackColor;
            cbEula.Text = "I accept the license agreement.";

            lblViewEula.ForeColor = lblMain.ForeColor;
            lblViewEula.BackColor = lblMain.BackColor;
            // Underlines lblViewEula so that it reads as a link; it uses lblMain's font with only
            // the style changed.
            lblViewEula.Font = new Font(lblMain.Font,FontStyle.Underline);
            lblViewEula.Text = "View EULA";

            pbNext.Image = Resource1.InstallNextNormal;
            pbChange.Image = Resource1.InstallChangeNormal;
            pbBack.Image = Resource1.InstallBackNormal;
            pbExit.Image = Resource1.InstallExitNormal;
            // Back and Exit share their slots with Change and Next. Only one button of each pair
            // is visible at a time, so they can sit on top of each other.
            pbBack.Location = pbChange.Location;
            pbExit.Location = pbNext.Location;
            // The progress bar starts 1 pixel wide, and StartInstallation widens it as each stage
            // finishes.
            pbProgress.Width = 1;
            pbProgress.BackColor = Color.FromArgb(187, 243, 255);
            pbBack.Hide();
            pbExit.Hide();
        }

        /// <summary>
        /// Rebuilds lblMain from scratch each time, so calling this again after the folder changes
        /// shows only the new path. It also reveals the Change button.
        /// </summary>
        public void ChooseInstallLocation()
        {
            lblMain.Text = "Click NEXT to install Tritium into the following location:\n\n";
            lblMain.Text += m_strInstallPath;
            pbChange.Show();
        }

        public void ShowUpdatingMessage()
        {
            // Spins for about 500 ms while pumping the message queue, so the window keeps painting
            // and the worker thread keeps running. Each call therefore adds one " . " per half
            // second. After 20 calls, about 10 seconds, the text resets to "Updating " so the
            // label does not overflow.
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now;
            TimeSpan diff = end - start;
            while (diff.TotalMilliseconds < 500)
            {
                Application.DoEvents();
                end = DateTime.Now;
                diff = end - start;
            }
            m_nTicks++;
            lblFileList.Text += " . ";
            lblFileList.Invalidate();
            if (m_nTicks >= 20)
            {
                m_nTicks = 0;
                lblFileList.Text = "Updating ";
                lblFileList.Invalidate();
            }
        }

        public void StartInstallation()
        {
            // A path picked in the folder dialog already has its trailing backslash, so this
            // covers only a path set some other way.
            if (!m_strInstallPath.EndsWith("\\"))
            {
                m_strInstallPath += "\\";
            }
            // Files are taken from the process's current directory, not from the folder of the
            // executable. This is the same directory that lblViewEula_Click relies on for
            // eula.txt.
            string strPwd = Environment.CurrentDirectory + "\\";

            // Hides every navigation control, including the X label, because the form has no
            // border. The user therefore cannot start the installation again or close the form
            // until the final step shows Exit.
            pbChange.Hide();
            pbBack.Hide();
            pbNext.Hide();
            lblClose.Hide();
            Installer installer = new Installer();
            lblFileList.Show();
            lblMain.Text = "Updating Direct X files if necessary...";
            this.Refresh();
            // The worker thread runs installer.InstallDirectX. The UI thread loops on
            // installer.IsComplete and shows dot animation until it reads true.
            Thread DXThread = new Thread(installer.InstallDirectX);
            DXThread.Start();
            lblFileList.Text = "Updating ";
            this.Refresh();
            while (!installer.IsComplete)
            {
                ShowUpdatingMessage();
            }
            // Reset is called between the stages because the same Installer object is reused for
            // the second worker thread.
            installer.Reset();
            // Fixed pixel widths mark the end of each runtime stage. The copy loop below then
            // spreads its share of the bar across the files.
            pbProgress.Width = 142;
            pbProgress.Invalidate();

            lblMain.Text = "Updating VC++ Runtimes...";
            this.Refresh();
            Thread VCThread = new Thread(installer.InstallVCRT);
            VCThread.Start();
            lblFileList.Text = "Updating ";
            this.Refresh();
            while (!installer.IsComplete)
            {
                ShowUpdatingMessage();
            }
            installer.Reset();
            pbProgress.Width = 213;
            pbProgress.Invalidate();

            lblMain.Text = "Copying files...";
            lblFileList.Text = "...";
            lblFileList.Show();
            this.Refresh();
            // Recursively deletes the whole Bririra Digital folder under Program Files, including
            // anything else in it, before recreating the install path. This uses the default
            // Program Files location even when m_strInstallPath points elsewhere.
            string strBririraFolder = m_strProgramFilesPath + "\\Bririra Digital";
            if (Directory.Exists(strBririraFolder))
            {
                Directory.Delete(strBririraFolder, true);
            }
            // CreateDirectory builds any missing parent folders, so a user-chosen path several
            // levels deep is created in one call.
            Directory.CreateDirectory(m_strInstallPath);
            // Also need to create the global data directories
            string strGlobalData = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\Bririra Digital";
            string strDataPath = strGlobalData + "\\Tritium\\";
            string strTexturePath = strDataPath + "Textures\\";
            if (Directory.Exists(strGlobalData))
            {
                Directory.Delete(strGlobalData, true);
            }
            Directory.CreateDirectory(strGlobalData);
            Directory.CreateDirectory(strDataPath);
            Directory.CreateDirectory(strTexturePath);

            // The files go into three lists because each list is copied to a different
            // destination: the install path, the data path and the Textures folder.
            ArrayList alAppFiles = new ArrayList();
            ArrayList alOtherFiles = new ArrayList();
            ArrayList alTextures = new ArrayList();

            // Add the application files
            alAppFiles.Add(strPwd + "IO.exe");
            alAppFiles.Add(strPwd + "TritiumST.exe");
            alAppFiles.Add(strPwd + "Tritium.exe");
            alAppFiles.Add(strPwd + "TritiumUIS.exe");
            alAppFiles.Add(strPwd + "Interop.IWshRuntimeLibrary.dll");
            alAppFiles.Add(strPwd + "TritiumST.exe.config");
            alAppFiles.Add(strPwd + "eula.txt");
            // Now, any tcf, mcf and dat files
            string[] astrWildCards = { "*.tcf", "*.mcf", "*.dat" };
            // Directory.GetFiles is not recursive here, so only files directly in the source
            // directory are picked up.
            foreach (string wild in astrWildCards)
            {
                foreach (string strFoundFile in Directory.GetFiles(strPwd, wild))
                {
                    alOtherFiles.Add(strFoundFile);
                }
            }
            // And any textures
            string[] astrTextureWild = { "*.png", "*.jpg" };
            {
                foreach (string wild in astrTextureWild)
                {
                    foreach (string strFoundFile in Directory.GetFiles(strPwd, wild))
                    {
                        alTextures.Add(strFoundFile);
                    }
                }
            }


            // Pre-load the progress bar based on number of files
            float fFileSize = (float)pbProgress.Width / (alAppFiles.Count + alOtherFiles.Count + alTextures.Count);

            // Copy our files to the Bririra folder
            foreach (string strAppFile in alAppFiles)
            {
                // Pumping messages before each copy keeps the window painting during long copies.
                // The label shows the destination path before the copy runs.
                Application.DoEvents();
                string strFilename = Path.GetFileName(strAppFile);
                string strNewPath = m_strInstallPath + strFilename;
                lblFileList.Text = strNewPath;
                lblFileList.Refresh();
                pbProgress.Width += (int)fFileSize;
                pbProgress.Refresh();
                // Overwrite is true, so a file of the same name at the destination is replaced. A
                // missing source file throws out of StartInstallation and pbNext_Click, and
                // m_nStep then stays at 1.
                File.Copy(strAppFile, strNewPath, true);
            }
            // Copy the rest to the data path
            foreach (string strOtherFile in alOtherFiles)
            {
                // Same per-file pattern as above, but the .tcf, .mcf and .dat files go to the
                // per-user data folder.
                Application.DoEvents();
                string strFilename = Path.GetFileName(strOtherFile);
                string strNewPath = strDataPath + strFilename;
                lblFileList.Text = strNewPath;
                lblFileList.Refresh();
                pbProgress.Width += (int)fFileSize;
                pbProgress.Refresh();
                File.Copy(strOtherFile, strNewPath, true);
            }
            // The textures to the Textures folder
            foreach (string strTexture in alTextures)
            {
                // Textures go to the Textures subfolder, which was created together with the data
                // folder above.
                Application.DoEvents();
                string strFilename = Path.GetFileName(strTexture);
                string strNewPath = strTexturePath + strFilename;
                lblFileList.Text = strNewPath;
                lblFileList.Refresh();
                pbProgress.Width += (int)fFileSize;
                pbProgress.Refresh();
                File.Copy(strTexture, strNewPath, true);
            }
            lblFileList.Hide();
            lblMain.Text = "Creating shortcuts...";
            this.Refresh();
            Application.DoEvents();

            // Now create the shortcuts...
            string strProgramsFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Programs);
            string strDesktopFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            // The shortcut files are written inside this subfolder, so it must exist before the
            // Save calls.
            Directory.CreateDirectory(strProgramsFolder + "\\Bririra Digital");
            string strTritiumLink = strProgramsFolder + "\\Bririra Digital\\Tritium Command Line.lnk";
            string strTritiumSTLink = strProgramsFolder + "\\Bririra Digital\\Tritium ST.lnk";
            string strTritiumUISLink = strProgramsFolder + "\\Bririra Digital\\Uninstall Tritium.lnk";
            string strDesktopLink = strDesktopFolder + "\\Tritium.lnk";
            string strExeTarget = m_strInstallPath + "Tritium.exe";
            string strSTTarget = m_strInstallPath + "TritiumST.exe";
            string strUISPath = m_strInstallPath + "TritiumUIS.exe";

            // The Windows Script Host COM object creates the .lnk files. One IWshShortcut variable
            // is reused, and each CreateShortcut and Save pair writes a separate link.
            IWshRuntimeLibrary.WshShellClass wshShell = new IWshRuntimeLibrary.WshShellClass();
            IWshRuntimeLibrary.IWshShortcut myShortcut;
            myShortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(strTritiumLink);
            myShortcut.Description = "Launch Tritium Command Line";
            myShortcut.TargetPath = strExeTarget;
            myShortcut.Save();
            myShortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(strTritiumSTLink);
            myShortcut.Description = "Tritium ST (Settings and Themes)";
            myShortcut.TargetPath = strSTTarget;
            myShortcut.Save();
            myShortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(strTritiumUISLink);
            myShortcut.Description = "Uninstall Tritium";
            myShortcut.TargetPath = strUISPath;
            myShortcut.Save();

            myShortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(strDesktopLink);
            myShortcut.Description = "Launch Tritium Command Line";
            myShortcut.TargetPath = strExeTarget;
            myShortcut.Save();

            // Sets the bar to its full end width whatever the integer truncation in the copy loop
            // left.
            pbProgress.Width = 425;
            lblMain.Text = "Installation Complete.";
            this.Refresh();
            // Brings back the only ways to close the borderless form, which StartInstallation hid
            // at its start.
            pbExit.Show();
            lblClose.Show();
            Application.DoEvents();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void TritiumISForm_Load(object sender, EventArgs e)
        {
            this.CenterToScreen();
            lblMain.ForeColor = Color.FromArgb(187, 243, 255);
        }

        private void lblClose_MouseEnter(object sender, EventArgs e)
        {
            lblClose.ForeColor = Color.FromArgb(255, 255, 255);
        }

        private void lblClose_MouseLeave(object sender, EventArgs e)
        {
            lblClose.ForeColor = lblMain.ForeColor;
        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The license check runs on every click. Once passed, the checkbox is hidden but stays
        /// checked, so later clicks go straight to the step dispatch.
        /// </summary>
        private void pbNext_Click(object sender, EventArgs e)
        {
            if (!cbEula.Checked)
            {
                MessageBox.Show("You must accept the license agreement to install the software.  If you do not wish to accept, please close the installer.");
                return;
            }
            // Refresh and DoEvents repaint the form without the hidden controls before the
            // possibly long StartInstallation call blocks the UI thread.
            cbEula.Hide();
            lblViewEula.Hide();
            this.Refresh();
            Application.DoEvents();
            if (m_nStep == 0)
            {
                ChooseInstallLocation();
                m_nStep++;
            }
            else if (m_nStep == 1)
            {
                StartInstallation();
                // The step advances only after StartInstallation returns normally. At step 2
                // neither branch matches, so further clicks do nothing.
                m_nStep++;
            }
        }

        private void pbNext_MouseEnter(object sender, EventArgs e)
        {
            pbNext.Image = Resource1.InstallNextHover;
        }

        private void pbNext_MouseLeave(object sender, EventArgs e)
        {
            pbNext.Image = Resource1.InstallNextNormal;
        }

        private void pbNext_MouseDown(object sender, MouseEventArgs e)
        {
            pbNext.Image = Resource1.InstallNextClick;
        }

        private void pbNext_MouseUp(object sender, MouseEventArgs e)
        {
            pbNext.Image = Resource1.InstallNextNormal;
        }

        private void pbChange_MouseEnter(object sender, EventArgs e)
        {
            pbChange.Image = Resource1.InstallChangeHover;
        }

        private void pbChange_MouseLeave(object sender, EventArgs e)
        {
            pbChange.Image = Resource1.InstallChangeNormal;
        }

        private void pbChange_MouseDown(object sender, MouseEventArgs e)
        {
            pbChange.Image = Resource1.InstallChangeClick;
        }

        private void pbChange_MouseUp(object sender, MouseEventArgs e)
        {
            pbChange.Image = Resource1.InstallChangeNormal;
        }

        private void pbChange_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, the previous install path and the on-screen text are
            // left unchanged.
            if (fbdFolderDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Normalises the chosen folder to end with a single backslash, then redraws the
            // location text with the new path.
            if (!fbdFolderDlg.SelectedPath.EndsWith("\\"))
            {
                m_strInstallPath = fbdFolderDlg.SelectedPath + "\\";
            }
            else
            {
                m_strInstallPath = fbdFolderDlg.SelectedPath;
            }
            ChooseInstallLocation();
        }

        private void pbBack_Click(object sender, EventArgs e)
        {
            // Moves the step back by two and then reuses the Next handler. That handler adds one
            // back after running the branch for the new step, so the net effect is one step back.
            m_nStep -= 2;
            pbBack.Hide();
            this.pbNext_Click(sender, e);
        }

        private void pbBack_MouseDown(object sender, MouseEventArgs e)
        {
            pbBack.Image = Resource1.InstallBackClick;
        }

        private void pbBack_MouseEnter(object sender, EventArgs e)
        {
            pbBack.Image = Resource1.InstallBackHover;
        }

        private void pbBack_MouseLeave(object sender, EventArgs e)
        {
            pbBack.Image = Resource1.InstallBackNormal;
        }

        private void pbBack_MouseUp(object sender, MouseEventArgs e)
        {
            pbBack.Image = Resource1.InstallBackNormal;
        }

        private void pbExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pbExit_MouseDown(object sender, MouseEventArgs e)
        {
            pbExit.Image = Resource1.InstallExitClick;
        }

        private void pbExit_MouseEnter(object sender, EventArgs e)
        {
            pbExit.Image = Resource1.InstallExitHover;
        }

        private void pbExit_MouseLeave(object sender, EventArgs e)
        {
            pbExit.Image = Resource1.InstallExitNormal;
        }

        private void pbExit_MouseUp(object sender, MouseEventArgs e)
        {
            pbExit.Image = Resource1.InstallExitNormal;
        }

        private void lblViewEula_Click(object sender, EventArgs e)
        {
            // The relative file name is resolved against the current directory. Process.Start
            // opens it with whatever program the system associates with .txt files.
            System.Diagnostics.Process.Start("eula.txt");
        }
    }
}
