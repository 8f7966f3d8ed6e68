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

DELIMITER ;
