-- Triceps site bookkeeping for MariaDB (10.11): the functions and procedures the replication slave
-- (001 DataBaseReplicator) calls by name besides the per-type objects of triceps_schema.sql.
-- Load it after triceps_schema.sql, into the same database:
--   mariadb TricepsDistributor < db/triceps_schema.sql
--   mariadb TricepsDistributor < db/triceps_site.sql
--
-- A site is known by its name, the target name the master sends (the connection's ServerName, else
-- "<DatabaseName>@<HostName>"). It is matched against Site.Name; no column is added. The state of a
-- site is its SiteReplicationInfo row (Site, UploadVersion, DownloadDateTime, and the table-only
-- PackageInProcess / UploadPackageInProcess): a site takes part in replication once it has a Site
-- row and a SiteReplicationInfo row for it, e.g.
--   INSERT INTO Site (Name) VALUES ('Site1');
--   INSERT INTO SiteReplicationInfo (SiteID, UploadVersion) SELECT SiteID, 0 FROM Site WHERE Name = 'Site1';
-- The procedures change nothing for an unknown site. Parameter names are those the replicator binds
-- (@SiteName, @PackageUuid, @DbVersion); Guids travel as CHAR(36).

SET NAMES utf8mb4;
SET sql_mode = 'MSSQL';

DELIMITER $$

-- The SiteReplicationInfo row of the site named SiteName (NULL if none). Helper of the ones below.
CREATE FUNCTION [fn_GetSiteReplicationInfoID] ([SiteName] VARCHAR(255)) RETURNS INT
READS SQL DATA
BEGIN
  RETURN (SELECT [r].[SiteReplicationInfoID]
            FROM [SiteReplicationInfo] [r]
            JOIN [Site] [s] ON [s].[SiteID] = [r].[SiteID]
           WHERE [s].[Name] = [SiteName]
           ORDER BY [r].[SiteReplicationInfoID]
           LIMIT 1);
END$$

-- select dbo.fn_GetSiteUploadVersion(@SiteName): the database version up to which rows were sent to
-- the site; NULL when the site is unknown or has no SiteReplicationInfo row (the replicator then
-- refuses: "Subscriber Site not found or Replication restricted").
CREATE FUNCTION [fn_GetSiteUploadVersion] ([SiteName] VARCHAR(255)) RETURNS BIGINT
READS SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fn_GetSiteReplicationInfoID([SiteName]);
  IF v_id IS NULL THEN
    RETURN NULL;
  END IF;
  RETURN (SELECT COALESCE([r].[UploadVersion], 0) FROM [SiteReplicationInfo] [r] WHERE [r].[SiteReplicationInfoID] = v_id);
END$$

-- exec sp_SetSiteUploadPackage @SiteName, @PackageUuid: the distributor packs a package for the site.
CREATE PROCEDURE [sp_SetSiteUploadPackage] (IN [SiteName] VARCHAR(255), IN [PackageUuid] CHAR(36))
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fn_GetSiteReplicationInfoID([SiteName]);
  UPDATE [SiteReplicationInfo] [r] SET [r].[UploadPackageInProcess] = [PackageUuid]
   WHERE [r].[SiteReplicationInfoID] = v_id;
END$$

-- exec sp_SetSiteDownloadPackage @SiteName, @PackageUuid: the distributor stores a package from the site.
CREATE PROCEDURE [sp_SetSiteDownloadPackage] (IN [SiteName] VARCHAR(255), IN [PackageUuid] CHAR(36))
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fn_GetSiteReplicationInfoID([SiteName]);
  UPDATE [SiteReplicationInfo] [r] SET [r].[PackageInProcess] = [PackageUuid]
   WHERE [r].[SiteReplicationInfoID] = v_id;
END$$

-- exec sp_SetSiteDownloadDateTime @SiteName: the site's package is taken in and unmarked there.
CREATE PROCEDURE [sp_SetSiteDownloadDateTime] (IN [SiteName] VARCHAR(255))
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fn_GetSiteReplicationInfoID([SiteName]);
  UPDATE [SiteReplicationInfo] [r] SET [r].[DownloadDateTime] = NOW(), [r].[PackageInProcess] = NULL
   WHERE [r].[SiteReplicationInfoID] = v_id;
END$$

-- exec sp_SetSiteUploadVersion @SiteName, @DbVersion: the package sent to the site was stored there;
-- DbVersion is the highest Version it held. The upload version only moves forward (an empty
-- package has DbVersion 0 and must not send everything again).
CREATE PROCEDURE [sp_SetSiteUploadVersion] (IN [SiteName] VARCHAR(255), IN [DbVersion] BIGINT)
MODIFIES SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fn_GetSiteReplicationInfoID([SiteName]);
  UPDATE [SiteReplicationInfo] [r]
     SET [r].[UploadVersion] = GREATEST(COALESCE([r].[UploadVersion], 0), COALESCE([DbVersion], 0)),
         [r].[UploadPackageInProcess] = NULL
   WHERE [r].[SiteReplicationInfoID] = v_id;
END$$

-- exec sp_MoveRequestedDocument and exec sp_WPS_fixSecurityGroup run on a subscriber before it is
-- packed (PreProcessSite; failures are only traced). Nothing in this schema needs them: the
-- replicated tables carry no state that they would have to fix up first, and DocumentRequest rows
-- replicate as plain rows. They do nothing.
CREATE PROCEDURE [sp_MoveRequestedDocument] ()
BEGIN
END$$

CREATE PROCEDURE [sp_WPS_fixSecurityGroup] ()
BEGIN
END$$

DELIMITER ;
