/*
 * Builds a throwaway SQLite file holding four provinces, serves it over TDS on a free port, and
 * drives IDName forms against it through their named child controls. xUnit makes a new instance
 * for each test, so the constructor and Dispose bracket every test with a fresh database and
 * server. The caller's TextBox and Label start at "cũ", which lets a test prove that an empty or
 * failed pick wrote nothing. The helpers set the filter controls and press buttons, raise Enter
 * through the protected OnKeyDown, and read the grid back as "code name" strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Display;
using Stubs;
using Xunit;

namespace Display.Tests
{
    /// <summary>
    /// Each test works a real IDName, shown over the SQL Server stand-in from stubs/, through its own
    /// controls, with the caller's own TextBox and Label.
    /// </summary>
    public class IDNameTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file, which SQLite opens as an empty database;
        /// Dispose deletes it.
        /// </summary>
        private string strDb = Path.GetTempFileName();
        private SqlServerStub stub;
        private TextBox txt = new TextBox();
        private Label lbl = new Label();

        public IDNameTests()
        {
            // The doubled quote is SQL escaping: the stored name has one apostrophe, which the
            // filter test later searches for.
            SqlServerStub.RunScript(strDb, "CREATE TABLE Tinh (Ma TEXT, Ten TEXT);"
                + "INSERT INTO Tinh VALUES ('A1', 'An Giang'), ('B2', 'Bình Dương'), ('C3', 'Cà Mau'), ('D4', 'Đắk''Lắk');");
            // Port 0 lets the listener take any free port, which Conn reads back through
            // stub.Port.
            stub = SqlServerStub.Start(0, strDb);
            txt.Text = "cũ";
            lbl.Text = "cũ";
        }
        public void Dispose()
        {
            stub.Stop();
            File.Delete(strDb);
        }

        private string Conn(int port)
        {
            // Connect Timeout=3 keeps the unreachable-port test from waiting out the default
            // connect timeout.
            return "Data Source=127.0.0.1," + port + ";User ID=sa;Password=sa;Connect Timeout=3";
        }
        private static T Find<T>(Form frm, string name) where T : Control
        {
            // Searches nested controls too; when no control has the name, the empty array makes
            // [0] throw IndexOutOfRangeException.
            return (T)frm.Controls.Find(name, true)[0];
        }
        private static string[] Rows(Form frm)
        {
            // Expects the grid's columns to be named id and name; each row becomes code, a space
            // and the name, e.g. "B2 Bình Dương".
            return Find<DataGridView>(frm, "gdvDT").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells["id"].Value + " " + r.Cells["name"].Value).ToArray();
        }
        private static void PressEnter(Control ctl)
        {
            // Reflection reaches the protected OnKeyDown, which raises KeyDown as a key press
            // would, without the form needing focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(ctl, new object[] { new KeyEventArgs(Keys.Enter) });
        }
        private static string[] Filter(Form frm, int field, string op, string value)
        {
            // The tests use index 0 for the code field and index 1 for the name field.
            Find<ComboBox>(frm, "cbThuocTinh").SelectedIndex = field;
            Find<ComboBox>(frm, "cbPhepToan").SelectedItem = op;
            Find<TextBox>(frm, "txtGiaTri").Text = value;
            Find<Button>(frm, "btnLoc").PerformClick();
            return Rows(frm);
        }
        private static void Pick(Form frm, int row)
        {
            DataGridView gdv = Find<DataGridView>(frm, "gdvDT");
            gdv.CurrentCell = gdv.Rows[row].Cells[0];
            Find<Button>(frm, "btnChon").PerformClick();
        }
        /// <summary>
        /// Shows the dialog and returns the caption and text of the message box its Load showed
        /// (closed from a Timer), or null when none showed.
        /// </summary>
        private static string ShowAndCloseMessage(Form frm)
        {
            string strMsg = null;
            // A Windows Forms timer ticks through the message loop that the modal message box runs
            // while Load waits on it, so the tick can find and close the box.
            Timer tmr = new Timer();
            tmr.Interval = 100;
            tmr.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Thông báo").ToArray())
                {
                    // The text comes from a private field named msgbox_text, so this only works
                    // where the message box is a Form carrying that field.
                    strMsg = box.Text + " / " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            tmr.Start();
            frm.Show();
            // Disposing the timer stops it, so it can't close boxes shown later.
            tmr.Dispose();
            return strMsg;
        }

        [Fact]
        public void Load_ListsRowsUnderTitleAndHeaders_AndFilterOverloadKeepsMatches()
        {
            IDName frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten", "", "Tỉnh");
            frm.IDColumText = "Mã tỉnh";
            frm.NameColumText = "Tên tỉnh";
            frm.Show();
            DataGridView gdv = Find<DataGridView>(frm, "gdvDT");
            // The apostrophe in Đắk'Lắk must survive the round trip through the stub unchanged.
            Assert.Equal(new[] { "A1 An Giang", "B2 Bình Dương", "C3 Cà Mau", "D4 Đắk'Lắk" }, Rows(frm));
            Assert.Equal("Tỉnh", frm.Text);
            Assert.Equal("Mã tỉnh", gdv.Columns[0].HeaderText);
            Assert.Equal("Tên tỉnh", gdv.Columns[1].HeaderText);
            frm.Dispose();

            // The seventh argument acts as a row condition here: Ma > 'B2' keeps C3 and D4,
            // because the codes compare as text.
            frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten", "Ma > 'B2'");
            frm.Show();
            Assert.Equal(new[] { "C3 Cà Mau", "D4 Đắk'Lắk" }, Rows(frm));
            frm.Dispose();

            frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten", "Ma = 'X9'");
            frm.Show();
            Assert.Empty(Rows(frm));
            // With no rows to choose from, Chọn must leave the caller's TextBox at its old value.
            Find<Button>(frm, "btnChon").PerformClick();
            Assert.Equal("cũ", txt.Text);
            frm.Dispose();
        }

        [Fact]
        public void Filter_ByNameOrCode_BlankBringsAllBack_EnterFiltersLikeLoc()
        {
            IDName frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten");
            frm.Show();
            Assert.Equal(new[] { "A1 An Giang", "C3 Cà Mau" }, Filter(frm, 1, "Like", "a"));
            Assert.Equal(new[] { "B2 Bình Dương" }, Filter(frm, 0, "=", "B2"));
            // A value that is only a space counts as no filter, so all four rows come back.
            Assert.Equal(4, Filter(frm, 0, "=", " ").Length);
            // A lone apostrophe must match as text rather than break the query, and it finds only
            // Đắk'Lắk.
            Assert.Equal(new[] { "D4 Đắk'Lắk" }, Filter(frm, 1, "Like", "'"));

            TextBox txtGiaTri = Find<TextBox>(frm, "txtGiaTri");
            txtGiaTri.Text = "ươ";
            PressEnter(txtGiaTri);
            Assert.Equal(new[] { "B2 Bình Dương" }, Rows(frm));
            frm.Dispose();
        }

        [Fact]
        public void Pick_ChonOrEnterWritesCodeAndNameThenCloses()
        {
            IDName frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten");
            frm.Show();
            Pick(frm, 1);
            Assert.Equal("B2", txt.Text);
            Assert.Equal("Bình Dương", lbl.Text);
            Assert.True(frm.IsDisposed);

            frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten");
            frm.Show();
            DataGridView gdv = Find<DataGridView>(frm, "gdvDT");
            gdv.CurrentCell = gdv.Rows[2].Cells[0];
            PressEnter(gdv);
            Assert.Equal("C3", txt.Text);
            Assert.Equal("Cà Mau", lbl.Text);
            Assert.True(frm.IsDisposed);

            // This overload takes no Label, so lbl keeps "Cà Mau" from the previous pick.
            frm = new IDName(txt, Conn(stub.Port), "Tinh", "Ma", "Ten");
            frm.Show();
            Pick(frm, 0);
            Assert.Equal("A1", txt.Text);
            Assert.Equal("Cà Mau", lbl.Text);

            frm = new IDName(txt, lbl, Conn(stub.Port), "Tinh", "Ma", "Ten");
            frm.Show();
            // The last grid row must be D4, which shows the grid adds no blank new row at the end.
            Pick(frm, Find<DataGridView>(frm, "gdvDT").Rows.Count - 1);
            Assert.Equal("D4", txt.Text);
        }

        [Fact]
        public void Unreachable_NothingListeningOrUnknownTable_ShowsMessageAndWritesNothing()
        {
            // Binding port 0 and then releasing it gives a port where nothing listens, so the
            // connection is refused.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The same message is expected whether the server can't be reached or the table
            // doesn't exist.
            foreach (IDName frm in new[] {
                new IDName(txt, lbl, Conn(port), "Tinh", "Ma", "Ten"),
                new IDName(txt, lbl, Conn(stub.Port), "KhongCo", "Ma", "Ten") })
            {
                Assert.Equal("Thông báo / Không kết nối được đến cơ sở dữ liệu", ShowAndCloseMessage(frm));
                Assert.Empty(Rows(frm));
                Find<Button>(frm, "btnChon").PerformClick();
                Assert.Equal("cũ", txt.Text);
                frm.Dispose();
            }
        }
    }
}
