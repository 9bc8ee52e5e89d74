-- The id of the database named, or of the current one when none is named (the server is this one).
CREATE FUNCTION fpa_database_id(@acServer varchar(128), @acDatabase varchar(128)) RETURNS int AS
BEGIN
  RETURN DB_ID(@acDatabase)
END
