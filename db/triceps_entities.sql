-- Triceps entity procedures for MariaDB (10.11): what EntityDomainTriceps and its TricepsEntitySource
-- call through Jacar's Database (over the SQL Server stand-in) to load, store, list, query and delete
-- entities, for the types the entity example and tests use: Agent, its Contacts, and Product (which
-- the example's find() formula queries). The Searcher's loader (ElementsLoaderFromDatabase) also reads
-- Service_S, Vehicle_S and Barcode_S: those views are here too, without procedures.
-- Written from the entity descriptors of 006 Ralnevio.Triceps.Core in the shape of the T-SQL that
-- TricepsSqlBuilder writes (BuildView_S, BuildGet/GetUuid/Delete/List/Query/QueryE/StoreProcedure).
--
-- Load after triceps_schema.sql (the tables, triggers and the dbts sequence are there), into the same
-- database:
--   mariadb TricepsEntities < db/triceps_schema.sql
--   mariadb TricepsEntities < db/triceps_entities.sql
--
-- Per type T:
--   view [T_S]          the rows a user sees: every stored column; soft-deleted rows left out. The
--                       builder's user filter (context_info + UserPermission) is left out: no user logs
--                       in through the stand-in.
--   ep_T_get (TId), ep_T_get_uuid (Uuid)   one row: [ID], [Version], then the stored columns (an
--                       entity reference P as [PID]); from [T] under a replication role (@approle,
--                       the stand-in's sp_setapprole), else from [T_S].
--   ep_T_delete (TID)   a soft-delete type sets Deleted = 1 and ReplModified = 1, others delete.
--   ep_T_list (DBVersion)  0 or NULL: all rows of [T_S]; -1: those of the highest Version; n: Version >= n.
--   ep_T_query (Condition, Replicator)   the condition text SqlExpressionCompiler writes: $Prop$
--                       becomes [T].[Prop], $Ref$ [T].[RefID], and $Ref.Prop$ joins [R_S] as [Ref]
--                       (two levels deep, as the builder does; joins only to the _S views of this
--                       file); run with PREPARE/EXECUTE (the builder's exec(@sql)).
--   ep_T_query_e (Condition)  the select of [T_S] followed by the raw text (e.g. "where ...").
--   ep_T_store (ID, Version, the stored properties)  the parameters Database.Store binds by name;
--                       inserts when ID is NULL, else updates; the audit columns are set here
--                       (fn_User_currentID(), NOW()); returns ID, Version, ReplVersion, ReplModified
--                       and the audit columns. The triggers stamp Version and ReplModified. Left out
--                       from the builder: its transaction save points and the sp_Journal calls.
-- Created under sql_mode MSSQL ([bracket] names); the procedures and their prepared statements keep it.

SET NAMES utf8mb4;
SET sql_mode = 'MSSQL';

DELIMITER $$

-- select dbo.fn_User_currentID(): the user logged in on this session. SQL Server keeps it in the
-- session's context_info after sp_User_login; nobody logs in through the stand-in, so there is none.
CREATE FUNCTION [fn_User_currentID] () RETURNS INT
NO SQL
BEGIN
  RETURN NULL;
END$$

-- Agent -------------------------------------------------------------------------------------
CREATE VIEW [Agent_S] AS
  SELECT [Agent].[AgentID], [Agent].[Version]
       , [Agent].[Name]
       , [Agent].[ShortName]
       , [Agent].[Comment]
       , [Agent].[Inn]
       , [Agent].[LegalName]
       , [Agent].[FirstName]
       , [Agent].[LastName]
       , [Agent].[MiddleName]
       , [Agent].[Nickname]
       , [Agent].[Barcode]
       , [Agent].[Contract]
       , [Agent].[IsDisabled]
       , [Agent].[AgentType]
       , [Agent].[AgentFaceType]
       , [Agent].[ParentID]
       , [Agent].[CreatedByID]
       , [Agent].[ModifiedByID]
       , [Agent].[CreatedDate]
       , [Agent].[ModifiedDate]
       , [Agent].[SecurityGroupID]
       , [Agent].[Uuid]
       , [Agent].[ReplVersion]
       , [Agent].[ReplModified]
  FROM [Agent] [Agent]
  WHERE ([Agent].[Deleted] IS NULL OR [Agent].[Deleted] = 0)$$

CREATE PROCEDURE [ep_Agent_get] (IN [AgentId] INT)
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent] [Agent] WHERE [Agent].[AgentID] = [AgentId];
  ELSE
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent_S] [Agent] WHERE [Agent].[AgentID] = [AgentId];
  END IF;
END$$

CREATE PROCEDURE [ep_Agent_get_uuid] (IN [Uuid] CHAR(36))
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent] [Agent] WHERE [Agent].[Uuid] = [Uuid];
  ELSE
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent_S] [Agent] WHERE [Agent].[Uuid] = [Uuid];
  END IF;
END$$

CREATE PROCEDURE [ep_Agent_delete] (IN [AgentID] INT)
MODIFIES SQL DATA
BEGIN
  UPDATE [Agent] [t] SET [t].[Deleted] = 1, [t].[ReplModified] = 1 WHERE [t].[AgentID] = [AgentID];
END$$

CREATE PROCEDURE [ep_Agent_list] (IN [DBVersion] INT)
READS SQL DATA
BEGIN
  IF COALESCE([DBVersion], 0) = -1 THEN
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent_S] [Agent] WHERE [Agent].[Version] >= (SELECT MAX([x].[Version]) FROM [Agent_S] [x]);
  ELSEIF COALESCE([DBVersion], 0) = 0 THEN
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent_S] [Agent];
  ELSE
    SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName],
           [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName],
           [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract],
           [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID],
           [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate],
           [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]
    FROM [Agent_S] [Agent] WHERE [Agent].[Version] >= [DBVersion];
  END IF;
END$$

