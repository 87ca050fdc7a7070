/*
 * Inserts reimbursement calculation rows through p_T_BalanceReimburseCalculation, using the
 * inherited DBUpdate. The update and delete commands get empty procedure names and no parameters.
 * The insert binds eight columns of each row by name: a FatherRowID, six fee or loan amounts and a
 * net amount.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// D_T_BalanceReimburseCalculation 的摘要说明。
	/// </summary>
	public class D_T_BalanceReimburseCalculation : CommonClass
	{
		public D_T_BalanceReimburseCalculation()
		{
		}

		/// <summary>
		/// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
		/// constructor calls CommonClass's parameterless one.
		/// </summary>
		public D_T_BalanceReimburseCalculation(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
			: base(IsAutonomy, trans, conn)
		{
		}

	
		/// <summary>
		/// 修改数据集到数据库
		/// </summary>
		/// <param name="dt">包含了数据的集合</param>
		/// <returns>操作是否成功</returns>
		public bool UpdateReimburseCalculation(DataTable dt)
		{
			return DBUpdate(dt,InitSqlSPCommand("p_T_BalanceReimburseCalculation",SqlCommandOptEnum.InsertOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.UpdateOpt),
             InitSqlSPCommand("",SqlCommandOptEnum.DeleteOpt));
		}

		/// <summary>
		/// 装配相关存储过程的参数
		/// </summary>
		public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
		{
			// Only the insert branch adds parameters. The other two call empty methods.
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
			// FatherRowID comes from the row, so it must be set before DBUpdate is called, because
			// nothing in this class assigns it.
			pms.Add(new SqlParameter("@FatherRowID",DbType.Decimal));
			pms["@FatherRowID"].SourceColumn="FatherRowID";
	
			pms.Add(new SqlParameter("@PayCalculationFee",DbType.Decimal));
			pms["@PayCalculationFee"].SourceColumn="PayCalculationFee";

			pms.Add(new SqlParameter("@DriverDisbursementFee",DbType.Decimal));
			pms["@DriverDisbursementFee"].SourceColumn="DriverDisbursementFee";

			pms.Add(new SqlParameter("@RideLoanFee",DbType.Decimal));
			pms["@RideLoanFee"].SourceColumn="RideLoanFee";

			pms.Add(new SqlParameter("@ConcurFee",DbType.Decimal));
			pms["@ConcurFee"].SourceColumn="ConcurFee";
	
			pms.Add(new SqlParameter("@AccidentLoanFee",DbType.Decimal));
			pms["@AccidentLoanFee"].SourceColumn="AccidentLoanFee";

			pms.Add(new SqlParameter("@OtherLoanFee",DbType.Decimal));
			pms["@OtherLoanFee"].SourceColumn="OtherLoanFee";
	
			// PayCalculationNetAmount is sent as stored in the row, not computed from the fees
			// above. The same column name is also bound in D_T_BalanceCarValueAffirm's insert, and
			// nothing here keeps the two equal.
			pms.Add(new SqlParameter("@PayCalculationNetAmount",DbType.Decimal));
			pms["@PayCalculationNetAmount"].SourceColumn="PayCalculationNetAmount";
		}
		private void AddParameter_Update(SqlCommand objSqlCommand)
		{
		 
		}
		private void AddParameter_Delete(SqlCommand objSqlCommand)
		{

		}
	}
}
