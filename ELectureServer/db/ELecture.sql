-- The eLecture database. Columns stand in the order the code reads them by ordinal.
CREATE DATABASE IF NOT EXISTS ELecture CHARACTER SET utf8mb4;
USE ELecture;

CREATE TABLE IF NOT EXISTS Users (
    Username NVARCHAR(50) NOT NULL PRIMARY KEY,
    Password NVARCHAR(200) NOT NULL,
    Firstname NVARCHAR(50) NOT NULL,
    Lastname NVARCHAR(50) NOT NULL,
    Email NVARCHAR(100) NOT NULL,
    Secretword NVARCHAR(200) NOT NULL,
    Info NVARCHAR(1000) NOT NULL,
    Usertype NVARCHAR(1) NOT NULL
);

CREATE TABLE IF NOT EXISTS Lectures (
    Lectureid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Lecturename NVARCHAR(100) NOT NULL,
    Lecturer NVARCHAR(50) NOT NULL,
    Lecturerfullname NVARCHAR(101) NOT NULL,
    Feeds TEXT NOT NULL,
    Studentsubscription INT NOT NULL,
    Maxstudents INT NOT NULL,
    Maxstudentquestions INT NOT NULL,
    Maxlateminutes INT NOT NULL,
    Unicast INT NOT NULL,
    Scheduledtime DATETIME NOT NULL,
    Scheduledweekdays INT NOT NULL,
    Archive INT NOT NULL,
    Running INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS LectureParticipants (
    Username NVARCHAR(50) NOT NULL,
    Lectureid INT NOT NULL
);

CREATE TABLE IF NOT EXISTS LectureEvents (
    Lectureid INT NOT NULL,
    Livelectureid NVARCHAR(36) NOT NULL,
    Username NVARCHAR(50) NOT NULL,
    Eventtype NVARCHAR(50) NOT NULL,
    Eventcontent TEXT NULL,
    Eventtime DATETIME NOT NULL
);