CREATE PROCEDURE [ep_Agent_query] (IN [Condition] VARCHAR(7000), IN [Replicator] INT)
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName], [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName], [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract], [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID], [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate], [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified]', IF(COALESCE([Replicator], 0) = 1 OR COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download'), ' FROM [Agent] [Agent]', ' FROM [Agent_S] [Agent]'));
  SET [Condition] = REPLACE([Condition], '$Name$', '[Agent].[Name]');
  SET [Condition] = REPLACE([Condition], '$ShortName$', '[Agent].[ShortName]');
  SET [Condition] = REPLACE([Condition], '$Comment$', '[Agent].[Comment]');
  SET [Condition] = REPLACE([Condition], '$Inn$', '[Agent].[Inn]');
  SET [Condition] = REPLACE([Condition], '$LegalName$', '[Agent].[LegalName]');
  SET [Condition] = REPLACE([Condition], '$FirstName$', '[Agent].[FirstName]');
  SET [Condition] = REPLACE([Condition], '$LastName$', '[Agent].[LastName]');
  SET [Condition] = REPLACE([Condition], '$MiddleName$', '[Agent].[MiddleName]');
  SET [Condition] = REPLACE([Condition], '$Nickname$', '[Agent].[Nickname]');
  SET [Condition] = REPLACE([Condition], '$Barcode$', '[Agent].[Barcode]');
  SET [Condition] = REPLACE([Condition], '$Contract$', '[Agent].[Contract]');
  SET [Condition] = REPLACE([Condition], '$IsDisabled$', '[Agent].[IsDisabled]');
  SET [Condition] = REPLACE([Condition], '$AgentType$', '[Agent].[AgentType]');
  SET [Condition] = REPLACE([Condition], '$AgentFaceType$', '[Agent].[AgentFaceType]');
  SET [Condition] = REPLACE([Condition], '$Parent$', '[Agent].[ParentID]');
  IF LOCATE('$Parent.', [Condition]) > 0 THEN
    SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Parent] ON [Parent].[AgentID] = [Agent].[ParentID]');
    SET [Condition] = REPLACE([Condition], '$Parent.Name$', '[Parent].[Name]');
    SET [Condition] = REPLACE([Condition], '$Parent.ShortName$', '[Parent].[ShortName]');
    SET [Condition] = REPLACE([Condition], '$Parent.Comment$', '[Parent].[Comment]');
    SET [Condition] = REPLACE([Condition], '$Parent.Inn$', '[Parent].[Inn]');
    SET [Condition] = REPLACE([Condition], '$Parent.LegalName$', '[Parent].[LegalName]');
    SET [Condition] = REPLACE([Condition], '$Parent.FirstName$', '[Parent].[FirstName]');
    SET [Condition] = REPLACE([Condition], '$Parent.LastName$', '[Parent].[LastName]');
    SET [Condition] = REPLACE([Condition], '$Parent.MiddleName$', '[Parent].[MiddleName]');
    SET [Condition] = REPLACE([Condition], '$Parent.Nickname$', '[Parent].[Nickname]');
    SET [Condition] = REPLACE([Condition], '$Parent.Barcode$', '[Parent].[Barcode]');
    SET [Condition] = REPLACE([Condition], '$Parent.Contract$', '[Parent].[Contract]');
    SET [Condition] = REPLACE([Condition], '$Parent.IsDisabled$', '[Parent].[IsDisabled]');
    SET [Condition] = REPLACE([Condition], '$Parent.AgentType$', '[Parent].[AgentType]');
    SET [Condition] = REPLACE([Condition], '$Parent.AgentFaceType$', '[Parent].[AgentFaceType]');
    SET [Condition] = REPLACE([Condition], '$Parent.Parent$', '[Parent].[ParentID]');
    IF LOCATE('$Parent.Parent.', [Condition]) > 0 THEN
      SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Parent.Parent] ON [Parent.Parent].[AgentID] = [Parent].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Name$', '[Parent.Parent].[Name]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.ShortName$', '[Parent.Parent].[ShortName]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Comment$', '[Parent.Parent].[Comment]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Inn$', '[Parent.Parent].[Inn]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.LegalName$', '[Parent.Parent].[LegalName]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.FirstName$', '[Parent.Parent].[FirstName]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.LastName$', '[Parent.Parent].[LastName]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.MiddleName$', '[Parent.Parent].[MiddleName]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Nickname$', '[Parent.Parent].[Nickname]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Barcode$', '[Parent.Parent].[Barcode]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Contract$', '[Parent.Parent].[Contract]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.IsDisabled$', '[Parent.Parent].[IsDisabled]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.AgentType$', '[Parent.Parent].[AgentType]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.AgentFaceType$', '[Parent.Parent].[AgentFaceType]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Parent$', '[Parent.Parent].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.CreatedBy$', '[Parent.Parent].[CreatedByID]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.ModifiedBy$', '[Parent.Parent].[ModifiedByID]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.CreatedDate$', '[Parent.Parent].[CreatedDate]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.ModifiedDate$', '[Parent.Parent].[ModifiedDate]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.SecurityGroup$', '[Parent.Parent].[SecurityGroupID]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.Uuid$', '[Parent.Parent].[Uuid]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.ReplVersion$', '[Parent.Parent].[ReplVersion]');
      SET [Condition] = REPLACE([Condition], '$Parent.Parent.ReplModified$', '[Parent.Parent].[ReplModified]');
    END IF;
    SET [Condition] = REPLACE([Condition], '$Parent.CreatedBy$', '[Parent].[CreatedByID]');
    SET [Condition] = REPLACE([Condition], '$Parent.ModifiedBy$', '[Parent].[ModifiedByID]');
    SET [Condition] = REPLACE([Condition], '$Parent.CreatedDate$', '[Parent].[CreatedDate]');
    SET [Condition] = REPLACE([Condition], '$Parent.ModifiedDate$', '[Parent].[ModifiedDate]');
    SET [Condition] = REPLACE([Condition], '$Parent.SecurityGroup$', '[Parent].[SecurityGroupID]');
    SET [Condition] = REPLACE([Condition], '$Parent.Uuid$', '[Parent].[Uuid]');
    SET [Condition] = REPLACE([Condition], '$Parent.ReplVersion$', '[Parent].[ReplVersion]');
    SET [Condition] = REPLACE([Condition], '$Parent.ReplModified$', '[Parent].[ReplModified]');
  END IF;
  SET [Condition] = REPLACE([Condition], '$CreatedBy$', '[Agent].[CreatedByID]');
  SET [Condition] = REPLACE([Condition], '$ModifiedBy$', '[Agent].[ModifiedByID]');
  SET [Condition] = REPLACE([Condition], '$CreatedDate$', '[Agent].[CreatedDate]');
  SET [Condition] = REPLACE([Condition], '$ModifiedDate$', '[Agent].[ModifiedDate]');
  SET [Condition] = REPLACE([Condition], '$SecurityGroup$', '[Agent].[SecurityGroupID]');
  SET [Condition] = REPLACE([Condition], '$Uuid$', '[Agent].[Uuid]');
  SET [Condition] = REPLACE([Condition], '$ReplVersion$', '[Agent].[ReplVersion]');
  SET [Condition] = REPLACE([Condition], '$ReplModified$', '[Agent].[ReplModified]');
  IF LENGTH([Condition]) > 0 THEN SET @sql = CONCAT(@sql, ' WHERE ', [Condition]); END IF;
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Agent_query_e] (IN [Condition] VARCHAR(7000))
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Agent].[AgentID] AS [ID], [Agent].[Version] AS [Version], [Agent].[Name], [Agent].[ShortName], [Agent].[Comment], [Agent].[Inn], [Agent].[LegalName], [Agent].[FirstName], [Agent].[LastName], [Agent].[MiddleName], [Agent].[Nickname], [Agent].[Barcode], [Agent].[Contract], [Agent].[IsDisabled], [Agent].[AgentType], [Agent].[AgentFaceType], [Agent].[ParentID], [Agent].[CreatedByID], [Agent].[ModifiedByID], [Agent].[CreatedDate], [Agent].[ModifiedDate], [Agent].[SecurityGroupID], [Agent].[Uuid], [Agent].[ReplVersion], [Agent].[ReplModified] FROM [Agent_S] [Agent] ', COALESCE([Condition], ''));
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Agent_store] (
    IN [ID] INT
  , IN [Version] BIGINT
  , IN [Name] VARCHAR(200)
  , IN [ShortName] VARCHAR(100)
  , IN [Comment] VARCHAR(4000)
  , IN [Inn] VARCHAR(50)
  , IN [LegalName] VARCHAR(300)
  , IN [FirstName] VARCHAR(100)
  , IN [LastName] VARCHAR(100)
  , IN [MiddleName] VARCHAR(100)
  , IN [Nickname] VARCHAR(100)
  , IN [Barcode] VARCHAR(128)
  , IN [Contract] VARCHAR(100)
  , IN [IsDisabled] TINYINT(1)
  , IN [AgentType] TINYINT UNSIGNED
  , IN [AgentFaceType] TINYINT UNSIGNED
  , IN [ParentID] INT
  , IN [SecurityGroupID] INT
  , IN [Uuid] CHAR(36)
)
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT [ID];
  IF v_id IS NULL THEN
    INSERT INTO [Agent] ([Name], [ShortName], [Comment], [Inn], [LegalName], [FirstName], [LastName], [MiddleName], [Nickname], [Barcode], [Contract], [IsDisabled], [AgentType], [AgentFaceType], [ParentID], [CreatedByID], [ModifiedByID], [CreatedDate], [ModifiedDate], [SecurityGroupID], [Uuid])
    VALUES ([Name], [ShortName], [Comment], [Inn], [LegalName], [FirstName], [LastName], [MiddleName], [Nickname], [Barcode], [Contract], [IsDisabled], [AgentType], [AgentFaceType], [ParentID], fn_User_currentID(), fn_User_currentID(), NOW(), NOW(), [SecurityGroupID], [Uuid]);
    SET v_id = LAST_INSERT_ID();
    SELECT [t].[AgentID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified], [t].[CreatedByID], [t].[ModifiedByID], [t].[CreatedDate], [t].[ModifiedDate]
    FROM [Agent] [t] WHERE [t].[AgentID] = v_id;
  ELSE
    UPDATE [Agent] [t] SET
        [t].[Name] = [Name]
      , [t].[ShortName] = [ShortName]
      , [t].[Comment] = [Comment]
      , [t].[Inn] = [Inn]
      , [t].[LegalName] = [LegalName]
      , [t].[FirstName] = [FirstName]
      , [t].[LastName] = [LastName]
      , [t].[MiddleName] = [MiddleName]
      , [t].[Nickname] = [Nickname]
      , [t].[Barcode] = [Barcode]
      , [t].[Contract] = [Contract]
      , [t].[IsDisabled] = [IsDisabled]
      , [t].[AgentType] = [AgentType]
      , [t].[AgentFaceType] = [AgentFaceType]
      , [t].[ParentID] = [ParentID]
      , [t].[ModifiedByID] = fn_User_currentID()
      , [t].[ModifiedDate] = NOW()
      , [t].[SecurityGroupID] = [SecurityGroupID]
      , [t].[Uuid] = [Uuid]
    WHERE [t].[AgentID] = v_id;
    SELECT [t].[AgentID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified], [t].[ModifiedByID], [t].[ModifiedDate]
    FROM [Agent] [t] WHERE [t].[AgentID] = v_id;
  END IF;
