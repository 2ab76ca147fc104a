-- Stand-in for the IXSATO database (IXSATO.MDB) as the OleDb stand-in holds it: SQLite DDL with
-- the tables and columns that the programs read. Jet types: SMALLINT is Integer, INT is Long
-- Integer, BIT is Yes/No, INTEGER PRIMARY KEY is an AutoNumber.
CREATE TABLE Application ([DB Version] SMALLINT, BigBoss TEXT, FromName TEXT, GmailAccount TEXT, GmailPWD TEXT,
    HotmailAccount TEXT, HotmailPWD TEXT, YahooAccount TEXT, YahooPWD TEXT, IsYahooPlus BIT NOT NULL DEFAULT 0,
    DefaultAccount INT, DefaultEmailFormat INT, CopySender INT NOT NULL DEFAULT 0, ReportPreview TEXT);
CREATE TABLE EmailRecipients (EmailRecipientID INTEGER PRIMARY KEY, RecipientName TEXT, EmailAddress TEXT,
    BCC BIT NOT NULL DEFAULT 0);
CREATE TABLE Department ([Dep Number] INTEGER PRIMARY KEY, [Department Name] TEXT);
CREATE TABLE Employee ([Employee] INTEGER PRIMARY KEY, [First Name] TEXT, [Last Name] TEXT, Email TEXT,
    Assignment TEXT, [Labor Type] SMALLINT, [Dep Number] INT, Active BIT NOT NULL DEFAULT 1);
CREATE TABLE [Day Schedule] (Employee INT, [Day Julian] INT,
    Start1 SMALLINT DEFAULT 0, Start2 SMALLINT DEFAULT 0, Start3 SMALLINT DEFAULT 0, Start4 SMALLINT DEFAULT 0,
    Start5 SMALLINT DEFAULT 0, Start6 SMALLINT DEFAULT 0, Start7 SMALLINT DEFAULT 0,
    End1 SMALLINT DEFAULT 0, End2 SMALLINT DEFAULT 0, End3 SMALLINT DEFAULT 0, End4 SMALLINT DEFAULT 0,
    End5 SMALLINT DEFAULT 0, End6 SMALLINT DEFAULT 0, End7 SMALLINT DEFAULT 0);
CREATE TABLE [Day Types] ([Dep Number] INT, [Day Type] SMALLINT, Description TEXT);
CREATE TABLE [Department Day] ([Dep Number] INT, [Day Julian] INT, [Day Type] SMALLINT, Workload REAL,
    [Budget Hours] REAL, [Actual Hours] REAL, [Budget Staff] REAL, [Actual Staff] REAL, Census REAL, Notes TEXT);
CREATE VIEW DepartmentReport AS
SELECT s.[Day Julian], e.[Dep Number] AS [Dep number], e.Employee, e.[First Name] || ' ' || e.[Last Name] AS EmployeeName,
    e.Assignment, iif(e.[Labor Type]=0, 'Fulltime', iif(e.[Labor Type]=1, 'Part-time', iif(e.[Labor Type]=2, 'Student',
    iif(e.[Labor Type]=4, 'Other', '')))) AS LaborType, e.[Last Name],
    s.Start1, s.Start2, s.Start3, s.Start4, s.Start5, s.Start6, s.Start7, s.End1, s.End2, s.End3, s.End4, s.End5, s.End6, s.End7
FROM Employee e INNER JOIN [Day Schedule] s ON e.Employee = s.Employee WHERE e.Active;
