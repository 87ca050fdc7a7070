/*
 * Saves a JIT transport bill and a JIT transfer bill, each as one header row plus its detail rows
 * inside a single SQL Server transaction. Each method opens its own connection and starts a
 * transaction, then hands that transaction and connection to a header DAL object and a detail DAL
 * object. It inserts the header first to get the bill number, stamps that number and the header's
 * TheirRange onto every detail row, writes the details, then commits. Any failure rolls back both
 * writes and rethrows, and the connection is disposed on every path.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    //JIT运输费用账单
    public class BLLJitBill:CommonClass
    {
        //新增JIT账单
        public string UpdateJitBill(DataSet ds)
        {
            // Stays null until BeginTransaction runs, so the catch block checks it before
            // rolling back.
            SqlTransaction objSqlTransaction = null;//声明事务变量
            SqlConnection objSqlConnection = null;
            string sReturnCode = "";
            try
            {
                //创建初始化SqlConnection对象
                objSqlConnection = new SqlConnection(SQLHelper.SQLConnectionString);
                //判断是否已经打开SqlConnection对象连接,
                if (objSqlConnection.State != System.Data.ConnectionState.Open)
                {
                    objSqlConnection.Open();
                }
                //完成事务变量的初始化
                objSqlTransaction = objSqlConnection.BeginTransaction();
                //更新主表
                using (SqlTransaction myTran = objSqlTransaction)//using会在适当的时候自动地调用事务的Dispose方法
                {
                    //创建主表的数据连接对象
                    DALJitBill objJitBill = new DALJitBill(false, objSqlTransaction, objSqlConnection);
                    //创建主表明细的数据连接对象
                    DALJitBillDetails objJitBillDetails = new DALJitBillDetails(false, objSqlTransaction, objSqlConnection);
                    // Only the first header row is read, so an empty T_JitBillMain table throws
                    // here, before anything is written. The value is copied as-is, so a DBNull
                    // range becomes every detail's range too.
                    object oglTheirRange = ds.Tables["T_JitBillMain"].Rows[0]["TheirRange"];
                    //更新主表
                    sReturnCode = objJitBill.AddJitBill(ds.Tables["T_JitBillMain"]);
                    // The header insert must run before this loop because its returned bill number
                    // becomes each detail's BillNo. With no detail rows the loop does nothing and
                    // the detail update below receives a table with no rows.
                    foreach (DataRow dr in ds.Tables["T_JitBillDetails"].Rows)
                    {
                        dr["BillNo"] = sReturnCode;
                        dr["TheirRange"] = oglTheirRange;
                        // AcceptChanges first makes the row Unchanged, because DataRow.SetAdded
                        // only accepts an Unchanged row. SetAdded then marks it Added, so a
                        // row-state-driven update sees every row as an insert, even one that was
                        // loaded or already edited.
                        dr.AcceptChanges();
                        dr.SetAdded();
                    }
                    objJitBillDetails.UpdateJitDetails(ds.Tables["T_JitBillDetails"]);
                    // Commit sits inside the using block so it runs before the transaction is
                    // disposed; leaving the block without committing disposes the open
                    // transaction, which rolls it back.
                    objSqlTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // Once the using block has disposed the transaction, its Connection is null, so
                // this check skips a second rollback that would itself throw and hide the original
                // exception.
                if (objSqlTransaction != null && objSqlTransaction.Connection != null)
                {
                    objSqlTransaction.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (objSqlConnection != null)
                {
                    objSqlConnection.Dispose();
                }
            }
            return sReturnCode;
        }
        //JIT转运费用账单
        public string UpdateJitTransBill(DataSet ds)
        {
            SqlTransaction objSqlTransaction = null;//声明事务变量
            SqlConnection objSqlConnection = null;
            string sReturnCode = "";
            try
            {
                //创建初始化SqlConnection对象
                objSqlConnection = new SqlConnection(SQLHelper.SQLConnectionString);
                //判断是否已经打开SqlConnection对象连接,
                if (objSqlConnection.State != System.Data.ConnectionState.Open)
                {
                    objSqlConnection.Open();
                }
                //完成事务变量的初始化
                objSqlTransaction = objSqlConnection.BeginTransaction();
                //更新主表
                using (SqlTransaction myTran = objSqlTransaction)//using会在适当的时候自动地调用事务的Dispose方法
                {
                    //创建主表的数据连接对象
                    DALJitTransBill objJitBill = new DALJitTransBill(false, objSqlTransaction, objSqlConnection);
                    //创建主表明细的数据连接对象
                    DALJitTransBillDetails objJitBillDetails = new DALJitTransBillDetails(false, objSqlTransaction, objSqlConnection);
                    // Mirrors UpdateJitBill step for step, reading and writing the T_JitTransBill
                    // tables through the transfer DAL classes; again an empty header table throws
                    // before any write.
                    object oglTheirRange = ds.Tables["T_JitTransBillMain"].Rows[0]["TheirRange"];
                    //更新主表
                    sReturnCode = objJitBill.AddJitBill(ds.Tables["T_JitTransBillMain"]);
                    foreach (DataRow dr in ds.Tables["T_JitTransBillDetails"].Rows)
                    {
                        dr["BillNo"] = sReturnCode;
                        dr["TheirRange"] = oglTheirRange;
                        dr.AcceptChanges();
                        dr.SetAdded();
                    }
                    objJitBillDetails.UpdateJitDetails(ds.Tables["T_JitTransBillDetails"]);
                    objSqlTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                if (objSqlTransaction != null && objSqlTransaction.Connection != null)
                {
                    objSqlTransaction.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (objSqlConnection != null)
                {
                    objSqlConnection.Dispose();
                }
            }
            // Returns the number the transfer header insert produced, which the detail rows in the
            // caller's DataSet now also carry in BillNo.
            return sReturnCode;
        }
    }
}
