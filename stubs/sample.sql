-- Sample customer table for the example caller, loaded by example/run into the SQLite file of the
-- SQL Server stand-in (stubs/).
CREATE TABLE KhachHang (MaKH TEXT PRIMARY KEY, TenKH TEXT NOT NULL);
INSERT INTO KhachHang VALUES ('KH01', 'Nguyễn Văn An');
INSERT INTO KhachHang VALUES ('KH02', 'Trần Thị Bình');
INSERT INTO KhachHang VALUES ('KH03', 'Lê Hoàng Cường');
INSERT INTO KhachHang VALUES ('KH04', 'Phạm Minh Dũng');
INSERT INTO KhachHang VALUES ('KH05', 'Hoàng Thị Em');
INSERT INTO KhachHang VALUES ('KH06', 'Võ Thanh Giang');
