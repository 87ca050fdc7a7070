/*
 * Creates an other-pay bill and links existing payable records to it in one transaction. The DAL
 * object inserts the bill header and returns its bill number. That number is written into the
 * caller's T_OperateCostOtherPayAbleInfo rows in memory and, through one parameterized UPDATE,
 * into the matching database rows for the first row's supplier. A failure rolls everything back
 * and rethrows, and the connection is closed in every case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    //其它代付款账单
    public class BLLOperateCostOtherPayBill :CommonClass
    {

        //新增其它代付款账单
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
                    //创建数据连接对象
                    DALOperateCostOtherPayBill objOperateCostPayBill = new DALOperateCostOtherPayBill(false, myTran, objSqlConnection);
                    sResult = objOperateCostPayBill.AddOperateCostPayBill(ds.Tables["T_OperateCostOtherPayAbleBill"]);
                    // The supplier is taken from the first info row only, so an empty table throws
                    // here, and info rows for any other supplier are left unlinked by the UPDATE.
                    string BillCodes = ""; string sSuppCode = ds.Tables["T_OperateCostOtherPayAbleInfo"].Rows[0]["SuppCode"].ToString();
                    List<string> lstBillCodes = new List<string>();
                    //更改列的值为账单号
                    foreach (DataRow dr in ds.Tables["T_OperateCostOtherPayAbleInfo"].Rows)
                    {
                        dr["BILLNO"] = sResult;
                        // Builds one placeholder per row instead of embedding codes in the SQL.
                        // With three rows BillCodes becomes "@Code0,@Code1,@Code2," and the list
                        // holds the three codes at matching indexes, since Count is read before
                        // each Add.
                        BillCodes = BillCodes + "@Code" + lstBillCodes.Count + ",";
                        lstBillCodes.Add(dr["BillCode"].ToString());
                    }
                    //更改单据的BillNo
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = myTran;
                    cmd.Connection = myTran.Connection;
                    // TrimEnd drops the trailing comma, so the example gives IN
                    // (@Code0,@Code1,@Code2); each placeholder is bound to its code in the loop
                    // below.
                    cmd.CommandText = string.Format("UPDATE [T_OperateCostOtherPayAbleInfo] SET [BillNO]=@BillNo WHERE [BillCode] IN ({0}) AND SuppCode=@SuppCode", BillCodes.TrimEnd(','));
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
                    objSqlConnection.Close();
                }
            }
            return sResult;
        }

    }

}
