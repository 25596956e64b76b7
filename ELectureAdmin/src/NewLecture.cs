/*
 * Shows a small fixed-size dialog that collects a lecture title and a lecturer for a new lecture.
 * The lecturer can be filled in only through the LecturerConfig dialog opened by the Add button.
 * That dialog's name goes into the read-only box's text and its username into the box's Tag. The
 * title and that selection together decide whether OK is enabled. OK copies the three values into
 * public fields and closes with DialogResult.OK. On load, the captions are looked up through the
 * main form's localisation for its current language.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ELectureAdmin
{
    public class NewLecture : Form
    {
        private IContainer components = null;

        private TextBox textBoxLecturer;
        private Button buttonAddLec;
        private TextBox textBoxTitle;
        private Label labelLecturer;
        private Label labelTitle;

        /// <summary>
        /// The lecturers name
        /// </summary>
        public string m_sLecturerName = "";

        /// <summary>
        /// The lecturers username
        /// </summary>
        public string m_sLecturerUsername = "";

        /// <summary>
        /// The lecture title
        /// </summary>
        public string m_sLectureTitle = "";

        public NewLecture()
        {
            InitializeComponent();
        }

        private void buttonAddLec_Click(object sender, System.EventArgs e)
        {
            LecturerConfig configDlg = new LecturerConfig();
            // Set before ShowDialog so that it is already in effect when the lecturer dialog
            // opens.
            configDlg.m_bMustSelectMode = true;

            // On any result other than OK, the lecturer box and its Tag keep their earlier values,
            // so a previous choice survives a cancelled selection.
            if (configDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxLecturer.Text = configDlg.m_sLecturerName;
                textBoxLecturer.Tag = configDlg.m_sLecturerUsername;
                // The lecturer was just filled in, so only the title decides whether OK is
                // enabled.
                buttonOK.Enabled = (textBoxTitle.Text.Length > 0);
            }
            // Disposed only after its name and username fields have been read, because a form
            // shown with ShowDialog is not disposed when it closes.
            configDlg.Dispose();
        }

        /// <summary>
        /// A title typed longer than 50 characters is cut to its first 50 before being copied out.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            //double-check string lengths
            if (textBoxTitle.Text.Length > 50)
                textBoxTitle.Text = textBoxTitle.Text.Substring(0,50);

            m_sLecturerName     = textBoxLecturer.Text;
            // Tag is set only by the selection dialog, and the lecturer box is read-only, so OK
            // can only be enabled after Tag has been set.
            m_sLecturerUsername = textBoxLecturer.Tag.ToString();
            m_sLectureTitle     = textBoxTitle.Text;

            // The caller sees OK from ShowDialog and then reads the three public fields.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        #region Width designer controls

        private Button buttonOK;

        /// <summary>
        /// Releases the designer container here; the base call then disposes the form and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK starts disabled and the lecturer box starts read-only, and the enabling checks in the
        /// handlers depend on both settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxLecturer = new System.Windows.Forms.TextBox();
            this.buttonAddLec = new System.Windows.Forms.Button();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelLecturer = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxLecturer
            // 
            this.textBoxLecturer.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxLecturer.Location = new System.Drawing.Point(77, 38);
            this.textBoxLecturer.Name = "textBoxLecturer";
            this.textBoxLecturer.ReadOnly = true;
            this.textBoxLecturer.Size = new System.Drawing.Size(250, 20);
            this.textBoxLecturer.TabIndex = 9;
            // 
            // buttonAddLec
            // 
            this.buttonAddLec.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddLec.Location = new System.Drawing.Point(352, 37);
            this.buttonAddLec.Name = "buttonAddLec";
            this.buttonAddLec.Size = new System.Drawing.Size(90, 23);
            this.buttonAddLec.TabIndex = 8;
            this.buttonAddLec.Text = "Add...";
            this.buttonAddLec.UseVisualStyleBackColor = false;
            this.buttonAddLec.Click += new System.EventHandler(this.buttonAddLec_Click);
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(77, 7);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(250, 20);
            this.textBoxTitle.TabIndex = 7;
            this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            // 
            // labelLecturer
            // 
            this.labelLecturer.AutoSize = true;
            this.labelLecturer.Location = new System.Drawing.Point(4, 41);
            this.labelLecturer.Name = "labelLecturer";
            this.labelLecturer.Size = new System.Drawing.Size(46, 13);
            this.labelLecturer.TabIndex = 6;
            this.labelLecturer.Text = "Lecturer";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(4, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(27, 13);
            this.labelTitle.TabIndex = 5;
            this.labelTitle.Text = "Title";
            // 
            // buttonOK
            // 
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(352, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // NewLecture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 70);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxLecturer);
            this.Controls.Add(this.buttonAddLec);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelLecturer);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewLecture";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Lecture";
            this.Load += new System.EventHandler(this.NewLecture_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void textBoxTitle_TextChanged(object sender, EventArgs e)
        {
            // OK needs both a title and a lecturer; the lecturer box changes only through the Add
            // dialog.
            this.buttonOK.Enabled = this.textBoxTitle.Text.Length > 0 && this.textBoxLecturer.Text.Length > 0;
        }

        /// <summary>
        /// These replace the designer's English labels before the dialog is shown.
        /// </summary>
        private void NewLecture_Load(object sender, EventArgs e)
        {          
            //localise dialog
            this.Text = Program.g_MainForm.m_Local.GetString("New Lecture", Program.g_MainForm.m_sCurrentLanguage);
            labelTitle.Text = Program.g_MainForm.m_Local.GetString("Title", Program.g_MainForm.m_sCurrentLanguage);
            labelLecturer.Text = Program.g_MainForm.m_Local.GetString("Lecturer", Program.g_MainForm.m_sCurrentLanguage);
            buttonAddLec.Text = Program.g_MainForm.m_Local.GetString("Add...", Program.g_MainForm.m_sCurrentLanguage);
        }
    }
}
