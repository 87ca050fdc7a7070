/*
 * Writes stock bill detail rows to the database by pairing a DataTable with three stored
 * procedures, one each for insert, update and delete. UpdateUpdateStockBillDetail builds the three
 * commands and passes them with the table to the base class's DBUpdate, returning its result. Each
 * command is built with an operation type. AddCommandParam turns that type into a parameter list
 * whose SourceColumn names bind each parameter to a same-named column of the table. Insert and
 * update bind the full set of detail columns; delete binds only BillCode and OrderCode.
 */
using System;
using System.Data.SqlClient;
using System.Data;
namespace DAL
{
	/// <summary>
	/// 庫存帳單明細的數據訪問類。
	/// </summary>
	public class DALStockBillDetails:CommonClass
	{
		/// <summary>
		/// Takes no transaction or connection from the caller; any setup is left to the base
		/// class's parameterless constructor.
		/// </summary>
		public DALStockBillDetails()
		{
		}

		/// <summary>
		/// Passes the flag, transaction and connection to the base constructor unchanged. The BLL
		/// classes here build their DAL objects this way, with false and a shared transaction, so
		/// several writes commit or roll back together.
		/// </summary>
		public DALStockBillDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
			: base(IsAutonomy, trans, conn)
		{
		}


		/// <summary>
		/// 實現基類中的虛方法
		/// </summary>
		/// <param name="objSqlCommand"></param>
		/// <param name="optType"></param>
		public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
		{
			// Each operation type used in UpdateUpdateStockBillDetail has a case here; any other
			// value matches nothing and leaves the command with no parameters.
			switch(optType)
			{
				case SqlCommandOptEnum.InsertOpt:
					this.AddParameter_Insert(objSqlCommand);
					break;
				case SqlCommandOptEnum.UpdateOpt:
					this.AddParameter_Update(objSqlCommand);
					break;
				case SqlCommandOptEnum.DeleteOpt:
					this.AddParameter_Delete(objSqlCommand);
					break;
			}
		}


