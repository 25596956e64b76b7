using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AutoServerConfigLib;
using ELectureCommon;
using Microsoft.Win32;
using Xunit;
using AdminForm = ELectureAdmin.FormMain;
using AdminProgram = ELectureAdmin.Program;

namespace ELecture.Tests
{
    /// <summary>
    /// The administration's jobs against the database and a running server.
    /// </summary>
    [Collection("Registry")]
    public class AdminTests : IDisposable
    {
        /// <summary>
        /// Used to build the expected run of fields inside an UpcomingLectures message, so a title
        /// and the value after it are checked as neighbouring fields.
        /// </summary>
        const string S = Constants.MessageFieldsSeparatorString;
        const string LockFile = "/tmp/ELectureServer.lock";
        /// <summary>
        /// Its own database rows and server per test, since xUnit makes a new instance of the class
        /// for every test.
        /// </summary>
        ServerHarness m_Server = new ServerHarness();
        WindowHarness m_Admin;
        AdminForm m_Form;
        /// <summary>
        /// True only while the lock file holds this test process's id;
        /// StartsAndStopsTheServerFromTheMenu demands it to be sure no other server owns the file.
        /// </summary>
        bool m_bLockFileMade;

        /// <summary>
        /// The Registry collection keeps these tests from running in parallel with other tests of
        /// that collection, which share the lock file and registry keys.
        /// </summary>
        public AdminTests()
        {
            // The service stand-in finds the server running by the process in its lock file: this
            // test process runs it here.
            if (!ServerRuns())
            {
                File.WriteAllText(LockFile, System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
                m_bLockFileMade = true;
            }
        }

        public void Dispose()
        {
            if (m_Admin != null)
                m_Admin.Dispose();
            // A file this test wrote is removed, and so is one naming a process that has ended, so
            // the next constructor does not read a stale id; a file of a server that still runs
            // and that this test did not write is kept.
            if (m_bLockFileMade || !ServerRuns())
                File.Delete(LockFile);
            m_Server.Dispose();
        }

        /// <summary>
        /// The window as the admin's Main makes it: Program.g_MainForm, the registry read, shown.
        /// </summary>
        void Open()
        {
            m_Form = new AdminForm();
            AdminProgram.g_MainForm = m_Form;
            m_Form.ReadRegistry();
            // Overridden after ReadRegistry so the window reaches the harness's server on its
            // port, whatever the registry holds.
            m_Form.m_nELectureServerPort = m_Server.m_nPort;
            // The asserts on m_Admin.m_Messages compare English texts, so the language is fixed
            // before the window is built.
            m_Form.m_sCurrentLanguage = "English";
            // The program looks for serverlang.lang beside its executable, the test host here.
            m_Form.m_Local.Load(Path.Combine(TestPaths.Root, "ELectureAdmin", "serverlang.lang"));
            // The harness wraps the finished form; Dispose disposes it before the lock file and
            // the server are cleaned up.
            m_Admin = new WindowHarness(m_Form);
        }

        object Control(string sName)
        {
            // Tests reach the window's controls by their field names, so a renamed control breaks
            // only the lookups here, at run time.
            return WindowHarness.Field(m_Form, sName);
        }

        TreeNode Node(string sTitle)
        {
            // Only the direct children of the tree's first root node are searched, and the first
            // node with that text wins; none gives null.
            foreach (TreeNode node in ((TreeView)Control("treeViewLectures")).Nodes[0].Nodes)
            {
                if (node.Text == sTitle)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// The tests rely on this selection to load the lecture into the detail controls and the
        /// users grid; a missing title sets SelectedNode to null.
        /// </summary>
        void Select(string sTitle)
        {
            ((TreeView)Control("treeViewLectures")).SelectedNode = Node(sTitle);
        }

        string Title(string sLecturer)
        {
            // The title the harness gives a lecture made with AddLecture: Title("lect") is
            // "Lecture of " + m_sPrefix + "lect", the prefix keeping each test's rows apart.
            return "Lecture of " + m_Server.m_sPrefix + sLecturer;
        }

        object LectureColumn(string sColumn, int nLecture)
        {
            // The column name is pasted into the SQL, the id passed as @p; with no matching row
            // the asserts expect null, as after a deletion.
            return ServerHarness.Sql("SELECT " + sColumn + " FROM Lectures WHERE Lectureid = @p", nLecture);
        }

        [Fact]
        public void StartsWithTheLectureTreeSwitchesLanguageAndShowsAbout()
        {
            m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            Open();
            Assert.NotNull(Node(Title("lect")));

            ToolStripMenuItem language = (ToolStripMenuItem)Control("languageToolStripMenuItem");
            // The second entry of the Language menu switches to German, which the root node's new
            // text shows.
            WindowHarness.Call(m_Form, "ToolStripMenuItem_Click", language.DropDownItems[1], EventArgs.Empty);
            Assert.Equal("Vorlesungen", ((TreeView)Control("treeViewLectures")).Nodes[0].Text);

            string sAbout = null;
            // Reads the product label and then closes the About box, without which the modal call
            // below would not return.
            m_Admin.m_Dialogs["AboutBox"] = delegate (Form dlg)
            {
                sAbout = ((Label)WindowHarness.Field(dlg, "labelProduct")).Text;
                dlg.Close();
            };
            WindowHarness.Call(m_Form, "aboutToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("ELectureAdmin", sAbout);
        }

        [Fact]
        public void AddsALectureWithALecturerChosenInTheLecturerList()
        {
            string sLecturer = m_Server.AddUser("lect", "pw", "L");
            // A logged-in console is needed to see the server's notice about the lecture added
            // below.
            TestClient student = m_Server.Login(m_Server.AddUser("stud", "pw", "S"), "pw");
            Open();
            m_Admin.m_Dialogs["NewLecture"] = delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxTitle", m_Server.m_sPrefix + " Physics");
                // buttonAddLec opens the LecturerConfig dialog, answered by the handler registered
                // next; it only has to be in place before the menu call opens the chain.
                WindowHarness.Click(dlg, "buttonAddLec_Click");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            m_Admin.m_Dialogs["LecturerConfig"] = delegate (Form dlg)
            {
                DataGrid grid = (DataGrid)WindowHarness.Field(dlg, "dataGridLecturers");
                // Rows are compared on their first column, the username; the last matching row
                // becomes current, and OK takes the current row's lecturer.
                for (int n = 0; n < ((DataView)grid.DataSource).Table.Rows.Count; n++)
                {
                    if (grid[n, 0].ToString() == sLecturer)
                        grid.CurrentCell = new DataGridCell(n, 0);
                }
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Call(m_Form, "addNewLectureToolStripMenuItem_Click", null, EventArgs.Empty);

            Assert.NotNull(Node(m_Server.m_sPrefix + " Physics"));
            // Harness users are named First<name> Last<name>, so choosing "lect" stores this full
            // name with the lecture.
            Assert.Equal("Firstlect Lastlect", ServerHarness.Sql("SELECT Lecturerfullname FROM Lectures WHERE Lecturer = @p", sLecturer));
            // The server was told, and a logged-in console sees the new subscribable lecture.
            Assert.Contains(m_Server.m_sPrefix + " Physics", student.Expect(MessageType.UpcomingLectures));
        }

        [Fact]
        public void SavesLimitsScheduleDeliveryAndArchiveAndRefusesBadNumbersAndARunningLecture()
        {
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            Open();
            Select(Title("lect"));
            ((CheckBox)Control("checkBoxLimitStudents")).Checked = true;
            ((TextBox)Control("textBoxMaxStudents")).Text = "x1";
            WindowHarness.Click(m_Form, "buttonSave_Click");
            Assert.Equal("Enter correct students limit", m_Admin.m_Messages[0]);

            ((TextBox)Control("textBoxMaxStudents")).Text = "25";
            ((CheckBox)Control("checkBoxPeriodic")).Checked = true;
            ListBox days = (ListBox)Control("listBoxDays");
            // Enabled directly so the two selections below take effect whatever state the Periodic
            // box left the list in.
            days.Enabled = true;
            days.SetSelected(0, true);
            days.SetSelected(2, true);
            ((RadioButton)Control("radioButtonMult")).Checked = true;
            ((CheckBox)Control("checkBoxArchive")).Checked = true;
            WindowHarness.Click(m_Form, "buttonSave_Click");
            // Still only the earlier message: this save passed every check.
            Assert.Single(m_Admin.m_Messages);
            Assert.Equal(25, LectureColumn("Maxstudents", nLecture));
            // List entries 0 and 2 are stored as bits 2 and 8, so entry n maps to 1 << (n + 1): 2
            // | 8 gives 10.
            Assert.Equal(2 | 8, LectureColumn("Scheduledweekdays", nLecture));
            // The Mult radio button is stored as Unicast 0.
            Assert.Equal(0, LectureColumn("Unicast", nLecture));
            Assert.Equal(1, LectureColumn("Archive", nLecture));

            ((CheckBox)Control("checkBoxPeriodic")).Checked = false;
            ((DateTimePicker)Control("dateTimePickerDate")).Value = new DateTime(2031, 3, 4);
            WindowHarness.Click(m_Form, "buttonSave_Click");
            Assert.Single(m_Admin.m_Messages);
            // Clearing Periodic stores no weekdays and takes the day from the date picker; only
            // the date part is compared, the time coming from elsewhere.
            Assert.Equal(0, LectureColumn("Scheduledweekdays", nLecture));
            Assert.Equal(new DateTime(2031, 3, 4), ((DateTime)LectureColumn("Scheduledtime", nLecture)).Date);

            // Set straight in the database: the save reads the Running flag itself and refuses,
            // giving the second message of the test.
            ServerHarness.Sql("UPDATE Lectures SET Running = 1 WHERE Lectureid = @p", nLecture);
            WindowHarness.Click(m_Form, "buttonSave_Click");
            Assert.Equal("This lecture is currently running and can not be modified", m_Admin.m_Messages[1]);
        }

        /// <summary>
        /// Adds one feed through the Add... dialog, choosing the feed type by its radio button.
        /// </summary>
        void AddFeed(string sRadioButton, Action<Form> fill)
        {
            // Assigning through the indexer replaces the handler of an earlier call, so each
            // AddFeed answers the dialog with its own radio button and fill.
            m_Admin.m_Dialogs["AddFeeds"] = delegate (Form dlg)
            {
                ((RadioButton)WindowHarness.Field(dlg, sRadioButton)).Checked = true;
                fill(dlg);
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Click(m_Form, "buttonAddFeeds_Click");
        }

        [Fact]
        public void FeedsOfEachKindAreSavedAndTheMediaServerIsTold()
        {
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            Open();
            Select(Title("lect"));
            AddFeed("radioButtonSpecify", delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxLiveIP", "192.0.2.7");
                WindowHarness.SetText(dlg, "textBoxLiveID", "2");
            });
            // The second radio button makes a DynamicLive feed with the password typed; the third
            // takes a protocol from the list and a URL.
            AddFeed("radioButtonSpecify1", delegate (Form dlg) { WindowHarness.SetText(dlg, "textBoxDynBrPwd", "secret"); });
            AddFeed("radioButtonSpecify2", delegate (Form dlg)
            {
                ((ComboBox)WindowHarness.Field(dlg, "comboBoxProts")).SelectedIndex = 0;
                WindowHarness.SetText(dlg, "textBoxRebURL", "camera.example.org/live");
            });
            WindowHarness.Click(m_Form, "buttonSave_Click");

            // Feeds holds the lecture's feeds as one string; each feed's media server alias is the
            // key of its broadcast in ManagerClass.g_Broadcasts.
            var feeds = AVFeedDescription.FromString((string)LectureColumn("Feeds", nLecture));
            Assert.Equal(3, feeds.Count);
            // A static live feed is broadcast as "StaticLive " plus the address and the id typed,
            // joined by '/'.
            Assert.Equal("StaticLive 192.0.2.7/2", ManagerClass.g_Broadcasts[feeds[0].m_sMediaServerAlias]);
            Assert.StartsWith("DynamicLive", ManagerClass.g_Broadcasts[feeds[1].m_sMediaServerAlias]);
            Assert.Equal("RTSP camera.example.org/live", ManagerClass.g_Broadcasts[feeds[2].m_sMediaServerAlias]);

            // A later save without a feed change keeps the broadcasts.
            ((TextBox)Control("textBoxTitle")).Text = Title("lect") + " II";
            WindowHarness.Click(m_Form, "buttonSave_Click");
            // The feeds string, and with it every alias, is unchanged after the title-only save.
            Assert.Equal(AVFeedDescription.ToString(feeds), LectureColumn("Feeds", nLecture));

            AddFeed("radioButtonSpecify1", delegate { });
            // With three feeds already saved the fourth is refused; the empty fill is never
            // reached, and this is the first message of the test.
            Assert.Equal("The maximum number of feeds is 3. Please delete some feeds before adding new ones.", m_Admin.m_Messages[0]);
        }

        [Fact]
        public void ImportsFeedsFromALiveServerConfigFile()
        {
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            Open();
            Select(Title("lect"));
            m_Admin.m_Dialogs["DialogForm"] = delegate (Form dlg)
            {
                // The file dialog is answered with the sample config, whose feeds the Feeds dialog
                // lists.
                WindowHarness.ChooseFile(dlg, Path.Combine(TestPaths.Root, "tests", "ELecture.Tests", "data", "ULiveMediaGrabber.config"));
            };
            m_Admin.m_Dialogs["Feeds"] = delegate (Form dlg)
            {
                // The user ticks the feed.
                ((DataView)((DataGrid)WindowHarness.Field(dlg, "dataGridFeeds")).DataSource).Table.Rows[0][0] = true;
                // The address typed here replaces the one of the imported feed, as the broadcast
                // checked below shows.
                WindowHarness.SetText(dlg, "textBoxLiveIP", "192.0.2.9");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            AddFeed("radioButtonImport", delegate { });
            WindowHarness.Click(m_Form, "buttonSave_Click");

            var feeds = AVFeedDescription.FromString((string)LectureColumn("Feeds", nLecture));
            Assert.Single(feeds);
            Assert.Equal("Video: Webcam; 25 fps; 640x480. Audio: Microphone.", feeds[0].m_sDescription);
            // The address is the typed one; the id after '/' is not typed in this test, so it,
            // like the description, comes from the imported file.
            Assert.Equal("StaticLive 192.0.2.9/3", ManagerClass.g_Broadcasts[feeds[0].m_sMediaServerAlias]);
        }

        [Fact]
        public void DeletesALectureButNotWhileItRuns()
        {
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            ServerHarness.Sql("UPDATE Lectures SET Running = 1 WHERE Lectureid = @p", nLecture);
            Open();
            Select(Title("lect"));
            KeyEventArgs delete = new KeyEventArgs(Keys.Delete);
            // The Delete key reaches the tree's KeyDown handler with the lecture selected; the
            // first try is refused because the lecture runs.
            WindowHarness.Call(m_Form, "treeViewLectures_KeyDown", null, delete);
            Assert.Equal("This lecture is currently running and can not be deleted", m_Admin.m_Messages[0]);

            ServerHarness.Sql("UPDATE Lectures SET Running = 0 WHERE Lectureid = @p", nLecture);
            WindowHarness.Call(m_Form, "treeViewLectures_KeyDown", null, delete);
            // The confirmation is the second message; the harness's answer lets the deletion go
            // ahead, as the lecture's row and node are gone next.
            Assert.Equal("Are you sure to delete this lecture?", m_Admin.m_Messages[1]);
            Assert.Null(LectureColumn("Lectureid", nLecture));
            Assert.Null(Node(Title("lect")));
        }

        [Fact]
        public void LecturersAreListedMadeAndDeletedButNotWhileALectureNamesThem()
        {
            string sBusy = m_Server.AddUser("busy", "pw", "L");
            m_Server.AddLecture(sBusy, -1, -1, 0);
            string sNew = m_Server.m_sPrefix + "new";
            Open();
            m_Admin.m_Dialogs["Lecturer"] = delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxUsername", sNew);
                WindowHarness.SetText(dlg, "textBoxPassword", "pw");
                WindowHarness.SetText(dlg, "textBoxFirstname", "Ada");
                WindowHarness.SetText(dlg, "textBoxLastname", "Byron");
                WindowHarness.SetText(dlg, "textBoxEmail", "ada@example.org");
                WindowHarness.SetText(dlg, "textBoxInfo", "maths");
                WindowHarness.Click(dlg, "buttonOK_Click");
                // A refused name leaves the dialog open with a message, so it is closed here to
                // let the modal call return.
                if (dlg.Visible)
                    dlg.Close();
            };
            string sCurrentAfterNew = null;
            object storedPassword = null;
            m_Admin.m_Dialogs["LecturerConfig"] = delegate (Form config)
            {
                DataGrid grid = (DataGrid)WindowHarness.Field(config, "dataGridLecturers");
                DataTable table = ((DataView)grid.DataSource).Table;
                // The first New... makes the lecturer; the second, with the same name, is refused,
                // giving the first message.
                WindowHarness.Click(config, "buttonNew_Click");
                // Read right after New..., before the second attempt can move the current row.
                sCurrentAfterNew = grid[grid.CurrentRowIndex, 0].ToString();
                storedPassword = ServerHarness.Sql("SELECT Password FROM Users WHERE Username = @p AND Usertype = 'L'", sNew);
                WindowHarness.Click(config, "buttonNew_Click");
                foreach (string sUser in new string[] { sBusy, sNew })
                {
                    for (int n = 0; n < table.Rows.Count; n++)
                        if (grid[n, 0].ToString() == sUser)
                            grid.CurrentCell = new DataGridCell(n, 0);
                    WindowHarness.Click(config, "buttonDelete_Click");
                }
                config.Close();
            };
            WindowHarness.Call(m_Form, "editLecturersToolStripMenuItem_Click", null, EventArgs.Empty);

            // New... made the lecturer, stored its password as the server does and chose its row.
            Assert.Equal(sNew, sCurrentAfterNew);
            // The stored password is the Base64 of the plain one with each '=' of padding turned
            // into '@'.
            Assert.Equal(Base64StringConverter.ToBase64("pw").Replace('=', '@'), storedPassword);
            // The same name again is refused; the lecturer with a lecture is not deleted.
            Assert.Equal("Such username already exists", m_Admin.m_Messages[0]);
            Assert.StartsWith("The lecturer is configured for some lectures", m_Admin.m_Messages[1]);
            Assert.Equal(sBusy, ServerHarness.Sql("SELECT Username FROM Users WHERE Username = @p", sBusy));
            Assert.Null(ServerHarness.Sql("SELECT Username FROM Users WHERE Username = @p", sNew));
            // Exactly two messages: deleting the unused lecturer asked nothing.
            Assert.Equal(2, m_Admin.m_Messages.Count);
        }

        /// <summary>
        /// The row of the user in the users grid.
        /// </summary>
        static int Row(DataGrid grid, string sUser)
        {
            int n = 0;
            // The user must be listed; otherwise n runs past the last row and the grid's indexer
            // throws.
            while (grid[n, 0].ToString() != sUser)
                n++;
            return n;
        }

        /// <summary>
        /// A user's click on a cell: the grid takes the focus and gets the mouse down and up there.
        /// </summary>
        static void ClickCell(DataGrid grid, int nRow, int nColumn)
        {
            Rectangle cell = grid.GetCellBounds(nRow, nColumn);
            // The middle of the cell in grid coordinates, so the grid's hit test finds that cell.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            // The grid is focused first, as a user's click would focus it, before the protected
            // mouse handlers run through the harness.
            grid.Focus();
            WindowHarness.Call(grid, "OnMouseDown", e);
            WindowHarness.Call(grid, "OnMouseUp", e);
        }

        /// <summary>
        /// A user's click on the row's header, then the Delete key through the grid's key processing.
        /// </summary>
        static void DeleteWithKey(DataGrid grid, int nRow)
        {
            Rectangle cell = grid.GetCellBounds(nRow, 0);
            // Five pixels left of the row's first cell falls in the row header, which selects the
            // whole row; the header must be wider than that.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X - 5, cell.Y + cell.Height / 2, 0);
            WindowHarness.Call(grid, "OnMouseDown", e);
            WindowHarness.Call(grid, "OnMouseUp", e);
            // The Delete key goes through the grid's own dialog key processing, the path a key
            // press takes.
            WindowHarness.Call(grid, "ProcessDialogKey", Keys.Delete);
        }

        /// <summary>
        /// Whether the grid paints a tick in the cell's box: dark pixels around its middle.
        /// </summary>
        static bool ShowsTick(DataGrid grid, int nRow, int nColumn)
        {
            using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
            {
                // The grid is drawn off-screen, so the check does not depend on the window being
                // visible.
                grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
                Rectangle cell = grid.GetCellBounds(nRow, nColumn);
                Point middle = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                // A 9 by 9 square around the cell's middle: for a middle at (50, 20), x runs from
                // 46 to 54 and y from 16 to 24, 81 pixels; one pixel with brightness under 0.3
                // counts as a tick. The cell must lie wholly inside the grid, or GetPixel throws.
                for (int x = middle.X - 4; x <= middle.X + 4; x++)
                    for (int y = middle.Y - 4; y <= middle.Y + 4; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.3)
                            return true;
                return false;
            }
        }

        [Fact]
        public void SubscriptionsAreTickedSavedAndClearedAndADeletedUserIsDisconnected()
        {
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0);
            string sSubscribed = m_Server.AddUser("subs", "pw", "S");
            string sStudent = m_Server.AddUser("stud", "pw", "S");
            string sDeleted = m_Server.AddUser("gone", "pw", "S");
            // Subscribes the first student directly in the table, giving username then lecture id.
            ServerHarness.Sql("INSERT INTO LectureParticipants VALUES (@p, @p1)", sSubscribed, nLecture);
            TestClient student = m_Server.Login(sStudent, "pw");
            TestClient deleted = m_Server.Login(sDeleted, "pw");
            Open();
            Select(Title("lect"));
            // Column 5 of the users grid holds the subscription box that ShowsTick and ClickCell
            // aim at.
            DataGrid grid = (DataGrid)Control("dataGridUsers");
            Button save = (Button)Control("buttonSaveUsers");
            // The subscribed student is listed first, ticked; the others are not.
            Assert.Equal(sSubscribed, grid[0, 0]);
            Assert.True(ShowsTick(grid, 0, 5));
            Assert.False(ShowsTick(grid, Row(grid, sStudent), 5));

            // The first click makes the box current, the second ticks it; Save takes the focus.
            ClickCell(grid, Row(grid, sStudent), 5);
            // After one click Save is still disabled: nothing has changed yet.
            Assert.False(save.Enabled);
            ClickCell(grid, Row(grid, sStudent), 5);
            Assert.True(save.Enabled);
            // Sorted by a click on the Username header, the grid's rows no longer follow the table's.
            Rectangle first = grid.GetCellBounds(0, 0);
            // Half a row above row 0 is the column header of Username; a click there sorts the
            // rows by name.
            MouseEventArgs header = new MouseEventArgs(MouseButtons.Left, 1, first.X + first.Width / 2, first.Y - first.Height / 2, 0);
            WindowHarness.Call(grid, "OnMouseDown", header);
            WindowHarness.Call(grid, "OnMouseUp", header);
            // Sorted ascending, "stud" comes before "subs" because 't' precedes 'u', so the
            // subscribed student moved down.
            Assert.True(Row(grid, sSubscribed) > Row(grid, sStudent));
            // The grid kept the focus and its box column's edit, so one click clears the box.
            ClickCell(grid, Row(grid, sSubscribed), 5);
            Assert.False(ShowsTick(grid, Row(grid, sSubscribed), 5));
            save.Focus();
            WindowHarness.Click(m_Form, "buttonSaveUsers_Click");
            // Only the student ticked after the sort is saved, so the save follows the rows shown
            // and not the table's order.
            Assert.Equal(1L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureParticipants WHERE Username = @p AND Lectureid = @p1", sStudent, nLecture)));
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureParticipants WHERE Username = @p", sSubscribed)));
            // The student's console is told of the lecture it is now subscribed to.
            Assert.Contains(Title("lect") + S + "Full Name" + S, student.Expect(MessageType.UpcomingLectures));

            // Loaded again and still sorted: a row header click and the Delete key delete the
            // unsubscribed account, then the subscribed one that moved up to row 0.
            ((TreeView)Control("treeViewLectures")).SelectedNode = Node(Title("lect")).Parent;
            Select(Title("lect"));
            DeleteWithKey(grid, Row(grid, sDeleted));
            Assert.Null(ServerHarness.Sql("SELECT Username FROM Users WHERE Username = @p", sDeleted));
            // The deleted user's open connection is closed by the server within ten seconds.
            Assert.True(deleted.m_Closed.WaitOne(10000));
            Assert.Equal(sStudent, grid[0, 0]);
            DeleteWithKey(grid, 0);
            Assert.Null(ServerHarness.Sql("SELECT Username FROM Users WHERE Username = @p", sStudent));
            // Deleting a user also removes its subscriptions.
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureParticipants WHERE Username = @p", sStudent)));
        }

        /// <summary>
        /// Opens Lectures History, selects the first row showing sText in the column, hands the
        /// dialog and the row to the test and closes the dialog.
        /// </summary>
        void InHistory(int nColumn, string sText, Action<Form, DataRow> onRow)
        {
            m_Admin.m_Dialogs["History"] = delegate (Form dlg)
            {
                DataGrid past = (DataGrid)WindowHarness.Field(dlg, "dataGridPastLec");
                DataTable table = ((DataView)past.DataSource).Table;
                for (int n = 0; n < table.Rows.Count; n++)
                {
                    // The column's value must be a string; with no matching row onRow is not
                    // called and the dialog is just closed.
                    if ((string)table.Rows[n][nColumn] == sText)
                    {
                        past.CurrentCell = new DataGridCell(n, 0);
                        onRow(dlg, table.Rows[n]);
                        break;
                    }
                }
                dlg.Close();
            };
            WindowHarness.Call(m_Form, "lecturesHistoryToolStripMenuItem_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void HistoryShowsPastLecturesExportsAndDeletesThem()
        {
            string sLecturer = m_Server.AddUser("lect", "pw", "L");
            int nLecture = m_Server.AddLecture(sLecturer, -1, -1, 0);
            TestClient lecturer = m_Server.Login(sLecturer, "pw");
            lecturer.Send(MessageType.StartLectureRequest, nLecture.ToString());
            lecturer.Expect(MessageType.StartLectureAnswer);
            lecturer.Send(MessageType.AddQuestionRequest, "Ready?");
            lecturer.Expect(MessageType.ForwardQuestion);
            // The lecture ran with one question asked, so it has events for the history to show
            // and export.
            lecturer.Send(MessageType.StopLectureRequest, "OK");
            lecturer.Expect(MessageType.StopLectureMessage);
            // A later lecture, its title cleared, is listed last.
            string sLecturer2 = m_Server.AddUser("lect2", "pw", "L");
            int nLecture2 = m_Server.AddLecture(sLecturer2, -1, -1, 0);
            // With an empty title the lecture is found in history by its lecturer's full name in
            // column 1.
            ServerHarness.Sql("UPDATE Lectures SET Lecturename = '' WHERE Lectureid = @p", nLecture2);
            TestClient lecturer2 = m_Server.Login(sLecturer2, "pw");
            lecturer2.Send(MessageType.StartLectureRequest, nLecture2.ToString());
            lecturer2.Expect(MessageType.StartLectureAnswer);
            lecturer2.Send(MessageType.StopLectureRequest, "OK");
            lecturer2.Expect(MessageType.StopLectureMessage);
            Open();

            // Deleting the shown last row with the grid's Delete key shows the lecture before it.
            string sEventsShown = null;
            InHistory(1, "Firstlect2 Lastlect2", delegate (Form dlg, DataRow row)
            {
                DataGrid past = (DataGrid)WindowHarness.Field(dlg, "dataGridPastLec");
                // After the last row is deleted the grid shows the row before it, and the events
                // grid is reloaded for that lecture.
                DeleteWithKey(past, past.CurrentCell.RowNumber);
                DataTable events = ((DataView)((DataGrid)WindowHarness.Field(dlg, "dataGridLecEvents")).DataSource).Table;
                sEventsShown = string.Join("|", events.Rows.Cast<DataRow>().Select(r => r[3]));
            });
            Assert.Contains("Q1 Ready?", sEventsShown);
            // Deleting a history row deletes the lecture's events in the database.
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureEvents WHERE Lectureid = @p", nLecture2)));

            string sLecturesFile = Path.Combine(Path.GetTempPath(), m_Server.m_sPrefix + "-lectures.txt");
            string sLectureFile = Path.Combine(Path.GetTempPath(), m_Server.m_sPrefix + "-lecture.txt");
            string sSaveAs = null;
            // sSaveAs is read when the dialog opens, so each export below sets it just before its
            // click.
            m_Admin.m_Dialogs["DialogForm"] = delegate (Form dlg) { WindowHarness.ChooseFile(dlg, sSaveAs); };
            object[] shown = null;
            InHistory(0, Title("lect"), delegate (Form dlg, DataRow row)
            {
                shown = row.ItemArray;
                sSaveAs = sLectureFile;
                WindowHarness.Click(dlg, "buttonExpLec_Click");
                sSaveAs = sLecturesFile;
                WindowHarness.Click(dlg, "buttonExpInfo_Click");
                // Deleting the row after both exports removes the first lecture's events too, as
                // the last assert shows.
                row.Delete();
            });

            Assert.Equal("Firstlect Lastlect", shown[1]);
            Assert.Equal("0", shown[4]);
            Assert.Equal("50", shown[5]);
            // The exports are read as UTF-16 text.
            string sLecture = File.ReadAllText(sLectureFile, Encoding.Unicode);
            string sLectures = File.ReadAllText(sLecturesFile, Encoding.Unicode);
            File.Delete(sLectureFile);
            File.Delete(sLecturesFile);
            Assert.Contains("Q1 Ready?", sLecture);
            // The lectures export puts " ||| " between a lecture's title and its lecturer.
            Assert.Contains(Title("lect") + " ||| Firstlect Lastlect", sLectures);
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureEvents WHERE Lectureid = @p", nLecture)));
        }

        [Fact]
        public void AnArchivedLectureListsItsRecordingInHistory()
        {
            string sLecturer = m_Server.AddUser("lect", "pw", "L");
            int nLecture = m_Server.AddLecture(sLecturer, -1, -1, 0);
            string sFolder = Path.Combine(Path.GetTempPath(), m_Server.m_sPrefix + "-archive");
            // The server's archive root and the admin's both point at one temporary folder, so the
            // history finds the recording the server makes.
            m_Server.m_Service.m_sArchivalRootFolder = sFolder;
            Open();
            m_Form.m_sRootArchiveFolder = sFolder;
            Select(Title("lect"));
            AddFeed("radioButtonSpecify", delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxLiveIP", "192.0.2.7");
                WindowHarness.SetText(dlg, "textBoxLiveID", "2");
            });
            ((CheckBox)Control("checkBoxArchive")).Checked = true;
            WindowHarness.Click(m_Form, "buttonSave_Click");
            // The live source the archiver records, the local address plus the saved feed's alias;
            // its registry value is removed at the end.
            string sSource = "127.0.0.1/" + AVFeedDescription.FromString((string)LectureColumn("Feeds", nLecture))[0].m_sMediaServerAlias;

            TestClient lecturer = m_Server.Login(sLecturer, "pw");
            lecturer.Send(MessageType.StartLectureRequest, nLecture.ToString());
            lecturer.Expect(MessageType.StartLectureAnswer);
            lecturer.Send(MessageType.StopLectureRequest, "OK");
            lecturer.Expect(MessageType.StopLectureMessage);

            string sShown = null;
            string sPath = null;
            InHistory(0, Title("lect"), delegate (Form dlg, DataRow row)
            {
                ListBox files = (ListBox)WindowHarness.Field(dlg, "listBoxArchFiles");
                sShown = string.Join("|", files.Items.Cast<string>());
                // The path that selecting the file hands to Process.Start.
                sPath = ((string)row[6]).Trim();
            });
            // Read before the folder and the registry value are removed.
            string sRecording = File.ReadAllText(sPath);
            Directory.Delete(sFolder, true);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Unreal\UArchivalServer\LiveSources", true))
                key.DeleteValue(sSource);

            // The list shows only the file's name, the row holding its whole path.
            Assert.Equal(Path.GetFileName(sPath), sShown);
            Assert.StartsWith(sFolder, sPath);
            Assert.Contains("live source " + sSource + " from ", sRecording);
        }

        [Fact]
        public void SettingsAreSavedToTheRegistry()
        {
            const string ServerKey = ServerHarness.ServerKey;
            // The old values are kept so the test can put back, or remove, what it changes in the
            // server's key.
            object oldPort, oldFolder;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServerKey))
            {
                oldPort = key.GetValue("Port");
                oldFolder = key.GetValue("RootArchiveFolder");
            }
            Open();
            m_Admin.m_Dialogs["Settings"] = delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxPort", "9123");
                WindowHarness.SetText(dlg, "textBoxArchFolder", "/tmp/electure-archive");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Call(m_Form, "settingsToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("You must restart ELecture Server for new settings to take effect", m_Admin.m_Messages[0]);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServerKey, true))
            {
                // The port is stored as a number, not as the text typed.
                Assert.Equal(9123, key.GetValue("Port"));
                Assert.Equal("/tmp/electure-archive", key.GetValue("RootArchiveFolder"));
                if (oldPort == null) key.DeleteValue("Port"); else key.SetValue("Port", oldPort);
                if (oldFolder == null) key.DeleteValue("RootArchiveFolder"); else key.SetValue("RootArchiveFolder", oldFolder);
            }
            // The window also takes the new port at once.
            Assert.Equal(9123, m_Form.m_nELectureServerPort);
        }

        bool ServerRuns()
        {
            try
            {
                // mono-service writes its pid into the lock file a little after making it.
                return Directory.Exists("/proc/" + Convert.ToInt32(File.ReadAllText(LockFile).Trim()));
            }
            catch
            {
                return false;
            }
        }

        [Fact]
        public void StartsAndStopsTheServerFromTheMenu()
        {
            // The installed server (the service's ImagePath), not this test's.
            Assert.True(m_bLockFileMade, "another ELecture server runs on this machine");
            File.Delete(LockFile);
            m_bLockFileMade = false;
            Open();
            ToolStripMenuItem server = (ToolStripMenuItem)Control("stopELectureServerToolStripMenuItem");
            // Opening the Options menu sets the item's text from the service's current status.
            WindowHarness.Call(m_Form, "optionsToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("Start ELecture Server", server.Text);

            // Starts the installed server through mono-service, which writes its own lock file;
            // the test waits until a live process is named there.
            WindowHarness.Call(m_Form, "stopELectureServerToolStripMenuItem_Click", null, EventArgs.Empty);
            m_Admin.WaitFor(ServerRuns, 30);
            WindowHarness.Call(m_Form, "optionsToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("Stop ELecture Server", server.Text);

            // The same item now stops the server, which gets SIGTERM; the wait ends once its
            // process has gone from /proc.
            WindowHarness.Call(m_Form, "stopELectureServerToolStripMenuItem_Click", null, EventArgs.Empty);
            m_Admin.WaitFor(() => !ServerRuns(), 30);
            WindowHarness.Call(m_Form, "optionsToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("Start ELecture Server", server.Text);
        }
    }
}
