/*
 * Inserts car-value confirmation rows from a DataTable through the p_T_BalanceCarValueAffirm
 * procedure, using the inherited DBUpdate. The update and delete commands get empty procedure
 * names, and their parameter methods add nothing. The insert binds ten parameters to the
 * same-named columns of each row. One of them, @RowID, is an output, so the procedure can hand a
 * value back to the row rather than only receive one.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// D_T_BalanceCarValueAffirm 的摘要说明。
	/// </summary>
	public class D_T_BalanceCarValueAffirm : CommonClass
	{
		public D_T_BalanceCarValueAffirm()
		{
		}

		/// <summary>
		/// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
		/// constructor calls CommonClass's parameterless one.
		/// </summary>
		public D_T_BalanceCarValueAffirm(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
			: base(IsAutonomy, trans, conn)
		{
		}

		
		/// <summary>
		/// 修改数据集到数据库
		/// </summary>
		/// <param name="dt">包含了数据的集合</param>
		/// <returns>操作是否成功</returns>
		public bool UpdateCarValueAffirm(DataTable dt)
		{
			return DBUpdate(dt,InitSqlSPCommand("p_T_BalanceCarValueAffirm",SqlCommandOptEnum.InsertOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.UpdateOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.DeleteOpt));
		}

		/// <summary>
		/// 装配相关存储过程的参数
		/// </summary>
		public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
		{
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
            // @RowID is an output bound to the RowID column. When a data adapter runs the command
            // with an UpdatedRowSource that includes output parameters, the value the procedure
            // sets is copied back into that row's RowID.
            pms.Add(new SqlParameter("@RowID",SqlDbType.Decimal));
            pms["@RowID"].SourceColumn="RowID";
			pms["@RowID"].Direction=ParameterDirection.Output;

			// The remaining nine parameters are plain inputs read from the row. Amounts such as
			// PayCalculationNetAmount and CheckOffFee are sent as stored, not computed here.
			pms.Add(new SqlParameter("@ResponsiblePerson",DbType.AnsiString));
			pms["@ResponsiblePerson"].SourceColumn="ResponsiblePerson";
	
			pms.Add(new SqlParameter("@FirstCarNumber",DbType.AnsiString));
			pms["@FirstCarNumber"].SourceColumn="FirstCarNumber";
	
			pms.Add(new SqlParameter("@SecondCarNumber",DbType.AnsiString));
			pms["@SecondCarNumber"].SourceColumn="SecondCarNumber";
	
			pms.Add(new SqlParameter("@CarType",DbType.AnsiString));
			pms["@CarType"].SourceColumn="CarType";
	
			pms.Add(new SqlParameter("@HaveDate",DbType.DateTime));
			pms["@HaveDate"].SourceColumn="HaveDate";

			pms.Add(new SqlParameter("@PayCalculationNetAmount",DbType.Decimal));
			pms["@PayCalculationNetAmount"].SourceColumn="PayCalculationNetAmount";

			pms.Add(new SqlParameter("@RealPayCalculationNetAmount",DbType.Decimal));
			pms["@RealPayCalculationNetAmount"].SourceColumn="RealPayCalculationNetAmount";

			pms.Add(new SqlParameter("@CheckOffFee",DbType.Decimal));
			pms["@CheckOffFee"].SourceColumn="CheckOffFee";
	
			pms.Add(new SqlParameter("@AccountCode",DbType.AnsiString));
			pms["@AccountCode"].SourceColumn="AccountCode";
		}
		/// <summary>
		/// Adds nothing. UpdateCarValueAffirm also gives the update command an empty procedure
		/// name, and the delete method below is empty as well.
		/// </summary>
		private void AddParameter_Update(SqlCommand objSqlCommand)
		{
		 
		}
		private void AddParameter_Delete(SqlCommand objSqlCommand)
		{

		}
	}
}
