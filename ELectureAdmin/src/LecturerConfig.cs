using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ELectureAdmin
{
    /// <summary>
    /// Dialog form that manages lecturers stored in the database.
    /// </summary>
    public class LecturerConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// When true, OK is disabled unless exactly one lecturer is highlighted; set it before the
        /// form loads.
        /// </summary>
        public bool m_bMustSelectMode = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound to a read-only view of five string columns whose names are localized header texts.
        /// </summary>
        private System.Windows.Forms.DataGrid dataGridLecturers;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonDelete;

        /// <summary>
        /// Outputs filled by OK from the current row; they stay empty if OK is pressed while the
        /// list is empty.
        /// </summary>
        public string m_sLecturerUsername = "";
        public string m_sLecturerName = "";

        public LecturerConfig()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        /// <summary>
        /// Delete starts disabled and, in must-select mode, so does OK; LoadLecturers enables them
        /// once at least one row is read.
        /// </summary>
        private void LecturerConfig_Load(object sender, EventArgs e)
        {
            this.buttonDelete.Enabled = false;
            if (m_bMustSelectMode)
                this.buttonOK.Enabled = false;

            System.Data.DataTable feedsTable = new DataTable();

            // Column names are the localized texts, so they double as headers; rows are always
            // filled by position, never by name.
            feedsTable.Columns.Add(new DataColumn(Program.g_MainForm.m_Local.GetString("Username", Program.g_MainForm.m_sCurrentLanguage), typeof(string)));
            feedsTable.Columns.Add(new DataColumn(Program.g_MainForm.m_Local.GetString("First Name", Program.g_MainForm.m_sCurrentLanguage), typeof(string)));
            feedsTable.Columns.Add(new DataColumn(Program.g_MainForm.m_Local.GetString("Last Name", Program.g_MainForm.m_sCurrentLanguage), typeof(string)));
            feedsTable.Columns.Add(new DataColumn(Program.g_MainForm.m_Local.GetString("EMail", Program.g_MainForm.m_sCurrentLanguage), typeof(string)));
            feedsTable.Columns.Add(new DataColumn(Program.g_MainForm.m_Local.GetString("Info", Program.g_MainForm.m_sCurrentLanguage), typeof(string)));

            DataView lecturersView = new DataView(feedsTable);
            lecturersView.AllowNew = false;
            lecturersView.AllowEdit = false;
            lecturersView.AllowDelete = false;

            // Bound before LoadLecturers because LoadLecturers takes the view back from
            // DataSource.
            this.dataGridLecturers.DataSource = lecturersView;
            LoadLecturers();

            LocalizeGUI();

        }

        /// <summary>
        /// Opens the Lecturer dialog and, if it returns OK, reloads the whole list from the
        /// database and moves to the new entry.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            ELectureAdmin.Lecturer newLecturerDlg = new Lecturer();
            if (newLecturerDlg.ShowDialog() == DialogResult.OK)
            {
                LoadLecturers();
                // find the new lecturer and choose him
                for (int n = 0; n < ((DataView)dataGridLecturers.DataSource).Table.Rows.Count; n++)
                {
                    // Column 0 holds the username; if no row matches, the current row stays at the
                    // first row set by LoadLecturers.
                    if (dataGridLecturers[n, 0].ToString() == newLecturerDlg.m_sUsername)
                    {
                        this.dataGridLecturers.CurrentRowIndex = n;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the table and refills it with every Users row whose Usertype is 'L'. Any
        /// exception is shown in a message box; rows read before the failure stay in the table.
        /// </summary>
        private void LoadLecturers()
        {
            // Mono's DataGrid loses its current row when rows are added to its empty bound list, so
            // the rows are added while it is unbound.
            DataView lecturersView = (DataView)dataGridLecturers.DataSource;
            dataGridLecturers.DataSource = null;
            lecturersView.Table.Clear();
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = Program.g_MainForm.m_sConnString;
                // SELECT * makes the reader ordinals depend on the Users column order; ordinals 0,
                // 2, 3, 4 and 6 fill the five grid columns.
                string sSQL = "SELECT * from Users WHERE Usertype = 'L'";
                SqlCommand myCommand = new SqlCommand(sSQL, sqlConnection1);

                sqlConnection1.Open();
                SqlDataReader myReader = null;
                // CloseConnection makes closing the reader close the connection too, so the Close
                // in finally finds it already closed.
                myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                DataRow r;
                bool bFounds = false;

                while (myReader.Read())
                {
                    bFounds = true;

                    r = lecturersView.Table.NewRow();
                    // A NULL in any of these columns makes GetString throw; the general catch
                    // below then shows the message and loading stops at that row.
                    r[0] = myReader.GetString(0);
                    r[1] = myReader.GetString(2);
                    r[2] = myReader.GetString(3);
                    r[3] = myReader.GetString(4);
                    r[4] = myReader.GetString(6);
                    lecturersView.Table.Rows.Add(r);
                }

                myReader.Close();
                dataGridLecturers.DataSource = lecturersView;
                // With at least one lecturer, the first row becomes current and the buttons are
                // enabled; with none, the buttons keep their earlier state.
                if (bFounds)
                {
                    this.dataGridLecturers.CurrentRowIndex = 0;
                    this.buttonDelete.Enabled = true;
                    if (m_bMustSelectMode)
                        this.buttonOK.Enabled = true;
                }
            }
            catch (System.Data.SqlClient.SqlException SqlException)
            {
                System.Windows.Forms.MessageBox.Show(this,
                    SqlException.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error
                    );
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(this,
                    exception.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error
                    );
            }
            finally
            {
                sqlConnection1.Close();
            }
            // If an exception struck before rebinding, DataSource is still null here; rebinding
            // keeps the DataView casts in EnableOK and buttonOK_Click working.
            if (dataGridLecturers.DataSource == null)
                dataGridLecturers.DataSource = lecturersView;
        }

        /// <summary>
        /// Copies the current row into the output fields and closes with OK; outside must-select
        /// mode this can happen with an empty list.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (((DataView)dataGridLecturers.DataSource).Table.Rows.Count != 0)
            {
                m_sLecturerUsername = dataGridLecturers[this.dataGridLecturers.CurrentCell.RowNumber, 0].ToString();
                // The display name is column 1, a space, then column 2.
                m_sLecturerName = dataGridLecturers[this.dataGridLecturers.CurrentCell.RowNumber, 1].ToString() + " " + dataGridLecturers[this.dataGridLecturers.CurrentCell.RowNumber, 2].ToString();
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();		
        }

        private void dataGridLecturers_Click(object sender, EventArgs e)
        {
            EnableOK();
        }

        private void dataGridLecturers_CurrentCellChanged(object sender, EventArgs e)
        {
            EnableOK();
        }

        /// <summary>
        /// Adds the current row to the grid's selection, then counts highlighted rows. Delete, and
        /// OK in must-select mode, are enabled only when exactly one row is highlighted, e.g. two
        /// highlighted rows give a count of 2 and both stay disabled.
        /// </summary>
        private void EnableOK()
        {
            if (((DataView)dataGridLecturers.DataSource).Table.Rows.Count != 0)
            {
                // Skipped on an empty table, where there is no row to select.
                this.dataGridLecturers.Select(this.dataGridLecturers.CurrentCell.RowNumber);
            }

            int nNumSelected = 0;
            for (int n = 0; n < ((DataView)dataGridLecturers.DataSource).Table.Rows.Count; n++)
            {
                bool bSelected = this.dataGridLecturers.IsSelected(n);
                if (bSelected)
                {
                    nNumSelected++;
                }
            }
            this.buttonDelete.Enabled = nNumSelected == 1;
            if (m_bMustSelectMode)
                this.buttonOK.Enabled = nNumSelected == 1;
        }

        /// <summary>
        /// Refuses when any Lectures row names this username as Lecturer; otherwise deletes the
        /// user from Users and drops the matching grid row.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                string sUsername = dataGridLecturers[this.dataGridLecturers.CurrentCell.RowNumber, 0].ToString();
                sqlConnection1.ConnectionString = Program.g_MainForm.m_sConnString;
                string sSQL = "SELECT * from Lectures where Lecturer = @Lecturer";
                SqlCommand myCommand = new SqlCommand(sSQL, sqlConnection1);
                myCommand.Parameters.AddWithValue("@Lecturer", sUsername);

                sqlConnection1.Open();
                SqlDataReader myReader = null;
                myReader = myCommand.ExecuteReader();
                // One referencing lecture is enough to refuse; the reader and connection are
                // closed before the message, and the Close in finally runs again harmlessly.
                if (myReader.Read())
                {
                    myReader.Close();
                    sqlConnection1.Close();
                    System.Windows.Forms.MessageBox.Show(this,
                                   Program.g_MainForm.m_Local.GetString("The lecturer is configured for some lectures. Please first remove him/her from lecture(s) configuration", Program.g_MainForm.m_sCurrentLanguage),
                                                        Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error
                                                        );
                    return;
                }
                // The reader must be closed before a second command runs on the same connection.
                myReader.Close();

                string sSQL2 = "DELETE from Users Where Username = @Username";

                SqlCommand myCommand2 = new SqlCommand(sSQL2, sqlConnection1);
                myCommand2.Parameters.AddWithValue("@Username", sUsername);
                myCommand2.ExecuteNonQuery();
                sqlConnection1.Close();
                // Removed while the grid is unbound: Mono's DataGrid keeps a current row past the
                // end when the last row is removed under it.
                DataView lecturersView = (DataView)dataGridLecturers.DataSource;
                // The row index is read while the grid is still bound, before DataSource is
                // cleared.
                int nRow = this.dataGridLecturers.CurrentCell.RowNumber;
                dataGridLecturers.DataSource = null;
                lecturersView.Table.Rows.RemoveAt(nRow);
                dataGridLecturers.DataSource = lecturersView;
                // Recomputes the buttons; after the last row is deleted the count is 0, so Delete,
                // and OK in must-select mode, become disabled.
                EnableOK();
            }
            catch (System.Data.SqlClient.SqlException SqlException)
            {
                System.Windows.Forms.MessageBox.Show(this,
                    SqlException.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error
                    );
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(this,
                    exception.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error
                    );
            }
            finally
            {
                sqlConnection1.Close();
            }
        }

        /// <summary>
        /// Replaces the designer's English texts for the title, two buttons and the grid caption.
        /// </summary>
        private void LocalizeGUI()
        {
            this.Text = Program.g_MainForm.m_Local.GetString("Lecturers Management", Program.g_MainForm.m_sCurrentLanguage);
            this.buttonNew.Text = Program.g_MainForm.m_Local.GetString("New...", Program.g_MainForm.m_sCurrentLanguage);
            this.buttonDelete.Text = Program.g_MainForm.m_Local.GetString("Delete", Program.g_MainForm.m_sCurrentLanguage);
            this.dataGridLecturers.CaptionText = Program.g_MainForm.m_Local.GetString("Available Lecturers", Program.g_MainForm.m_sCurrentLanguage);
        }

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
            this.dataGridLecturers = new System.Windows.Forms.DataGrid();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLecturers)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridLecturers
            // 
            this.dataGridLecturers.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridLecturers.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.dataGridLecturers.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dataGridLecturers.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridLecturers.CaptionText = "Available Lecturers";
            this.dataGridLecturers.DataMember = "";
            this.dataGridLecturers.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridLecturers.Location = new System.Drawing.Point(12, 12);
            this.dataGridLecturers.Name = "dataGridLecturers";
            this.dataGridLecturers.PreferredColumnWidth = 100;
            this.dataGridLecturers.Size = new System.Drawing.Size(566, 168);
            this.dataGridLecturers.TabIndex = 8;
            this.dataGridLecturers.CurrentCellChanged += new System.EventHandler(this.dataGridLecturers_CurrentCellChanged);
            this.dataGridLecturers.Click += new System.EventHandler(this.dataGridLecturers_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(595, 12);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(75, 23);
            this.buttonNew.TabIndex = 9;
            this.buttonNew.Text = "New...";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(595, 157);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(595, 60);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 11;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // LecturerConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(682, 193);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.dataGridLecturers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LecturerConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lecturers Management";
            this.Load += new System.EventHandler(this.LecturerConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLecturers)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