        /// <summary>
        /// All three commands are built before DBUpdate runs, since C# evaluates arguments left to
        /// right, so each one is created even when the table holds no changes. The bool is whatever
        /// DBUpdate returns.
        /// </summary>
        public bool UpdateUpdateStockBillDetail(DataTable dt)
        {
            // The procedures are matched to the parameters below by name, so each dbo procedure
            // must declare parameters with exactly these names.
            return this.DBUpdate(dt, this.InitSqlSPCommand("dbo.P_StockBillDetails_ADD", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("dbo.P_StockBillDetails_Update", SqlCommandOptEnum.UpdateOpt), this.InitSqlSPCommand("dbo.P_StockBillDetails_Delete", SqlCommandOptEnum.DeleteOpt));
        }


		/// <summary>
		/// 為插入命令添加參數
		/// </summary>
		/// <param name="sqlComandInsert"></param>	
		private void AddParameter_Insert(SqlCommand sqlComandInsert)
		{
			#region 添加插入參數
			
			// Every SourceColumn names a column that must exist in the table given to
			// UpdateUpdateStockBillDetail, spelled exactly as written here, including BlanceRang
			// and Position_Code. The parameter's value is read from that column of each row being
			// inserted.
			SqlParameterCollection SPC = sqlComandInsert.Parameters;
			SPC.Add(new SqlParameter("@BillCode", System.Data.DbType.AnsiString));
			SPC["@BillCode"].SourceColumn = "BillCode";
			SPC.Add(new SqlParameter("@Type", System.Data.DbType.AnsiString));
			SPC["@Type"].SourceColumn = "Type";
			SPC.Add(new SqlParameter("@OrderCode", System.Data.DbType.AnsiString));
			SPC["@OrderCode"].SourceColumn = "OrderCode";
			SPC.Add(new SqlParameter("@InWaybBill", System.Data.DbType.AnsiString));
			SPC["@InWaybBill"].SourceColumn = "InWaybBill";
			SPC.Add(new SqlParameter("@OutWaybBill", System.Data.DbType.AnsiString));
			SPC["@OutWaybBill"].SourceColumn = "OutWaybBill";
			SPC.Add(new SqlParameter("@ShipperCode", System.Data.DbType.AnsiString));
			SPC["@ShipperCode"].SourceColumn = "ShipperCode";
			SPC.Add(new SqlParameter("@ShipperCompany", System.Data.DbType.AnsiString));
			SPC["@ShipperCompany"].SourceColumn = "ShipperCompany";
			SPC.Add(new SqlParameter("@ConsigneeCode", System.Data.DbType.AnsiString));	
			SPC["@ConsigneeCode"].SourceColumn = "ConsigneeCode";
			SPC.Add(new SqlParameter("@ConsigneeCompany", System.Data.DbType.AnsiString));
			SPC["@ConsigneeCompany"].SourceColumn = "ConsigneeCompany";
			// Quantities start here; their values come straight from the row, with no rounding or
			// conversion in this class.
			SPC.Add(new SqlParameter("@Piece", System.Data.DbType.Decimal));
			SPC["@Piece"].SourceColumn = "Piece";
			SPC.Add(new SqlParameter("@GrossWeight", System.Data.DbType.Decimal));
			SPC["@GrossWeight"].SourceColumn = "GrossWeight";
			SPC.Add(new SqlParameter("@Volume", System.Data.DbType.Decimal));
			SPC["@Volume"].SourceColumn = "Volume";
			// Five date columns follow; a DBNull in the row reaches the procedure as SQL NULL.
			SPC.Add(new SqlParameter("@InStockDate", System.Data.DbType.DateTime));
			SPC["@InStockDate"].SourceColumn = "InStockDate";
			SPC.Add(new SqlParameter("@RentDate", System.Data.DbType.DateTime));
			SPC["@RentDate"].SourceColumn = "RentDate";
			SPC.Add(new SqlParameter("@OutStockDate", System.Data.DbType.DateTime));
			SPC["@OutStockDate"].SourceColumn = "OutStockDate";
			SPC.Add(new SqlParameter("@StartDate", System.Data.DbType.DateTime));
			SPC["@StartDate"].SourceColumn = "StartDate";
			SPC.Add(new SqlParameter("@EndDate", System.Data.DbType.DateTime));
			SPC["@EndDate"].SourceColumn = "EndDate";
			SPC.Add(new SqlParameter("@StockDays", System.Data.DbType.Int32));
			SPC["@StockDays"].SourceColumn = "StockDays";
			SPC.Add(new SqlParameter("@ExpensesWeight", System.Data.DbType.Decimal));
			SPC["@ExpensesWeight"].SourceColumn = "ExpensesWeight";
			SPC.Add(new SqlParameter("@InvoiceNo", System.Data.DbType.AnsiString));
			SPC["@InvoiceNo"].SourceColumn = "InvoiceNo";
			SPC.Add(new SqlParameter("@Position_Code", System.Data.DbType.AnsiString));
			SPC["@Position_Code"].SourceColumn = "Position_Code";
			SPC.Add(new SqlParameter("@Position_Name", System.Data.DbType.AnsiString));
			SPC["@Position_Name"].SourceColumn = "Position_Name";
			SPC.Add(new SqlParameter("@BalanceCustomerCode", System.Data.DbType.AnsiString));
			SPC["@BalanceCustomerCode"].SourceColumn = "BalanceCustomerCode";
			SPC.Add(new SqlParameter("@BalanceCustomerName", System.Data.DbType.AnsiString));
			SPC["@BalanceCustomerName"].SourceColumn = "BalanceCustomerName";
			// The WayB_ audit fields are bound on both insert and update, so the procedures
			// receive the audit state on every write.
			SPC.Add(new SqlParameter("@WayB_Audit", System.Data.DbType.AnsiString));
			SPC["@WayB_Audit"].SourceColumn = "WayB_Audit";
			SPC.Add(new SqlParameter("@WayB_AuditingMan", System.Data.DbType.AnsiString));
			SPC["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
			SPC.Add(new SqlParameter("@WayB_AuditingDate", System.Data.DbType.DateTime));
			SPC["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
			SPC.Add(new SqlParameter("@FreeDays", System.Data.DbType.Int32));
			SPC["@FreeDays"].SourceColumn = "FreeDays";
			SPC.Add(new SqlParameter("@BlanceRang", System.Data.DbType.AnsiString));
			SPC["@BlanceRang"].SourceColumn = "BlanceRang";
			SPC.Add(new SqlParameter("@Carton", System.Data.DbType.Decimal));
			SPC["@Carton"].SourceColumn = "Carton";
			SPC.Add(new SqlParameter("@Plt", System.Data.DbType.Decimal));
            SPC["@Plt"].SourceColumn = "Plt";
            // Recorder is the last insert parameter. A column added to the detail table needs a
            // line here, a matching line in AddParameter_Update and a parameter in both
            // procedures.
            SPC.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            SPC["@Recorder"].SourceColumn = "Recorder";

			#endregion 添加插入參數結束
		}

		/// <summary>
		/// 為刪除命令添加參數
		/// </summary>
		/// <param name="sqlCommandDelete"></param>
		private void AddParameter_Delete(SqlCommand sqlCommandDelete)
		{
			#region 添加參數
			// A delete is identified by BillCode and OrderCode, as the update is.
			SqlParameterCollection sqlComandDel = sqlCommandDelete.Parameters;
			// Both values come from the row being deleted; none of the other detail columns are
			// sent.
			sqlComandDel.Add(new SqlParameter("@BillCode", System.Data.DbType.AnsiString));	
			sqlComandDel["@BillCode"].SourceColumn = "BillCode";	
			sqlComandDel.Add(new SqlParameter("@OrderCode", System.Data.DbType.AnsiString));
			sqlComandDel["@OrderCode"].SourceColumn = "OrderCode";
		
			#endregion 添加參數結束
		}

		/// <summary>
		/// 為更新命令添加參數
		/// </summary>
		/// <param name="sqlCommandUpdate"></param>
		private void AddParameter_Update(SqlCommand sqlCommandUpdate)
		{
			#region 添加更新參數

			// Binds the same 32 parameters as AddParameter_Insert, in the same order and with the
			// same source columns, so the update procedure receives every column, not only the
			// changed ones.
			SqlParameterCollection SPC = sqlCommandUpdate.Parameters;

			// BillCode and OrderCode, the two values the delete command sends, are bound here too,
			// among the full column set.
			SPC.Add(new SqlParameter("@BillCode", System.Data.DbType.AnsiString));
			SPC["@BillCode"].SourceColumn = "BillCode";
			SPC.Add(new SqlParameter("@Type", System.Data.DbType.AnsiString));
			SPC["@Type"].SourceColumn = "Type";
			SPC.Add(new SqlParameter("@OrderCode", System.Data.DbType.AnsiString));
			SPC["@OrderCode"].SourceColumn = "OrderCode";
			SPC.Add(new SqlParameter("@InWaybBill", System.Data.DbType.AnsiString));
			SPC["@InWaybBill"].SourceColumn = "InWaybBill";
			SPC.Add(new SqlParameter("@OutWaybBill", System.Data.DbType.AnsiString));
			SPC["@OutWaybBill"].SourceColumn = "OutWaybBill";
			SPC.Add(new SqlParameter("@ShipperCode", System.Data.DbType.AnsiString));
			SPC["@ShipperCode"].SourceColumn = "ShipperCode";
			SPC.Add(new SqlParameter("@ShipperCompany", System.Data.DbType.AnsiString));
			SPC["@ShipperCompany"].SourceColumn = "ShipperCompany";
			SPC.Add(new SqlParameter("@ConsigneeCode", System.Data.DbType.AnsiString));	
			SPC["@ConsigneeCode"].SourceColumn = "ConsigneeCode";
			SPC.Add(new SqlParameter("@ConsigneeCompany", System.Data.DbType.AnsiString));
			SPC["@ConsigneeCompany"].SourceColumn = "ConsigneeCompany";
			SPC.Add(new SqlParameter("@Piece", System.Data.DbType.Decimal));
			SPC["@Piece"].SourceColumn = "Piece";
			SPC.Add(new SqlParameter("@GrossWeight", System.Data.DbType.Decimal));
			SPC["@GrossWeight"].SourceColumn = "GrossWeight";
			SPC.Add(new SqlParameter("@Volume", System.Data.DbType.Decimal));
			SPC["@Volume"].SourceColumn = "Volume";
			SPC.Add(new SqlParameter("@InStockDate", System.Data.DbType.DateTime));
			SPC["@InStockDate"].SourceColumn = "InStockDate";
			SPC.Add(new SqlParameter("@RentDate", System.Data.DbType.DateTime));
			SPC["@RentDate"].SourceColumn = "RentDate";
			SPC.Add(new SqlParameter("@OutStockDate", System.Data.DbType.DateTime));
			SPC["@OutStockDate"].SourceColumn = "OutStockDate";
			SPC.Add(new SqlParameter("@StartDate", System.Data.DbType.DateTime));
			SPC["@StartDate"].SourceColumn = "StartDate";
			SPC.Add(new SqlParameter("@EndDate", System.Data.DbType.DateTime));
			SPC["@EndDate"].SourceColumn = "EndDate";
			SPC.Add(new SqlParameter("@StockDays", System.Data.DbType.Int32));
			SPC["@StockDays"].SourceColumn = "StockDays";
			SPC.Add(new SqlParameter("@ExpensesWeight", System.Data.DbType.Decimal));
			SPC["@ExpensesWeight"].SourceColumn = "ExpensesWeight";
			SPC.Add(new SqlParameter("@InvoiceNo", System.Data.DbType.AnsiString));
			SPC["@InvoiceNo"].SourceColumn = "InvoiceNo";
			SPC.Add(new SqlParameter("@Position_Code", System.Data.DbType.AnsiString));
			SPC["@Position_Code"].SourceColumn = "Position_Code";
			SPC.Add(new SqlParameter("@Position_Name", System.Data.DbType.AnsiString));
			SPC["@Position_Name"].SourceColumn = "Position_Name";
			SPC.Add(new SqlParameter("@BalanceCustomerCode", System.Data.DbType.AnsiString));
			SPC["@BalanceCustomerCode"].SourceColumn = "BalanceCustomerCode";
			SPC.Add(new SqlParameter("@BalanceCustomerName", System.Data.DbType.AnsiString));
			SPC["@BalanceCustomerName"].SourceColumn = "BalanceCustomerName";
			SPC.Add(new SqlParameter("@WayB_Audit", System.Data.DbType.AnsiString));
			SPC["@WayB_Audit"].SourceColumn = "WayB_Audit";
			SPC.Add(new SqlParameter("@WayB_AuditingMan", System.Data.DbType.AnsiString));
			SPC["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
			SPC.Add(new SqlParameter("@WayB_AuditingDate", System.Data.DbType.DateTime));
			SPC["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
			// FreeDays and StockDays are both bound as they stand; nothing here derives one from
			// the other or from the dates, so any such calculation happens outside this class.
			SPC.Add(new SqlParameter("@FreeDays", System.Data.DbType.Int32));
			SPC["@FreeDays"].SourceColumn = "FreeDays";
			SPC.Add(new SqlParameter("@BlanceRang", System.Data.DbType.AnsiString));
			SPC["@BlanceRang"].SourceColumn = "BlanceRang";
			SPC.Add(new SqlParameter("@Carton", System.Data.DbType.Decimal));
			SPC["@Carton"].SourceColumn = "Carton";
			SPC.Add(new SqlParameter("@Plt", System.Data.DbType.Decimal));
            SPC["@Plt"].SourceColumn = "Plt";
            // Recorder closes the list as on insert; keeping the two lists in step lets one
            // DataTable row serve both procedures.
            SPC.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            SPC["@Recorder"].SourceColumn = "Recorder";

			#endregion 添加更新參數結束

		}
	}
}
