-- Database of the USB storage access-control console.
-- machine_tbl and journal_tbl rows are written by the client program on each PC.
CREATE DATABASE IF NOT EXISTS dc_usb_control DEFAULT CHARACTER SET utf8mb4;
USE dc_usb_control;

-- registered devices; dPerm 0 forbid, 1 read-only, 2 read/write; dPolicy 0..5 (see EqAddMian.CreateSafeUsb)
CREATE TABLE IF NOT EXISTS device_tbl (
    dID INT AUTO_INCREMENT PRIMARY KEY,
    dVid VARCHAR(64) NOT NULL DEFAULT '',
    dPid VARCHAR(64) NOT NULL DEFAULT '',
    dSerial VARCHAR(128) NOT NULL DEFAULT '',
    dRealParSize VARCHAR(32) NOT NULL DEFAULT '',
    dSizeFormat VARCHAR(32) NOT NULL DEFAULT '',
    dPerm INT NOT NULL DEFAULT 0,
    dPolicy INT NOT NULL DEFAULT 0,
    dTime DATETIME NULL
);

-- device owner
CREATE TABLE IF NOT EXISTS device_person_tbl (
    dpDeviceID INT NOT NULL,
    dpPersonID INT NOT NULL
);

-- device usage scope (machine groups)
CREATE TABLE IF NOT EXISTS device_group_tbl (
    dgDeviceID INT NOT NULL,
    dgGroupID INT NOT NULL
);

-- departments
CREATE TABLE IF NOT EXISTS group_person_tbl (
    gpID INT AUTO_INCREMENT PRIMARY KEY,
    gpName VARCHAR(64) NOT NULL
);

-- people, pGpID = their department
CREATE TABLE IF NOT EXISTS person_tbl (
    pID INT AUTO_INCREMENT PRIMARY KEY,
    pName VARCHAR(64) NOT NULL,
    pGpID INT NOT NULL
);

-- machine groups
CREATE TABLE IF NOT EXISTS group_machine_tbl (
    gmID INT AUTO_INCREMENT PRIMARY KEY,
    gmName VARCHAR(64) NOT NULL
);

-- client machines, mGmID 0 = no group
CREATE TABLE IF NOT EXISTS machine_tbl (
    mID INT AUTO_INCREMENT PRIMARY KEY,
    mName VARCHAR(64) NOT NULL,
    mGmID INT NOT NULL DEFAULT 0
);

-- usage log
CREATE TABLE IF NOT EXISTS journal_tbl (
    jID INT AUTO_INCREMENT PRIMARY KEY,
    jDeviceID INT NOT NULL,
    jMachineID INT NOT NULL,
    jTime DATETIME NOT NULL,
    jContent VARCHAR(255) NOT NULL DEFAULT ''
);
