/*
 * Creates a transport payable bill and stamps its number onto the records it covers, in one
 * transaction. The DataSet's BillType extended property picks the source rows and the target
 * table. "C" reads IDs from the V_Balance_ToExcel_OperationCost_All_ct rows, takes the supplier
 * from the bill table and updates T_attemperPayMoneyMain by ID. "B" updates
 * T_OperateCostPayAbleInfoCollect, and any other value updates T_OperateCostPayAbleInfo, both by
 * BillCode from the info rows. The header insert runs first because its bill number feeds both the
 * in-memory rows and the UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    //运输费用账单
    public class BLLOperateCostPayBill :CommonClass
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
                    DALOperateCostPayBill objOperateCostPayBill = new DALOperateCostPayBill(false, myTran, objSqlConnection);
                    sResult = objOperateCostPayBill.AddOperateCostPayBill(ds.Tables["T_OperateCostPayAbleBill"]);
                    string BillCodes = ""; 
                    List<string> lstBillCodes = new List<string>();
                    string sSuppCode = "";
                    // BillType must be present: a missing property makes ToString throw, and the
                    // header insert is then rolled back. Only the first row's supplier is used, so
                    // the chosen table needs at least one row.
                    if (ds.ExtendedProperties["BillType"].ToString() == "C")
                    { sSuppCode = ds.Tables["T_OperateCostPayAbleBill"].Rows[0]["SuppCode"].ToString(); }
                    else { sSuppCode = ds.Tables["T_OperateCostPayAbleInfo"].Rows[0]["SuppCode"].ToString(); }
                    //更改列的值为账单号
                    if (ds.ExtendedProperties["BillType"].ToString() == "C")
                    {
                        foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_All_ct"].Rows)
                        {
                            dr["BILLNO"] = sResult;
                            // Placeholders are built alongside the list, so @Code{n} lines up with
                            // list index n; for "C" the values are IDs, otherwise bill codes.
                            BillCodes = BillCodes + "@Code" + lstBillCodes.Count + ",";
                            lstBillCodes.Add(dr["ID"].ToString());
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in ds.Tables["T_OperateCostPayAbleInfo"].Rows)
                        {
                            dr["BILLNO"] = sResult;
                            BillCodes = BillCodes + "@Code" + lstBillCodes.Count + ",";
                            lstBillCodes.Add(dr["BillCode"].ToString());
                        }
                    }
                    //更改单据的BillNo
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = myTran;
                    cmd.Connection = myTran.Connection;
                    // This default text is kept for any BillType other than "B" or "C"; the two
                    // branches below replace it wholesale, reusing the same placeholder list.
                    cmd.CommandText = string.Format("UPDATE [T_OperateCostPayAbleInfo] SET [BillNO]=@BillNo WHERE [BillCode] IN ({0}) AND SuppCode=@SuppCode", BillCodes.TrimEnd(','));

                    if (ds.ExtendedProperties["BillType"].ToString() == "B")
                    {
                        cmd.CommandText = string.Format("UPDATE [T_OperateCostPayAbleInfoCollect] SET [BillNO]=@BillNo WHERE [BillCode] IN ({0}) AND SuppCode=@SuppCode", BillCodes.TrimEnd(','));
                    }
                    else if (ds.ExtendedProperties["BillType"].ToString() == "C")
                    {
                        // This statement matches rows by ID rather than BillCode, so here the
                        // placeholders carry the IDs gathered from the view rows.
                        cmd.CommandText = string.Format("UPDATE [T_attemperPayMoneyMain] SET [BillNO]=@BillNo WHERE [ID] IN ({0}) AND [SuppCode]=@SuppCode ", BillCodes.TrimEnd(','));
                    }
                    cmd.Parameters.AddWithValue("@BillNo", sResult);
                    cmd.Parameters.AddWithValue("@SuppCode", sSuppCode);
                    for (int iIndex = 0; iIndex < lstBillCodes.Count; iIndex++)
                    {
                        cmd.Parameters.AddWithValue("@Code" + iIndex, lstBillCodes[iIndex]);
                    }
                    // The affected-row count is not checked, so codes that match no row still let
                    // the bill commit.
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
