/*
 * Loads bill headers from T_SumOperateCostPayAbleBill, with their detail rows from
 * T_SumOperateCostPayAbleInfo, into one DataSet, and writes the audit fields of a single bill
 * back. The select runs two queries in order: first the header query, then a detail query whose
 * BillNO list is built from the header rows just loaded.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using MODEL.PublicControl;
namespace DAL
{
    /// <summary>
    /// 营运其它成本暂付清单--DAL层
    /// </summary>
    public class DALSumOperateCostPayAbleBill : CommonClass
    {
        /// <summary>
        /// 查询营运成本清单
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectSumOperateCostPayAbleBill(SelectPaginationParameter parameter)
        {
            DataSet retDs = new DataSet();
            try
            {
                string sqlHeader = @"select * from T_SumOperateCostPayAbleBill where 1=1 ";

                if (parameter != null)
                {
                    // The caller's condition text is appended after "where 1=1", so it has to
                    // start with a connector such as AND; a null parameter returns every header
                    // row.
                    sqlHeader += parameter.StrSqlSelectCondition;
                }
                sqlHeader += " ORDER BY TheirRange";
                retDs.Merge(ExecuteDataSet(sqlHeader, "T_SumOperateCostPayAbleBill"));

                //选出所有的暂付清单
                string strSqlInfo = " select * from T_SumOperateCostPayAbleInfo where 1=1 And BillNO in (''";
                // The IN list opens with an empty string literal, so it stays valid when no header
                // rows came back. For bills A1 and B'2 it becomes in ('','A1','B''2'), with each
                // quote doubled.
                foreach (DataRow dr in retDs.Tables[0].Rows)
                {
                    strSqlInfo += ",'" + dr["BillNO"].ToString().Replace("'", "''") + "'";
                }
                strSqlInfo += ")";

                // The first Merge created Tables[0] for the headers; the detail rows arrive as a
                // second table named T_SumOperateCostPayAbleInfo.
                retDs.Merge(ExecuteDataSet(strSqlInfo, "T_SumOperateCostPayAbleInfo"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retDs;
        }

        #region 审核对账单
        /// <summary>
        /// 审核对账单
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataSet CheckSumOperateCostPayAbleBill(DataSet ds)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            
            if (conn != null && conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            try
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "update T_SumOperateCostPayAbleBill set " +
                                     "[IsAuditing] = @IsAuditing " +
                                     ",[AuditingDate] = @AuditingDate" +
                                     ",[Auditor] = @Auditor where BillNO = @BillNO";
                // Only the first row of the first table is read, and the update is keyed on its
                // BillNO. A DBNull AuditingDate turns into an empty string, which
                // Convert.ToDateTime rejects with a FormatException.
                sqlCmd.Parameters.AddWithValue("@IsAuditing", ds.Tables[0].Rows[0]["IsAuditing"].ToString());
                sqlCmd.Parameters.AddWithValue("@AuditingDate", Convert.ToDateTime(ds.Tables[0].Rows[0]["AuditingDate"].ToString()));
                sqlCmd.Parameters.AddWithValue("@Auditor", ds.Tables[0].Rows[0]["Auditor"].ToString());
                sqlCmd.Parameters.AddWithValue("@BillNO", ds.Tables[0].Rows[0]["BillNO"].ToString());
                DALL.ExecuteNonQuery(sqlCmd);
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                conn.Dispose();
            }

            // The method returns null on success; a failure shows up only as the rethrown
            // exception.
            return null;
        }

        #endregion

        private SQLHelper DALL = new SQLHelper();
    }
}
