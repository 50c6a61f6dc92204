/*
 * Builds the SQL Server script that recreates the fxtb_Tokens table and returns it as two
 * statements in run order: a conditional drop, then the create. The drop must come first, because
 * the create fails while a table of that name still exists.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region 创建Token集群表
        /// <summary>
        /// 创建Token集群表
        /// </summary>
        public static List<string> Tokens_Create()
        {
            try
            {
                // OBJECT_ID with type 'U' matches only a user table, so the drop is skipped on a
                // database that lacks it. The second string keys rows by xTokenID and gives
                // xIsCustom a default of 0, so inserts that leave out that NOT NULL column still
                // succeed.
                return new List<string>() {"IF OBJECT_ID ( 'fxtb_Tokens', 'U' ) IS NOT NULL \r\n                                            DROP TABLE [dbo].[fxtb_Tokens] "
                                            ,"CREATE TABLE [dbo].[fxtb_Tokens](\r\n\t                                        [xTokenID] [nvarchar](100) NOT NULL,\r\n\t                                        [xIsCustom] [bit] NOT NULL,\r\n\t                                        [xTokenLabel] [nvarchar](256) NULL,\r\n\t                                        [xTokenGrpID] [nvarchar](30) NOT NULL,\r\n\t                                        [xDataTypeID] [int] NULL,\r\n\t                                        [xParameter] [nvarchar](50) NULL,\r\n\t                                        [xSQL] [nvarchar](2000) NULL,\r\n\t                                        [xFlag] [int] NULL,\r\n\t                                        [xDesc] [nvarchar](256) NULL,\r\n                                     CONSTRAINT [fxtb_Tokens_PK] PRIMARY KEY CLUSTERED \r\n                                    (\r\n\t                                    [xTokenID] ASC\r\n                                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]\r\n                                    ) ON [gartevio_xsys_index]\r\n\r\n                                    ALTER TABLE [dbo].[fxtb_Tokens] ADD  DEFAULT ((0)) FOR [xIsCustom]"
                };
            }
            catch
            {
                // A bare throw passes any exception to the caller with its original stack trace.
                throw;
            }
        }
        #endregion
    }
}
