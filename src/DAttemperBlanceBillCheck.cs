/*
 * Writes a DataTable of bill-check rows back to the database through three stored procedures, one
 * each for insert, update and delete. UpdateBlanceBillCheck builds the three commands with
 * InitSqlSPCommand and returns whatever the inherited DBUpdate returns for the table and those
 * commands. The AddCommandParam override, keyed by the same SqlCommandOptEnum values, decides
 * which parameters each command gets. Insert and update bind the same nine parameters, while
 * delete binds only the two key columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;

namespace DAL
{
	/// <summary>
	/// 开账单数据处理类 
	/// </summary>
	public class DAttemperBlanceBillCheck:CommonClass
	{
		/// <summary>
		/// 修改数据集到数据库
		/// </summary>
		/// <param name="dt">包含了数据的集合</param>
		public bool UpdateBlanceBillCheck(DataTable dt)
		{
			// Each procedure name is paired with the enum value beside it, and AddCommandParam
			// uses that value to pick the parameter set, so a name and its value must be changed
			// together.
			return DBUpdate(dt,InitSqlSPCommand("P_AttemBlanceBillCheck_ADD",SqlCommandOptEnum.InsertOpt),
				InitSqlSPCommand("P_AttemBlanceBillCheck_Update",SqlCommandOptEnum.UpdateOpt),
				InitSqlSPCommand("P_AttemBlanceBillCheck_Delete",SqlCommandOptEnum.DeleteOpt));
		}
		/// <summary>
		/// 装配相关存储过程的参数
		/// </summary>
		public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
		{
			// Any enum value other than the three handled here leaves the command with no
			// parameters.
			switch(optType)
			{
				case SqlCommandOptEnum.InsertOpt: 
					AddParameter_Insert(objSqlCommand);
					break;
				case SqlCommandOptEnum.UpdateOpt: 
					AddParameter_Update(objSqlCommand);
					break;
				case SqlCommandOptEnum.DeleteOpt: 
					AddParameter_Delete(objSqlCommand);
					break;
				default:
					break;
			}
		}
		
		private void AddParameter_Insert(SqlCommand objSqlCommand)
		{
			SqlParameterCollection pms = objSqlCommand.Parameters;
			pms.Add(new SqlParameter("@Chk_BillCode",DbType.AnsiString));
			pms["@Chk_BillCode"].SourceColumn="Chk_BillCode";
			
			pms.Add(new SqlParameter("@Chk_ID",DbType.Int32));
			pms["@Chk_ID"].SourceColumn="Chk_ID";

			pms.Add(new SqlParameter("@Chk_Date",DbType.DateTime));
			pms["@Chk_Date"].SourceColumn="Chk_Date";

			pms.Add(new SqlParameter("@Chk_Money",DbType.Decimal));
			pms["@Chk_Money"].SourceColumn="Chk_Money";
			
			pms.Add(new SqlParameter("@Chk_Remk",DbType.AnsiString));
			pms["@Chk_Remk"].SourceColumn="Chk_Remk";

			pms.Add(new SqlParameter("@Chk_OptCompany_Code",DbType.AnsiString));
			pms["@Chk_OptCompany_Code"].SourceColumn="Chk_OptCompany_Code";

			pms.Add(new SqlParameter("@Chk_OptCompany_Name",DbType.AnsiString));
			pms["@Chk_OptCompany_Name"].SourceColumn="Chk_OptCompany_Name";


			// @Recorder has no source column. It is given DALBlanceBill.UserName once, when the
			// parameters are added, so every row this command writes gets that same value.
			pms.Add(new SqlParameter("@Recorder",DbType.AnsiString));
			pms["@Recorder"].Value = DALBlanceBill.UserName;


			pms.Add(new SqlParameter("@RecordDate",DbType.DateTime));
			pms["@RecordDate"].SourceColumn="RecordDate";

		}
		/// <summary>
		/// Binds the same list as the insert, so the update procedure receives every column and the
		/// recorder name, not just the key.
		/// </summary>
		private void AddParameter_Update(SqlCommand objSqlCommand)
		{
			SqlParameterCollection pms = objSqlCommand.Parameters;

			pms.Add(new SqlParameter("@Chk_BillCode",DbType.AnsiString));
			pms["@Chk_BillCode"].SourceColumn="Chk_BillCode";
			
			pms.Add(new SqlParameter("@Chk_ID",DbType.Int32));
			pms["@Chk_ID"].SourceColumn="Chk_ID";

			pms.Add(new SqlParameter("@Chk_Date",DbType.DateTime));
			pms["@Chk_Date"].SourceColumn="Chk_Date";

			pms.Add(new SqlParameter("@Chk_Money",DbType.Decimal));
			pms["@Chk_Money"].SourceColumn="Chk_Money";
			
			pms.Add(new SqlParameter("@Chk_Remk",DbType.AnsiString));
			pms["@Chk_Remk"].SourceColumn="Chk_Remk";

			pms.Add(new SqlParameter("@Chk_OptCompany_Code",DbType.AnsiString));
			pms["@Chk_OptCompany_Code"].SourceColumn="Chk_OptCompany_Code";

			pms.Add(new SqlParameter("@Chk_OptCompany_Name",DbType.AnsiString));
			pms["@Chk_OptCompany_Name"].SourceColumn="Chk_OptCompany_Name";


			pms.Add(new SqlParameter("@Recorder",DbType.AnsiString));
			pms["@Recorder"].Value = DALBlanceBill.UserName;


			pms.Add(new SqlParameter("@RecordDate",DbType.DateTime));
			pms["@RecordDate"].SourceColumn="RecordDate";
		}
		/// <summary>
		/// Only Chk_BillCode and Chk_ID are bound, so these two columns are all the delete
		/// procedure receives to find the row.
		/// </summary>
		private void AddParameter_Delete(SqlCommand objSqlCommand)
		{
			SqlParameterCollection pms = objSqlCommand.Parameters;

			pms.Add(new SqlParameter("@Chk_BillCode",DbType.AnsiString));
			pms["@Chk_BillCode"].SourceColumn="Chk_BillCode";
			
			pms.Add(new SqlParameter("@Chk_ID",DbType.Int32));
			pms["@Chk_ID"].SourceColumn="Chk_ID";
		}
	}
}
