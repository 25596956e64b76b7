/*
 * Runs the administration window for lectures: a tree of lectures read from the Lectures table, a
 * panel that edits the selected lecture, and a grid of student accounts with a per-lecture
 * Subscribed box. Each lecture node's Tag holds a LectureSettings object. Selecting the node
 * copies it into the controls, and Save copies the controls back, writes the row through
 * UpdateLecture and, when feeds or the archive flag changed, rebuilds the media server broadcasts
 * and archive sources. Edit handlers only enable the Save buttons. Validation, the running check
 * and the database writes happen on Save, on Delete in the tree, or when a row is deleted in the
 * users grid. After these writes the local server is told over a TCP connection that NotifyServer
 * opens on first use and keeps in m_Sock and m_NetworkProvider.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Net.Sockets;
using System.IO;
using System.Text;
using AutoServerConfigLib;
using UArchivalAdminLib;
using ELectureCommon;
using System.Drawing;

namespace ELectureAdmin
{
    public class FormMain : System.Windows.Forms.Form
    {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private SplitContainer splitContainerMain;
    private SplitContainer splitContainerRight;
    /// <summary>
    /// Holds one root node with a child per lecture. The tree is the only in-memory store of
    /// lecture settings, because each child's Tag object is edited in place by Save.
    /// </summary>
    private TreeView treeViewLectures;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem optionsToolStripMenuItem;
    private Panel panelLecture;
    private Label labelLecturer;
    private Label labelTitle;
    private TextBox textBoxTitle;
    private Button buttonAddLec;
    /// <summary>
    /// Read-only. It shows the lecturer's full name, while its Tag carries the matching username
    /// that Save writes to the Lecturer column.
    /// </summary>
    private TextBox textBoxLecturer;
    private Button buttonAddFeeds;
    /// <summary>
    /// Its Tag doubles as a modified flag. It is set to true after a feed is added or a row is
    /// deleted, and reset to null when a lecture is selected or after Save has pushed the feeds.
    /// </summary>
    private DataGrid dataGridFeeds;
    private CheckBox checkBoxSub;
    private RadioButton radioButtonMult;
    private RadioButton radioButtonUn;
    private TextBox textBoxMaxStudents;
    private TextBox textBoxQuestions;
    private CheckBox checkBoxQuestions;
    private CheckBox checkBoxLimitStudents;
    private Label labelMinutes;
    private TextBox textBoxLate;
    private CheckBox checkBoxLate;
    private CheckBox checkBoxArchive;
    private Label labelTime;
    private DateTimePicker dateTimePickerDate;
    private DateTimePicker dateTimePickerTime;
    /// <summary>
    /// Enabled by every edit handler and disabled at the end of selection and of Save. Its state is
    /// the only sign of unsaved lecture edits.
    /// </summary>
    private Button buttonSave;
    private Label labelAVFeeds;
    private ToolStripMenuItem addNewLectureToolStripMenuItem;
    private ToolStripMenuItem editLecturersToolStripMenuItem;
    private ToolStripMenuItem lecturesHistoryToolStripMenuItem;
    private ToolStripMenuItem stopELectureServerToolStripMenuItem;
    private ToolStripMenuItem languageToolStripMenuItem;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private SplitContainer splitContainer1;
    private Label labelUserLecture;
    /// <summary>
    /// Bound to a DataView over an unnamed six-column table. The RowState of each row decides which
    /// subscriptions buttonSaveUsers_Click rewrites.
    /// </summary>
    private DataGrid dataGridUsers;
    /// <summary>
    /// Enabled only by a mouse click that actually flips a Subscribed box, and disabled on
    /// selection and after a save.
    /// </summary>
    private Button buttonSaveUsers;
    /// <summary>
    /// Shows the translated running text for the selected lecture, or stays empty. LocalizeGUI
    /// re-translates it only when it is non-empty.
    /// </summary>
    private Label labelStatus;
    private ToolStripMenuItem settingsToolStripMenuItem;
    /// <summary>
    /// Holds the seven weekday entries that LocalizeGUI rebuilds. Its item index i maps to bit i +
    /// 1 of the stored day mask.
    /// </summary>
    private ListBox listBoxDays;
    private CheckBox checkBoxPeriodic;
    private Label labelExactTime;
    private Label labelDay;
    private ToolStripMenuItem englishToolStripMenuItem;
    /// <summary>
    /// Every SqlConnection in this form uses this string, and ReadRegistry replaces it with a
    /// ConnString registry value. Integrated Security makes the database see the Windows account
    /// running the console, and a connection attempt gives up after 10 seconds.
    /// </summary>
    public string m_sConnString = "database=ELecture;server=localhost\\SQLEXPRESS;Integrated Security=SSPI;Connect Timeout=10";
    /// <summary>
    /// The TCP port NotifyServer connects to on 127.0.0.1. A Port registry value in ReadRegistry or
    /// the Settings dialog can change it, and the dialog also forces a reconnect when it does.
    /// </summary>
    public int m_nELectureServerPort = 8432;
    /// <summary>
    /// Passed as the media server port when archiving is turned on. GetMediaServerPortAndHash
    /// overwrites this default only when it can read the media server's config file.
    /// </summary>
    public int m_nMediaServerPort = 5119;
    /// <summary>
    /// Read from the media server config together with the port, and passed with it to
    /// AddMediaServerWithHash. It is set only by the longer config layout; in the short layout it
    /// keeps its value.
    /// </summary>
    public string m_sArchivalHash = "";
    /// <summary>
    /// Key for every MultiLang.GetString call. It follows the checked Language menu item and is
    /// written back to the registry when the form closes.
    /// </summary>
    public string m_sCurrentLanguage = "English";
    /// <summary>
    /// Defaults to the executable path with its final 18 characters dropped; a RootArchiveFolder
    /// registry value replaces it in ReadRegistry.
    /// </summary>
    public string m_sRootArchiveFolder = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.Length - 18);
    /// <summary>
    /// Translation table. It is filled from the language file at the start of FormMain_Load, before
    /// any translated text is shown.
    /// </summary>
    public MultiLang m_Local = new MultiLang();
    /// <summary>
    /// Composes outgoing messages with ComposeNetworkMessage and sends them over m_Sock once
    /// NotifyServer has started it with this form's two callbacks.
    /// </summary>
    public ELectureAsyncTCPEncryptedSocket m_NetworkProvider = new ELectureAsyncTCPEncryptedSocket();
    /// <summary>
    /// The socket NotifyServer opens to the local server. It is closed and replaced on each
    /// reconnect and closed again in FormMain_FormClosed.
    /// </summary>
    public Socket m_Sock;
    /// <summary>
    /// Cleared by any send failure, a communication error or a port change, so that NotifyServer
    /// reconnects.
    /// </summary>
    public bool m_bIsConnectedToServer = false;
    /// <summary>
    /// Set only while ToolStripMenuItem_Click runs LocalizeGUI, so listBoxDays_SelectedIndexChanged
    /// can tell a rebuilt day list from a user edit.
    /// </summary>
    public bool m_bChangingLanguage = false;		
		/// <summary>
		/// One ToolTip shared by the multicast button, both grids and the tree. LocalizeGUI removes
		/// all its texts and sets them again in the current language.
		/// </summary>
		public ToolTip m_ToolTip = new ToolTip();
		
        /// <summary>
        /// Only builds the controls. The language file, the grids, the media server config and the
        /// lecture list are loaded later in FormMain_Load.
        /// </summary>
        public FormMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer components before the base form. The server socket is not touched
        /// here; FormMain_FormClosed closes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a lecture tree on the left and, on the right, the lecture panel above a strip
        /// with the users grid. Several start states matter to the handlers: the day list and the
        /// student and late-minute text boxes start disabled, and the questions limit starts
        /// checked with 10, the same limit a new lecture is inserted with.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.treeViewLectures = new System.Windows.Forms.TreeView();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.panelLecture = new System.Windows.Forms.Panel();
            this.labelExactTime = new System.Windows.Forms.Label();
            this.labelDay = new System.Windows.Forms.Label();
            this.checkBoxPeriodic = new System.Windows.Forms.CheckBox();
            this.listBoxDays = new System.Windows.Forms.ListBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelAVFeeds = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this.checkBoxArchive = new System.Windows.Forms.CheckBox();
            this.labelTime = new System.Windows.Forms.Label();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.checkBoxLate = new System.Windows.Forms.CheckBox();
            this.checkBoxQuestions = new System.Windows.Forms.CheckBox();
            this.checkBoxLimitStudents = new System.Windows.Forms.CheckBox();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.textBoxLate = new System.Windows.Forms.TextBox();
            this.textBoxQuestions = new System.Windows.Forms.TextBox();
            this.textBoxMaxStudents = new System.Windows.Forms.TextBox();
            this.radioButtonMult = new System.Windows.Forms.RadioButton();
            this.radioButtonUn = new System.Windows.Forms.RadioButton();
            this.checkBoxSub = new System.Windows.Forms.CheckBox();
            this.buttonAddFeeds = new System.Windows.Forms.Button();
            this.dataGridFeeds = new System.Windows.Forms.DataGrid();
            this.textBoxLecturer = new System.Windows.Forms.TextBox();
            this.buttonAddLec = new System.Windows.Forms.Button();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelLecturer = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonSaveUsers = new System.Windows.Forms.Button();
            this.labelUserLecture = new System.Windows.Forms.Label();
            this.dataGridUsers = new System.Windows.Forms.DataGrid();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewLectureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editLecturersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lecturesHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopELectureServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            this.panelLecture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFeeds)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridUsers)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 24);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.Controls.Add(this.treeViewLectures);
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerRight);
            this.splitContainerMain.Size = new System.Drawing.Size(792, 549);
            this.splitContainerMain.SplitterDistance = 178;
            this.splitContainerMain.SplitterWidth = 2;
            this.splitContainerMain.TabIndex = 0;
            // 
            // treeViewLectures
            // 
            this.treeViewLectures.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewLectures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewLectures.FullRowSelect = true;
            this.treeViewLectures.HideSelection = false;
            this.treeViewLectures.Location = new System.Drawing.Point(0, 0);
            this.treeViewLectures.Name = "treeViewLectures";
            this.treeViewLectures.Size = new System.Drawing.Size(174, 545);
            this.treeViewLectures.TabIndex = 0;
            this.treeViewLectures.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewLectures_AfterSelect);
            this.treeViewLectures.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewLectures_KeyDown);
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Name = "splitContainerRight";
            this.splitContainerRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerRight.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainerRight.Panel1.Controls.Add(this.panelLecture);
            this.splitContainerRight.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainerRight.Size = new System.Drawing.Size(612, 549);
            this.splitContainerRight.SplitterDistance = 421;
            this.splitContainerRight.SplitterWidth = 2;
            this.splitContainerRight.TabIndex = 0;
            // 
            // panelLecture
            // 
            this.panelLecture.Controls.Add(this.labelExactTime);
            this.panelLecture.Controls.Add(this.labelDay);
            this.panelLecture.Controls.Add(this.checkBoxPeriodic);
            this.panelLecture.Controls.Add(this.listBoxDays);
            this.panelLecture.Controls.Add(this.labelStatus);
            this.panelLecture.Controls.Add(this.labelAVFeeds);
            this.panelLecture.Controls.Add(this.buttonSave);
            this.panelLecture.Controls.Add(this.dateTimePickerTime);
            this.panelLecture.Controls.Add(this.checkBoxArchive);
            this.panelLecture.Controls.Add(this.labelTime);
            this.panelLecture.Controls.Add(this.dateTimePickerDate);
            this.panelLecture.Controls.Add(this.checkBoxLate);
            this.panelLecture.Controls.Add(this.checkBoxQuestions);
            this.panelLecture.Controls.Add(this.checkBoxLimitStudents);
            this.panelLecture.Controls.Add(this.labelMinutes);
            this.panelLecture.Controls.Add(this.textBoxLate);
            this.panelLecture.Controls.Add(this.textBoxQuestions);
            this.panelLecture.Controls.Add(this.textBoxMaxStudents);
            this.panelLecture.Controls.Add(this.radioButtonMult);
            this.panelLecture.Controls.Add(this.radioButtonUn);
            this.panelLecture.Controls.Add(this.checkBoxSub);
            this.panelLecture.Controls.Add(this.buttonAddFeeds);
            this.panelLecture.Controls.Add(this.dataGridFeeds);
            this.panelLecture.Controls.Add(this.textBoxLecturer);
            this.panelLecture.Controls.Add(this.buttonAddLec);
            this.panelLecture.Controls.Add(this.textBoxTitle);
            this.panelLecture.Controls.Add(this.labelLecturer);
            this.panelLecture.Controls.Add(this.labelTitle);
            this.panelLecture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLecture.Location = new System.Drawing.Point(0, 0);
            this.panelLecture.Name = "panelLecture";
            this.panelLecture.Size = new System.Drawing.Size(608, 417);
            this.panelLecture.TabIndex = 0;
            // 
            // labelExactTime
            // 
            this.labelExactTime.AutoSize = true;
            this.labelExactTime.Location = new System.Drawing.Point(330, 305);
            this.labelExactTime.Name = "labelExactTime";
            this.labelExactTime.Size = new System.Drawing.Size(30, 13);
            this.labelExactTime.TabIndex = 33;
            this.labelExactTime.Text = "Time";
            // 
            // labelDay
            // 
            this.labelDay.AutoSize = true;
            this.labelDay.Location = new System.Drawing.Point(330, 269);
            this.labelDay.Name = "labelDay";
            this.labelDay.Size = new System.Drawing.Size(26, 13);
            this.labelDay.TabIndex = 32;
            this.labelDay.Text = "Day";
            // 
            // checkBoxPeriodic
            // 
            this.checkBoxPeriodic.Location = new System.Drawing.Point(483, 226);
            this.checkBoxPeriodic.Name = "checkBoxPeriodic";
            this.checkBoxPeriodic.Size = new System.Drawing.Size(122, 30);
            this.checkBoxPeriodic.TabIndex = 16;
            this.checkBoxPeriodic.Text = "Periodic Lecture";
            this.checkBoxPeriodic.UseVisualStyleBackColor = true;
            this.checkBoxPeriodic.CheckedChanged += new System.EventHandler(this.checkBoxPeriodic_CheckedChanged);
            // 
            // listBoxDays
            // 
            this.listBoxDays.Enabled = false;
            this.listBoxDays.FormattingEnabled = true;
            this.listBoxDays.Location = new System.Drawing.Point(508, 261);
            this.listBoxDays.Name = "listBoxDays";
            this.listBoxDays.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxDays.Size = new System.Drawing.Size(78, 95);
            this.listBoxDays.TabIndex = 19;
            this.listBoxDays.SelectedIndexChanged += new System.EventHandler(this.listBoxDays_SelectedIndexChanged);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.ForeColor = System.Drawing.Color.Red;
            this.labelStatus.Location = new System.Drawing.Point(462, 21);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(70, 13);
            this.labelStatus.TabIndex = 29;
            this.labelStatus.Text = "labelStatus";
            // 
            // labelAVFeeds
            // 
            this.labelAVFeeds.AutoSize = true;
            this.labelAVFeeds.Location = new System.Drawing.Point(17, 82);
            this.labelAVFeeds.Name = "labelAVFeeds";
            this.labelAVFeeds.Size = new System.Drawing.Size(104, 13);
            this.labelAVFeeds.TabIndex = 28;
            this.labelAVFeeds.Text = "Audio / Video Feeds";
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSave.ForeColor = System.Drawing.Color.Red;
            this.buttonSave.Location = new System.Drawing.Point(465, 377);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(121, 23);
            this.buttonSave.TabIndex = 20;
            this.buttonSave.Text = "Save Changes";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // dateTimePickerTime
            // 
            this.dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerTime.Location = new System.Drawing.Point(391, 302);
            this.dateTimePickerTime.Name = "dateTimePickerTime";
            this.dateTimePickerTime.ShowUpDown = true;
            this.dateTimePickerTime.Size = new System.Drawing.Size(86, 20);
            this.dateTimePickerTime.TabIndex = 18;
            this.dateTimePickerTime.ValueChanged += new System.EventHandler(this.dateTimePickerTime_ValueChanged);
            // 
            // checkBoxArchive
            // 
            this.checkBoxArchive.AutoSize = true;
            this.checkBoxArchive.Location = new System.Drawing.Point(20, 379);
            this.checkBoxArchive.Name = "checkBoxArchive";
            this.checkBoxArchive.Size = new System.Drawing.Size(162, 17);
            this.checkBoxArchive.TabIndex = 15;
            this.checkBoxArchive.Text = "Archive Audio / Video Feeds";
            this.checkBoxArchive.UseVisualStyleBackColor = true;
            this.checkBoxArchive.CheckedChanged += new System.EventHandler(this.checkBoxArchive_CheckedChanged);
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(330, 234);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(88, 13);
            this.labelTime.TabIndex = 24;
            this.labelTime.Text = "Lecture start time";
            // 
            // dateTimePickerDate
            // 
            this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerDate.Location = new System.Drawing.Point(390, 266);
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            this.dateTimePickerDate.Size = new System.Drawing.Size(87, 20);
            this.dateTimePickerDate.TabIndex = 17;
            this.dateTimePickerDate.ValueChanged += new System.EventHandler(this.dateTimePickerDate_ValueChanged);
            // 
            // checkBoxLate
            // 
            this.checkBoxLate.Location = new System.Drawing.Point(20, 332);
            this.checkBoxLate.Name = "checkBoxLate";
            this.checkBoxLate.Size = new System.Drawing.Size(180, 41);
            this.checkBoxLate.TabIndex = 13;
            this.checkBoxLate.Text = "Do not allow students joining later than";
            this.checkBoxLate.UseVisualStyleBackColor = true;
            this.checkBoxLate.CheckedChanged += new System.EventHandler(this.checkBoxLate_CheckedChanged);
            // 
            // checkBoxQuestions
            // 
            this.checkBoxQuestions.Checked = true;
            this.checkBoxQuestions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxQuestions.Location = new System.Drawing.Point(20, 291);
            this.checkBoxQuestions.Name = "checkBoxQuestions";
            this.checkBoxQuestions.Size = new System.Drawing.Size(180, 43);
            this.checkBoxQuestions.TabIndex = 11;
            this.checkBoxQuestions.Text = "Limit number of questions each student can ask";
            this.checkBoxQuestions.UseVisualStyleBackColor = true;
            this.checkBoxQuestions.CheckedChanged += new System.EventHandler(this.checkBoxQuestions_CheckedChanged);
            // 
            // checkBoxLimitStudents
            // 
            this.checkBoxLimitStudents.AutoSize = true;
            this.checkBoxLimitStudents.Location = new System.Drawing.Point(20, 267);
            this.checkBoxLimitStudents.Name = "checkBoxLimitStudents";
            this.checkBoxLimitStudents.Size = new System.Drawing.Size(128, 17);
            this.checkBoxLimitStudents.TabIndex = 9;
            this.checkBoxLimitStudents.Text = "Limit students number";
            this.checkBoxLimitStudents.UseVisualStyleBackColor = true;
            this.checkBoxLimitStudents.CheckedChanged += new System.EventHandler(this.checkBoxLimitStudents_CheckedChanged);
            // 
            // labelMinutes
            // 
            this.labelMinutes.Location = new System.Drawing.Point(252, 335);
            this.labelMinutes.Name = "labelMinutes";
            this.labelMinutes.Size = new System.Drawing.Size(99, 30);
            this.labelMinutes.TabIndex = 19;
            this.labelMinutes.Text = "minutes since lecture started";
            // 
            // textBoxLate
            // 
            this.textBoxLate.Enabled = false;
            this.textBoxLate.Location = new System.Drawing.Point(206, 340);
            this.textBoxLate.Name = "textBoxLate";
            this.textBoxLate.Size = new System.Drawing.Size(40, 20);
            this.textBoxLate.TabIndex = 14;
            this.textBoxLate.TextChanged += new System.EventHandler(this.textBoxLate_TextChanged);
            // 
            // textBoxQuestions
            // 
            this.textBoxQuestions.Location = new System.Drawing.Point(206, 301);
            this.textBoxQuestions.Name = "textBoxQuestions";
            this.textBoxQuestions.Size = new System.Drawing.Size(40, 20);
            this.textBoxQuestions.TabIndex = 12;
            this.textBoxQuestions.Text = "10";
            this.textBoxQuestions.TextChanged += new System.EventHandler(this.textBoxQuestions_TextChanged);
            // 
            // textBoxMaxStudents
            // 
            this.textBoxMaxStudents.Enabled = false;
            this.textBoxMaxStudents.Location = new System.Drawing.Point(206, 263);
            this.textBoxMaxStudents.Name = "textBoxMaxStudents";
            this.textBoxMaxStudents.Size = new System.Drawing.Size(40, 20);
            this.textBoxMaxStudents.TabIndex = 10;
            this.textBoxMaxStudents.TextChanged += new System.EventHandler(this.textBoxMaxStudents_TextChanged);
            // 
            // radioButtonMult
            // 
            this.radioButtonMult.AutoSize = true;
            this.radioButtonMult.Location = new System.Drawing.Point(96, 194);
            this.radioButtonMult.Name = "radioButtonMult";
            this.radioButtonMult.Size = new System.Drawing.Size(67, 17);
            this.radioButtonMult.TabIndex = 6;
            this.radioButtonMult.Text = "Multicast";
            this.radioButtonMult.UseVisualStyleBackColor = true;
            this.radioButtonMult.CheckedChanged += new System.EventHandler(this.radioButtonMult_CheckedChanged);
            // 
            // radioButtonUn
            // 
            this.radioButtonUn.AutoSize = true;
            this.radioButtonUn.Checked = true;
            this.radioButtonUn.Location = new System.Drawing.Point(20, 194);
            this.radioButtonUn.Name = "radioButtonUn";
            this.radioButtonUn.Size = new System.Drawing.Size(61, 17);
            this.radioButtonUn.TabIndex = 5;
            this.radioButtonUn.TabStop = true;
            this.radioButtonUn.Text = "Unicast";
            this.radioButtonUn.UseVisualStyleBackColor = true;
            this.radioButtonUn.CheckedChanged += new System.EventHandler(this.radioButtonUn_CheckedChanged);
            // 
            // checkBoxSub
            // 
            this.checkBoxSub.AutoSize = true;
            this.checkBoxSub.Checked = true;
            this.checkBoxSub.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSub.Location = new System.Drawing.Point(20, 233);
            this.checkBoxSub.Name = "checkBoxSub";
            this.checkBoxSub.Size = new System.Drawing.Size(234, 17);
            this.checkBoxSub.TabIndex = 8;
            this.checkBoxSub.Text = "Students can subscribe to this lecture online";
            this.checkBoxSub.UseVisualStyleBackColor = true;
            this.checkBoxSub.CheckedChanged += new System.EventHandler(this.checkBoxSub_CheckedChanged);
            // 
            // buttonAddFeeds
            // 
            this.buttonAddFeeds.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddFeeds.Location = new System.Drawing.Point(465, 193);
            this.buttonAddFeeds.Name = "buttonAddFeeds";
            this.buttonAddFeeds.Size = new System.Drawing.Size(121, 23);
            this.buttonAddFeeds.TabIndex = 7;
            this.buttonAddFeeds.Text = "Add...";
            this.buttonAddFeeds.UseVisualStyleBackColor = false;
            this.buttonAddFeeds.Click += new System.EventHandler(this.buttonAddFeeds_Click);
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
            this.dataGridFeeds.Location = new System.Drawing.Point(20, 98);
            this.dataGridFeeds.Name = "dataGridFeeds";
            this.dataGridFeeds.PreferredColumnWidth = 200;
            this.dataGridFeeds.Size = new System.Drawing.Size(566, 90);
            this.dataGridFeeds.TabIndex = 4;
            // 
            // textBoxLecturer
            // 
            this.textBoxLecturer.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxLecturer.Location = new System.Drawing.Point(133, 49);
            this.textBoxLecturer.Name = "textBoxLecturer";
            this.textBoxLecturer.ReadOnly = true;
            this.textBoxLecturer.Size = new System.Drawing.Size(250, 20);
            this.textBoxLecturer.TabIndex = 2;
            // 
            // buttonAddLec
            // 
            this.buttonAddLec.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddLec.Location = new System.Drawing.Point(465, 47);
            this.buttonAddLec.Name = "buttonAddLec";
            this.buttonAddLec.Size = new System.Drawing.Size(121, 23);
            this.buttonAddLec.TabIndex = 3;
            this.buttonAddLec.Text = "Change...";
            this.buttonAddLec.UseVisualStyleBackColor = false;
            this.buttonAddLec.Click += new System.EventHandler(this.buttonAddLec_Click);
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(133, 18);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(250, 20);
            this.textBoxTitle.TabIndex = 1;
            this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            // 
            // labelLecturer
            // 
            this.labelLecturer.AutoSize = true;
            this.labelLecturer.Location = new System.Drawing.Point(17, 52);
            this.labelLecturer.Name = "labelLecturer";
            this.labelLecturer.Size = new System.Drawing.Size(46, 13);
            this.labelLecturer.TabIndex = 1;
            this.labelLecturer.Text = "Lecturer";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(17, 21);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(27, 13);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel1.Controls.Add(this.buttonSaveUsers);
            this.splitContainer1.Panel1.Controls.Add(this.labelUserLecture);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridUsers);
            this.splitContainer1.Size = new System.Drawing.Size(608, 122);
            this.splitContainer1.SplitterDistance = 25;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // buttonSaveUsers
            // 
            this.buttonSaveUsers.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSaveUsers.ForeColor = System.Drawing.Color.Red;
            this.buttonSaveUsers.Location = new System.Drawing.Point(465, 2);
            this.buttonSaveUsers.Name = "buttonSaveUsers";
            this.buttonSaveUsers.Size = new System.Drawing.Size(121, 23);
            this.buttonSaveUsers.TabIndex = 1;
            this.buttonSaveUsers.Text = "Save Changes";
            this.buttonSaveUsers.UseVisualStyleBackColor = false;
            this.buttonSaveUsers.Click += new System.EventHandler(this.buttonSaveUsers_Click);
            // 
            // labelUserLecture
            // 
            this.labelUserLecture.AutoSize = true;
            this.labelUserLecture.Location = new System.Drawing.Point(20, 7);
            this.labelUserLecture.Name = "labelUserLecture";
            this.labelUserLecture.Size = new System.Drawing.Size(103, 13);
            this.labelUserLecture.TabIndex = 0;
            this.labelUserLecture.Text = "Users subscribed for";
            // 
            // dataGridUsers
            // 
            this.dataGridUsers.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridUsers.CaptionVisible = false;
            this.dataGridUsers.DataMember = "";
            this.dataGridUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridUsers.HeaderBackColor = System.Drawing.SystemColors.Window;
            this.dataGridUsers.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridUsers.Location = new System.Drawing.Point(0, 0);
            this.dataGridUsers.Name = "dataGridUsers";
            this.dataGridUsers.Size = new System.Drawing.Size(608, 96);
            this.dataGridUsers.TabIndex = 0;
            this.dataGridUsers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridUsers_MouseUp);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewLectureToolStripMenuItem,
            this.editLecturersToolStripMenuItem,
            this.lecturesHistoryToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.stopELectureServerToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // addNewLectureToolStripMenuItem
            // 
            this.addNewLectureToolStripMenuItem.Name = "addNewLectureToolStripMenuItem";
            this.addNewLectureToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.addNewLectureToolStripMenuItem.Text = "Add New Lecture... ";
            this.addNewLectureToolStripMenuItem.Click += new System.EventHandler(this.addNewLectureToolStripMenuItem_Click);
            // 
            // editLecturersToolStripMenuItem
            // 
            this.editLecturersToolStripMenuItem.Name = "editLecturersToolStripMenuItem";
            this.editLecturersToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.editLecturersToolStripMenuItem.Text = "Edit Lecturers...";
            this.editLecturersToolStripMenuItem.Click += new System.EventHandler(this.editLecturersToolStripMenuItem_Click);
            // 
            // lecturesHistoryToolStripMenuItem
            // 
            this.lecturesHistoryToolStripMenuItem.Name = "lecturesHistoryToolStripMenuItem";
            this.lecturesHistoryToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.lecturesHistoryToolStripMenuItem.Text = "Lectures History...";
            this.lecturesHistoryToolStripMenuItem.Click += new System.EventHandler(this.lecturesHistoryToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // stopELectureServerToolStripMenuItem
            // 
            this.stopELectureServerToolStripMenuItem.Name = "stopELectureServerToolStripMenuItem";
            this.stopELectureServerToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.stopELectureServerToolStripMenuItem.Text = "Stop ELecture Server";
            this.stopELectureServerToolStripMenuItem.Click += new System.EventHandler(this.stopELectureServerToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Checked = true;
            this.englishToolStripMenuItem.CheckOnClick = true;
            this.englishToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FormMain";
            this.Text = "ELecture Administration Console";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel2.ResumeLayout(false);
            this.splitContainerRight.ResumeLayout(false);
            this.panelLecture.ResumeLayout(false);
            this.panelLecture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFeeds)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridUsers)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		
		/// <summary>
		/// The language file sits next to the executable.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e)
		{
			// LastIndexOfAny finds the last path separator and Remove cuts the path there, so
			// "C:\App\admin.exe" gives "C:\App".
			int nPathIdx = System.Windows.Forms.Application.ExecutablePath.LastIndexOfAny(new char[] { '\\', '/' });			
			string sLangFile = System.Windows.Forms.Application.ExecutablePath.Remove(nPathIdx) + "\\serverlang.lang";
			// After this call, GetString can return translations for any language the file
			// provides.
			m_Local.Load(sLangFile);
			
			// A null result means the file offered no languages. Then only the designer's English
			// entry stays in the Language menu.
			string[] languages = m_Local.GetAvailableLanguages();
			if(languages == null)
			{
				m_sCurrentLanguage = "English";
			}
			else
			{
			    // One menu entry is added per language in the file's order, each unchecked unless
			    // it equals the current language.
			    foreach(string sLang in languages)
				{
					// Every entry shares ToolStripMenuItem_Click, which takes the entry's text as
					// the new language key.
					ToolStripMenuItem item = new ToolStripMenuItem(sLang, null, new System.EventHandler(ToolStripMenuItem_Click));
					item.Checked = false;
					item.CheckOnClick = true;
					item.CheckState = System.Windows.Forms.CheckState.Unchecked;
					languageToolStripMenuItem.DropDownItems.Add(item);
					
					// The first dropdown entry is the designer's English item. It is unchecked
					// when a loaded language matches the current one.
					if(m_sCurrentLanguage == sLang)
					{
					    // Checking the match here makes the menu reflect a language taken from the
					    // registry rather than the designer default.
					    item.Checked = true;
					    item.CheckState = System.Windows.Forms.CheckState.Checked;
					    ((ToolStripMenuItem)languageToolStripMenuItem.DropDownItems[0]).Checked = false;
					    ((ToolStripMenuItem)languageToolStripMenuItem.DropDownItems[0]).CheckState = System.Windows.Forms.CheckState.Unchecked;
					}					
				}
			}
						
			// LocalizeGUI comes last because it indexes the feed and user table styles and the
			// root tree node, which exist only after these calls.
			CreateFeedsGrid();			
			// The port and hash are read once at startup and reused by every later Save that turns
			// archiving on.
			GetMediaServerPortAndHash();
			// The users grid must be bound before LoadLectures, because selecting a node later
			// clears its DataView's table.
			CreateUsersGrid();
			// This adds the root node at index 0, which every handler reaches as Nodes[0].
			LoadLectures();
			// Sorting is switched on after loading, so the lecture children are ordered by title.
			// Nodes added later are placed in order too.
			treeViewLectures.Sorted = true;
			
			// The panel stays hidden until AfterSelect sees a lecture node.
			panelLecture.Enabled = false;
			panelLecture.Visible = false;
			// Nothing can be saved for users until a Subscribed box is flipped on a lecture's
			// grid.
			buttonSaveUsers.Enabled = false;
			// "" is the TableName of the unnamed DataTable that the table style maps to, so
			// TableStyles[""] finds it.
			dataGridUsers.TableStyles[""].GridColumnStyles[5].ReadOnly = true;
			// Clears the designer's placeholder caption until a lecture is selected.
			labelUserLecture.Text = "";
		    LocalizeGUI();
		}		
		
		
		/*******************************************************************************
		 * ReadRegistry
		 *******************************************************************************/
        public void ReadRegistry()
        {
            // The 64-bit view is tried first, then the Wow6432Node copy of the same key. If both
            // are missing, the null key throws, the error is swallowed and the defaults stay.
            try
            {
                // Values are read only from HKEY_LOCAL_MACHINE and opened read-only.
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey softwareKey = keyLocalMachine.OpenSubKey(
                    @"Software\Unreal\ELecture\Server", false);
                if(softwareKey == null)					
                {
                    softwareKey = keyLocalMachine.OpenSubKey(
                    @"Software\Wow6432Node\Unreal\ELecture\Server", false);
                }

                // Convert.ToInt32 throws on a non-numeric Port value. The catch then skips every
                // later read, so ConnString, RootArchiveFolder and Language keep their defaults.
                object keyValue = softwareKey.GetValue("Port");
                if (keyValue != null)
                    m_nELectureServerPort = Convert.ToInt32(keyValue);

                // The ConnString value replaces the whole string, database and server included.
                keyValue = softwareKey.GetValue("ConnString");
                if (keyValue != null)
                    m_sConnString = keyValue.ToString();

                // This folder is where Save places archived feeds, as the folder argument of
                // AddLiveSource.
                keyValue = softwareKey.GetValue("RootArchiveFolder");
                if (keyValue != null)
                    m_sRootArchiveFolder = keyValue.ToString();
					
				// This is the same value FormMain_FormClosed writes back on exit.
				keyValue = softwareKey.GetValue("Language");
                if (keyValue != null)
                    m_sCurrentLanguage = keyValue.ToString();
            }
            catch { }
		}
		
		/*******************************************************************************
		 * CreateFeedsGrid
		 *******************************************************************************/		
		private void CreateFeedsGrid()
		{
		    // The table is unnamed so its style maps to "". Column order must match the indexes
		    // used in FillFeedsGrid, buttonSave_Click and LocalizeGUI.
		    DataTable dt = new DataTable();
            // Index 0 holds the live server address or a marker text, index 1 the source ID as
            // text, and index 2 the description that Save parses for protocol, alias and password.
            dt.Columns.Add(new DataColumn("Live Server IP", typeof(string)));
            dt.Columns.Add(new DataColumn("ID", typeof(string)));
			dt.Columns.Add(new DataColumn("Description", typeof(string)));
            // The deletion hook marks the grid as modified, so a removed feed is also removed from
            // the media server on the next Save.
            dt.RowDeleted += new DataRowChangeEventHandler(dt_RowDeleted);

            // Handlers reach the table by casting DataSource back to DataView. The source must
            // stay a DataView, apart from the moments when FillFeedsGrid briefly unbinds it.
            DataView dv = new DataView(dt);
            // Rows can't be added or edited in place, only through FillFeedsGrid. Deletion is
            // still allowed and fires dt_RowDeleted.
            dv.AllowNew = false;
            dv.AllowEdit = false;
            dataGridFeeds.DataSource = dv;

            DataGridTableStyle ts = new DataGridTableStyle();
            // The table is unnamed, so the mapping name is "", which LocalizeGUI and the
            // constructor code look up as TableStyles[""].
            ts.MappingName = dt.TableName;
            ts.AllowSorting = false;
            // Clearing first leaves this style as the only one, so index lookups reach it.
            dataGridFeeds.TableStyles.Clear();
            dataGridFeeds.TableStyles.Add(ts);

            // The style has no explicit column styles. Indexes 0 to 2 rely on the grid generating
            // them from the three bound columns when the style is added, so DataSource is set
            // first. The widths sum to 520 pixels inside the 566-pixel grid.
            dataGridFeeds.TableStyles[dt.TableName].GridColumnStyles[0].Width = 100;
            dataGridFeeds.TableStyles[dt.TableName].GridColumnStyles[1].Width = 30;
            dataGridFeeds.TableStyles[dt.TableName].GridColumnStyles[2].Width = 390;
		}
        
        /// <summary>
        /// A deleted feed row marks the feeds as modified, so Save rebuilds every broadcast.
        /// </summary>
        private void dt_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
        {
            // Any non-null Tag counts as modified in buttonSave_Click. True is used by convention.
            dataGridFeeds.Tag = true;
            // A deletion alone is enough to offer Save, though nothing on the media server changes
            // until Save runs.
            buttonSave.Enabled = true;
        }
        
		/*******************************************************************************
		 * LoadLectures
		 *******************************************************************************/		
		private void LoadLectures()
		{						
			// The root node has a null Tag; lecture nodes carry their LectureSettings. Handlers
			// throughout use a null Tag to tell the root from a lecture.
			treeViewLectures.Nodes.Add("Lectures");
			
			// A failure stops reading, and the tree keeps the root plus the lectures read so far.
			try
			{
			    SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = m_sConnString;
            
                string sCmd = "SELECT * from Lectures";
            
                SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                myConnection.Open();
                // CloseConnection ties the connection's life to the reader, so myReader.Close also
                // closes the connection.
                SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                while(myReader.Read())
                {
                    LectureSettings lecSet = new LectureSettings();
                    // Columns are read by ordinal from SELECT *, so the Lectures column order must
                    // match these indexes. The flag columns are ints converted to bool, and a NULL
                    // in any string column throws.
                    lecSet.m_nLectureID = myReader.GetInt32(0);
                    lecSet.m_sTitle = myReader.GetString(1);
                    lecSet.m_sLecturerUserID = myReader.GetString(2);
                    lecSet.m_sLecturerName = myReader.GetString(3);
                    // The Feeds text is what UpdateLecture stored through
                    // AVFeedDescription.ToString. FromString turns it back into the feed list.
                    lecSet.m_FeedsDescription = AVFeedDescription.FromString(myReader.GetString(4).ToString());
                    lecSet.m_bSelfSubscription = Convert.ToBoolean(myReader.GetInt32(5));
                    lecSet.m_nMaxStudents = myReader.GetInt32(6);
                    lecSet.m_nMaxStudentQuestions = myReader.GetInt32(7);
                    lecSet.m_nMaxLateMinutes = myReader.GetInt32(8);
                    lecSet.m_bUnicastFeeds = Convert.ToBoolean(myReader.GetInt32(9));
                    // The full DateTime is kept. For a periodic lecture only its time of day is
                    // shown later, because the date picker is then disabled.
                    lecSet.m_LectureStartTime = myReader.GetDateTime(10);
                    // This is the weekday bitmask built in buttonSave_Click. Zero means a one-off
                    // lecture.
                    lecSet.m_nLectureDays = myReader.GetInt32(11);
                    lecSet.m_bArchiveFeeds = Convert.ToBoolean(myReader.GetInt32(12));
                    // This cached Running flag is only a snapshot. Selection, Save and Delete
                    // re-read it with IsLectureRunning.
                    lecSet.m_bLectureRunning = Convert.ToBoolean(myReader.GetInt32(13));
                
                    // The node text starts as the title, and Save renames it when the title
                    // changes.
                    TreeNode feedNode = new TreeNode(lecSet.m_sTitle);
                    feedNode.Tag = lecSet;
                
                    treeViewLectures.Nodes[0].Nodes.Add(feedNode);
                }
                myReader.Close();
                // Expanding shows every lecture at once under the root.
                treeViewLectures.Nodes[0].Expand();
            }
            catch(SqlException se)
            {
                // The message box title is translated, while the message itself is the database
                // error text.
                MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception exc)
            {
                MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }   
		}
        /*******************************************************************************
		 * LoadUsers
		 *******************************************************************************/		
		private void LoadUsers(int nLecID)
		{	
		    // Mono's DataGrid loses its current row when rows are added to its empty bound list, so
		    // the rows are added while it is unbound.
		    DataView usersView = (DataView)dataGridUsers.DataSource;
		    // The caller has already cleared the table, so the rows added below replace the
		    // previous lecture's list.
		    dataGridUsers.DataSource = null;
		    SqlConnection myConnection = new SqlConnection();
		    try
			{
                myConnection.ConnectionString = m_sConnString;
            
                // The lecture id is an int formatted into the command text.
                string sCmd = "SELECT Username from LectureParticipants Where Lectureid = " + nLecID.ToString();
            
                SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                myConnection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader();
                // The Hashtable serves as a set of subscribed usernames. Only its keys are looked
                // up, and the stored 1 is never read.
                Hashtable subscribedTable = new Hashtable();
                while(myReader.Read())
                {
                    // Hashtable.Add throws on a repeated username. The catch below reports it, and
                    // the users grid keeps only the rows added before that point.
                    subscribedTable.Add(myReader.GetString(0), 1);
                }
                myReader.Close();
                
                // Every student account is listed, whether subscribed or not, and the Subscribed
                // column tells which.
                sCmd = "SELECT * from Users Where Usertype = 'S'";
                SqlCommand sc = new SqlCommand(sCmd, myConnection);
                // The first reader is closed before this one runs on the same connection. This
                // reader closes the connection when it is closed.
                SqlDataReader dr = sc.ExecuteReader(CommandBehavior.CloseConnection);
                while(dr.Read())
                {
                    // NewRow takes the six columns defined in CreateUsersGrid, in the order that
                    // the indexes below fill.
                    DataRow newRow = usersView.Table.NewRow();
                    // Users columns are read by ordinal: 0, 2, 3, 4 and 6 fill the grid, and 1 and
                    // 5 are skipped. GetString throws if any of these is NULL.
                    newRow[0] = dr.GetString(0);
                    newRow[1] = dr.GetString(2);
                    newRow[2] = dr.GetString(3);
                    newRow[3] = dr.GetString(4);
                    newRow[4] = dr.GetString(6);
                    // Subscribed users are inserted at row 0 so they are listed before the rest.
                    if (subscribedTable.Contains(newRow[0]))
                    {
                        newRow[5] = true;
                        usersView.Table.Rows.InsertAt(newRow, 0);
                    }
                    else
                    {
                        newRow[5] = false;
                        usersView.Table.Rows.Add(newRow);
                    }
                }
                dr.Close();
                // Rebinding after the loop makes the grid show the finished list in one step.
                dataGridUsers.DataSource = usersView;
                // Mono's bool column paints row 0 from its empty edit state until that edit is aborted.
                if (usersView.Count > 0)
                    dataGridUsers.EndEdit(dataGridUsers.TableStyles[0].GridColumnStyles[5], 0, true);
            }
            catch(SqlException se)
            {
                MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception exc)
            {
                MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }							    
            finally
            {
                // Closing here also covers a failure before the second reader took over the
                // connection.
                myConnection.Close();
            }
		    // If an exception skipped the rebind, the view is reattached. Later handlers cast
		    // DataSource to DataView and need it to be non-null.
		    if (dataGridUsers.DataSource == null)
		        dataGridUsers.DataSource = usersView;
		}
		
		private void CreateUsersGrid()
		{
		    // The six column styles are added in a fixed order. Indexes 0 to 5 in LoadUsers, the
		    // mouse handler, the save loop and LocalizeGUI all depend on it.
		    DataGridTextBoxColumn usersCol = new DataGridTextBoxColumn();
            usersCol.HeaderText = "Username";
            usersCol.MappingName = "Username";
            usersCol.ReadOnly = true;		
            
            DataGridTextBoxColumn fnameCol = new DataGridTextBoxColumn();
            fnameCol.HeaderText = "First Name";
            fnameCol.MappingName = "First Name";
            fnameCol.ReadOnly = true;
            
            DataGridTextBoxColumn lnameCol = new DataGridTextBoxColumn();
            lnameCol.HeaderText = "Last Name";
            lnameCol.MappingName = "Last Name";
            lnameCol.ReadOnly = true;
         	
            DataGridTextBoxColumn emailCol = new DataGridTextBoxColumn();
            emailCol.HeaderText = "EMail";
            emailCol.MappingName = "EMail";
            emailCol.ReadOnly = true;
            
            DataGridTextBoxColumn infoCol = new DataGridTextBoxColumn();
            infoCol.HeaderText = "Info";
            infoCol.MappingName = "Info";
            infoCol.ReadOnly = true;
            
            // Subscribed is the only column the user can toggle, and null is not allowed.
            DataGridBoolColumn subCol = new DataGridBoolColumn();
            subCol.HeaderText = "Subscribed";
            subCol.MappingName = "Subscribed";
            // With nulls disallowed, the box toggles between the two values below only, so
            // Convert.ToBoolean on the cell always sees a bool.
            subCol.AllowNull = false;
            subCol.NullValue = null;
            subCol.FalseValue = false;
            subCol.TrueValue = true;
            
            // The style's MappingName is assigned only after the table exists, and must equal the
            // table's empty name.
            DataGridTableStyle dgrdTblStyle = new DataGridTableStyle();
            dgrdTblStyle.GridColumnStyles.Add(usersCol);
            dgrdTblStyle.GridColumnStyles.Add(fnameCol);
            dgrdTblStyle.GridColumnStyles.Add(lnameCol);
            dgrdTblStyle.GridColumnStyles.Add(emailCol);
            dgrdTblStyle.GridColumnStyles.Add(infoCol);
            dgrdTblStyle.GridColumnStyles.Add(subCol);

            DataTable dt = new DataTable();
            // Column names must equal the MappingName of each column style above, or the style
            // does not bind.
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("First Name", typeof(string));
            dt.Columns.Add("Last Name", typeof(string));
            dt.Columns.Add("EMail", typeof(string));
            dt.Columns.Add("Info", typeof(string));
            dt.Columns.Add("Subscribed", typeof(bool));
            // RowDeleting fires while the row's values can still be read, which dt_RowDeleting
            // needs for the username.
            dt.RowDeleting += new DataRowChangeEventHandler(dt_RowDeleting);
			// RowDeleted fires after removal and commits it, as dt_UsersRowDeleted describes.
			dt.RowDeleted += new DataRowChangeEventHandler(dt_UsersRowDeleted);
            DataView dv = new DataView(dt);
            // Rows come only from LoadUsers, and deleting a row triggers the account deletion in
            // dt_RowDeleting.
            dv.AllowNew = false;	
            // The grid is bound before the style is added, matching the feeds grid setup.
            dataGridUsers.DataSource = dv;
            
            dgrdTblStyle.MappingName = dt.TableName;
            dataGridUsers.TableStyles.Clear();
            dataGridUsers.TableStyles.Add(dgrdTblStyle);
            
            // Six columns of 90 pixels take 540 of the grid's 608-pixel width.
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[0].Width = 90;
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[1].Width = 90;
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[2].Width = 90;
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[3].Width = 90;
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[4].Width = 90;
            dataGridUsers.TableStyles[dt.TableName].GridColumnStyles[5].Width = 90;
		}
		
		/// <summary>
		/// Deleted rows are committed at once so they leave the table. This also accepts every
		/// other row, which turns each one into a save candidate for buttonSaveUsers_Click.
		/// </summary>
		private void dt_UsersRowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
        {
            ((DataView)dataGridUsers.DataSource).Table.AcceptChanges();
        }
		
		/// <summary>
		/// Deleting a row in the users grid deletes the student account itself from Users, not just
		/// this lecture's subscription, and then removes all of that user's LectureParticipants
		/// rows. The server is told only if its service is running at that moment.
		/// </summary>
		private void dt_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
        {			
           // The database rows are already gone before the service check. If that check fails, the
           // error is shown, but the deletion stands.
           try
			{
                // Column 0 is the username, the key of both tables deleted from below.
                string username = e.Row[0].ToString();
                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = m_sConnString;
                myConnection.Open();
                // The username goes in as a parameter, not as command text.
                string sCmd = "DELETE from Users Where Username = @Username";
                SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                myCommand.Parameters.AddWithValue("@Username", username);
                myCommand.ExecuteNonQuery();
                sCmd = "DELETE from LectureParticipants Where Username = @Username";
                myCommand = new SqlCommand(sCmd, myConnection);
                myCommand.Parameters.AddWithValue("@Username", username);
                myCommand.ExecuteNonQuery();
                // The connection is closed before the service is queried and the server is
                // notified.
                myConnection.Close();
                
                // notify server
                ServiceController service1=new ServiceController("ELecture Server");
                // Reading Status throws when no service of that name is installed. The catch below
                // then reports it as an error.
                if(service1.Status==ServiceControllerStatus.Running)
				{
	                // The message carries the deleted username as its text.
	                byte[] byteData = m_NetworkProvider.ComposeNetworkMessage(MessageType.UsersChanged, e.Row[0].ToString()
	                    );
	                NotifyServer(byteData);
				}
            }
            catch(SqlException se)
            {
                // Errors are caught here, so the row still leaves the grid even when the database
                // delete failed. Reselecting the lecture reloads the list from the database.
                MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception exc)
            {
                MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Copies the selected node's settings into every control. This resets the feeds modified
		/// flag and disables both Save buttons, so a fresh selection starts with no pending edits.
		/// </summary>
		private void treeViewLectures_AfterSelect(object sender, TreeViewEventArgs e)
		{			
		    ((DataView)dataGridUsers.DataSource).Table.Clear();
		    
		    // The lecture panel and the Subscribed column are usable only when a lecture node, not
		    // the root, is selected.
		    panelLecture.Enabled = (e.Node.Tag != null);
			// The panel is hidden for the root, so the lecture fields cannot be edited without a
			// lecture to hold them.
			panelLecture.Visible = (e.Node.Tag != null);
			// The Subscribed column is read-only under the root, where no lecture exists to
			// subscribe to.
			dataGridUsers.TableStyles[""].GridColumnStyles[5].ReadOnly = (e.Node.Tag == null);
			// Any unsaved subscription toggles of the previous lecture are dropped, because the
			// table was cleared above.
			buttonSaveUsers.Enabled = false;
			
			// The root has no settings, so the remaining controls keep whatever the last lecture
			// left in them, hidden.
			if(e.Node.Tag == null)
			{
			    labelUserLecture.Text = "";
			    return;
			}
			
			// This is the node's own settings object, not a copy. Save writes into it directly.
			LectureSettings lecSet = (LectureSettings)e.Node.Tag;
			
			/* Check if this lecture is running */
		    lecSet.m_bLectureRunning = IsLectureRunning(lecSet.m_nLectureID);
		    // Update GUI
		    if(lecSet.m_bLectureRunning)
		    {
		        // The running state is read from the database at each selection, not from the
		        // value loaded at startup.
		        labelStatus.Text = m_Local.GetString("Running now", m_sCurrentLanguage);
		    }
		    else
		    {
		        labelStatus.Text = "";
		    }
			
			// Load users
			LoadUsers(lecSet.m_nLectureID);
			// The caption joins the translated prefix and the raw title.
			labelUserLecture.Text = m_Local.GetString("Users subscribed for", m_sCurrentLanguage) + " " + lecSet.m_sTitle;
			
			// Setting Text fires textBoxTitle_TextChanged, which enables Save until the last line
			// of this method disables it.
			textBoxTitle.Text = lecSet.m_sTitle;
			textBoxLecturer.Text = lecSet.m_sLecturerName;
			// Save reads the username back from this Tag, not from the visible name.
			textBoxLecturer.Tag = lecSet.m_sLecturerUserID;
			((DataView)dataGridFeeds.DataSource).Table.Clear();
			// The feeds table was emptied just before, so FillFeedsGrid's append yields exactly
			// this lecture's feeds.
			FillFeedsGrid(lecSet.m_FeedsDescription);
			// The grid shows this lecture's stored feeds, unmodified.
			dataGridFeeds.Tag = null;
			// Both radio buttons are set explicitly, so exactly one is checked whatever the
			// previous lecture used.
			radioButtonUn.Checked = lecSet.m_bUnicastFeeds;
			radioButtonMult.Checked = !lecSet.m_bUnicastFeeds;
			// checkBoxSub mirrors the Studentsubscription column.
			checkBoxSub.Checked = lecSet.m_bSelfSubscription;
			
			// -1 in any of the three limits means no limit. It maps to an unchecked box and an
			// empty, disabled text field.
			checkBoxLimitStudents.Checked = (lecSet.m_nMaxStudents != -1);
			// The three limits follow the same pattern: -1 leaves the box unchecked and the field
			// empty and disabled, and any other value is shown and editable.
			if(lecSet.m_nMaxStudents == -1)
			{
			    textBoxMaxStudents.Text = "";
			    textBoxMaxStudents.Enabled = false;
			}
			else
			{
			    textBoxMaxStudents.Text = lecSet.m_nMaxStudents.ToString();
			    textBoxMaxStudents.Enabled = true;
			}
			
			// A new lecture starts with a questions limit of 10, so its box starts checked.
			checkBoxQuestions.Checked = (lecSet.m_nMaxStudentQuestions != -1);
			if(lecSet.m_nMaxStudentQuestions == -1)
			{
			    textBoxQuestions.Text = "";
			    textBoxQuestions.Enabled = false;
			}
			else
			{
			    textBoxQuestions.Text = lecSet.m_nMaxStudentQuestions.ToString();
			    textBoxQuestions.Enabled = true;
			}
			
			// This field takes minutes after the start during which joining is still allowed.
			checkBoxLate.Checked = (lecSet.m_nMaxLateMinutes != -1);
			if(lecSet.m_nMaxLateMinutes == -1)
			{
			    textBoxLate.Text = "";
			    textBoxLate.Enabled = false;
			}
			else
			{
			    textBoxLate.Text = lecSet.m_nMaxLateMinutes.ToString();
			    textBoxLate.Enabled = true;
			}
			
			// Get listbox with days ready
			listBoxDays.SelectedIndices.Clear();
			// A non-zero day mask means a periodic lecture, and the stored date is not shown.
			if(lecSet.m_nLectureDays != 0)
			{
			   // The date picker is disabled because a periodic lecture's date is ignored on Save.
			   dateTimePickerDate.Enabled = false;
			   checkBoxPeriodic.Checked   = true;
			   listBoxDays.Enabled        = true;
			   // x runs 1 to 7, one per day item, and bit 0 of the mask is never tested.
			   for(int x=1; x<=7; x++)
			   {
			      // This decodes the mask that buttonSave_Click builds: bit x (1..7) selects
			      // listbox item x - 1. A mask of 10 selects items 0 and 2.
			      if((lecSet.m_nLectureDays & (int)Math.Pow(2, x)) == (int)Math.Pow(2, x))
			      {
			         // Each matching bit adds its day to the list's multi-select selection.
			         listBoxDays.SelectedItem=listBoxDays.Items[x-1]; 
			      }
			   }
			}
			else
			{
			    dateTimePickerDate.Enabled = true;
			    checkBoxPeriodic.Checked   = false;
			    listBoxDays.Enabled        = false;
			    // Only the date part goes to the date picker; the time is set below.
			    dateTimePickerDate.Value   = lecSet.m_LectureStartTime.Date;
			}
			
			// The time picker gets the full DateTime, but its Time format shows only the time of
			// day.
			dateTimePickerTime.Value = lecSet.m_LectureStartTime;

			// The archive box shows the stored flag, which Save compares with the box to decide
			// what to add or remove.
			checkBoxArchive.Checked = lecSet.m_bArchiveFeeds;
			
			// Filling the controls above fires their changed handlers, which enable Save. It is
			// disabled last so that merely selecting a lecture does not look like an edit.
			buttonSave.Enabled = false;			
		}

		/// <summary>
		/// Returns false when the lecture row is missing or the query fails; the failure is also
		/// shown to the user.
		/// </summary>
		private bool IsLectureRunning(int nLectureID)
		{
		    // The default is false, which is also what a failed query returns.
		    bool bIsRunning = false;
		    
		    SqlConnection myConnection = new SqlConnection();
		    try
            {
                myConnection.ConnectionString = m_sConnString;
            
                myConnection.Open();
                // The Running column alone is read, fresh from the database.
                string sCmd = "SELECT Running from Lectures Where Lectureid = " + nLectureID.ToString();

                SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                // ExecuteScalar returns null when no row matches. A NULL column comes back as
                // DBNull, which Convert.ToBoolean rejects, so the catch shows an error and false
                // is returned.
                object obj = myCommand.ExecuteScalar();
                if(obj != null)
                {
                    // Running is stored as an int, and any non-zero value reads as running.
                    bIsRunning = Convert.ToBoolean(obj);
                }
            }
            catch(SqlException se)
            {
                MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(Exception exc)
            {
                MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed whether or not the query succeeded.
                myConnection.Close();
            }
            
            return bIsRunning;		    
		}
		
		
		/// <summary>
		/// Returns the folder that holds the service's config. On OS version 5.0, and when the
		/// executable's file major version is 5 or lower, this is the executable's own folder:
		/// "C:\A\B.exe" with name "B.exe" gives "C:\A", with the extra 1 removing the backslash.
		/// Otherwise it is a fixed subfolder under CommonApplicationData.
		/// </summary>
		private string GetUnrealFolder(string sServicePath, string sServiceName)
		{
		        // OS version 5.0 takes the executable's folder without looking at the file
		        // version.
		        if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 0)
				{
				        return sServicePath.Substring(0, sServicePath.Length - sServiceName.Length - 1);
				}

				// If the version cannot be read, the CommonApplicationData location is assumed.
				bool bNewPath = true;
				try
				{
					// GetVersionInfo throws when the path does not name an existing file, leaving
					// the new-path default.
					System.Diagnostics.FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(sServicePath);
					// Major versions 6 and up use the shared data folder, and 5 or lower use the
					// executable's folder.
					bNewPath = fileInfo.FileMajorPart > 5;
				}
				catch {	}
		        
				if(bNewPath)
				{
					string sProgramDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					// Quotes and backslashes are trimmed from both ends, so a result ending in a
					// backslash does not give a doubled separator when the subfolder is joined.
					char [] charsToTrim = {'"', '\\'};
					sProgramDataPath = sProgramDataPath.Trim(charsToTrim);
					// The fixed subfolder name is appended after one backslash.
					return sProgramDataPath + "\\Unreal Streaming Technologies";
				}
				
				return sServicePath.Substring(0, sServicePath.Length - sServiceName.Length - 1);
		}
		/*******************************************************************************
		 * GetMediaServerPortAndHash
		 *******************************************************************************/
		private void GetMediaServerPortAndHash()
		{
			// Any failure, including a missing service key, a missing config file or an
			// unparseable port, is swallowed and leaves m_nMediaServerPort and m_sArchivalHash as
			// they were.
			FileStream input = null;
			try {
				// The media server's service key is opened read-only. If the service is not
				// installed, the key is null, GetValue throws, and the catch keeps the defaults.
				RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(
						@"SYSTEM\CurrentControlSet\Services\UMediaServer", false);

				object keyValue = softwareKey.GetValue("ImagePath");
				// Without an ImagePath value the media server location cannot be found, so the
				// defaults stay.
				if (keyValue == null) {
						return;
				}

				// usual string is SpecialFolder + "\Unreal Media Server\UMediaServer.exe" -t 30 -c 300
				char[] charsToTrim = { '"', '\\' };      
				string impPath = keyValue.ToString();
				// Trim removes quotes and backslashes only at the two ends of the value, not
				// inside it.
				impPath = impPath.Trim(charsToTrim);
				// config.ums is expected in the folder that the version check chooses.
				impPath = GetUnrealFolder(impPath, "UMediaServer.exe") + @"\config.ums";

				// FileMode.Open throws when the file is absent, which the outer catch swallows.
				input = new FileStream(impPath, FileMode.Open);
						
				// Each value read goes into this 256-byte buffer, so a count above 128 makes Read
				// throw. The outer catch then keeps the default port and an empty hash, and the
				// file is closed in any case.
				byte[] nameBuff = new byte[4];
				byte[] valueBuff = new byte[256];

				input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
				// The first int decides which of the two layouts below is read.
				int nLength = BitConverter.ToInt32(nameBuff, 0);
				// The file is read as a sequence of records, each a 4-byte little-endian int
				// giving a count of UTF-16 characters, followed by count * 2 bytes. A count of 4
				// reads 8 bytes. Only a first value of 55 or 60 is taken as a leading header with
				// this layout; any other first value is read as the port string's own count.
				if (nLength == 55 || nLength == 60) {
						// Get Port
						input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
						nLength = BitConverter.ToInt32(nameBuff, 0);
						// The count is in characters, so nLength * 2 bytes are read for UTF-16
						// text.
						input.Read(valueBuff, 0, nLength * 2);
						UnicodeEncoding encodingPort = new UnicodeEncoding();
						string sPort = encodingPort.GetString(valueBuff, 0, nLength * 2);
						// Convert.ToInt32 throws on a non-numeric port string. The catch then
						// keeps the previous port and hash.
						m_nMediaServerPort = Convert.ToInt32(sPort);

						// Skip password
						input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
						// The password and logging strings are read only to move past them, and a
						// fixed 14-byte block is skipped between them.
						nLength = BitConverter.ToInt32(nameBuff, 0);
						// The password bytes are read into the shared buffer and never used.
						input.Read(valueBuff, 0, nLength * 2);

						// Skip burstrate
						input.Read(valueBuff, 0, 14);
						// Skip Archive
						// Skip Logging
						input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
						// The logging string is read past the same way as the password.
						nLength = BitConverter.ToInt32(nameBuff, 0);
						input.Read(valueBuff, 0, nLength * 2);

						// Get Archive hash					
						input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
						// Two ints precede the hash; only the second is used as its character
						// count.
						input.Read(nameBuff, 0, 4);				// read 4 bytes indicating length of string
						// This second int is the one used as the hash's character count.
						nLength = BitConverter.ToInt32(nameBuff, 0);
						input.Read(valueBuff, 0, nLength * 2);
						UnicodeEncoding encodingHash = new UnicodeEncoding();
						// The hash is stored only when every read above succeeded.
						m_sArchivalHash = encodingHash.GetString(valueBuff, 0, nLength * 2);
						// The stream is closed here and again in the finally block. Closing a
						// FileStream twice has no further effect.
						input.Close();
				}
				else {
						// Get Port
						input.Read(valueBuff, 0, nLength * 2);
						// In this layout the first int was already the port's character count, so
						// the read above takes the port directly.
						input.Close();
						UnicodeEncoding encodingPort = new UnicodeEncoding();
						string sPort = encodingPort.GetString(valueBuff, 0, nLength * 2);
						// In this layout no hash is read, so m_sArchivalHash keeps its earlier
						// value. A first int of 4 followed by the UTF-16 text "5119" gives port
						// 5119.
						m_nMediaServerPort = Convert.ToInt32(sPort);
				}
				
			}
			catch { }
			finally {
				if (input != null) {
						// The finally block closes the file on every path, including early
						// failures after it was opened.
						input.Close();
				}
			}
		}
		
		private void addNewLectureToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    // The dialog supplies the title, the lecturer's username and the lecturer's full name
		    // used below.
		    NewLecture dlg = new NewLecture();
		   
		    if(dlg.ShowDialog() == DialogResult.OK)
		    {
			    // create lecture and add it on the tree
                try
                {
                    // The connection is opened only after the dialog returned OK, so a cancel
                    // touches no database.
                    SqlConnection myConnection = new SqlConnection();
                    myConnection.ConnectionString = m_sConnString;
                    myConnection.Open();
                    string sTitle = dlg.m_sLectureTitle;
                    string sLectureName = dlg.m_sLecturerUsername;
                    string sFullName = dlg.m_sLecturerName;

                    // The default start is the next whole hour minus one, plus five hours: created
                    // at 14:37, it is 19:00 today.
                    DateTime curTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,
                        System.DateTime.Now.Day, System.DateTime.Now.Hour, 0, 0);
                    curTime = curTime + new System.TimeSpan(5, 0, 0); 
                    
                    // The literal values here must match the defaults set on lecSet below, since
                    // the tree node is built from those, not re-read from the database. Feeds are
                    // stored as the text 'No Feeds' while the in-memory list is null.
                    string sCmd = "INSERT INTO Lectures (Lecturename, Lecturer, Lecturerfullname, Feeds, Studentsubscription, Maxstudents, Maxstudentquestions, Maxlateminutes, Unicast, Scheduledtime, Scheduledweekdays, Archive, Running) VALUES (" +
                                   "@Title, @Lecturer, @FullName, N'No Feeds', 1, -1, 10, -1, 1, '" + curTime.ToString("s")
                                   + "', 0, 0, 0)";

                    SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                    myCommand.Parameters.AddWithValue("@Title", sTitle);
                    myCommand.Parameters.AddWithValue("@Lecturer", sLectureName);
                    myCommand.Parameters.AddWithValue("@FullName", sFullName);
                    // ExecuteNonQuery returns the affected row count. Anything other than 1 stops
                    // before the tree or the server is touched.
                    if (myCommand.ExecuteNonQuery() != 1)
                    {
                        // something is wrong...
                        myConnection.Close();
                        MessageBox.Show(this, m_Local.GetString("Database error creating new lecture", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    
                    // get lecture id
                    int nLecID = -1;
                    // The new row's id is taken as the largest Lectureid in the table.
                    sCmd = "Select MAX(Lectureid) from Lectures";
                    
                    myCommand = new SqlCommand(sCmd, myConnection);
                    // Reading the largest id right after the insert returns the new row's id.
                    object obj = myCommand.ExecuteScalar();
                    if(obj != null)
                    {
                        // The id must be known before the node is built, because Save, Delete and
                        // the users grid all key on it.
                        nLecID = Convert.ToInt32(obj);
                    }
                    else
                    {
                        // something is wrong...
                        myConnection.Close();
                        MessageBox.Show(this, m_Local.GetString("Database error creating new lecture", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    
                    // The connection is closed before the tree changes, which raise AfterSelect
                    // and run queries of their own.
                    myConnection.Close();
                
                    // add to tree
                    LectureSettings lecSet = new LectureSettings();
                    lecSet.m_nLectureID = nLecID;
                    lecSet.m_sTitle = dlg.m_sLectureTitle;
                    lecSet.m_sLecturerUserID = dlg.m_sLecturerUsername;
                    lecSet.m_sLecturerName = dlg.m_sLecturerName;
                    lecSet.m_FeedsDescription = null;
                    lecSet.m_bSelfSubscription = true;
                    lecSet.m_nMaxStudents = -1;
                    lecSet.m_nMaxStudentQuestions = 10;
                    lecSet.m_nMaxLateMinutes = -1;
                    lecSet.m_bUnicastFeeds = true;
                    lecSet.m_LectureStartTime = curTime;
                    lecSet.m_bArchiveFeeds = false;
                    lecSet.m_bLectureRunning = false;
                    // A day mask of 0 makes the new lecture a one-off lecture, so AfterSelect
                    // shows its date.
                    lecSet.m_nLectureDays = 0;
                    
                    TreeNode newNode = new TreeNode(dlg.m_sLectureTitle);
                    newNode.Tag = lecSet;
                    
                    // With the tree sorted, the new node is placed by title, not at the end.
                    treeViewLectures.Nodes[0].Nodes.Add(newNode);
                    treeViewLectures.Nodes[0].Expand();
                    // Selecting the node raises AfterSelect, which fills the panel from lecSet.
                    treeViewLectures.SelectedNode = newNode;
                    
                    //Notify server
                    byte [] byteData = m_NetworkProvider.ComposeNetworkMessage(MessageType.LecturesChanged, "OK");
                    // The same message and text follow a Save and a lecture deletion.
                    NotifyServer(byteData);  
                }
                catch(SqlException se)
                {
                    MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch(Exception exc)
                {
                    MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
		    }				    		    
		}
		
		/// <summary>
		/// Each edit handler below only enables Save; the three limit checkboxes also enable their
		/// text fields.
		/// </summary>
		private void textBoxTitle_TextChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void radioButtonUn_CheckedChanged(object sender, EventArgs e)
		{
		    // Switching between the two radio buttons fires both handlers, and each just enables
		    // Save.
		    buttonSave.Enabled = true;
		}

		private void radioButtonMult_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void checkBoxSub_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void checkBoxLimitStudents_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		    // The text is kept when the box is unchecked, so checking again restores the previous
		    // value. Save ignores the field while the box is unchecked.
		    textBoxMaxStudents.Enabled = checkBoxLimitStudents.Checked;
		}

		private void textBoxMaxStudents_TextChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void checkBoxQuestions_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		    // An unchecked questions box makes Save store -1.
		    textBoxQuestions.Enabled = checkBoxQuestions.Checked;
		}

		private void textBoxQuestions_TextChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void checkBoxLate_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		    // Save reads the minutes only while this box is checked.
		    textBoxLate.Enabled = checkBoxLate.Checked;
		}

		private void textBoxLate_TextChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void dateTimePickerDate_ValueChanged(object sender, EventArgs e)
		{
		    // The date picker is enabled only in one-off mode, so only one-off dates fire this
		    // from the user.
		    buttonSave.Enabled = true;
		}

		private void dateTimePickerTime_ValueChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}

		private void checkBoxArchive_CheckedChanged(object sender, EventArgs e)
		{
		    buttonSave.Enabled = true;
		}
		
		private void listBoxDays_SelectedIndexChanged(object sender, EventArgs e)
		{
		    // LocalizeGUI rebuilds the day list while m_bChangingLanguage is set, so a language
		    // switch does not count as an edit.
		    if(m_bChangingLanguage == false)
		    {
		        // Outside a language switch, both user clicks and the selections AfterSelect makes
		        // enable Save. AfterSelect disables it again at its end.
		        buttonSave.Enabled = true;
		    }
		}
		
		private void buttonAddFeeds_Click(object sender, EventArgs e)
		{
			// At most 3 feeds per lecture. The import dialog is told how many slots remain.
			if(dataGridFeeds.DataSource != null && 
					((DataView)dataGridFeeds.DataSource).Table.Rows.Count == 3)
			{
				// The Hand icon marks this as a refusal, not an error.
				MessageBox.Show(this, m_Local.GetString("The maximum number of feeds is 3. Please delete some feeds before adding new ones.", m_sCurrentLanguage), m_Local.GetString("Not allowed", m_sCurrentLanguage),
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			
			AddFeeds dlg = new AddFeeds();
            // Nothing changes unless the feed dialog returns OK.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            
            // Imported feeds come from a configuration file. Static, dynamic and foreign feeds are
            // built from the dialog's fields below.
            if (dlg.m_FeedType == FeedType.Import)
            {
                // look in the registry for IPX ServerImagePath
                OpenFileDialog op = new OpenFileDialog();
                string sInitDir = "";

                try
                {
                    // The live server's service key is used only to suggest the starting folder of
                    // the file dialog.
                    RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(
                        @"SYSTEM\CurrentControlSet\Services\ULiveServer", false);

                    object keyValue = softwareKey.GetValue("ImagePath");
                    if (keyValue != null)
                    {
                        // usual string is SpecialFolder + "\Unreal Live Encoder\ULiveServer.exe" -t 30 -c 300
                        char[] charsToTrim = { '"', '\\' };      
                        string impPath = keyValue.ToString();
                        impPath = impPath.Trim(charsToTrim);
		                // The same version-based rule that locates the media server config picks
		                // this folder.
		                sInitDir = GetUnrealFolder(impPath, "ULiveServer.exe");
                    }
                }
                catch { }
                
                // An empty folder is used when the registry lookup failed.
                op.InitialDirectory = sInitDir;
                op.Filter = op.Filter = "config files (*.config)|*.config";
                // The suggested file name is pre-filled; any config file can still be chosen.
                op.FileName = "ULiveMediaGrabber.config";
                op.Title = "Unreal Live Server configuration file";
                
                if (op.ShowDialog() == DialogResult.OK)
                {
                    // feed
                    Feeds feedsDlg = new Feeds();
                    
                    // extract feeds info
                    List<AVFeedDescription> feedsList = ExtractFeedsInfo(op.FileName);
                    // ExtractFeedsInfo returns null after it has already shown the parse error, so
                    // nothing is added.
                    if (feedsList != null)
                    {
                        feedsDlg.m_Feeds = feedsList;
                        // The dialog is told how many slots remain: with one feed present, 2.
                        feedsDlg.m_nNumberAllowed = 3 - ((DataView)dataGridFeeds.DataSource).Table.Rows.Count;
                        // show dialog
                        if (feedsDlg.ShowDialog(this) == DialogResult.OK)
                        {
                            // fill list
                            FillFeedsGrid(feedsDlg.m_Feeds);
                            // The feeds are only in the grid now. The media server changes on
                            // Save.
                            buttonSave.Enabled = true;
                            dataGridFeeds.Tag = true;
                        }
                    }
                }
            }
            else   // static or dynamic
            {
                // Exactly one feed is built in this branch.
                List<AVFeedDescription> feeds = new List<AVFeedDescription>();
                AVFeedDescription feed = new AVFeedDescription();
                
                long nW = 480;
                long nH = 360;
                // Size defaults to 480x360. An entered width below 60 or height below 40 is raised
                // to that minimum, so a width of 30 becomes 60.
                if(dlg.m_sVideoWidth.Length != 0)
                {
                    // Convert.ToInt32 throws on a non-numeric width or height entry.
                    nW = Math.Max(60, Convert.ToInt32(dlg.m_sVideoWidth));
                }
                if(dlg.m_sVideoHeight.Length != 0)
                {
                    nH = Math.Max(40, Convert.ToInt32(dlg.m_sVideoHeight));
                }
                // With no size entered, the description starts as "480x360".
                feed.m_sDescription = nW.ToString() + "x" + nH.ToString();

                if(dlg.m_FeedType == FeedType.Static)
                {                                                 
                    // The static source ID is reduced modulo 255, so an entry of 300 is stored as
                    // 45. A non-numeric entry throws.
                    feed.m_nSourceID = Convert.ToInt32(dlg.m_sLiveID)%255;
                    // A static feed keeps the live server address entered in the dialog.
                    feed.m_sLiveServerIPAddress = dlg.m_sLiveIP;
                }
                else if (dlg.m_FeedType == FeedType.Dynamic)
                {
                    // Generate feed GUID
                    feed.m_sDescription = "eLecture_" + Guid.NewGuid() + "; " + dlg.m_sDynamicPwd + "; " + feed.m_sDescription;
                    // The description now has the form "eLecture_<guid>; <pwd>; WxH", which
                    // buttonSave_Click splits back into the alias and password.
                    feed.m_nSourceID = 1;
                    // Save checks for this "Dynamic" marker, together with the "eLectu" prefix, to
                    // keep the stored alias.
                    feed.m_sLiveServerIPAddress = "Dynamic";
                }
                else if (dlg.m_FeedType == FeedType.Foreign)
                {
                    // The protocol text is joined directly to the URL, and buttonSave_Click
                    // detects the protocol from the first 6 characters.
                    feed.m_sDescription = dlg.m_sForeignProtocol + dlg.m_sForeignURL + "; " + feed.m_sDescription;
                    feed.m_nSourceID = 1;
                    // The dashes fill the server column, because a foreign feed is reached through
                    // its URL.
                    feed.m_sLiveServerIPAddress = "------";
                }
                // The description holds everything Save needs to rebuild this feed.
                feeds.Add(feed);
                            
                // FillFeedsGrid appends this row to any existing feeds.
                FillFeedsGrid(feeds);
 
                buttonSave.Enabled = true;
                // The modified flag makes the next Save rebuild every broadcast.
                dataGridFeeds.Tag = true;
            }
		}
		
		/// <summary>
		/// A null list, as stored for a lecture without feeds, adds nothing. Rows are appended, so
		/// the caller clears the table first when replacing.
		/// </summary>
		private void FillFeedsGrid(List<AVFeedDescription> list)
		{
			// Returning early also keeps the grid bound, since it is unbound only below.
			if(list == null) 
				return;
				
			// Mono's DataGrid loses its current row when rows are added to its empty bound list, so
			// the rows are added while it is unbound.
			DataView feedsView = (DataView)dataGridFeeds.DataSource;
			dataGridFeeds.DataSource = null;
			foreach(AVFeedDescription item in list)
            {
                DataRow newRow = feedsView.Table.NewRow();
                newRow[0] = item.m_sLiveServerIPAddress;
                // The source ID is stored as text, and Save turns it back into an int with
                // Convert.ToInt32.
                newRow[1] = item.m_nSourceID.ToString();
                newRow[2] = item.m_sDescription;
                                
                feedsView.Table.Rows.Add(newRow);
            }		
			// Rebinding shows all appended rows at once.
			dataGridFeeds.DataSource = feedsView;
		}
		
		private List<AVFeedDescription> ExtractFeedsInfo(string sFileName)
        {
            try
            {
                // The list may hold more feeds than slots remain; the Feeds dialog gets the
                // allowed count separately.
                List<AVFeedDescription> feeds = new List<AVFeedDescription>();
                XmlDocument doc = new XmlDocument();
                // Malformed XML throws XmlException, which is shown, and null is returned.
                doc.Load(sFileName);
                XmlNamespaceManager uls = new XmlNamespaceManager(doc.NameTable);
                // Source elements are found by name alone, while the Frame and Resize lookups
                // below need this registered prefix.
                uls.AddNamespace("uls", "http://umediaserver.net/LiveMediaConfig");
                // Each Source element becomes one feed, e.g. "Video: Cam; 25 fps; 640x480. Audio:
                // Mic.". The Resize output size is preferred over the Frame size. A missing
                // attribute throws, an error is shown and null is returned, so nothing is added.
                XmlNodeList oldFormatFeeds = doc.GetElementsByTagName("Source");                
                for (int i = 0; i < oldFormatFeeds.Count; i++)
                {
                    AVFeedDescription newFeed = new AVFeedDescription();
                    // A missing ID attribute gives a null reference, which the general catch
                    // reports.
                    newFeed.m_nSourceID = Convert.ToInt32(oldFormatFeeds[i].Attributes["ID"].InnerText);
                    XmlNode Video = null;
                    // Children are visited in document order, so the text reflects the order of
                    // Video and Audio in the file.
                    for (int j = 0; j < oldFormatFeeds[i].ChildNodes.Count; j++)
                    {
                        if (oldFormatFeeds[i].ChildNodes[j].Name == "Video")
                        {
                            Video = oldFormatFeeds[i].ChildNodes[j];
                            // The text is built by concatenation, and each Video child adds its
                            // source name and frame rate with translated labels.
                            newFeed.m_sDescription += m_Local.GetString("Video", m_sCurrentLanguage) + ": " + Video.Attributes["SourceName"].InnerText +
                                "; " + Video.Attributes["FrameRate"].InnerText + " " + m_Local.GetString("fps", m_sCurrentLanguage);
                            XmlNode Frame = Video.SelectSingleNode("uls:Frame", uls);
                            // Without a Frame element no size is appended.
                            if (Frame != null)
                            {
                                XmlNode Resize = Frame.SelectSingleNode("uls:Resize/uls:OutputSize", uls);
                                if (Resize != null)
                                {
                                    // With a Resize element, the output size, such as "640x480",
                                    // is appended.
                                    newFeed.m_sDescription += "; " + Resize.Attributes["Width"].InnerText + "x" + Resize.Attributes["Height"].InnerText;
                                }
                                else
                                {
                                    newFeed.m_sDescription += "; " + Frame.Attributes["Width"].InnerText + "x" + Frame.Attributes["Height"].InnerText;
                                }
                            }
                        }
                        else if (oldFormatFeeds[i].ChildNodes[j].Name == "Audio")
                        {
                            XmlNode Audio = oldFormatFeeds[i].ChildNodes[j];
                            // The ". " separator is added only when a Video child came earlier in
                            // the same Source.
                            if (Video != null)
                                newFeed.m_sDescription += ". ";
                            newFeed.m_sDescription += m_Local.GetString("Audio", m_sCurrentLanguage) + ": " + Audio.Attributes["SourceName"].InnerText + ".";
                        }
                    }
                    // Every Source yields a feed, even one without Video or Audio children, which
                    // then gets an empty description.
                    feeds.Add(newFeed);
                }

                return feeds;
            }
            catch (XmlException xe)
            {
                MessageBox.Show(this, xe.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
		
		private void buttonAddLec_Click(object sender, EventArgs e)
		{
		    LecturerConfig dlg = new LecturerConfig();
		    // This flag is set before the dialog opens; buttonAddLec_Click then reads the chosen
		    // lecturer back from the dialog.
		    dlg.m_bMustSelectMode = true;
		    if(dlg.ShowDialog() == DialogResult.OK)
		    {
		        // The visible full name and the Tag username change together, so Save writes a
		        // matching pair.
		        textBoxLecturer.Text = dlg.m_sLecturerName;
		        // The lecturer's username is kept in Tag, and Save reads it from there.
		        textBoxLecturer.Tag = dlg.m_sLecturerUsername;
		        
		        // The lecturer change is stored only when Save runs.
		        buttonSave.Enabled = true;
		    }
		}		
		
		private void dataGridUsers_MouseUp(object sender, MouseEventArgs e)
        {
            // With no rows there is no current cell to inspect.
            if (((DataView)dataGridUsers.DataSource).Table.Rows.Count == 0)
            {
                return;
            }
           
            // Compare the Subscribed value before and after EndEdit to tell whether this click
            // changed the box. Other clicks leave the row in its loaded Added state. The grid's
            // row is taken through the view, whose order differs from the table's once sorted.
            DataRow row = ((DataView)dataGridUsers.DataSource)[dataGridUsers.CurrentCell.RowNumber].Row;
            // Column 5 is Subscribed, read before the grid commits the click.
            bool bOldVal = Convert.ToBoolean(row[5]);
            // Passing false commits the pending edit into the row instead of discarding it.
            dataGridUsers.EndEdit(dataGridUsers.TableStyles[0].GridColumnStyles[5], dataGridUsers.CurrentCell.RowNumber, false);
            bool bNewVal = Convert.ToBoolean(row[5]);

            if (bOldVal != bNewVal)
            {
                // The Save button is enabled only when a value actually flipped.
                buttonSaveUsers.Enabled = true;
                // AcceptChanges moves the row from Added to Unchanged, which is the mark the save
                // loop looks for. A row toggled twice stays marked and is rewritten with its
                // current value.
                row.AcceptChanges();
            }
            // Mono's DataGrid toggles a bool cell only while its column is being edited. After a
            // click on a row header the grid stays out of edit, or its Delete key deletes nothing.
            if (dataGridUsers.HitTest(e.X, e.Y).Type != DataGrid.HitTestType.RowHeader)
                dataGridUsers.BeginEdit(dataGridUsers.TableStyles[0].GridColumnStyles[5],
                    dataGridUsers.CurrentCell.RowNumber);
        }
        
        /// <summary>
        /// The server notification is sent only if the service was running when the save started. A
        /// failure to query the service counts as not running.
        /// </summary>
        private void buttonSaveUsers_Click(object sender, EventArgs e)
		{ 
			// One connection serves every row in the loop and is closed in finally.
			SqlConnection myConnection = new SqlConnection();
			try
			{ 
                // check if server is running. and notify if required
                bool bIsServerRunning = false;
                ServiceController service1;
                try
                {
                    // The service state is read once, before any row is written.
                    service1 = new ServiceController("ELecture Server");                                                                                        
                    bIsServerRunning = (service1.Status==ServiceControllerStatus.Running);
                }
                catch { }
                
                // Rows are walked in table order, not view order, because only the row state
                // matters.
                myConnection.ConnectionString = m_sConnString;
                //Open the Connection
                myConnection.Open();
    
                // loop
                for(int i=0; i<((DataView)dataGridUsers.DataSource).Table.Rows.Count; i++)
                {
                    // Only rows whose state is Unchanged (Modified once Mono's DataGrid commits the
                    // box again) are written, and that state marks a toggled row. Rows filled by
                    // LoadUsers stay Added until the mouse handler calls AcceptChanges on a row
                    // whose Subscribed value changed. After any row deletion, the whole table is
                    // accepted, so every remaining row is Unchanged and gets rewritten on the next save.
                    if(((DataView)dataGridUsers.DataSource).Table.Rows[i].RowState != DataRowState.Added)
                    {
                        // Column 0 is the username.
                        string username = ((DataView)dataGridUsers.DataSource).Table.Rows[i][0].ToString();
                        // Column 5 holds the Subscribed value to store.
                        bool bNewVal = Convert.ToBoolean(((DataView)dataGridUsers.DataSource).Table.Rows[i][5]);
    
                        // remove subscription
                        LectureSettings lecSet = (LectureSettings)treeViewLectures.SelectedNode.Tag;
                        
                        // Any existing subscription is deleted before a new one is inserted, so a
                        // checked user has exactly one row and an unchecked user has none.
                        string sCmd = "DELETE from LectureParticipants Where Username = @Username and Lectureid = " + lecSet.m_nLectureID.ToString();
                        
                        SqlCommand myCommand = new SqlCommand(sCmd, myConnection);
                        myCommand.Parameters.AddWithValue("@Username", username);
                        // The delete runs even for a row being subscribed, so the insert below
                        // never duplicates a subscription.
                        myCommand.ExecuteNonQuery();
                        
                        if (bNewVal)
                        {
	                        sCmd = "INSERT INTO LectureParticipants (Lectureid, Username) VALUES (" + 
	                                        lecSet.m_nLectureID.ToString() + ", @Username)";
	
	                        myCommand = new SqlCommand(sCmd, myConnection);                                        
	                        myCommand.Parameters.AddWithValue("@Username", username);
	                        // The insert is expected to add one row. A different count shows a
	                        // message, and the loop goes on with the next row.
	                        if(myCommand.ExecuteNonQuery() != 1)
	                        {
	                            // something is wrong...
	                            MessageBox.Show(this, m_Local.GetString("Error subscribing user", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
	                                MessageBoxButtons.OK, MessageBoxIcon.Error);
	                        }
                        }

                        // One notification is sent per rewritten row, carrying that username.
                        if (bIsServerRunning)
                        {
                            byte[] byteData = m_NetworkProvider.ComposeNetworkMessage(MessageType.SubscriptionStatusChanged,
                                username);   // pass username
                            NotifyServer(byteData);                            
                        }
                    }
                }   
			}
			catch(SqlException se)
			{
				MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// The connection is closed even after a failure part way through the rows.
				myConnection.Close();
			}
			 			 			
			// The button is disabled even after an error. Rewritten rows stay Unchanged, so a
			// later save writes them again.
			buttonSaveUsers.Enabled = false; 
		}
        /*******************************************************************************
		 * Save
		 *******************************************************************************/
		private void buttonSave_Click(object sender, EventArgs e)
		{
			// Requires a selected node. The root node has no settings to save.
			if(treeViewLectures.SelectedNode.Tag == null)
				return;
				
			// Every failure below is caught and shown, and the Save button is still disabled at
			// the end.
			try
			{												
				// lecSet is the node's Tag object. The assignments further down change what the
				// tree holds, even when UpdateLecture later fails.
				LectureSettings lecSet = (LectureSettings)treeViewLectures.SelectedNode.Tag;
				
				/* Check if this lecture is running */
		        lecSet.m_bLectureRunning = IsLectureRunning(lecSet.m_nLectureID);
		        // Update GUI
		        if(lecSet.m_bLectureRunning)
		        {
		            // The status label is refreshed here as well, so a lecture that started since
		            // selection shows as running.
		            labelStatus.Text = m_Local.GetString("Running now", m_sCurrentLanguage);
		        }
		        else
		        {
		            labelStatus.Text = "";
		        }
		        
		        // A running lecture cannot be modified. The state is read from the database, not
		        // from the cached flag.
		        if(lecSet.m_bLectureRunning)
		        {
		            MessageBox.Show(this, m_Local.GetString("This lecture is currently running and can not be modified", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here keeps Save enabled, so the edits can be saved once the
                    // lecture stops.
                    return;
		        }
		        
		        // All three limits and the day list are checked before any media server change. A
		        // failure returns with the edits kept and Save still enabled.
		        if(checkBoxLimitStudents.Checked)
		        {
		            // A checked limit needs a non-empty digit string. An unchecked one is saved as
		            // -1.
		            if((textBoxMaxStudents.Text.Length == 0)||(!ValidateNumericField(textBoxMaxStudents.Text)))
		            {
		                // The message appears for an empty field as well as for non-digits or a
		                // value too large for an int.
		                MessageBox.Show(this, m_Local.GetString("Enter correct students limit", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
		                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
		            }
		        }
		        
		        if(checkBoxQuestions.Checked)
		        {
		            if((textBoxQuestions.Text.Length == 0)||(!ValidateNumericField(textBoxQuestions.Text)))
		            {
		                MessageBox.Show(this, m_Local.GetString("Enter correct questions limit", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
		                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
		            }		            
		        }		        
		        
		        if(checkBoxLate.Checked)
		        {
		            if((textBoxLate.Text.Length == 0)||(!ValidateNumericField(textBoxLate.Text)))
		            {
		                MessageBox.Show(this, m_Local.GetString("Enter correct number of minutes", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
		                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
		            }		            
		        }		        
		        
		        if(checkBoxPeriodic.Checked && listBoxDays.SelectedItems.Count==0)
		        {
		            MessageBox.Show(this, m_Local.GetString("Select days of week for periodic lecture", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
		                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
		        }
		        
		        // Titles longer than 50 characters are cut to 50 before they are saved or used in
		        // broadcast names.
		        if(textBoxTitle.Text.Length > 50)
		        {
		            // Setting Text fires TextChanged, but Save is disabled again at the end.
		            textBoxTitle.Text = textBoxTitle.Text.Substring(0, 50);
		        }
 		        
		        
		        // if feeds were modified		            
		        if(dataGridFeeds.Tag != null)
                {
                    // A non-null Tag marks the feeds as modified, either by an add or by a row
                    // deleted in the grid. In that case every old broadcast and archive source is
                    // removed and all grid rows are pushed again. Otherwise only the archive state
                    // is reconciled.
                    Manager serverManager = new ManagerClass();
                    // The broadcast manager and the archive admin are created fresh for each save
                    // that rebuilds feeds.
                    UArchivalAdmin archAdmin = new UArchivalAdminClass();
                    bool bArchConfigMod = false;
                    // remove old feeds
                    if (lecSet.m_FeedsDescription != null)
                    {
                        foreach (AVFeedDescription item in lecSet.m_FeedsDescription)
                        {
                            // remove
                            serverManager.RemoveLiveBroadcast(item.m_sMediaServerAlias);
                            try
                            {
                                // Removal goes by the stored archive flag, not the checkbox,
                                // because the old sources were archived under the old setting.
                                if (lecSet.m_bArchiveFeeds)
                                {
                                    bArchConfigMod = true;
                                    // The archive sources are registered under the local media
                                    // server at 127.0.0.1.
                                    archAdmin.RemoveLiveSource("127.0.0.1", item.m_sMediaServerAlias);
                                }
                            }
                            catch (Exception )
                            {
                            }
                        }
                        try
                        {
                            // Commit runs only when at least one archive source was removed.
                            if(bArchConfigMod)
                                archAdmin.Commit();
                        }
                        catch { }
                    }
                    
                    // An empty grid stores a null list, the same state a new lecture has.
                    if (((DataView)dataGridFeeds.DataSource).Table.Rows.Count == 0)
                    {
                        lecSet.m_FeedsDescription = null;
                    }
                    else
                    {
                        // Add new feeds
                        lecSet.m_FeedsDescription = new List<AVFeedDescription>();                    
                        
                        if(checkBoxArchive.Checked)
                        {
                            try
                            {
                                // The media server is registered again on every save with
                                // archiving on, using the port and hash read at startup. Its
                                // failure is ignored, and the feeds are still added.
                                archAdmin.AddMediaServerWithHash("127.0.0.1", (uint)m_nMediaServerPort, 
                                    m_sArchivalHash, "Local Media Server for Electure");
                                archAdmin.ConfigureCleanup(1, false);
                                archAdmin.Commit();
                            }
                            catch { }
                        }
                        
                        for(int i=0; i<((DataView)dataGridFeeds.DataSource).Table.Rows.Count; i++)
                        {
                            AVFeedDescription feed = new AVFeedDescription();
                            // Cells are read by grid row and column. Sorting is disabled on this
                            // grid, so row i is table row i.
                            feed.m_sLiveServerIPAddress = dataGridFeeds[i,0].ToString();
                            feed.m_nSourceID = Convert.ToInt32(dataGridFeeds[i,1]);
                            feed.m_sDescription = dataGridFeeds[i,2].ToString();
                            
                            string sAliasName = "";
                            string sProtocol = "";
                            // Descriptions of 6 characters or fewer get no protocol and no alias,
                            // and end up in the static branch.
                            if(feed.m_sDescription.Length > 6)
                            {
                                sProtocol = feed.m_sDescription.Substring(0, 6);
                                // The alias text is everything before the last ';', so
                                // "eLecture_abc; pw; 480x360" gives "eLecture_abc; pw".
                                int idx = feed.m_sDescription.LastIndexOf(';');
                                if(idx != -1)
                                {
                                    sAliasName = feed.m_sDescription.Substring(0, idx);
                                }
                            }

                            // A row is treated as dynamic only when its description starts with
                            // "eLectu" and its server column is "Dynamic". Every other row gets a
                            // fresh media server alias, so saving changed feeds recreates all
                            // broadcasts under new names.
                            if (sProtocol != "eLectu" || feed.m_sLiveServerIPAddress != "Dynamic")
                            {
                                // A new GUID alias is made on each save, so the stored alias
                                // always names the broadcast just created.
                                feed.m_sMediaServerAlias = "eLecture_" + Guid.NewGuid();

                                if (sProtocol == "rtsp:/")
                                {
                                    serverManager.AddRTSPReBroadcast(feed.m_sMediaServerAlias,
                                        sAliasName.Substring(7), true, 1, "", "", true, true, true, true, false, -1, 4, 0,
                                        "ELecture feed for " + textBoxTitle.Text, true,
                                        "", "", "");
                                }
                                else if (sProtocol == "mpts:/")
                                {
                                    // The mpts URL is cut after 7 characters in the same way.
                                    serverManager.AddMPEG2TSReBroadcast(feed.m_sMediaServerAlias,
                                        sAliasName.Substring(7), -1, -1, -1, true, true, true, true, false, -1, 4, 0,
                                        "ELecture feed for " + textBoxTitle.Text, true,
                                        "", "", "");
                                }
                                else if (sProtocol == "mms://")
                                {
                                    serverManager.AddMMSReBroadcast(feed.m_sMediaServerAlias,
                                        sAliasName.Substring(6), true, true, true, true, false, -1, 4, 0,
                                        "ELecture feed for " + textBoxTitle.Text, true,
                                        "", "", "");
                                }                                
                                else
                                {
                                    // Rows with any other prefix are pushed as static broadcasts
                                    // using the server column and source ID from the grid.
                                    serverManager.AddStaticLiveBroadcast(feed.m_sMediaServerAlias,
                                        feed.m_sLiveServerIPAddress, feed.m_nSourceID, true, true, false, -1, 4, 0,
                                        "ELecture feed for " + textBoxTitle.Text, true,
                                        "", "", "");
                                }
                            }
                            else   // dynamic feed
                            {
                                // The dynamic description is "eLecture_<guid>; <pwd>; WxH".
                                // sAliasName already had the last "; WxH" cut off, so the part
                                // before its last ';' is the alias and idx + 2 skips "; " to reach
                                // the password. If no ';' is found, no broadcast is added, but the
                                // feed is still stored with an empty alias.
                                int idx = sAliasName.LastIndexOf(';');
                                // Without a second ';' the description does not have the dynamic
                                // form.
                                if (idx != -1)
                                {
                                    // A dynamic feed reuses its stored alias, so its publishing
                                    // name stays the same across saves.
                                    feed.m_sMediaServerAlias = sAliasName.Substring(0, idx);
                                    // With "eLecture_abc; pw", idx is 12 and idx + 2 is 14, giving
                                    // the password "pw".
                                    string sPassword = sAliasName.Substring(idx + 2);
                                    serverManager.AddDynamicLiveBroadcast(feed.m_sMediaServerAlias, sPassword,
                                         true, true, false, -1, 4, 0,
                                        "ELecture feed for " + textBoxTitle.Text, true,
                                        "", "", "");
                                }                                
                            }
                            
                            // The rebuilt list replaces the old one and is what UpdateLecture
                            // serializes.
                            lecSet.m_FeedsDescription.Add(feed);
                            // Archive sources are queued per feed and committed once after the
                            // loop.
                            if(checkBoxArchive.Checked)
                            {
                                try
                                {
                                    // Each source uses the alias chosen above, the root archive
                                    // folder and the current title.
                                    archAdmin.AddLiveSource("127.0.0.1", feed.m_sMediaServerAlias,
                                    "ELecture", m_sRootArchiveFolder, 180, "ELecture",
                                    textBoxTitle.Text);
                                    // archive will be commited after all feeds added
                                }
                                catch { }
                            }
                        }
                        
                        // Commit here
                        if(checkBoxArchive.Checked)
                        {
                            try
                            {
                                // One commit covers every source queued in the loop.
                                archAdmin.Commit();
                            }
                            catch {}
                        }
                    }
                    // The broadcasts now match the grid.
                    dataGridFeeds.Tag = null;
                }
                else
                {
                    // If archive was modified
                    if(lecSet.m_FeedsDescription != null)
                    {
                        // A lecture with no feeds has nothing to archive, so this branch does
                        // nothing for it.
                        UArchivalAdmin archAdmin = new UArchivalAdminClass();

                        // With feeds unchanged, only a change of the archive flag does anything.
                        // Off to on registers the media server and adds each feed as a source; on
                        // to off removes each source; no change leaves sources as they are.
                        if(!lecSet.m_bArchiveFeeds && checkBoxArchive.Checked)
                        {                             
                            try
                            {
                                // Add media server
                                archAdmin.AddMediaServerWithHash("127.0.0.1", (uint)m_nMediaServerPort, 
                                    m_sArchivalHash, "Local Media Server for Electure");
                                archAdmin.ConfigureCleanup(1, false);
                                archAdmin.Commit();
                            }
                            catch { }
                        }
                        // add or remove sources
                        foreach(AVFeedDescription feed in lecSet.m_FeedsDescription)
                        {  
                            try
                            {                                              
                                // The stored flag against the checkbox chooses between removing
                                // and adding each source.
                                if(lecSet.m_bArchiveFeeds && !checkBoxArchive.Checked)
                                {                                   
                                    archAdmin.RemoveLiveSource("127.0.0.1", feed.m_sMediaServerAlias);
                                }
                                else if(!lecSet.m_bArchiveFeeds && checkBoxArchive.Checked)
                                {
                                    // These arguments match those used when the feeds were
                                    // rebuilt.
                                    archAdmin.AddLiveSource("127.0.0.1", feed.m_sMediaServerAlias,
                                    "ELecture", m_sRootArchiveFolder, 180, "ELecture",
                                    textBoxTitle.Text);
                                }                               
                            }
                            catch { }
                        }
                        try
                        {
                            // Commit runs even when nothing was queued, and its failure is
                            // ignored.
                            archAdmin.Commit();
                        }
                        catch { }
                    }
                }
                
                // The settings object gets the control values only after the media server work, so
                // that work compared the old archive flag.
                lecSet.m_sTitle = textBoxTitle.Text;
                // The Tag was set by AfterSelect or by the lecturer dialog.
                lecSet.m_sLecturerUserID = textBoxLecturer.Tag.ToString();
                lecSet.m_sLecturerName = textBoxLecturer.Text;
                // The text passed validation above, so Convert.ToInt32 succeeds here.
                lecSet.m_nMaxStudents = checkBoxLimitStudents.Checked ? Convert.ToInt32(textBoxMaxStudents.Text) : -1;
                lecSet.m_nMaxStudentQuestions = checkBoxQuestions.Checked ? Convert.ToInt32(textBoxQuestions.Text) : -1;
                lecSet.m_nMaxLateMinutes = checkBoxLate.Checked ? Convert.ToInt32(textBoxLate.Text) : -1;
                lecSet.m_bUnicastFeeds = radioButtonUn.Checked;
                lecSet.m_bSelfSubscription = checkBoxSub.Checked;
                lecSet.m_bArchiveFeeds = checkBoxArchive.Checked;
                // The mask is reset and rebuilt from the current selection, so unselected days
                // drop out.
                lecSet.m_nLectureDays = 0;
                
                // In periodic mode the start time is parsed from the time text alone, so it
                // carries the current date, and the days go into a bitmask. Listbox index i sets
                // bit i + 1, and bit 0 is never used. Monday and Wednesday (indices 0 and 2) give
                // 2 | 8 = 10. In one-off mode, the date and time texts are joined and parsed with
                // the current culture.
                if (checkBoxPeriodic.Checked)
                {
                    // use lecture days, and ignore lecture date
                    lecSet.m_LectureStartTime = DateTime.Parse(dateTimePickerTime.Text);
                    // The loop walks only the selected indices.
                    for(int nDay=0; nDay<listBoxDays.SelectedIndices.Count; nDay++)
                    {
                        lecSet.m_nLectureDays |= (int)Math.Pow(2, listBoxDays.SelectedIndices[nDay]+1);
                    }
                }
                else
                {
                    // use lecture date, ignore lecture days
                    lecSet.m_LectureStartTime = DateTime.Parse(dateTimePickerDate.Text + ' ' + dateTimePickerTime.Text);
                }

                // An open failure throws from UpdateLecture to the catch below, after lecSet has
                // already changed.
                UpdateLecture(lecSet);
                
                // The node shows the possibly shortened title.
                treeViewLectures.SelectedNode.Text = lecSet.m_sTitle;
                
                // Notify server
                byte [] byteData = m_NetworkProvider.ComposeNetworkMessage(MessageType.LecturesChanged, "OK");
                // The server is told after the database row has been written.
                NotifyServer(byteData);				
			}
			catch(SqlException se)
			{
				MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
						
			// Save is disabled on every path that reaches this line, including caught errors.
			buttonSave.Enabled = false;
		}
		
		/// <summary>
		/// True only if every character is a digit and the number fits an int, so signs and
		/// spaces are rejected. An empty string returns true, which is why callers check the
		/// length first.
		/// </summary>
		private bool ValidateNumericField(string sText)
        {
        	// Char.IsDigit accepts Unicode digits beyond 0 to 9. Int32.TryParse may reject them,
        	// and then the result is false.
        	for(int i=0; i<sText.Length; i++)
            {
                if(Char.IsDigit(sText[i]) == false)
                {
                    return false;
                }
            }
            
            int nValue;
            // All-digit text that is too large fails here: "2147483648" returns false.
            return sText.Length == 0 || Int32.TryParse(sText, out nValue);
        }
		
		/// <summary>
		/// Writes every editable field of the lecture row. A row count other than 1 only shows a
		/// message; the caller has already updated the in-memory settings and still renames the
		/// node and notifies the server.
		/// </summary>
		public void UpdateLecture(LectureSettings set)
		{
		    string sTitle = set.m_sTitle;            
            string sLecturerUsername = set.m_sLecturerUserID;
            string sFullName = set.m_sLecturerName;
            // The feed list is turned into the text that LoadLectures parses back with FromString.
            string sFeeds = AVFeedDescription.ToString(set.m_FeedsDescription);
		
		    SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = m_sConnString;
			// The connection is opened outside the try, so an open failure throws to the caller
			// without reaching finally.
			myConnection.Open();
			try
			{
                // The strings go in as parameters, and the numbers and flags are formatted into
                // the text. Running is never written, so the running state is left as stored.
                string sCmd = "Update Lectures SET Lecturename = @Title" +
                                      ", Lecturer = @Lecturer" +
                                      ", Lecturerfullname = @FullName" +
                                      ", Feeds = @Feeds" +
                                      ", Studentsubscription = " + Convert.ToInt32(set.m_bSelfSubscription).ToString() +
                                      ", Maxstudents = " + set.m_nMaxStudents.ToString() +            
                                      ", Maxstudentquestions = " + set.m_nMaxStudentQuestions.ToString() +            
                                      ", Maxlateminutes = " + set.m_nMaxLateMinutes.ToString() +            
                                      ", Unicast = " + Convert.ToInt32(set.m_bUnicastFeeds).ToString() +            
                                      ", Scheduledtime = '" + set.m_LectureStartTime.ToString("s") +            
                                      "', Scheduledweekdays = " + set.m_nLectureDays.ToString() +
                                      ", Archive = " + Convert.ToInt32(set.m_bArchiveFeeds).ToString() +
                                      " WHERE Lectureid = " + set.m_nLectureID.ToString();         

                SqlCommand myCommand = new SqlCommand(sCmd, myConnection);                        
                myCommand.Parameters.AddWithValue("@Title", sTitle);
                myCommand.Parameters.AddWithValue("@Lecturer", sLecturerUsername);
                myCommand.Parameters.AddWithValue("@FullName", sFullName);
                myCommand.Parameters.AddWithValue("@Feeds", sFeeds);
                // Only a missing or duplicated row changes the count from 1.
                if(myCommand.ExecuteNonQuery() != 1)
                {
                    // something is wrong...
                    MessageBox.Show(this, m_Local.GetString("Database error updating lecture", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }			
			}
			finally
			{
			    // The connection is closed whether or not the update succeeded.
			    myConnection.Close();
			}
		}
		
		/// <summary>
		/// The connection is opened lazily. A stale socket is closed and the provider stopped
		/// before reconnecting. Any failure clears the connected flag so the next call reconnects,
		/// and the message that failed is dropped without notice.
		/// </summary>
		public void NotifyServer(byte [] bytedata)
		{
			try
			{			
				// A new connection is made only while the flag is cleared. Otherwise the existing
				// provider sends directly.
				if (m_bIsConnectedToServer == false)
                {
                    if (m_Sock != null)
                    {
                        // The field is cleared before Close, so nothing else can use the old
                        // socket during the swap.
                        Socket tmp = m_Sock;
                        m_Sock = null;
                        tmp.Close();
                            
                        // The provider is stopped only when an old socket existed, since only then
                        // was it started.
                        m_NetworkProvider.Stop();
                    }

                    // Resolving the literal address returns it, and AddressList[0] gives the
                    // endpoint address.
                    System.Net.IPHostEntry hostEntry = System.Net.Dns.Resolve("127.0.0.1");
                    System.Net.IPAddress ipAdr = hostEntry.AddressList[0];
                    System.Net.IPEndPoint ep = new System.Net.IPEndPoint(ipAdr, m_nELectureServerPort);
                    m_Sock = new Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                        System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                    // Connect blocks until the local server accepts, or throws when nothing
                    // listens on the port.
                    m_Sock.Connect(ep);
                    // The flag is set before Start. If Start throws, the catch clears it again.
                    m_bIsConnectedToServer = true;

                    // The provider gets this form's two callbacks: ProcessMessage for incoming
                    // messages and OnCommError for errors.
                    m_NetworkProvider.Start(m_Sock,
                        new ELectureAsyncTCPEncryptedSocket.ProcessMessageType(this.ProcessMessage),
                        new ELectureAsyncTCPEncryptedSocket.OnErrorType(this.OnCommError));
                }
				// Both the new-connection path and the existing-connection path send here.
				m_NetworkProvider.SendMessage(bytedata);			
			}
			catch {
				// Clearing the flag makes the next call build a fresh connection.
				m_bIsConnectedToServer = false; }
		}
		
		/// <summary>
		/// Its empty body drops every message the server sends.
		/// </summary>
		public void ProcessMessage(MessageType type, string sMessage)
        {
        }

        /// <summary>
        /// Clearing the flag makes the next NotifyServer call reconnect.
        /// </summary>
        public void OnCommError()
        {
            m_bIsConnectedToServer = false;
        }
        
		/// <summary>
		/// Only the 64-bit key path is written. A missing key or a lack of write access is ignored,
		/// and the language is not saved.
		/// </summary>
		private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The socket is closed before the provider is stopped, the same order NotifyServer
			// uses on reconnect.
			if(m_Sock != null)
			{
			    m_Sock.Close();
				m_NetworkProvider.Stop();
			}
			
			try
			{
				RegistryKey keyLocalMachine=Registry.LocalMachine;
				// The key is opened writable, which needs write access to HKEY_LOCAL_MACHINE.
				RegistryKey softwareKey = keyLocalMachine.OpenSubKey(
				    @"Software\Unreal\ELecture\Server", true);
    	
				// ReadRegistry reads this value back as the starting language.
				softwareKey.SetValue("Language", m_sCurrentLanguage, RegistryValueKind.String);
    				
			}
			catch {	}						
		}

		/// <summary>
		/// Delete is allowed only for a lecture that is not running and only after confirmation.
		/// The Lectures row is deleted first; if that does not affect exactly one row, nothing else
		/// is touched.
		/// </summary>
		private void treeViewLectures_KeyDown(object sender, KeyEventArgs e)
		{
		    // The Tag test comes before the key test, so no key does anything on the root.
		    if(treeViewLectures.SelectedNode.Tag == null)
		    {
		        return;
		    }
		    
		    // Only the Delete key removes a lecture.
		    if(e.KeyCode != Keys.Delete)
		    {
		        return;
		    }

		try
		{							    
		    // The running state is re-read from the database before deletion, like Save does.
		    LectureSettings lecSet = (LectureSettings)treeViewLectures.SelectedNode.Tag;
		    
		    /* Check if this lecture is running */
		    lecSet.m_bLectureRunning = IsLectureRunning(lecSet.m_nLectureID);
		    // Update GUI
		    if(lecSet.m_bLectureRunning)
		    {
		        labelStatus.Text = m_Local.GetString("Running now", m_sCurrentLanguage);
		    }
		    else
		    {
		        labelStatus.Text = "";
		    }
		        
		    if(lecSet.m_bLectureRunning)
		    {
		        MessageBox.Show(this, m_Local.GetString("This lecture is currently running and can not be deleted", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
		    }
		   
		    // Answering No leaves everything as it was.
		    if(MessageBox.Show(this, m_Local.GetString("Are you sure to delete this lecture?", m_sCurrentLanguage), m_Local.GetString("Confirm", m_sCurrentLanguage), 
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
		    {
		        return;
		    }
			
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = m_sConnString;
			myConnection.Open();
			// The lecture id is an int formatted into the command text.
			string sCmd = "DELETE from Lectures Where Lectureid = " + lecSet.m_nLectureID.ToString();

			SqlCommand myCommand = new SqlCommand(sCmd, myConnection);                        
            // A count other than 1 stops the deletion before subscriptions, the tree or the media
            // server are touched.
            if(myCommand.ExecuteNonQuery() != 1)
            {
                // something is wrong...
                myConnection.Close();
                MessageBox.Show(this, m_Local.GetString("Database error deleting lecture", m_sCurrentLanguage), m_Local.GetString("Error", m_sCurrentLanguage), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }	
            
            // Subscriptions are removed next, then the tree node, and the media and archive
            // entries last with their errors ignored, so the database is cleaned even if those
            // services fail.
            sCmd = "DELETE from LectureParticipants Where Lectureid = " + lecSet.m_nLectureID.ToString();
			
			myCommand = new SqlCommand(sCmd, myConnection);                        
            // The row count is not checked, because a lecture may have no subscribers.
            myCommand.ExecuteNonQuery();
            
			// The connection is closed before the tree changes.
			myConnection.Close();  
			
			// remove from tree
			treeViewLectures.SelectedNode.Remove();
			
			// remove feeds
            Manager serverManager = new ManagerClass();
            UArchivalAdmin archAdmin = new UArchivalAdminClass();
            bool bArchModified = false;
            if (lecSet.m_FeedsDescription != null)
            {
                foreach (AVFeedDescription item in lecSet.m_FeedsDescription)
                {
                    // remove
                    try
                    {
                        // Each broadcast removal has its own try, so one failing alias does not
                        // stop the rest.
                        serverManager.RemoveLiveBroadcast(item.m_sMediaServerAlias);
                    }
                    catch(Exception ){}
                    try
                    {
                        // The stored archive flag decides which sources exist to remove.
                        if (lecSet.m_bArchiveFeeds)
                        {
                            bArchModified = true;
                            archAdmin.RemoveLiveSource("127.0.0.1", item.m_sMediaServerAlias);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                try
                {
                    if (bArchModified)
                    {
                        // Commit runs only when at least one archive source was queued for
                        // removal.
                        archAdmin.Commit();
                    }
                }
                catch { }
            }
			
			// notify server
            byte [] byteData = m_NetworkProvider.ComposeNetworkMessage(MessageType.LecturesChanged, "OK");
            // The server is told after the database, tree and media cleanup.
            NotifyServer(byteData);				
		}
        catch(SqlException se)
        {
             MessageBox.Show(this, se.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch(Exception exc)
        {
            MessageBox.Show(this, exc.Message, m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
		}

		private void editLecturersToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    LecturerConfig dlg = new LecturerConfig();
		    // This opens the lecturer editor as a modal dialog. Lecturer names already shown on
		    // lectures are not refreshed afterwards.
		    dlg.ShowDialog();
		}

		/// <summary>
		/// Starts the service if stopped and stops it if running. In any other state the click does
		/// nothing, and errors are ignored.
		/// </summary>
		private void stopELectureServerToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    // start service if stopped, and stop if running
		    try
		    {
		        // The service is looked up by its display or service name.
		        ServiceController service1 = new ServiceController("ELecture Server");
		        
		        if(service1.Status==ServiceControllerStatus.Stopped)
		        {
		            // Start returns without waiting for the service to reach Running.
		            service1.Start();
		        }
		        else if(service1.Status==ServiceControllerStatus.Running)
		        {
		            // Stop also returns at once. The menu text is updated only the next time the
		            // menu opens.
		            service1.Stop();
		        }
		    }
		    catch {    }
		}
		
		private void lecturesHistoryToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    History dlg = new History();
		    // Opens the history dialog as a modal dialog.
		    dlg.ShowDialog();
		}

		/// <summary>
		/// The menu text is refreshed each time the menu opens, to match the current service state.
		/// </summary>
		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    // find out if electure process is running to enable/disable
            try
            {
                // Reading Status throws when the service is not installed or cannot be queried,
                // which leads to the not-responding text.
                ServiceController service = new ServiceController("ELecture Server");
                // update menu
                if(service.Status == ServiceControllerStatus.Stopped)
                {
                    // When the service is stopped, the entry offers to start it.
                    stopELectureServerToolStripMenuItem.Text = m_Local.GetString("Start ELecture Server", m_sCurrentLanguage);
                }
                else if(service.Status == ServiceControllerStatus.Running)
                {
                    stopELectureServerToolStripMenuItem.Text = m_Local.GetString("Stop ELecture Server", m_sCurrentLanguage);
                }
                else
                {
                    // Pending states get a neutral text, and clicking in that state does nothing.
                    stopELectureServerToolStripMenuItem.Text = m_Local.GetString("ELecture Server changing state...", m_sCurrentLanguage);
                }
            }
            catch
            {
                stopELectureServerToolStripMenuItem.Text = m_Local.GetString("ELecture Server is not responding", m_sCurrentLanguage);
            }
		}
		
		private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    Settings dlg = new Settings();
			// The dialog opens with the current port and archive folder.
			dlg.m_nPort = m_nELectureServerPort;
			dlg.m_sRootArchive = m_sRootArchiveFolder;
			
		    if (dlg.ShowDialog() == DialogResult.OK)
            {
			    // The restart warning appears when either value changed.
			    if(m_nELectureServerPort != dlg.m_nPort || m_sRootArchiveFolder != dlg.m_sRootArchive)
				{
	                MessageBox.Show(this, m_Local.GetString("You must restart ELecture Server for new settings to take effect", m_sCurrentLanguage), m_Local.GetString("Warning", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// A new port forces a reconnect on the next notification.
				if(m_nELectureServerPort != dlg.m_nPort)
				{
				    m_bIsConnectedToServer = false;
				}
                // The new values replace the in-memory settings used by NotifyServer and by later
                // archive sources.
                m_nELectureServerPort = dlg.m_nPort;
                m_sRootArchiveFolder = dlg.m_sRootArchive;
            }		
		}

		private void checkBoxPeriodic_CheckedChanged(object sender, EventArgs e)
		{
			// The date picker and the day list are enabled in opposite ways, matching what Save
			// reads in each mode.
			dateTimePickerDate.Enabled = !checkBoxPeriodic.Checked;
			listBoxDays.Enabled        = checkBoxPeriodic.Checked;
			buttonSave.Enabled = true;
			// Leaving periodic mode clears the day selection, so Save stores a mask of 0.
			if(!checkBoxPeriodic.Checked)
			{
			    listBoxDays.SelectedIndices.Clear();
			}
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
            AboutBox dlg = new AboutBox();
            dlg.ShowDialog();
		}
		
		/// <summary>
		/// Shared by the designer's English entry and every language loaded from the file.
		/// </summary>
		private void ToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    // The cast assumes the dropdown holds only menu items, as FormMain_Load builds it.
		    foreach(ToolStripMenuItem item in languageToolStripMenuItem.DropDownItems)
			{
				item.Checked = false;
				item.CheckState = System.Windows.Forms.CheckState.Unchecked;
			}
		
		    ToolStripMenuItem item1 = (ToolStripMenuItem)sender;
		    // Set after the loop has cleared every entry, so the clicked entry ends checked
		    // whatever CheckOnClick did.
		    item1.Checked = true;
		    item1.CheckState = System.Windows.Forms.CheckState.Checked;
		    
		    // The menu text is used as the language key for MultiLang.
		    m_sCurrentLanguage = item1.Text;
		    // The flag must bracket LocalizeGUI so that rebuilding the day list does not enable
		    // Save.
		    m_bChangingLanguage = true;
		    LocalizeGUI();
		    m_bChangingLanguage = false;
		}
		
		private void LocalizeGUI()
		{
		    // Each lookup uses the English text as its key, and the current language chooses the
		    // translation.
		    this.Text = m_Local.GetString("ELecture Administration Console", m_sCurrentLanguage);
		    optionsToolStripMenuItem.Text = m_Local.GetString("Options", m_sCurrentLanguage);
		    addNewLectureToolStripMenuItem.Text = m_Local.GetString("Add New Lecture...", m_sCurrentLanguage);
		    editLecturersToolStripMenuItem.Text = m_Local.GetString("Edit Lecturers...", m_sCurrentLanguage);
		    lecturesHistoryToolStripMenuItem.Text = m_Local.GetString("Lectures History...", m_sCurrentLanguage);
		    settingsToolStripMenuItem.Text = m_Local.GetString("Settings...", m_sCurrentLanguage);
		    // The text is always set to the stop form; optionsToolStripMenuItem_Click corrects it
		    // when the menu next opens.
		    stopELectureServerToolStripMenuItem.Text = m_Local.GetString("Stop ELecture Server", m_sCurrentLanguage);
            languageToolStripMenuItem.Text = m_Local.GetString("Language", m_sCurrentLanguage);		    
		    aboutToolStripMenuItem.Text = m_Local.GetString("About", m_sCurrentLanguage);
		    
		    labelTitle.Text = m_Local.GetString("Title", m_sCurrentLanguage);
		    labelLecturer.Text = m_Local.GetString("Lecturer", m_sCurrentLanguage);
		    buttonAddLec.Text = m_Local.GetString("Change...", m_sCurrentLanguage);
		    labelExactTime.Text = m_Local.GetString("Time", m_sCurrentLanguage);
		    labelDay.Text = m_Local.GetString("Day", m_sCurrentLanguage);
		    checkBoxPeriodic.Text = m_Local.GetString("Periodic Lecture", m_sCurrentLanguage);

		    labelAVFeeds.Text = m_Local.GetString("Audio / Video Feeds", m_sCurrentLanguage);
		    buttonSave.Text = m_Local.GetString("Save Changes", m_sCurrentLanguage);
		    buttonSaveUsers.Text = m_Local.GetString("Save Changes", m_sCurrentLanguage);
		    checkBoxArchive.Text = m_Local.GetString("Archive Audio / Video Feeds", m_sCurrentLanguage);
		    labelTime.Text = m_Local.GetString("Lecture start time", m_sCurrentLanguage);
		    checkBoxLate.Text = m_Local.GetString("Do not allow students joining later than", m_sCurrentLanguage);
		    checkBoxQuestions.Text = m_Local.GetString("Limit number of questions each student can ask", m_sCurrentLanguage);
		    checkBoxLimitStudents.Text = m_Local.GetString("Limit students number", m_sCurrentLanguage);
		    labelMinutes.Text = m_Local.GetString("minutes since lecture started", m_sCurrentLanguage);
		    radioButtonMult.Text = m_Local.GetString("Multicast", m_sCurrentLanguage);
		    radioButtonUn.Text = m_Local.GetString("Unicast", m_sCurrentLanguage);
		    checkBoxSub.Text = m_Local.GetString("Students can subscribe to this lecture online", m_sCurrentLanguage);
		    buttonAddFeeds.Text = m_Local.GetString("Add...", m_sCurrentLanguage);

		    // tree
		    treeViewLectures.Nodes[0].Text = m_Local.GetString("Lectures", m_sCurrentLanguage);
		    
		    // At startup nothing is selected yet, so this block is skipped.
		    if(treeViewLectures.SelectedNode != null)
		    {
		        if(treeViewLectures.SelectedNode.Tag == null)
        	    {
        	        labelUserLecture.Text = "";
        	    }
        	    else
        	    {
        	        LectureSettings lecSet = (LectureSettings)treeViewLectures.SelectedNode.Tag;
                    labelUserLecture.Text = m_Local.GetString("Users subscribed for", m_sCurrentLanguage) + " " + lecSet.m_sTitle;
                    
                    // A non-empty status means "Running now" is shown, so it is re-translated.
                    if(labelStatus.Text != "")
                    {
                        // Only "Running now" is ever shown in this label, so re-translating that
                        // key is enough.
                        labelStatus.Text = m_Local.GetString("Running now", m_sCurrentLanguage);
                    }
                }
            }
            
            // list box
            int lectureDays = 0;
            // The day items are cleared and re-added below in the new language, which drops the
            // selection. The mask is captured first with the same bit layout as Save and reapplied
            // afterwards.
            if(checkBoxPeriodic.Checked)
			{
			    // This is the same mask arithmetic as Save: selected indices 0 and 2 give 2 | 8 =
			    // 10.
			    for(int nDay=0; nDay<listBoxDays.SelectedIndices.Count; nDay++)
			    {
			        lectureDays |= (int)Math.Pow(2, listBoxDays.SelectedIndices[nDay]+1);
			    }
			}
			// Clearing and re-adding the items fires the selection handler, which the language
			// flag keeps from enabling Save.
			listBoxDays.Items.Clear();
			listBoxDays.Items.Add(m_Local.GetString("Monday", m_sCurrentLanguage));
		    listBoxDays.Items.Add(m_Local.GetString("Tuesday", m_sCurrentLanguage));
		    // The lookup key must match the language file's key exactly as written here.
		    listBoxDays.Items.Add(m_Local.GetString("Wednsday", m_sCurrentLanguage));
		    listBoxDays.Items.Add(m_Local.GetString("Thursday", m_sCurrentLanguage));
		    listBoxDays.Items.Add(m_Local.GetString("Friday", m_sCurrentLanguage));
		    listBoxDays.Items.Add(m_Local.GetString("Saturday", m_sCurrentLanguage));
		    listBoxDays.Items.Add(m_Local.GetString("Sunday", m_sCurrentLanguage));
		    // Days are reselected only for a periodic lecture node. For other nodes the mask is 0
		    // anyway.
		    if(treeViewLectures.SelectedNode != null && treeViewLectures.SelectedNode.Tag != null && checkBoxPeriodic.Checked)
		    {
                for(int x=1; x<=7; x++)
			    {
			        // Bit x selects item x - 1, as in AfterSelect.
			        if((lectureDays & (int)Math.Pow(2, x)) == (int)Math.Pow(2, x))
			        {
			             listBoxDays.SelectedItem=listBoxDays.Items[x-1]; 
			        }
			    }
			}
			
			// Feeds grid
		    dataGridFeeds.TableStyles[""].GridColumnStyles[0].HeaderText = m_Local.GetString("Live Server IP", m_sCurrentLanguage);
		    // The feeds columns are found by index through the "" style that CreateFeedsGrid
		    // added.
		    dataGridFeeds.TableStyles[""].GridColumnStyles[1].HeaderText = m_Local.GetString("ID", m_sCurrentLanguage);
		    dataGridFeeds.TableStyles[""].GridColumnStyles[2].HeaderText = m_Local.GetString("Description", m_sCurrentLanguage);	    
		    // Refresh repaints the grid so the new headers show at once.
		    dataGridFeeds.Refresh();
		    
		    // Users grid
		    dataGridUsers.TableStyles[""].GridColumnStyles[0].HeaderText = m_Local.GetString("Username", m_sCurrentLanguage);
		    // The users columns follow the order set in CreateUsersGrid.
		    dataGridUsers.TableStyles[""].GridColumnStyles[1].HeaderText = m_Local.GetString("First Name", m_sCurrentLanguage);
		    dataGridUsers.TableStyles[""].GridColumnStyles[2].HeaderText = m_Local.GetString("Last Name", m_sCurrentLanguage);
		    dataGridUsers.TableStyles[""].GridColumnStyles[3].HeaderText = m_Local.GetString("EMail", m_sCurrentLanguage);
		    dataGridUsers.TableStyles[""].GridColumnStyles[4].HeaderText = m_Local.GetString("Info", m_sCurrentLanguage);
		    dataGridUsers.TableStyles[""].GridColumnStyles[5].HeaderText = m_Local.GetString("Subscribed", m_sCurrentLanguage);
		    // The grid is repainted so its headers match the new language.
		    dataGridUsers.Refresh();
		    
		    // Tooltips
		    m_ToolTip.RemoveAll();
		    // The multicast tooltip is the only per-control hint outside the delete hints.
		    m_ToolTip.SetToolTip(radioButtonMult, m_Local.GetString("Use Multicast delivery over LAN and/or if you have control over routers", m_sCurrentLanguage));
            // The same delete hint goes on both grids and the tree, each of which deletes rows
            // with the Delete key.
            m_ToolTip.SetToolTip(dataGridFeeds, m_Local.GetString("Select row and use delete key to delete entries", m_sCurrentLanguage));
            m_ToolTip.SetToolTip(dataGridUsers, m_Local.GetString("Select row and use delete key to delete entries", m_sCurrentLanguage));
            m_ToolTip.SetToolTip(treeViewLectures, m_Local.GetString("Select row and use delete key to delete entries", m_sCurrentLanguage));
		}
	}
}
