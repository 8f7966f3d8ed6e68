-- Tables and stored procedures behind the DAL classes, for MariaDB (which stands in for SQL Server).
-- A parameter hides a column of the same name, so every column is qualified by its table's alias.

CREATE TABLE EOI_OTP (
  OTPID INT AUTO_INCREMENT PRIMARY KEY,
  EmplId VARCHAR(50),
  Mobile VARCHAR(20),
  OTPNo VARCHAR(10),
  InsertedOn DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE EventNotification (
  EventNotificationID INT AUTO_INCREMENT PRIMARY KEY,
  EventID INT,
  NotificationTitle VARCHAR(200),
  NotificationSubTilte VARCHAR(500),
  NotificationSendOn DATETIME,
  NotificationScheduledFor DATETIME,
  NotificationHasSend BOOLEAN,
  Active BOOLEAN,
  InsertedBy VARCHAR(50)
);

CREATE TABLE AppTracker (
  TrackerID INT AUTO_INCREMENT PRIMARY KEY,
  Kind VARCHAR(50),
  UserName VARCHAR(100),
  Identifier VARCHAR(200),
  NotificationId VARCHAR(50),
  Module VARCHAR(100),
  Region VARCHAR(100),
  JsonData TEXT,
  InsertedOn DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE QueryMaster (
  QueryID INT AUTO_INCREMENT PRIMARY KEY,
  Query VARCHAR(500),
  QueryTypeID INT,
  ParentID INT DEFAULT 0,
  Response TEXT,
  ResponseType VARCHAR(50),
  InsertedBy VARCHAR(50)
);

CREATE TABLE QueryLog (
  QueryLogID INT AUTO_INCREMENT PRIMARY KEY,
  EmplID VARCHAR(50),
  QueryType VARCHAR(500),
  QueryDescription TEXT,
  IsQueryATicket VARCHAR(3),
  LoggedOn DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE Ticket (
  TicketID INT AUTO_INCREMENT PRIMARY KEY,
  EmplID VARCHAR(50),
  Subject VARCHAR(500),
  Description TEXT,
  SPOC VARCHAR(100),
  Project VARCHAR(200),
  WONumber VARCHAR(50),
  FlatNumber VARCHAR(50),
  CustomerPhoneNumber VARCHAR(20),
  LastQuestion TEXT,
  Zone VARCHAR(100),
  SFDCID VARCHAR(50),
  FlatCode VARCHAR(50),
  Status VARCHAR(10) DEFAULT 'Open',
  IsEscalated BOOLEAN DEFAULT 0,
  RaisedOn DATETIME DEFAULT CURRENT_TIMESTAMP,
  ClosedOn DATETIME
);

CREATE TABLE TicketComment (
  CommentID INT AUTO_INCREMENT PRIMARY KEY,
  TicketID INT,
  Comment TEXT,
  EmplID VARCHAR(50),
  CommentedOn DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE TicketFile (
  FileID INT AUTO_INCREMENT PRIMARY KEY,
  TicketID INT,
  FileName VARCHAR(500),
  FileType VARCHAR(20)
);

-- Bookings and CPs come from other systems: nothing in the DAL writes them.
CREATE TABLE CPBooking (
  BookingID INT AUTO_INCREMENT PRIMARY KEY,
  EmplID VARCHAR(50),
  Zone VARCHAR(100),
  Project VARCHAR(200),
  Year INT,
  Quarter VARCHAR(10),
  WONumber VARCHAR(50),
  FlatNumber VARCHAR(50),
  FlatCode VARCHAR(50),
  SFDCID VARCHAR(50),
  CustomerName VARCHAR(200),
  CustomerPhoneNumber VARCHAR(20)
);

CREATE TABLE CP (
  EmplID VARCHAR(50) PRIMARY KEY,
  Name VARCHAR(200),
  Email VARCHAR(200)
);

DELIMITER //

CREATE PROCEDURE usp_EOI(IN EmplId VARCHAR(50), IN Mobile VARCHAR(20), IN OTPNo VARCHAR(10), IN flag VARCHAR(50))
BEGIN
  IF flag = 'InsertOTP' THEN
    INSERT INTO EOI_OTP (EmplId, Mobile, OTPNo) VALUES (EmplId, Mobile, OTPNo);
    SELECT 'Saved' AS Status;
  ELSEIF flag = 'ValidateOTP' THEN
    SELECT IF((SELECT o.OTPNo FROM EOI_OTP o WHERE o.EmplId = EmplId AND o.Mobile = Mobile
               ORDER BY o.OTPID DESC LIMIT 1) = OTPNo, 'Valid', 'Invalid') AS Status;
  END IF;
END //

CREATE PROCEDURE usp_EventNotification(IN EventNotificationID INT, IN EventID INT, IN NotificationTitle VARCHAR(200),
  IN NotificationSubTilte VARCHAR(500), IN NotificationSendOn DATETIME, IN NotificationScheduledFor DATETIME,
  IN NotificationHasSend BOOLEAN, IN Active BOOLEAN, IN InsertedBy VARCHAR(50), IN flag VARCHAR(50))
BEGIN
  IF flag = 'Insert' THEN
    INSERT INTO EventNotification (EventID, NotificationTitle, NotificationSubTilte, NotificationSendOn,
                                   NotificationScheduledFor, NotificationHasSend, Active, InsertedBy)
    VALUES (EventID, NotificationTitle, NotificationSubTilte, NotificationSendOn,
            NotificationScheduledFor, NotificationHasSend, Active, InsertedBy);
    SELECT LAST_INSERT_ID() AS EventNotificationID;
  ELSEIF flag = 'Update' THEN
    UPDATE EventNotification n
    SET n.EventID = EventID, n.NotificationTitle = NotificationTitle, n.NotificationSubTilte = NotificationSubTilte,
        n.NotificationSendOn = NotificationSendOn, n.NotificationScheduledFor = NotificationScheduledFor,
        n.NotificationHasSend = NotificationHasSend, n.Active = Active, n.InsertedBy = InsertedBy
    WHERE n.EventNotificationID = EventNotificationID;
    SELECT n.* FROM EventNotification n WHERE n.EventNotificationID = EventNotificationID;
  ELSEIF flag = 'Select' THEN
    SELECT n.* FROM EventNotification n WHERE n.EventID = EventID ORDER BY n.EventNotificationID;
  END IF;
END //

-- Every flag adds one usage record of that kind ('Notification', 'Project').
CREATE PROCEDURE usp_AppTracker(IN UserName VARCHAR(100), IN Identifier VARCHAR(200), IN NotificationId VARCHAR(50),
  IN Module VARCHAR(100), IN Region VARCHAR(100), IN JsonData TEXT, IN flag VARCHAR(50))
BEGIN
  INSERT INTO AppTracker (Kind, UserName, Identifier, NotificationId, Module, Region, JsonData)
  VALUES (flag, UserName, Identifier, NotificationId, Module, Region, JsonData);
  SELECT LAST_INSERT_ID() AS TrackerID;
END //

-- A file is filed only when a name is given (not NULL or empty).
CREATE PROCEDURE usp_Query(IN Flag VARCHAR(50), IN QueryID INT, IN ParentID INT, IN QueryName VARCHAR(500),
  IN QueryTypeID INT, IN InsertedBy VARCHAR(50), IN EmplID VARCHAR(50), IN QueryType VARCHAR(500),
  IN QueryDescription TEXT, IN IsQueryATicket VARCHAR(3), IN TicketDescription TEXT, IN FileName VARCHAR(500),
  IN TicketID INT, IN Comment TEXT, IN Subject VARCHAR(500), IN Description TEXT, IN SPOC VARCHAR(100),
  IN Project VARCHAR(200), IN WONumber VARCHAR(50), IN FlatNumber VARCHAR(50), IN CustomerPhoneNumber VARCHAR(20),
  IN LastQuestion TEXT, IN Zone VARCHAR(100), IN SFDCID VARCHAR(50), IN FlatCode VARCHAR(50), IN Year INT,
  IN Quarter VARCHAR(10), IN ChatFilename VARCHAR(500), IN FileType VARCHAR(20))
BEGIN
  DECLARE NewQueryLogID INT;
  DECLARE NewTicketID INT;
  IF Flag = 'GetMasterQuery' THEN
    SELECT q.QueryID, q.Query FROM QueryMaster q WHERE q.ParentID = 0 ORDER BY q.QueryID;
  ELSEIF Flag = 'GetAllQuery' THEN
    SELECT q.QueryID, q.Query, q.QueryTypeID, q.ParentID FROM QueryMaster q ORDER BY q.QueryID;
  ELSEIF Flag = 'GetProjectCheck' THEN
    SELECT q.QueryID, q.QueryTypeID FROM QueryMaster q WHERE q.QueryID = ParentID;
  ELSEIF Flag = 'AddMainQuery' THEN
    INSERT INTO QueryMaster (Query, QueryTypeID, ParentID, InsertedBy) VALUES (QueryName, QueryTypeID, ParentID, InsertedBy);
    SELECT LAST_INSERT_ID() AS QueryID;
  ELSEIF Flag IN ('GetSubQuery', 'GetInnerQuery', 'GetNestedInnerQuery', 'GetInnerNestedInnerQuery') THEN
    SELECT q.QueryID, q.Query FROM QueryMaster q WHERE q.ParentID = ParentID ORDER BY q.QueryID;
  ELSEIF Flag = 'GetQuery' THEN
    SELECT q.QueryID, q.QueryTypeID, q.ResponseType, q.Query, q.Response FROM QueryMaster q
    WHERE q.ParentID = ParentID ORDER BY q.QueryID;
  ELSEIF Flag = 'GetQueryID' THEN
    SELECT q.QueryID, q.ParentID FROM QueryMaster q WHERE q.QueryID = QueryID;
  ELSEIF Flag = 'GetMainQuery' THEN
    SELECT q.* FROM QueryMaster q WHERE q.QueryID = QueryID;
  ELSEIF Flag IN ('SaveQuery', 'SaveTicket') THEN
    INSERT INTO QueryLog (EmplID, QueryType, QueryDescription, IsQueryATicket)
    VALUES (EmplID, QueryType, QueryDescription, IsQueryATicket);
    SET NewQueryLogID = LAST_INSERT_ID();
    IF IsQueryATicket = 'Yes' THEN
      INSERT INTO Ticket (EmplID, Subject, Description) VALUES (EmplID, QueryType, COALESCE(TicketDescription, QueryDescription));
      SET NewTicketID = LAST_INSERT_ID();
      IF FileName <> '' THEN
        INSERT INTO TicketFile (TicketID, FileName, FileType) VALUES (NewTicketID, FileName, 'Attachment');
      END IF;
    END IF;
    SELECT NewQueryLogID AS QueryLogID, NewTicketID AS TicketID;
  ELSEIF Flag = 'GetQueries' THEN
    SELECT l.* FROM QueryLog l WHERE l.EmplID = EmplID ORDER BY l.LoggedOn DESC, l.QueryLogID DESC;
  ELSEIF Flag = 'GetTicketData' THEN
    SELECT t.TicketID, t.Subject, t.Description, t.Status, t.IsEscalated, t.RaisedOn FROM Ticket t
    WHERE t.EmplID = EmplID ORDER BY t.RaisedOn DESC, t.TicketID DESC;
  ELSEIF Flag = 'SaveComment' THEN
    INSERT INTO TicketComment (TicketID, Comment, EmplID) VALUES (TicketID, Comment, EmplID);
    SELECT t.TicketID, t.Status FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'CloseQuery' THEN
    INSERT INTO TicketComment (TicketID, Comment, EmplID) VALUES (TicketID, Comment, EmplID);
    UPDATE Ticket t SET t.Status = 'Closed', t.ClosedOn = NOW() WHERE t.TicketID = TicketID;
    SELECT t.TicketID, t.Status FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'EscalateQuery' THEN
    INSERT INTO TicketComment (TicketID, Comment, EmplID) VALUES (TicketID, Comment, EmplID);
    UPDATE Ticket t SET t.IsEscalated = 1 WHERE t.TicketID = TicketID;
    SELECT t.TicketID, t.IsEscalated FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'GetZoneForEmpl' THEN
    SELECT DISTINCT b.Zone FROM CPBooking b WHERE b.EmplID = EmplID AND b.Quarter = Quarter ORDER BY b.Zone;
  ELSEIF Flag = 'GetCPProjects' THEN
    SELECT DISTINCT b.Project FROM CPBooking b
    WHERE b.EmplID = EmplID AND b.Zone = Zone AND b.Quarter = Quarter ORDER BY b.Project;
  ELSEIF Flag = 'GetCPProjectswithoutQuarter' THEN
    SELECT DISTINCT b.Project FROM CPBooking b WHERE b.EmplID = EmplID AND b.Zone = Zone ORDER BY b.Project;
  ELSEIF Flag = 'GetCPYear' THEN
    SELECT DISTINCT b.Year FROM CPBooking b WHERE b.EmplID = EmplID ORDER BY b.Year;
  ELSEIF Flag = 'GetCPQuarter' THEN
    SELECT DISTINCT b.Quarter FROM CPBooking b WHERE b.EmplID = EmplID AND b.Year = Year ORDER BY b.Quarter;
  ELSEIF Flag = 'GetCPBooking' THEN
    SELECT b.WONumber, b.FlatNumber, b.FlatCode, b.SFDCID, b.CustomerName, b.CustomerPhoneNumber FROM CPBooking b
    WHERE b.EmplID = EmplID AND b.Project = Project AND b.Quarter = Quarter ORDER BY b.BookingID;
  ELSEIF Flag = 'GetProjects' THEN
    SELECT DISTINCT b.Project FROM CPBooking b WHERE b.Zone = Zone ORDER BY b.Project;
  ELSEIF Flag = 'GenerateTicket' THEN
    INSERT INTO Ticket (EmplID, Subject, Description, SPOC, Project, WONumber, FlatNumber, CustomerPhoneNumber,
                        LastQuestion, Zone, SFDCID, FlatCode)
    VALUES (EmplID, Subject, Description, SPOC, Project, WONumber, FlatNumber, CustomerPhoneNumber,
            LastQuestion, Zone, SFDCID, FlatCode);
    SET NewTicketID = LAST_INSERT_ID();
    IF FileName <> '' THEN
      INSERT INTO TicketFile (TicketID, FileName, FileType) VALUES (NewTicketID, FileName, 'Attachment');
    END IF;
    SELECT NewTicketID AS TicketID;
  ELSEIF Flag = 'SaveCPComment' THEN
    INSERT INTO TicketComment (TicketID, Comment, EmplID) VALUES (TicketID, Comment, EmplID);
    IF FileName <> '' THEN
      INSERT INTO TicketFile (TicketID, FileName, FileType) VALUES (TicketID, FileName, 'Attachment');
    END IF;
    SELECT TicketID AS TicketID;
  ELSEIF Flag = 'SaveChatFilename' THEN
    IF ChatFilename <> '' THEN
      INSERT INTO TicketFile (TicketID, FileName, FileType) VALUES (TicketID, ChatFilename, 'Chat');
    END IF;
    SELECT TicketID AS TicketID;
  ELSEIF Flag IN ('GetChatData', 'GetFileData') THEN
    SELECT f.TicketID, f.FileName, f.FileType FROM TicketFile f
    WHERE f.TicketID = TicketID AND f.FileName = COALESCE(ChatFilename, FileName) AND f.FileType = FileType;
  ELSEIF Flag = 'CloseTicket' THEN
    UPDATE Ticket t SET t.Status = 'Closed', t.ClosedOn = NOW() WHERE t.TicketID = TicketID;
    SELECT t.TicketID, t.Status FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'CloseLateTickets' THEN
    CREATE TEMPORARY TABLE LateTicket AS
      SELECT t.TicketID FROM Ticket t WHERE t.Status = 'Open' AND t.RaisedOn < NOW() - INTERVAL 7 DAY;
    UPDATE Ticket t JOIN LateTicket l ON l.TicketID = t.TicketID SET t.Status = 'Closed', t.ClosedOn = NOW();
    SELECT l.TicketID FROM LateTicket l ORDER BY l.TicketID;
    DROP TEMPORARY TABLE LateTicket;
  ELSEIF Flag = 'GetCPEmailAndName' THEN
    SELECT c.Name, c.Email, t.TicketID, t.Subject FROM CP c JOIN Ticket t ON t.TicketID = TicketID
    WHERE c.EmplID = EmplID;
  ELSEIF Flag = 'EscalateQueryFromCP' THEN
    UPDATE Ticket t SET t.IsEscalated = 1 WHERE t.TicketID = TicketID;
    SELECT t.TicketID, t.IsEscalated FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'CheckEscalation' THEN
    SELECT t.TicketID, t.IsEscalated, t.Status FROM Ticket t WHERE t.TicketID = TicketID;
  ELSEIF Flag = 'GetEmplID' THEN
    SELECT t.EmplID FROM Ticket t WHERE t.TicketID = TicketID;
  END IF;
END //

DELIMITER ;
