/*
 * Shows a lookup dialog that reads an id/name pair from a SQL Server table into a read-only grid,
 * lets the user narrow those rows in memory, and writes the chosen row's id into a caller's
 * TextBox and its name into a Label before closing. Constructors and properties only store
 * settings, and nothing is queried until Load, which sets the title and headers, fills the two
 * filter combo boxes, then runs the query once into dtMain. Filtering changes dtMain's
 * DefaultView, so the bound grid narrows without another query. The Chọn button and Enter in the
 * grid return a choice the same way.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Display
{
    public partial class IDName : Form
    {
        private string strConn="";
        private string strTable="";
        private string strID="";
        private string strName = "";
        private string strFilter = "";
        private string strTittle = "";
        /// <summary>
        /// Header texts are copied into the grid only in IDName_Load, so changing them afterwards
        /// has no visible effect.
        /// </summary>
        private string strColID = "Mã";
        private string strColName = "Tên";
        /// <summary>
        /// These default controls belong to no form; constructors without a Label keep the default
        /// lbl, so the picked name goes to a label nobody sees.
        /// </summary>
        private TextBox tbx = new TextBox();
        private Label lbl = new Label();
        /// <summary>
        /// Filled once by LoadDT and bound to the grid; both filter handlers work on its
        /// DefaultView rather than re-querying.
        /// </summary>
        private DataTable dtMain = new DataTable();

        /// <summary>
        /// All six constructors only store settings; the query runs later in IDName_Load, so any
        /// overload or the properties below can set things up before Show.
        /// </summary>
        public IDName(TextBox varTextBox,Label varLabel, string Connection, string table, string ID, string Name)
        {
            InitializeComponent();

            tbx = varTextBox;
            lbl = varLabel;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = "";
            strTittle = "";
        }
        public IDName(TextBox varTextBox, Label varLabel, string Connection, string table, string ID, string Name,string Filter)
        {
            InitializeComponent();

            tbx = varTextBox;
            lbl = varLabel;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = Filter;
            strTittle = "";
        }
        public IDName(TextBox varTextBox, Label varLabel, string Connection, string table, string ID, string Name, string Filter, string Tittle)
        {
            InitializeComponent();

            tbx = varTextBox;
            lbl = varLabel;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = Filter;
            strTittle = Tittle;
        }
        /// <summary>
        /// Label-less overload: lbl stays the unattached default from the field initializer.
        /// </summary>
        public IDName(TextBox varTextBox, string Connection, string table, string ID, string Name)
        {
            InitializeComponent();

            tbx = varTextBox;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = "";
            strTittle = "";
        }
        public IDName(TextBox varTextBox, string Connection, string table, string ID, string Name, string Filter)
        {
            InitializeComponent();

            tbx = varTextBox;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = Filter;
            strTittle = "";
        }
        public IDName(TextBox varTextBox, string Connection, string table, string ID, string Name, string Filter, string Tittle)
        {
            InitializeComponent();

            tbx = varTextBox;
            strConn = Connection;
            strTable = table;
            strID = ID;
            strName = Name;
            strFilter = Filter;
            strTittle = Tittle;
        }

        /// <summary>
        /// All these setters only change fields that IDName_Load and LoadDT read, so they must be
        /// set before the form loads.
        /// </summary>
        public string ConnectionString
        {
            get { return strConn; }
            set { strConn = value; }
        }
        public string TableName
        {
            get { return strTable; }
            set { strTable = value; }
        }
        public string IDString
        {
            get { return strID; }
            set { strID = value; }
        }
        public string NameString
        {
            get { return strName; }
            set { strName = value; }
        }
        public string FilterString
        {
            get { return strFilter; }
            set { strFilter = value; }
        }
        public string TittleString
        {
            get { return strTittle; }
            set { strTittle = value; }
        }
        public TextBox TextBoxDisplay
        {
            get { return tbx; }
            set { tbx = value; }
        }
        public Label LabelDisplay
        {
            get { return lbl; }
            set { lbl = value; }
        }
        public string IDColumText
        {
            get { return strColID; }
            set { strColID = value; }
        }
        public string NameColumText
        {
            get { return strColName; }
            set { strColName = value; }
        }
        
        /// <summary>
        /// Combos are filled before LoadDT so the filter controls are ready even when the query
        /// fails and only the error message appears.
        /// </summary>
        private void IDName_Load(object sender, EventArgs e)
        {
            this.Text = strTittle;
            gdvDT.Columns[0].HeaderText = strColID;
            gdvDT.Columns[1].HeaderText = strColName;
            Add_ComboBoxPT();
            Add_ComboBoxTT();
            LoadDT();
        }
        private void LoadDT()
        {
            try
            {
                //Chuỗi lệnh
                string strSql = "";
                // Table, column and filter text go into the SQL as written; the aliases id and
                // name match the grid columns' DataPropertyName and the filter combo values.
                // Example: ID "MaKH", Name "TenKH", table "KH", Filter "Active = 1" gives "SELECT
                // MaKH AS id, TenKH AS name FROM KH WHERE Active = 1".
                if (strFilter == "") strSql = "SELECT " + strID + " AS id, " + strName + " AS name FROM " + strTable;
                else strSql = "SELECT " + strID + " AS id, " + strName + " AS name FROM " + strTable + " WHERE " + strFilter;

                // using closes the connection also when Open or Fill throws and the catch shows
                // the message.
                using (SqlConnection sqlConn = new SqlConnection(strConn))
                {
                    SqlDataAdapter sqlAdpt = new SqlDataAdapter();
                    SqlCommand sqlCmd = new SqlCommand(strSql, sqlConn);
                    sqlCmd.CommandType = CommandType.Text;
                    sqlAdpt.SelectCommand = sqlCmd;
                    sqlConn.Open();                
                    // Fill adds rows to dtMain, so calling LoadDT again would append rather than
                    // replace them.
                    sqlAdpt.Fill(dtMain);
                    // With no rows the grid stays unbound and empty, and the filter handlers then
                    // change a view nothing displays.
                    if (dtMain.Rows.Count > 0) gdvDT.DataSource = dtMain;
                    sqlConn.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Không kết nối được đến cơ sở dữ liệu", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }            
        }

        private void btnChon_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid is empty or unbound, so nothing is returned and the
            // dialog stays open.
            if (gdvDT.CurrentRow == null) return;
            // Cells are found by column Name; a DBNull value turns into an empty string through
            // ToString.
            tbx.Text = gdvDT.Rows[gdvDT.CurrentRow.Index].Cells["id"].Value.ToString();
            lbl.Text = gdvDT.Rows[gdvDT.CurrentRow.Index].Cells["name"].Value.ToString();
            Close();
        }
        private void gdvDT_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter picks the current row the same way as the Chọn button.
            if (e.KeyCode == Keys.Enter)
            {
                if (gdvDT.CurrentRow == null) return;
                tbx.Text = gdvDT.Rows[gdvDT.CurrentRow.Index].Cells["id"].Value.ToString();
                lbl.Text = gdvDT.Rows[gdvDT.CurrentRow.Index].Cells["name"].Value.ToString();
                Close();
            }
        }
        
        /// <summary>
        /// The chosen item text is pasted directly into the row filter expression, so each entry
        /// must be a valid DataView operator; Like is the default.
        /// </summary>
        private void Add_ComboBoxPT()
        {
            cbPhepToan.Items.Add("Like");
            cbPhepToan.Items.Add("=");
            cbPhepToan.Items.Add(">");
            cbPhepToan.Items.Add(">=");
            cbPhepToan.Items.Add("<");
            cbPhepToan.Items.Add("<=");
            cbPhepToan.Items.Add("<>");
            cbPhepToan.SelectedIndex = 0;
        }
        private void Add_ComboBoxTT()
        {
            // Each row's id is a dtMain column name used in the row filter, and its name is the
            // caption shown to the user.
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("name");

            DataRow dr = dt.NewRow();
            dr[0] = "id";
            dr[1] = "Mã";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "name";
            dr[1] = "Tên";
            dt.Rows.Add(dr);

            cbThuocTinh.DataSource = dt;
            cbThuocTinh.DisplayMember = "name";
            cbThuocTinh.ValueMember = "id";
            
            cbThuocTinh.SelectedIndex = 0;            
        }
        private void btnLoc_Click(object sender, EventArgs e)
        {
            try
            {                
                string strRowFilter = "";

                // A blank or whitespace-only value clears the filter and shows every loaded row
                // again.
                if (txtGiaTri.Text.Trim() == "") dtMain.DefaultView.RowFilter = "";
                else
                {
                    // Example: attribute Tên, operator Like, text "an" builds "name Like '%an%'";
                    // with "=" and "A01" it builds "id = 'A01'".
                    strRowFilter += cbThuocTinh.SelectedValue.ToString();
                    strRowFilter += " " + cbPhepToan.SelectedItem.ToString();
                    // Single quotes are doubled so the value stays one string literal in the
                    // DataView expression; Like wraps it in % for a contains match.
                    if (cbPhepToan.SelectedItem.ToString() == "Like") strRowFilter += " '%" + txtGiaTri.Text.Trim().Replace("'", "''") + "%'";
                    else strRowFilter += " '" + txtGiaTri.Text.Trim().Replace("'", "''") + "'";
                    dtMain.DefaultView.RowFilter = strRowFilter;
                    // Focus and selection return to the value box so the next term can be typed
                    // straight over the old one.
                    txtGiaTri.Focus();
                    txtGiaTri.SelectAll();
                }
            }
            catch (Exception)
            {
                // An expression the DataView rejects ends up here and the previous filter stays in
                // place.
                MessageBox.Show("Điều kiện lọc không hợp lệ", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Enter in the value box repeats btnLoc_Click's filter logic, so both copies must be
        /// changed together.
        /// </summary>
        private void txtGiaTri_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    string strRowFilter = "";

                    if (txtGiaTri.Text.Trim() == "") dtMain.DefaultView.RowFilter = "";
                    else
                    {
                        strRowFilter += cbThuocTinh.SelectedValue.ToString();
                        strRowFilter += " " + cbPhepToan.SelectedItem.ToString();
                        if (cbPhepToan.SelectedItem.ToString() == "Like") strRowFilter += " '%" + txtGiaTri.Text.Trim().Replace("'", "''") + "%'";
                        else strRowFilter += " '" + txtGiaTri.Text.Trim().Replace("'", "''") + "'";
                        dtMain.DefaultView.RowFilter = strRowFilter;
                        txtGiaTri.Focus();
                        txtGiaTri.SelectAll();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Điều kiện lọc không hợp lệ", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }        
    }
}
