-- Tables and stored procedures behind the DAL classes, for MariaDB (which stands in for SQL Server).
-- A parameter hides a column of the same name, so every column is qualified by its table's alias.

CREATE TABLE EOI_OTP (
  OTPID INT AUTO_INCREMENT PRIMARY KEY,
  EmplId VARCHAR(50),
  Mobile VARCHAR(20),
  OTPNo VARCHAR(10),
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

DELIMITER ;
