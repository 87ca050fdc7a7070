/*
 * Reads and writes dispatch main-table records held in a DataSetAttemperVehicleMain typed dataset.
 * SelectAttemperVehicleMain fills its T_attemperVehicleMain table from the v_T_attemperVehicleMain
 * view, either a page at a time or in full with an appended filter. UpdateFeeInfo runs the fee
 * procedure once per loaded row, passing that row's route, carrier, vehicle and date columns.
 * UpdateAttemperVehicleMain wraps an audit in a transaction. It checks only the first row's state,
 * and when that row is Modified it hands the table to UpdateAttemperVehicleMainCheck, whose
 * procedure receives the code, check-flag and checker columns.
 */
using System;
using MODEL;
using System.Data.SqlClient;
using System.Data;
using MODEL.PublicControl;

namespace DAL
{
    public class BAttemperVehicleMain : CommonClass
    {
        /// <summary>
        /// 接口用SOAP头声明
        /// </summary>
        private HeaderAuthentication mSoapHead;
        /// <summary>
        /// 查询调度费用主表
        /// </summary>
        /// <returns>调度费用主表</returns>
        public DataSetAttemperVehicleMain SelectAttemperVehicleMain(SelectPaginationParameter parameter)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();

            try
            {
                // A null argument is replaced by a default parameter object, so the branch below
                // then depends on that default's IsNotPagination value.
                if (parameter == null)
                    parameter = new SelectPaginationParameter();

                // IsNotPagination false means paged: the view name and the typed table name are
                // set on the parameter and the paged result is merged. True loads every matching
                // row.
                if (!parameter.IsNotPagination)
                {
                    parameter.StrTableName = "v_T_attemperVehicleMain";
                    parameter.StrDsTablename = "T_attemperVehicleMain";
                    ds.Merge(SelectPagination(parameter));
                }
                else
                {
                    // WHERE 1=1 lets any condition be appended unchanged, so StrSqlSelectCondition
                    // must itself start with a space and a connector. For example, " AND
                    // Field='x'" gives "... WHERE 1=1 AND Field='x'". A null or empty condition
                    // selects the whole view.
                    string strSelect = "SELECT * FROM v_T_attemperVehicleMain WHERE 1=1";
                    if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Equals(""))
                        strSelect += parameter.StrSqlSelectCondition;

                    // Merge matches tables by name, so passing T_attemperVehicleMain is what lands
                    // the rows in the typed table of ds.
                    ds.Merge(ExecuteDataSet(strSelect, "T_attemperVehicleMain"));
                }
            }
            catch (Exception e)
            {
                throw e;
            }


