/*
 * Each method builds and returns T-SQL text for a SQL Server database; none of them runs it. Every
 * call reads the database name and the folder for data and log files from
 * FENNOLIN.Migration.ContextMigration.Configuration, so the scripts use the values present at that
 * moment. The filegroup scripts (Database_CreatePrimary, Database_CreateSecondary,
 * Database_Alter02) must run before the scripts that place indexes or tables on those filegroups
 * (ActionLog_Alter, ActionTrailRefs_Create), or SQL Server rejects the ON clauses. Only
 * Database_Alter02 checks for existing objects; the other scripts fail on a second run against the
 * same database.
 */
using System;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region Create Database
        /// <summary>
        /// Returns two statements: first the gartevio_pri filegroup is added, then one 4MB .mdf
        /// file is placed in it. The order matters because ADD FILE ... TO FILEGROUP fails when the
        /// group does not exist yet. There is no existence check, so a second run fails on the
        /// filegroup that is already there.
        /// </summary>
        public static string Database_CreatePrimary()
        {
            try
            {
                // The strings are verbatim, so the backslash before the file name is a literal
                // path separator. For example, FileGroupDir "D:\Data" gives FILENAME =
                // 'D:\Data\gartevio_pri.mdf'. FILEGROWTH = 10% scales with the current size: the
                // first growth of the 4MB file adds about 0.4MB, and later growths get larger.
                return @"ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_pri
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_pri,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_pri.mdf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 10%)
                                    TO FILEGROUP gartevio_pri";
            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace. Any
                // exception raised while building the string, such as a NullReferenceException
                // when Configuration is null, therefore reaches the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Adds twelve filegroups, a data group and an index group for each of the xmsg, xnotify,
        /// xqueue, xsys, xuser and xaction areas. Each group gets exactly one .ndf file in
        /// FileGroupDir. Every group is created just before the file that goes into it. Nothing
        /// checks sys.filegroups first, so any group that already exists makes its ADD FILEGROUP
        /// statement fail.
        /// </summary>
        public static string Database_CreateSecondary()
        {
            try
            {
                // Every file has MAXSIZE = UNLIMITED and grows by a fixed amount rather than a
                // percentage. gartevio_xmsg_data starts at 1MB and grows by 4MB, so it reaches 5MB
                // after one growth. All the other files start at 4MB and grow by 2MB, so they
                // reach 6MB after one growth. The blank lines inside the literal are only
                // whitespace in the SQL batch.
                return @"ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xmsg_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xmsg_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xmsg_data.ndf',
                                    SIZE = 1MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 4MB)
                                    TO FILEGROUP gartevio_xmsg_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xmsg_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xmsg_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xmsg_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xmsg_index

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xnotify_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xnotify_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xnotify_data.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xnotify_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xnotify_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xnotify_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xnotify_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xnotify_index

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xqueue_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xqueue_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xqueue_data.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xqueue_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xqueue_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xqueue_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xqueue_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xqueue_index

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xsys_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xsys_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xsys_data.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xsys_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xsys_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xsys_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xsys_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xsys_index
                                
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xuser_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xuser_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xuser_data.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xuser_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xuser_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xuser_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xuser_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xuser_index

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xaction_data
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xaction_data,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xaction_data.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xaction_data

                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xaction_index
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILE
                                    ( NAME = gartevio_xaction_index,
                                    FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xaction_index.ndf',
                                    SIZE = 4MB,
                                    MAXSIZE = UNLIMITED,
                                    FILEGROWTH = 2MB)
                                    TO FILEGROUP gartevio_xaction_index";
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static string Database_Alter()
        {
            try
            {
                // sp_fulltext_database is called only when
                // FULLTEXTSERVICEPROPERTY('IsFullTextInstalled') returns 1, so instances without
                // full-text skip it instead of failing. The procedure name is prefixed with the
                // database name so that it runs in that database whatever database the connection
                // is using. ANSI_NULLS, QUOTED_IDENTIFIER and CONCAT_NULL_YIELDS_NULL set here are
                // only database defaults; a session that sets these options itself overrides them.
                // RECOVERY FULL keeps log records until the log is backed up, and that affects how
                // the log file from Database_CreateLog grows.
                return @"EXEC dbo.sp_dbcmptlevel @dbname='" + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"', 
                                @new_cmptlevel=" + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseCompatibilityLevel + @";
                                IF (1 = FULLTEXTSERVICEPROPERTY('IsFullTextInstalled'))
                                begin
                                EXEC " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @".[dbo].[sp_fulltext_database] @action = 'enable'
                                end
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" 
                                    SET ANSI_NULL_DEFAULT OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET ANSI_NULLS OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET ANSI_PADDING OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET ANSI_WARNINGS OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET ARITHABORT OFF 
                                ALTER DATABASE "+ FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET AUTO_CLOSE OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET AUTO_CREATE_STATISTICS ON 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET AUTO_SHRINK OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET AUTO_UPDATE_STATISTICS ON 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET CURSOR_CLOSE_ON_COMMIT OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET CURSOR_DEFAULT GLOBAL 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET CONCAT_NULL_YIELDS_NULL OFF 
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET NUMERIC_ROUNDABORT OFF
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET QUOTED_IDENTIFIER OFF
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET RECURSIVE_TRIGGERS OFF
                                
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET AUTO_UPDATE_STATISTICS_ASYNC OFF
                
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET TRUSTWORTHY OFF
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET ALLOW_SNAPSHOT_ISOLATION OFF
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET PARAMETERIZATION SIMPLE
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET READ_WRITE
                                 ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET RECOVERY FULL
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET MULTI_USER
                                 ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET PAGE_VERIFY CHECKSUM
                                ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @" SET DB_CHAINING OFF";
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds the gartevio_xcontent_data and gartevio_xcontent_index filegroups, each with one
        /// 2MB file that grows by 1MB. Each block is wrapped in IF NOT EXISTS on sys.filegroups, so
        /// a rerun skips any group that is already there. sys.filegroups lists the groups of the
        /// database the connection is currently using. The check therefore only reflects
        /// DatabaseName when the connection is on that database.
        /// </summary>
        public static string Database_Alter02()
        {
            try
            {
                // The guard tests only the filegroup name. If a group exists but has no file, the
                // whole BEGIN...END block is skipped and no file is added. The ADD FILE inside
                // each block runs after its ADD FILEGROUP, for the same reason as in
                // Database_CreatePrimary.
                return @"IF NOT EXISTS(
                                SELECT name FROM sys.filegroups
                                WHERE name = 'gartevio_xcontent_data')
                                BEGIN
                                    ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xcontent_data
                                    ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                        ADD FILE
                                        ( NAME = gartevio_xcontent_data,
                                        FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xcontent_data.ndf',
                                        SIZE = 2MB,
                                        MAXSIZE = UNLIMITED,
                                        FILEGROWTH = 1MB)
                                        TO FILEGROUP gartevio_xcontent_data
                                END

                                IF NOT EXISTS(
                                SELECT name FROM sys.filegroups
                                WHERE name = 'gartevio_xcontent_index')
                                BEGIN
                                    ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                    ADD FILEGROUP gartevio_xcontent_index
                                    ALTER DATABASE " + FENNOLIN.Migration.ContextMigration.Configuration.DatabaseName + @"
                                        ADD FILE
                                        ( NAME = gartevio_xcontent_index,
                                        FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_xcontent_index.ndf',
                                        SIZE = 2MB,
                                        MAXSIZE = UNLIMITED,
                                        FILEGROWTH = 1MB)
                                        TO FILEGROUP gartevio_xcontent_index
                                END";
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the script that adds one more log file to the gartevio database.
        /// </summary>
        public static string Database_CreateLog()
        {
            // The log file starts at 1024KB (1MB), grows by 10% of its current size and is capped
            // at 2048GB. There is no existence check. The logical name gartevio_log and the .ldf
            // path must not already be in use in that database, or the statement fails.
            try
            {
                // The database name is fixed as [gartevio] here rather than taken from
                // Configuration.DatabaseName, so this script only targets a database with that
                // name; the log file still goes under Configuration.FileGroupDir.
                return @"ALTER DATABASE [gartevio]
                                    ADD LOG FILE
                                    (
                                        NAME = N'gartevio_log', 
                                        FILENAME = '" + FENNOLIN.Migration.ContextMigration.Configuration.FileGroupDir + @"\gartevio_log.ldf' , 
                                        SIZE = 1024KB , 
                                        MAXSIZE = 2048GB , 
                                        FILEGROWTH = 10%
                                    ) ";
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Alter Script
        /// <summary>
        /// Builds the script that moves the action-trail log clustered index and adds a user index,
        /// both on gartevio_xaction_index.
        /// </summary>
        public static string ActionLog_Alter()
        {
            // DROP_EXISTING = ON rebuilds an index that already exists. An index named
            // fxtb_ActionTrail_Logs_PK must therefore already be on fxtb_ActionTrail_Logs, or the
            // first statement fails. The second statement needs an xPriUserID column on the table
            // and the gartevio_xaction_index filegroup from Database_CreateSecondary.
            try
            {
                // Placeholders {1} and {5} both receive the table name, and {3} and {6} both
                // receive the filegroup, so both indexes end up on gartevio_xaction_index. The
                // first part renders as: CREATE UNIQUE CLUSTERED INDEX fxtb_ActionTrail_Logs_PK ON
                // [dbo].[fxtb_ActionTrail_Logs] ([xLogID] ASC) WITH (DROP_EXISTING = ON) ON
                // [gartevio_xaction_index]. The SQL text has no literal braces, so string.Format
                // only replaces the seven placeholders. The nonclustered index is not unique, so
                // several rows may share an xPriUserID.
                return string.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}]
                                                            ([xPriUserID] ASC) ON [{6}]", "fxtb_ActionTrail_Logs_PK", "fxtb_ActionTrail_Logs", "xLogID", "gartevio_xaction_index", "fxtb_ActionTrail_Logs_idx_01", "fxtb_ActionTrail_Logs", "gartevio_xaction_index");
            }
            catch
            {
                // A catch with no exception type also catches exceptions that do not derive from
                // System.Exception. The bare throw passes them on with their original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Creates the table with no existence check, so a second run fails because the table
        /// already exists. xActionID has no IDENTITY, so every insert must supply the id, and the
        /// primary key rejects duplicates. xAnyError is NOT NULL and has no default, so every
        /// insert must also give it a value. All the other columns accept NULL.
        /// </summary>
        public static string ActionTrailRefs_Create()
        {
            try
            {
                // The primary key and its clustered index go on gartevio_xsys_index and the table is
                // declared ON gartevio_xsys_data; because the clustered index holds the rows, the data
                // ends up on gartevio_xsys_index. Both filegroups must exist before this runs.
                return @"CREATE TABLE [dbo].[fxtb_ActionTrail_Refs] 
                            (
	                            xActionID int NOT NULL
	                            ,xAnyError bit NOT NULL 
	                            ,xActionGrp varchar(15) NULL
	                            ,xActionTitle nvarchar(50) NULL
	                            ,xActionMessage nvarchar(100) NULL
	                            ,xActionDesc nvarchar(100) NULL 
	                            ,xNoteTempl nvarchar(100) NULL 
	                            ,xActionSourceType int NULL

	                            CONSTRAINT [fxtb_ActionTrail_Refs_PK] PRIMARY KEY CLUSTERED
	                            (
		                            [xActionID] ASC
	                            ) ON [gartevio_xsys_index]
                            ) ON [gartevio_xsys_data] ";
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
