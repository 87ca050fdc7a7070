/*
 * Reads, builds and saves account-checking orders (对账单): a main table plus three child detail
 * tables tied together by AccountCode. Reading fills the main rows first, either unpaged or
 * through pagination, and then uses their AccountCode values to fetch the child rows. Saving
 * writes the main row and then the child tables inside one SQL transaction. Before the child
 * tables are written, SetChildKeyUnion copies each main row's AccountCode into its matching child
 * rows. UpdateAccountCheckingOrder, UpdateShortTranFee and CheckAccountCheckingOrder return null
 * on success and return the data set on failure, instead of throwing.
 */
using System;
using System.Linq;
using MODEL;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Data-access class for account-checking orders; ExecuteDataSet, SelectPagination and
    /// ExecuteNonQuery are inherited from CommonClass.
    /// </summary>
    public class BBalanceAccountCheckingOrder : CommonClass
    {
        /// <summary>
        /// 获取对账单数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataSet SelectAccountCheckingOrder(MODEL.PublicControl.SelectPaginationParameter param)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand dbCommand = new SqlCommand();
                // The "where 1=1" lets caller conditions, which begin with AND, be appended
                // without checking whether a WHERE clause already exists.
                string strSqlSelect = "select * from V_Balance_AccountCheckingOrder_Main where 1=1 ";

                // param is read here before any null check, so callers must pass a non-null
                // parameter object.
                if (param.IsNotPagination)
                {
                    if (param != null)
                    {
                        strSqlSelect += param.StrSqlSelectCondition;
                    }
                    ds.Merge(this.ExecuteDataSet(strSqlSelect, "T_Balance_AccountCheckingOrder_Main"));
                }
                else
                {
                    // In the paged path, SelectPagination is told which view to read and what to
                    // name the result table, so both paths produce a table with the same name.
                    param.StrTableName = "V_Balance_AccountCheckingOrder_Main";
                    param.StrDsTablename = "T_Balance_AccountCheckingOrder_Main";
                    ds.Merge(this.SelectPagination(param));     
                }
                
                // Each IN list opens with an empty-string literal so the SQL stays valid when no
                // main rows were found; for example, codes A1 and B2 give "AccountCode in
                // ('','A1','B2')".
                string strSqlChild = " select * from V_Balance_AccountCheckingOrder_Details where 1=1 And AccountCode in (''";
                string strSqlChild1 = " select * from V_Balance_AccountCheckingOrder_ZGDetails where 1=1 And AccountCode in (''";
                // Unlike the other two child queries, DB details are read straight from the table
                // rather than from a view.
                string strSqlChild2 = "select * from T_Balance_AccountCheckingOrder_DBDetails where 1=1 And AccountCode in (''";
                string strSqlChild3 = " AND AccountCode in (''";
                // Tables[0] is the main table because it was the first table merged into ds.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each single quote in a code is doubled so the value stays inside its SQL
                    // string literal.
                    strSqlChild += ",'" + dr["AccountCode"].ToString().Replace("'", "''") + "'";
                    strSqlChild1 += ",'" + dr["AccountCode"].ToString().Replace("'", "''") + "'";

                    strSqlChild3 += ",'" + dr["AccountCode"].ToString().Replace("'", "''") + "'";
                    strSqlChild2 += ",'" + dr["AccountCode"].ToString().Replace("'", "''") + "'";
                }
                strSqlChild += ")";
                strSqlChild1 += ")";
                strSqlChild3 += ")";
                strSqlChild2 += ")";
                // The child results are merged under the table names used by the typed data set,
                // so that UpdateAccountCheckingOrder can read them back later.
                ds.Merge(this.ExecuteDataSet(strSqlChild, "T_Balance_AccountCheckingOrder_Details"));
                ds.Merge(this.ExecuteDataSet(strSqlChild1, "T_Balance_AccountCheckingOrder_ZGDetails"));
                ds.Merge(this.ExecuteDataSet(strSqlChild2, "T_Balance_AccountCheckingOrder_DBDetails"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 获取对账单数据Excel数据挂靠
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private DataSet SelectAccountCheckingOrderOutExcel_GuaKao(MODEL.PublicControl.SelectPaginationParameter param)
        {
            // The rows are assembled in the typed DataSetAccountCheckingOrder so that its tables
            // can be used by name; the result is then merged into a plain DataSet.
            DataSet ds = new DataSet();
            DataSetAccountCheckingOrder dataset = new DataSetAccountCheckingOrder();
            try
            {
                string strSqlSelect = "select * from T_BalanceCarValueAffirm where 1=1 ";

                if (param != null)
                {
                    strSqlSelect += param.StrSqlSelectCondition;
                }
                dataset.Merge(this.ExecuteDataSet(strSqlSelect, "T_BalanceCarValueAffirm"));

                // When the caller's filter matches no affirmation rows, no child query runs and an
                // empty DataSet is returned.
                if (dataset.T_BalanceCarValueAffirm.Rows.Count > 0)
                {
                    #region T_BalanceCarValueAffirm_Details

                    // The list starts with -1 so it is never empty; for example, RowIDs 5 and 9
                    // give " AND FatherRowID in (-1,5,9)".
                    string affirmID = " AND FatherRowID in (-1";
                    foreach (DataRow dr in dataset.T_BalanceCarValueAffirm.Rows)
                    {
                        affirmID += "," + dr["RowID"].ToString();
                    }
                    affirmID += ")";

                    #endregion

                    #region T_Balance_CancelAfterCerification_CreditFeeDetails

                    // Only the first affirmation row sets this filter. A HaveDate in mid-March
                    // gives TermDate from the first of March up to, but not including, the first
                    // of April. The row's FirstCarNumber is matched against either CarNumber or
                    // SecondCarNumber.
                    string where1 = " AND TermDate >= '" + Convert.ToDateTime(dataset.T_BalanceCarValueAffirm.Rows[0]["HaveDate"]).ToString("yyyy-MM-01") + "' AND TermDate < '"
                        + Convert.ToDateTime(dataset.T_BalanceCarValueAffirm.Rows[0]["HaveDate"]).AddMonths(1).ToString("yyyy-MM-01") + "' AND (CarNumber = '" + dataset.T_BalanceCarValueAffirm.Rows[0]["FirstCarNumber"].ToString().Replace("'", "''")
                        + "' OR  SecondCarNumber = '" + dataset.T_BalanceCarValueAffirm.Rows[0]["FirstCarNumber"].ToString().Replace("'", "''") + "')";

                    // The detail, deduction and reimbursement tables all use the same FatherRowID
                    // filter, so they hold rows for every affirmation row found.
                    strSqlSelect = " select * from T_BalanceCarValueAffirm_Details where 1=1 " + affirmID;
                    dataset.Merge(this.ExecuteDataSet(strSqlSelect, "T_BalanceCarValueAffirm_Details"));

                    strSqlSelect = " select * from T_Balance_DeductCalculation where 1=1 " + affirmID;
                    dataset.Merge(this.ExecuteDataSet(strSqlSelect, "T_Balance_DeductCalculation"));

                    // The view's rows are merged under the table name
                    // T_BalanceReimburseCalculation, which is the name the typed data set expects.
                    strSqlSelect = " select * from V_BalanceReimburseCalculation where 1=1 " + affirmID;
                    dataset.Merge(this.ExecuteDataSet(strSqlSelect, "T_BalanceReimburseCalculation"));

                    // Credit fee lines are taken only from parent credit-fee rows in the month and
                    // car window built above. Two named subjects are excluded.
                    strSqlSelect = " select * from V_CreditFeeDetails where 1=1 and Subject_Name Not in ('税前抵扣社保','安全互助基金') and FartherRowID in (Select RowID from T_Balance_CancelAfterCerification_CreditFee where 1=1 " + where1 + ")";
                    dataset.Merge(this.ExecuteDataSet(strSqlSelect, "T_Balance_CancelAfterCerification_CreditFeeDetails"));

                    // When credit fee lines exist, every affirmation row gets a check-off row for
                    // every fee line; for example, 2 affirmation rows and 3 fee lines give 6
                    // check-off rows.
                    if (dataset.Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dataset.T_BalanceCarValueAffirm.Rows)
                        {
                            foreach (DataRow d in dataset.Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"].Rows)
                            {
                                DataRow dr1 = dataset.T_BalanceCheckOffDetails.NewRow();
                                dr1["FatherRowID"] = dr["RowID"];
                                dr1["FeeName"] = d["Subject_Name"];
                                dr1["CheckOffFee"] = d["Price"];
                                dr1["Remark"] = d["Remark"];
                                dataset.T_BalanceCheckOffDetails.Rows.Add(dr1);
                            }
                        }
                    }
                    else
                    {
                        // When no credit fee lines exist, the subject list is used instead. It
                        // holds the subjects linked to the given form code, minus those whose
                        // ToExcel is 'N', ordered by Rank.
                        string sql = "SELECT DISTINCT  dbo.T_baseBalanceSubject_Info.Subject_Code, dbo.T_baseBalanceSubject_Info.Subject_Name, \r\n" +
                                      "                      dbo.T_baseBalanceSubject_Info.Subject_Id, dbo.T_baseBalanceSubject_Info.Subject_Type, dbo.T_baseBalanceSubject_Info.Rank, \r\n" +
                                      "                      dbo.T_baseBalanceSubject_Info.Currency_Type_Name, dbo.T_baseBalanceSubject_Info.ToExcel, \r\n" +
                                      "                      dbo.T_baseBalanceSubject_Info.Operation_Company_Code, dbo.T_baseBalanceSubject_Info.Sys_Company_Code\r\n" +
                                      "                        FROM         dbo.T_sysBalanceType INNER JOIN\r\n" +
                                      "                      dbo.T_sysFormAndBalanceTypeRelation ON \r\n" +
                                      "                      dbo.T_sysBalanceType.SysBalanceType = dbo.T_sysFormAndBalanceTypeRelation.SysBalanceType INNER JOIN\r\n" +
                                      "                      dbo.T_baseBalanceSubject_Type ON dbo.T_sysBalanceType.SysBalanceType = dbo.T_baseBalanceSubject_Type.SysBalanceType INNER JOIN\r\n" +
                                      "                      dbo.T_baseBalanceSubject_Info ON dbo.T_baseBalanceSubject_Type.Subject_Id = dbo.T_baseBalanceSubject_Info.Subject_Id\r\n" +
                                      "                        WHERE     (1 = 1) " + " and (dbo.T_sysFormAndBalanceTypeRelation.Form_Code = '082700') and ToExcel <> 'N' " + " ORDER BY dbo.T_baseBalanceSubject_Info.Rank";

                        dataset.Merge(this.ExecuteDataSet(sql, "T_Balance_CancelAfterCerification_CreditFeeDetailsOther"));
                        foreach (DataRow dr in dataset.T_BalanceCarValueAffirm.Rows)
                        {
                            foreach (DataRow d in dataset.Tables["T_Balance_CancelAfterCerification_CreditFeeDetailsOther"].Rows)
                            {
                                DataRow dr1 = dataset.T_BalanceCheckOffDetails.NewRow();
                                dr1["FatherRowID"] = dr["RowID"];
                                dr1["FeeName"] = d["Subject_Name"];
                                // Each subject becomes a zero-fee line with an empty remark, so
                                // every subject still appears once for each affirmation row.
                                dr1["CheckOffFee"] = 0;
                                dr1["Remark"] = "";
                                dataset.T_BalanceCheckOffDetails.Rows.Add(dr1);
                            }
                        }
                    }

                    // The typed data is copied into the result only when affirmation rows were
                    // found.
                    ds.Merge(dataset); 

                    #endregion
                }
                
            }
            catch (Exception)
            {
                throw;
            }
            return ds;
        }

        /// <summary>
        /// 更新对账单数据
        /// </summary>
        /// <param name="Parameter"></param>
        /// <returns></returns>
        public DataSet UpdateAccountCheckingOrder(MODEL.PublicControl.RpcParameter Parameter)
        {
            // The incoming data is merged into the typed data set so its tables can be reached
            // through their properties; merging keeps each row's RowState, and that state drives
            // the branch below.
            DataSetAccountCheckingOrder ds = new DataSetAccountCheckingOrder();
            ds.Merge(Parameter.dsData);
            SqlTransaction trans = null;
            SqlConnection conn = new SqlConnection();
            string logInfo = "";
            try
            {
                conn.ConnectionString = SQLHelper.SQLConnectionString;
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                // One transaction is shared by all four writers, so the main and child writes
                // commit or roll back together.
                trans = conn.BeginTransaction();
                using (trans)
                {
                    // Each writer is given the same transaction and connection so that its
                    // commands join the shared transaction.
                    DBalanceAccountCheckingOrderMain AccountCheckingOrderMain = new DBalanceAccountCheckingOrderMain(false, trans, conn);
                    DBalanceAccountCheckingOrderDetails AccountCheckingOrderDetails = new DBalanceAccountCheckingOrderDetails(false, trans, conn);
                    DBalanceAccountCheckingOrderZGDetails AccountCheckingOrderZGDetails = new DBalanceAccountCheckingOrderZGDetails(false, trans, conn);
                    DAccountCheckingOrder_DBDetails AccountCheckingOrderDBDetails = new DAccountCheckingOrder_DBDetails(false, trans, conn);
                    // Only the first main row's RowState picks the branch, so the main table must
                    // hold at least one row.
                    DataRow dr = ds.T_Balance_AccountCheckingOrder_Main.Rows[0];
                    switch (dr.RowState)
                    {
                        case DataRowState.Added:
                            // An empty result from AddCheckingOrderMain is treated as a failed
                            // insert.
                            if (AccountCheckingOrderMain.AddCheckingOrderMain(ds.T_Balance_AccountCheckingOrder_Main).Length == 0)
                            {
                                throw new Exception("EX0_HT0021:更新操作失败！");
                            }
                            else
                            {
                                // The child keys are linked only after the main row has been
                                // written, and before the child tables are written, so that the
                                // child rows carry the main row's AccountCode.
                                SetChildKeyUnion(ds);
                                if (!AccountCheckingOrderDetails.UpdateCheckingOrderDetails(ds.T_Balance_AccountCheckingOrder_Details))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderZGDetails.UpdateCheckingOrderZGDetails(ds.T_Balance_AccountCheckingOrder_ZGDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderDBDetails.UpdateCheckingOrderDBDetails(ds.T_Balance_AccountCheckingOrder_DBDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                } 
                            }
                            break;
                        case DataRowState.Modified:
                            if (!AccountCheckingOrderMain.UpdateCheckingOrderMain(ds.T_Balance_AccountCheckingOrder_Main))
                            {
                                throw new Exception("EX0_HT0021:更新操作失败！");
                            }
                            else
                            {
                                SetChildKeyUnion(ds);
                                if (!AccountCheckingOrderDetails.UpdateCheckingOrderDetails(ds.T_Balance_AccountCheckingOrder_Details))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderZGDetails.UpdateCheckingOrderZGDetails(ds.T_Balance_AccountCheckingOrder_ZGDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderDBDetails.UpdateCheckingOrderDBDetails(ds.T_Balance_AccountCheckingOrder_DBDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                } 
                            }
                            break;
                        // RejectChanges returns the row to its original values and Delete marks it
                        // deleted again. Only the main table is written in this branch; the child
                        // tables are left untouched.
                        case DataRowState.Deleted:
                            dr.RejectChanges();
                            dr.Delete();
                            if (!AccountCheckingOrderMain.UpdateCheckingOrderMain(ds.T_Balance_AccountCheckingOrder_Main))
                            {
                                throw new Exception("EX0_HT0021:更新操作失败！");
                            }
                            break;
                        // An unchanged main row still runs the full write sequence, so edits made
                        // only to child rows are saved too.
                        case DataRowState.Unchanged:
                            if (!AccountCheckingOrderMain.UpdateCheckingOrderMain(ds.T_Balance_AccountCheckingOrder_Main))
                            {
                                throw new Exception("EX0_HT0021:更新操作失败！");
                            }
                            else
                            {
                                SetChildKeyUnion(ds);
                                if (!AccountCheckingOrderDetails.UpdateCheckingOrderDetails(ds.T_Balance_AccountCheckingOrder_Details))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderZGDetails.UpdateCheckingOrderZGDetails(ds.T_Balance_AccountCheckingOrder_ZGDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }

                                if (!AccountCheckingOrderDBDetails.UpdateCheckingOrderDBDetails(ds.T_Balance_AccountCheckingOrder_DBDetails))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                } 
                            }
                            break;

                    }
                    // Commit runs only when every write in the chosen branch has succeeded.
                    trans.Commit();
                }
                // Returning null tells the caller that the save succeeded.
                return null;
            }
            catch (Exception)
            {
                // Rollback runs only while the transaction still holds its connection, which it
                // loses once it is committed or rolled back. The exception is not rethrown, so
                // execution reaches the final return.
                if (trans != null && trans.Connection != null)
                {
                    trans.Rollback();
                }
            }
            finally
            {
                if (conn != null)
                {
                    // The connection is closed on both success and failure.
                    conn.Close();
                }
            }
            // Reached only after a caught exception; returning the data set tells the caller that
            // the save failed.
            return ds;
        }

        /// <summary>
        /// 设置子表唯一性关联关系
        /// </summary>
        /// <param name="ds"></param>
        private void SetChildKeyUnion(DataSetAccountCheckingOrder ds)
        {
            // Every main row claims its child rows by writing its AccountCode into them. When two
            // main rows match the same child row, the later main row's code wins.
            foreach (DataRow dr in ds.T_Balance_AccountCheckingOrder_Main.Rows)
            {
                DataRow[] DetailsRow = null;
                DataRow[] ZGDetailsRow = null;
                DataRow[] DBDetailsRow = null;

                // Main rows that are not ShortTran claim rows in Details and ZGDetails; ShortTran
                // main rows claim rows in DBDetails only.
                if (dr["AccountType"].ToString() != "ShortTran")
                {
                    // Rows are matched by car number when the main row has one, and otherwise by
                    // transport company. For example, a row with an empty AccountCarNumber and
                    // TransportCompanyCode T01 claims every detail row whose company code is T01.
                    if (dr["AccountCarNumber"].ToString() != "")
                    {
                        DetailsRow = ds.T_Balance_AccountCheckingOrder_Details.Select("CarNumber = '" + dr["AccountCarNumber"].ToString() + "'");
                        ZGDetailsRow = ds.T_Balance_AccountCheckingOrder_ZGDetails.Select("CarNumber = '" + dr["AccountCarNumber"].ToString() + "'");
                    }
                    else
                    {
                        DetailsRow = ds.T_Balance_AccountCheckingOrder_Details.Select("TransportCompanyCode = '" + dr["TransportCompanyCode"].ToString() + "'");
                        ZGDetailsRow = ds.T_Balance_AccountCheckingOrder_ZGDetails.Select("TransportCompanyCode = '" + dr["TransportCompanyCode"].ToString() + "'");
                    }


                    foreach (DataRow dr1 in DetailsRow)
                    {
                        DataRow edr = dr1;
                        // Rows marked Deleted are skipped, because writing a field of a deleted
                        // DataRow throws.
                        if (edr.RowState != DataRowState.Deleted)
                        {
                            edr["AccountCode"] = dr["AccountCode"].ToString();
                        }
                    }

                    foreach (DataRow dr1 in ZGDetailsRow)
                    {
                        DataRow edr = dr1;
                        if (edr.RowState != DataRowState.Deleted)
                        {
                            edr["AccountCode"] = dr["AccountCode"].ToString();
                        }
                    }
                }
                else
                {
                    // DB detail rows are matched by short-transfer unit name against the main
                    // row's ShortTranCompanyName.
                    DBDetailsRow = ds.T_Balance_AccountCheckingOrder_DBDetails.Select("ShortTranshipUnit = '" + dr["ShortTranCompanyName"].ToString() + "'");
                    // When no unit matches, the rows whose unit is null or empty are claimed
                    // instead.
                    if (DBDetailsRow.Length < 1)
                    {
                        DBDetailsRow = ds.T_Balance_AccountCheckingOrder_DBDetails.Select("ShortTranshipUnit IS NULL OR ShortTranshipUnit = ''");
                    }

                    foreach (DataRow dr1 in DBDetailsRow)
                    {
                        DataRow edr = dr1;
                        if (edr.RowState != DataRowState.Deleted)
                        {
                            edr["AccountCode"] = dr["AccountCode"].ToString();
                        }
                    }
                }
            }

        }

        public DataSet UpdateShortTranFee(MODEL.PublicControl.RpcParameter Parameter)
        {
            DataSet ds = new DataSet();
            ds.Merge(Parameter.dsData);

            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            // The connection is opened before the try block, so a failure to open propagates to
            // the caller instead of returning the data set.
            conn.Open();
            try
            {
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.Connection = conn;
                // The stored procedure's parameters are bound by SourceColumn to the ID, Price and
                // Remark columns, so the adapter fills them from each row it sends.
                dbCommand.CommandText = "P_Balance_UpdateShortTranFee";
                dbCommand.CommandType = CommandType.StoredProcedure;

                dbCommand.Parameters.AddWithValue("@ID", DbType.Guid);
                dbCommand.Parameters["@ID"].SourceColumn = "ID";
                dbCommand.Parameters.AddWithValue("@Price", DbType.Decimal);
                dbCommand.Parameters["@Price"].SourceColumn = "Price";
                dbCommand.Parameters.AddWithValue("@Remark", DbType.Decimal);
                dbCommand.Parameters["@Remark"].SourceColumn = "Remark";

                SqlDataAdapter dbAdapter = new SqlDataAdapter();

                //给这个data adapter执行Insert命令绑定插入时的预处理命令。
                dbAdapter.InsertCommand = dbCommand;

                // Update returns the number of rows affected; zero is turned into an exception,
                // which the catch below converts into a failure return.
                if (dbAdapter.Update(ds.Tables[0]) < 1)
                {
                    throw new Exception("EX0_HT0021:更新操作失败！");
                }
            }
            catch (Exception)
            {
                // The data set is returned to signal failure, and null is returned to signal
                // success.
                return ds;
            }
            finally
            {
                conn.Close();
            }
            return null;
        }

        /// <summary>
        ///  对账单审核
        /// </summary>
        /// <param name="ds"></param>
        public DataSet CheckAccountCheckingOrder(DataSetAccountCheckingOrder ds)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            conn.Open();
            try
            {
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.Connection = conn;
                dbCommand.CommandText = "P_Balance_AccountCheckingOrder_Auditing";
                dbCommand.CommandType = CommandType.StoredProcedure;

                // The AccountCode, IsAuditing and Auditor parameters are filled from each main row
                // through SourceColumn.
                dbCommand.Parameters.AddWithValue("@AccountCode", DbType.AnsiString);
                dbCommand.Parameters["@AccountCode"].SourceColumn = "AccountCode";
                dbCommand.Parameters.AddWithValue("@IsAuditing", DbType.AnsiString);
                dbCommand.Parameters["@IsAuditing"].SourceColumn = "IsAuditing";
                dbCommand.Parameters.AddWithValue("@Auditor", DbType.AnsiString);
                dbCommand.Parameters["@Auditor"].SourceColumn = "Auditor";

                SqlDataAdapter dbAdapter = new SqlDataAdapter();

                // As the UpdateCommand, the auditing procedure runs once for each Modified row of
                // the main table.
                dbAdapter.UpdateCommand = dbCommand;

                // When no rows are affected, the first row's IsAuditing value chooses the error:
                // "Y" means an audit failed, and any other value means a reverse audit failed.
                // With an empty main table no exception is raised, and null is returned.
                if (dbAdapter.Update(ds.T_Balance_AccountCheckingOrder_Main) < 1)
                {
                    if (ds.T_Balance_AccountCheckingOrder_Main.Rows.Count > 0)
                    {
                        if (ds.T_Balance_AccountCheckingOrder_Main.Rows[0]["IsAuditing"].ToString() == "Y")
                        {
                            throw new Exception("EX0_HT0023:审核操作失败！");
                        }
                        else
                        {
                            throw new Exception("EX0_HT0024:反审核操作失败！");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Either failure message is swallowed here, and the caller gets the data set back
                // as the failure signal.
                return ds;
            }
            finally
            {
                conn.Close();
            }
            return null;
        }


        public void SupplementAcountShort(DataSet ds)
        {



            try
            {
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.CommandText = "P_supplementAcountShort";
                dbCommand.CommandType = CommandType.StoredProcedure;

                // Both parameters come from the first row of the first table, so the data set must
                // hold at least one row with AccountCode1 and AccountCode2 columns.
                dbCommand.Parameters.AddWithValue("@AccountCode1", ds.Tables[0].Rows[0]["AccountCode1"].ToString());
                dbCommand.Parameters.AddWithValue("@AccountCode2", ds.Tables[0].Rows[0]["AccountCode2"].ToString());

                // The command has no connection assigned here; it is passed to the inherited
                // ExecuteNonQuery to run.
                ExecuteNonQuery(dbCommand); 
            }
            catch (System.Exception ex)
            {

                throw ex;
            }
        }
    }
}
