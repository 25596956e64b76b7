/*
 * A modal dialog for picking how a feed is added: import, static, dynamic or foreign. Each radio
 * button sets m_FeedType, and then EnableControls enables only the inputs for that kind. After
 * that, EnableOK gates the OK button on the fields that kind requires. Edits to the text boxes
 * rerun EnableOK, and the ID and size boxes are cleared on any non-digit. On OK, every text value
 * is copied into the public fields and DialogResult is set, so callers read m_FeedType and the
 * fields after ShowDialog returns.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ELectureAdmin
{
	/// <summary>
	/// Summary description for AddFeeds.
	/// </summary>
	public class AddFeeds : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts as Import to match radioButtonImport, which the designer checks before its
		/// handler is wired, so no CheckedChanged sets this at startup.
		/// </summary>
		public FeedType m_FeedType = FeedType.Import;

		/// <summary>
		/// Filled from the text boxes only when OK is clicked.
		/// </summary>
		public string m_sLiveID = "";
		public string m_sLiveIP = "";

		public string m_sForeignProtocol = "";
		public string m_sForeignURL = "";
		public string m_sDynamicPwd = "";
		/// <summary>
		/// Load copies these into the size boxes, so a caller can preset them before showing the
		/// dialog. After OK they hold whatever the boxes held, which may be empty because the digit
		/// filter clears bad input.
		/// </summary>
		public string m_sVideoWidth = "480";
		public string m_sVideoHeight = "360";

		private System.Windows.Forms.RadioButton radioButtonImport;
		private System.Windows.Forms.RadioButton radioButtonSpecify;
		private System.Windows.Forms.Label labelLiveID;
		private System.Windows.Forms.TextBox textBoxLiveID;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxLiveIP;
		private System.Windows.Forms.Label labelLiveServer;
		private System.Windows.Forms.Label labelVideoSize;
		private System.Windows.Forms.TextBox textBoxVideoWidth;
		private System.Windows.Forms.TextBox textBoxDynBrPwd;
		private System.Windows.Forms.Label labelDynPwd;
		private System.Windows.Forms.RadioButton radioButtonSpecify1;
		private System.Windows.Forms.TextBox textBoxRebURL;
		private System.Windows.Forms.RadioButton radioButtonSpecify2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxVideoHeigth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxProts;
		private System.Windows.Forms.Label labelImpBr;
		private System.Windows.Forms.GroupBox groupBoxImport;
		private System.Windows.Forms.GroupBox groupBoxManual;
		private System.ComponentModel.IContainer components;

		public AddFeeds()
		{
			InitializeComponent();
		}

		/// <summary>
		/// All fields are copied whatever the feed kind, so fields for other kinds receive the
		/// contents of their disabled boxes. Setting DialogResult closes the modal dialog.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			m_sLiveID = textBoxLiveID.Text;
			m_sLiveIP = textBoxLiveIP.Text;

			m_sForeignProtocol = comboBoxProts.Text;
			m_sForeignURL = textBoxRebURL.Text;
			m_sDynamicPwd = textBoxDynBrPwd.Text;
			m_sVideoWidth = textBoxVideoWidth.Text;
			m_sVideoHeight = textBoxVideoHeigth.Text;

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Unchecking the previous button also raises CheckedChanged, and the Checked test ignores
		/// that event. The type is set first because both helpers switch on m_FeedType.
		/// </summary>
		private void radioButtonImport_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonImport.Checked)
			{
				m_FeedType = FeedType.Import;

				EnableControls();
				
				EnableOK();
			}
		}

        private void radioButtonSpecify_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonSpecify.Checked)
			{
				m_FeedType = FeedType.Static;

				EnableControls();
				
				EnableOK();
			}
		}

		/// <summary>
		/// Dynamic maps to the password box alone plus the video size.
		/// </summary>
		private void radioButtonSpecify1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonSpecify1.Checked)
			{
				m_FeedType = FeedType.Dynamic;

				EnableControls();
				
				EnableOK();
			}
		}

		/// <summary>
		/// Foreign enables the protocol list and the URL box.
		/// </summary>
		private void radioButtonSpecify2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonSpecify2.Checked)
			{
				m_FeedType = FeedType.Foreign;

				EnableControls();
				
				EnableOK();
			}
		}

		/// <summary>
		/// Only reruns the OK rule, and the IP text gets no format check.
		/// </summary>
		private void textBoxLiveIP_TextChanged(object sender, System.EventArgs e)
		{
			EnableOK();
		}

		/// <summary>
		/// The filter runs before EnableOK, so clearing a bad ID immediately disables OK in the
		/// static case.
		/// </summary>
		private void textBoxLiveID_TextChanged(object sender, System.EventArgs e)
		{
			TextBoxDigitsOnly(textBoxLiveID);

			EnableOK();
		}

		private void textBoxDynBrPwd_TextChanged(object sender, System.EventArgs e)
		{
			EnableOK();
		}

		private void textBoxRebURL_TextChanged(object sender, System.EventArgs e)
		{
			EnableOK();
		}

		// Helper functions
		private void EnableControls()
		{
			// Import disables every input. The video size boxes are enabled for all three manual
			// kinds.
			switch (m_FeedType)
			{
				case FeedType.Import:
					this.textBoxLiveID.Enabled = false;
					this.textBoxLiveIP.Enabled = false;
					this.comboBoxProts.Enabled = false;
					this.textBoxRebURL.Enabled = false;
					this.textBoxDynBrPwd.Enabled = false;
					this.textBoxVideoWidth.Enabled = false;
					this.textBoxVideoHeigth.Enabled = false;
					break;
				case FeedType.Static:
					this.textBoxLiveID.Enabled = true;
					this.textBoxLiveIP.Enabled = true;
					this.comboBoxProts.Enabled = false;
					this.textBoxRebURL.Enabled = false;
					this.textBoxDynBrPwd.Enabled = false;
					this.textBoxVideoWidth.Enabled = true;
					this.textBoxVideoHeigth.Enabled = true;
					break;
				case FeedType.Dynamic:
					this.textBoxLiveID.Enabled = false;
					this.textBoxLiveIP.Enabled = false;
					this.comboBoxProts.Enabled = false;
					this.textBoxRebURL.Enabled = false;
					this.textBoxDynBrPwd.Enabled = true;
					this.textBoxVideoWidth.Enabled = true;
					this.textBoxVideoHeigth.Enabled = true;
					break;
				case FeedType.Foreign:
					this.textBoxLiveID.Enabled = false;
					this.textBoxLiveIP.Enabled = false;
					this.comboBoxProts.Enabled = true;
					this.textBoxRebURL.Enabled = true;
					this.textBoxDynBrPwd.Enabled = false;
					this.textBoxVideoWidth.Enabled = true;
					this.textBoxVideoHeigth.Enabled = true;
					break;
				default:
					break;
			}
		}

		private void EnableOK()
		{
			// Import always allows OK. Static needs a non-empty ID and IP. Dynamic needs a
			// password of at least 5 characters, so "abcd" disables OK and "abcde" enables it.
			// Foreign needs at least 5 characters in the URL box, which excludes the protocol
			// chosen separately in the list.
			switch (m_FeedType)
			{
				case FeedType.Import:
					this.buttonOK.Enabled = true;
					break;
				case FeedType.Static:
					this.buttonOK.Enabled = (textBoxLiveID.Text.Length != 0
						&& textBoxLiveIP.Text.Length != 0);
					break;
				case FeedType.Dynamic:
					this.buttonOK.Enabled = (this.textBoxDynBrPwd.Text.Length >= 5);
					break;
				case FeedType.Foreign:
					this.buttonOK.Enabled = (this.textBoxRebURL.Text.Length >= 5);
					break;
				default:
					break;
			}
		}

		private void AddFeeds_Load(object sender, System.EventArgs e)
		{
            // Enter in the form clicks OK.
            this.AcceptButton = this.buttonOK;
			this.comboBoxProts.SelectedIndex = 0;
			// Assigning the sizes raises TextChanged, so a preset containing a non-digit is
			// cleared here.
			this.textBoxVideoWidth.Text = this.m_sVideoWidth;
			this.textBoxVideoHeigth.Text = this.m_sVideoHeight;

			// Localizing runs before EnableControls sets the initial enabled state for the Import
			// choice.
			LocalizeGUI();

			EnableControls();
		}

		private void LocalizeGUI()
		{
			// Each lookup passes the English text as the key, together with the main form's
			// current language.
			this.Text = Program.g_MainForm.m_Local.GetString("Choose Feeds", Program.g_MainForm.m_sCurrentLanguage);

			this.labelImpBr.Text = Program.g_MainForm.m_Local.GetString("Import Unreal Live Server configuration file from the installation folder of Unreal Live Server. You may need to copy it from the computer where the Live Server runs.", Program.g_MainForm.m_sCurrentLanguage);

			this.groupBoxImport.Text = Program.g_MainForm.m_Local.GetString("Import", Program.g_MainForm.m_sCurrentLanguage);
			this.groupBoxManual.Text = Program.g_MainForm.m_Local.GetString("Manual addition", Program.g_MainForm.m_sCurrentLanguage);
			this.labelVideoSize.Text = Program.g_MainForm.m_Local.GetString("Video Player Size", Program.g_MainForm.m_sCurrentLanguage);

			this.labelLiveServer.Text = Program.g_MainForm.m_Local.GetString("Live Server IP", Program.g_MainForm.m_sCurrentLanguage);
			this.labelLiveID.Text = Program.g_MainForm.m_Local.GetString("Live Source ID", Program.g_MainForm.m_sCurrentLanguage);

			this.labelDynPwd.Text = Program.g_MainForm.m_Local.GetString("Password", Program.g_MainForm.m_sCurrentLanguage);
		}

		private void textBoxVideoWidth_TextChanged(object sender, System.EventArgs e)
		{
			TextBoxDigitsOnly(textBoxVideoWidth);
		}

		private void textBoxVideoHeigth_TextChanged(object sender, System.EventArgs e)
		{
			TextBoxDigitsOnly(textBoxVideoHeigth);
		}

		/// <summary>
		/// Clears the whole box on the first non-digit, not just that character, so "48a" becomes
		/// "". The reset raises TextChanged again, and that pass sees empty text and ends at once.
		/// Char.IsDigit also accepts non-ASCII decimal digits.
		/// </summary>
		private void TextBoxDigitsOnly(System.Windows.Forms.TextBox textControl)
		{
			for (int t=0; t<textControl.Text.Length; t++)
			{
				if (!Char.IsDigit(textControl.Text[t]))
				{
					textControl.Text = "";

					return;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only for an explicit Dispose, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioButtonImport = new System.Windows.Forms.RadioButton();
			this.radioButtonSpecify = new System.Windows.Forms.RadioButton();
			this.labelLiveID = new System.Windows.Forms.Label();
			this.textBoxLiveID = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxLiveIP = new System.Windows.Forms.TextBox();
			this.labelLiveServer = new System.Windows.Forms.Label();
			this.labelVideoSize = new System.Windows.Forms.Label();
			this.textBoxVideoWidth = new System.Windows.Forms.TextBox();
			this.textBoxDynBrPwd = new System.Windows.Forms.TextBox();
			this.labelDynPwd = new System.Windows.Forms.Label();
			this.radioButtonSpecify1 = new System.Windows.Forms.RadioButton();
			this.textBoxRebURL = new System.Windows.Forms.TextBox();
			this.radioButtonSpecify2 = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxVideoHeigth = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxProts = new System.Windows.Forms.ComboBox();
			this.labelImpBr = new System.Windows.Forms.Label();
			this.groupBoxImport = new System.Windows.Forms.GroupBox();
			this.groupBoxManual = new System.Windows.Forms.GroupBox();
			this.groupBoxImport.SuspendLayout();
			this.groupBoxManual.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButtonImport
			// 
			this.radioButtonImport.AutoEllipsis = true;
			this.radioButtonImport.Checked = true;
			this.radioButtonImport.Location = new System.Drawing.Point(20, 23);
			this.radioButtonImport.Name = "radioButtonImport";
			this.radioButtonImport.Size = new System.Drawing.Size(265, 21);
			this.radioButtonImport.TabIndex = 0;
			this.radioButtonImport.TabStop = true;
			this.radioButtonImport.Text = "Unreal Live Server, Static Live Broadcast";
			this.radioButtonImport.UseVisualStyleBackColor = true;
			this.radioButtonImport.CheckedChanged += new System.EventHandler(this.radioButtonImport_CheckedChanged);
			// 
			// radioButtonSpecify
			// 
			this.radioButtonSpecify.AutoSize = true;
			this.radioButtonSpecify.Location = new System.Drawing.Point(20, 122);
			this.radioButtonSpecify.Name = "radioButtonSpecify";
			this.radioButtonSpecify.Size = new System.Drawing.Size(220, 17);
			this.radioButtonSpecify.TabIndex = 1;
			this.radioButtonSpecify.Text = "Unreal Live Server, Static Live Broadcast";
			this.radioButtonSpecify.UseVisualStyleBackColor = true;
			this.radioButtonSpecify.CheckedChanged += new System.EventHandler(this.radioButtonSpecify_CheckedChanged);
			// 
			// labelLiveID
			// 
			this.labelLiveID.AutoEllipsis = true;
			this.labelLiveID.Location = new System.Drawing.Point(283, 148);
			this.labelLiveID.Name = "labelLiveID";
			this.labelLiveID.Size = new System.Drawing.Size(116, 13);
			this.labelLiveID.TabIndex = 2;
			this.labelLiveID.Text = "Live Source ID";
			// 
			// textBoxLiveID
			// 
			this.textBoxLiveID.Location = new System.Drawing.Point(397, 46);
			this.textBoxLiveID.Name = "textBoxLiveID";
			this.textBoxLiveID.Size = new System.Drawing.Size(33, 20);
			this.textBoxLiveID.TabIndex = 3;
			this.textBoxLiveID.TextChanged += new System.EventHandler(this.textBoxLiveID_TextChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(386, 333);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(63, 28);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textBoxLiveIP
			// 
			this.textBoxLiveIP.Location = new System.Drawing.Point(147, 146);
			this.textBoxLiveIP.Name = "textBoxLiveIP";
			this.textBoxLiveIP.Size = new System.Drawing.Size(116, 20);
			this.textBoxLiveIP.TabIndex = 2;
			this.textBoxLiveIP.TextChanged += new System.EventHandler(this.textBoxLiveIP_TextChanged);
			// 
			// labelLiveServer
			// 
			this.labelLiveServer.AutoEllipsis = true;
			this.labelLiveServer.Location = new System.Drawing.Point(50, 149);
			this.labelLiveServer.Name = "labelLiveServer";
			this.labelLiveServer.Size = new System.Drawing.Size(91, 13);
			this.labelLiveServer.TabIndex = 11;
			this.labelLiveServer.Text = "Live Server IP";
			// 
			// labelVideoSize
			// 
			this.labelVideoSize.AutoEllipsis = true;
			this.labelVideoSize.Location = new System.Drawing.Point(12, 196);
			this.labelVideoSize.Name = "labelVideoSize";
			this.labelVideoSize.Size = new System.Drawing.Size(121, 13);
			this.labelVideoSize.TabIndex = 12;
			this.labelVideoSize.Text = "Video Player Size";
			// 
			// textBoxVideoWidth
			// 
			this.textBoxVideoWidth.Location = new System.Drawing.Point(147, 293);
			this.textBoxVideoWidth.Name = "textBoxVideoWidth";
			this.textBoxVideoWidth.Size = new System.Drawing.Size(48, 20);
			this.textBoxVideoWidth.TabIndex = 9;
			this.textBoxVideoWidth.TextChanged += new System.EventHandler(this.textBoxVideoWidth_TextChanged);
			// 
			// textBoxDynBrPwd
			// 
			this.textBoxDynBrPwd.Location = new System.Drawing.Point(147, 197);
			this.textBoxDynBrPwd.Name = "textBoxDynBrPwd";
			this.textBoxDynBrPwd.Size = new System.Drawing.Size(116, 20);
			this.textBoxDynBrPwd.TabIndex = 5;
			this.textBoxDynBrPwd.TextChanged += new System.EventHandler(this.textBoxDynBrPwd_TextChanged);
			// 
			// labelDynPwd
			// 
			this.labelDynPwd.AutoEllipsis = true;
			this.labelDynPwd.Location = new System.Drawing.Point(42, 100);
			this.labelDynPwd.Name = "labelDynPwd";
			this.labelDynPwd.Size = new System.Drawing.Size(91, 13);
			this.labelDynPwd.TabIndex = 20;
			this.labelDynPwd.Text = "Password";
			// 
			// radioButtonSpecify1
			// 
			this.radioButtonSpecify1.AutoSize = true;
			this.radioButtonSpecify1.Location = new System.Drawing.Point(20, 174);
			this.radioButtonSpecify1.Name = "radioButtonSpecify1";
			this.radioButtonSpecify1.Size = new System.Drawing.Size(234, 17);
			this.radioButtonSpecify1.TabIndex = 4;
			this.radioButtonSpecify1.Text = "Unreal Live Server, Dynamic Live Broadcast";
			this.radioButtonSpecify1.UseVisualStyleBackColor = true;
			this.radioButtonSpecify1.CheckedChanged += new System.EventHandler(this.radioButtonSpecify1_CheckedChanged);
			// 
			// textBoxRebURL
			// 
			this.textBoxRebURL.Location = new System.Drawing.Point(215, 251);
			this.textBoxRebURL.Name = "textBoxRebURL";
			this.textBoxRebURL.Size = new System.Drawing.Size(223, 20);
			this.textBoxRebURL.TabIndex = 8;
			this.textBoxRebURL.TextChanged += new System.EventHandler(this.textBoxRebURL_TextChanged);
			// 
			// radioButtonSpecify2
			// 
			this.radioButtonSpecify2.AutoSize = true;
			this.radioButtonSpecify2.Location = new System.Drawing.Point(20, 228);
			this.radioButtonSpecify2.Name = "radioButtonSpecify2";
			this.radioButtonSpecify2.Size = new System.Drawing.Size(215, 17);
			this.radioButtonSpecify2.TabIndex = 6;
			this.radioButtonSpecify2.Text = "RTSP / MMS / MPEG2-TS Live Source";
			this.radioButtonSpecify2.UseVisualStyleBackColor = true;
			this.radioButtonSpecify2.CheckedChanged += new System.EventHandler(this.radioButtonSpecify2_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(51, 254);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(50, 13);
			this.label1.TabIndex = 26;
			this.label1.Text = "URL / IP";
			// 
			// textBoxVideoHeigth
			// 
			this.textBoxVideoHeigth.Location = new System.Drawing.Point(215, 293);
			this.textBoxVideoHeigth.Name = "textBoxVideoHeigth";
			this.textBoxVideoHeigth.Size = new System.Drawing.Size(48, 20);
			this.textBoxVideoHeigth.TabIndex = 10;
			this.textBoxVideoHeigth.TextChanged += new System.EventHandler(this.textBoxVideoHeigth_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(199, 296);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(12, 13);
			this.label3.TabIndex = 28;
			this.label3.Text = "x";
			// 
			// comboBoxProts
			// 
			this.comboBoxProts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProts.FormattingEnabled = true;
			this.comboBoxProts.Items.AddRange(new object[] {
            "rtsp://",
            "mpts://",
            "mms://"});
			this.comboBoxProts.Location = new System.Drawing.Point(147, 251);
			this.comboBoxProts.Name = "comboBoxProts";
			this.comboBoxProts.Size = new System.Drawing.Size(65, 21);
			this.comboBoxProts.TabIndex = 7;
			// 
			// labelImpBr
			// 
			this.labelImpBr.Location = new System.Drawing.Point(39, 42);
			this.labelImpBr.Name = "labelImpBr";
			this.labelImpBr.Size = new System.Drawing.Size(391, 41);
			this.labelImpBr.TabIndex = 30;
			this.labelImpBr.Text = "Import Unreal Live Server configuration file from the installation folder of Unrea" +
				"l Live Server. You may need to copy it from the computer where the Live Server r" +
				"uns.";
			// 
			// groupBoxImport
			// 
			this.groupBoxImport.Controls.Add(this.labelImpBr);
			this.groupBoxImport.Location = new System.Drawing.Point(8, 5);
			this.groupBoxImport.Name = "groupBoxImport";
			this.groupBoxImport.Size = new System.Drawing.Size(441, 89);
			this.groupBoxImport.TabIndex = 31;
			this.groupBoxImport.TabStop = false;
			this.groupBoxImport.Text = "Import";
			// 
			// groupBoxManual
			// 
			this.groupBoxManual.Controls.Add(this.textBoxLiveID);
			this.groupBoxManual.Controls.Add(this.labelDynPwd);
			this.groupBoxManual.Controls.Add(this.labelVideoSize);
			this.groupBoxManual.Location = new System.Drawing.Point(8, 100);
			this.groupBoxManual.Name = "groupBoxManual";
			this.groupBoxManual.Size = new System.Drawing.Size(441, 224);
			this.groupBoxManual.TabIndex = 32;
			this.groupBoxManual.TabStop = false;
			this.groupBoxManual.Text = "Manual addition";
			// 
			// AddFeeds
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(458, 369);
			this.Controls.Add(this.comboBoxProts);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxVideoHeigth);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxRebURL);
			this.Controls.Add(this.radioButtonSpecify2);
			this.Controls.Add(this.textBoxDynBrPwd);
			this.Controls.Add(this.radioButtonSpecify1);
			this.Controls.Add(this.textBoxVideoWidth);
			this.Controls.Add(this.textBoxLiveIP);
			this.Controls.Add(this.labelLiveServer);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelLiveID);
			this.Controls.Add(this.radioButtonSpecify);
			this.Controls.Add(this.radioButtonImport);
			this.Controls.Add(this.groupBoxImport);
			this.Controls.Add(this.groupBoxManual);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddFeeds";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Feeds";
			this.Load += new System.EventHandler(this.AddFeeds_Load);
			this.groupBoxImport.ResumeLayout(false);
			this.groupBoxManual.ResumeLayout(false);
			this.groupBoxManual.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
