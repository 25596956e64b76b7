/*
 * A dialog for the server's TCP port and the root folder for archived feeds. The caller may preset
 * m_nPort and m_sRootArchive. Load shows them, with an empty folder replaced by the startup path,
 * and localizes the labels. OK validates the port, writes both values to the registry, then sets
 * DialogResult and closes. On a validation or registry failure the dialog stays open after showing
 * a message.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ELectureAdmin
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class Settings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shown when the caller sets no port of its own.
		/// </summary>
		public int m_nPort = 8432;
		public string m_sRootArchive = "";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Label labelArchiveRoot;
		private System.Windows.Forms.TextBox textBoxArchFolder;
		private System.Windows.Forms.Button buttonBrowse;

		public Settings()
		{
			InitializeComponent();
		}

		private void Settings_Load(object sender, System.EventArgs e)
		{
			// Updates the field itself, so it holds the startup path even if the dialog is later
			// closed without OK.
			if (m_sRootArchive == "")
			{
				m_sRootArchive = Application.StartupPath;
			}

			this.textBoxArchFolder.Text = m_sRootArchive;
			this.textBoxPort.Text = m_nPort.ToString();


			this.Text = Program.g_MainForm.m_Local.GetString("Settings", Program.g_MainForm.m_sCurrentLanguage);
			this.labelPort.Text = Program.g_MainForm.m_Local.GetString("ELecture Server TCP port", Program.g_MainForm.m_sCurrentLanguage);
			this.labelArchiveRoot.Text = Program.g_MainForm.m_Local.GetString("Root folder for archived feeds", Program.g_MainForm.m_sCurrentLanguage);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The digit filter lets only digits or empty text through, so empty text and numbers
			// beyond the port range are the cases refused here. The dialog stays open.
			if (this.textBoxPort.Text.Length == 0)
			{
				MessageBox.Show(this,
					Program.g_MainForm.m_Local.GetString("No port specified", Program.g_MainForm.m_sCurrentLanguage),
					Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}
			// The length test comes first, so Convert.ToInt32 only sees at most five digits and
			// cannot overflow. For example, "70000" passes the length test but converts to 70000,
			// which is above 65535 and is refused.
			if (this.textBoxPort.Text.Length > 5 || Convert.ToInt32(this.textBoxPort.Text) > 65535)
			{
				MessageBox.Show(this,
					Program.g_MainForm.m_Local.GetString("Enter correct port number", Program.g_MainForm.m_sCurrentLanguage),
					Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			// Both fields are assigned before the registry write. If that write fails, they keep
			// the new values even though DialogResult is not OK.
			m_nPort = Convert.ToInt32(this.textBoxPort.Text);
			m_sRootArchive = this.textBoxArchFolder.Text;

			// Store to Registry
			try
			{
				// Write access under HKLM is opened, and the key made if it is missing. If writing
				// fails, the error is shown and the dialog stays open. The port is stored as a
				// DWORD and the folder as a string.
				Microsoft.Win32.RegistryKey appKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Unreal\\ELecture\\Server");
				appKey.SetValue("Port", m_nPort, Microsoft.Win32.RegistryValueKind.DWord);
				appKey.SetValue("RootArchiveFolder", m_sRootArchive, Microsoft.Win32.RegistryValueKind.String);
				appKey.Close();
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message,
					Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void textBoxPort_TextChanged(object sender, System.EventArgs e)
		{
			// Same whole-box reset as in the feed dialog: any non-digit empties the port text.
			for (int t=0; t<this.textBoxPort.Text.Length; t++)
			{
				if (!Char.IsDigit(this.textBoxPort.Text[t]))
				{
					this.textBoxPort.Text = "";

					return;
				}
			}
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			// The folder box is read-only, so this picker is the only way to change it. Cancel
			// leaves the text unchanged.
			folderDlg.SelectedPath = this.textBoxArchFolder.Text;
			if (folderDlg.ShowDialog() == DialogResult.OK)
			{
				this.textBoxArchFolder.Text = folderDlg.SelectedPath;
			}
			folderDlg.Dispose();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only for an explicit Dispose call.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelPort = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.labelArchiveRoot = new System.Windows.Forms.Label();
			this.textBoxArchFolder = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(372, 77);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelPort
			// 
			this.labelPort.AutoSize = true;
			this.labelPort.Location = new System.Drawing.Point(3, 9);
			this.labelPort.Name = "labelPort";
			this.labelPort.Size = new System.Drawing.Size(129, 13);
			this.labelPort.TabIndex = 1;
			this.labelPort.Text = "ELecture Server TCP port";
			// 
			// textBoxPort
			// 
			this.textBoxPort.Location = new System.Drawing.Point(190, 6);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(45, 20);
			this.textBoxPort.TabIndex = 2;
			this.textBoxPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
			// 
			// labelArchiveRoot
			// 
			this.labelArchiveRoot.Location = new System.Drawing.Point(3, 42);
			this.labelArchiveRoot.Name = "labelArchiveRoot";
			this.labelArchiveRoot.Size = new System.Drawing.Size(181, 36);
			this.labelArchiveRoot.TabIndex = 3;
			this.labelArchiveRoot.Text = "Root folder for archived feeds";
			// 
			// textBoxArchFolder
			// 
			this.textBoxArchFolder.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxArchFolder.Location = new System.Drawing.Point(190, 39);
			this.textBoxArchFolder.Name = "textBoxArchFolder";
			this.textBoxArchFolder.ReadOnly = true;
			this.textBoxArchFolder.Size = new System.Drawing.Size(207, 20);
			this.textBoxArchFolder.TabIndex = 4;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(416, 36);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(31, 23);
			this.buttonBrowse.TabIndex = 5;
			this.buttonBrowse.Text = "...";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// Settings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(455, 108);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxArchFolder);
			this.Controls.Add(this.labelArchiveRoot);
			this.Controls.Add(this.textBoxPort);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Settings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
