/*
 * Shows past lectures rebuilt from the LectureEvents table, and lets the user browse, export and
 * delete them and open their archived media files. On load both grids get their columns, then
 * FillPastLecturesGrid reads all events ordered by time, groups them by lecture id in
 * m_LectureEvents and derives one summary row per lecture from its start and end events.
 * m_nPastLecRow is the shared cursor: FillEventsTable, the single-lecture export, the
 * archived-feed list and the row-deleted handler all read the summary table at that index. They
 * take archived paths from column 6 and the lecture id from column 7. Deleting a grid row first
 * removes its files and database events, then commits the change and refreshes the lower panes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace ELectureAdmin
{
	public class History : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.SplitContainer splitContainerMain;
		private System.Windows.Forms.SplitContainer splitContainerTop;
		private System.Windows.Forms.Button buttonExpInfo;
		private System.Windows.Forms.SplitContainer splitContainerBottom;
		private System.Windows.Forms.Button buttonExpLec;
		private System.Windows.Forms.DataGrid dataGridPastLec;
		private System.Windows.Forms.DataGrid dataGridLecEvents;
		private System.Windows.Forms.Label labelPastLec;
		private System.Windows.Forms.Label labelEvents;
		private System.Windows.Forms.SplitContainer splitContainerGridAndFeeds;
		private System.Windows.Forms.ListBox listBoxArchFiles;
		private System.Windows.Forms.Label labelArchFeeds;
		private System.Windows.Forms.SplitContainer splitContainerArchFeeds;

		/// <summary>
		/// Index of the lecture whose events and feeds are shown. It indexes the DataTable's Rows
		/// directly, which lines up with grid rows because sorting is off and the view has no
		/// filter.
		/// </summary>
		public  int	m_nPastLecRow;
	    
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Stacks three areas, each under a fixed header panel: the lecture grid with its
		/// export-all button, a strip listing the selected lecture's archived feeds, and the events
		/// grid with its own export button. LocalizeGUI replaces these designer texts on load.
		/// </summary>
		private void InitializeComponent() {
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.splitContainerTop = new System.Windows.Forms.SplitContainer();
			this.labelPastLec = new System.Windows.Forms.Label();
			this.buttonExpInfo = new System.Windows.Forms.Button();
			this.splitContainerGridAndFeeds = new System.Windows.Forms.SplitContainer();
			this.dataGridPastLec = new System.Windows.Forms.DataGrid();
			this.splitContainerArchFeeds = new System.Windows.Forms.SplitContainer();
			this.labelArchFeeds = new System.Windows.Forms.Label();
			this.listBoxArchFiles = new System.Windows.Forms.ListBox();
			this.splitContainerBottom = new System.Windows.Forms.SplitContainer();
			this.labelEvents = new System.Windows.Forms.Label();
			this.buttonExpLec = new System.Windows.Forms.Button();
			this.dataGridLecEvents = new System.Windows.Forms.DataGrid();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.splitContainerTop.Panel1.SuspendLayout();
			this.splitContainerTop.Panel2.SuspendLayout();
			this.splitContainerTop.SuspendLayout();
			this.splitContainerGridAndFeeds.Panel1.SuspendLayout();
			this.splitContainerGridAndFeeds.Panel2.SuspendLayout();
			this.splitContainerGridAndFeeds.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.dataGridPastLec)).BeginInit();
			this.splitContainerArchFeeds.Panel1.SuspendLayout();
			this.splitContainerArchFeeds.Panel2.SuspendLayout();
			this.splitContainerArchFeeds.SuspendLayout();
			this.splitContainerBottom.Panel1.SuspendLayout();
			this.splitContainerBottom.Panel2.SuspendLayout();
			this.splitContainerBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.dataGridLecEvents)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
			this.splitContainerMain.Name = "splitContainerMain";
			this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerMain.Panel1
			// 
			this.splitContainerMain.Panel1.Controls.Add(this.splitContainerTop);
			this.splitContainerMain.Panel1MinSize = 200;
			// 
			// splitContainerMain.Panel2
			// 
			this.splitContainerMain.Panel2.Controls.Add(this.splitContainerBottom);
			this.splitContainerMain.Size = new System.Drawing.Size(794, 575);
			this.splitContainerMain.SplitterDistance = 310;
			this.splitContainerMain.SplitterWidth = 1;
			this.splitContainerMain.TabIndex = 0;
			// 
			// splitContainerTop
			// 
			this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerTop.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerTop.IsSplitterFixed = true;
			this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
			this.splitContainerTop.Name = "splitContainerTop";
			this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerTop.Panel1
			// 
			this.splitContainerTop.Panel1.Controls.Add(this.labelPastLec);
			this.splitContainerTop.Panel1.Controls.Add(this.buttonExpInfo);
			// 
			// splitContainerTop.Panel2
			// 
			this.splitContainerTop.Panel2.Controls.Add(this.splitContainerGridAndFeeds);
			this.splitContainerTop.Size = new System.Drawing.Size(790, 306);
			this.splitContainerTop.SplitterDistance = 25;
			this.splitContainerTop.SplitterWidth = 1;
			this.splitContainerTop.TabIndex = 0;
			// 
			// labelPastLec
			// 
			this.labelPastLec.AutoSize = true;
			this.labelPastLec.Location = new System.Drawing.Point(36, 7);
			this.labelPastLec.Name = "labelPastLec";
			this.labelPastLec.Size = new System.Drawing.Size(48, 13);
			this.labelPastLec.TabIndex = 1;
			this.labelPastLec.Text = "Lectures";
			// 
			// buttonExpInfo
			// 
			this.buttonExpInfo.Location = new System.Drawing.Point(627, 3);
			this.buttonExpInfo.Name = "buttonExpInfo";
			this.buttonExpInfo.Size = new System.Drawing.Size(111, 22);
			this.buttonExpInfo.TabIndex = 0;
			this.buttonExpInfo.Text = "Export...";
			this.buttonExpInfo.UseVisualStyleBackColor = true;
			this.buttonExpInfo.Click += new System.EventHandler(this.buttonExpInfo_Click);
			// 
			// splitContainerGridAndFeeds
			// 
			this.splitContainerGridAndFeeds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainerGridAndFeeds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerGridAndFeeds.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerGridAndFeeds.IsSplitterFixed = true;
			this.splitContainerGridAndFeeds.Location = new System.Drawing.Point(0, 0);
			this.splitContainerGridAndFeeds.Name = "splitContainerGridAndFeeds";
			this.splitContainerGridAndFeeds.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerGridAndFeeds.Panel1
			// 
			this.splitContainerGridAndFeeds.Panel1.Controls.Add(this.dataGridPastLec);
			// 
			// splitContainerGridAndFeeds.Panel2
			// 
			this.splitContainerGridAndFeeds.Panel2.Controls.Add(this.splitContainerArchFeeds);
			this.splitContainerGridAndFeeds.Size = new System.Drawing.Size(790, 280);
			this.splitContainerGridAndFeeds.SplitterDistance = 229;
			this.splitContainerGridAndFeeds.SplitterWidth = 1;
			this.splitContainerGridAndFeeds.TabIndex = 0;
			// 
			// dataGridPastLec
			// 
			this.dataGridPastLec.AllowSorting = false;
			this.dataGridPastLec.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridPastLec.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridPastLec.CaptionVisible = false;
			this.dataGridPastLec.DataMember = "";
			this.dataGridPastLec.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridPastLec.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridPastLec.Location = new System.Drawing.Point(0, 0);
			this.dataGridPastLec.Name = "dataGridPastLec";
			this.dataGridPastLec.PreferredColumnWidth = 90;
			this.dataGridPastLec.Size = new System.Drawing.Size(788, 227);
			this.dataGridPastLec.TabIndex = 0;
			this.dataGridPastLec.CurrentCellChanged += new System.EventHandler(this.dataGridPastLec_CurrentCellChanged);
			// 
			// splitContainerArchFeeds
			// 
			this.splitContainerArchFeeds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerArchFeeds.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerArchFeeds.IsSplitterFixed = true;
			this.splitContainerArchFeeds.Location = new System.Drawing.Point(0, 0);
			this.splitContainerArchFeeds.Name = "splitContainerArchFeeds";
			this.splitContainerArchFeeds.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerArchFeeds.Panel1
			// 
			this.splitContainerArchFeeds.Panel1.Controls.Add(this.labelArchFeeds);
			this.splitContainerArchFeeds.Panel1MinSize = 17;
			// 
			// splitContainerArchFeeds.Panel2
			// 
			this.splitContainerArchFeeds.Panel2.Controls.Add(this.listBoxArchFiles);
			this.splitContainerArchFeeds.Size = new System.Drawing.Size(788, 48);
			this.splitContainerArchFeeds.SplitterDistance = 17;
			this.splitContainerArchFeeds.SplitterWidth = 1;
			this.splitContainerArchFeeds.TabIndex = 0;
			// 
			// labelArchFeeds
			// 
			this.labelArchFeeds.AutoSize = true;
			this.labelArchFeeds.Location = new System.Drawing.Point(35, 2);
			this.labelArchFeeds.Name = "labelArchFeeds";
			this.labelArchFeeds.Size = new System.Drawing.Size(81, 13);
			this.labelArchFeeds.TabIndex = 1;
			this.labelArchFeeds.Text = "Archived Feeds";
			// 
			// listBoxArchFiles
			// 
			this.listBoxArchFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBoxArchFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxArchFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.listBoxArchFiles.ForeColor = System.Drawing.SystemColors.Highlight;
			this.listBoxArchFiles.FormattingEnabled = true;
			this.listBoxArchFiles.IntegralHeight = false;
			this.listBoxArchFiles.Location = new System.Drawing.Point(0, 0);
			this.listBoxArchFiles.Name = "listBoxArchFiles";
			this.listBoxArchFiles.Size = new System.Drawing.Size(788, 30);
			this.listBoxArchFiles.TabIndex = 0;
			this.listBoxArchFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxArchFiles_SelectedIndexChanged);
			// 
			// splitContainerBottom
			// 
			this.splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerBottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerBottom.IsSplitterFixed = true;
			this.splitContainerBottom.Location = new System.Drawing.Point(0, 0);
			this.splitContainerBottom.Name = "splitContainerBottom";
			this.splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerBottom.Panel1
			// 
			this.splitContainerBottom.Panel1.Controls.Add(this.labelEvents);
			this.splitContainerBottom.Panel1.Controls.Add(this.buttonExpLec);
			// 
			// splitContainerBottom.Panel2
			// 
			this.splitContainerBottom.Panel2.Controls.Add(this.dataGridLecEvents);
			this.splitContainerBottom.Size = new System.Drawing.Size(790, 260);
			this.splitContainerBottom.SplitterDistance = 25;
			this.splitContainerBottom.SplitterWidth = 1;
			this.splitContainerBottom.TabIndex = 0;
			// 
			// labelEvents
			// 
			this.labelEvents.AutoSize = true;
			this.labelEvents.Location = new System.Drawing.Point(36, 7);
			this.labelEvents.Name = "labelEvents";
			this.labelEvents.Size = new System.Drawing.Size(82, 13);
			this.labelEvents.TabIndex = 2;
			this.labelEvents.Text = "Lecture Events ";
			// 
			// buttonExpLec
			// 
			this.buttonExpLec.Location = new System.Drawing.Point(627, 3);
			this.buttonExpLec.Name = "buttonExpLec";
			this.buttonExpLec.Size = new System.Drawing.Size(111, 22);
			this.buttonExpLec.TabIndex = 1;
			this.buttonExpLec.Text = "Export...";
			this.buttonExpLec.UseVisualStyleBackColor = true;
			this.buttonExpLec.Click += new System.EventHandler(this.buttonExpLec_Click);
			// 
			// dataGridLecEvents
			// 
			this.dataGridLecEvents.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridLecEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridLecEvents.CaptionVisible = false;
			this.dataGridLecEvents.DataMember = "";
			this.dataGridLecEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridLecEvents.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridLecEvents.Location = new System.Drawing.Point(0, 0);
			this.dataGridLecEvents.Name = "dataGridLecEvents";
			this.dataGridLecEvents.Size = new System.Drawing.Size(790, 234);
			this.dataGridLecEvents.TabIndex = 0;
			// 
			// History
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.Controls.Add(this.splitContainerMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "History";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Past Lectures";
			this.Load += new System.EventHandler(this.History_Load);
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.ResumeLayout(false);
			this.splitContainerTop.Panel1.ResumeLayout(false);
			this.splitContainerTop.Panel1.PerformLayout();
			this.splitContainerTop.Panel2.ResumeLayout(false);
			this.splitContainerTop.ResumeLayout(false);
			this.splitContainerGridAndFeeds.Panel1.ResumeLayout(false);
			this.splitContainerGridAndFeeds.Panel2.ResumeLayout(false);
			this.splitContainerGridAndFeeds.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.dataGridPastLec)).EndInit();
			this.splitContainerArchFeeds.Panel1.ResumeLayout(false);
			this.splitContainerArchFeeds.Panel1.PerformLayout();
			this.splitContainerArchFeeds.Panel2.ResumeLayout(false);
			this.splitContainerArchFeeds.ResumeLayout(false);
			this.splitContainerBottom.Panel1.ResumeLayout(false);
			this.splitContainerBottom.Panel1.PerformLayout();
			this.splitContainerBottom.Panel2.ResumeLayout(false);
			this.splitContainerBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.dataGridLecEvents)).EndInit();
			this.ResumeLayout(false);
		}

		#region Data members
		
		/// <summary>
		/// Maps each lecture id string to a List&lt;LectureEvent&gt; in event-time order.
		/// FillPastLecturesGrid fills it, and FillEventsTable reads it and rewrites the stored
		/// events' type and description text in place.
		/// </summary>
		public Hashtable	m_LectureEvents		= new Hashtable();

		#endregion
		
		#region Constructors

		public History()
		{
			InitializeComponent();
		}

		#endregion
		
		#region Event handlers

		/// <summary>
		/// Order matters here. Both grids must be bound to their DataViews before
		/// FillPastLecturesGrid casts DataSource back to DataView, and the lecture table must be
		/// filled before FillEventsTable reads row m_nPastLecRow.
		/// </summary>
		private void History_Load(object sender, System.EventArgs e)
		{
			CreatePastLecturesGrid();
			CreateLectureEventsGrid();
			FillPastLecturesGrid();
			LocalizeGUI();
		}

		#endregion
		
		#region Private methods

		private void CreatePastLecturesGrid()
		{
			// Display Name columns.
			DataGridTextBoxColumn TitleCol = new DataGridTextBoxColumn();
				// Headers are looked up in the current language only here, so LocalizeGUI does not
				// retitle them later.
				TitleCol.HeaderText = Program.g_MainForm.m_Local.GetString("Title", Program.g_MainForm.m_sCurrentLanguage);
				TitleCol.MappingName = "Title";
				TitleCol.ReadOnly = true;

			DataGridTextBoxColumn LecturerCol = new DataGridTextBoxColumn();
				LecturerCol.HeaderText = Program.g_MainForm.m_Local.GetString("Lecturer", Program.g_MainForm.m_sCurrentLanguage);
				LecturerCol.MappingName = "Lecturer";
				LecturerCol.ReadOnly = true;

			DataGridTextBoxColumn StartTimeCol = new DataGridTextBoxColumn();
				StartTimeCol.HeaderText = Program.g_MainForm.m_Local.GetString("Start Time", Program.g_MainForm.m_sCurrentLanguage);
				StartTimeCol.MappingName = "Start Time";
				StartTimeCol.ReadOnly = true;

			DataGridTextBoxColumn EndTimeCol = new DataGridTextBoxColumn();
				EndTimeCol.HeaderText = Program.g_MainForm.m_Local.GetString("End Time", Program.g_MainForm.m_sCurrentLanguage);
				EndTimeCol.MappingName = "End Time";
				EndTimeCol.ReadOnly = true;

			DataGridTextBoxColumn StudentsCol = new DataGridTextBoxColumn();
				StudentsCol.HeaderText = Program.g_MainForm.m_Local.GetString("Students", Program.g_MainForm.m_sCurrentLanguage);
				StudentsCol.MappingName = "Students";
				StudentsCol.ReadOnly = true;

			DataGridTextBoxColumn ScoreCol = new DataGridTextBoxColumn();
				ScoreCol.HeaderText = Program.g_MainForm.m_Local.GetString("Score", Program.g_MainForm.m_sCurrentLanguage);
				ScoreCol.MappingName = "Score";
				ScoreCol.ReadOnly = true;

			DataGridTextBoxColumn	ArchFeed = new DataGridTextBoxColumn();
				ArchFeed.MappingName = "Archived Feeds";
				ArchFeed.ReadOnly = true;

			DataGridTextBoxColumn	LecLiveId = new DataGridTextBoxColumn();
				LecLiveId.MappingName = "LiveLecID";
				LecLiveId.ReadOnly = true;
			
			// Only six column styles are added, so the grid shows those six and keeps Archived
			// Feeds and LiveLecID as hidden data columns for the code.
			DataGridTableStyle table_style = new DataGridTableStyle();
				table_style.GridColumnStyles.Add(TitleCol);
				table_style.GridColumnStyles.Add(LecturerCol);
				table_style.GridColumnStyles.Add(StartTimeCol);
				table_style.GridColumnStyles.Add(EndTimeCol);
				table_style.GridColumnStyles.Add(StudentsCol);
				table_style.GridColumnStyles.Add(ScoreCol);
				table_style.AllowSorting = false;

			// Create the DataTable and its columns.
			DataTable tPastLec = new DataTable();
			// Column order is fixed because code elsewhere reads by position: 6 holds the archived
			// paths, each followed by CR LF, and 7 holds the lecture id used as the database key.
			tPastLec.Columns.Add("Title", typeof(string));
			tPastLec.Columns.Add("Lecturer", typeof(string));
			tPastLec.Columns.Add("Start Time", typeof(string));
			tPastLec.Columns.Add("End Time", typeof(string));
			tPastLec.Columns.Add("Students", typeof(string));
			tPastLec.Columns.Add("Score", typeof(string));
			tPastLec.Columns.Add("Archived Feeds", typeof(string));
			tPastLec.Columns.Add("LiveLecID", typeof(string));

			// The Delete key raises both events. RowDeleting does cleanup while the row's values
			// are still readable, then RowDeleted commits and refreshes.
			tPastLec.RowDeleting +=new DataRowChangeEventHandler(dt_RowDeleting);
			tPastLec.RowDeleted +=new DataRowChangeEventHandler(dt_RowDeleted);

			// AllowDelete stays at its default here, so this grid accepts the Delete key, unlike
			// the events view.
			DataView v = new DataView(tPastLec);
			v.AllowNew = false;
			v.AllowEdit = false;

			// Bind the DataGrid control to the DataTable.
			dataGridPastLec.DataSource = v;

			// The style's MappingName must equal the bound table's name, or the DataGrid does not
			// apply the style and shows every column.
			table_style.MappingName = tPastLec.TableName;

			//adding to the table style.
			dataGridPastLec.TableStyles.Clear();
			dataGridPastLec.TableStyles.Add(table_style);

			//Should be last because the size valid just after it was insert to the grid table style.
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[0].Width = 135;
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[1].Width = 130;
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[2].Width = 130;
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[3].Width = 130;
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[4].Width = 100;
			dataGridPastLec.TableStyles[tPastLec.TableName].GridColumnStyles[5].Width = 100;

			ToolTip toolTlp = new ToolTip();
			toolTlp.SetToolTip(dataGridPastLec, Program.g_MainForm.m_Local.GetString("Select row and use delete key to delete entries", Program.g_MainForm.m_sCurrentLanguage));
		}

		private void dt_RowDeleting(object sender, DataRowChangeEventArgs e)
		{
			// delete any media files (archived feeds)
			try
			{
				// Splitting on both CR and LF with empty entries dropped yields just the paths.
				// File errors are swallowed so the database delete below still runs.
				string[] files = e.Row[6].ToString().Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string sFile in files)
				{
					File.Delete(sFile);
				}
			}
			catch
			{}

			// delete from sql database
			SqlConnection sqlConnection = new SqlConnection();
			try
			{
				sqlConnection.ConnectionString = Program.g_MainForm.m_sConnString;

				string sSQLString = "DELETE FROM LectureEvents WHERE Livelectureid = @LiveLectureId";

				SqlCommand sqlCommand = new SqlCommand(sSQLString, sqlConnection);
				// Removes all of the lecture's events by the id in column 7, passed as a parameter
				// rather than pasted into the SQL text.
				sqlCommand.Parameters.AddWithValue("@LiveLectureId", e.Row[7].ToString());

				sqlConnection.Open();
				sqlCommand.ExecuteNonQuery();
			}
			catch (SqlException e1)
			{
				// Errors are only reported. The handler does not stop the deletion, so the row
				// still leaves the table.
				MessageBox.Show(this, e1.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception e1)
			{
				MessageBox.Show(this, e1.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				sqlConnection.Close();
			}
		}

		/// <summary>
		/// AcceptChanges commits the deletion, so Rows no longer holds the deleted row and
		/// Rows.Count and Rows[m_nPastLecRow] refer only to the remaining lectures. Deleting the
		/// last row moves the shown lecture up to the new last one.
		/// </summary>
		private void dt_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			((DataView) dataGridPastLec.DataSource).Table.AcceptChanges();

			// With no lectures left there is no row for FillEventsTable to read. The events table
			// and feed list are emptied directly, and both export buttons are disabled.
			if (((DataView) dataGridPastLec.DataSource).Table.Rows.Count != 0)
			{
				m_nPastLecRow = Math.Min(m_nPastLecRow, ((DataView) dataGridPastLec.DataSource).Table.Rows.Count - 1);
				FillEventsTable();
			}
			else
			{
				((DataView) dataGridLecEvents.DataSource).Table.Clear();
				listBoxArchFiles.Items.Clear();
				buttonExpInfo.Enabled = false;
				buttonExpLec.Enabled = false;
			}
		}

		private void CreateLectureEventsGrid()
		{
			// Display Name columns.
			DataGridTextBoxColumn TimeCol = new DataGridTextBoxColumn();
				TimeCol.HeaderText = Program.g_MainForm.m_Local.GetString("Time", Program.g_MainForm.m_sCurrentLanguage);
				TimeCol.MappingName = "Time";
				TimeCol.ReadOnly = true;

			DataGridTextBoxColumn NameCol = new DataGridTextBoxColumn();
				NameCol.HeaderText = Program.g_MainForm.m_Local.GetString("Username", Program.g_MainForm.m_sCurrentLanguage);
				NameCol.MappingName = "Username";
				NameCol.ReadOnly = true;

			DataGridTextBoxColumn EventTypeCol = new DataGridTextBoxColumn();
				EventTypeCol.HeaderText = Program.g_MainForm.m_Local.GetString("Event Type", Program.g_MainForm.m_sCurrentLanguage);
				EventTypeCol.MappingName = "Event Type";
				EventTypeCol.ReadOnly = true;

			DataGridTextBoxColumn EventDescCol = new DataGridTextBoxColumn();
				EventDescCol.HeaderText = Program.g_MainForm.m_Local.GetString("Event Description", Program.g_MainForm.m_sCurrentLanguage);
				EventDescCol.MappingName = "Event Description";
				EventDescCol.ReadOnly = true;

			DataGridTableStyle table_style = new DataGridTableStyle();
				table_style.GridColumnStyles.Add(TimeCol);
				table_style.GridColumnStyles.Add(NameCol);
				table_style.GridColumnStyles.Add(EventTypeCol);
				table_style.GridColumnStyles.Add(EventDescCol);

			// Create the DataTable and its columns.
			DataTable t = new DataTable();
			t.Columns.Add("Time", typeof(string));
			t.Columns.Add("Username", typeof(string));
			t.Columns.Add("Event Type", typeof(string));
			t.Columns.Add("Event Description", typeof(string));

			// Events are display-only: the view refuses new rows, edits and deletes.
			DataView v = new DataView(t);
			v.AllowNew = false;
			v.AllowEdit = false;
			v.AllowDelete = false;

			// Bind the DataGrid control to the DataTable.
			dataGridLecEvents.DataSource = v;
			
			//adding to the table style.
			table_style.MappingName = t.TableName;
			dataGridLecEvents.TableStyles.Clear();
			dataGridLecEvents.TableStyles.Add(table_style);
			
			//Should be last because the size valid just after it was insert to the grid table style.
			dataGridLecEvents.TableStyles[t.TableName].GridColumnStyles[0].Width = 130;
			dataGridLecEvents.TableStyles[t.TableName].GridColumnStyles[1].Width = 100;
			dataGridLecEvents.TableStyles[t.TableName].GridColumnStyles[2].Width = 110;
			dataGridLecEvents.TableStyles[t.TableName].GridColumnStyles[3].Width = 390;
		}
		
		private void FillPastLecturesGrid()
		{
			// Fills the events hashtable.
			// Needed to fill the data grids.
			// Create connection
			SqlConnection sqlConnection = new SqlConnection();
			// Mono's DataGrid loses its current row when rows are added to its empty bound list, so
			// the rows are added while it is unbound.
			DataView pastView = (DataView) dataGridPastLec.DataSource;
			try
			{
				sqlConnection.ConnectionString = Program.g_MainForm.m_sConnString;

				//set up the query.
				string sSQLString = "SELECT * FROM LectureEvents ORDER BY Eventtime";

				//set up the sql command
				SqlCommand sqlCommand = new SqlCommand(sSQLString, sqlConnection);

				//open connection.
				sqlConnection.Open();

				//create a data reader by sql command.
				SqlDataReader dataReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);

				dataGridPastLec.DataSource = null;
				// Res records lecture ids in the order of each lecture's first event, which
				// becomes the summary row order, since the Hashtable keeps no order.
				List<string>	Res	= new List<string>();
				LectureEvent	Event;
				string			LectureId;
				List<LectureEvent> arrEvents;
				//parse query results
				while(dataReader.Read())
				{
					Event					= new LectureEvent();
					// Reader ordinals are positional: 1 lecture id, 2 user name, 3 event type, 4
					// optional description, 5 event time. A NULL description leaves
					// m_sEventDescription unassigned here.
					Event.m_sUserName		= dataReader.GetString(2);
					Event.m_sEventType		= dataReader.GetString(3);
					if (dataReader.IsDBNull(4) != true)
					{
						Event.m_sEventDescription = dataReader.GetString(4);
					}
					// The time becomes text in the current culture's default format, and the grids
					// and exports show it as that text.
					Event.m_sTime			= dataReader.GetDateTime(5).ToString();

					LectureId				= dataReader.GetString(1);

					arrEvents				= null;
					// The first event for an id creates its list and later events append to it, so
					// each list stays in time order.
					if (m_LectureEvents.Contains(LectureId) == false)
					{
						Res.Add(LectureId);
						arrEvents				= new List<LectureEvent>();
						m_LectureEvents.Add(LectureId, arrEvents);
					}
					else
					{
						arrEvents = (List<LectureEvent>) m_LectureEvents[LectureId];
					}

					arrEvents.Add(Event);
				}

				// close the reader.
				dataReader.Close();
			
				string Title;
				string Lec;
				string Start;
				string Stop;
				string Students;
				string Score;
				string ArchFeeds;
				// Each lecture starts with blank fields, so one missing its start or end event
				// still gets a row with those cells empty.
				foreach (string strLecID in Res)
				{
					Title		= "";
					Lec			= "";
					Start		= "";
					Stop		= "";
					Students	= "";
					Score		= "";
					ArchFeeds	= "";

					DataRow newrow = pastView.Table.NewRow();
					
					// Events arrive in time order, so if a lecture has several start or end
					// events, the last one sets the fields.
					foreach (LectureEvent Ev in (List<LectureEvent>) m_LectureEvents[strLecID])
					{
						if (Ev.m_sEventType == ELectureCommon.LectureEvents.LectureStart.ToString())
						{
							Start				= Ev.m_sTime;

							// The start description holds the title, then the lecturer. Empty fields
							// are kept, so an empty title does not shift the lecturer into its place.
							string[] splitArr	= Ev.m_sEventDescription.Split(ELectureCommon.Constants.MessageFieldsSeparator, StringSplitOptions.None);
							if (splitArr.Length > 1)
							{
								Title			= splitArr[0];
								Lec				= splitArr[1];
							}
						}
						else if (Ev.m_sEventType == ELectureCommon.LectureEvents.LectureEnd.ToString())
						{
							Stop				= Ev.m_sTime;

							// Unlike the start event, empty fields are dropped here, so positions
							// count only non-empty fields. For example, fields 12, 85, a.wmv,
							// b.wmv give Students 12, Score 85, and a.wmv and b.wmv each followed
							// by CR LF. A lone field sets only Students.
							string[] splitArr	= Ev.m_sEventDescription.Split(ELectureCommon.Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);
							if (splitArr.Length > 0)
							{
								Students		= splitArr[0];
								Score			= (splitArr.Length > 1) ? splitArr[1] : "";
								for (int i = 2; i < splitArr.Length; i++)
								{
									ArchFeeds	= ArchFeeds + splitArr[i] + "\r\n";
								}
							}
						}
					}

					newrow[0]				= Title;
					newrow[1]				= Lec;
					newrow[2]				= Start;
					newrow[3]				= Stop;
					newrow[4]				= Students;
					newrow[5]				= Score;
					newrow[6]				= ArchFeeds;
					// The id goes into the hidden column so that deleting and refreshing can find
					// the lecture's events again.
					newrow[7]				= strLecID;

					pastView.Table.Rows.Add(newrow);
				}
				dataGridPastLec.DataSource = pastView;

				if (((DataView) dataGridPastLec.DataSource).Table.Rows.Count != 0)
				{
					// Select only highlights row 0. On load m_nPastLecRow still holds its initial
					// 0, so FillEventsTable shows that same first lecture.
					dataGridPastLec.Select(0);
					FillEventsTable();
				}
				else
				{
					buttonExpInfo.Enabled = false;
					buttonExpLec.Enabled = false;
				}
			}
			catch (SqlException e)
			{
				MessageBox.Show(this, e.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message, Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				sqlConnection.Close();
				// A failed fill leaves the grid bound, with the lectures read so far.
				if (dataGridPastLec.DataSource == null)
				{
					dataGridPastLec.DataSource = pastView;
				}
			}
		}

		/// <summary>
		/// This event also fires when moving between cells of one row, so the events are refilled
		/// only when the row number changes.
		/// </summary>
		private void dataGridPastLec_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if (dataGridPastLec.CurrentCell.RowNumber != m_nPastLecRow)
			{
				m_nPastLecRow = dataGridPastLec.CurrentCell.RowNumber;
				FillEventsTable();
			}
		}

		private void FillEventsTable()
		{
			// Mono's DataGrid loses its current row when rows are added to its empty bound list, so
			// the rows are added while it is unbound.
			DataView eventsView = (DataView) dataGridLecEvents.DataSource;
			dataGridLecEvents.DataSource = null;
			// clear tables.
			eventsView.Table.Clear();
			// Row m_nPastLecRow must exist; the other callers check that the table has rows before
			// calling.
			string strLecID = ((DataView) dataGridPastLec.DataSource).Table.Rows[m_nPastLecRow][7].ToString();
			if (m_LectureEvents.Contains(strLecID))
			{
				foreach (LectureEvent Ev in (List<LectureEvent>) m_LectureEvents[strLecID])
				{
					DataRow newrow = eventsView.Table.NewRow();

					// The stored events are changed in place. Start and end lose their
					// descriptions, which FillPastLecturesGrid already parsed, and each listed
					// type becomes its localized label. A later visit to the same lecture starts
					// from that rewritten text. Types not listed keep their stored text.
					if (Ev.m_sEventType == ELectureCommon.LectureEvents.LectureStart.ToString())
					{
						Ev.m_sEventDescription = "";
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Lecture Started", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.LectureEnd.ToString())
					{
						Ev.m_sEventDescription = "";
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Lecture Ended", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.StudentJoin.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Student Joined", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.StudentLeft.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Student Left", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.LecturerQuestion.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Lecturer Question", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.LecturerAnswer.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Lecturer Answer", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.StudentQuestion.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Student Question", Program.g_MainForm.m_sCurrentLanguage);
					}
					else if (Ev.m_sEventType == ELectureCommon.LectureEvents.StudentAnswer.ToString())
					{
						Ev.m_sEventType = Program.g_MainForm.m_Local.GetString("Student Answer", Program.g_MainForm.m_sCurrentLanguage);
					}

					newrow[0] = Ev.m_sTime;
					newrow[1] = Ev.m_sUserName;
					newrow[2] = Ev.m_sEventType;
					newrow[3] = Ev.m_sEventDescription;
					eventsView.Table.Rows.Add(newrow);
				}
			}
			dataGridLecEvents.DataSource = eventsView;

			//Now fill up the list box with archived feeds
			listBoxArchFiles.Items.Clear();
			// Paths come from column 6 of the same row, and the list keeps their order, which the
			// click handler relies on to map an index back to a full path.
			string sAll = ((DataView) dataGridPastLec.DataSource).Table.Rows[m_nPastLecRow][6].ToString();
			//split to one file by one
			string[] files = sAll.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string s in files)
			{
				//find the file name by retrieving the sub string until the last '\' or '/'
				int nPos = s.LastIndexOfAny(new char[] { '\\', '/' });
				// Only the file name after the last separator is shown. The full path stays in
				// column 6 for opening and deleting. A path without a separator is shown whole,
				// so every stored path has its entry.
				if (nPos != -1)
				{
					// For example, for C:\feeds\lec1.wmv, nPos is the index of the last backslash,
					// and lec1.wmv is shown.
					listBoxArchFiles.Items.Add(s.Substring(nPos + 1));
				}
				else
				{
					listBoxArchFiles.Items.Add(s);
				}
			}

		}

		/// <summary>
		/// Writes the selected lecture as UTF-16 text: its six visible fields each followed by "
		/// ||| ", a blank line, the archived paths one per line, then one line per event with four
		/// fields joined by " ||| ".
		/// </summary>
		private void buttonExpLec_Click(object sender, System.EventArgs e)
		{
			if (((DataView) dataGridPastLec.DataSource).Table.Rows.Count==0)
			{
				return;
			}

			SaveFileDialog ExportDialog = new SaveFileDialog();
			ExportDialog.Filter = "txt (*.txt)|*.txt";
			ExportDialog.FilterIndex = 1;
			ExportDialog.RestoreDirectory = true;
			ExportDialog.DefaultExt = "txt";

			if (ExportDialog.ShowDialog() == DialogResult.OK)
			{
				FileStream fileStream = File.Create(ExportDialog.FileName);
				StreamWriter	wr	= new StreamWriter(fileStream, new UnicodeEncoding());
				try
				{
					//print the first row (selected lecture)
					for (int j = 0; j < 6; j++) // not including archived feeds fields
					{
						// The grid indexer takes the view row and the styled column index, so j
						// from 0 to 5 covers the six visible columns.
						wr.Write(dataGridPastLec[m_nPastLecRow, j].ToString());
						wr.Write(" ||| ");
					}
					// WriteLine of CR LF adds a second line break, leaving a blank line after the
					// lecture fields.
					wr.WriteLine("\r\n");

					//print the archived files sub table
					string strArch = ((DataView) dataGridPastLec.DataSource).Table.Rows[m_nPastLecRow][6].ToString();
					// Each stored path already ends with CR LF, so WriteLine adds one more break
					// after the last path.
					wr.WriteLine(strArch);

					//print the second table (all the lecture events)
					for (int i = 0; i < ((DataView) dataGridLecEvents.DataSource).Table.Rows.Count; i++)
					{
						for (int j = 0; j < 4; j++)
						{
							wr.Write(dataGridLecEvents[i, j].ToString());
							if (j < 3)
							{
								wr.Write(" ||| ");
							}
						}
						wr.WriteLine("");
					}
				}
				finally
				{
					// Closing the writer also closes fileStream, including when a write throws.
					wr.Close();
				}
			}
		}

		/// <summary>
		/// Writes every lecture, one line per row, with its six visible fields joined by " ||| ".
		/// Archived paths and events are left out.
		/// </summary>
		private void buttonExpInfo_Click(object sender, System.EventArgs e)
		{
			if (((DataView) dataGridPastLec.DataSource).Table.Rows.Count==0)
			{
				return;
			}

			SaveFileDialog ExportDialog = new SaveFileDialog();
			ExportDialog.Filter = "txt (*.txt)|*.txt";
			ExportDialog.FilterIndex = 1;
			ExportDialog.RestoreDirectory = true;
			ExportDialog.DefaultExt = "txt";

			if (ExportDialog.ShowDialog() == DialogResult.OK)
			{
				FileStream fileStream = File.Create(ExportDialog.FileName);
				StreamWriter	wr	= new StreamWriter(fileStream, new UnicodeEncoding());
				try
				{
					for (int i = 0; i < ((DataView) dataGridPastLec.DataSource).Table.Rows.Count; i++)
					{
						for (int j = 0; j < 6; j++)
						{
							wr.Write(dataGridPastLec[i, j].ToString());
							if (j < 5)
							{
								wr.Write(" ||| ");
							}
						}
						wr.WriteLine("");
					}
				}
				finally
				{
					wr.Close();
				}
			}
		}

		/// <summary>
		/// Runs last in Load and replaces the designer's fixed texts with the current language.
		/// </summary>
		private void LocalizeGUI()
		{
			this.Text = Program.g_MainForm.m_Local.GetString("Past Lectures", Program.g_MainForm.m_sCurrentLanguage);

			buttonExpInfo.Text = Program.g_MainForm.m_Local.GetString("Export...", Program.g_MainForm.m_sCurrentLanguage);
			buttonExpLec.Text = Program.g_MainForm.m_Local.GetString("Export...", Program.g_MainForm.m_sCurrentLanguage);

			labelPastLec.Text = Program.g_MainForm.m_Local.GetString("Lectures", Program.g_MainForm.m_sCurrentLanguage);
			labelEvents.Text = Program.g_MainForm.m_Local.GetString("Lecture Events", Program.g_MainForm.m_sCurrentLanguage);
			labelArchFeeds.Text = Program.g_MainForm.m_Local.GetString("Archived Feeds", Program.g_MainForm.m_sCurrentLanguage);
		}

		#endregion

		/// <summary>
		/// Clearing the list in FillEventsTable can raise this event with SelectedIndex -1, hence
		/// the guard. Choosing the item that is already selected raises nothing, so the same file
		/// opens again only after another item was picked.
		/// </summary>
		private void listBoxArchFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxArchFiles.SelectedIndex != -1)
			{
				// The paths are split exactly as in FillEventsTable, so the list index picks the
				// matching full path from column 6.
				try
				{
					//get all file names (full path)
					string sAll = ((DataView) dataGridPastLec.DataSource).Table.Rows[m_nPastLecRow][6].ToString();
					//split to one path by one
					string[] sFiles = sAll.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);

					//get the selected file
					string sSelected = sFiles[listBoxArchFiles.SelectedIndex];

					// The full path goes to Process.Start. Any failure, such as a missing file, is
					// swallowed with no message.
					Process p = new Process();
					p.StartInfo.FileName = sSelected;
					p.Start();
				}
				catch
				{
				}
			}
		}

	}
}