            return ds;
        }

        /// <summary>
        /// 将调度单审核
        /// </summary>
        /// <param name="attemperVehicleCode">调度单单号</param>
        private void AuditAttemperVehicleMain(string attemperVehicleCode)
        {
        }

        /// <summary>
        /// 根据始发、配载、到达、中转、运输类型、车厢类型车型， 获取汽运月重货价
        /// </summary>
        /// <param name="ds"></param>
        public void UpdateFeeInfo(DataSetAttemperVehicleMain ds)
        {

            try
            {
                // Each row gets one procedure call, in row order. An exception at any row stops
                // the loop there, and the rows before it have already been sent.
                foreach (DataRow dr in ds.T_attemperVehicleMain.Rows)
                {
                    SqlCommand sqlCommand = new SqlCommand();
                    sqlCommand.CommandText = "P_Fee_Update_Link";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    // Several parameter names differ from their source columns: @TrackCompanyCode
                    // takes TransportCompanyCode, @QuoteType takes Vehicle_Kind and @CarType takes
                    // BalanceCarTpye. Each named column must exist in the table, or the row
                    // indexer throws and the loop ends.
                    sqlCommand.Parameters.AddWithValue("@AttemperVehicleCode", dr["AttemperVehicleCode"]);
                    sqlCommand.Parameters.AddWithValue("@TransType", dr["TransType"]);
                    sqlCommand.Parameters.AddWithValue("@TrackCompanyCode", dr["TransportCompanyCode"]);
                    sqlCommand.Parameters.AddWithValue("@QuoteType", dr["Vehicle_Kind"]);
                    sqlCommand.Parameters.AddWithValue("@QuoteCcyCode", dr["Currency"]);
                    sqlCommand.Parameters.AddWithValue("@ComputeVehicleDate", dr["ComputeVehicleDate"]);
                    sqlCommand.Parameters.AddWithValue("@BeginCityCode", dr["beginCityCode"]);
                    sqlCommand.Parameters.AddWithValue("@EndCityCode", dr["endcityCode"]);
                    sqlCommand.Parameters.AddWithValue("@BeginAddrCode", dr["StartAreaCode"]);
                    sqlCommand.Parameters.AddWithValue("@EndAddrCode", dr["EndAreaCode"]);
                    sqlCommand.Parameters.AddWithValue("@RouterAddrCode", dr["TransferAreaCode"]);
                    sqlCommand.Parameters.AddWithValue("@CarType", dr["BalanceCarTpye"]);
                    sqlCommand.Parameters.AddWithValue("@AttemperType", dr["AttemperType"]);
                    this.ExecuteNonQuery(sqlCommand);




                }
            }
            catch (Exception e)
            {
                // Callers get a new Exception carrying only the original message, not its type.
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// 调度单主表的审核操作
        /// </summary>
        /// <param name="dsMain"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain UpdateAttemperVehicleMain(DataSetAttemperVehicleMain dsMain)
        {
            DataSetAttemperVehicleMain dsDataSetAMain = new DataSetAttemperVehicleMain();

            // The connection is opened here and closed in finally, whether the audit commits,
            // fails or throws.
            SqlConnection conn = new SqlConnection(SQLHelper.SQLConnectionString);
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            SqlTransaction SqlTran = null;
            SqlTran = conn.BeginTransaction();

            try
            {
                using (SqlTran)
                {                    
                    // Only row 0 decides the path. An empty table makes this line throw, which the
                    // catch turns into a rollback and rethrow.
                    DataRowState rowStateMain = dsMain.T_attemperVehicleMain.Rows[0].RowState;

                    // Any state other than Modified runs nothing, and the empty transaction is
                    // committed.
                    if (rowStateMain != DataRowState.Modified)
                    {
                    }
                    //调用主表更新方法
                    else if (this.UpdateAttemperVehicleMainCheck(dsMain.T_attemperVehicleMain) == false)
                    {
                        // A false result from the audit update becomes this coded exception, which
                        // leads to the rollback below.
                        throw new Exception("EX0_HT0021:审核操作失败！");
                    }
                    
                    SqlTran.Commit();

                    // Success returns null, so the caller receives no dataset back.
                    return null;
                }
            }
            catch (Exception e)
            {
                // A committed or rolled-back SqlTransaction reports a null Connection, so this
                // guard calls Rollback only while the transaction is still pending.
                if (SqlTran.Connection != null)
                {
                    SqlTran.Rollback();
                }
                throw e;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 将调度单审核
        /// </summary>
        /// <param name="dt">数据集DataTable</param>
        /// <returns>true：成功；false：失败</returns>
        public bool UpdateAttemperVehicleMainCheck(DataTable dt)
        {
            // Builds the audit procedure command; its three parameters are filled per row through
            // SourceColumn from the AttemperVehicleCode, BlanceCheck and BlanceMan columns. The
            // command goes in DBUpdate's third argument, with null in the second and fourth, and
            // DBUpdate's bool is returned unchanged.
            SqlCommand sqlCommandCheck = new SqlCommand();
            sqlCommandCheck.CommandText = "P_subAttemperVehicleMain_Audit";
            sqlCommandCheck.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection paras = sqlCommandCheck.Parameters;
            paras.Add(new SqlParameter("@AttemperVehicleCode", System.Data.DbType.AnsiString));
            paras["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";
            paras.Add(new SqlParameter("@BlanceCheck", System.Data.DbType.AnsiString));
            paras["@BlanceCheck"].SourceColumn = "BlanceCheck";
            paras.Add(new SqlParameter("@BlanceMan", System.Data.DbType.AnsiString));
            paras["@BlanceMan"].SourceColumn = "BlanceMan";
            return this.DBUpdate(dt, null, sqlCommandCheck, null);
        }
    }
}
