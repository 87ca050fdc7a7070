/*
 * Creates a summed transport payable bill and stamps its number onto the summed info records it
 * covers, in one transaction. The DAL object inserts the header from T_SumOperateCostPayAbleBill
 * and returns the bill number. That number is written into the caller's
 * T_SumOperateCostPayAbleInfo rows and, by one parameterized UPDATE, into the matching database
 * rows for the first row's supplier. BillType "B" sends that UPDATE to the Collect table instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    //运输费用账单
    public class BLLOperateCostPayBillEdit : CommonClass
    {

        //新增运输费用账单
        public string UpdateOperateCostPayBill(DataSet ds)
        {
            SqlTransaction objSqlTransaction = null;//声明事务变量
            SqlConnection objSqlConnection = null;
            string sResult = string.Empty;
            try
            {
                //创建初始化SqlConnection对象
                objSqlConnection = new SqlConnection(SQLHelper.SQLConnectionString);
                //判断是否已经打开SqlConnection对象连接
                if (objSqlConnection.State != System.Data.ConnectionState.Open)
                {
                    objSqlConnection.Open();
                }
                //完成事务变量的初始化
                objSqlTransaction = objSqlConnection.BeginTransaction();
                using (SqlTransaction myTran = objSqlTransaction)
                {
                    //创建T_OperateCostPayAbleBill数据连接对象
                    DALOperateCostPayBillEdit objOperateCostPayBill = new DALOperateCostPayBillEdit(false, myTran, objSqlConnection);
                    sResult = objOperateCostPayBill.AddOperateCostPayBill(ds.Tables["T_SumOperateCostPayAbleBill"]);
                    // An empty T_SumOperateCostPayAbleInfo table throws here, after the header
                    // insert, so the transaction rolls that insert back.
                    string BillCodes = ""; string sSuppCode = ds.Tables["T_SumOperateCostPayAbleInfo"].Rows[0]["SuppCode"].ToString();
                    List<string> lstBillCodes = new List<string>();
                    //更改列的值为账单号
                    foreach (DataRow dr in ds.Tables["T_SumOperateCostPayAbleInfo"].Rows)
                    {
                        dr["BILLNO"] = sResult;
                        // With two rows this yields "@Code0,@Code1," and a list of two codes;
                        // TrimEnd below removes the trailing comma for the IN list.
                        BillCodes = BillCodes + "@Code" + lstBillCodes.Count + ",";
                        lstBillCodes.Add(dr["BillCode"].ToString());
                    }
                    //更改单据的BillNo
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = myTran;
                    cmd.Connection = myTran.Connection;
                    cmd.CommandText = string.Format("UPDATE [T_SumOperateCostPayAbleInfo] SET [BillNO]=@BillNo WHERE [BillCode] IN ({0}) AND SuppCode=@SuppCode", BillCodes.TrimEnd(','));
                    // BillType must be set, since ToString on a missing property throws. Any value
                    // but "B", including "C", keeps the T_SumOperateCostPayAbleInfo statement.
                    if (ds.ExtendedProperties["BillType"].ToString() == "B")
                    {
                        cmd.CommandText = string.Format("UPDATE [T_SumOperateCostPayAbleInfoCollect] SET [BillNO]=@BillNo WHERE [BillCode] IN ({0}) AND SuppCode=@SuppCode", BillCodes.TrimEnd(','));
                    }
                    cmd.Parameters.AddWithValue("@BillNo", sResult);
                    cmd.Parameters.AddWithValue("@SuppCode", sSuppCode);
                    for (int iIndex = 0; iIndex < lstBillCodes.Count; iIndex++)
                    {
                        cmd.Parameters.AddWithValue("@Code" + iIndex, lstBillCodes[iIndex]);
                    }
                    cmd.ExecuteNonQuery();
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
                    // Dispose also closes the connection, so no separate Close is needed.
                    objSqlConnection.Dispose();
                }
            }
            return sResult;
        }

    }

}
