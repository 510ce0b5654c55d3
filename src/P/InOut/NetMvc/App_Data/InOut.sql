-- The InOut database on MariaDB: the tables that the LINQ to SQL entities map and that the
-- membership and role providers (stubs/Providers) use. Loaded once by `make start`/`make test`.
CREATE DATABASE `InOut` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'inout'@'%' IDENTIFIED BY 'inout';
GRANT ALL PRIVILEGES ON `InOut`.* TO 'inout'@'%';
USE `InOut`;

CREATE TABLE aspnet_Users (
  UserId CHAR(36) NOT NULL PRIMARY KEY,
  UserName VARCHAR(256) NOT NULL UNIQUE,
  LastActivityDate DATETIME(6) NOT NULL
);

CREATE TABLE aspnet_Membership (
  UserId CHAR(36) NOT NULL PRIMARY KEY,
  Password VARCHAR(128) NOT NULL,
  PasswordSalt VARCHAR(128) NOT NULL,
  Email VARCHAR(256),
  Comment TEXT,
  IsApproved TINYINT(1) NOT NULL,
  IsLockedOut TINYINT(1) NOT NULL,
  CreateDate DATETIME(6) NOT NULL,
  LastLoginDate DATETIME(6),
  LastPasswordChangedDate DATETIME(6) NOT NULL,
  LastLockoutDate DATETIME(6),
  FailedPasswordAttemptCount INT NOT NULL,
  FOREIGN KEY (UserId) REFERENCES aspnet_Users (UserId)
);

CREATE TABLE aspnet_Roles (
  RoleId CHAR(36) NOT NULL PRIMARY KEY,
  RoleName VARCHAR(256) NOT NULL UNIQUE
);

CREATE TABLE aspnet_UsersInRoles (
  UserId CHAR(36) NOT NULL,
  RoleId CHAR(36) NOT NULL,
  PRIMARY KEY (UserId, RoleId),
  FOREIGN KEY (UserId) REFERENCES aspnet_Users (UserId),
  FOREIGN KEY (RoleId) REFERENCES aspnet_Roles (RoleId)
);

CREATE TABLE Teams (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  Description VARCHAR(256) NOT NULL
);

CREATE TABLE MemberTeams (
  UserId CHAR(36) NOT NULL,
  TeamId INT NOT NULL,
  PRIMARY KEY (UserId, TeamId),
  FOREIGN KEY (UserId) REFERENCES aspnet_Membership (UserId),
  FOREIGN KEY (TeamId) REFERENCES Teams (Id)
);

CREATE TABLE Profiles (
  UserId CHAR(36) NOT NULL PRIMARY KEY,
  Status TEXT,
  InStatus TINYINT(1) NOT NULL,
  OfficeStatus TINYINT(1) NOT NULL,
  OfficePhone VARCHAR(50),
  RemotePhone VARCHAR(50),
  DateTimeLastUpdated DATETIME(6) NOT NULL,
  TicksLastUpdated BIGINT NOT NULL DEFAULT 0,
  FOREIGN KEY (UserId) REFERENCES aspnet_Membership (UserId)
);

CREATE TABLE Updates (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  Active TINYINT(1) NOT NULL,
  UserId CHAR(36) NOT NULL,
  UpdateText TEXT NOT NULL,
  DateTimeEntered DATETIME(6) NOT NULL,
  FOREIGN KEY (UserId) REFERENCES aspnet_Membership (UserId)
);

-- No foreign keys: the activities of a deleted update or account stay as a record.
CREATE TABLE UpdateActivities (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  UpdateId INT NOT NULL,
  UserId CHAR(36) NOT NULL,
  Activity VARCHAR(20) NOT NULL,
  DateTimeActivity BIGINT NOT NULL
);

CREATE TABLE Logs (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(256),
  Application VARCHAR(256),
  Category VARCHAR(256),
  Message TEXT,
  DateTimeEntered DATETIME(6) NOT NULL,
  Severity VARCHAR(50),
  SeverityDescr VARCHAR(50)
);
