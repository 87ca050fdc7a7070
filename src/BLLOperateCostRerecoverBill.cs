/*
 * Inserts a rebate bill for self-run business costs and sets its new bill number on the matching
 * rows of T_OperateCostCharge_2015, all in one SQL Server transaction. DALOperateCostRerecoverBill
 * inserts the bill from the T_OperateCostRerecoverBill table. A batched text command then updates
 * the charge rows, and commit runs last.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace DAL
{
    /// <summary>
    /// 自主营业务费用返还单
    /// </summary>
    public class BLLOperateCostRerecoverBill : CommonClass
    {
        /// <summary>
        /// 通过外部传入语句 进行事务提交
        /// </summary>
        public string UpdateCostRerecoverBill(DataSet ds)
        {
            SqlTransaction myTransaction = null;
            SqlConnection myConnection = null;
            string newbillno = "";
            try
            {
                // Opened here and closed in finally, whatever the outcome.
                myConnection = new SqlConnection(SQLHelper.SQLConnectionString);
                if (myConnection.State != ConnectionState.Open)
                {
                    myConnection.Open();
                }

                myTransaction = myConnection.BeginTransaction();
                using (myTransaction)
                {
                    // The DAL object is given the open transaction and connection, so the bill
                    // insert commits or rolls back together with the charge updates.
                    DALOperateCostRerecoverBill dalCostRerecoverBill = new DALOperateCostRerecoverBill(false, myTransaction, myConnection);
                    //插入自主营业务费用返还单
                    newbillno = dalCostRerecoverBill.AddCostRerecoverBill(ds.Tables["T_OperateCostRerecoverBill"]);
                    
                    //修改费用明细
                    string strsql = "";
                    // Throws when T_OperateCostCharge has no rows. The catch block then handles
                    // the already inserted bill.
                    string suppcode = ds.Tables["T_OperateCostCharge"].Rows[0]["SuppCode"].ToString();
                    SqlCommand cmd = new SqlCommand();
                    int rowIndex = 0;
                    foreach (DataRow dr in ds.Tables["T_OperateCostCharge"].Rows)
                    {
                        // Rows become one multi-statement batch, each with parameters suffixed by
                        // its index. Three rows use suffixes 0, 1 and 2, and all of them share the
                        // single @BillNO.
                        strsql = strsql + System.Environment.NewLine + string.Format(@"Update T_OperateCostCharge_2015 SET [BillNO]=@BillNO WHERE BillCode =@BillCode{0} AND ItmCode =@ItmCode{0} ", rowIndex);
                        cmd.Parameters.Add("@BillCode" + rowIndex, SqlDbType.VarChar).Value = dr["BillCode"].ToString();
                        cmd.Parameters.Add("@ItmCode" + rowIndex, SqlDbType.VarChar).Value = dr["ItmCode"].ToString();
                        rowIndex++;
                    }
                    cmd.Parameters.Add("@BillNO", SqlDbType.VarChar).Value = newbillno;
                    cmd.CommandTimeout = 50;
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = myTransaction;
                    cmd.Connection = myTransaction.Connection;
                    cmd.CommandText = strsql;
                    // Sends every UPDATE in one round trip, within a 50-second command timeout.
                    cmd.ExecuteNonQuery();

                    myTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rolls back only if the transaction still has a connection, then rethrows.
                if (myTransaction != null && myTransaction.Connection != null)
                {
                    myTransaction.Rollback();
                }
                throw (ex);
            }
            finally
            {
                if (myConnection != null)
                {
                    myConnection.Close();
                }
            }
            // Returns an empty string when AddCostRerecoverBill reported no success.
            return newbillno;
        }
    }
}
