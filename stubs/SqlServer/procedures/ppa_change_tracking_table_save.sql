-- Registers a table for change tracking in tpa_change_tracking_table, once per table and schema.
CREATE PROCEDURE ppa_change_tracking_table_save
  @actable_name varchar(128), @acschema_name varchar(128) = 'dbo'
AS
BEGIN
  IF NOT EXISTS (select actable_name from tpa_change_tracking_table where actable_name = @actable_name and acschema_name = @acschema_name)
    insert into tpa_change_tracking_table (actable_name, acschema_name) values (@actable_name, @acschema_name)
END