END$$

-- Contact -----------------------------------------------------------------------------------
CREATE VIEW [Contact_S] AS
  SELECT [Contact].[ContactID], [Contact].[Version]
       , [Contact].[AgentID]
       , [Contact].[Value]
       , [Contact].[Type]
       , [Contact].[Comment]
       , [Contact].[Primary]
       , [Contact].[SecurityGroupID]
       , [Contact].[Uuid]
       , [Contact].[ReplVersion]
       , [Contact].[ReplModified]
  FROM [Contact] [Contact]$$

CREATE PROCEDURE [ep_Contact_get] (IN [ContactId] INT)
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact] [Contact] WHERE [Contact].[ContactID] = [ContactId];
  ELSE
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact_S] [Contact] WHERE [Contact].[ContactID] = [ContactId];
  END IF;
END$$

CREATE PROCEDURE [ep_Contact_get_uuid] (IN [Uuid] CHAR(36))
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact] [Contact] WHERE [Contact].[Uuid] = [Uuid];
  ELSE
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact_S] [Contact] WHERE [Contact].[Uuid] = [Uuid];
  END IF;
END$$

CREATE PROCEDURE [ep_Contact_delete] (IN [ContactID] INT)
MODIFIES SQL DATA
BEGIN
  DELETE [t] FROM [Contact] [t] WHERE [t].[ContactID] = [ContactID];
END$$

CREATE PROCEDURE [ep_Contact_list] (IN [DBVersion] INT)
READS SQL DATA
BEGIN
  IF COALESCE([DBVersion], 0) = -1 THEN
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact_S] [Contact] WHERE [Contact].[Version] >= (SELECT MAX([x].[Version]) FROM [Contact_S] [x]);
  ELSEIF COALESCE([DBVersion], 0) = 0 THEN
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact_S] [Contact];
  ELSE
    SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID],
           [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary],
           [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]
    FROM [Contact_S] [Contact] WHERE [Contact].[Version] >= [DBVersion];
  END IF;
END$$

CREATE PROCEDURE [ep_Contact_query] (IN [Condition] VARCHAR(7000), IN [Replicator] INT)
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID], [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary], [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified]', IF(COALESCE([Replicator], 0) = 1 OR COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download'), ' FROM [Contact] [Contact]', ' FROM [Contact_S] [Contact]'));
  SET [Condition] = REPLACE([Condition], '$Agent$', '[Contact].[AgentID]');
  IF LOCATE('$Agent.', [Condition]) > 0 THEN
    SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Agent] ON [Agent].[AgentID] = [Contact].[AgentID]');
    SET [Condition] = REPLACE([Condition], '$Agent.Name$', '[Agent].[Name]');
    SET [Condition] = REPLACE([Condition], '$Agent.ShortName$', '[Agent].[ShortName]');
    SET [Condition] = REPLACE([Condition], '$Agent.Comment$', '[Agent].[Comment]');
    SET [Condition] = REPLACE([Condition], '$Agent.Inn$', '[Agent].[Inn]');
    SET [Condition] = REPLACE([Condition], '$Agent.LegalName$', '[Agent].[LegalName]');
    SET [Condition] = REPLACE([Condition], '$Agent.FirstName$', '[Agent].[FirstName]');
    SET [Condition] = REPLACE([Condition], '$Agent.LastName$', '[Agent].[LastName]');
    SET [Condition] = REPLACE([Condition], '$Agent.MiddleName$', '[Agent].[MiddleName]');
    SET [Condition] = REPLACE([Condition], '$Agent.Nickname$', '[Agent].[Nickname]');
    SET [Condition] = REPLACE([Condition], '$Agent.Barcode$', '[Agent].[Barcode]');
    SET [Condition] = REPLACE([Condition], '$Agent.Contract$', '[Agent].[Contract]');
    SET [Condition] = REPLACE([Condition], '$Agent.IsDisabled$', '[Agent].[IsDisabled]');
    SET [Condition] = REPLACE([Condition], '$Agent.AgentType$', '[Agent].[AgentType]');
    SET [Condition] = REPLACE([Condition], '$Agent.AgentFaceType$', '[Agent].[AgentFaceType]');
    SET [Condition] = REPLACE([Condition], '$Agent.Parent$', '[Agent].[ParentID]');
    IF LOCATE('$Agent.Parent.', [Condition]) > 0 THEN
      SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Agent.Parent] ON [Agent.Parent].[AgentID] = [Agent].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Name$', '[Agent.Parent].[Name]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.ShortName$', '[Agent.Parent].[ShortName]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Comment$', '[Agent.Parent].[Comment]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Inn$', '[Agent.Parent].[Inn]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.LegalName$', '[Agent.Parent].[LegalName]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.FirstName$', '[Agent.Parent].[FirstName]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.LastName$', '[Agent.Parent].[LastName]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.MiddleName$', '[Agent.Parent].[MiddleName]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Nickname$', '[Agent.Parent].[Nickname]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Barcode$', '[Agent.Parent].[Barcode]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Contract$', '[Agent.Parent].[Contract]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.IsDisabled$', '[Agent.Parent].[IsDisabled]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.AgentType$', '[Agent.Parent].[AgentType]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.AgentFaceType$', '[Agent.Parent].[AgentFaceType]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Parent$', '[Agent.Parent].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.CreatedBy$', '[Agent.Parent].[CreatedByID]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.ModifiedBy$', '[Agent.Parent].[ModifiedByID]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.CreatedDate$', '[Agent.Parent].[CreatedDate]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.ModifiedDate$', '[Agent.Parent].[ModifiedDate]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.SecurityGroup$', '[Agent.Parent].[SecurityGroupID]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.Uuid$', '[Agent.Parent].[Uuid]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.ReplVersion$', '[Agent.Parent].[ReplVersion]');
      SET [Condition] = REPLACE([Condition], '$Agent.Parent.ReplModified$', '[Agent.Parent].[ReplModified]');
    END IF;
    SET [Condition] = REPLACE([Condition], '$Agent.CreatedBy$', '[Agent].[CreatedByID]');
    SET [Condition] = REPLACE([Condition], '$Agent.ModifiedBy$', '[Agent].[ModifiedByID]');
    SET [Condition] = REPLACE([Condition], '$Agent.CreatedDate$', '[Agent].[CreatedDate]');
    SET [Condition] = REPLACE([Condition], '$Agent.ModifiedDate$', '[Agent].[ModifiedDate]');
    SET [Condition] = REPLACE([Condition], '$Agent.SecurityGroup$', '[Agent].[SecurityGroupID]');
    SET [Condition] = REPLACE([Condition], '$Agent.Uuid$', '[Agent].[Uuid]');
    SET [Condition] = REPLACE([Condition], '$Agent.ReplVersion$', '[Agent].[ReplVersion]');
    SET [Condition] = REPLACE([Condition], '$Agent.ReplModified$', '[Agent].[ReplModified]');
  END IF;
  SET [Condition] = REPLACE([Condition], '$Value$', '[Contact].[Value]');
  SET [Condition] = REPLACE([Condition], '$Type$', '[Contact].[Type]');
  SET [Condition] = REPLACE([Condition], '$Comment$', '[Contact].[Comment]');
  SET [Condition] = REPLACE([Condition], '$Primary$', '[Contact].[Primary]');
  SET [Condition] = REPLACE([Condition], '$SecurityGroup$', '[Contact].[SecurityGroupID]');
  SET [Condition] = REPLACE([Condition], '$Uuid$', '[Contact].[Uuid]');
  SET [Condition] = REPLACE([Condition], '$ReplVersion$', '[Contact].[ReplVersion]');
  SET [Condition] = REPLACE([Condition], '$ReplModified$', '[Contact].[ReplModified]');
  IF LENGTH([Condition]) > 0 THEN SET @sql = CONCAT(@sql, ' WHERE ', [Condition]); END IF;
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Contact_query_e] (IN [Condition] VARCHAR(7000))
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Contact].[ContactID] AS [ID], [Contact].[Version] AS [Version], [Contact].[AgentID], [Contact].[Value], [Contact].[Type], [Contact].[Comment], [Contact].[Primary], [Contact].[SecurityGroupID], [Contact].[Uuid], [Contact].[ReplVersion], [Contact].[ReplModified] FROM [Contact_S] [Contact] ', COALESCE([Condition], ''));
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Contact_store] (
    IN [ID] INT
  , IN [Version] BIGINT
  , IN [AgentID] INT
  , IN [Value] VARCHAR(200)
  , IN [Type] TINYINT UNSIGNED
  , IN [Comment] VARCHAR(4000)
  , IN [Primary] TINYINT(1)
  , IN [SecurityGroupID] INT
  , IN [Uuid] CHAR(36)
)
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT [ID];
  IF v_id IS NULL THEN
    INSERT INTO [Contact] ([AgentID], [Value], [Type], [Comment], [Primary], [SecurityGroupID], [Uuid])
    VALUES ([AgentID], [Value], [Type], [Comment], [Primary], [SecurityGroupID], [Uuid]);
    SET v_id = LAST_INSERT_ID();
    SELECT [t].[ContactID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified]
    FROM [Contact] [t] WHERE [t].[ContactID] = v_id;
  ELSE
    UPDATE [Contact] [t] SET
        [t].[AgentID] = [AgentID]
      , [t].[Value] = [Value]
      , [t].[Type] = [Type]
      , [t].[Comment] = [Comment]
      , [t].[Primary] = [Primary]
      , [t].[SecurityGroupID] = [SecurityGroupID]
      , [t].[Uuid] = [Uuid]
    WHERE [t].[ContactID] = v_id;
    SELECT [t].[ContactID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified]
    FROM [Contact] [t] WHERE [t].[ContactID] = v_id;
  END IF;
