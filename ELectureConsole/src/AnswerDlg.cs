/*
 * Shows a question for the user to answer. The caller sets m_Question, and optionally m_Answer as
 * starting text, before showing the form. Each time the form becomes visible it fills its texts
 * again. OK stores the typed answer back in m_Answer and sets DialogResult.OK, but only when the
 * answer is not blank.
 */
using System;
using System.Windows.Forms;

namespace ELectureConsole
{
    /// <summary>
    /// Shows a question (m_Question) and returns the typed answer in m_Answer on OK.
    /// </summary>
    public partial class AnswerDlg : Form
    {
        public string m_Question = "";
        public string m_Answer = "";

        public AnswerDlg()
        {
            InitializeComponent();
        }

        private string GetString(string sText)
        {
            return Program.g_MainForm.m_Local.GetString(sText, Program.g_MainForm.m_sCurrentLanguage);
        }

        /// <summary>
        /// This handler runs on both showing and hiding. Only showing refreshes the texts, so the
        /// current language and the caller's fields are picked up on every showing.
        /// </summary>
        private void AnswerDlg_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            this.Text = GetString("Answer");
            labelAnswer.Text = GetString("Answer");
            buttonCancel.Text = GetString("Cancel");
            textBoxQuestion.Text = m_Question;
            textBoxAnswer.Text = m_Answer;
            textBoxAnswer.Focus();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An answer of only spaces counts as missing. m_Answer keeps its old value and no
            // DialogResult is set.
            if (textBoxAnswer.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, GetString("Some fields are missing"), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_Answer = textBoxAnswer.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
