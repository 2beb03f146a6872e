using System;
using System.Drawing;
using System.Windows.Forms;
using Display;

namespace Example
{
    /// <summary>
    /// A calling form for IDName: its own TextBox for the customer code, Label for the name, and a
    /// button that opens the picker over the KhachHang table of stubs/sample.sql.
    /// </summary>
    public class Program : Form
    {
        private string strConn = "";
        private TextBox txtMaKH = new TextBox();
        private Label lblTenKH = new Label();
        private Button btnKhachHang = new Button();

        public Program(string Connection)
        {
            strConn = Connection;
            this.Text = "Ví dụ IDName";
            this.ClientSize = new Size(420, 70);
            txtMaKH.Location = new Point(10, 10);
            lblTenKH.Location = new Point(120, 13);
            lblTenKH.Size = new Size(290, 20);
            btnKhachHang.Location = new Point(10, 40);
            btnKhachHang.Size = new Size(150, 23);
            btnKhachHang.Text = "&Khách hàng...";
            btnKhachHang.Click += new EventHandler(btnKhachHang_Click);
            this.Controls.Add(txtMaKH);
            this.Controls.Add(lblTenKH);
            this.Controls.Add(btnKhachHang);
        }
        private void btnKhachHang_Click(object sender, EventArgs e)
        {
            IDName frm = new IDName(txtMaKH, lblTenKH, strConn, "KhachHang", "MaKH", "TenKH", "", "Danh sách khách hàng");
            frm.ShowDialog();
        }

        /// <summary>
        /// The first argument is the connection string; without one it is the SQL Server stand-in
        /// that example/run starts on this machine.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string strConn = "Data Source=127.0.0.1,14333;User ID=sa;Password=sa";
            if (args.Length > 0) strConn = args[0];
            Application.Run(new Program(strConn));
        }
    }
}
