/*
 * Reads outsourced-vehicle fee records from the V_transVehicle_Out_Money view, clears the
 * outsourcing flag and fee on the vehicles of a dispatch order, and writes audit or reverse-audit
 * changes back through a stored procedure. The two query methods share one SQLHelper field. The
 * audit method opens its own connection and lets a SqlDataAdapter call the procedure once for each
 * changed row of the typed dataset. Errors in all three methods are rethrown to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class DAlTransVehicleOutMoney : CommonClass
    {
        /// <summary>
        /// Shared helper used by the first two methods; CheckTransVehicle_Out_Money does not use
        /// it.
        /// </summary>
        SQLHelper DALL = new SQLHelper();

        /// <summary>
        /// 查询车辆/外调费
        /// </summary>
        /// <returns></returns>
        public DataSet SelectTransVehicle_Out_Money(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // With paging off, the whole view is read using the caller's condition string;
                // otherwise the helper does the paging.
                if (parameter.IsNotPagination)
                {
                    SqlCommand selectCommand = new SqlCommand();
                    // The always-true 1=1 lets the appended condition, which is raw SQL text,
                    // begin with AND.
                    String selectConmandText = "SELECT * from V_transVehicle_Out_Money  where 1=1";
                    if (parameter != null)
                        selectConmandText += parameter.StrSqlSelectCondition;
                    selectCommand.CommandText = selectConmandText;
                    selectCommand.CommandType = CommandType.Text;
                    string[] srcTables = new string[] { "V_transVehicle_Out_Money" };
                    ds.Merge(DALL.SelectDataSet(selectCommand, srcTables));
                }
                else
                {
                    // The view is set as both the queried table and the result table name, and
                    // this changes the caller's parameter object in place.
                    parameter.StrTableName = "V_transVehicle_Out_Money";
                    parameter.StrDsTablename = "V_transVehicle_Out_Money";
                    ds.Merge(DALL.SelectPagination(parameter));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// 清除调度单对应车辆的外调标记及外调费
        /// </summary>
        /// <returns></returns>
        public MODEL.DataSetTransVehicleOutMoney CheckTrans(string dispatchingCode)
        {
            MODEL.DataSetTransVehicleOutMoney ds = new MODEL.DataSetTransVehicleOutMoney();
            try
            {
                // Sets isloan to false and loanfee to NULL on every row whose DispatchingCode
                // matches; a null code is sent as DBNull.
                string strSql = "UPDATE T_attemperPlantVehicleMain SET isloan='false',loanfee=null where DispatchingCode = @DispatchingCode";
                System.Data.SqlClient.SqlCommand selectCommand = new SqlCommand();
                selectCommand.CommandText = strSql;
                selectCommand.CommandType = CommandType.Text;
                selectCommand.Parameters.AddWithValue("@DispatchingCode", (object)dispatchingCode ?? DBNull.Value);
                string[] srcTables = new string[] { "T_attemperPlantVehicleMain" };
                // The update is run through the helper's dataset query, and any tables it returns
                // are merged into the typed dataset.
                ds.Merge(DALL.SelectDataSet(selectCommand, srcTables));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// 外调费审核/反审核
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public System.Data.DataSet CheckTransVehicle_Out_Money(MODEL.DataSetTransVehicleOutMoney ds)
        {
            // The connection is opened before the try block, so a failure to open skips the
            // finally; once it is open, finally closes it.
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = SQLHelper.SQLConnectionString;
            myConnection.Open();
            try
            {
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                myCommand.CommandText = "P_TransVehicle_Out_Money_Auditing";
                myCommand.CommandType = CommandType.StoredProcedure;
                // Each parameter's SourceColumn names a column of the same name, so the adapter
                // fills in its value from each modified row when Update runs.
                myCommand.Parameters.AddWithValue("@AttemperVehicleCode", DbType.AnsiString);
                myCommand.Parameters["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";
                myCommand.Parameters.AddWithValue("@LoanFeeAuditor", DbType.AnsiString);
                myCommand.Parameters["@LoanFeeAuditor"].SourceColumn = "LoanFeeAuditor";
                myCommand.Parameters.AddWithValue("@LoanFeeAuditingDate", DbType.AnsiString);
                myCommand.Parameters["@LoanFeeAuditingDate"].SourceColumn = "LoanFeeAuditingDate";
                myCommand.Parameters.AddWithValue("@LoanFeeDate", DbType.DateTime);
                myCommand.Parameters["@LoanFeeDate"].SourceColumn = "LoanFeeDate";
                myCommand.Parameters.AddWithValue("@LoanFeeAuditor_ren", DbType.AnsiString);
                myCommand.Parameters["@LoanFeeAuditor_ren"].SourceColumn = "LoanFeeAuditor_ren";
                myCommand.Parameters.AddWithValue("@LoanSeparateScale", DbType.Decimal);
                // Only the first row's LoanFeeAuditor decides between audit and reverse audit, and
                // that one LoanSeparateScale value is sent for every row updated.
                if (ds.V_transVehicle_Out_Money.Rows[0]["LoanFeeAuditor"].ToString() == "Y")//外调费审核
                {
                    myCommand.Parameters["@LoanSeparateScale"].Value = ds.ExtendedProperties["loanSeparateScale"];
                }
                else//外调费反审核
                {
                    // Reverse audit always sends the fixed value 0.96.
                    myCommand.Parameters["@LoanSeparateScale"].Value = 0.96;
                }
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                myDataAdapter.UpdateCommand = myCommand;
                // Update calls the procedure once for each modified row; if no row was modified it
                // returns 0, and the error matching the first row's flag is thrown.
                if (myDataAdapter.Update(ds.V_transVehicle_Out_Money) < 1)
                {
                    if (ds.V_transVehicle_Out_Money.Rows[0]["LoanFeeAuditor"].ToString() == "Y")//外调费审核
                        throw (new Exception("EX0_HT0023:审核操作失败！"));
                    else                        //外调费反审核
                        throw (new Exception("EX0_HT0024:反审核操作失败！"));
                }
            }
            catch (Exception ex)
            {

                // The exception is rethrown; the finally block still closes the connection.
                throw ex;
            }
            finally
            {
                myConnection.Close();
            }
            // Always returns null, so callers learn of failure only through the exceptions above.
            return null;

        }



    }
}