END$$

-- Product -----------------------------------------------------------------------------------
CREATE VIEW [Product_S] AS
  SELECT [Product].[ProductID], [Product].[Version]
       , [Product].[ReplacementID]
       , [Product].[Code1C]
       , [Product].[LegalProductID]
       , [Product].[Name]
       , [Product].[OriginalName]
       , [Product].[Name_SID]
       , [Product].[OrderQuantity]
       , [Product].[SellQuantity]
       , [Product].[OEM]
       , [Product].[OEM_SID]
       , [Product].[Barcode]
       , [Product].[ProductCodeTypeID]
       , [Product].[CodeType]
       , [Product].[Comment]
       , [Product].[Description]
       , [Product].[SupplierID]
       , [Product].[VendorID]
       , [Product].[DefaultMeasureID]
       , [Product].[ProductGroupID]
       , [Product].[Active]
       , [Product].[SupplierItemsCount]
       , [Product].[ProspectiveSales]
       , [Product].[ProspectiveSales_SID]
       , [Product].[ProspectiveSalesSetDate]
       , [Product].[ProspectiveSalesSetDate_SID]
       , [Product].[Weight_SID]
       , [Product].[WeightApproved]
       , [Product].[Weight]
       , [Product].[DimensionW]
       , [Product].[DimensionL]
       , [Product].[DimensionH]
       , [Product].[Fractal]
       , [Product].[TaxPhysical]
       , [Product].[TaxLegal]
       , [Product].[ProductSpecialty]
       , [Product].[ProductImportance]
       , [Product].[ProductType]
       , [Product].[Priority]
       , [Product].[IsKit]
       , [Product].[IsBatch]
       , [Product].[WarrantyDays]
       , [Product].[WarrantyHaulDistance]
       , [Product].[CreatedByID]
       , [Product].[ModifiedByID]
       , [Product].[CreatedDate]
       , [Product].[ModifiedDate]
       , [Product].[SecurityGroupID]
       , [Product].[Uuid]
       , [Product].[ReplVersion]
       , [Product].[ReplModified]
  FROM [Product] [Product]
  WHERE ([Product].[Deleted] IS NULL OR [Product].[Deleted] = 0)$$

CREATE PROCEDURE [ep_Product_get] (IN [ProductId] INT)
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product] [Product] WHERE [Product].[ProductID] = [ProductId];
  ELSE
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product_S] [Product] WHERE [Product].[ProductID] = [ProductId];
  END IF;
END$$

CREATE PROCEDURE [ep_Product_get_uuid] (IN [Uuid] CHAR(36))
READS SQL DATA
BEGIN
  IF COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download') THEN
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product] [Product] WHERE [Product].[Uuid] = [Uuid];
  ELSE
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product_S] [Product] WHERE [Product].[Uuid] = [Uuid];
  END IF;
END$$

CREATE PROCEDURE [ep_Product_delete] (IN [ProductID] INT)
MODIFIES SQL DATA
BEGIN
  UPDATE [Product] [t] SET [t].[Deleted] = 1, [t].[ReplModified] = 1 WHERE [t].[ProductID] = [ProductID];
END$$

CREATE PROCEDURE [ep_Product_list] (IN [DBVersion] INT)
READS SQL DATA
BEGIN
  IF COALESCE([DBVersion], 0) = -1 THEN
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product_S] [Product] WHERE [Product].[Version] >= (SELECT MAX([x].[Version]) FROM [Product_S] [x]);
  ELSEIF COALESCE([DBVersion], 0) = 0 THEN
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product_S] [Product];
  ELSE
    SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID],
           [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName],
           [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM],
           [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType],
           [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID],
           [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active],
           [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID],
           [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID],
           [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW],
           [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical],
           [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance],
           [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch],
           [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID],
           [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate],
           [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]
    FROM [Product_S] [Product] WHERE [Product].[Version] >= [DBVersion];
  END IF;
END$$

