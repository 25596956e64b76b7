/*
 * Shows the feeds passed in through m_Feeds in a grid with a checkbox column, and lets the user
 * tick some of them and type the live server's IP address. OK stays disabled until the address box
 * is non-empty and at least one row is ticked; the grid's click handler and the text box's change
 * handler both re-run that check through EnableOK. On OK, m_Feeds is replaced by new descriptions
 * built from the ticked rows, each carrying the typed address. If more than m_nNumberAllowed rows
 * are ticked, an error is shown and the dialog stays open; otherwise it closes with
 * DialogResult.OK. m_Feeds must be set before the form loads, since the load handler iterates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ELectureAdmin
{
    /// <summary>
    /// Form for choosing feeds (Audio/Video) in case there are more feeds
    /// than the customer is allowed to configure.
    /// </summary>
    public class Feeds : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound in Feeds_Load to a DataView over three columns: Select, ID and Description.
        /// </summary>
        private System.Windows.Forms.DataGrid dataGridFeeds;
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Read once on load to fill the grid, then replaced by the ticked feeds when OK is
        /// pressed.
        /// </summary>
        public List<ELectureCommon.AVFeedDescription> m_Feeds; // [out]

        /// <summary>
        /// Largest number of ticked rows OK accepts; the caller may set it before showing the form.
        /// </summary>
        public int m_nNumberAllowed = 3; // [in]

        private System.Windows.Forms.Label labelLiveServer;
        private System.Windows.Forms.TextBox textBoxLiveIP;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.dataGridFeeds = new System.Windows.Forms.DataGrid();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelLiveServer = new System.Windows.Forms.Label();
            this.textBoxLiveIP = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFeeds)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridFeeds
            // 
            this.dataGridFeeds.AllowSorting = false;
            this.dataGridFeeds.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridFeeds.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.dataGridFeeds.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dataGridFeeds.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridFeeds.CaptionText = "Audio / Video Feeds";
            this.dataGridFeeds.CaptionVisible = false;
            this.dataGridFeeds.DataMember = "";
            this.dataGridFeeds.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridFeeds.Location = new System.Drawing.Point(12, 8);
            this.dataGridFeeds.Name = "dataGridFeeds";
            this.dataGridFeeds.PreferredColumnWidth = 200;
            this.dataGridFeeds.Size = new System.Drawing.Size(566, 122);
            this.dataGridFeeds.TabIndex = 7;
            this.dataGridFeeds.Click += new System.EventHandler(this.dataGridFeeds_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(503, 141);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelLiveServer
            // 
            this.labelLiveServer.AutoSize = true;
            this.labelLiveServer.Location = new System.Drawing.Point(13, 147);
            this.labelLiveServer.Name = "labelLiveServer";
            this.labelLiveServer.Size = new System.Drawing.Size(127, 13);
            this.labelLiveServer.TabIndex = 9;
            this.labelLiveServer.Text = "IP Address of Live Server";
            // 
            // textBoxLiveIP
            // 
            this.textBoxLiveIP.Location = new System.Drawing.Point(164, 143);
            this.textBoxLiveIP.Name = "textBoxLiveIP";
            this.textBoxLiveIP.Size = new System.Drawing.Size(183, 20);
            this.textBoxLiveIP.TabIndex = 10;
            this.textBoxLiveIP.TextChanged += new System.EventHandler(this.textBoxLiveIP_TextChanged);
            // 
            // Feeds
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(591, 175);
            this.Controls.Add(this.textBoxLiveIP);
            this.Controls.Add(this.labelLiveServer);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.dataGridFeeds);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Feeds";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Feeds";
            this.Load += new System.EventHandler(this.Feeds_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFeeds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public Feeds()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }



        /// <summary>
        /// Builds the column styles and the backing table, adds one unticked row per feed, then
        /// binds the grid and localizes the texts.
        /// </summary>
        private void Feeds_Load(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DataGridBoolColumn dcol0 = new System.Windows.Forms.DataGridBoolColumn();
            dcol0.HeaderText = Program.g_MainForm.m_Local.GetString("Select", Program.g_MainForm.m_sCurrentLanguage);
            dcol0.MappingName = "Select";
            dcol0.AllowNull = false;
            // Null is rejected and true/false map directly, so each cell holds a plain bool whose
            // text is "True" or "False", the form the OK and enable checks compare against.
            dcol0.NullValue = null;
            dcol0.FalseValue = false;
            dcol0.TrueValue = true;

            System.Windows.Forms.DataGridTextBoxColumn dcol1 = new System.Windows.Forms.DataGridTextBoxColumn();
            dcol1.HeaderText = Program.g_MainForm.m_Local.GetString("ID", Program.g_MainForm.m_sCurrentLanguage);
            dcol1.MappingName = "ID";
            // ID and Description are read-only, so the checkbox is the only cell the user can
            // change.
            dcol1.ReadOnly = true;

            System.Windows.Forms.DataGridTextBoxColumn dcol2 = new System.Windows.Forms.DataGridTextBoxColumn();
            dcol2.HeaderText = Program.g_MainForm.m_Local.GetString("Description", Program.g_MainForm.m_sCurrentLanguage);
            dcol2.MappingName = "Description";
            dcol2.ReadOnly = true;

            System.Windows.Forms.DataGridTableStyle dgts = new System.Windows.Forms.DataGridTableStyle();
            dgts.GridColumnStyles.Add(dcol0);
            dgts.GridColumnStyles.Add(dcol1);
            dgts.GridColumnStyles.Add(dcol2);
            dgts.AllowSorting = false;

            DataTable feedsTable = new DataTable();
            feedsTable.Columns.Add("Select", typeof(bool));
            feedsTable.Columns.Add("ID", typeof(string));
            feedsTable.Columns.Add("Description", typeof(string));

            DataView feedsView = new DataView(feedsTable);
            // Rows cannot be added or deleted through the grid, so the row count always equals the
            // number of feeds.
            feedsView.AllowNew = false;
            feedsView.AllowDelete = false;

            // The style is mapped to the table's own name so the grid applies it; the width
            // lookups below index by that same name.
            dgts.MappingName = feedsTable.TableName;
            dataGridFeeds.TableStyles.Clear();
            dataGridFeeds.TableStyles.Add(dgts);
            // The widths 60 + 50 + 410 = 520 px fit inside the 566 px grid.
            dataGridFeeds.TableStyles[feedsTable.TableName].GridColumnStyles[0].Width = 60;
            dataGridFeeds.TableStyles[feedsTable.TableName].GridColumnStyles[1].Width = 50;
            dataGridFeeds.TableStyles[feedsTable.TableName].GridColumnStyles[2].Width = 410;


            foreach (ELectureCommon.AVFeedDescription feed in m_Feeds)
            {
                System.Data.DataRow r = feedsTable.NewRow();
                // Every row starts unticked, so OK stays disabled until the user ticks one.
                r[0] = false;
                // The ID is stored as text and converted back on OK, e.g. source 7 becomes "7"
                // here and 7 again there.
                r[1] = feed.m_nSourceID.ToString();
                r[2] = feed.m_sDescription;
               
                feedsTable.Rows.Add(r);
            }
            // Bound after the rows are added: Mono's DataGrid loses its current row when rows
            // are added to its empty bound list.
            this.dataGridFeeds.DataSource = feedsView;




            LocalizeGUI();

        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The list is replaced before the limit check, so after a rejected OK m_Feeds already
            // holds the ticked feeds while the dialog stays open.
            m_Feeds = new List<ELectureCommon.AVFeedDescription>();

            int nNumChecked = 0;
            for (int n = 0; n < ((DataView)dataGridFeeds.DataSource).Table.Rows.Count; n++)
            {
                string sVal = dataGridFeeds[n, 0].ToString();
                // Any cell text other than "False" counts as ticked.
                if (sVal != "False")
                {
                    nNumChecked++;
                    ELectureCommon.AVFeedDescription feed = new ELectureCommon.AVFeedDescription();
                    // Every chosen feed receives the same address from the text box.
                    feed.m_sLiveServerIPAddress = textBoxLiveIP.Text;
                    feed.m_nSourceID = Convert.ToInt32(dataGridFeeds[n, 1]);
                    feed.m_sDescription = dataGridFeeds[n, 2].ToString();
                    m_Feeds.Add(feed);
                }
            }

            // With the default limit of 3 and four rows ticked, the message reads "... 3 ..." and
            // the method returns without setting DialogResult.
            if (nNumChecked > m_nNumberAllowed)
            {
                string sMessage = Program.g_MainForm.m_Local.GetString("You can only add", Program.g_MainForm.m_sCurrentLanguage) +
                                " " + m_nNumberAllowed.ToString() + " " + Program.g_MainForm.m_Local.GetString("feed(s) to your configuration.", Program.g_MainForm.m_sCurrentLanguage);
                System.Windows.Forms.MessageBox.Show(this,
                    sMessage, Program.g_MainForm.m_Local.GetString("Too many feeds chosen", Program.g_MainForm.m_sCurrentLanguage),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error
                    );
                return;
            }
            
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void textBoxLiveIP_TextChanged(object sender, EventArgs e)
        {
            EnableOK();
        }

        /// <summary>
        /// OK needs a non-empty address and at least one ticked row; the scan stops at the first
        /// ticked row found.
        /// </summary>
        private void EnableOK()
        {
            if (textBoxLiveIP.Text == "")
            {
                this.buttonOK.Enabled = false;
                return;
            }
            bool bOK = false;
            for (int n = 0; n < ((DataView)dataGridFeeds.DataSource).Table.Rows.Count; n++)
            {
                string sVal = dataGridFeeds[n, 0].ToString();
                if (sVal != "False")
                {
                    bOK = true;
                    break;
                }
            }
            this.buttonOK.Enabled = bOK;
        }

        private void dataGridFeeds_Click(object sender, EventArgs e)
        {
            // Commits any pending edit of the current row's checkbox and reopens editing on it, so
            // EnableOK reads the value just toggled.
            dataGridFeeds.EndEdit(dataGridFeeds.TableStyles[0].GridColumnStyles[0], dataGridFeeds.CurrentCell.RowNumber, false);
            dataGridFeeds.BeginEdit(dataGridFeeds.TableStyles[0].GridColumnStyles[0], dataGridFeeds.CurrentCell.RowNumber);
            EnableOK();
        }

        /// <summary>
        /// Replaces the designer's English title and label; the grid headers are localized
        /// separately in Feeds_Load.
        /// </summary>
        private void LocalizeGUI()
        {
            this.Text = Program.g_MainForm.m_Local.GetString("Choose Feeds", Program.g_MainForm.m_sCurrentLanguage);

            this.labelLiveServer.Text = Program.g_MainForm.m_Local.GetString("IP Address of Live Server", Program.g_MainForm.m_sCurrentLanguage);
        }


    }
}
