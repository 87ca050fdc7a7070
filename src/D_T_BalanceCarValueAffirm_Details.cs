/*
 * Inserts detail rows for car-value confirmations through p_T_BalanceCarValueAffirm_Details, using
 * the inherited DBUpdate. The update and delete commands have empty procedure names and add no
 * parameters. The insert binds twenty parameters, each to the same-named column of the row. These
 * are a FatherRowID, a dispatching code, dates, place names, a return type and a series of fee
 * amounts. The table passed in must therefore carry all twenty columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// D_T_BalanceCarValueAffirm_Details 的摘要说明。
	/// </summary>
	public class D_T_BalanceCarValueAffirm_Details : CommonClass
	{
		public D_T_BalanceCarValueAffirm_Details()
		{
		}

		/// <summary>
		/// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
		/// constructor calls CommonClass's parameterless one.
		/// </summary>
		public D_T_BalanceCarValueAffirm_Details(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
			: base(IsAutonomy, trans, conn)
		{
		}

		
		/// <summary>
		/// 修改数据集到数据库
		/// </summary>
		/// <param name="dt">包含了数据的集合</param>
		/// <returns>操作是否成功</returns>
		public bool UpdateCarValueAffirm_Details(DataTable dt)
		{
			// Only the insert command names a procedure, so this method prepares writes for newly
			// added rows only.
			return DBUpdate(dt,InitSqlSPCommand("p_T_BalanceCarValueAffirm_Details",SqlCommandOptEnum.InsertOpt),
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
			// FatherRowID is read from the row like every other column. Nothing here fills it, so
			// each detail row must already hold it when DBUpdate runs.
			pms.Add(new SqlParameter("@FatherRowID",DbType.Decimal));
			pms["@FatherRowID"].SourceColumn="FatherRowID";

			pms.Add(new SqlParameter("@DispatchingCode",DbType.AnsiString));
			pms["@DispatchingCode"].SourceColumn="DispatchingCode";

			pms.Add(new SqlParameter("@ComputeVehicleDate",DbType.DateTime));
			pms["@ComputeVehicleDate"].SourceColumn="ComputeVehicleDate";
	
			pms.Add(new SqlParameter("@TransferPlaceName",DbType.AnsiString));
			pms["@TransferPlaceName"].SourceColumn="TransferPlaceName";
	
			pms.Add(new SqlParameter("@StartPlaceName",DbType.AnsiString));
			pms["@StartPlaceName"].SourceColumn="StartPlaceName";
	
			pms.Add(new SqlParameter("@EndPlaceName",DbType.DateTime));
			pms["@EndPlaceName"].SourceColumn="EndPlaceName";

			pms.Add(new SqlParameter("@FinishDate",DbType.AnsiString));
			pms["@FinishDate"].SourceColumn="FinishDate";

			pms.Add(new SqlParameter("@ReturnType",DbType.AnsiString));
			pms["@ReturnType"].SourceColumn="ReturnType";
	
			// From here on, every fee parameter is copied from the row as it stands. Totals such
			// as OperationTotalValue and BalanceTransFee are not derived from the other fees here,
			// so the caller must set them consistently.
			pms.Add(new SqlParameter("@TransFee",DbType.Decimal));
			pms["@TransFee"].SourceColumn="TransFee";
	
			pms.Add(new SqlParameter("@TollFee",DbType.Decimal));
			pms["@TollFee"].SourceColumn="TollFee";

			pms.Add(new SqlParameter("@RealignFee",DbType.Decimal));
			pms["@RealignFee"].SourceColumn="RealignFee";

			pms.Add(new SqlParameter("@NightFee",DbType.Decimal));
			pms["@NightFee"].SourceColumn="NightFee";

			pms.Add(new SqlParameter("@OverweightFee",DbType.Decimal));
			pms["@OverweightFee"].SourceColumn="OverweightFee";

			pms.Add(new SqlParameter("@ShortFee",DbType.Decimal));
			pms["@ShortFee"].SourceColumn="ShortFee";

			pms.Add(new SqlParameter("@OtherFee",DbType.Decimal));
			pms["@OtherFee"].SourceColumn="OtherFee";

			pms.Add(new SqlParameter("@DriverAnotherCharge",DbType.Decimal));
			pms["@DriverAnotherCharge"].SourceColumn="DriverAnotherCharge";

			pms.Add(new SqlParameter("@OperationTotalValue",DbType.Decimal));
			pms["@OperationTotalValue"].SourceColumn="OperationTotalValue";

			pms.Add(new SqlParameter("@OtherTransFee",DbType.Decimal));
			pms["@OtherTransFee"].SourceColumn="OtherTransFee";

			pms.Add(new SqlParameter("@RideLoanFee",DbType.Decimal));
			pms["@RideLoanFee"].SourceColumn="RideLoanFee";

			pms.Add(new SqlParameter("@BalanceTransFee",DbType.Decimal));
			pms["@BalanceTransFee"].SourceColumn="BalanceTransFee";
		}
		/// <summary>
		/// Adds nothing, matching the empty procedure name given to the update command. The delete
		/// method below is likewise empty.
		/// </summary>
		private void AddParameter_Update(SqlCommand objSqlCommand)
		{
		 
		}
		private void AddParameter_Delete(SqlCommand objSqlCommand)
		{

		}
	}
}
