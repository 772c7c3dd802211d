-- Makes the MySQL/MariaDB tables of the meetings, check-in and material side, in the database
-- that the default dbhost row of the local SQLite database names:
--   mariadb barcodetracker < mysql-schema.sql

CREATE TABLE IF NOT EXISTS meetings (
    MeetingId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255) NOT NULL,
    Location VARCHAR(255),
    MeetingDate DATETIME,
    CreatedDt DATETIME,
    UpdatedDt DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS pharmacies (
    PharmaId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MeetingId INT NOT NULL,
    OrdinalNo VARCHAR(50),
    MedRepCode VARCHAR(100),
    PharmaBarCode VARCHAR(100),
    PharmaCode VARCHAR(100),
    PharmaName VARCHAR(255),
    Province VARCHAR(100),
    MedRepName VARCHAR(255),
    IsCheckedin TINYINT(1) NOT NULL DEFAULT 0,
    Note VARCHAR(1000),
    INDEX IX_pharmacies_MeetingId (MeetingId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS materials (
    MaterialId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MaterialCode VARCHAR(100) NOT NULL,
    MaterialName VARCHAR(255) NOT NULL,
    Unit VARCHAR(50),
    IsDeleted TINYINT(1) NOT NULL DEFAULT 0,
    CreatedBy INT,
    CreatedDt DATETIME,
    UpdatedBy INT NULL,
    UpdatedDt DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS printedcopies (
    PrintId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    MaterialId INT NOT NULL,
    NoOfCopies INT NOT NULL DEFAULT 0,
    BadCopies INT NOT NULL DEFAULT 0,
    CreatedBy INT,
    CreatedDt DATETIME,
    UpdatedBy INT NULL,
    UpdatedDt DATETIME NULL,
    IsDeleted TINYINT(1) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
