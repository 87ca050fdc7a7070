/*
 * Builds a one-year RMB receivables summary per customer, month by month, for export to Excel. For
 * each month from 1 to 12 it queries the receivable view for that calendar month and folds each
 * returned record into one typed table. The table holds one row per customer name, operation area
 * and normalised operation type, with per-month fee, received amount, balance and all-back flag,
 * plus yearly totals. A second pass merges rows that share customer name and operation type across
 * areas: the first row met in each group receives the column sums and the other rows are deleted.
 * The summarised table is then merged into a new DataSet, which is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using MODEL.PublicControl;

namespace DAL
{
    /// <summary>
    /// 应收账龄表
    /// </summary>
    public partial class DALBalanceFollow : CommonClass
    {

        #region 应收账款统计表按RMB出纳表作Excel

        /// <summary>
        /// 根据查询条件，取应收账款统计表按RMB出纳表数据
        /// </summary>
        /// <param name="param">查询条件</param>
        /// <returns>查询结果</returns>
        public DataSet SelectAccountReceivableAge_RMBForExport_old(SelectPaginationParameter param)
        {
            // Container that is returned; it stays empty until the summarised typed table is
            // merged into it at the end.
            DataSet TmpSet = new DataSet();
            // The typed table T_OutExcelMonth_Info accumulates across all twelve month queries, so
            // records from every month fold into the same rows. The order of the months decides
            // which record creates a row, and so which record supplies its RowID, CustCode and
            // SaleMan.
            DataSetBlanceOutExcel_HKD_RMB UDs_Balance = new DataSetBlanceOutExcel_HKD_RMB();
            int i = 0;

            // i is the month number, from 1 to 12. It sets the date range of the query and chooses
            // which month's columns the switch statements below update.
            for (i = 1; i < 13; i++)
            {
                // StrSqlSelect is used as the year part of a date. Appending a dash and the month
                // number must give text that Convert.ToDateTime can parse, otherwise it throws a
                // FormatException before any query runs.
                string strSqlSelect = param.StrSqlSelectCondition;
                SqlCommand selectCmd = new SqlCommand();
                DataSet Auxclass_set = new DataSet();
                // The range runs from the first of month i inclusive to the first of the next
                // month exclusive. For i = 12, AddMonths(1) moves into January of the next year,
                // so December still covers the whole month. Records of type 往来业务 or 异常 are
                // excluded, and only RMB rows are kept. CondtionStr is pasted in as raw SQL, so
                // the key must be present in ExtendedProperties or ToString throws. It must also
                // end with whitespace, because "order by" follows it directly.
                string auxclass_info_str = "Select * from V_Balance_ReceivableInfo_ToExcel_HKD_RMB " +
                                           "where operationtype<>'往来业务' and operationtype<>'异常' and  TheirRange >= '" + Convert.ToDateTime(strSqlSelect + "-" + i.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" + Convert.ToDateTime(strSqlSelect + "-" + i.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "'" + " AND CurrencyType = 'RMB' " + (param.ExtendedProperties)["CondtionStr"].ToString() + "order by CustName,TheirRange";
                selectCmd.CommandType = CommandType.Text;
                string[] auxclass_tablesArray = { "V_Balance_ReceivableInfo_ToExcel_HKD_RMB" };
                // ExecuteDataSet comes from the base class. Its result is merged into a set
                // created fresh for this month, so the loop below sees only month i's records,
                // sorted by customer name and then by date range.
                Auxclass_set.Merge(this.ExecuteDataSet(auxclass_info_str, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));
                // Each record adds its receivable and received amounts to exactly one summary row:
                // either a new row, or the existing row with the same name, area and mapped type.
                foreach (DataRow dr in Auxclass_set.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // Only the very first January record takes this path, while the table is still
                    // empty, and it creates the row without searching. If January returns no
                    // records, the first record of a later month goes through the else branch
                    // instead, finds no match and creates the row there.
                    if (UDs_Balance.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                    {
                        DataRow dr1 = UDs_Balance.T_OutExcelMonth_Info.NewRow();
                        dr1["CustCode"] = dr["CustCode"];
                        dr1["CustName"] = dr["CustName"];
                        // RowID, CustCode and SaleMan come only from the record that creates the
                        // row; later records with the same key only add amounts. RowID is used in
                        // the second pass to tell rows in a group apart.
                        dr1["RowID"] = dr["RowID"];
                        // Only 海运业务 and 空运业务 keep their own type; every other operation type is
                        // stored as 陆运业务. All such records for one customer and area therefore
                        // share a single row.
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                            dr1["OperationType"] = dr["OperationType"];
                        else
                            dr1["OperationType"] = "陆运业务";
                        dr1["OperationArea"] = dr["OperationArea"];
                        dr1["SaleMan"] = dr["SalesMan"];

                        dr1["January_Fee"] = dr["AmountReceivable"];
                        dr1["January_RealFee"] = dr["ReceivedMoney"];
                        // An IsAllback of N or empty gives N. Any other value, not only Y, gives
                        // Y.
                        if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            dr1["January_AllBack"] = "N";
                        else
                            dr1["January_AllBack"] = "Y";
                        // The balance is fee minus received. A record with AmountReceivable 1000
                        // and ReceivedMoney 400 gives a January balance of 600.
                        dr1["January_Balance"] = Convert.ToDecimal(dr1["January_Fee"]) - Convert.ToDecimal(dr1["January_RealFee"]);

                        // All twelve month fees are summed even though only January has been set.
                        // This needs the other month columns to hold a numeric default in the
                        // typed table, because Convert.ToDecimal throws InvalidCastException on
                        // DBNull.
                        dr1["TotalFee"] = Convert.ToDecimal(dr1["January_Fee"]) + Convert.ToDecimal(dr1["February_Fee"]) + Convert.ToDecimal(dr1["March_Fee"]) + Convert.ToDecimal(dr1["April_Fee"]) + Convert.ToDecimal(dr1["May_Fee"]) + Convert.ToDecimal(dr1["June_Fee"]) + Convert.ToDecimal(dr1["July_Fee"]) + Convert.ToDecimal(dr1["August_Fee"]) + Convert.ToDecimal(dr1["September_Fee"]) + Convert.ToDecimal(dr1["October_Fee"]) + Convert.ToDecimal(dr1["November_Fee"]) + Convert.ToDecimal(dr1["December_Fee"]);
                        dr1["TotalRealFee"] = Convert.ToDecimal(dr1["January_RealFee"]) + Convert.ToDecimal(dr1["February_RealFee"]) + Convert.ToDecimal(dr1["March_RealFee"]) + Convert.ToDecimal(dr1["April_RealFee"]) + Convert.ToDecimal(dr1["May_RealFee"]) + Convert.ToDecimal(dr1["June_RealFee"]) + Convert.ToDecimal(dr1["July_RealFee"]) + Convert.ToDecimal(dr1["August_RealFee"]) + Convert.ToDecimal(dr1["September_RealFee"]) + Convert.ToDecimal(dr1["October_RealFee"]) + Convert.ToDecimal(dr1["November_RealFee"]) + Convert.ToDecimal(dr1["December_RealFee"]);
                        dr1["TotalBalance"] = Convert.ToDecimal(dr1["TotalFee"]) - Convert.ToDecimal(dr1["TotalRealFee"]);
                        // The row is added before the next record is read, so the next record with
                        // the same key finds it through the Select in the else branch.
                        UDs_Balance.T_OutExcelMonth_Info.Rows.Add(dr1);
                    }
                    else
                    {

                        // The same type mapping used when creating a row is applied before
                        // searching, so the lookup compares against the stored OperationType
                        // values.
                        string _OperationType = "";
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                            _OperationType = dr["OperationType"].ToString();
                        else
                            _OperationType = "陆运业务";
                        // Single quotes are doubled because the values are embedded as string
                        // literals in a DataTable filter expression; a name containing an
                        // apostrophe would otherwise end the literal early. A row is only added
                        // after this search finds nothing, so at most one row exists per name,
                        // area and type, and datarow[0] is that row.
                        DataRow[] datarow = UDs_Balance.T_OutExcelMonth_Info.Select("CustName = '" + dr["CustName"].ToString().Replace("'", "''") + "'AND OperationArea = '" + dr["OperationArea"].ToString().Replace("'", "''") + "'AND OperationType = '" + _OperationType.Replace("'", "''") + "'");
                        if (datarow.Length > 0)
                        {

                            // Each case updates only month i's columns. A row fed by records from
                            // several months therefore carries each month's amounts in that
                            // month's own columns.
                            switch (i)
                            {
                                case 1:
                                    // Amounts accumulate. Two January records of 300 and 200 for
                                    // the same key leave January_Fee at 500 and add both received
                                    // amounts to January_RealFee.
                                    datarow[0]["January_Fee"] = Convert.ToDecimal(datarow[0]["January_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["January_RealFee"] = Convert.ToDecimal(datarow[0]["January_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    // The flag sticks at N. Once any record for the month is N or
                                    // empty, later records cannot switch it back, so a month shows
                                    // Y only if none of its records was N or empty. Records Y, N,
                                    // Y give N.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["January_AllBack"] = "N";
                                    else
                                    {
                                        // If the column is still null because the row was created
                                        // in another month, ToString gives an empty string, which
                                        // is not N. The first non-N record then sets it to Y.
                                        if (datarow[0]["January_AllBack"].ToString() != "N")
                                            datarow[0]["January_AllBack"] = "Y";

                                    }
                                    // The balance is recomputed from the accumulated fee and
                                    // received amount rather than added to. After the 300 and 200
                                    // fees above with 100 received in total, it is 400.
                                    datarow[0]["January_Balance"] = Convert.ToDecimal(datarow[0]["January_Fee"]) - Convert.ToDecimal(datarow[0]["January_RealFee"]);
                                    break;
                                // February through December repeat the January pattern, and each
                                // case touches only its own month's fee, received, flag and
                                // balance columns.
                                case 2:
                                    datarow[0]["February_Fee"] = Convert.ToDecimal(datarow[0]["February_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["February_RealFee"] = Convert.ToDecimal(datarow[0]["February_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["February_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["February_AllBack"].ToString() != "N")
                                            datarow[0]["February_AllBack"] = "Y";

                                    }
                                    datarow[0]["February_Balance"] = Convert.ToDecimal(datarow[0]["February_Fee"]) - Convert.ToDecimal(datarow[0]["February_RealFee"]);
                                    break;
                                case 3:
                                    // Suppose a row was created by a January record. A March
                                    // record with the same name, area and type fills its March
                                    // columns here and leaves the January values as they are.
                                    datarow[0]["March_Fee"] = Convert.ToDecimal(datarow[0]["March_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["March_RealFee"] = Convert.ToDecimal(datarow[0]["March_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["March_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["March_AllBack"].ToString() != "N")
                                            datarow[0]["March_AllBack"] = "Y";

                                    }
                                    datarow[0]["March_Balance"] = Convert.ToDecimal(datarow[0]["March_Fee"]) - Convert.ToDecimal(datarow[0]["March_RealFee"]);
                                    break;
                                case 4:
                                    datarow[0]["April_Fee"] = Convert.ToDecimal(datarow[0]["April_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["April_RealFee"] = Convert.ToDecimal(datarow[0]["April_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["April_AllBack"] = "N";
                                    else
                                    {
                                        // As in every month, a Y record only sets Y when the
                                        // stored April flag is not already N.
                                        if (datarow[0]["April_AllBack"].ToString() != "N")
                                            datarow[0]["April_AllBack"] = "Y";

                                    }
                                    datarow[0]["April_Balance"] = Convert.ToDecimal(datarow[0]["April_Fee"]) - Convert.ToDecimal(datarow[0]["April_RealFee"]);
                                    break;
                                case 5:
                                    datarow[0]["May_Fee"] = Convert.ToDecimal(datarow[0]["May_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["May_RealFee"] = Convert.ToDecimal(datarow[0]["May_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["May_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["May_AllBack"].ToString() != "N")
                                            datarow[0]["May_AllBack"] = "Y";

                                    }
                                    datarow[0]["May_Balance"] = Convert.ToDecimal(datarow[0]["May_Fee"]) - Convert.ToDecimal(datarow[0]["May_RealFee"]);
                                    break;
                                case 6:
                                    datarow[0]["June_Fee"] = Convert.ToDecimal(datarow[0]["June_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["June_RealFee"] = Convert.ToDecimal(datarow[0]["June_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["June_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["June_AllBack"].ToString() != "N")
                                            datarow[0]["June_AllBack"] = "Y";

                                    }
                                    datarow[0]["June_Balance"] = Convert.ToDecimal(datarow[0]["June_Fee"]) - Convert.ToDecimal(datarow[0]["June_RealFee"]);
                                    break;
                                case 7:
                                    // July amounts for an existing row are added on top of
                                    // whatever earlier July records with this key already
                                    // contributed.
                                    datarow[0]["July_Fee"] = Convert.ToDecimal(datarow[0]["July_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["July_RealFee"] = Convert.ToDecimal(datarow[0]["July_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["July_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["July_AllBack"].ToString() != "N")
                                            datarow[0]["July_AllBack"] = "Y";

                                    }
                                    datarow[0]["July_Balance"] = Convert.ToDecimal(datarow[0]["July_Fee"]) - Convert.ToDecimal(datarow[0]["July_RealFee"]);
                                    break;
                                case 8:
                                    datarow[0]["August_Fee"] = Convert.ToDecimal(datarow[0]["August_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["August_RealFee"] = Convert.ToDecimal(datarow[0]["August_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["August_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["August_AllBack"].ToString() != "N")
                                            datarow[0]["August_AllBack"] = "Y";

                                    }
                                    datarow[0]["August_Balance"] = Convert.ToDecimal(datarow[0]["August_Fee"]) - Convert.ToDecimal(datarow[0]["August_RealFee"]);
                                    break;
                                case 9:
                                    datarow[0]["September_Fee"] = Convert.ToDecimal(datarow[0]["September_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["September_RealFee"] = Convert.ToDecimal(datarow[0]["September_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["September_AllBalance"] = "N";
                                    else
                                    {
                                        if (datarow[0]["September_AllBalance"].ToString() != "N")
                                            datarow[0]["September_AllBalance"] = "Y";

                                    }
                                    datarow[0]["September_Balance"] = Convert.ToDecimal(datarow[0]["September_Fee"]) - Convert.ToDecimal(datarow[0]["September_RealFee"]);
                                    break;
                                case 10:
                                    datarow[0]["October_Fee"] = Convert.ToDecimal(datarow[0]["October_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["October_RealFee"] = Convert.ToDecimal(datarow[0]["October_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["October_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["October_AllBack"].ToString() != "N")
                                            datarow[0]["October_AllBack"] = "Y";

                                    }
                                    datarow[0]["October_Balance"] = Convert.ToDecimal(datarow[0]["October_Fee"]) - Convert.ToDecimal(datarow[0]["October_RealFee"]);
                                    break;
                                case 11:
                                    datarow[0]["November_Fee"] = Convert.ToDecimal(datarow[0]["November_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["November_RealFee"] = Convert.ToDecimal(datarow[0]["November_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["November_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["November_AllBack"].ToString() != "N")
                                            datarow[0]["November_AllBack"] = "Y";

                                    }
                                    datarow[0]["November_Balance"] = Convert.ToDecimal(datarow[0]["November_Fee"]) - Convert.ToDecimal(datarow[0]["November_RealFee"]);
                                    break;
                                case 12:
                                    // December records come from the query whose upper bound is
                                    // the first of January of the following year.
                                    datarow[0]["December_Fee"] = Convert.ToDecimal(datarow[0]["December_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    datarow[0]["December_RealFee"] = Convert.ToDecimal(datarow[0]["December_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        datarow[0]["December_AllBack"] = "N";
                                    else
                                    {
                                        if (datarow[0]["December_AllBack"].ToString() != "N")
                                            datarow[0]["December_AllBack"] = "Y";

                                    }
                                    datarow[0]["December_Balance"] = Convert.ToDecimal(datarow[0]["December_Fee"]) - Convert.ToDecimal(datarow[0]["December_RealFee"]);
                                    break;
                            }
                            // After any month update, the yearly totals are rebuilt from all
                            // twelve month columns. A July record of 800 therefore raises TotalFee
                            // by exactly 800.
                            datarow[0]["TotalFee"] = Convert.ToDecimal(datarow[0]["January_Fee"]) + Convert.ToDecimal(datarow[0]["February_Fee"]) + Convert.ToDecimal(datarow[0]["March_Fee"]) + Convert.ToDecimal(datarow[0]["April_Fee"]) + Convert.ToDecimal(datarow[0]["May_Fee"]) + Convert.ToDecimal(datarow[0]["June_Fee"]) + Convert.ToDecimal(datarow[0]["July_Fee"]) + Convert.ToDecimal(datarow[0]["August_Fee"]) + Convert.ToDecimal(datarow[0]["September_Fee"]) + Convert.ToDecimal(datarow[0]["October_Fee"]) + Convert.ToDecimal(datarow[0]["November_Fee"]) + Convert.ToDecimal(datarow[0]["December_Fee"]);
                            datarow[0]["TotalRealFee"] = Convert.ToDecimal(datarow[0]["January_RealFee"]) + Convert.ToDecimal(datarow[0]["February_RealFee"]) + Convert.ToDecimal(datarow[0]["March_RealFee"]) + Convert.ToDecimal(datarow[0]["April_RealFee"]) + Convert.ToDecimal(datarow[0]["May_RealFee"]) + Convert.ToDecimal(datarow[0]["June_RealFee"]) + Convert.ToDecimal(datarow[0]["July_RealFee"]) + Convert.ToDecimal(datarow[0]["August_RealFee"]) + Convert.ToDecimal(datarow[0]["September_RealFee"]) + Convert.ToDecimal(datarow[0]["October_RealFee"]) + Convert.ToDecimal(datarow[0]["November_RealFee"]) + Convert.ToDecimal(datarow[0]["December_RealFee"]);
                            // TotalBalance is taken from the rebuilt totals, so it stays equal to
                            // TotalFee minus TotalRealFee after every update.
                            datarow[0]["TotalBalance"] = Convert.ToDecimal(datarow[0]["TotalFee"]) - Convert.ToDecimal(datarow[0]["TotalRealFee"]);
                        }
                        else
                        {
                            // No row exists yet for this key, so a new row is built and its
                            // identity fields are taken from this record.
                            DataRow dr1 = UDs_Balance.T_OutExcelMonth_Info.NewRow();
                            dr1["CustCode"] = dr["CustCode"];
                            dr1["CustName"] = dr["CustName"];
                            dr1["RowID"] = dr["RowID"];
                            if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                                dr1["OperationType"] = dr["OperationType"];
                            else
                                dr1["OperationType"] = "陆运业务";
                            dr1["OperationArea"] = dr["OperationArea"];
                            dr1["SaleMan"] = dr["SalesMan"];
                            // Only month i's columns are set here. The other eleven months keep
                            // the table's default values until records from those months merge in.
                            switch (i)
                            {
                                // Reached for January when a later January record has a key that
                                // no earlier record created.
                                case 1:
                                    // The record's values are copied directly rather than added,
                                    // because the row is new.
                                    dr1["January_Fee"] = dr["AmountReceivable"];
                                    dr1["January_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["January_AllBack"] = "N";
                                    else
                                        dr1["January_AllBack"] = "Y";
                                    // For a new row the balance is just this record's fee minus
                                    // its received amount.
                                    dr1["January_Balance"] = Convert.ToDecimal(dr1["January_Fee"]) - Convert.ToDecimal(dr1["January_RealFee"]);
                                    break;
                                case 2:
                                    dr1["February_Fee"] = dr["AmountReceivable"];
                                    dr1["February_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["February_AllBack"] = "N";
                                    else
                                        dr1["February_AllBack"] = "Y";
                                    dr1["February_Balance"] = Convert.ToDecimal(dr1["February_Fee"]) - Convert.ToDecimal(dr1["February_RealFee"]);
                                    break;
                                case 3:
                                    dr1["March_Fee"] = dr["AmountReceivable"];
                                    dr1["March_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["March_AllBack"] = "N";
                                    else
                                        dr1["March_AllBack"] = "Y";
                                    dr1["March_Balance"] = Convert.ToDecimal(dr1["March_Fee"]) - Convert.ToDecimal(dr1["March_RealFee"]);
                                    break;
                                case 4:
                                    dr1["April_Fee"] = dr["AmountReceivable"];
                                    dr1["April_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["April_AllBack"] = "N";
                                    else
                                        dr1["April_AllBack"] = "Y";
                                    // A new row created in April starts with April amounts only;
                                    // its January to March columns hold defaults, because no
                                    // earlier record matched this key.
                                    dr1["April_Balance"] = Convert.ToDecimal(dr1["April_Fee"]) - Convert.ToDecimal(dr1["April_RealFee"]);
                                    break;
                                case 5:
                                    dr1["May_Fee"] = dr["AmountReceivable"];
                                    dr1["May_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["May_AllBack"] = "N";
                                    else
                                        dr1["May_AllBack"] = "Y";
                                    dr1["May_Balance"] = Convert.ToDecimal(dr1["May_Fee"]) - Convert.ToDecimal(dr1["May_RealFee"]);
                                    break;
                                case 6:
                                    dr1["June_Fee"] = dr["AmountReceivable"];
                                    dr1["June_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["June_AllBack"] = "N";
                                    else
                                        dr1["June_AllBack"] = "Y";
                                    dr1["June_Balance"] = Convert.ToDecimal(dr1["June_Fee"]) - Convert.ToDecimal(dr1["June_RealFee"]);
                                    break;
                                case 7:
                                    dr1["July_Fee"] = dr["AmountReceivable"];
                                    dr1["July_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["July_AllBack"] = "N";
                                    else
                                        dr1["July_AllBack"] = "Y";
                                    dr1["July_Balance"] = Convert.ToDecimal(dr1["July_Fee"]) - Convert.ToDecimal(dr1["July_RealFee"]);
                                    break;
                                case 8:
                                    dr1["August_Fee"] = dr["AmountReceivable"];
                                    dr1["August_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["August_AllBack"] = "N";
                                    else
                                        dr1["August_AllBack"] = "Y";
                                    dr1["August_Balance"] = Convert.ToDecimal(dr1["August_Fee"]) - Convert.ToDecimal(dr1["August_RealFee"]);
                                    break;
                                case 9:
                                    dr1["September_Fee"] = dr["AmountReceivable"];
                                    dr1["September_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["September_AllBalance"] = "N";
                                    else
                                        dr1["September_AllBalance"] = "Y";
                                    dr1["September_Balance"] = Convert.ToDecimal(dr1["September_Fee"]) - Convert.ToDecimal(dr1["September_RealFee"]);
                                    break;
                                case 10:
                                    dr1["October_Fee"] = dr["AmountReceivable"];
                                    dr1["October_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["October_AllBack"] = "N";
                                    else
                                        dr1["October_AllBack"] = "Y";
                                    dr1["October_Balance"] = Convert.ToDecimal(dr1["October_Fee"]) - Convert.ToDecimal(dr1["October_RealFee"]);
                                    break;
                                case 11:
                                    dr1["November_Fee"] = dr["AmountReceivable"];
                                    dr1["November_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["November_AllBack"] = "N";
                                    else
                                        dr1["November_AllBack"] = "Y";
                                    dr1["November_Balance"] = Convert.ToDecimal(dr1["November_Fee"]) - Convert.ToDecimal(dr1["November_RealFee"]);
                                    break;
                                case 12:
                                    // A new row from a December record carries December amounts
                                    // only, since no record from an earlier month had this key.
                                    dr1["December_Fee"] = dr["AmountReceivable"];
                                    dr1["December_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                        dr1["December_AllBack"] = "N";
                                    else
                                        dr1["December_AllBack"] = "Y";
                                    dr1["December_Balance"] = Convert.ToDecimal(dr1["December_Fee"]) - Convert.ToDecimal(dr1["December_RealFee"]);
                                    break;
                            }


                            // Totals for a new row are computed from all twelve months, which here
                            // means month i's values plus the defaults of the other months.
                            dr1["TotalFee"] = Convert.ToDecimal(dr1["January_Fee"]) + Convert.ToDecimal(dr1["February_Fee"]) + Convert.ToDecimal(dr1["March_Fee"]) + Convert.ToDecimal(dr1["April_Fee"]) + Convert.ToDecimal(dr1["May_Fee"]) + Convert.ToDecimal(dr1["June_Fee"]) + Convert.ToDecimal(dr1["July_Fee"]) + Convert.ToDecimal(dr1["August_Fee"]) + Convert.ToDecimal(dr1["September_Fee"]) + Convert.ToDecimal(dr1["October_Fee"]) + Convert.ToDecimal(dr1["November_Fee"]) + Convert.ToDecimal(dr1["December_Fee"]);
                            dr1["TotalRealFee"] = Convert.ToDecimal(dr1["January_RealFee"]) + Convert.ToDecimal(dr1["February_RealFee"]) + Convert.ToDecimal(dr1["March_RealFee"]) + Convert.ToDecimal(dr1["April_RealFee"]) + Convert.ToDecimal(dr1["May_RealFee"]) + Convert.ToDecimal(dr1["June_RealFee"]) + Convert.ToDecimal(dr1["July_RealFee"]) + Convert.ToDecimal(dr1["August_RealFee"]) + Convert.ToDecimal(dr1["September_RealFee"]) + Convert.ToDecimal(dr1["October_RealFee"]) + Convert.ToDecimal(dr1["November_RealFee"]) + Convert.ToDecimal(dr1["December_RealFee"]);
                            dr1["TotalBalance"] = Convert.ToDecimal(dr1["TotalFee"]) - Convert.ToDecimal(dr1["TotalRealFee"]);
                            // The row is added before the next record is read, so later records
                            // with the same key, in this month or a later one, merge into it.
                            UDs_Balance.T_OutExcelMonth_Info.Rows.Add(dr1);

                        }
                    }

                }
            }
            TmpSet.Clear();


            // AcceptChanges makes every added row unchanged. Delete on an unchanged row only marks
            // it as deleted, and the AcceptChanges after the delete loop then removes those rows
            // from the table.
            UDs_Balance.T_OutExcelMonth_Info.AcceptChanges();

            //创建数据列表，在进行数据汇总的时，对已经统计过的公司客户自动过滤                
            List<string> custList = new List<string>();

            //用于存储合并数据后不需要的行
            String DeleteRowID = "-1";
            // Second pass: rows that differ only in OperationArea are merged, grouped by customer
            // name and trimmed operation type. The first row met for each group becomes the group
            // total, and the group's other rows are marked for deletion.
            foreach (DataRow row in UDs_Balance.T_OutExcelMonth_Info.Rows)
            {

                //List中存在当前对象则跳过
                if (custList.IndexOf(row["CustName"].ToString() + row["OperationType"].ToString().Trim()) != -1)
                {
                    // Later rows of a group that has already been summed are skipped, so their
                    // values are never overwritten before they are deleted.
                    continue;
                }
                else
                {
                    //将对象添加至List
                    custList.Add(row["CustName"].ToString() + row["OperationType"].ToString().Trim());
                }
                //获取相同客户的对象
                String custFilter = "CustName = '" + row["CustName"].ToString().Replace("'", "''") + "' and OperationType = '" + row["OperationType"].ToString().Trim().Replace("'", "''") + "'";
                //进行求和计算
                row["January_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(January_Fee)", custFilter);
                // Compute sums the column over every row matching the filter, including this row.
                // Its own value is replaced only after its own column has been summed. Rows for
                // areas A and B with February_Fee 100 and 250 leave 350 in this row.
                row["February_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(February_Fee)", custFilter);
                row["March_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(March_Fee)", custFilter);
                row["April_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(April_Fee)", custFilter);
                row["May_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(May_Fee)", custFilter);
                row["June_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(June_Fee)", custFilter);
                row["July_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(July_Fee)", custFilter);
                row["August_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(August_Fee)", custFilter);
                row["September_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(September_Fee)", custFilter);
                row["October_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(October_Fee)", custFilter);
                row["November_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(November_Fee)", custFilter);
                row["December_Fee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(December_Fee)", custFilter);

                // Received amounts are summed per month over the group in the same way as fees.
                row["January_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", custFilter);
                row["February_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", custFilter);
                row["March_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", custFilter);
                row["April_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", custFilter);
                row["May_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", custFilter);
                row["June_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", custFilter);
                row["July_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", custFilter);
                row["August_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", custFilter);
                row["September_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", custFilter);
                row["October_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", custFilter);
                row["November_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", custFilter);
                row["December_RealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", custFilter);


                // Balances are summed rather than recomputed. Because every member's monthly
                // balance is its fee minus received, the summed balance equals summed fee minus
                // summed received.
                row["January_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(January_Balance)", custFilter);
                row["February_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(February_Balance)", custFilter);
                row["March_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(March_Balance)", custFilter);
                row["April_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(April_Balance)", custFilter);
                row["May_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(May_Balance)", custFilter);
                row["June_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(June_Balance)", custFilter);
                row["July_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(July_Balance)", custFilter);
                row["August_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(August_Balance)", custFilter);
                row["September_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(September_Balance)", custFilter);
                row["October_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(October_Balance)", custFilter);
                row["November_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(November_Balance)", custFilter);
                row["December_Balance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(December_Balance)", custFilter);

                // The group's yearly totals are the sums of its members' totals. The surviving row
                // keeps its own area, RowID, CustCode, SaleMan and monthly flag values.
                row["TotalFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(TotalFee)", custFilter);
                row["TotalRealFee"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", custFilter);
                row["TotalBalance"] = UDs_Balance.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", custFilter);

                //查询相同的客户，科目的行，作处理
                DataRow[] deleteRows = UDs_Balance.T_OutExcelMonth_Info.Select(custFilter + " and RowID <> " + row["RowID"].ToString().Trim());
                //获取需要删除的行
                foreach (DataRow row1 in deleteRows)
                    DeleteRowID = DeleteRowID + "," + row1["RowID"].ToString();
            }
            // DeleteRowID starts as -1 so the IN list is never empty, even when no group has more
            // than one row. For a group with RowIDs 5, 9 and 12, with 5 met first, the list
            // becomes -1,9,12. The RowIDs are written without quotes, so the filter compares them
            // as numbers.
            DataRow[] deleteRowList = UDs_Balance.T_OutExcelMonth_Info.Select("RowID in (" + DeleteRowID + ")");
            // Deletion happens only after every group has been summed. Each Delete marks an
            // unchanged row as deleted.
            foreach (DataRow DelRow in deleteRowList)
                DelRow.Delete();
            // This removes the rows marked as deleted, leaving one row per customer name and
            // operation type.
            UDs_Balance.T_OutExcelMonth_Info.AcceptChanges();
            // The typed table is merged into the empty TmpSet, which is what the caller receives.
            // If no month returns records, the table comes back with no rows.
            TmpSet.Merge(UDs_Balance);
            return TmpSet;


        }

        #endregion
    }
}
