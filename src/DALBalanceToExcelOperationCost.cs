/*
 * Builds export tables for operation-cost and daily-operation reports by querying database views
 * and reshaping the rows into a typed DataSetBalanceToExcel. Most export methods follow the same
 * path: reduce the typed dataset to one table, query a view with the caller's SQL condition
 * appended, collect the distinct row IDs, and fetch the matching T_attemperPayMoneyDetails rows.
 * Each detail row's Price is then added into a decimal column named after its subject, and that
 * column is created the first time the subject appears. Callers' StrSqlSelectCondition text goes
 * straight after an existing WHERE clause, so it has to begin with a connector such as " and ".
 * The other members pass a query through unchanged, read balance-item rows, or call an audit
 * stored procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL.PublicControl;
using MODEL;

namespace DAL
{

    /// <summary>
    /// DALBalanceToExcelOperationCost 的摘要说明
    /// </summary>
    public class DALBalanceToExcelOperationCost : CommonClass
    {

        /// <summary>
        /// 移除Table中除指定表名以外的Data数据
        /// </summary>
        /// <param name="strTableName"></param>
        /// <param name="ds"></param>
        private void RemoiveDataSetBalanceToExcel(string strTableName, DataSetBalanceToExcel ds)
        {
            // Walks the table collection and removes every table whose name differs from
            // strTableName, so the returned dataset holds only the one table a report fills. If no
            // table has that name, every table is removed.
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                if (ds.Tables[i].TableName != strTableName)
                {
                    ds.Tables.RemoveAt(i);
                    // Removing at i shifts the next table down into slot i, so the index steps
                    // back to look at that slot again. With tables [A, B, C] and B kept: i=0
                    // removes A, giving [B, C]; i goes back to 0, B stays; i=1 removes C.
                    i--;
                }
            }
            // Commits the schema state so the dataset starts with no pending changes before rows
            // are added.
            ds.AcceptChanges();
        }
        /// <summary>
        /// 作业对账系统运作成本到导出excel主方法
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBaseBalanceSubject(InputSelectParameter parameter)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // The caller's StrSqlSelectCondition is run as the complete SQL statement, not as
                // a filter appended to a fixed query.
                string sqlSelect = parameter.StrSqlSelectCondition;
                // The result is merged into a fresh DataSet under the table name
                // T_baseReceivableAndCostBalanceItemVehicle, so callers find it by that name
                // whatever the query selected.
                dataSet.Merge(base.ExecuteDataSet(sqlSelect, "T_baseReceivableAndCostBalanceItemVehicle"));
            }
            catch (Exception e)
            {
                // Any database or merge error goes on to the caller; nothing is caught and handled
                // here.
                throw e;
            }
            return dataSet;
        }   
        /// <summary>
        /// 对账系统—结算业务（货款港空运式）—查询—运作管理费
        /// </summary>
        /// <param name="parameter">查询条件</param>
        /// <returns>对账系统-结算管理费表</returns>
        public DataSet SelectBalanceToExcelOperationCostAll_Hks(SelectPaginationParameter parameter)
        {
            // A new typed dataset per call, so the Charge and OtherCharge columns added below
            // start empty each time and never carry over between calls.
            DataSetBalanceToExcel dataSet = new DataSetBalanceToExcel();
            string strID = "";
            try
            {
                // Reduces the typed dataset to the one table this report fills before any rows or
                // columns are added to it.
                RemoiveDataSetBalanceToExcel("V_Balance_ToExcel_OperationCost_All_HKS_ct", dataSet);
                DataSet ds = new DataSet();
                // "where 1=1" lets the optional caller condition be appended as " and ..." whether
                // or not any condition is given.
                string sqlSelect = "select * from [V_Balance_ToExcel_OperationCost_All_HKS_ct] where 1=1 ";
                // A null condition leaves the query unfiltered apart from the ordering below.
                if (parameter.StrSqlSelectCondition != null)
                {
                    sqlSelect = sqlSelect + parameter.StrSqlSelectCondition;
                }
                // Rows reach the export in ComputeVehicleDate order, because the second pass below
                // walks them in the order the view returned them.
                sqlSelect += " order by ComputeVehicleDate";
                // The view rows go into a plain working DataSet, kept apart from the typed dataset
                // that is returned.
                ds.Merge(base.ExecuteDataSet(sqlSelect, "V_Balance_ToExcel_OperationCost_All_HKS_ct"));

                //找调度ID
                sqlSelect = " ('48696da4-e259-4f89-8b2c-ed31c5574857'";
                // Builds the body of an IN (...) list of quoted IDs. It starts with one fixed
                // literal, so the list is never empty even when the view returns no rows. For IDs
                // X, Y, X the text becomes " ('<literal>','X','Y'".
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_All_HKS_ct"].Rows)
                {
                    // Rows whose ID is blank after trimming, or DBNull (ToString gives ""), are
                    // left out of the list.
                    if (dr["ID"].ToString().Trim() != "")
                    {
                        // The quoted ID is looked for in the text built so far, so an ID repeated
                        // across view rows is listed once.
                        if (!sqlSelect.Contains("'" + dr["ID"] + "'"))
                        {
                            sqlSelect += ",'" + dr["ID"].ToString() + "'";
                        }
                    }
                }
                // Closes the IN list and tags every fetched detail row with the constant column
                // ToExcel = 'Y'. The branch below reads this tag.
                sqlSelect = "select 'Y'as ToExcel,* from T_attemperPayMoneyDetails where ID in" + sqlSelect +")";
                // Detail rows land in the same working DataSet under T_attemperPayMoneyDetails, so
                // Select can filter them by ID below.
                ds.Merge(base.ExecuteDataSet(sqlSelect, "T_attemperPayMoneyDetails"));
                // Second pass: one output row per view row, with its detail prices spread across
                // per-subject columns.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_All_HKS_ct"].Rows)
                {
                    // NewRow creates a detached row with the typed table's schema. It is only
                    // added to the table after its charges are filled in, and only if it has any.
                    DataRow drToExcel = dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.NewRow();
                    drToExcel["ID"] = dr["ID"];
                    drToExcel["CN_DispatchingCode"] = dr["CN_DispatchingCode"];
                    drToExcel["HK_DispatchingCode"] = dr["HK_DispatchingCode"];
                    drToExcel["KindName"] = dr["KindName"];
                    drToExcel["ExpenseAccount"] = dr["ExpenseAccount"];
                    drToExcel["Operation_Company_Code"] = dr["Operation_Company_Code"];
                    drToExcel["ApplyCode"] = dr["ApplyCode"];
                    drToExcel["RecordDate"] = dr["RecordDate"];
                    drToExcel["Remark"] = dr["Remark"];
                    drToExcel["HappenTime"] = dr["HappenTime"];
                    drToExcel["SuppName"] = dr["SuppName"];
                    drToExcel["Recorder"] = dr["Recorder"];
                    drToExcel["IsAuditing"] = dr["IsAuditing"];
                    drToExcel["ComputeVehicleDate"] = dr["ComputeVehicleDate"];
                    drToExcel["OperationType"] = dr["OperationType"];
                    drToExcel["HK_TransportCompanyName"] = dr["HK_TransportCompanyName"];
                    drToExcel["HK_TransportCompanyCode"] = dr["HK_TransportCompanyCode"];
                    drToExcel["HK_BalanceCarTpye"] = dr["HK_BalanceCarTpye"];
                    drToExcel["HK_CarTpye"] = dr["HK_CarTpye"];
                    drToExcel["HK_FirstCarNumber"] = dr["HK_FirstCarNumber"];
                    drToExcel["CN_TransportCompanyName"] = dr["CN_TransportCompanyName"]; 
                    drToExcel["CN_TransportCompanyCode"] = dr["CN_TransportCompanyCode"];
                    drToExcel["CN_BalanceCarTpye"] = dr["CN_BalanceCarTpye"];
                    drToExcel["DispatchingCode"] = dr["DispatchingCode"];
                    drToExcel["CN_CarTpye"] = dr["CN_CarTpye"];
                    drToExcel["CN_FirstCarNumber"] = dr["CN_FirstCarNumber"];
                    drToExcel["HappenSite"] = dr["HappenSite"];
                    drToExcel["SecondCarNumber"] = dr["SecondCarNumber"];
                    

                    // Picks the not-yet-consumed detail rows for this view row by string
                    // comparison on ID.
                    DataRow[] drPayMoneyDetails = ds.Tables["T_attemperPayMoneyDetails"].Select("ID='" + dr["ID"] + "'");
                    foreach (DataRow d in drPayMoneyDetails)
                    {
                        // Rows tagged 'Y' are keyed by SubjectCode under a "Charge" prefix; any
                        // other row is keyed by Subject_Id under an "OtherCharge" prefix.
                        if (d["ToExcel"].Equals("Y"))
                        {
                            // Column name per subject. SubjectCode "A1" gives the column
                            // "ChargeA1".
                            strID = "Charge" + d["SubjectCode"].ToString();
                            // The first time a subject appears anywhere in this export, a decimal
                            // column with default 0 is added. Rows already in the table then show
                            // 0 for that charge, and this row takes the price as its starting
                            // value.
                            if (!dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                // The column already exists, so the price is added to this row's
                                // current value, which is 0 if no earlier detail set it. Two "A1"
                                // details priced 100 and 50 give ChargeA1 = 150. A DBNull Price
                                // converts to 0.
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        else
                        {
                            // Same accumulation as the Charge branch, but the column is named from
                            // Subject_Id.
                            strID = "OtherCharge" + d["Subject_Id"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        // Delete followed by AcceptChanges removes the detail row from the working
                        // table. A later view row with the same ID then finds no details, so the
                        // prices are counted only once.
                        d.Delete();
                        d.AcceptChanges();
                    }
                    // Commits the new columns and values before the row is added, so the returned
                    // table carries no pending changes.
                    dataSet.AcceptChanges();

                    // View rows with no matching detail rows (including repeats of an ID whose
                    // details were already used) are left out of this export.
                    if (drPayMoneyDetails.Length > 0)
                    {
                        dataSet.V_Balance_ToExcel_OperationCost_All_HKS_ct.Rows.Add(drToExcel);
                    }
                }
                // Final commit so every added row is in the Unchanged state when returned.
                dataSet.AcceptChanges();
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataSet;
        }

        /// <summary>
        /// 对账系统—结算业务（一般业务-自编式）—查询—运作管理费
        /// </summary>
        /// <param name="parameter">查询条件</param>
        /// <returns>对账系统-结算管理费表</returns>
        public DataSet SelectBalanceToExcelOperationCostAll(SelectPaginationParameter parameter)
        {
            // Same flow as the HKS export above, on the V_Balance_ToExcel_OperationCost_All_ct
            // view, plus a per-row total of all charges.
            DataSetBalanceToExcel dataSet = new DataSetBalanceToExcel();
            string strID = "";
            try
            {
                // Reduces the typed dataset to the V_Balance_ToExcel_OperationCost_All_ct table.
                RemoiveDataSetBalanceToExcel("V_Balance_ToExcel_OperationCost_All_ct", dataSet);
                DataSet ds = new DataSet();
                // "where 1=1" lets the optional condition be appended with a leading " and ".
                string sqlSelect = "select * from V_Balance_ToExcel_OperationCost_All_ct where 1=1 ";
                if (parameter.StrSqlSelectCondition != null)
                {
                    sqlSelect = sqlSelect + parameter.StrSqlSelectCondition;
                }
                // This export is ordered by DispatchingCode rather than by date.
                sqlSelect += " order by DispatchingCode";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "V_Balance_ToExcel_OperationCost_All_ct"));

                //找调度ID
                sqlSelect = " ('48696da4-e259-4f89-8b2c-ed31c5574857'";
                // Collects each distinct non-blank ID into the IN list, starting from the fixed
                // literal so the list is never empty.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_All_ct"].Rows)
                {
                    // DBNull and whitespace-only IDs both give an empty trimmed string and are
                    // skipped.
                    if (dr["ID"].ToString().Trim() != "")
                    {
                        if (!sqlSelect.Contains("'" + dr["ID"] + "'"))
                        {
                            sqlSelect += ",'" + dr["ID"].ToString() + "'";
                        }
                    }
                }
                // Every detail row is tagged ToExcel = 'Y' by the query itself.
                sqlSelect = "select 'Y'as ToExcel,* from T_attemperPayMoneyDetails where ID in" + sqlSelect + ")";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "T_attemperPayMoneyDetails"));
                // TotalMoney is added before any row is built so every output row has it, starting
                // at 0.
                DataColumn dcTotalMoney = new DataColumn("TotalMoney");
                dcTotalMoney.DataType = typeof(decimal);
                dcTotalMoney.DefaultValue = 0;
                dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Add(dcTotalMoney);
                // SysTemTotal collects the sum of every detail price attached to the row, across
                // both charge branches.
                DataColumn dcSysTemTotal = new DataColumn("SysTemTotal");
                dcSysTemTotal.DataType = typeof(decimal);
                dcSysTemTotal.DefaultValue = 0;
                dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Add(dcSysTemTotal);

                // Builds one output row per view row, including extra fields such as TheirRange
                // and BillNO that the HKS export does not copy.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_All_ct"].Rows)
                {
                    // Detached row; it is added to the table only after its charges and totals are
                    // set.
                    DataRow drToExcel = dataSet.V_Balance_ToExcel_OperationCost_All_ct.NewRow();
                    drToExcel["ID"] = dr["ID"];
                    drToExcel["CN_DispatchingCode"] = dr["CN_DispatchingCode"];
                    drToExcel["HK_DispatchingCode"] = dr["HK_DispatchingCode"];
                    drToExcel["KindName"] = dr["KindName"];
                    drToExcel["ExpenseAccount"] = dr["ExpenseAccount"];
                    drToExcel["Operation_Company_Code"] = dr["Operation_Company_Code"];
                    drToExcel["ApplyCode"] = dr["ApplyCode"];
                    drToExcel["RecordDate"] = dr["RecordDate"];
                    drToExcel["Remark"] = dr["Remark"];
                    drToExcel["HappenTime"] = dr["HappenTime"];
                    drToExcel["SuppCode"] = dr["SuppCode"];
                    drToExcel["SuppName"] = dr["SuppName"];
                    drToExcel["Recorder"] = dr["Recorder"];
                    drToExcel["IsAuditing"] = dr["IsAuditing"];
                    drToExcel["ComputeVehicleDate"] = dr["ComputeVehicleDate"];
                    drToExcel["OperationType"] = dr["OperationType"];
                    drToExcel["HK_TransportCompanyName"] = dr["HK_TransportCompanyName"];
                    drToExcel["HK_TransportCompanyCode"] = dr["HK_TransportCompanyCode"];
                    drToExcel["HK_BalanceCarTpye"] = dr["HK_BalanceCarTpye"];
                    drToExcel["HK_CarTpye"] = dr["HK_CarTpye"];
                    drToExcel["HK_FirstCarNumber"] = dr["HK_FirstCarNumber"];
                    drToExcel["CN_TransportCompanyName"] = dr["CN_TransportCompanyName"];
                    drToExcel["CN_TransportCompanyCode"] = dr["CN_TransportCompanyCode"];
                    drToExcel["CN_BalanceCarTpye"] = dr["CN_BalanceCarTpye"];
                    drToExcel["DispatchingCode"] = dr["DispatchingCode"];
                    drToExcel["CN_CarTpye"] = dr["CN_CarTpye"];
                    drToExcel["CN_FirstCarNumber"] = dr["CN_FirstCarNumber"];
                    drToExcel["HappenSite"] = dr["HappenSite"];
                    drToExcel["SecondCarNumber"] = dr["SecondCarNumber"];
                    drToExcel["TheirRange"] = dr["TheirRange"];
                    drToExcel["BillNO"] = dr["BillNO"];
                    
                    // Matching detail rows that an earlier view row with the same ID has not
                    // already used.
                    DataRow[] drPayMoneyDetails = ds.Tables["T_attemperPayMoneyDetails"].Select("ID='" + dr["ID"] + "'");
                    foreach (DataRow d in drPayMoneyDetails)
                    {
                        // Tagged rows go to Charge+SubjectCode columns, others to
                        // OtherCharge+Subject_Id.
                        if (d["ToExcel"].Equals("Y"))
                        {
                            strID = "Charge" + d["SubjectCode"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                            // Each price is also added to SysTemTotal, so SysTemTotal equals the
                            // sum of this row's Charge and OtherCharge values.
                            drToExcel["SysTemTotal"] = Convert.ToDecimal(drToExcel["SysTemTotal"]) + Convert.ToDecimal(d["Price"]);
                        }
                        else
                        {
                            // Column keyed by Subject_Id for details not tagged 'Y'.
                            strID = "OtherCharge" + d["Subject_Id"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_All_ct.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                            // The running total grows for both kinds of charge.
                            drToExcel["SysTemTotal"] = Convert.ToDecimal(drToExcel["SysTemTotal"]) + Convert.ToDecimal(d["Price"]);
                        }
                        // Removes the used detail row so a repeated ID cannot count it twice.
                        d.Delete();
                        d.AcceptChanges();
                    }
                    // The view's TotalMoney wins when it has text; if it is DBNull or empty, the
                    // computed SysTemTotal is used instead. With TotalMoney null and prices 100
                    // and 50, TotalMoney becomes 150.
                    drToExcel["TotalMoney"] = string.IsNullOrEmpty(dr["TotalMoney"].ToString()) ? drToExcel["SysTemTotal"] : dr["TotalMoney"];
                    dataSet.AcceptChanges();

                    // Only view rows with at least one matching detail row are exported.
                    if (drPayMoneyDetails.Length > 0)
                    {
                        dataSet.V_Balance_ToExcel_OperationCost_All_ct.Rows.Add(drToExcel);
                    }
                }
                dataSet.AcceptChanges();
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataSet;
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="IsAuditing"></param>
        /// <param name="Auditor"></param>
        /// <returns></returns>
        public bool IsAuditing(string ID, string IsAuditing, string Auditor)
        {
            // A connection and command are created per call; they are not shared with
            // ExecuteDataSet in the base class.
            SqlConnection conn = new SqlConnection();
            SqlCommand cmd = new SqlCommand();

            // Uses the connection string exposed by SQLHelper.
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            cmd.Connection = conn;

            SqlDataAdapter adapter = new SqlDataAdapter();
            try
            {
                // Opens the connection only if it is not already open.
                if (conn != null && conn.State != ConnectionState.Open)
                    conn.Open();
                cmd.Parameters.Clear();
                // Calls the stored procedure P_attemperDeal_Check with the row ID, the audit flag
                // and the auditor name as parameters.
                cmd.CommandText = "P_attemperDeal_Check";
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter[] cmdParms = new SqlParameter[3];
                cmdParms[0] = new SqlParameter("@ID", ID);
                cmdParms[1] = new SqlParameter("@IsAuditing", IsAuditing);
                cmdParms[2] = new SqlParameter("@Auditor", Auditor);
                cmd.Parameters.AddRange(cmdParms);
                // ExecuteNonQuery returns the number of rows the procedure reports as affected, or
                // -1 if it reports none.
                int i = cmd.ExecuteNonQuery();
                // True only when at least one row was reported affected. A procedure that changes
                // nothing, or suppresses row counts, gives false.
                if (i > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {

                throw e;
            }
            finally
            {
                // The connection is closed on both the return path and the exception path.
                if (conn != null && conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        /// <summary>
        /// 每日运作
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectOperationEveryday(SelectPaginationParameter parameter)
        {
            // Unlike the cost exports, this builds no charge columns. It rewrites fields on each
            // fetched row, then merges the rows into the typed table.
            DataSetBalanceToExcel dataSet = new DataSetBalanceToExcel();
            try
            {
                // Reduces the typed dataset to the V_Balance_ToExcel_OperationEveryday table.
                RemoiveDataSetBalanceToExcel("V_Balance_ToExcel_OperationEveryday", dataSet);
                // The base filter drops rows whose OperationType is '普货业务'; the caller's condition
                // is appended after it.
                string sqlSelect = "select * from V_Balance_ToExcel_OperationEveryday  where (OperationType <>'普货业务') ";
                if (parameter.StrSqlSelectCondition != null)
                {
                    sqlSelect += parameter.StrSqlSelectCondition;
                }
                System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand(sqlSelect);
                // If ExtendedProperties holds "Union1", the query built above is replaced, and
                // StrSqlSelectCondition is no longer used.
                if (parameter.ExtendedProperties.Contains("Union1"))
                {
                    // Two filtered selects on the same view, each with its own extra condition
                    // from "Union1" and "Union2". UNION removes duplicate rows across the two
                    // results.
                    sqlSelect = string.Format(@"SELECT  *
FROM    V_Balance_ToExcel_OperationEveryday
WHERE   ( OperationType <> '普货业务' )    {0} 
     
UNION

SELECT  *
FROM    V_Balance_ToExcel_OperationEveryday
WHERE   ( OperationType <> '普货业务' ) {1} ", parameter.ExtendedProperties["Union1"], parameter.ExtendedProperties["Union2"]);
                }
                // The result goes into its own DataSet, so columns can be added freely before the
                // typed merge.
                DataSet ds = base.ExecuteDataSet(sqlSelect, "V_Balance_ToExcel_OperationEveryday");
                // RegDate is added only if the view lacks it, because adding an existing column
                // name would fail.
                if (!ds.Tables["V_Balance_ToExcel_OperationEveryday"].Columns.Contains("RegDate"))
                {
                    System.Data.DataColumn dcRegDate = new DataColumn("RegDate", typeof(DateTime));
                    ds.Tables["V_Balance_ToExcel_OperationEveryday"].Columns.Add(dcRegDate);
                }
                // OperationDate is added unconditionally and filled per row below.
                ds.Tables["V_Balance_ToExcel_OperationEveryday"].Columns.Add("OperationDate", typeof(DateTime));
                // For each row, sets the first-leg places and RegDate, then reshapes the row for
                // tranship and '港' or '越南' kinds.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationEveryday"].Rows)
                {
                    // Default first-leg places come straight from the start, transfer and end
                    // place names, and RegDate from ModifyDate.
                    dr["FirstBeginPlace"] = dr["StartPlaceName"];
                    dr["FirstTransferPlace"] = dr["TransferPlaceName"];
                    dr["FirstEndPlace"] = dr["EndPlaceName"];
                    dr["RegDate"] = dr["ModifyDate"];
                    dr["Company_Name_CH"] = dr["Company_Name_CH"];
                    //是结转调度
                    if (!dr["TranshipDispatchingCode"].Equals(System.DBNull.Value))
                    {
                        // A non-null TranshipDispatchingCode overrides RegDate and OperationType
                        // with the tranship values and shifts the route one leg on: the transfer
                        // place becomes EndPlaceName and the end place becomes
                        // TranshipEndPlaceName.
                        dr["RegDate"] = dr["TranshipAuditingDate"];
                        dr["OperationType"] = dr["TranshipOperationType"];
                        dr["FirstBeginPlace"] = dr["StartPlaceName"];
                        dr["FirstTransferPlace"] = dr["EndPlaceName"];
                        dr["FirstEndPlace"] = dr["TranshipEndPlaceName"];
                    }
                    //港空
                    if (dr["KindName"].ToString().Contains("港") || dr["KindName"].ToString().Contains("越南"))
                    {
                        // For KindName containing '港' or '越南', six pairs of main and Tranship
                        // fields swap values through objTemp: first car, second car, transport
                        // model, balance types 1 and 2, dispatching code and transport company
                        // name.
                        Object objTemp = dr["TranshipFirstCarNumber"];
                        dr["TranshipFirstCarNumber"] = dr["FirstCarNumber"];
                        dr["FirstCarNumber"] = objTemp;
                        objTemp = dr["TranshipSecondCarNumber"];
                        dr["TranshipSecondCarNumber"] = dr["SecondCarNumber"];
                        dr["SecondCarNumber"] = objTemp;
                        objTemp = dr["TranshipTrans_Model"];
                        dr["TranshipTrans_Model"] = dr["Trans_Model"];
                        dr["Trans_Model"] = objTemp;
                        objTemp = dr["BalanceType1"];
                        dr["BalanceType1"] = dr["BalanceType2"];
                        dr["BalanceType2"] = objTemp;
                        objTemp = dr["TranshipDispatchingCode"];
                        dr["TranshipDispatchingCode"] = dr["DispatchingCode"];
                        dr["DispatchingCode"] = objTemp;
                        objTemp = dr["TranshipTransportCompanyName"];
                        dr["TranshipTransportCompanyName"] = dr["TransportCompanyName"];
                        dr["TransportCompanyName"] = objTemp;
                        //运作日期
                        if (dr["OperationType"].ToString() == "结转业务")
                        {
                            // OperationType may already have been overwritten above, so this test
                            // sees the tranship type for tranship rows. For '结转业务' these kinds
                            // take TranshipComputeVehicleDate.
                            dr["OperationDate"] = dr["TranshipComputeVehicleDate"];
                        }
                        else
                        {
                            dr["OperationDate"] = dr["ComputeVehicleDate"];
                        }

                    }
                    else
                    {
                        //运作日期
                        if (dr["OperationType"].ToString() == "结转业务")
                        {
                            // For other kinds the choice is reversed: '结转业务' takes
                            // ComputeVehicleDate, and every other type takes
                            // TranshipComputeVehicleDate.
                            dr["OperationDate"] = dr["ComputeVehicleDate"];
                        }
                        else
                        {
                            dr["OperationDate"] = dr["TranshipComputeVehicleDate"];
                        }
                       
                    }


                   
                }
                // Merges by table name without changing the typed schema. Columns the typed table
                // does not define are dropped, so only the typed columns reach the caller.
                dataSet.Merge(ds, false, MissingSchemaAction.Ignore);
            }
            catch
            {
                throw;
            }
            return dataSet;
        }

        /// <summary>
        /// 获得运作报表的数据
        /// </summary>
        /// <param name="parameter">查询条件</param>
        /// <returns>对账系统-结算管理费表</returns>
        public DataSet SelectBalanceToExcelOperationCostScatter(SelectPaginationParameter parameter)
        {
            // Same view-plus-details pivot as the cost exports, on
            // V_Balance_ToExcel_OperationCost_Scatter, with no total columns.
            DataSetBalanceToExcel dataSet = new DataSetBalanceToExcel();
            string strID = "";
            try
            {
                // Reduces the typed dataset to the Scatter table.
                RemoiveDataSetBalanceToExcel("V_Balance_ToExcel_OperationCost_Scatter", dataSet);
                DataSet ds = new DataSet();
                // "where 1=1" lets the caller's condition be appended with " and ".
                string sqlSelect = "select * from V_Balance_ToExcel_OperationCost_Scatter where 1=1 ";
                if (parameter.StrSqlSelectCondition != null)
                {
                    sqlSelect = sqlSelect + parameter.StrSqlSelectCondition;
                }
                // Ordered by vehicle date, then first car number, then business code.
                sqlSelect += " order by AttemperVehicleDate,FirstCarNumber,BusinessCode";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "V_Balance_ToExcel_OperationCost_Scatter"));

                //找调度ID
                sqlSelect = " ('48696da4-e259-4f89-8b2c-ed31c5574857'";
                // Builds the IN list from the fixed literal plus each distinct ID.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_Scatter"].Rows)
                {
                    // Here only DBNull IDs are skipped; a blank but non-null ID is still added to
                    // the list.
                    if (!dr["ID"].Equals(System.DBNull.Value))
                    {
                        if (!sqlSelect.Contains("'" + dr["ID"] + "'"))
                        {
                            sqlSelect += ",'" + dr["ID"].ToString() + "'";
                        }
                    }
                }
                // Every fetched detail row is tagged ToExcel = 'Y'.
                sqlSelect = "select 'Y'as ToExcel,* from T_attemperPayMoneyDetails where ID in" + sqlSelect + ")";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "T_attemperPayMoneyDetails"));
                // One output row per view row.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_Scatter"].Rows)
                {
                    // Detached row, filled field by field from the view row.
                    DataRow drToExcel = dataSet.V_Balance_ToExcel_OperationCost_Scatter.NewRow();
                    drToExcel["ID"] = dr["ID"];
                    drToExcel["AttemperVehicleDate"] = dr["AttemperVehicleDate"];
                    drToExcel["AttemperVehicleCode"] = dr["AttemperVehicleCode"];
                    drToExcel["OperationType"] = dr["OperationType"];
                    // StartPlaceName in the output is taken from the view's HappenSite column.
                    drToExcel["StartPlaceName"] = dr["HappenSite"];
                    drToExcel["IsCreateShortTranAccount"] = dr["IsCreateShortTranAccount"];
                    drToExcel["FirstCarNumber"] = dr["FirstCarNumber"];
                    drToExcel["Trans_Model"] = dr["Trans_Model"];
                    drToExcel["RegTrans_Model"] = dr["RegTrans_Model"];
                    drToExcel["BusinessCode"] = dr["BusinessCode"];
                    drToExcel["Piece"] = dr["Piece"];
                    drToExcel["GrossWeight"] = dr["GrossWeight"];
                    drToExcel["ShipperName"] = dr["ShipperName"];
                    drToExcel["ConsigneeName"] = dr["ConsigneeName"];
                    drToExcel["ShipperCode"] = dr["ShipperCode"];
                    drToExcel["ConsigneeCode"] = dr["ConsigneeCode"];
                    drToExcel["ApplyCheckCode"] = dr["ApplyCheckCode"];
                    drToExcel["CancelAfterVerificationCode"] = dr["CancelAfterVerificationCode"];
                    drToExcel["CancelDate"] = dr["CancelDate"];
                    drToExcel["CustomsBroker"] = dr["CustomsBroker"];
                    drToExcel["ApplyCode"] = dr["ApplyCode"];

                    drToExcel["ShortTranshipUnit"] = dr["ShortTranshipUnit"];
                    drToExcel["ShortTranshipCode"] = dr["ShortTranshipCode"];
                    drToExcel["ShortTranshipLine"] = dr["ShortTranshipLine"];
                    drToExcel["CompaniedWithWaybill"] = dr["CompaniedWithWaybill"];
                    drToExcel["Remark"] = dr["Remark"];
                    drToExcel["HappenTime"] = dr["HappenTime"];
                    drToExcel["RecordDate"] = dr["RecordDate"];
                    drToExcel["DispatchingCode"] = dr["DispatchingCode"];
                    drToExcel["Company_Name_CH"] = dr["Company_Name_CH"];
                    drToExcel["ShortTranCarType"] = dr["ShortTranCarType"];
                    drToExcel["IsCheckCZ_P"] = dr["IsCheckCZ_P"];
                    drToExcel["ComputeVehicleDate"] = dr["ComputeVehicleDate"];
                    drToExcel["IsCreateShortTranAccountRemark"] = dr["IsCreateShortTranAccountRemark"];

               
                    drToExcel["Recorder"] = dr["Recorder"];
                    drToExcel["CurrencyType"] = dr["CurrencyType"];
                    drToExcel["TransFirstBalanceCustomerName"] = dr["TransFirstBalanceCustomerName"];
                    drToExcel["Use_Company_Code"] = dr["Use_Company_Code"];
                    drToExcel["SuppName"] = dr["SuppName"];


                    drToExcel["Auditor"] = dr["Auditor"];
                    drToExcel["AuditingDate"] = dr["AuditingDate"];

                    drToExcel["InOrOutStock"] = dr["InOrOutStock"];
                    drToExcel["StockName"] = dr["StockName"];
                    drToExcel["TradeModel"] = dr["TradeModel"];
                    drToExcel["CiqModel"] = dr["CiqModel"];
                    drToExcel["CiqType"] = dr["CiqType"];
                    drToExcel["StartWarehouseType"] = dr["StartWarehouseType"];
                    drToExcel["EndWarehouseType"] = dr["EndWarehouseType"];
                    drToExcel["In_Position_Name"] = dr["In_Position_Name"];
                    drToExcel["Out_Position_Name"] = dr["Out_Position_Name"];
                    drToExcel["ApplyNoteCount"] = dr["ApplyNoteCount"];
                    drToExcel["LianDanCount"] = dr["LianDanCount"];
                    drToExcel["ChildCode"] = dr["ChildCode"];
                    drToExcel["Volume"] = dr["Volume"];

                    // Detail rows for this ID that earlier rows have not used; prices are summed
                    // into per-subject decimal columns created on first use with default 0.
                    DataRow[] drPayMoneyDetails = ds.Tables["T_attemperPayMoneyDetails"].Select("ID='" + dr["ID"] + "'");
                    foreach (DataRow d in drPayMoneyDetails)
                    {
                        if (d["ToExcel"].Equals("Y"))
                        {
                            strID = "Charge" + d["SubjectCode"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_Scatter.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        else
                        {
                            strID = "OtherCharge" + d["Subject_Id"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_Scatter.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        // Removes each used detail row, so a repeated ID adds its charges to the
                        // first matching output row only.
                        d.Delete();
                        d.AcceptChanges();
                    }
                    dataSet.AcceptChanges();
                    // Every view row is added, even one with no detail rows; its charge columns
                    // then hold the default 0.
                    dataSet.V_Balance_ToExcel_OperationCost_Scatter.Rows.Add(drToExcel);
                }
                dataSet.AcceptChanges();
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataSet;
        }
        
        #region
        /// <summary>
        /// 获得短途运作报表数据
        /// </summary>
        /// <param name="parameter">查询条件</param>
        /// <returns>对账系统-结算管理费表</returns>
        public DataSet SelectBalanceToExcelOperationCostScatter_short(SelectPaginationParameter parameter)
        {
            // Short-trip variant of the Scatter export, on
            // V_Balance_ToExcel_OperationCost_Scatter_short.
            DataSetBalanceToExcel dataSet = new DataSetBalanceToExcel();
            string strID = "";
            // Makes sure the six fields copied below exist in the typed table, adding any missing
            // one as a string column, because assigning to a missing column would throw.
            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("ShipperCode"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("ShipperCode");
            }
            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("ConsigneeCode"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("ConsigneeCode");
            }
            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("IsCreateShortTranAccount"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("IsCreateShortTranAccount");
            }if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("AttemperVehicleCode"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("AttemperVehicleCode");
            }if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("ComputeVehicleDate"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("ComputeVehicleDate");
            }if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains("IsCreateShortTranAccountRemark"))
            {
                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add("IsCreateShortTranAccountRemark");
            }
            try
            {
                // Runs after the columns are ensured; it keeps this table and removes the rest.
                RemoiveDataSetBalanceToExcel("V_Balance_ToExcel_OperationCost_Scatter_short", dataSet);
                DataSet ds = new DataSet();
                // "where 1=1" lets the optional condition be appended with " and ".
                string sqlSelect = "select * from V_Balance_ToExcel_OperationCost_Scatter_short where 1=1 ";
                if (parameter.StrSqlSelectCondition != null)
                {
                    sqlSelect = sqlSelect + parameter.StrSqlSelectCondition;
                }
                // Same ordering as the Scatter export: vehicle date, first car number, business
                // code.
                sqlSelect += " order by AttemperVehicleDate,FirstCarNumber,BusinessCode";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "V_Balance_ToExcel_OperationCost_Scatter_short"));

                //找调度ID
                sqlSelect = " ('48696da4-e259-4f89-8b2c-ed31c5574857'";
                // Collects distinct non-null IDs into the IN list after the fixed literal.
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_Scatter_short"].Rows)
                {
                    if (!dr["ID"].Equals(System.DBNull.Value))
                    {
                        if (!sqlSelect.Contains("'" + dr["ID"] + "'"))
                        {
                            sqlSelect += ",'" + dr["ID"].ToString() + "'";
                        }
                    }
                }
                // Fetches the detail rows for the collected IDs, each tagged ToExcel = 'Y'.
                sqlSelect = "select 'Y' as ToExcel,* from T_attemperPayMoneyDetails where ID in" + sqlSelect + ")";
                ds.Merge(base.ExecuteDataSet(sqlSelect, "T_attemperPayMoneyDetails"));
                // Builds one output row per view row, copying fewer fields than the Scatter export
                // (no stock, inspection or position fields).
                foreach (DataRow dr in ds.Tables["V_Balance_ToExcel_OperationCost_Scatter_short"].Rows)
                {
                    // Detached row; it is added after its charges are filled in.
                    DataRow drToExcel = dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.NewRow();
                    drToExcel["ID"] = dr["ID"];
                    drToExcel["AttemperVehicleDate"] = dr["AttemperVehicleDate"];
                    drToExcel["AttemperVehicleCode"] = dr["AttemperVehicleCode"];
                    drToExcel["OperationType"] = dr["OperationType"];
                    drToExcel["StartPlaceName"] = dr["HappenSite"];
                    drToExcel["IsCreateShortTranAccount"] = dr["IsCreateShortTranAccount"];
                    drToExcel["FirstCarNumber"] = dr["FirstCarNumber"];
                    drToExcel["Trans_Model"] = dr["Trans_Model"];
                    drToExcel["RegTrans_Model"] = dr["RegTrans_Model"];
                    drToExcel["BusinessCode"] = dr["BusinessCode"];
                    drToExcel["Piece"] = dr["Piece"];
                    drToExcel["GrossWeight"] = dr["GrossWeight"];
                    drToExcel["ShipperName"] = dr["ShipperName"];
                    drToExcel["ConsigneeName"] = dr["ConsigneeName"];
                    drToExcel["ShipperCode"] = dr["ShipperCode"];
                    drToExcel["ConsigneeCode"] = dr["ConsigneeCode"];
                    drToExcel["ApplyCheckCode"] = dr["ApplyCheckCode"];
                    drToExcel["CancelAfterVerificationCode"] = dr["CancelAfterVerificationCode"];
                    drToExcel["CancelDate"] = dr["CancelDate"];
                    drToExcel["CustomsBroker"] = dr["CustomsBroker"];
                    drToExcel["ApplyCode"] = dr["ApplyCode"];

                    drToExcel["ShortTranshipUnit"] = dr["ShortTranshipUnit"];
                    drToExcel["ShortTranshipCode"] = dr["ShortTranshipCode"];
                    drToExcel["ShortTranshipLine"] = dr["ShortTranshipLine"];
                    drToExcel["CompaniedWithWaybill"] = dr["CompaniedWithWaybill"];
                    drToExcel["Remark"] = dr["Remark"];
                    drToExcel["HappenTime"] = dr["HappenTime"];
                    drToExcel["RecordDate"] = dr["RecordDate"];
                    drToExcel["DispatchingCode"] = dr["DispatchingCode"];
                    drToExcel["Company_Name_CH"] = dr["Company_Name_CH"];
                    drToExcel["ShortTranCarType"] = dr["ShortTranCarType"];
                    drToExcel["IsCheckCZ_P"] = dr["IsCheckCZ_P"];
                    drToExcel["ComputeVehicleDate"] = dr["ComputeVehicleDate"];
                    drToExcel["IsCreateShortTranAccountRemark"] = dr["IsCreateShortTranAccountRemark"];

                    drToExcel["Recorder"] = dr["Recorder"];
                    drToExcel["CurrencyType"] = dr["CurrencyType"];
                    drToExcel["TransFirstBalanceCustomerName"] = dr["TransFirstBalanceCustomerName"];
                    drToExcel["Use_Company_Code"] = dr["Use_Company_Code"];
                    drToExcel["SuppName"] = dr["SuppName"];


                    drToExcel["Auditor"] = dr["Auditor"];
                    drToExcel["AuditingDate"] = dr["AuditingDate"];

                    // Same per-subject accumulation as the other exports: the first use of a
                    // subject adds a decimal column with default 0, and later uses sum into it.
                    DataRow[] drPayMoneyDetails = ds.Tables["T_attemperPayMoneyDetails"].Select("ID='" + dr["ID"] + "'");
                    foreach (DataRow d in drPayMoneyDetails)
                    {
                        if (d["ToExcel"].Equals("Y"))
                        {
                            strID = "Charge" + d["SubjectCode"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        else
                        {
                            strID = "OtherCharge" + d["Subject_Id"].ToString();
                            if (!dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Contains(strID))
                            {
                                DataColumn dc = new DataColumn(strID);
                                dc.DataType = typeof(decimal);
                                dc.DefaultValue = 0;
                                dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Columns.Add(dc);
                                drToExcel[strID] = d["Price"];
                            }
                            else
                            {
                                drToExcel[strID] = Convert.ToDecimal(drToExcel[strID]) + Convert.ToDecimal(d["Price"]);
                            }
                        }
                        // Consumed detail rows are removed so repeated IDs do not count them
                        // twice.
                        d.Delete();
                        d.AcceptChanges();
                    }
                    dataSet.AcceptChanges();
                    // Added whether or not any detail rows matched.
                    dataSet.V_Balance_ToExcel_OperationCost_Scatter_short.Rows.Add(drToExcel);
                }
                dataSet.AcceptChanges();
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataSet;
        }
        #endregion
        /// <summary>
        /// 对账系统-明细科目账单子项类型
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBaseBalanceSubjectBalanceItemNew(InputSelectParameter parameter)
        {
            // Plain DataSet; the result keeps the schema the query returns.
            DataSet dataSet = new DataSet();
            try
            {
                // Only balance items whose ItmSource is 'T' or 'B' are returned.
                string sqlSelect = "select * from T_baseReceivableAndCostBalanceItemOK where (ItmSource='T'or ItmSource='B')";
                // The condition is appended whenever a parameter object is given. A null
                // StrSqlSelectCondition adds nothing, because concatenating a null string adds no
                // text.
                if (parameter != null)
                {
                    sqlSelect += parameter.StrSqlSelectCondition;
                }
                // Highest Rank first.
                sqlSelect += " ORDER BY Rank desc";
                // Stored under the table name T_baseReceivableAndCostBalanceItemOK for the caller
                // to look up.
                dataSet.Merge(base.ExecuteDataSet(sqlSelect, "T_baseReceivableAndCostBalanceItemOK"));
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataSet;
        }
    }
}
