-- Saves a calendar event (Model.Calendar.SaveCalendar): acIsUpdate 'T' updates the event anID,
-- otherwise a new event gets the next anID; anEventType is its calendar resource.
CREATE PROCEDURE pFA_M_saveCalendar
  @acIsUpdate varchar(1) = NULL, @anID varchar(30) = NULL, @anEventType int = NULL, @acCaption varchar(255) = NULL,
  @acLocation varchar(255) = NULL, @acMessage varchar(max) = NULL, @adStart datetime = NULL, @adFinish datetime = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF @acIsUpdate = 'T'
  BEGIN
    update tFA_Calendar set anResourceID = @anEventType, acCaption = @acCaption, acLocation = @acLocation, acMessage = @acMessage,
      adStart = @adStart, adFinish = @adFinish
    where anID = @anID
  END
  ELSE
  BEGIN
    insert into tFA_Calendar (anID, anResourceID, acCaption, acLocation, acMessage, adStart, adFinish)
    select ISNULL(MAX(anID), 0) + 1, @anEventType, @acCaption, @acLocation, @acMessage, @adStart, @adFinish from tFA_Calendar
  END
  SELECT '' AS acError, 'T' AS acStatus
END
