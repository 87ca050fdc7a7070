/*
 * Inserts a cost rebate bill and writes its new bill number onto the matching rows of
 * T_OperateCostCharge, all in one SQL Server transaction. DALCostRerecoverBill inserts the bill
 * rows on this method's connection and transaction, and then one batched text command updates the
 * charge rows. Commit runs only after both steps succeed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace DAL
{
    /// <summary>
    /// 三期费用返还单
    /// </summary>
    public class BLLCostRerecoverBill : CommonClass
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
                // The connection is created and opened here, and the finally block closes it on
                // success and on failure.
                myConnection = new SqlConnection(SQLHelper.SQLConnectionString);
                if (myConnection.State != ConnectionState.Open)
                {
                    myConnection.Open();
                }

                myTransaction = myConnection.BeginTransaction();
                using (myTransaction)
                {
                    // The DAL object gets this transaction and connection, so its insert is
                    // covered by the same commit or rollback.
                    DALCostRerecoverBill dalCostRerecoverBill = new DALCostRerecoverBill(false, myTransaction, myConnection);
                    //插入三期费用返还单
                    newbillno = dalCostRerecoverBill.AddCostRerecoverBill(ds.Tables["T_SumOperateCostRerecoverBill"]);
                    
                    //修改三期费用明细
                    string strsql = "";
                    // Reading Rows[0] throws when T_OperateCostCharge has no rows, and that goes
                    // to the catch block after the bill is already inserted.
                    string suppcode = ds.Tables["T_OperateCostCharge"].Rows[0]["SuppCode"].ToString();
                    SqlCommand cmd = new SqlCommand();
                    int rowIndex = 0;
                    foreach (DataRow dr in ds.Tables["T_OperateCostCharge"].Rows)
                    {
                        // Each row appends its own UPDATE, with parameter names that end in the
                        // row index. Two rows give @BillCode0/@ItmCode0 and @BillCode1/@ItmCode1,
                        // and every statement shares @BillNO.
                        strsql = strsql + System.Environment.NewLine + string.Format(@"Update T_OperateCostCharge SET [BillNO]=@BillNO WHERE BillCode =@BillCode{0} AND ItmCode =@ItmCode{0} ", rowIndex);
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
                    cmd.ExecuteNonQuery();

                    myTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rollback runs only while the transaction still has a connection. The exception
                // is then thrown again to the caller.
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
            // Returns the number read back from the inserted bill, or an empty string when the
            // insert reported false.
            return newbillno;
        }
    }
}
