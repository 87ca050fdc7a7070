/*
 * Inserts deduction calculation rows through p_T_Balance_DeductCalculation, using the inherited
 * DBUpdate. The update and delete commands get empty procedure names and no parameters. The insert
 * binds eight columns of each row by name: a FatherRowID followed by seven amounts.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// D_T_Balance_DeductCalculation 的摘要说明。
	/// </summary>
	public class D_T_Balance_DeductCalculation : CommonClass
	{
		public D_T_Balance_DeductCalculation()
		{
		}

		/// <summary>
		/// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
		/// constructor calls CommonClass's parameterless one.
		/// </summary>
		public D_T_Balance_DeductCalculation(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
			: base(IsAutonomy, trans, conn)
		{
		}

	
		/// <summary>
		/// 修改数据集到数据库
		/// </summary>
		/// <param name="dt">包含了数据的集合</param>
		/// <returns>操作是否成功</returns>
		public bool UpdateDeductCalculation(DataTable dt)
		{
			return DBUpdate(dt,InitSqlSPCommand("p_T_Balance_DeductCalculation",SqlCommandOptEnum.InsertOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.UpdateOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.DeleteOpt));
		}

		/// <summary>
		/// 装配相关存储过程的参数
		/// </summary>
		public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
		{
			// Only the insert branch adds parameters. Update and delete reach empty methods.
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
			// FatherRowID is read from the row, so each row must carry it when DBUpdate runs.
			// Nothing in this class sets it.
			pms.Add(new SqlParameter("@FatherRowID",DbType.Decimal));
			pms["@FatherRowID"].SourceColumn="FatherRowID";
	
			pms.Add(new SqlParameter("@MonthOperationValue",DbType.Decimal));
			pms["@MonthOperationValue"].SourceColumn="MonthOperationValue";

			pms.Add(new SqlParameter("@PayDeduct",DbType.Decimal));
			pms["@PayDeduct"].SourceColumn="PayDeduct";
	
			pms.Add(new SqlParameter("@BalanceOutSocial",DbType.Decimal));
			pms["@BalanceOutSocial"].SourceColumn="BalanceOutSocial";
	
			pms.Add(new SqlParameter("@LeviableIncome",DbType.Decimal));
			pms["@LeviableIncome"].SourceColumn="LeviableIncome";
	
			pms.Add(new SqlParameter("@PersonalIncome",DbType.Decimal));
			pms["@PersonalIncome"].SourceColumn="PersonalIncome";
	
			pms.Add(new SqlParameter("@OtherPayFee",DbType.Decimal));
			pms["@OtherPayFee"].SourceColumn="OtherPayFee";

			// RealPayDeduct is sent as stored in the row. Nothing here relates it to PayDeduct,
			// OtherPayFee or the income columns, so any such calculation must already be reflected
			// in the row.
			pms.Add(new SqlParameter("@RealPayDeduct",DbType.Decimal));
			pms["@RealPayDeduct"].SourceColumn="RealPayDeduct";
		}
		private void AddParameter_Update(SqlCommand objSqlCommand)
		{
		 
		}
		private void AddParameter_Delete(SqlCommand objSqlCommand)
		{

		}
	}
}
