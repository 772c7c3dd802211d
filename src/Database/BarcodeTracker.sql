-- Makes the local SQLite database BarcodeTracker.db:
--   sqlite3 BarcodeTracker.db < BarcodeTracker.sql
-- The admin password hash below was made by PasswordStorage.CreateHash("admin").

CREATE TABLE users (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName TEXT NOT NULL,
    UserPass TEXT NOT NULL,
    Role TEXT
);

CREATE TABLE provinces (
    ProvinceId INTEGER PRIMARY KEY,
    ProvinceName TEXT NOT NULL
);

CREATE TABLE dbhost (
    HostId INTEGER PRIMARY KEY,
    Server TEXT,
    DbName TEXT,
    DbUser TEXT,
    DbUserPass TEXT,
    DbPort TEXT,
    CharSet TEXT,
    Provider TEXT,
    IsDefault INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE materials (
    MaterialId INTEGER PRIMARY KEY AUTOINCREMENT,
    MaterialCode TEXT NOT NULL,
    MaterialName TEXT NOT NULL,
    Unit TEXT,
    IsDeleted INTEGER NOT NULL DEFAULT 0,
    CreatedBy INTEGER,
    CreatedDt DATETIME,
    UpdatedBy INTEGER,
    UpdatedDt DATETIME
);

CREATE TABLE printedcopies (
    PrintId INTEGER PRIMARY KEY AUTOINCREMENT,
    MaterialId INTEGER NOT NULL,
    NoOfCopies INTEGER NOT NULL DEFAULT 0,
    BadCopies INTEGER NOT NULL DEFAULT 0,
    CreatedBy INTEGER,
    CreatedDt DATETIME,
    UpdatedBy INTEGER,
    UpdatedDt DATETIME,
    IsDeleted INTEGER NOT NULL DEFAULT 0
);

INSERT INTO users (UserId, UserName, UserPass, Role) VALUES
    (1, 'admin', '100000:F6wUclxk0sNyPdJ5kzg0D0j7NCjjevCY:9hO+DnuzLBWjKABgoF6iMHSryJ+4Jfw8NV4SRwjjTLI=', 'admin');

INSERT INTO dbhost (HostId, Server, DbName, DbUser, DbUserPass, DbPort, CharSet, Provider, IsDefault) VALUES
    (1, 'localhost', 'barcodetracker', 'btuser', 'btpass', '3306', 'utf8mb4', 'MySql.Data.MySqlClient', 1);

-- The 34 provinces and centrally governed cities of Vietnam.
INSERT INTO provinces (ProvinceId, ProvinceName) VALUES
    (1, 'Hà Nội'),
    (2, 'Hồ Chí Minh'),
    (3, 'Hải Phòng'),
    (4, 'Đà Nẵng'),
    (5, 'Cần Thơ'),
    (6, 'Huế'),
    (7, 'Tuyên Quang'),
    (8, 'Cao Bằng'),
    (9, 'Lai Châu'),
    (10, 'Lào Cai'),
    (11, 'Thái Nguyên'),
    (12, 'Điện Biên'),
    (13, 'Lạng Sơn'),
    (14, 'Sơn La'),
    (15, 'Phú Thọ'),
    (16, 'Bắc Ninh'),
    (17, 'Quảng Ninh'),
    (18, 'Hưng Yên'),
    (19, 'Ninh Bình'),
    (20, 'Thanh Hóa'),
    (21, 'Nghệ An'),
    (22, 'Hà Tĩnh'),
    (23, 'Quảng Trị'),
    (24, 'Quảng Ngãi'),
    (25, 'Gia Lai'),
    (26, 'Khánh Hòa'),
    (27, 'Lâm Đồng'),
    (28, 'Đắk Lắk'),
    (29, 'Đồng Nai'),
    (30, 'Tây Ninh'),
    (31, 'Vĩnh Long'),
    (32, 'Đồng Tháp'),
    (33, 'Cà Mau'),
    (34, 'An Giang');
