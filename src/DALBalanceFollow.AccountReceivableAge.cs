/*
 * Builds a yearly receivables report in Hong Kong dollars and returns it as a DataSet for export.
 * It loads the year's USD-to-HKD rates. Then, for each month from 1 to 12, it queries that month's
 * receivable rows, converts USD amounts with that month's rate and adds them into
 * T_OutExcelMonth_Info. That table holds one row per customer, operation area and operation type,
 * with monthly fee, received, balance and flag columns plus yearly totals. A second pass folds
 * rows that differ only by area into one row per customer and operation type, and the typed tables
 * are then merged into the returned DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using System.Text;
using System.Collections.Generic;
using MODEL.PublicControl;
using System.Data.OleDb;
using System.Security.Principal;

namespace DAL
{
    public partial class DALBalanceFollow : CommonClass
    {

       
        /// <summary>
        /// Reads the report year from param.StrSqlSelectCondition and an extra SQL condition from
        /// param.ExtendedProperties["CondtionStr"]. It returns a DataSet holding the merged typed
        /// tables of DataSetBlanceOutExcel_HKD_RMB. It issues one rate query and twelve monthly
        /// receivable queries through ExecuteDataSet. Everything else runs on in-memory DataTables
        /// with DataTable.Select and Compute.
        /// </summary>
        public DataSet SelectAccountReceivableAge_ForExport(SelectPaginationParameter param)
        {
            // ds first holds the exchange-rate table from the database. After the month loop its
            // rows are cleared and the typed report tables are merged into it, so the caller
            // receives one DataSet with the emptied rate table next to every table of dsBlance.
            DataSet ds = new DataSet();
            // Typed DataSet whose T_OutExcelMonth_ExchangeRate and T_OutExcelMonth_Info tables
            // receive the computed results. Column names such as JanuaryRate and January_Fee come
            // from that typed schema. Every column string used below must match it exactly, or the
            // DataRow indexer throws for an unknown column.
            DataSetBlanceOutExcel_HKD_RMB dsBlance = new DataSetBlanceOutExcel_HKD_RMB();
            // strYear must be a four-digit year text such as "2015". It is joined into "2015-01"
            // for the rate range, into "2015-03" style keys for the rate lookups and into "2015-3"
            // style texts for the monthly date ranges. Several of those texts are parsed by
            // Convert.ToDateTime.
            string strYear = param.StrSqlSelectCondition;
            SqlCommand cmdToGetDataTable = new SqlCommand();
            StringBuilder strSql = new StringBuilder();
            // Loads exchange rates whose contract currency is 美元 (US dollar) and whose balance
            // currency is 港币 (Hong Kong dollar). The conversion below multiplies US-dollar amounts
            // by Exchange_Rate, so USD and HKD receivables end up summed in the same unit. The 1=1
            // lets the optional year condition be appended with a leading AND.
            strSql.Append("select Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate where 1=1 and Contract_Currency = '美元' and Balance_Currency = '港币'");
            // Restricts Rate_Date to the chosen year. For strYear "2015", "2015-01" parses to 1
            // January 2015 and formats back as "2015-01", and AddYears(1) gives "2016-01". The
            // condition is therefore Rate_Date >= '2015-01' AND Rate_Date < '2016-01', which keeps
            // 2015-01 through 2015-12 when Rate_Date holds yyyy-MM text. Without a year no date
            // filter is added, but the month loop below still builds its dates from strYear.
            if (param.StrSqlSelectCondition != null)
            { strSql.Append(" and Rate_Date >= '" + Convert.ToDateTime(strYear + "-01").ToString("yyyy-01") + "' AND Rate_Date < '" + Convert.ToDateTime(strYear + "-01").AddYears(1).ToString("yyyy-01") + "'"); }
            cmdToGetDataTable.CommandText = strSql.ToString();
            cmdToGetDataTable.CommandType = System.Data.CommandType.Text;
            string[] aryString = { "T_baseBalanceExchange_Rate" };
            // The query result is merged in under the table name passed to ExecuteDataSet. The
            // month loop looks that table up by the same name, so the two names must stay
            // identical.
            ds.Merge(ExecuteDataSet(strSql.ToString(), "T_baseBalanceExchange_Rate"));
            // A single rate row is created before the loop and gets one month column per pass. It
            // is added to T_OutExcelMonth_ExchangeRate only after all twelve months, so the report
            // gets exactly one rate row. A month without a rate leaves its column unset.
            DataRow dr = dsBlance.T_OutExcelMonth_ExchangeRate.NewRow();
            // One pass per calendar month, i from 1 to 12. Each pass reads that month's rate,
            // queries that month's receivables and folds them into T_OutExcelMonth_Info. Rows
            // created in earlier passes are found again by the key lookup further down and
            // extended with the later months' columns.
            for (int i = 1; i < 13; i++)
            {
                // drRate holds the rate rows for month i and is reused for every receivable row of
                // the same pass. An empty array means the month has no rate, and USD amounts for
                // that month are then skipped.
                DataRow[] drRate = null;
                // Builds the yyyy-MM key with a zero-padded month. For strYear "2015", i = 3 gives
                // "2015-03" and i = 11 gives "2015-11". The padding is needed because the filter
                // compares Rate_Date with this string.
                if (i < 10)
                {
                    // For i below 10 the month gets a leading zero, for example "2015-07" for
                    // July, to match the two-digit month form used in Rate_Date.
                    drRate = ds.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + strYear + "-0" + i.ToString() + "'");
                }
                else
                {
                    // For October to December the number already has two digits, giving "2015-10",
                    // "2015-11" and "2015-12".
                    drRate = ds.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + strYear + "-" + i.ToString() + "'");
                }
                // When several rate rows share the month, only the first one in table order is
                // used, both here and in every conversion below.
                if (drRate.Length > 0)
                {
                    // Copies the month's rate, as stored, into the matching month column of the
                    // single rate row. For example, i = 1 writes JanuaryRate and i = 12 writes
                    // DecemberRate.
                    switch (i)
                    {
                        case 1:
                            dr["JanuaryRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 2:
                            dr["FebruaryRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 3:
                            dr["MarchRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 4:
                            dr["AprilRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 5:
                            dr["MayRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 6:
                            dr["JuneRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 7:
                            dr["JulyRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 8:
                            dr["AugustRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 9:
                            dr["SeptemberRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 10:
                            dr["OctoberRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 11:
                            dr["NovemberRate"] = drRate[0]["Exchange_Rate"];
                            break;
                        case 12:
                            dr["DecemberRate"] = drRate[0]["Exchange_Rate"];
                            break;
                    }
                }
                // A fresh DataSet per month keeps this month's receivable rows apart from earlier
                // months, so the foreach below only walks the rows fetched for month i.
                DataSet dsReceivableInfo = new DataSet();
               
                // Empties the shared StringBuilder so the receivable query does not carry along
                // the rate query or the previous month's text.
                strSql.Remove(0, strSql.Length);
               
                // Fetches month i's receivables, excluding operation types 往来业务 and 异常 and
                // currency RMB. For strYear "2015" and i = 3, "2015-3" parses to 1 March 2015,
                // giving TheirRange >= '2015-03-01' AND TheirRange < '2015-04-01'. For i = 12,
                // AddMonths rolls into '2016-01-01'. CondtionStr is appended as raw SQL after the
                // currency test, so it must be empty or begin with a connective such as AND.
                // Ordering by CustName then TheirRange decides which row of a group is inserted
                // first.
                strSql.Append("Select * from V_Balance_ReceivableInfo_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常' and " +
                    " TheirRange >= '" + Convert.ToDateTime(strYear + "-" + i.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" + Convert.ToDateTime(strYear + "-" + i.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType <> 'RMB' " + param.ExtendedProperties["CondtionStr"].ToString() + " order by CustName,TheirRange");

                cmdToGetDataTable.CommandType = System.Data.CommandType.Text;
                string[] aryReceivableInfo = { "V_Balance_ReceivableInfo_ToExcel_HKD_RMB" };
                // The rows are merged under the view's name and read back by that same name in the
                // foreach below.
                dsReceivableInfo.Merge(ExecuteDataSet(strSql.ToString(), "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));
                // Each receivable row of the month is either added to an existing report row with
                // the same customer code, operation area and operation type, or starts a new
                // report row. Rows are visited in the query's CustName, TheirRange order.
                foreach (DataRow drReceivableInfo in dsReceivableInfo.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // Taken only for the very first receivable row of January, while the report
                    // table is still empty. It fills the same fields the else branch would fill
                    // for i = 1 with an empty table. Every later row, since the table then has at
                    // least one row, goes through the key lookup in the else branch.
                    if (dsBlance.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                    {
                        // NewRow gives a detached row with the typed table's columns. It joins the
                        // table only at Rows.Add at the end of this block, after its totals are
                        // set.
                        DataRow newDataRow = dsBlance.T_OutExcelMonth_Info.NewRow();
                        // Customer code and name come from the receivable row that creates the
                        // report row. Later rows of the same key only add amounts and never
                        // overwrite these fields.
                        newDataRow["CustCode"] = drReceivableInfo["CustCode"];
                        newDataRow["CustName"] = drReceivableInfo["CustName"];
                        // RowID is taken from the first receivable row that creates this report
                        // row. The de-duplication pass at the end uses it as a numeric key to tell
                        // rows apart and to delete the surplus ones.
                        newDataRow["RowID"] = drReceivableInfo["RowID"];
                        // Operation types other than 海运业务 (sea) and 空运业务 (air) are all stored as
                        // 陆运业务 (land). The key lookup uses the same normalised value, so two
                        // different non-sea, non-air types of one customer and area accumulate
                        // into one land row.
                        if (drReceivableInfo["OperationType"].ToString() == "海运业务" || drReceivableInfo["OperationType"].ToString() == "空运业务")
                        {
                            newDataRow["OperationType"] = drReceivableInfo["OperationType"];
                        }
                        else
                        {
                            newDataRow["OperationType"] = "陆运业务";
                        }
                        newDataRow["OperationArea"] = drReceivableInfo["OperationArea"];
                        // The view's SalesMan column feeds the report's SaleMan column; the two
                        // spellings differ and each must match its own schema.
                        newDataRow["SaleMan"] = drReceivableInfo["SalesMan"];
                        // USD amounts are converted with the month's rate: with Exchange_Rate 7.8,
                        // AmountReceivable 1000 becomes January_Fee 7800. HKD amounts are copied
                        // unchanged, and any other currency yields 0. RMB rows never arrive here
                        // because the query excludes them.
                        if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                        {
                            // A missing rate row, or an empty rate (DBNull.ToString() returns an
                            // empty string), skips the assignment. January_Fee then keeps whatever
                            // the typed column holds for a new row, and that USD amount does not
                            // enter the report.
                            if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                            {
                                // Both AmountReceivable and Exchange_Rate are converted to decimal
                                // before multiplying, so the product is computed in decimal, for
                                // example 1234.50 × 7.7561 = 9574.90545.
                                newDataRow["January_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                            }
                        }
                        else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                        {
                            // The raw object from the view is stored, not a converted decimal. The
                            // Balance line below converts it with Convert.ToDecimal, which throws
                            // on DBNull, so the amount must be present.
                            newDataRow["January_Fee"] = drReceivableInfo["AmountReceivable"];
                        }
                        else
                        {
                            newDataRow["January_Fee"] = 0;
                        }
                        // Received money follows the same three-way currency rule as the fee: with
                        // rate 7.8, a USD ReceivedMoney of 400 becomes January_RealFee 3120.
                        if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                        {
                            if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                            {
                                // Received money is converted with the same rate as the fee, so a
                                // partly paid USD bill keeps its fee-to-received proportion in
                                // HKD.
                                newDataRow["January_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                            }
                        }
                        else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                        {
                            newDataRow["January_RealFee"] = drReceivableInfo["ReceivedMoney"];
                        }
                        else
                        {
                            // Other currencies record 0 received, matching their 0 fee, so their
                            // balance comes out 0 as well.
                            newDataRow["January_RealFee"] = 0;
                        }
                        // IsAllback values of N or empty both map to N, and every other value maps
                        // to Y. A new row takes the flag of its single source row directly,
                        // without the sticky-N rule used when a row is extended.
                        if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                        {
                            newDataRow["January_AllBack"] = "N";
                        }
                        else
                        {
                            newDataRow["January_AllBack"] = "Y";
                        }
                        // Balance is fee minus received in HKD; continuing the 7.8 example, 7800 -
                        // 3120 = 4680. Convert.ToDecimal throws on DBNull, so both columns must
                        // hold a number at this point.
                        newDataRow["January_Balance"] = Convert.ToDecimal(newDataRow["January_Fee"]) - Convert.ToDecimal(newDataRow["January_RealFee"]);


                        // Sums all twelve month fee columns even though only January was set. The
                        // other eleven are read from the new row's initial values, so each must
                        // convert to decimal. With January at 7800 and the others at 0, TotalFee
                        // is 7800.
                        newDataRow["TotalFee"] = Convert.ToDecimal(newDataRow["January_Fee"]) + Convert.ToDecimal(newDataRow["February_Fee"]) + Convert.ToDecimal(newDataRow["March_Fee"]) + Convert.ToDecimal(newDataRow["April_Fee"]) + Convert.ToDecimal(newDataRow["May_Fee"]) + Convert.ToDecimal(newDataRow["June_Fee"]) + Convert.ToDecimal(newDataRow["July_Fee"]) + Convert.ToDecimal(newDataRow["August_Fee"]) + Convert.ToDecimal(newDataRow["September_Fee"]) + Convert.ToDecimal(newDataRow["October_Fee"]) + Convert.ToDecimal(newDataRow["November_Fee"]) + Convert.ToDecimal(newDataRow["December_Fee"]);
                        newDataRow["TotalRealFee"] = Convert.ToDecimal(newDataRow["January_RealFee"]) + Convert.ToDecimal(newDataRow["February_RealFee"]) + Convert.ToDecimal(newDataRow["March_RealFee"]) + Convert.ToDecimal(newDataRow["April_RealFee"]) + Convert.ToDecimal(newDataRow["May_RealFee"]) + Convert.ToDecimal(newDataRow["June_RealFee"]) + Convert.ToDecimal(newDataRow["July_RealFee"]) + Convert.ToDecimal(newDataRow["August_RealFee"]) + Convert.ToDecimal(newDataRow["September_RealFee"]) + Convert.ToDecimal(newDataRow["October_RealFee"]) + Convert.ToDecimal(newDataRow["November_RealFee"]) + Convert.ToDecimal(newDataRow["December_RealFee"]);
                        // TotalBalance is derived from the two totals rather than by summing the
                        // monthly balance columns.
                        newDataRow["TotalBalance"] = Convert.ToDecimal(newDataRow["TotalFee"]) - Convert.ToDecimal(newDataRow["TotalRealFee"]);

                        // Adding the row makes it visible to the Select lookups of the following
                        // receivable rows. Those rows can then accumulate into it instead of
                        // creating another row.
                        dsBlance.T_OutExcelMonth_Info.Rows.Add(newDataRow);
                    }
                    else
                    {
                        // The operation type is normalised before the lookup exactly as when rows
                        // are created. Otherwise a non-sea, non-air row would search for its raw
                        // type and never find the stored 陆运业务 row.
                        string strOperationType = "";
                        if (drReceivableInfo["OperationType"].ToString() == "海运业务" || drReceivableInfo["OperationType"].ToString() == "空运业务")
                        {
                            strOperationType = drReceivableInfo["OperationType"].ToString();
                        }
                        else
                        {
                            strOperationType = "陆运业务";
                        }
                        // Looks up the report row for this customer code, operation area and
                        // operation type. A new row is only created when this lookup finds none,
                        // so at most one match is expected, and dr_exist[0] is the row that gets
                        // updated.
                        DataRow[] dr_exist = dsBlance.T_OutExcelMonth_Info.Select(" CustCode = '" + drReceivableInfo["CustCode"].ToString() + "'AND OperationArea = '" + drReceivableInfo["OperationArea"].ToString() + "'AND OperationType = '" + strOperationType + "'");
                        // A match means this combination was already created in this or an earlier
                        // month. Only the month-i columns change, and the three totals are
                        // recomputed after the switch.
                        if (dr_exist.Length > 0)
                        {
                            // i selects which month's Fee, RealFee, flag and Balance columns are
                            // updated. The twelve cases repeat the same steps with a different
                            // column prefix, and September's flag column is September_AllBalance.
                            switch (i)
                            {
                                case 1:
                                    // Adds to the existing January value. With January_Fee already
                                    // 7800 and a second USD row of 500 at rate 7.8, January_Fee
                                    // becomes 7800 + 3900 = 11700.
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // The existing value is read through Convert.ToDecimal
                                            // before the converted amount is added. It must
                                            // therefore hold a number, including on a row created
                                            // in another month whose January column was never
                                            // assigned.
                                            dr_exist[0]["January_Fee"] = Convert.ToDecimal(dr_exist[0]["January_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        // HKD amounts need no rate, so they are added even in a
                                        // month with no rate row.
                                        dr_exist[0]["January_Fee"] = Convert.ToDecimal(dr_exist[0]["January_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // Other currencies leave the month value as it is; the
                                        // assignment only writes back the current value converted
                                        // to decimal.
                                        dr_exist[0]["January_Fee"] = Convert.ToDecimal(dr_exist[0]["January_Fee"]);
                                    }
                                    // Received money accumulates under the same rule. For example,
                                    // 3120 plus a second USD receipt of 100 at 7.8 gives 3900.
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["January_RealFee"] = Convert.ToDecimal(dr_exist[0]["January_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        // HKD receipts are added unchanged, for example 3120 + 500
                                        // = 3620.
                                        dr_exist[0]["January_RealFee"] = Convert.ToDecimal(dr_exist[0]["January_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["January_RealFee"] = Convert.ToDecimal(dr_exist[0]["January_RealFee"]);
                                    }
                                    // The month flag is sticky on N. An N or empty source row sets
                                    // N, while any other row sets Y only when the flag is not
                                    // already N. For January rows flagged Y, N, Y the stored value
                                    // goes Y, N, N, so the month shows Y only if every row of the
                                    // key in that month had a settled flag.
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        // A single row with IsAllback N or empty is enough to turn
                                        // the month's flag to N for the rest of the pass.
                                        dr_exist[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // A flag still unset for this month, as on a row created
                                        // in another month, is not N. The first row with a settled
                                        // flag therefore sets it to Y.
                                        if (dr_exist[0]["January_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["January_AllBack"] = "Y";
                                        }
                                    }
                                    // The month balance is recomputed from the updated fee and
                                    // received values, not incremented, so it stays equal to their
                                    // difference: 11700 - 3900 = 7800 in the running example.
                                    dr_exist[0]["January_Balance"] = Convert.ToDecimal(dr_exist[0]["January_Fee"]) - Convert.ToDecimal(dr_exist[0]["January_RealFee"]);
                                    break;
                                // February repeats the January steps on the February columns.
                                // drRate now comes from the "yyyy-02" lookup, so a January rate is
                                // never applied to February amounts.
                                case 2:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["February_Fee"] = Convert.ToDecimal(dr_exist[0]["February_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["February_Fee"] = Convert.ToDecimal(dr_exist[0]["February_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["February_Fee"] = Convert.ToDecimal(dr_exist[0]["February_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["February_RealFee"] = Convert.ToDecimal(dr_exist[0]["February_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["February_RealFee"] = Convert.ToDecimal(dr_exist[0]["February_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["February_RealFee"] = Convert.ToDecimal(dr_exist[0]["February_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["February_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["February_Balance"] = Convert.ToDecimal(dr_exist[0]["February_Fee"]) - Convert.ToDecimal(dr_exist[0]["February_RealFee"]);
                                    break;
                                // March extends a row that may have been created in January and
                                // changes only its March columns. January_Fee 7800 stays, and
                                // March_Fee grows from its current value by the March amounts.
                                case 3:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["March_Fee"] = Convert.ToDecimal(dr_exist[0]["March_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["March_Fee"] = Convert.ToDecimal(dr_exist[0]["March_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["March_Fee"] = Convert.ToDecimal(dr_exist[0]["March_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["March_RealFee"] = Convert.ToDecimal(dr_exist[0]["March_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["March_RealFee"] = Convert.ToDecimal(dr_exist[0]["March_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["March_RealFee"] = Convert.ToDecimal(dr_exist[0]["March_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["March_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["March_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["March_Balance"] = Convert.ToDecimal(dr_exist[0]["March_Fee"]) - Convert.ToDecimal(dr_exist[0]["March_RealFee"]);
                                    break;
                                // April follows the same steps. If the April rate row is missing,
                                // USD fees and receipts for April are not added at all, while HKD
                                // rows of April still are.
                                case 4:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["April_Fee"] = Convert.ToDecimal(dr_exist[0]["April_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["April_Fee"] = Convert.ToDecimal(dr_exist[0]["April_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["April_Fee"] = Convert.ToDecimal(dr_exist[0]["April_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["April_RealFee"] = Convert.ToDecimal(dr_exist[0]["April_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["April_RealFee"] = Convert.ToDecimal(dr_exist[0]["April_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["April_RealFee"] = Convert.ToDecimal(dr_exist[0]["April_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["April_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["April_Balance"] = Convert.ToDecimal(dr_exist[0]["April_Fee"]) - Convert.ToDecimal(dr_exist[0]["April_RealFee"]);
                                    break;
                                // May follows the same steps. The row was found by customer, area
                                // and type, so May amounts from another area go to that area's own
                                // row.
                                case 5:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["May_Fee"] = Convert.ToDecimal(dr_exist[0]["May_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["May_Fee"] = Convert.ToDecimal(dr_exist[0]["May_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["May_Fee"] = Convert.ToDecimal(dr_exist[0]["May_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["May_RealFee"] = Convert.ToDecimal(dr_exist[0]["May_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["May_RealFee"] = Convert.ToDecimal(dr_exist[0]["May_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["May_RealFee"] = Convert.ToDecimal(dr_exist[0]["May_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["May_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["May_Balance"] = Convert.ToDecimal(dr_exist[0]["May_Fee"]) - Convert.ToDecimal(dr_exist[0]["May_RealFee"]);
                                    break;
                                // June follows the same steps. The sticky-N flag is tracked per
                                // month, so an N in June leaves the other months' flags untouched.
                                case 6:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["June_Fee"] = Convert.ToDecimal(dr_exist[0]["June_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["June_Fee"] = Convert.ToDecimal(dr_exist[0]["June_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["June_Fee"] = Convert.ToDecimal(dr_exist[0]["June_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["June_RealFee"] = Convert.ToDecimal(dr_exist[0]["June_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["June_RealFee"] = Convert.ToDecimal(dr_exist[0]["June_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["June_RealFee"] = Convert.ToDecimal(dr_exist[0]["June_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["June_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["June_Balance"] = Convert.ToDecimal(dr_exist[0]["June_Fee"]) - Convert.ToDecimal(dr_exist[0]["June_RealFee"]);
                                    break;
                                // July follows the same steps. With a July rate of 7.75, a USD
                                // receivable of 200 adds 1550 to July_Fee.
                                case 7:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["July_Fee"] = Convert.ToDecimal(dr_exist[0]["July_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["July_Fee"] = Convert.ToDecimal(dr_exist[0]["July_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["July_Fee"] = Convert.ToDecimal(dr_exist[0]["July_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["July_RealFee"] = Convert.ToDecimal(dr_exist[0]["July_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["July_RealFee"] = Convert.ToDecimal(dr_exist[0]["July_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["July_RealFee"] = Convert.ToDecimal(dr_exist[0]["July_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["July_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["July_Balance"] = Convert.ToDecimal(dr_exist[0]["July_Fee"]) - Convert.ToDecimal(dr_exist[0]["July_RealFee"]);
                                    break;
                                // August follows the same steps. An HKD receipt of 300 adds 300 to
                                // August_RealFee, and August_Balance is recomputed afterwards.
                                case 8:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["August_Fee"] = Convert.ToDecimal(dr_exist[0]["August_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["August_Fee"] = Convert.ToDecimal(dr_exist[0]["August_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["August_Fee"] = Convert.ToDecimal(dr_exist[0]["August_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["August_RealFee"] = Convert.ToDecimal(dr_exist[0]["August_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["August_RealFee"] = Convert.ToDecimal(dr_exist[0]["August_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["August_RealFee"] = Convert.ToDecimal(dr_exist[0]["August_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["August_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["August_Balance"] = Convert.ToDecimal(dr_exist[0]["August_Fee"]) - Convert.ToDecimal(dr_exist[0]["August_RealFee"]);
                                    break;
                                // September fee and received values follow the same steps as the
                                // other months; only the flag column name differs.
                                case 9:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["September_Fee"] = Convert.ToDecimal(dr_exist[0]["September_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["September_Fee"] = Convert.ToDecimal(dr_exist[0]["September_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["September_Fee"] = Convert.ToDecimal(dr_exist[0]["September_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["September_RealFee"] = Convert.ToDecimal(dr_exist[0]["September_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["September_RealFee"] = Convert.ToDecimal(dr_exist[0]["September_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["September_RealFee"] = Convert.ToDecimal(dr_exist[0]["September_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        // For September the flag column is September_AllBalance.
                                        // The indexer needs that exact name, and the sticky-N rule
                                        // applies to it the same way.
                                        dr_exist[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            dr_exist[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["September_Balance"] = Convert.ToDecimal(dr_exist[0]["September_Fee"]) - Convert.ToDecimal(dr_exist[0]["September_RealFee"]);
                                    break;
                                // October's month number needs no zero padding, and its rate came
                                // from the "yyyy-10" lookup.
                                case 10:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["October_Fee"] = Convert.ToDecimal(dr_exist[0]["October_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["October_Fee"] = Convert.ToDecimal(dr_exist[0]["October_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["October_Fee"] = Convert.ToDecimal(dr_exist[0]["October_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["October_RealFee"] = Convert.ToDecimal(dr_exist[0]["October_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["October_RealFee"] = Convert.ToDecimal(dr_exist[0]["October_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["October_RealFee"] = Convert.ToDecimal(dr_exist[0]["October_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["October_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["October_Balance"] = Convert.ToDecimal(dr_exist[0]["October_Fee"]) - Convert.ToDecimal(dr_exist[0]["October_RealFee"]);
                                    break;
                                // November follows the same steps. Its query covered TheirRange
                                // from the first of November up to, but not including, the first
                                // of December.
                                case 11:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["November_Fee"] = Convert.ToDecimal(dr_exist[0]["November_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["November_Fee"] = Convert.ToDecimal(dr_exist[0]["November_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["November_Fee"] = Convert.ToDecimal(dr_exist[0]["November_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["November_RealFee"] = Convert.ToDecimal(dr_exist[0]["November_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["November_RealFee"] = Convert.ToDecimal(dr_exist[0]["November_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["November_RealFee"] = Convert.ToDecimal(dr_exist[0]["November_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["November_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["November_Balance"] = Convert.ToDecimal(dr_exist[0]["November_Fee"]) - Convert.ToDecimal(dr_exist[0]["November_RealFee"]);
                                    break;
                                // December's date range ends at 1 January of the following year,
                                // so receivables dated on the last day of the year still land
                                // here.
                                case 12:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["December_Fee"] = Convert.ToDecimal(dr_exist[0]["December_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["December_Fee"] = Convert.ToDecimal(dr_exist[0]["December_Fee"]) + Convert.ToDecimal(drReceivableInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["December_Fee"] = Convert.ToDecimal(dr_exist[0]["December_Fee"]);
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            dr_exist[0]["December_RealFee"] = Convert.ToDecimal(dr_exist[0]["December_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        dr_exist[0]["December_RealFee"] = Convert.ToDecimal(dr_exist[0]["December_RealFee"]) + Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        dr_exist[0]["December_RealFee"] = Convert.ToDecimal(dr_exist[0]["December_RealFee"]);
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        dr_exist[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (dr_exist[0]["December_AllBack"].ToString() != "N")
                                        {
                                            dr_exist[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    dr_exist[0]["December_Balance"] = Convert.ToDecimal(dr_exist[0]["December_Fee"]) - Convert.ToDecimal(dr_exist[0]["December_RealFee"]);
                                    break;
                            }

                            // After any month's update, the totals are rebuilt from all twelve
                            // months, so they reflect the row's current monthly values. Each of
                            // the 24 month fee and received columns must convert to decimal.
                            dr_exist[0]["TotalFee"] = Convert.ToDecimal(dr_exist[0]["January_Fee"]) + Convert.ToDecimal(dr_exist[0]["February_Fee"]) + Convert.ToDecimal(dr_exist[0]["March_Fee"]) + Convert.ToDecimal(dr_exist[0]["April_Fee"]) + Convert.ToDecimal(dr_exist[0]["May_Fee"]) + Convert.ToDecimal(dr_exist[0]["June_Fee"]) + Convert.ToDecimal(dr_exist[0]["July_Fee"]) + Convert.ToDecimal(dr_exist[0]["August_Fee"]) + Convert.ToDecimal(dr_exist[0]["September_Fee"]) + Convert.ToDecimal(dr_exist[0]["October_Fee"]) + Convert.ToDecimal(dr_exist[0]["November_Fee"]) + Convert.ToDecimal(dr_exist[0]["December_Fee"]);
                            dr_exist[0]["TotalRealFee"] = Convert.ToDecimal(dr_exist[0]["January_RealFee"]) + Convert.ToDecimal(dr_exist[0]["February_RealFee"]) + Convert.ToDecimal(dr_exist[0]["March_RealFee"]) + Convert.ToDecimal(dr_exist[0]["April_RealFee"]) + Convert.ToDecimal(dr_exist[0]["May_RealFee"]) + Convert.ToDecimal(dr_exist[0]["June_RealFee"]) + Convert.ToDecimal(dr_exist[0]["July_RealFee"]) + Convert.ToDecimal(dr_exist[0]["August_RealFee"]) + Convert.ToDecimal(dr_exist[0]["September_RealFee"]) + Convert.ToDecimal(dr_exist[0]["October_RealFee"]) + Convert.ToDecimal(dr_exist[0]["November_RealFee"]) + Convert.ToDecimal(dr_exist[0]["December_RealFee"]);
                            // TotalBalance follows from the rebuilt totals. In the running
                            // example, with only January filled, 11700 - 3900 = 7800.
                            dr_exist[0]["TotalBalance"] = Convert.ToDecimal(dr_exist[0]["TotalFee"]) - Convert.ToDecimal(dr_exist[0]["TotalRealFee"]);
                        }
                        else
                        {
                            // No row matches this customer, area and type yet, so one is created
                            // holding only month i's values. Later rows and later months find it
                            // through the lookup above.
                            DataRow newDataRow = dsBlance.T_OutExcelMonth_Info.NewRow();
                            // A new row copies customer code, name, RowID and sales person from
                            // its first receivable row, exactly as the first-row branch does.
                            newDataRow["CustCode"] = drReceivableInfo["CustCode"];
                            newDataRow["CustName"] = drReceivableInfo["CustName"];
                            newDataRow["RowID"] = drReceivableInfo["RowID"];
                            if (drReceivableInfo["OperationType"].ToString() == "海运业务" || drReceivableInfo["OperationType"].ToString() == "空运业务")
                            {
                                newDataRow["OperationType"] = drReceivableInfo["OperationType"];
                            }
                            else
                            {
                                newDataRow["OperationType"] = "陆运业务";
                            }
                            // OperationArea is stored as it comes and is part of the lookup key,
                            // so each area gets its own row until the final merge pass.
                            newDataRow["OperationArea"] = drReceivableInfo["OperationArea"];
                            newDataRow["SaleMan"] = drReceivableInfo["SalesMan"];
                            // Only the column group for month i is filled. For a key first seen in
                            // May, the January to April columns stay at the new row's initial
                            // values.
                            switch (i)
                            {
                                // January for a new key; this produces the same row as the
                                // first-row branch does when the table is still empty.
                                case 1:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // Same USD conversion as in the accumulation path, but
                                            // assigned rather than added because the row is new.
                                            newDataRow["January_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["January_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        // Any currency other than USD and HKD records 0, so the
                                        // balance and totals below get a number.
                                        newDataRow["January_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["January_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["January_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["January_RealFee"] = 0;
                                    }
                                    // A new row takes its source row's flag directly: N or empty
                                    // gives N, anything else gives Y.
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["January_AllBack"] = "Y";
                                    }
                                    newDataRow["January_Balance"] = Convert.ToDecimal(newDataRow["January_Fee"]) - Convert.ToDecimal(newDataRow["January_RealFee"]);
                                    break;
                                // February for a new key sets only the February columns. January
                                // stays at its initial value even if the customer has January rows
                                // for another area.
                                case 2:

                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["February_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["February_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["February_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {

                                            newDataRow["February_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["February_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["February_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["February_AllBack"] = "Y";
                                    }
                                    newDataRow["February_Balance"] = Convert.ToDecimal(newDataRow["February_Fee"]) - Convert.ToDecimal(newDataRow["February_RealFee"]);
                                    break;
                                // March for a new key. For example, an HKD receivable of 500 with
                                // 200 received gives March_Fee 500, March_RealFee 200 and
                                // March_Balance 300.
                                case 3:

                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["March_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["March_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["March_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["March_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["March_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["March_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["March_AllBack"] = "Y";
                                    }
                                    newDataRow["March_Balance"] = Convert.ToDecimal(newDataRow["March_Fee"]) - Convert.ToDecimal(newDataRow["March_RealFee"]);

                                    break;
                                // April for a new key. A USD row without an April rate leaves
                                // April_Fee and April_RealFee at the new row's initial values.
                                case 4:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["April_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["April_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["April_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["April_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["April_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["April_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["April_AllBack"] = "Y";
                                    }
                                    newDataRow["April_Balance"] = Convert.ToDecimal(newDataRow["April_Fee"]) - Convert.ToDecimal(newDataRow["April_RealFee"]);
                                    break;
                                // May for a new key, with the same assignments on the May columns.
                                case 5:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["May_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["May_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["May_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["May_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["May_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["May_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["May_AllBack"] = "Y";
                                    }
                                    newDataRow["May_Balance"] = Convert.ToDecimal(newDataRow["May_Fee"]) - Convert.ToDecimal(newDataRow["May_RealFee"]);
                                    break;
                                // June for a new key, with the same assignments on the June
                                // columns.
                                case 6:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["June_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["June_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["June_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["June_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["June_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["June_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["June_AllBack"] = "Y";
                                    }
                                    newDataRow["June_Balance"] = Convert.ToDecimal(newDataRow["June_Fee"]) - Convert.ToDecimal(newDataRow["June_RealFee"]);
                                    break;
                                // July for a new key, with the same assignments on the July
                                // columns.
                                case 7:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["July_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["July_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["July_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["July_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["July_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["July_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["July_AllBack"] = "Y";
                                    }
                                    newDataRow["July_Balance"] = Convert.ToDecimal(newDataRow["July_Fee"]) - Convert.ToDecimal(newDataRow["July_RealFee"]);
                                    break;
                                // August for a new key, with the same assignments on the August
                                // columns.
                                case 8:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["August_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["August_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["August_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["August_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["August_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["August_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["August_AllBack"] = "Y";
                                    }
                                    newDataRow["August_Balance"] = Convert.ToDecimal(newDataRow["August_Fee"]) - Convert.ToDecimal(newDataRow["August_RealFee"]);
                                    break;
                                // September for a new key. Fee and received are set as usual, and
                                // the flag goes to September_AllBalance.
                                case 9:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["September_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["September_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["September_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["September_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["September_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["September_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["September_AllBalance"] = "Y";
                                    }
                                    newDataRow["September_Balance"] = Convert.ToDecimal(newDataRow["September_Fee"]) - Convert.ToDecimal(newDataRow["September_RealFee"]);
                                    break;
                                // October for a new key, with the same assignments on the October
                                // columns.
                                case 10:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["October_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["October_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["October_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["October_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["October_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["October_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["October_AllBack"] = "Y";
                                    }
                                    newDataRow["October_Balance"] = Convert.ToDecimal(newDataRow["October_Fee"]) - Convert.ToDecimal(newDataRow["October_RealFee"]);
                                    break;
                                // November for a new key, with the same assignments on the
                                // November columns.
                                case 11:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["November_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["November_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["November_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["November_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["November_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["November_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["November_AllBack"] = "Y";
                                    }
                                    newDataRow["November_Balance"] = Convert.ToDecimal(newDataRow["November_Fee"]) - Convert.ToDecimal(newDataRow["November_RealFee"]);
                                    break;
                                // December for a new key. These receivables were selected with
                                // TheirRange below the first of January of the following year.
                                case 12:
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["December_Fee"] = Convert.ToDecimal(drReceivableInfo["AmountReceivable"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["December_Fee"] = drReceivableInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newDataRow["December_Fee"] = 0;
                                    }
                                    if (drReceivableInfo["CurrencyType"].ToString() == "USD")
                                    {
                                        if (drRate.Length > 0 && drRate[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            newDataRow["December_RealFee"] = Convert.ToDecimal(drReceivableInfo["ReceivedMoney"]) * Convert.ToDecimal(drRate[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (drReceivableInfo["CurrencyType"].ToString() == "HKD")
                                    {
                                        newDataRow["December_RealFee"] = drReceivableInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newDataRow["December_RealFee"] = 0;
                                    }
                                    if (drReceivableInfo["IsAllback"].ToString() == "N" || drReceivableInfo["IsAllback"].ToString() == "")
                                    {
                                        newDataRow["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newDataRow["December_AllBack"] = "Y";
                                    }
                                    newDataRow["December_Balance"] = Convert.ToDecimal(newDataRow["December_Fee"]) - Convert.ToDecimal(newDataRow["December_RealFee"]);
                                    break;
                            }

                            // Totals for a new row are computed over all twelve months even though
                            // only month i was filled; the untouched months contribute their
                            // initial values.
                            newDataRow["TotalFee"] = Convert.ToDecimal(newDataRow["January_Fee"]) + Convert.ToDecimal(newDataRow["February_Fee"]) + Convert.ToDecimal(newDataRow["March_Fee"]) + Convert.ToDecimal(newDataRow["April_Fee"]) + Convert.ToDecimal(newDataRow["May_Fee"]) + Convert.ToDecimal(newDataRow["June_Fee"]) + Convert.ToDecimal(newDataRow["July_Fee"]) + Convert.ToDecimal(newDataRow["August_Fee"]) + Convert.ToDecimal(newDataRow["September_Fee"]) + Convert.ToDecimal(newDataRow["October_Fee"]) + Convert.ToDecimal(newDataRow["November_Fee"]) + Convert.ToDecimal(newDataRow["December_Fee"]);
                            newDataRow["TotalRealFee"] = Convert.ToDecimal(newDataRow["January_RealFee"]) + Convert.ToDecimal(newDataRow["February_RealFee"]) + Convert.ToDecimal(newDataRow["March_RealFee"]) + Convert.ToDecimal(newDataRow["April_RealFee"]) + Convert.ToDecimal(newDataRow["May_RealFee"]) + Convert.ToDecimal(newDataRow["June_RealFee"]) + Convert.ToDecimal(newDataRow["July_RealFee"]) + Convert.ToDecimal(newDataRow["August_RealFee"]) + Convert.ToDecimal(newDataRow["September_RealFee"]) + Convert.ToDecimal(newDataRow["October_RealFee"]) + Convert.ToDecimal(newDataRow["November_RealFee"]) + Convert.ToDecimal(newDataRow["December_RealFee"]);
                            newDataRow["TotalBalance"] = Convert.ToDecimal(newDataRow["TotalFee"]) - Convert.ToDecimal(newDataRow["TotalRealFee"]);
                            // Once added, this row is the one the key lookup returns for later
                            // receivable rows with the same customer, area and type.
                            dsBlance.T_OutExcelMonth_Info.Rows.Add(newDataRow);
                        }
                    }
                }
            }
            // The rate row, now holding every month that had a rate, is added once after the loop.
            dsBlance.T_OutExcelMonth_ExchangeRate.Rows.Add(dr);
            // Clear removes the rate rows from ds but keeps the T_baseBalanceExchange_Rate table
            // and its columns. The returned DataSet therefore still contains that table, empty,
            // next to the merged report tables.
            ds.Clear();
            // Marks every report row Unchanged before de-duplication. Delete below then only marks
            // these rows Deleted, and the later AcceptChanges removes them. Delete on a row still
            // in the Added state would remove it from the table at once.
            dsBlance.T_OutExcelMonth_Info.AcceptChanges();
            // cust records each CustCode plus OperationType key already merged. Only the first row
            // of each key in table order is kept, and it receives the summed values.
            List<string> cust = new List<string>();
            //判断重复行
            string rowID = "-1";
            // Rows are visited in insertion order, which follows month order and then the view's
            // CustName, TheirRange order. The surviving row of a group is the one created
            // earliest, and its CustName, OperationArea, SaleMan and RowID stay as they were.
            foreach (DataRow drs in dsBlance.T_OutExcelMonth_Info.Rows)
            {
                // The key joins CustCode and the trimmed OperationType without OperationArea,
                // unlike the accumulation key. Rows of one customer and type from different areas
                // therefore fall into one group here.
                if (cust.IndexOf(drs["CustCode"].ToString() + drs["OperationType"].ToString().Trim()) == -1)
                {
                    // Recording the key before summing means later rows of the same group fail the
                    // IndexOf check, so they are only listed for deletion.
                    cust.Add(drs["CustCode"].ToString() + drs["OperationType"].ToString().Trim());
                    // Selects all rows of this customer and operation type across every area. The
                    // same filter is reused for each sum and for finding the rows to delete.
                    string filter = "CustCode = '" + drs["CustCode"].ToString() + "' and OperationType = '" + drs["OperationType"].ToString().Trim() + "'";
                    // Compute sums the column over the filtered rows, this row included, and the
                    // result overwrites this row's value. For C1 sea rows from areas A and B with
                    // January_Fee 7800 and 1200, the kept row's January_Fee becomes 9000. Each
                    // column is summed before it is overwritten, and the other rows of the group
                    // keep their values until they are deleted.
                    drs["January_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(January_Fee)", filter);
                    // Each of the 39 Compute calls, 36 monthly and 3 totals, scans the table again
                    // with the same filter.
                    drs["February_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(February_Fee)", filter);
                    drs["March_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(March_Fee)", filter);
                    drs["April_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(April_Fee)", filter);
                    drs["May_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(May_Fee)", filter);
                    drs["June_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(June_Fee)", filter);
                    drs["July_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(July_Fee)", filter);
                    drs["August_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(August_Fee)", filter);
                    drs["September_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(September_Fee)", filter);
                    drs["October_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(October_Fee)", filter);
                    drs["November_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(November_Fee)", filter);
                    drs["December_Fee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(December_Fee)", filter);

                    // Received amounts are summed per month the same way as fees.
                    drs["January_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", filter);
                    drs["February_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", filter);
                    drs["March_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", filter);
                    drs["April_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", filter);
                    drs["May_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", filter);
                    drs["June_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", filter);
                    drs["July_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", filter);
                    drs["August_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", filter);
                    drs["September_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", filter);
                    drs["October_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", filter);
                    drs["November_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", filter);
                    drs["December_RealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", filter);

                    // Monthly balances are summed directly, not recomputed from the summed fees
                    // and receipts.
                    drs["January_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(January_Balance)", filter);
                    drs["February_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(February_Balance)", filter);
                    drs["March_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(March_Balance)", filter);
                    drs["April_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(April_Balance)", filter);
                    drs["May_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(May_Balance)", filter);
                    drs["June_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(June_Balance)", filter);
                    drs["July_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(July_Balance)", filter);
                    drs["August_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(August_Balance)", filter);
                    drs["September_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(September_Balance)", filter);
                    drs["October_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(October_Balance)", filter);
                    drs["November_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(November_Balance)", filter);
                    drs["December_Balance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(December_Balance)", filter);

                    // The yearly totals are summed over the group as well. No flag column is
                    // combined, so the kept row shows only its own monthly flags.
                    drs["TotalFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(TotalFee)", filter);
                    drs["TotalRealFee"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", filter);

                    drs["TotalBalance"] = dsBlance.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", filter);
                    // Every other row of the group, meaning the same filter but a different RowID,
                    // is collected for deletion. RowID is written into the expression without
                    // quotes, so it must be numeric.
                    DataRow[] drdel = dsBlance.T_OutExcelMonth_Info.Select(filter + " and RowID <> " + drs["RowID"].ToString().Trim());
                    // Each surplus RowID is appended after a comma; for a kept row with RowID 5
                    // and group members 9 and 12, rowID grows from "-1" to "-1,9,12".
                    foreach (DataRow drde in drdel)
                        rowID = rowID + "," + drde["RowID"].ToString();
                }
            }
            // rowID starts as "-1", so the IN list is never empty. With no duplicates it reads
            // RowID in (-1), which matches no row as long as no RowID is -1. Deletion is by RowID
            // over the whole table, so it depends on each report row having a distinct RowID.
            DataRow[] ardel = dsBlance.T_OutExcelMonth_Info.Select("RowID in (" + rowID + ")");
            // Delete only marks the rows, since they were accepted earlier; they stay in the table
            // until AcceptChanges.
            foreach (DataRow drd in ardel)
                drd.Delete();
            // Removes the deleted rows from the table and leaves the remaining rows Unchanged
            // before they are copied out.
            dsBlance.T_OutExcelMonth_Info.AcceptChanges();
            // Merge copies all tables of dsBlance, with their rows, into ds alongside the emptied
            // rate table.
            ds.Merge(dsBlance);
            // The edits below apply to the copied rows in ds; dsBlance itself is not returned.
            foreach (DataRow dr1 in ds.Tables["T_OutExcelMonth_Info"].Rows)
            {
                // Each customer code gets a leading apostrophe, so 00123 becomes '00123. In a
                // spreadsheet this marks the cell as text, so codes with leading zeros are not
                // turned into numbers. Anything reading CustCode from the returned set sees the
                // prefixed value.
                dr1["CustCode"] = "'" + dr1["CustCode"].ToString();
            }
            // The caller gets the empty T_baseBalanceExchange_Rate table and
            // T_OutExcelMonth_ExchangeRate with one row of monthly rates. It also gets
            // T_OutExcelMonth_Info with one row per customer and operation type, plus any other
            // tables of the typed DataSet.
            return ds;

        }
    }
}
