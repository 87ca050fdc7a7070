/*
 * Reads and saves balance bills and the records attached to them, using one shared SQLHelper for
 * queries and ADO.NET transactions for writes. Each read merges its query results into a typed
 * dataset under a fixed table name, so callers find each result in the matching typed table.
 * Loading a bill's details runs in a fixed order: read the bill to get its month, load the vehicle
 * dispatch rows for that bill and month, then use their keys to fetch fee details, driver charges
 * and additive charges. Saving a new bill stamps the bill code and parent RowIDs into child rows
 * between write batches, all in one transaction. Other methods read and save bill checks, read the
 * commission and clearing summaries, and build an export dataset for a car value affirmation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using MODEL;
using MODEL.PublicControl;
using DAL;

namespace DAL
{
    /// <summary>
    /// DALBlanceBill 的摘要说明
    /// </summary>
    public class DALBlanceBill : CommonClass
    {
        /// <summary>
        /// One helper per instance, used by every query method here except
        /// SelectAttemperVehicleMain, which declares a local of the same name.
        /// </summary>
        private SQLHelper DALL = new SQLHelper();
        public DALBlanceBill()
        {
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this class.
        /// </summary>
        public static string UserName = "";

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, e.g.
            // O'Neil becomes O''Neil. Null stays null, and string.Format renders null as empty
            // text, so a null bill code produces Bill_Code=''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询账单
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectAttemperBlanceBill(SelectPaginationParameter parameter)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                SqlCommand cmd = new SqlCommand();

                // A null parameter is replaced by a default-constructed one, so the branch below
                // is chosen by that default's IsNotPagination value.
                if (parameter == null) parameter = new SelectPaginationParameter();
                if (!parameter.IsNotPagination)
                {
                    // These assignments change the caller's parameter object, so the caller sees
                    // the view, table and field values afterwards.
                    parameter.StrTableName = "V_AttemBlanceBillPower";
                    parameter.StrDsTablename = "T_AttemBlanceBill";
                    parameter.StrSelectField = "*";
                    // The paged result is merged under StrDsTablename, so it lands in the typed
                    // T_AttemBlanceBill table.
                    DataSet ds2 = DALL.SelectPagination(parameter);
                    ds.Merge(ds2);
                }
                else
                {
                    // The condition is appended directly after the FROM clause with nothing in
                    // between, so the condition text must supply its own WHERE keyword and leading
                    // space.
                    string sql = "SELECT * FROM [dbo].[V_AttemBlanceBillPower]";
                    if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Equals(string.Empty))
                        sql += parameter.StrSqlSelectCondition;
                    cmd.CommandText = sql;
                    ds.Merge(DALL.ExecuteDataSet(sql, "T_AttemBlanceBill"));
                }

            }
            catch (Exception)
            {
                // On any error the same dataset is returned, empty or partly filled, and no
                // exception reaches the caller.
                return ds;
            }

            return ds;
        }

        /// <summary>
        /// 查询账单
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectAttemperBlanceBill_Adjust(SelectPaginationParameter parameter)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                SqlCommand cmd = new SqlCommand();

                if (parameter == null) parameter = new SelectPaginationParameter();
                if (!parameter.IsNotPagination)
                {
                    // Unlike the method above, which reads a view, this reads the adjustment table
                    // directly, and rows land in a typed table of the same name.
                    parameter.StrTableName = "T_AttemBlanceBill_ADJ";
                    parameter.StrDsTablename = "T_AttemBlanceBill_ADJ";
                    parameter.StrSelectField = "*";
                    ds.Merge(DALL.SelectPagination(parameter));
                }
                else
                {
                    // As in SelectAttemperBlanceBill, the condition follows FROM directly and must
                    // carry its own WHERE.
                    string sql = "SELECT * FROM [dbo].[T_AttemBlanceBill_ADJ]";
                    if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Equals(string.Empty))
                        sql += parameter.StrSqlSelectCondition;
                    cmd.CommandText = sql;
                    ds.Merge(DALL.ExecuteDataSet(sql, "T_AttemBlanceBill_ADJ"));
                }

            }
            catch (Exception)
            {
                // Unlike SelectAttemperBlanceBill, a failure here returns null, so callers must
                // check for null before using the result.
                return null;
            }
            return ds;
        }

        /// <summary>
        /// 查询派车单管理费，派车单相关表  NODE:允许Bill_Code为空值的数据
        /// </summary>
        /// <param name="bill_Code"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectVehicleMgrFeeAndVehicleMainForNull(string bill_Code)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                // Only the first matching bill row is read, and only for its year and month, which
                // choose the credit-fee period below.
                string sqlTemp = string.Format("SELECT TOP 1 * FROM T_AttemBlanceBill WHERE Bill_Code='{0}'", EscapeSql(bill_Code));
                SqlCommand cmd = new SqlCommand(sqlTemp);
                ds.Merge(DALL.ExecuteDataSet(sqlTemp, "Temp")); //账单
                if (ds.Tables["Temp"] != null && ds.Tables["Temp"].Rows.Count > 0)
                {
                    string year = ds.Tables["Temp"].Rows[0]["Bill_Year"].ToString(); //年份
                    string month = ds.Tables["Temp"].Rows[0]["Bill_Month"].ToString(); //月份
                    // The date is built from text: Bill_Month 9 gives year-9-01, parsed as the
                    // first of September of that year. An empty or non-numeric year or month makes
                    // Convert.ToDateTime throw, and the catch below rethrows it.
                    DateTime Bill_YearMonth = Convert.ToDateTime(year + "-" + month + "-01"); //2012-09-01
                    // Temp is removed so the helper table is not returned to the caller.
                    ds.Tables.Remove("Temp");

                    // Each vehicle row for the bill is left-joined to the credit-fee header for
                    // its first car number in that month. {0} is the bill code and {1} is the
                    // month start. The WHERE keeps rows whose TermDate is that month or NULL, and
                    // NULL is also what a vehicle with no header for that month gets from the
                    // join.
                    string sql = @"SELECT v_T_attemperVehicleMain.*,T_Balance_CancelAfterCerification_CreditFee.RowID FROM v_T_attemperVehicleMain  LEFT OUTER JOIN 

(select * from T_Balance_CancelAfterCerification_CreditFee  where TermDate='{1}') as T_Balance_CancelAfterCerification_CreditFee 

ON v_T_attemperVehicleMain.FirstCarNumber=T_Balance_CancelAfterCerification_CreditFee.CarNumber WHERE (WayB_AccountNo='{0}' AND TermDate='{1}') OR (WayB_AccountNo='{0}' AND TermDate IS NULL)";
                    //NODE:当TermDate为NULL时候 是历史数据导入 按照月份，车牌，账单号查询 导入报账单的功能已经取消
                    sql = string.Format(sql, EscapeSql(bill_Code), Bill_YearMonth.ToString("yyyy-MM-dd"));
                    cmd.CommandText = sql;
                    ds.Merge(DALL.ExecuteDataSet(sql, "T_attemperVehicleMain"));
                    // The three child queries run only when vehicle rows were found. With none,
                    // the result holds just the empty vehicle table.
                    if (ds.T_attemperVehicleMain.Rows.Count > 0)
                    {
                        // The list starts with 0 so the IN list is never empty. For example,
                        // header RowIDs 15 and 22 give "0,15,22".
                        string strRowIDs = "0";
                        string strRowsAttemper = "";
                        foreach (DataRow dr in ds.T_attemperVehicleMain.Rows)
                        {
                            string attemperCode = dr["AttemperVehicleCode"].ToString();
                            if (attemperCode != "")
                                strRowsAttemper += (strRowsAttemper == "" ? "" : ",") + "'" + EscapeSql(attemperCode) + "'";
                            // A vehicle with no matching header gets DBNull for RowID, which turns
                            // into empty text, so it adds nothing to the RowID list.
                            if (dr["RowID"] == null || dr["RowID"].ToString() == "") { continue; }
                            else
                                strRowIDs += "," + dr["RowID"];
                        }
                        // When no vehicle has a code, the list becomes '' so IN ('') stays valid
                        // SQL and matches only empty codes.
                        if (strRowsAttemper == "") strRowsAttemper = "''";
                        // Fetches the detail lines of the collected headers. The subject name
                        // comes from a join to the subject info table, and the car number comes
                        // from the header.
                        string sql1 =
                            string.Format(
                                @"SELECT T_baseBalanceSubject_Info.Subject_Name,T_Balance_CancelAfterCerification_CreditFee.CarNumber,
T_Balance_CancelAfterCerification_CreditFeeDetails.* FROM T_Balance_CancelAfterCerification_CreditFeeDetails 
LEFT OUTER JOIN T_Balance_CancelAfterCerification_CreditFee ON T_Balance_CancelAfterCerification_CreditFeeDetails.FartherRowID=T_Balance_CancelAfterCerification_CreditFee.RowID
LEFT OUTER JOIN T_baseBalanceSubject_Info ON T_Balance_CancelAfterCerification_CreditFeeDetails.Subject_Code=T_baseBalanceSubject_Info.Subject_Code WHERE FartherRowID IN({0})", strRowIDs.Replace("'',", "").Replace(",''", ""));
                                    //NODE:查询审核确认单明细
                        cmd.CommandText = sql1;
                        // Merged under the typed detail table's name, so it sits beside the
                        // vehicle rows in the returned dataset.
                        ds.Merge(DALL.ExecuteDataSet(sql1, "T_Balance_CancelAfterCerification_CreditFeeDetails"));
                        // Fetches driver other charges for the collected dispatch codes, with each
                        // charge's vehicle route and date columns added through a join on
                        // AttemperVehicleCode.
                        string sql2 =
                            string.Format(
                                @"SELECT T_attemperVehicleMain.FirstCarNumber,T_attemperVehicleMain.ComputeVehicleDate,T_attemperVehicleMain.FinishDate,T_attemperVehicleMain.beginCity,T_attemperVehicleMain.StartPlaceName,T_attemperVehicleMain.endcity,T_attemperVehicleMain.EndPlaceName,T_attemperDriverAnotherCharge.* FROM T_attemperDriverAnotherCharge LEFT OUTER JOIN dbo.T_attemperVehicleMain ON dbo.T_attemperDriverAnotherCharge.AttemperVehicleCode = dbo.T_attemperVehicleMain.AttemperVehicleCode WHERE  T_attemperDriverAnotherCharge.AttemperVehicleCode IN ({0})", strRowsAttemper);
                                    //NODE:司机本人其他费用 附带车牌及派车日期等字段
                        cmd.CommandText = sql2;
                        // Each child query reuses the dispatch-code list built above, so every
                        // child set covers the same vehicles.
                        ds.Merge(DALL.ExecuteDataSet(sql2, "T_attemperDriverAnotherCharge"));
                        string sql3 =
                            string.Format(
                                @"SELECT * FROM T_attemperVehicleAdditiveCharge WHERE AttemperVehicleCode IN({0})", strRowsAttemper);
                        cmd.CommandText = sql3;
                        // Additive charges are read without a join, one row per charge for the
                        // collected dispatch codes.
                        ds.Merge(DALL.ExecuteDataSet(sql3, "T_attemperVehicleAdditiveCharge"));
                    }
                }
            }
            catch (Exception sqlex)
            {
                // Any failure, including the date parse above, is passed on to the caller.
                throw sqlex;
            }

            return ds;
        }

        /// <summary>
        /// 查询派车单管理费，派车单相关表
        /// </summary>
        /// <param name="bill_Code"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectVehicleMgrFeeAndVehicleMain(string bill_Code)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                // Starts like SelectVehicleMgrFeeAndVehicleMainForNull: the first bill row with
                // this code gives the year and month.
                string sqlTemp = string.Format("SELECT TOP 1 * FROM T_AttemBlanceBill WHERE Bill_Code='{0}'", EscapeSql(bill_Code));
                SqlCommand cmd = new SqlCommand(sqlTemp);
                ds.Merge(DALL.ExecuteDataSet(sqlTemp, "Temp")); //账单
                if (ds.Tables["Temp"] != null && ds.Tables["Temp"].Rows.Count > 0)
                {
                    string year = ds.Tables["Temp"].Rows[0]["Bill_Year"].ToString(); //年份
                    string month = ds.Tables["Temp"].Rows[0]["Bill_Month"].ToString(); //月份
                    // Same text-to-date step as the method above. A bad year or month throws and
                    // is rethrown.
                    DateTime Bill_YearMonth = Convert.ToDateTime(year + "-" + month + "-01"); //2012-09-01
                    ds.Tables.Remove("Temp");

                    // Same vehicle query as the method above: rows stamped with this bill code,
                    // joined to that month's credit-fee header by first car number.
                    string sql = @"SELECT v_T_attemperVehicleMain.*,T_Balance_CancelAfterCerification_CreditFee.RowID FROM v_T_attemperVehicleMain  LEFT OUTER JOIN 

(select * from T_Balance_CancelAfterCerification_CreditFee  where TermDate='{1}') as T_Balance_CancelAfterCerification_CreditFee 

ON v_T_attemperVehicleMain.FirstCarNumber=T_Balance_CancelAfterCerification_CreditFee.CarNumber WHERE (WayB_AccountNo='{0}' AND TermDate='{1}') OR (WayB_AccountNo='{0}' AND TermDate IS NULL)";
                    //NODE:当TermDate为NULL时候 是历史数据导入 按照月份，车牌，账单号查询 导入报账单的功能已经取消
                    sql = string.Format(sql, EscapeSql(bill_Code), Bill_YearMonth.ToString("yyyy-MM-dd"));
                    cmd.CommandText = sql;
                    ds.Merge(DALL.ExecuteDataSet(sql, "T_attemperVehicleMain"));
                    if (ds.T_attemperVehicleMain.Rows.Count > 0)
                    {
                        // Starts with 0 so FartherRowID IN(...) always has at least one value.
                        string strRowIDs = "0";
                        string strRowsAttemper = "";
                        foreach (DataRow dr in ds.T_attemperVehicleMain.Rows)
                        {
                            string attemperCode = dr["AttemperVehicleCode"].ToString();
                            if (attemperCode != "")
                                strRowsAttemper += (strRowsAttemper == "" ? "" : ",") + "'" + EscapeSql(attemperCode) + "'";
                            if (dr["RowID"] == null || dr["RowID"].ToString() == "") { continue; }
                            else
                                strRowIDs += "," + dr["RowID"];
                        }
                        if (strRowsAttemper == "") strRowsAttemper = "''";
                        // This differs from SelectVehicleMgrFeeAndVehicleMainForNull only here:
                        // Subject_Name is taken from the detail table itself instead of a join to
                        // T_baseBalanceSubject_Info.
                        string sql1 =
                            string.Format(
                                @"SELECT T_Balance_CancelAfterCerification_CreditFeeDetails.Subject_Name,T_Balance_CancelAfterCerification_CreditFee.CarNumber,
T_Balance_CancelAfterCerification_CreditFeeDetails.* FROM T_Balance_CancelAfterCerification_CreditFeeDetails 
LEFT OUTER JOIN T_Balance_CancelAfterCerification_CreditFee ON T_Balance_CancelAfterCerification_CreditFeeDetails.FartherRowID=T_Balance_CancelAfterCerification_CreditFee.RowID
WHERE FartherRowID IN({0})", strRowIDs.Replace("'',", "").Replace(",''", ""));
                                    //NODE:查询审核确认单明细
                        cmd.CommandText = sql1;
                        ds.Merge(DALL.ExecuteDataSet(sql1, "T_Balance_CancelAfterCerification_CreditFeeDetails"));
                        string sql2 =
                            string.Format(
                                @"SELECT T_attemperVehicleMain.FirstCarNumber,T_attemperVehicleMain.ComputeVehicleDate,T_attemperVehicleMain.FinishDate,T_attemperVehicleMain.beginCity,T_attemperVehicleMain.StartPlaceName,T_attemperVehicleMain.endcity,T_attemperVehicleMain.EndPlaceName,T_attemperDriverAnotherCharge.* FROM T_attemperDriverAnotherCharge LEFT OUTER JOIN dbo.T_attemperVehicleMain ON dbo.T_attemperDriverAnotherCharge.AttemperVehicleCode = dbo.T_attemperVehicleMain.AttemperVehicleCode WHERE  T_attemperDriverAnotherCharge.AttemperVehicleCode IN ({0})", strRowsAttemper);
                                    //NODE:司机本人其他费用 附带车牌及派车日期等字段
                        cmd.CommandText = sql2;
                        // The driver charge and additive charge queries that follow match the
                        // method above.
                        ds.Merge(DALL.ExecuteDataSet(sql2, "T_attemperDriverAnotherCharge"));
                        string sql3 =
                            string.Format(
                                @"SELECT * FROM T_attemperVehicleAdditiveCharge WHERE AttemperVehicleCode IN({0})", strRowsAttemper);
                        cmd.CommandText = sql3;
                        ds.Merge(DALL.ExecuteDataSet(sql3, "T_attemperVehicleAdditiveCharge"));
                    }
                }
            }
            catch (Exception sqlex)
            {
                throw sqlex;
            }

            return ds;
        }

        /// <summary>
        /// 查询派车单管理费，派车单相关表
        /// </summary>
        /// <param name="bill_Code"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectVehicleMgrFeeAndVehicleMain_Adjust(string bill_Code)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                // Reads the bill from the adjustment table instead of T_AttemBlanceBill.
                string sqlTemp = string.Format("SELECT TOP 1 * FROM T_AttemBlanceBill_ADJ WHERE Bill_Code='{0}'", EscapeSql(bill_Code));
                SqlCommand cmd = new SqlCommand(sqlTemp);
                ds.Merge(DALL.ExecuteDataSet(sqlTemp, "Temp")); //账单
                if (ds.Tables["Temp"] != null && ds.Tables["Temp"].Rows.Count > 0)
                {
                    string year = ds.Tables["Temp"].Rows[0]["Bill_Year"].ToString(); //年份
                    string month = ds.Tables["Temp"].Rows[0]["Bill_Month"].ToString(); //月份
                    DateTime Bill_YearMonth = Convert.ToDateTime(year + "-" + month + "-01"); //2012-09-01
                    // Trim and ToUpper make values such as " c" compare equal to "C" below.
                    string Bill_Type = ds.Tables["Temp"].Rows[0]["Bill_Type"].ToString().Trim().ToUpper(); //账单是补退还是汇总单 B表示补退 C表示汇总单
                    ds.Tables.Remove("Temp");


                    // Vehicles are matched on Ref_BillCode rather than WayB_AccountNo. The
                    // TermDate test is written as one OR inside parentheses, which keeps the same
                    // rows as the two-branch form in the methods above.
                    string sql = @"SELECT v_T_attemperVehicleMain.*,T_Balance_CancelAfterCerification_CreditFee.RowID FROM v_T_attemperVehicleMain  LEFT OUTER JOIN 

(select * from T_Balance_CancelAfterCerification_CreditFee  where TermDate='{1}') as T_Balance_CancelAfterCerification_CreditFee 

ON v_T_attemperVehicleMain.FirstCarNumber=T_Balance_CancelAfterCerification_CreditFee.CarNumber WHERE  Ref_BillCode='{0}' AND (TermDate='{1}' OR  TermDate IS NULL)";
                    //NODE:当TermDate为NULL时候 是历史数据导入 按照月份，车牌，账单号查询 导入报账单的功能已经取消
                    sql = string.Format(sql, EscapeSql(bill_Code), Bill_YearMonth.ToString("yyyy-MM-dd"));
                    cmd.CommandText = sql;
                    ds.Merge(DALL.ExecuteDataSet(sql, "T_attemperVehicleMain"));
                    // Child tables load only for type C bills. For any other type, including B,
                    // only the vehicle rows are returned.
                    if (ds.T_attemperVehicleMain.Rows.Count > 0 && Bill_Type == "C")
                    {
                        string strRowIDs = "0";
                        string strRowsAttemper = "";
                        foreach (DataRow dr in ds.T_attemperVehicleMain.Rows)
                        {
                            string attemperCode = dr["AttemperVehicleCode"].ToString();
                            if (attemperCode != "")
                                strRowsAttemper += (strRowsAttemper == "" ? "" : ",") + "'" + EscapeSql(attemperCode) + "'";
                            if (dr["RowID"] == null || dr["RowID"].ToString() == "") { continue; }
                            else
                                strRowIDs += "," + dr["RowID"];
                        }
                        if (strRowsAttemper == "") strRowsAttemper = "''";
                        string sql1 =
                            string.Format(
                                @"SELECT T_Balance_CancelAfterCerification_CreditFeeDetails.Subject_Name,T_Balance_CancelAfterCerification_CreditFee.CarNumber,
T_Balance_CancelAfterCerification_CreditFeeDetails.* FROM T_Balance_CancelAfterCerification_CreditFeeDetails 
LEFT OUTER JOIN T_Balance_CancelAfterCerification_CreditFee ON T_Balance_CancelAfterCerification_CreditFeeDetails.FartherRowID=T_Balance_CancelAfterCerification_CreditFee.RowID
WHERE FartherRowID IN({0})", strRowIDs.Replace("'',", "").Replace(",''", ""));
                                    //NODE:查询审核确认单明细
                        cmd.CommandText = sql1;
                        ds.Merge(DALL.ExecuteDataSet(sql1, "T_Balance_CancelAfterCerification_CreditFeeDetails"));
                        string sql2 =
                            string.Format(
                                @"SELECT T_attemperVehicleMain.FirstCarNumber,T_attemperVehicleMain.ComputeVehicleDate,T_attemperVehicleMain.FinishDate,T_attemperVehicleMain.beginCity,T_attemperVehicleMain.StartPlaceName,T_attemperVehicleMain.endcity,T_attemperVehicleMain.EndPlaceName,T_attemperDriverAnotherCharge.* FROM T_attemperDriverAnotherCharge LEFT OUTER JOIN dbo.T_attemperVehicleMain ON dbo.T_attemperDriverAnotherCharge.AttemperVehicleCode = dbo.T_attemperVehicleMain.AttemperVehicleCode WHERE  T_attemperDriverAnotherCharge.AttemperVehicleCode IN ({0})", strRowsAttemper);
                                    //NODE:司机本人其他费用 附带车牌及派车日期等字段
                        cmd.CommandText = sql2;
                        ds.Merge(DALL.ExecuteDataSet(sql2, "T_attemperDriverAnotherCharge"));
                        string sql3 =
                            string.Format(
                                @"SELECT * FROM T_attemperVehicleAdditiveCharge WHERE AttemperVehicleCode IN({0})", strRowsAttemper);
                        cmd.CommandText = sql3;
                        ds.Merge(DALL.ExecuteDataSet(sql3, "T_attemperVehicleAdditiveCharge"));
                    }
                }
            }
            catch (Exception sqlex)
            {
                throw sqlex;
            }

            return ds;
        }

        /// <summary>
        /// 更新账单
        /// 
        /// </summary>
        /// <param name="dsMain"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain UpdateAttemperBalanceBill(DataSetAttemperVehicleMain dsMain)
        {
            // 获取数据库连接
            SqlConnection conn = new SqlConnection();
            // Each call opens its own connection from the static connection string instead of
            // going through DALL, so the transaction below covers only the helpers built in this
            // method.
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            SqlTransaction startTransaction = null;
            // Each helper object below receives this same transaction and connection, so all their
            // writes commit or roll back together.
            startTransaction = conn.BeginTransaction();

            try
            {
                // Leaving this block disposes the transaction, which rolls back any uncommitted
                // work. After commit or disposal the transaction reports no Connection, so the
                // catch then skips its Rollback.
                using (SqlTransaction tran = startTransaction)
                {
                    DAttemperBlanceBill da = new DAttemperBlanceBill(false, tran, conn);
                    DAttemperVehicleMain dAttemperVehicleMain = new DAttemperVehicleMain(false, tran, conn);
                    DVehicleMgrFeeDetails DVehicleMgrFeeDetails = new DVehicleMgrFeeDetails(false, tran, conn);
                    DDriverAnotherCharge DDriverAnotherCharge = new DDriverAnotherCharge(false, tran, conn);
                    DVehicleAdditiveCharge DVehicleAdditiveCharge = new DVehicleAdditiveCharge(false, tran, conn);

                    D_T_BalanceCarValueAffirm D_T_BalanceCarValueAffirm = new D_T_BalanceCarValueAffirm(false, tran, conn);
                    D_T_BalanceCarValueAffirm_Details D_T_BalanceCarValueAffirm_Details = new D_T_BalanceCarValueAffirm_Details(false, tran, conn);
                    D_T_Balance_DeductCalculation D_T_Balance_DeductCalculation = new D_T_Balance_DeductCalculation(false, tran, conn);
                    D_T_BalanceReimburseCalculation D_T_BalanceReimburseCalculation = new D_T_BalanceReimburseCalculation(false, tran, conn);
                    DMeetClearing_Sum M_Sum = new DMeetClearing_Sum(false, tran, conn);
                    DCommission_Sum C_Sum = new DCommission_Sum(false, tran, conn);

                    // The whole save is chosen by the state of the first bill row only. An empty
                    // bill table makes Rows[0] throw, which the catch turns into a rollback and a
                    // dsMain return.
                    switch (dsMain.T_AttemBlanceBill.Rows[0].RowState)
                    {
                        // The steps must stay in this order: insert the bill, copy its code into
                        // child rows, write the children, then copy the affirmation RowID into its
                        // dependants and write those.
                        case DataRowState.Added:
                            //插入账单
                            if (!da.UpdateBlanceBill(dsMain.T_AttemBlanceBill))
                            {
                                throw new Exception("EX0_HT0021:新增操作失败！");
                            }
                            //插入车辆
                            SetKeys(dsMain);
                            // With ||, the first helper that returns false stops the rest. The
                            // throw then rolls back everything, including the bill insert above.
                            if (!dAttemperVehicleMain.UpdateVehicleMain(dsMain.T_attemperVehicleMain)
                                || !DVehicleMgrFeeDetails.UpdateMgrFeeDetails(dsMain.T_Balance_CancelAfterCerification_CreditFeeDetails) //插入管理费
                                || !DDriverAnotherCharge.UpdateAnotherCharge(dsMain.T_attemperDriverAnotherCharge) //插入司机本人费用子项
                                || !DVehicleAdditiveCharge.UpdateAdditiveCharge(dsMain.T_attemperVehicleAdditiveCharge) //插入附加费用
                                || !M_Sum.UpdateClearing_Sum(dsMain.Tables["T_MeetClearing_Sum"]) //插入交接费汇总表
                                || !C_Sum.UpdateCommission_Sum(dsMain.Tables["T_Commission_Sum"]) //插入佣金汇总表
                                || !D_T_BalanceCarValueAffirm.UpdateCarValueAffirm(dsMain.T_BalanceCarValueAffirm) //车辆行驶费用核确单 
                               )
                            {
                                throw new Exception("EX0_HT0021:新增操作失败！");
                            }

                            // These three setters read the RowID of the first
                            // T_BalanceCarValueAffirm row after UpdateCarValueAffirm has run, so
                            // they copy whatever value that write left in the row.
                            SetKeysForT_BalanceCarValueAffirm_Details(dsMain);
                            SetKeysForT_Balance_DeductCalculation(dsMain);
                            SetKeysForT_BalanceReimburseCalculation(dsMain);
                            // The dependent tables are written only after their FatherRowID has
                            // been set, in one short-circuit chain like the one above.
                            if (!D_T_BalanceCarValueAffirm_Details.UpdateCarValueAffirm_Details(dsMain.T_BalanceCarValueAffirm_Details)
                                || !D_T_Balance_DeductCalculation.UpdateDeductCalculation(dsMain.T_Balance_DeductCalculation)
                                || !D_T_BalanceReimburseCalculation.UpdateReimburseCalculation(dsMain.T_BalanceReimburseCalculation))
                            {
                                throw new Exception("EX0_HT0021:新增操作失败！");
                            }

                            break;
                        case DataRowState.Modified:
                            // Only the bill and vehicle rows are written for an edited bill. Fee
                            // details, charges and affirmation tables are not touched in this
                            // branch.
                            if (!da.UpdateBlanceBill(dsMain.T_AttemBlanceBill) || !dAttemperVehicleMain.UpdateVehicleMain(dsMain.T_attemperVehicleMain))
                            {
                                throw new Exception("EX0_HT0021:更新操作失败！");
                            }

                            // Only the presence of the AddedFee key matters, not its value.
                            // Without the key, the two summary tables are left unsaved.
                            if (dsMain.ExtendedProperties.Contains("AddedFee")) //更新费用不会修改到这个值 只能是再次编辑账单的时候才能更新
                            {
                                if (!M_Sum.UpdateClearing_Sum(dsMain.Tables["T_MeetClearing_Sum"])
                                    || !C_Sum.UpdateCommission_Sum(dsMain.Tables["T_Commission_Sum"]))//编辑附加费用
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }
                            }

                            break;
                        case DataRowState.Deleted:
                            // The deleted path writes the bill, vehicle and credit-fee detail
                            // tables. Any false return throws and rolls back all three.
                            if (!da.UpdateBlanceBill(dsMain.T_AttemBlanceBill)
                                || !dAttemperVehicleMain.UpdateVehicleMain(dsMain.T_attemperVehicleMain)
                                || !DVehicleMgrFeeDetails.UpdateMgrFeeDetails(dsMain.T_Balance_CancelAfterCerification_CreditFeeDetails)
                               )
                            {
                                throw new Exception();
                            }
                            break;
                        // Unchanged and other states make no writes, but the empty transaction is
                        // still committed and the call counts as a success.
                        case DataRowState.Unchanged:
                            break;
                        case DataRowState.Detached | DataRowState.Unchanged:
                            break;
                        default:
                            break;
                    }
                    // A null return means the save succeeded. A non-null return means it failed.
                    startTransaction.Commit();
                    return null;
                }
            }
            catch (Exception)
            {
                // Every exception is swallowed here. The caller gets dsMain back, including any
                // in-memory changes that SetKeys made before the failure.
                if (startTransaction != null && startTransaction.Connection != null) startTransaction.Rollback();
                return dsMain;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is always closed
                // before returning.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 将账单号、币种写入派车单及汇总表
        /// </summary>
        /// <param name="ds"></param>
        private void SetKeys(DataSetAttemperVehicleMain ds)
        {
            // The bill code comes from the first bill row. This is the same value that
            // SelectVehicleMgrFeeAndVehicleMain later filters on through WayB_AccountNo.
            string Bill_Code = ds.T_AttemBlanceBill.Rows[0]["Bill_Code"].ToString(); //账单号

            //更新对账单号
            foreach (DataRow dr in ds.T_attemperVehicleMain)
            {
                // Every vehicle row in the dataset is marked as billed and given the bill code and
                // the bill's currency, whatever its own row state.
                dr["WayB_AccountFlag"] = "Y";
                dr["WayB_AccountNo"] = Bill_Code; //更新账单号
                dr["BillCurrecy"] = ds.T_AttemBlanceBill.Rows[0]["Bill_Currency"];
            }

            // The summary tables are optional in the dataset, so each is stamped only if present.
            // AccountCode is the key that SelectCommission later reads by.
            if (ds.Tables.Contains("T_MeetClearing_Sum"))
            {
                foreach (DataRow dr in ds.Tables["T_MeetClearing_Sum"].Rows)
                {
                    dr["AccountCode"] = Bill_Code; //更新账单号
                }
            }
            if (ds.Tables.Contains("T_Commission_Sum"))
            {
                foreach (DataRow dr in ds.Tables["T_Commission_Sum"].Rows)
                {
                    dr["AccountCode"] = Bill_Code; //更新账单号
                }
            }
            if (ds.Tables.Contains("T_BalanceCarValueAffirm"))
            {
                foreach (DataRow dr in ds.Tables["T_BalanceCarValueAffirm"].Rows)
                {
                    dr["AccountCode"] = Bill_Code; //更新账单号
                }
            }

        }

        /// <summary>
        /// 将车辆行驶费用核确单的RowID写入明细
        /// </summary>
        /// <param name="ds"></param>
        private void SetKeysForT_BalanceCarValueAffirm_Details(DataSetAttemperVehicleMain ds)
        {
            // Every detail row gets the first affirmation row's RowID as text. With no affirmation
            // rows, Rows[0] throws, and inside UpdateAttemperBalanceBill that causes a rollback.
            string T_BalanceCarValueAffirm_RowID = ds.T_BalanceCarValueAffirm.Rows[0]["RowID"].ToString(); //账单ID
            //更新对账单号
            foreach (DataRow dr in ds.T_BalanceCarValueAffirm_Details)
            {
                dr["FatherRowID"] = T_BalanceCarValueAffirm_RowID; //更新账单ID
            }
        }

        /// <summary>
        /// 将车辆行驶费用核确单的RowID写入扣款计算
        /// </summary>
        /// <param name="ds"></param>
        private void SetKeysForT_Balance_DeductCalculation(DataSetAttemperVehicleMain ds)
        {
            // Same rule as for the details: every deduction row points at the first affirmation
            // row, whichever affirmation it was built for.
            string T_BalanceCarValueAffirm_RowID = ds.T_BalanceCarValueAffirm.Rows[0]["RowID"].ToString(); //账单ID
            //更新对账单号
            foreach (DataRow dr in ds.T_Balance_DeductCalculation)
            {
                dr["FatherRowID"] = T_BalanceCarValueAffirm_RowID; //更新账单ID
            }
        }

        /// <summary>
        /// 将车辆行驶费用核确单的RowID写入报销计算
        /// </summary>
        /// <param name="ds"></param>
        private void SetKeysForT_BalanceReimburseCalculation(DataSetAttemperVehicleMain ds)
        {
            // Same rule again for the reimbursement rows. The export method below reads all three
            // tables back by this FatherRowID.
            string T_BalanceCarValueAffirm_RowID = ds.T_BalanceCarValueAffirm.Rows[0]["RowID"].ToString(); //账单ID
            //更新对账单号
            foreach (DataRow dr in ds.T_BalanceReimburseCalculation)
            {
                dr["FatherRowID"] = T_BalanceCarValueAffirm_RowID; //更新账单ID
            }
        }

        /// <summary>
        /// 查询派车单
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private DataSetAttemperVehicleMain SelectAttemperVehicleMain(SelectPaginationParameter parameter)
        {
            // The local DALL hides the instance field, so each call uses a fresh helper.
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            SQLHelper DALL = new SQLHelper();
            try
            {
                if (parameter == null) parameter = new SelectPaginationParameter();
                if (!parameter.IsNotPagination)
                {
                    parameter.StrTableName = "v_T_attemperVehicleMain";
                    parameter.StrDsTablename = "T_attemperVehicleMain";
                    ds.Merge(DALL.SelectPagination(parameter));
                }
                else
                {
                    // WHERE 1=1 is already present, so here the condition must start with AND,
                    // unlike the unpaged query in SelectAttemperBlanceBill.
                    string sql = "SELECT * FROM v_T_attemperVehicleMain WHERE 1=1";
                    if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Equals(string.Empty))
                        sql += parameter.StrSqlSelectCondition;
                    SqlCommand sc = new SqlCommand(sql);
                    ds.Merge(DALL.SelectDataSet(sc, "T_attemperVehicleMain"));
                }

            }
            catch (Exception sqlex)
            {
                throw sqlex;
            }

            return ds;
        }

        /// <summary>
        /// 查询账单审核表相关数据 账单 账单审核
        /// </summary>
        /// <param name="bill_Code"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain SelectAttemperBalanceBillCheck(string bill_Code)
        {
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            try
            {
                // All bill rows with this code are read here, unlike the TOP 1 reads elsewhere in
                // this class.
                string sql = string.Format(@"SELECT * FROM T_AttemBlanceBill WHERE Bill_Code='{0}'", EscapeSql(bill_Code));
                SqlCommand sc = new SqlCommand(sql);
                ds.Merge(DALL.SelectDataSet(sc, "T_AttemBlanceBill"));

                // The same command object is reused by changing only its text. Check rows are
                // linked to the bill through Chk_BillCode.
                sql = string.Format("SELECT * FROM T_AttemBlanceBillCheck WHERE Chk_BillCode='{0}'", EscapeSql(bill_Code));
                sc.CommandText = sql;
                ds.Merge(DALL.SelectDataSet(sc, "T_AttemBlanceBillCheck"));

            }
            catch (Exception sqlex)
            {
                throw sqlex;
            }

            return ds;
        }

        /// <summary>
        /// 更新账单审核表相关数据 账单 账单审核
        /// </summary>
        /// <param name="dsMain"></param>
        /// <returns></returns>
        public DataSetAttemperVehicleMain UpdateAttemperBalanceBillCheck(DataSetAttemperVehicleMain dsMain)
        {
            // 获取数据库连接
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            SqlTransaction startTransaction = null;
            startTransaction = conn.BeginTransaction();

            try
            {
                using (SqlTransaction tran = startTransaction)
                {
                    // This helper is built without the transaction or connection, unlike the
                    // helpers in UpdateAttemperBalanceBill.
                    DAttemperBlanceBillCheck da = new DAttemperBlanceBillCheck();
                    if (!da.UpdateBlanceBillCheck(dsMain.T_AttemBlanceBillCheck))
                    {
                        throw new Exception("EX0_HT0021:更新操作失败！");
                    }

                    // Success returns null.
                    startTransaction.Commit();
                    return null;
                }
            }
            catch (Exception)
            {
                if (startTransaction != null && startTransaction.Connection != null) startTransaction.Rollback();
                // Failure also returns null, and the exception is swallowed, so the return value
                // is the same either way.
                return null;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 加载账单汇总信息
        /// </summary>
        /// <param name="bill_Code"></param>
        /// <returns></returns>
        public DataSet SelectCommission(string bill_Code)
        {
            try
            {
                DataSet ds = new DataSet();
                SqlCommand cmd = new SqlCommand();
                // Only the first commission row for the bill is read. AccountCode is the bill code
                // written by SetKeys.
                cmd.CommandText = string.Format("SELECT TOP 1 * FROM T_Commission_Sum WHERE AccountCode='{0}'", EscapeSql(bill_Code)); //佣金
                cmd.CommandType = CommandType.Text;
                ds.Merge(DALL.SelectDataSet(cmd, "T_Commission_Sum"));
                // Likewise, only the first clearing row is read. Both results share one plain
                // DataSet under their own table names.
                cmd.CommandText = string.Format("SELECT TOP 1 * FROM T_MeetClearing_Sum WHERE AccountCode='{0}'", EscapeSql(bill_Code)); //交接费
                cmd.CommandType = CommandType.Text;
                ds.Merge(DALL.SelectDataSet(cmd, "T_MeetClearing_Sum"));
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public DataSet SelectAccountCheckingOrderOutExcel_GuaKao(SelectPaginationParameter param)
        {
            // dss is the returned set. It stays empty unless at least one affirmation row is
            // found.
            DataSet dss = new DataSet();
            DataSetAccountCheckingOrder ds = new DataSetAccountCheckingOrder();
            try
            {
                SqlCommand cmd = new SqlCommand();
                // A null param loads every affirmation row. Otherwise the condition is appended
                // after WHERE 1=1 and must begin with AND.
                string sql = @"select * from T_BalanceCarValueAffirm where 1=1 ";
                if (param != null)
                {
                    sql += param.StrSqlSelectCondition;
                }
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                ds.Merge(DALL.SelectDataSet(cmd, "T_BalanceCarValueAffirm"));
                if (ds.T_BalanceCarValueAffirm.Rows.Count > 0)
                {
                    // The list starts with -1 so the IN list is never empty. For example, RowIDs 7
                    // and 9 give " AND FatherRowID in (-1,7,9)".
                    string strWhere = " AND FatherRowID in (-1";
                    foreach (DataRow dr in ds.T_BalanceCarValueAffirm.Rows)
                    {
                        strWhere += "," + dr["RowID"].ToString();
                    }
                    strWhere += ")";
                    // The month window and car number come from the first affirmation row only. A
                    // HaveDate in mid-March gives TermDate from the first of March up to, but not
                    // including, the first of April. The header matches if either car number
                    // equals that first car number.
                    string strCarNumber = " AND TermDate >= '" + Convert.ToDateTime(ds.T_BalanceCarValueAffirm.Rows[0]["HaveDate"]).ToString("yyyy-MM-01") + "' AND TermDate < '" + Convert.ToDateTime(ds.T_BalanceCarValueAffirm.Rows[0]["HaveDate"]).AddMonths(1).ToString("yyyy-MM-01") + "' AND (CarNumber = '" + EscapeSql(ds.T_BalanceCarValueAffirm.Rows[0]["FirstCarNumber"].ToString()) + "' OR  SecondCarNumber = '" + EscapeSql(ds.T_BalanceCarValueAffirm.Rows[0]["FirstCarNumber"].ToString()) + "')";
                    // Details, deductions and reimbursements are all filtered by the same
                    // FatherRowID list, so they cover every loaded affirmation row.
                    sql = @" select * from T_BalanceCarValueAffirm_Details where 1=1 " + strWhere;
                    cmd.CommandText = sql;
                    cmd.CommandType = CommandType.Text;
                    ds.Merge(DALL.SelectDataSet(cmd, "T_BalanceCarValueAffirm_Details"));
                    sql = @" select * from T_Balance_DeductCalculation where 1=1 " + strWhere;
                    cmd.CommandText = sql;
                    cmd.CommandType = CommandType.Text;
                    ds.Merge(DALL.SelectDataSet(cmd, "T_Balance_DeductCalculation"));
                    // Reimbursements are read from a view but merged into the typed
                    // T_BalanceReimburseCalculation table.
                    sql = @" select * from V_BalanceReimburseCalculation where 1=1 " + strWhere;
                    cmd.CommandText = sql;
                    cmd.CommandType = CommandType.Text;
                    ds.Merge(DALL.SelectDataSet(cmd, "T_BalanceReimburseCalculation"));
                    // Credit-fee details come from a view for headers in that month and car,
                    // leaving out the two subject names listed in the query.
                    sql = @" select * from V_CreditFeeDetails where 1=1 and Subject_Name Not in ('税前抵扣社保','安全互助基金') and FartherRowID in (Select RowID from T_Balance_CancelAfterCerification_CreditFee where 1=1 " + strCarNumber + ")";
                    cmd.CommandText = sql;
                    cmd.CommandType = CommandType.Text;
                    ds.Merge(DALL.SelectDataSet(cmd, "T_Balance_CancelAfterCerification_CreditFeeDetails"));
                    // When fee details exist, each affirmation row gets a copy of every detail.
                    // For example, 2 affirmations and 3 details make 6 check-off rows. Details are
                    // not matched to individual affirmations.
                    if (ds.Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"].Rows.Count > 0)
                    {
                        foreach (DataRow dr1 in ds.T_BalanceCarValueAffirm.Rows)
                        {
                            foreach (DataRow dr2 in ds.Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"].Rows)
                            {
                                DataRow dr = ds.T_BalanceCheckOffDetails.NewRow();
                                dr["FatherRowID"] = dr1["RowID"];
                                dr["FeeName"] = dr2["Subject_Name"];
                                dr["CheckOffFee"] = dr2["Price"];
                                dr["Remark"] = dr2["Remark"];
                                ds.T_BalanceCheckOffDetails.Rows.Add(dr);
                            }
                        }
                    }else
                    {
                        // With no fee details, the distinct subject list for the form code is
                        // loaded instead, in Rank order. ToExcel <> 'N' also drops rows where
                        // ToExcel is NULL, because a comparison with NULL is not true in SQL.
                        sql=@"SELECT DISTINCT  dbo.T_baseBalanceSubject_Info.Subject_Code, dbo.T_baseBalanceSubject_Info.Subject_Name, 
                      dbo.T_baseBalanceSubject_Info.Subject_Id, dbo.T_baseBalanceSubject_Info.Subject_Type, dbo.T_baseBalanceSubject_Info.Rank, 
                      dbo.T_baseBalanceSubject_Info.Currency_Type_Name, dbo.T_baseBalanceSubject_Info.ToExcel, 
                      dbo.T_baseBalanceSubject_Info.Operation_Company_Code, dbo.T_baseBalanceSubject_Info.Sys_Company_Code
                        FROM         dbo.T_sysBalanceType INNER JOIN
                      dbo.T_sysFormAndBalanceTypeRelation ON 
                      dbo.T_sysBalanceType.SysBalanceType = dbo.T_sysFormAndBalanceTypeRelation.SysBalanceType INNER JOIN
                      dbo.T_baseBalanceSubject_Type ON dbo.T_sysBalanceType.SysBalanceType = dbo.T_baseBalanceSubject_Type.SysBalanceType INNER JOIN
                      dbo.T_baseBalanceSubject_Info ON dbo.T_baseBalanceSubject_Type.Subject_Id = dbo.T_baseBalanceSubject_Info.Subject_Id
                        WHERE     (1 = 1)  and (dbo.T_sysFormAndBalanceTypeRelation.Form_Code = '082700') and ToExcel <> 'N'  ORDER BY dbo.T_baseBalanceSubject_Info.Rank";
                        cmd.CommandText = sql;
                        cmd.CommandType = CommandType.Text;
                        ds.Merge(DALL.SelectDataSet(cmd, "T_Balance_CancelAfterCerification_CreditFeeDetailsOther"));
                        foreach (DataRow dr1 in ds.T_BalanceCarValueAffirm.Rows)
                        {
                            foreach (DataRow dr2 in ds.Tables["T_Balance_CancelAfterCerification_CreditFeeDetailsOther"].Rows)
                            {
                                // Each affirmation row gets one placeholder per subject, with a
                                // fee of 0 and an empty remark.
                                DataRow dr = ds.T_BalanceCheckOffDetails.NewRow();
                                dr["FatherRowID"] = dr1["RowID"];
                                dr["FeeName"] = dr2["Subject_Name"];
                                dr["CheckOffFee"] = 0;
                                dr["Remark"] = "";
                                ds.T_BalanceCheckOffDetails.Rows.Add(dr);
                            }
                        }
                    }
                    // Copies every table of the typed set into the plain DataSet. This runs only
                    // when affirmation rows were found.
                    dss.Merge(ds);
                }
            }
            catch (Exception ex)
            {
                // Rethrown to the caller. Nothing from this call is returned on failure.
                throw ex;
            }

            return dss;
        }
    }
}