CREATE PROCEDURE [ep_Product_query] (IN [Condition] VARCHAR(7000), IN [Replicator] INT)
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID], [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName], [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM], [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType], [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID], [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active], [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID], [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID], [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW], [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical], [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance], [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch], [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID], [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate], [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified]', IF(COALESCE([Replicator], 0) = 1 OR COALESCE(@approle, '') IN ('replication_distributor', 'replication_upload', 'replication_download'), ' FROM [Product] [Product]', ' FROM [Product_S] [Product]'));
  SET [Condition] = REPLACE([Condition], '$Replacement$', '[Product].[ReplacementID]');
  IF LOCATE('$Replacement.', [Condition]) > 0 THEN
    SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Product_S] [Replacement] ON [Replacement].[ProductID] = [Product].[ReplacementID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Replacement$', '[Replacement].[ReplacementID]');
    IF LOCATE('$Replacement.Replacement.', [Condition]) > 0 THEN
      SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Product_S] [Replacement.Replacement] ON [Replacement.Replacement].[ProductID] = [Replacement].[ReplacementID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Replacement$', '[Replacement.Replacement].[ReplacementID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Code1C$', '[Replacement.Replacement].[Code1C]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.LegalProduct$', '[Replacement.Replacement].[LegalProductID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Name$', '[Replacement.Replacement].[Name]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.OriginalName$', '[Replacement.Replacement].[OriginalName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Name_S$', '[Replacement.Replacement].[Name_SID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.OrderQuantity$', '[Replacement.Replacement].[OrderQuantity]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.SellQuantity$', '[Replacement.Replacement].[SellQuantity]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.OEM$', '[Replacement.Replacement].[OEM]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.OEM_S$', '[Replacement.Replacement].[OEM_SID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Barcode$', '[Replacement.Replacement].[Barcode]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProductCodeType$', '[Replacement.Replacement].[ProductCodeTypeID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.CodeType$', '[Replacement.Replacement].[CodeType]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Comment$', '[Replacement.Replacement].[Comment]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Description$', '[Replacement.Replacement].[Description]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Supplier$', '[Replacement.Replacement].[SupplierID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Vendor$', '[Replacement.Replacement].[VendorID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.DefaultMeasure$', '[Replacement.Replacement].[DefaultMeasureID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProductGroup$', '[Replacement.Replacement].[ProductGroupID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Active$', '[Replacement.Replacement].[Active]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.SupplierItemsCount$', '[Replacement.Replacement].[SupplierItemsCount]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProspectiveSales$', '[Replacement.Replacement].[ProspectiveSales]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProspectiveSales_S$', '[Replacement.Replacement].[ProspectiveSales_SID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProspectiveSalesSetDate$', '[Replacement.Replacement].[ProspectiveSalesSetDate]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProspectiveSalesSetDate_S$', '[Replacement.Replacement].[ProspectiveSalesSetDate_SID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Weight_S$', '[Replacement.Replacement].[Weight_SID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.WeightApproved$', '[Replacement.Replacement].[WeightApproved]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Weight$', '[Replacement.Replacement].[Weight]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.DimensionW$', '[Replacement.Replacement].[DimensionW]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.DimensionL$', '[Replacement.Replacement].[DimensionL]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.DimensionH$', '[Replacement.Replacement].[DimensionH]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Fractal$', '[Replacement.Replacement].[Fractal]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.TaxPhysical$', '[Replacement.Replacement].[TaxPhysical]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.TaxLegal$', '[Replacement.Replacement].[TaxLegal]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProductSpecialty$', '[Replacement.Replacement].[ProductSpecialty]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProductImportance$', '[Replacement.Replacement].[ProductImportance]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ProductType$', '[Replacement.Replacement].[ProductType]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Priority$', '[Replacement.Replacement].[Priority]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.IsKit$', '[Replacement.Replacement].[IsKit]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.IsBatch$', '[Replacement.Replacement].[IsBatch]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.WarrantyDays$', '[Replacement.Replacement].[WarrantyDays]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.WarrantyHaulDistance$', '[Replacement.Replacement].[WarrantyHaulDistance]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.CreatedBy$', '[Replacement.Replacement].[CreatedByID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ModifiedBy$', '[Replacement.Replacement].[ModifiedByID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.CreatedDate$', '[Replacement.Replacement].[CreatedDate]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ModifiedDate$', '[Replacement.Replacement].[ModifiedDate]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.SecurityGroup$', '[Replacement.Replacement].[SecurityGroupID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.Uuid$', '[Replacement.Replacement].[Uuid]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ReplVersion$', '[Replacement.Replacement].[ReplVersion]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Replacement.ReplModified$', '[Replacement.Replacement].[ReplModified]');
    END IF;
    SET [Condition] = REPLACE([Condition], '$Replacement.Code1C$', '[Replacement].[Code1C]');
    SET [Condition] = REPLACE([Condition], '$Replacement.LegalProduct$', '[Replacement].[LegalProductID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Name$', '[Replacement].[Name]');
    SET [Condition] = REPLACE([Condition], '$Replacement.OriginalName$', '[Replacement].[OriginalName]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Name_S$', '[Replacement].[Name_SID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.OrderQuantity$', '[Replacement].[OrderQuantity]');
    SET [Condition] = REPLACE([Condition], '$Replacement.SellQuantity$', '[Replacement].[SellQuantity]');
    SET [Condition] = REPLACE([Condition], '$Replacement.OEM$', '[Replacement].[OEM]');
    SET [Condition] = REPLACE([Condition], '$Replacement.OEM_S$', '[Replacement].[OEM_SID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Barcode$', '[Replacement].[Barcode]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProductCodeType$', '[Replacement].[ProductCodeTypeID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.CodeType$', '[Replacement].[CodeType]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Comment$', '[Replacement].[Comment]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Description$', '[Replacement].[Description]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Supplier$', '[Replacement].[SupplierID]');
    IF LOCATE('$Replacement.Supplier.', [Condition]) > 0 THEN
      SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Replacement.Supplier] ON [Replacement.Supplier].[AgentID] = [Replacement].[SupplierID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Name$', '[Replacement.Supplier].[Name]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.ShortName$', '[Replacement.Supplier].[ShortName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Comment$', '[Replacement.Supplier].[Comment]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Inn$', '[Replacement.Supplier].[Inn]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.LegalName$', '[Replacement.Supplier].[LegalName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.FirstName$', '[Replacement.Supplier].[FirstName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.LastName$', '[Replacement.Supplier].[LastName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.MiddleName$', '[Replacement.Supplier].[MiddleName]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Nickname$', '[Replacement.Supplier].[Nickname]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Barcode$', '[Replacement.Supplier].[Barcode]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Contract$', '[Replacement.Supplier].[Contract]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.IsDisabled$', '[Replacement.Supplier].[IsDisabled]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.AgentType$', '[Replacement.Supplier].[AgentType]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.AgentFaceType$', '[Replacement.Supplier].[AgentFaceType]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Parent$', '[Replacement.Supplier].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.CreatedBy$', '[Replacement.Supplier].[CreatedByID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.ModifiedBy$', '[Replacement.Supplier].[ModifiedByID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.CreatedDate$', '[Replacement.Supplier].[CreatedDate]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.ModifiedDate$', '[Replacement.Supplier].[ModifiedDate]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.SecurityGroup$', '[Replacement.Supplier].[SecurityGroupID]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.Uuid$', '[Replacement.Supplier].[Uuid]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.ReplVersion$', '[Replacement.Supplier].[ReplVersion]');
      SET [Condition] = REPLACE([Condition], '$Replacement.Supplier.ReplModified$', '[Replacement.Supplier].[ReplModified]');
    END IF;
    SET [Condition] = REPLACE([Condition], '$Replacement.Vendor$', '[Replacement].[VendorID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.DefaultMeasure$', '[Replacement].[DefaultMeasureID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProductGroup$', '[Replacement].[ProductGroupID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Active$', '[Replacement].[Active]');
    SET [Condition] = REPLACE([Condition], '$Replacement.SupplierItemsCount$', '[Replacement].[SupplierItemsCount]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProspectiveSales$', '[Replacement].[ProspectiveSales]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProspectiveSales_S$', '[Replacement].[ProspectiveSales_SID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProspectiveSalesSetDate$', '[Replacement].[ProspectiveSalesSetDate]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProspectiveSalesSetDate_S$', '[Replacement].[ProspectiveSalesSetDate_SID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Weight_S$', '[Replacement].[Weight_SID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.WeightApproved$', '[Replacement].[WeightApproved]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Weight$', '[Replacement].[Weight]');
    SET [Condition] = REPLACE([Condition], '$Replacement.DimensionW$', '[Replacement].[DimensionW]');
    SET [Condition] = REPLACE([Condition], '$Replacement.DimensionL$', '[Replacement].[DimensionL]');
    SET [Condition] = REPLACE([Condition], '$Replacement.DimensionH$', '[Replacement].[DimensionH]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Fractal$', '[Replacement].[Fractal]');
    SET [Condition] = REPLACE([Condition], '$Replacement.TaxPhysical$', '[Replacement].[TaxPhysical]');
    SET [Condition] = REPLACE([Condition], '$Replacement.TaxLegal$', '[Replacement].[TaxLegal]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProductSpecialty$', '[Replacement].[ProductSpecialty]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProductImportance$', '[Replacement].[ProductImportance]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ProductType$', '[Replacement].[ProductType]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Priority$', '[Replacement].[Priority]');
    SET [Condition] = REPLACE([Condition], '$Replacement.IsKit$', '[Replacement].[IsKit]');
    SET [Condition] = REPLACE([Condition], '$Replacement.IsBatch$', '[Replacement].[IsBatch]');
    SET [Condition] = REPLACE([Condition], '$Replacement.WarrantyDays$', '[Replacement].[WarrantyDays]');
    SET [Condition] = REPLACE([Condition], '$Replacement.WarrantyHaulDistance$', '[Replacement].[WarrantyHaulDistance]');
    SET [Condition] = REPLACE([Condition], '$Replacement.CreatedBy$', '[Replacement].[CreatedByID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ModifiedBy$', '[Replacement].[ModifiedByID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.CreatedDate$', '[Replacement].[CreatedDate]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ModifiedDate$', '[Replacement].[ModifiedDate]');
    SET [Condition] = REPLACE([Condition], '$Replacement.SecurityGroup$', '[Replacement].[SecurityGroupID]');
    SET [Condition] = REPLACE([Condition], '$Replacement.Uuid$', '[Replacement].[Uuid]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ReplVersion$', '[Replacement].[ReplVersion]');
    SET [Condition] = REPLACE([Condition], '$Replacement.ReplModified$', '[Replacement].[ReplModified]');
  END IF;
  SET [Condition] = REPLACE([Condition], '$Code1C$', '[Product].[Code1C]');
  SET [Condition] = REPLACE([Condition], '$LegalProduct$', '[Product].[LegalProductID]');
  SET [Condition] = REPLACE([Condition], '$Name$', '[Product].[Name]');
  SET [Condition] = REPLACE([Condition], '$OriginalName$', '[Product].[OriginalName]');
  SET [Condition] = REPLACE([Condition], '$Name_S$', '[Product].[Name_SID]');
  SET [Condition] = REPLACE([Condition], '$OrderQuantity$', '[Product].[OrderQuantity]');
  SET [Condition] = REPLACE([Condition], '$SellQuantity$', '[Product].[SellQuantity]');
  SET [Condition] = REPLACE([Condition], '$OEM$', '[Product].[OEM]');
  SET [Condition] = REPLACE([Condition], '$OEM_S$', '[Product].[OEM_SID]');
  SET [Condition] = REPLACE([Condition], '$Barcode$', '[Product].[Barcode]');
  SET [Condition] = REPLACE([Condition], '$ProductCodeType$', '[Product].[ProductCodeTypeID]');
  SET [Condition] = REPLACE([Condition], '$CodeType$', '[Product].[CodeType]');
  SET [Condition] = REPLACE([Condition], '$Comment$', '[Product].[Comment]');
  SET [Condition] = REPLACE([Condition], '$Description$', '[Product].[Description]');
  SET [Condition] = REPLACE([Condition], '$Supplier$', '[Product].[SupplierID]');
  IF LOCATE('$Supplier.', [Condition]) > 0 THEN
    SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Supplier] ON [Supplier].[AgentID] = [Product].[SupplierID]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Name$', '[Supplier].[Name]');
    SET [Condition] = REPLACE([Condition], '$Supplier.ShortName$', '[Supplier].[ShortName]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Comment$', '[Supplier].[Comment]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Inn$', '[Supplier].[Inn]');
    SET [Condition] = REPLACE([Condition], '$Supplier.LegalName$', '[Supplier].[LegalName]');
    SET [Condition] = REPLACE([Condition], '$Supplier.FirstName$', '[Supplier].[FirstName]');
    SET [Condition] = REPLACE([Condition], '$Supplier.LastName$', '[Supplier].[LastName]');
    SET [Condition] = REPLACE([Condition], '$Supplier.MiddleName$', '[Supplier].[MiddleName]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Nickname$', '[Supplier].[Nickname]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Barcode$', '[Supplier].[Barcode]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Contract$', '[Supplier].[Contract]');
    SET [Condition] = REPLACE([Condition], '$Supplier.IsDisabled$', '[Supplier].[IsDisabled]');
    SET [Condition] = REPLACE([Condition], '$Supplier.AgentType$', '[Supplier].[AgentType]');
    SET [Condition] = REPLACE([Condition], '$Supplier.AgentFaceType$', '[Supplier].[AgentFaceType]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Parent$', '[Supplier].[ParentID]');
    IF LOCATE('$Supplier.Parent.', [Condition]) > 0 THEN
      SET @sql = CONCAT(@sql, ' LEFT OUTER JOIN [Agent_S] [Supplier.Parent] ON [Supplier.Parent].[AgentID] = [Supplier].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Name$', '[Supplier.Parent].[Name]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.ShortName$', '[Supplier.Parent].[ShortName]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Comment$', '[Supplier.Parent].[Comment]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Inn$', '[Supplier.Parent].[Inn]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.LegalName$', '[Supplier.Parent].[LegalName]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.FirstName$', '[Supplier.Parent].[FirstName]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.LastName$', '[Supplier.Parent].[LastName]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.MiddleName$', '[Supplier.Parent].[MiddleName]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Nickname$', '[Supplier.Parent].[Nickname]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Barcode$', '[Supplier.Parent].[Barcode]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Contract$', '[Supplier.Parent].[Contract]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.IsDisabled$', '[Supplier.Parent].[IsDisabled]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.AgentType$', '[Supplier.Parent].[AgentType]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.AgentFaceType$', '[Supplier.Parent].[AgentFaceType]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Parent$', '[Supplier.Parent].[ParentID]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.CreatedBy$', '[Supplier.Parent].[CreatedByID]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.ModifiedBy$', '[Supplier.Parent].[ModifiedByID]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.CreatedDate$', '[Supplier.Parent].[CreatedDate]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.ModifiedDate$', '[Supplier.Parent].[ModifiedDate]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.SecurityGroup$', '[Supplier.Parent].[SecurityGroupID]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.Uuid$', '[Supplier.Parent].[Uuid]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.ReplVersion$', '[Supplier.Parent].[ReplVersion]');
      SET [Condition] = REPLACE([Condition], '$Supplier.Parent.ReplModified$', '[Supplier.Parent].[ReplModified]');
    END IF;
    SET [Condition] = REPLACE([Condition], '$Supplier.CreatedBy$', '[Supplier].[CreatedByID]');
    SET [Condition] = REPLACE([Condition], '$Supplier.ModifiedBy$', '[Supplier].[ModifiedByID]');
    SET [Condition] = REPLACE([Condition], '$Supplier.CreatedDate$', '[Supplier].[CreatedDate]');
    SET [Condition] = REPLACE([Condition], '$Supplier.ModifiedDate$', '[Supplier].[ModifiedDate]');
    SET [Condition] = REPLACE([Condition], '$Supplier.SecurityGroup$', '[Supplier].[SecurityGroupID]');
    SET [Condition] = REPLACE([Condition], '$Supplier.Uuid$', '[Supplier].[Uuid]');
    SET [Condition] = REPLACE([Condition], '$Supplier.ReplVersion$', '[Supplier].[ReplVersion]');
    SET [Condition] = REPLACE([Condition], '$Supplier.ReplModified$', '[Supplier].[ReplModified]');
  END IF;
  SET [Condition] = REPLACE([Condition], '$Vendor$', '[Product].[VendorID]');
  SET [Condition] = REPLACE([Condition], '$DefaultMeasure$', '[Product].[DefaultMeasureID]');
  SET [Condition] = REPLACE([Condition], '$ProductGroup$', '[Product].[ProductGroupID]');
  SET [Condition] = REPLACE([Condition], '$Active$', '[Product].[Active]');
  SET [Condition] = REPLACE([Condition], '$SupplierItemsCount$', '[Product].[SupplierItemsCount]');
  SET [Condition] = REPLACE([Condition], '$ProspectiveSales$', '[Product].[ProspectiveSales]');
  SET [Condition] = REPLACE([Condition], '$ProspectiveSales_S$', '[Product].[ProspectiveSales_SID]');
  SET [Condition] = REPLACE([Condition], '$ProspectiveSalesSetDate$', '[Product].[ProspectiveSalesSetDate]');
  SET [Condition] = REPLACE([Condition], '$ProspectiveSalesSetDate_S$', '[Product].[ProspectiveSalesSetDate_SID]');
  SET [Condition] = REPLACE([Condition], '$Weight_S$', '[Product].[Weight_SID]');
  SET [Condition] = REPLACE([Condition], '$WeightApproved$', '[Product].[WeightApproved]');
  SET [Condition] = REPLACE([Condition], '$Weight$', '[Product].[Weight]');
  SET [Condition] = REPLACE([Condition], '$DimensionW$', '[Product].[DimensionW]');
  SET [Condition] = REPLACE([Condition], '$DimensionL$', '[Product].[DimensionL]');
  SET [Condition] = REPLACE([Condition], '$DimensionH$', '[Product].[DimensionH]');
  SET [Condition] = REPLACE([Condition], '$Fractal$', '[Product].[Fractal]');
  SET [Condition] = REPLACE([Condition], '$TaxPhysical$', '[Product].[TaxPhysical]');
  SET [Condition] = REPLACE([Condition], '$TaxLegal$', '[Product].[TaxLegal]');
  SET [Condition] = REPLACE([Condition], '$ProductSpecialty$', '[Product].[ProductSpecialty]');
  SET [Condition] = REPLACE([Condition], '$ProductImportance$', '[Product].[ProductImportance]');
  SET [Condition] = REPLACE([Condition], '$ProductType$', '[Product].[ProductType]');
  SET [Condition] = REPLACE([Condition], '$Priority$', '[Product].[Priority]');
  SET [Condition] = REPLACE([Condition], '$IsKit$', '[Product].[IsKit]');
  SET [Condition] = REPLACE([Condition], '$IsBatch$', '[Product].[IsBatch]');
  SET [Condition] = REPLACE([Condition], '$WarrantyDays$', '[Product].[WarrantyDays]');
  SET [Condition] = REPLACE([Condition], '$WarrantyHaulDistance$', '[Product].[WarrantyHaulDistance]');
  SET [Condition] = REPLACE([Condition], '$CreatedBy$', '[Product].[CreatedByID]');
  SET [Condition] = REPLACE([Condition], '$ModifiedBy$', '[Product].[ModifiedByID]');
  SET [Condition] = REPLACE([Condition], '$CreatedDate$', '[Product].[CreatedDate]');
  SET [Condition] = REPLACE([Condition], '$ModifiedDate$', '[Product].[ModifiedDate]');
  SET [Condition] = REPLACE([Condition], '$SecurityGroup$', '[Product].[SecurityGroupID]');
  SET [Condition] = REPLACE([Condition], '$Uuid$', '[Product].[Uuid]');
  SET [Condition] = REPLACE([Condition], '$ReplVersion$', '[Product].[ReplVersion]');
  SET [Condition] = REPLACE([Condition], '$ReplModified$', '[Product].[ReplModified]');
  IF LENGTH([Condition]) > 0 THEN SET @sql = CONCAT(@sql, ' WHERE ', [Condition]); END IF;
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Product_query_e] (IN [Condition] VARCHAR(7000))
READS SQL DATA
BEGIN
  SET @sql = CONCAT('SELECT [Product].[ProductID] AS [ID], [Product].[Version] AS [Version], [Product].[ReplacementID], [Product].[Code1C], [Product].[LegalProductID], [Product].[Name], [Product].[OriginalName], [Product].[Name_SID], [Product].[OrderQuantity], [Product].[SellQuantity], [Product].[OEM], [Product].[OEM_SID], [Product].[Barcode], [Product].[ProductCodeTypeID], [Product].[CodeType], [Product].[Comment], [Product].[Description], [Product].[SupplierID], [Product].[VendorID], [Product].[DefaultMeasureID], [Product].[ProductGroupID], [Product].[Active], [Product].[SupplierItemsCount], [Product].[ProspectiveSales], [Product].[ProspectiveSales_SID], [Product].[ProspectiveSalesSetDate], [Product].[ProspectiveSalesSetDate_SID], [Product].[Weight_SID], [Product].[WeightApproved], [Product].[Weight], [Product].[DimensionW], [Product].[DimensionL], [Product].[DimensionH], [Product].[Fractal], [Product].[TaxPhysical], [Product].[TaxLegal], [Product].[ProductSpecialty], [Product].[ProductImportance], [Product].[ProductType], [Product].[Priority], [Product].[IsKit], [Product].[IsBatch], [Product].[WarrantyDays], [Product].[WarrantyHaulDistance], [Product].[CreatedByID], [Product].[ModifiedByID], [Product].[CreatedDate], [Product].[ModifiedDate], [Product].[SecurityGroupID], [Product].[Uuid], [Product].[ReplVersion], [Product].[ReplModified] FROM [Product_S] [Product] ', COALESCE([Condition], ''));
  PREPARE [st] FROM @sql;
  EXECUTE [st];
  DEALLOCATE PREPARE [st];
END$$

CREATE PROCEDURE [ep_Product_store] (
    IN [ID] INT
  , IN [Version] BIGINT
  , IN [ReplacementID] INT
  , IN [Code1C] VARCHAR(255)
  , IN [LegalProductID] INT
  , IN [Name] VARCHAR(200)
  , IN [OriginalName] VARCHAR(255)
  , IN [Name_SID] INT
  , IN [OrderQuantity] INT
  , IN [SellQuantity] INT
  , IN [OEM] VARCHAR(50)
  , IN [OEM_SID] INT
  , IN [Barcode] VARCHAR(128)
  , IN [ProductCodeTypeID] INT
  , IN [CodeType] INT
  , IN [Comment] VARCHAR(4000)
  , IN [Description] VARCHAR(4000)
  , IN [SupplierID] INT
  , IN [VendorID] INT
  , IN [DefaultMeasureID] INT
  , IN [ProductGroupID] INT
  , IN [Active] TINYINT(1)
  , IN [SupplierItemsCount] INT
  , IN [ProspectiveSales] INT
  , IN [ProspectiveSales_SID] INT
  , IN [ProspectiveSalesSetDate] DATETIME
  , IN [ProspectiveSalesSetDate_SID] INT
  , IN [Weight_SID] INT
  , IN [WeightApproved] TINYINT(1)
  , IN [Weight] INT
  , IN [DimensionW] DECIMAL(24,2)
  , IN [DimensionL] DECIMAL(24,2)
  , IN [DimensionH] DECIMAL(24,2)
  , IN [Fractal] TINYINT(1)
  , IN [TaxPhysical] INT
  , IN [TaxLegal] INT
  , IN [ProductSpecialty] TINYINT UNSIGNED
  , IN [ProductImportance] TINYINT UNSIGNED
  , IN [ProductType] TINYINT UNSIGNED
  , IN [Priority] INT
  , IN [IsKit] TINYINT(1)
  , IN [IsBatch] TINYINT(1)
  , IN [WarrantyDays] INT
  , IN [WarrantyHaulDistance] INT
  , IN [SecurityGroupID] INT
  , IN [Uuid] CHAR(36)
)
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT [ID];
  IF v_id IS NULL THEN
    INSERT INTO [Product] ([ReplacementID], [Code1C], [LegalProductID], [Name], [OriginalName], [Name_SID], [OrderQuantity], [SellQuantity], [OEM], [OEM_SID], [Barcode], [ProductCodeTypeID], [CodeType], [Comment], [Description], [SupplierID], [VendorID], [DefaultMeasureID], [ProductGroupID], [Active], [SupplierItemsCount], [ProspectiveSales], [ProspectiveSales_SID], [ProspectiveSalesSetDate], [ProspectiveSalesSetDate_SID], [Weight_SID], [WeightApproved], [Weight], [DimensionW], [DimensionL], [DimensionH], [Fractal], [TaxPhysical], [TaxLegal], [ProductSpecialty], [ProductImportance], [ProductType], [Priority], [IsKit], [IsBatch], [WarrantyDays], [WarrantyHaulDistance], [CreatedByID], [ModifiedByID], [CreatedDate], [ModifiedDate], [SecurityGroupID], [Uuid])
    VALUES ([ReplacementID], [Code1C], [LegalProductID], [Name], [OriginalName], [Name_SID], [OrderQuantity], [SellQuantity], [OEM], [OEM_SID], [Barcode], [ProductCodeTypeID], [CodeType], [Comment], [Description], [SupplierID], [VendorID], [DefaultMeasureID], [ProductGroupID], [Active], [SupplierItemsCount], [ProspectiveSales], [ProspectiveSales_SID], [ProspectiveSalesSetDate], [ProspectiveSalesSetDate_SID], [Weight_SID], [WeightApproved], [Weight], [DimensionW], [DimensionL], [DimensionH], [Fractal], [TaxPhysical], [TaxLegal], [ProductSpecialty], [ProductImportance], [ProductType], [Priority], [IsKit], [IsBatch], [WarrantyDays], [WarrantyHaulDistance], fn_User_currentID(), fn_User_currentID(), NOW(), NOW(), [SecurityGroupID], [Uuid]);
    SET v_id = LAST_INSERT_ID();
    SELECT [t].[ProductID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified], [t].[CreatedByID], [t].[ModifiedByID], [t].[CreatedDate], [t].[ModifiedDate]
    FROM [Product] [t] WHERE [t].[ProductID] = v_id;
  ELSE
    UPDATE [Product] [t] SET
        [t].[ReplacementID] = [ReplacementID]
      , [t].[Code1C] = [Code1C]
      , [t].[LegalProductID] = [LegalProductID]
      , [t].[Name] = [Name]
      , [t].[OriginalName] = [OriginalName]
      , [t].[Name_SID] = [Name_SID]
      , [t].[OrderQuantity] = [OrderQuantity]
      , [t].[SellQuantity] = [SellQuantity]
      , [t].[OEM] = [OEM]
      , [t].[OEM_SID] = [OEM_SID]
      , [t].[Barcode] = [Barcode]
      , [t].[ProductCodeTypeID] = [ProductCodeTypeID]
      , [t].[CodeType] = [CodeType]
      , [t].[Comment] = [Comment]
      , [t].[Description] = [Description]
      , [t].[SupplierID] = [SupplierID]
      , [t].[VendorID] = [VendorID]
      , [t].[DefaultMeasureID] = [DefaultMeasureID]
      , [t].[ProductGroupID] = [ProductGroupID]
      , [t].[Active] = [Active]
      , [t].[SupplierItemsCount] = [SupplierItemsCount]
      , [t].[ProspectiveSales] = [ProspectiveSales]
      , [t].[ProspectiveSales_SID] = [ProspectiveSales_SID]
      , [t].[ProspectiveSalesSetDate] = [ProspectiveSalesSetDate]
      , [t].[ProspectiveSalesSetDate_SID] = [ProspectiveSalesSetDate_SID]
      , [t].[Weight_SID] = [Weight_SID]
      , [t].[WeightApproved] = [WeightApproved]
      , [t].[Weight] = [Weight]
      , [t].[DimensionW] = [DimensionW]
      , [t].[DimensionL] = [DimensionL]
      , [t].[DimensionH] = [DimensionH]
      , [t].[Fractal] = [Fractal]
      , [t].[TaxPhysical] = [TaxPhysical]
      , [t].[TaxLegal] = [TaxLegal]
      , [t].[ProductSpecialty] = [ProductSpecialty]
      , [t].[ProductImportance] = [ProductImportance]
      , [t].[ProductType] = [ProductType]
      , [t].[Priority] = [Priority]
      , [t].[IsKit] = [IsKit]
      , [t].[IsBatch] = [IsBatch]
      , [t].[WarrantyDays] = [WarrantyDays]
      , [t].[WarrantyHaulDistance] = [WarrantyHaulDistance]
      , [t].[ModifiedByID] = fn_User_currentID()
      , [t].[ModifiedDate] = NOW()
      , [t].[SecurityGroupID] = [SecurityGroupID]
      , [t].[Uuid] = [Uuid]
    WHERE [t].[ProductID] = v_id;
    SELECT [t].[ProductID] AS [ID], [t].[Version], [t].[ReplVersion], [t].[ReplModified], [t].[ModifiedByID], [t].[ModifiedDate]
    FROM [Product] [t] WHERE [t].[ProductID] = v_id;
  END IF;
END$$

-- Service -----------------------------------------------------------------------------------
CREATE VIEW [Service_S] AS
  SELECT [Service].[ServiceID], [Service].[Version]
       , [Service].[AbstractServiceID]
       , [Service].[Obsolete]
       , [Service].[QualificationID]
       , [Service].[QualificationLevel]
       , [Service].[SalaryType]
       , [Service].[UseRatesPerHour]
       , [Service].[Name]
       , [Service].[Comment]
       , [Service].[Recomendations]
       , [Service].[Specifications]
       , [Service].[Estimation]
       , [Service].[EstimationCost]
       , [Service].[InternalEstimationCost]
       , [Service].[LaborTime]
       , [Service].[LaborCost]
       , [Service].[HasConditions]
       , [Service].[ServiceType]
       , [Service].[WarrantyDays]
       , [Service].[WarrantyHaulDistance]
       , [Service].[IsPackage]
       , [Service].[CreatedByID]
       , [Service].[ModifiedByID]
       , [Service].[CreatedDate]
       , [Service].[ModifiedDate]
       , [Service].[SecurityGroupID]
       , [Service].[Uuid]
       , [Service].[ReplVersion]
       , [Service].[ReplModified]
  FROM [Service] [Service]
  WHERE ([Service].[Deleted] IS NULL OR [Service].[Deleted] = 0)$$

-- Vehicle -----------------------------------------------------------------------------------
CREATE VIEW [Vehicle_S] AS
  SELECT [Vehicle].[VehicleID], [Vehicle].[Version]
       , [Vehicle].[Type]
       , [Vehicle].[Status]
       , [Vehicle].[AgentID]
       , [Vehicle].[Deleted]
       , [Vehicle].[ProductID]
       , [Vehicle].[ProductBatchID]
       , [Vehicle].[VendorID]
       , [Vehicle].[Model]
       , [Vehicle].[VehicleModelID]
       , [Vehicle].[CountryID]
       , [Vehicle].[Complectation]
       , [Vehicle].[Transmission]
       , [Vehicle].[FrameModel]
       , [Vehicle].[FrameNumber]
       , [Vehicle].[EngineNumber]
       , [Vehicle].[VIN]
       , [Vehicle].[FrameColor]
       , [Vehicle].[Color]
       , [Vehicle].[Options]
       , [Vehicle].[IssueDate]
       , [Vehicle].[IssueDateString]
       , [Vehicle].[HaulDistance]
       , [Vehicle].[AcquisitionDate]
       , [Vehicle].[AcquisitionDateString]
       , [Vehicle].[RegisterNumber]
       , [Vehicle].[PassportNumber]
       , [Vehicle].[ChassisPassportNumber]
       , [Vehicle].[ShowInCustomerComment]
       , [Vehicle].[VehicleType]
       , [Vehicle].[CreatedByID]
       , [Vehicle].[ModifiedByID]
       , [Vehicle].[CreatedDate]
       , [Vehicle].[ModifiedDate]
       , [Vehicle].[SecurityGroupID]
       , [Vehicle].[Uuid]
       , [Vehicle].[ReplVersion]
       , [Vehicle].[ReplModified]
  FROM [Vehicle] [Vehicle]
  WHERE ([Vehicle].[Deleted] IS NULL OR [Vehicle].[Deleted] = 0)$$

-- Barcode -----------------------------------------------------------------------------------
CREATE VIEW [Barcode_S] AS
  SELECT [Barcode].[BarcodeID], [Barcode].[Version]
       , [Barcode].[ReferenceType]
       , [Barcode].[ReferenceID]
       , [Barcode].[Code]
       , [Barcode].[Comment]
       , [Barcode].[CreatedByID]
       , [Barcode].[ModifiedByID]
       , [Barcode].[CreatedDate]
       , [Barcode].[ModifiedDate]
       , [Barcode].[SecurityGroupID]
       , [Barcode].[Uuid]
       , [Barcode].[ReplVersion]
       , [Barcode].[ReplModified]
  FROM [Barcode] [Barcode]
  WHERE ([Barcode].[Deleted] IS NULL OR [Barcode].[Deleted] = 0)$$

DELIMITER ;
