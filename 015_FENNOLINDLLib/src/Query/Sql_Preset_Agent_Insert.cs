/*
 * Holds the parameterized INSERT that adds one preset fax agent row, made of a message, a
 * sequence, an agent, a type and a value. Properties return the placeholder names that callers
 * bind values to.
 */
namespace FENNOLIN.DL.Lib.Query
{
	/// <summary>
	/// Summary description for the preset Agent Insert query SQL statements.
	/// </summary>
	public static class Sql_Preset_Agent_Insert
	{
		#region ---------- Insert Clause Query ---------- //
		public static string Sql_Insert
		{
			get
			{
				return @"INSERT INTO dbo.fxtb_Messages_Preset_FaxAgents (xMessageID,xSeq,xAgentID,xType,xValue) 
									VALUES (@xMessageID,@xSeq,@xAgentID,@xType,@xValue);";
			}
		}
		#endregion

		#region ---------- Parameters ----------

		/// <summary>
		/// Each returned name must match its placeholder in Sql_Insert exactly, or binding that
		/// value fails.
		/// </summary>
		public static string pMessageID
		{
			get { return "@xMessageID"; }
		}

		public static string pSeq
		{
			get { return "@xSeq"; }
		}

		public static string pAgentID
		{
			get { return "@xAgentID"; }
		}

		public static string pType
		{
			get { return "@xType"; }
		}

		public static string pValue
		{
			get { return "@xValue"; }
		}
		#endregion
	}
}
