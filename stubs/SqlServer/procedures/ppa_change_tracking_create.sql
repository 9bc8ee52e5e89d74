-- Makes the change tracking of each table registered in tpa_change_tracking_table that has none yet (in the current
-- database, the one p_database_id names): <table>_action (id, sequence: the row version of the change, type: 4 = delete),
-- <table>_deleted and <table>_inserted (action_id, anQid), and, where the table has an anQId, a trigger that writes a
-- delete action with the anQId of each deleted row.
CREATE PROCEDURE ppa_change_tracking_create
  @p_database_id int
AS
BEGIN
  DECLARE @name varchar(128) = ''
  WHILE EXISTS (select actable_name from tpa_change_tracking_table where actable_name > @name)
  BEGIN
    select TOP 1 @name = actable_name from tpa_change_tracking_table where actable_name > @name order by actable_name
    IF OBJECT_ID(@name + '_action') IS NULL
    BEGIN
      EXEC('CREATE TABLE ' + @name + '_action (id int IDENTITY PRIMARY KEY, sequence rowversion, type tinyint)')
      EXEC('CREATE TABLE ' + @name + '_deleted (action_id int, anQid int)')
      EXEC('CREATE TABLE ' + @name + '_inserted (action_id int, anQid int)')
      IF EXISTS (select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where UPPER(TABLE_NAME) = UPPER(@name) and UPPER(COLUMN_NAME) = 'ANQID')
        EXEC('CREATE TRIGGER ' + @name + '_ct_delete ON ' + @name + ' AFTER DELETE AS
          BEGIN
            insert into ' + @name + '_action (type) select 4 from deleted;
            insert into ' + @name + '_deleted (action_id, anQid) select SCOPE_IDENTITY(), anQId from deleted
          END')
    END
  END
END
