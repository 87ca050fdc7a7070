/*
 * Saves stock billing main rows through stored procedures, and saves a main bill and its detail
 * rows together in one transaction. AddCommandParam picks the insert, update or delete parameter
 * set by operation type, and each command built by InitSqlSPCommand carries one of these types.
 * UpdateStockBillMainBillCode runs only the insert procedure and reads back the BillCode that
 * procedure returns through an output parameter. UpdateStockBalanceBill chains the steps: it
 * inserts the main row, copies the new code into every detail row, saves the details, and commits
 * only when both saves succeed.
 */
using System;
using System.Data.SqlClient;
using System.Data;
namespace DAL
{
    public class DALStockBillMain : CommonClass
    {
        public DALStockBillMain()
        {
        }

        /// <summary>
        /// Passes the flag, transaction and connection to the base class; UpdateStockBalanceBill
        /// uses this with false and its own transaction so the main and detail saves share one
        /// connection and commit or roll back together.
        /// </summary>
        public DALStockBillMain(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Any other operation type adds no parameters.
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;

                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// 更新库存结算主费用单
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateStockBillMain(DataTable dt)
        {
            // The result is whatever DBUpdate reports for the table with these three commands.
            return this.DBUpdate(dt, InitSqlSPCommand("dbo.P_StockBillMain_ADD", SqlCommandOptEnum.InsertOpt),
                   InitSqlSPCommand("dbo.P_StockBillMain_Update", SqlCommandOptEnum.UpdateOpt),
                   InitSqlSPCommand("dbo.P_StockBillMain_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// 更新主单并取得BillCode
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string UpdateStockBillMainBillCode(DataTable dt)
        {
            string sBillCode = "";

            // Null update and delete commands are passed because only new main rows are expected
            // here.
            if (this.DBUpdate(dt, InitSqlSPCommand("P_StockBillMain_ADD", SqlCommandOptEnum.InsertOpt), null, null))
            {
                // Reads the code from the first row only, relying on the output parameter value
                // being written back into the row; with several rows only the first code is
                // returned, and on failure the empty string is returned.
                sBillCode = dt.Rows[0]["BillCode"].ToString();
            }
            return sBillCode;
        }


        /* 插入 */
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection paras = sqlComandInsert.Parameters;

            // BillCode is an output here because the insert procedure produces the code, unlike
            // the update and delete sets, where it is an input that names the row.
            paras.Add(new SqlParameter("@BillCode", System.Data.SqlDbType.VarChar, 50));
            paras["@BillCode"].SourceColumn = "BillCode";
            paras["@BillCode"].Direction = ParameterDirection.Output;

            paras.Add(new SqlParameter("@TheirRange", System.Data.DbType.DateTime));
            paras["@TheirRange"].SourceColumn = "TheirRange";

            paras.Add(new SqlParameter("@Position_Code", System.Data.DbType.AnsiString));
            paras["@Position_Code"].SourceColumn = "Position_Code";

            paras.Add(new SqlParameter("@Position_Name", System.Data.DbType.AnsiString));
            paras["@Position_Name"].SourceColumn = "Position_Name";

            paras.Add(new SqlParameter("@StartDate", System.Data.DbType.DateTime));
            paras["@StartDate"].SourceColumn = "StartDate";

            paras.Add(new SqlParameter("@EndDate", System.Data.DbType.DateTime));
            paras["@EndDate"].SourceColumn = "EndDate";

            paras.Add(new SqlParameter("@BalanceCustomerCode", System.Data.DbType.AnsiString));
            paras["@BalanceCustomerCode"].SourceColumn = "BalanceCustomerCode";

            paras.Add(new SqlParameter("@BalanceCustomerName", System.Data.DbType.AnsiString));
            paras["@BalanceCustomerName"].SourceColumn = "BalanceCustomerName";

            paras.Add(new SqlParameter("@FreeDays", System.Data.DbType.Int32));
            paras["@FreeDays"].SourceColumn = "FreeDays";

            paras.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            paras["@Recorder"].SourceColumn = "Recorder";

            paras.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            paras["@RecordDate"].SourceColumn = "RecordDate";

            paras.Add(new SqlParameter("@WayB_Audit", System.Data.DbType.AnsiString));
            paras["@WayB_Audit"].SourceColumn = "WayB_Audit";

            paras.Add(new SqlParameter("@WayB_AuditingMan", System.Data.DbType.AnsiString));
            paras["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";

            paras.Add(new SqlParameter("@WayB_AuditingDate", System.Data.DbType.DateTime));
            paras["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";


        }
        /* 删除 */
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            SqlParameterCollection paras = sqlCommandDelete.Parameters;

            // Delete identifies the row by BillCode alone.
            paras.Add(new SqlParameter("@BillCode", System.Data.DbType.AnsiString));
            paras["@BillCode"].SourceColumn = "BillCode";

        }
        /* 更改 */
        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            SqlParameterCollection paras = sqlCommandUpdate.Parameters;

            // Update sends the same columns as insert, with BillCode as the key of the row to
            // change.
            paras.Add(new SqlParameter("@BillCode", System.Data.DbType.AnsiString));
            paras["@BillCode"].SourceColumn = "BillCode";

            paras.Add(new SqlParameter("@TheirRange", System.Data.DbType.DateTime));
            paras["@TheirRange"].SourceColumn = "TheirRange";

            paras.Add(new SqlParameter("@Position_Code", System.Data.DbType.AnsiString));
            paras["@Position_Code"].SourceColumn = "Position_Code";

            paras.Add(new SqlParameter("@Position_Name", System.Data.DbType.AnsiString));
            paras["@Position_Name"].SourceColumn = "Position_Name";

            paras.Add(new SqlParameter("@StartDate", System.Data.DbType.DateTime));
            paras["@StartDate"].SourceColumn = "StartDate";

            paras.Add(new SqlParameter("@EndDate", System.Data.DbType.DateTime));
            paras["@EndDate"].SourceColumn = "EndDate";

            paras.Add(new SqlParameter("@BalanceCustomerCode", System.Data.DbType.AnsiString));
            paras["@BalanceCustomerCode"].SourceColumn = "BalanceCustomerCode";

            paras.Add(new SqlParameter("@BalanceCustomerName", System.Data.DbType.AnsiString));
            paras["@BalanceCustomerName"].SourceColumn = "BalanceCustomerName";

            paras.Add(new SqlParameter("@FreeDays", System.Data.DbType.Int32));
            paras["@FreeDays"].SourceColumn = "FreeDays";

            paras.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            paras["@Recorder"].SourceColumn = "Recorder";

            paras.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            paras["@RecordDate"].SourceColumn = "RecordDate";

            paras.Add(new SqlParameter("@WayB_Audit", System.Data.DbType.AnsiString));
            paras["@WayB_Audit"].SourceColumn = "WayB_Audit";

            paras.Add(new SqlParameter("@WayB_AuditingMan", System.Data.DbType.AnsiString));
            paras["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";

            paras.Add(new SqlParameter("@WayB_AuditingDate", System.Data.DbType.DateTime));
            paras["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
        }

        /// <summary>
        /// 更新结算单合并事务
        /// </summary>
        /// <param name="dsStockBill"></param>
        public DataSet UpdateStockBalanceBill(MODEL.DataSetStockBill dsStockBill)
        {
            //定义连接
            SqlConnection sqlConn = null;
            //定义数据库事务
            SqlTransaction sqlTran = null;

            string strBalanceBillCode = "";
            try
            {
                // A new connection is opened from the shared connection string instead of using
                // this instance's connection, so this method owns the connection and closes it in
                // finally.
                sqlConn = new SqlConnection(SQLHelper.SQLConnectionString);
                if (sqlConn.State != ConnectionState.Open)
                {
                    sqlConn.Open();
                }

                sqlTran = sqlConn.BeginTransaction();

                using (sqlTran)
                {
                    // A new instance bound to this transaction inserts the main row; an empty code
                    // means the insert did not succeed, so the work is rolled back and the input
                    // dataset is returned.
                    strBalanceBillCode = new DALStockBillMain(false, sqlTran, sqlConn).UpdateStockBillMainBillCode(dsStockBill.T_StockBillMain);
                    if (string.IsNullOrEmpty(strBalanceBillCode))
                    {
                        sqlTran.Rollback();
                        return dsStockBill;
                    }

                    // Must run after the main insert, since it stamps the newly produced code on
                    // each detail row so the details link to their main bill.
                    foreach (DataRow dr in dsStockBill.T_StockBillDetails.Rows)
                    {
                        dr["BillCode"] = strBalanceBillCode;
                    }
                    DALStockBillDetails dal = new DALStockBillDetails(false, sqlTran, sqlConn);
                    // If the detail save reports failure, the main insert is undone too.
                    if (!dal.UpdateUpdateStockBillDetail(dsStockBill.T_StockBillDetails))
                    {
                        sqlTran.Rollback();
                        return dsStockBill;
                    }

                    sqlTran.Commit();
                }

                // Null means success; any failure path returns the input dataset, so callers test
                // the result for null.
                return null;

            }
            catch (Exception)
            {
                // After Commit or Rollback a SqlTransaction's Connection is null, so this check
                // skips a second rollback when the exception came after the transaction had
                // already ended.
                if (sqlTran != null && sqlTran.Connection != null)
                {
                    sqlTran.Rollback();
                }

                return dsStockBill;
            }
            finally
            {
                // Closes the connection on every path, including the early returns inside the
                // transaction block.
                if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
            }
        }
    }
}
