/*
 * Builds a yearly, month-by-month receivables report for export, with every amount expressed in
 * the balance currency of the rate table's US dollar ('美元') to Hong Kong dollar ('港币') rate pairs.
 * The method first loads that year's exchange rates. Then, for each of the twelve months, it
 * queries the overdue receivable view, converts USD amounts by that month's rate, copies HKD
 * amounts, and accumulates them into rows keyed by customer code, operation area and a folded
 * operation type. A second pass merges those rows across areas into one row per customer code and
 * operation type by summing every money column, and deletes the rows it merged away. The surviving
 * typed tables are merged into a plain DataSet, customer codes are prefixed with an apostrophe,
 * and that DataSet is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using MODEL;

namespace DAL
{
    /// <summary>
    /// 财务管理
    /// </summary>
    public partial class DALBalanceFollow : CommonClass
    {
      

        /// <summary>
        /// 查询导出Excel信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataSet SelectOverdueAccountReceivableAge_ForExport_Old(MODEL.PublicControl.SelectPaginationParameter param)
        {

            // do_data first holds the raw rate rows fetched from the database. After it is cleared
            // near the end, it becomes the container that is returned to the caller.
            DataSet do_data = new DataSet();
            // ds is the typed dataset that holds the two output tables: a one-row table of monthly
            // rates and the per-customer accumulation table. The month loop writes into both, and
            // the merge pass works only on the accumulation table.
            DataSetBlanceOutExcel_HKD_RMB ds = new DataSetBlanceOutExcel_HKD_RMB();
            // The condition is used as a year prefix. Every month filter below appends a month
            // number to it: zero-padded for the rate lookup, unpadded for the view window. With
            // condition Y, the rate keys run from Y-01 to Y-12 and the view windows start at Y-1
            // through Y-12.
            string sqlSelectCondition = param.StrSqlSelectCondition;
            // sqlCount is reused three times: first for this rate query, then rebuilt per month
            // for the view query, and finally as a DataTable filter in the merge pass. Only rows
            // whose contract currency is the US dollar and balance currency the Hong Kong dollar
            // are fetched, so the USD conversions below all use that one pair.
            string sqlCount = "select Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate where 1=1 and Contract_Currency = '美元' and Balance_Currency = '港币'";
            // Without a condition, the rate query is not bounded by date. The per-month lookups
            // below still filter on the condition text.
            if (null != param.StrSqlSelectCondition)
            {
                // Bounds the rates to one calendar year. Parsing the condition plus '-01' and
                // formatting with 'yyyy-01' gives January of that year, and AddYears(1) gives
                // January of the next year. With condition Y the filter becomes Rate_Date >=
                // 'Y-01' AND Rate_Date < '(Y+1)-01', which is the same yyyy-MM text form the month
                // lookup matches on.
                sqlCount += " and Rate_Date >= '" + Convert.ToDateTime(sqlSelectCondition + "-01").ToString("yyyy-01") + "' AND Rate_Date < '" + Convert.ToDateTime(sqlSelectCondition + "-01").AddYears(1).ToString("yyyy-01") + "'";
            }

            // The table name passed here is the name the month loop later reads from
            // do_data.Tables. The two strings must stay identical, or every rate lookup fails.
            do_data.Merge(ExecuteDataSet(sqlCount, "T_baseBalanceExchange_Rate"));

            // This single row collects the twelve monthly rates. It is filled during the month
            // loop and added to its table only once, after all months are processed.
            DataRow ExcelRateRow = ds.T_OutExcelMonth_ExchangeRate.NewRow();//表格标题行
            // i runs from 1 to 12 and drives three things per month: the rate lookup, the date
            // window of the view query, and which set of month columns the switches below write.
            // Months are processed in order, so later months can update rows created by earlier
            // ones.
            for (int i = 1; i < 13; i++)
            {
                // rateRow keeps the current month's rate rows for the whole iteration. Every USD
                // conversion made for month i reads rateRow[0].
                DataRow[] rateRow = null;

                // Months below 10 need a leading zero because Rate_Date is matched as text. With
                // condition Y, i = 3 looks up 'Y-03' and i = 11 looks up 'Y-11'; without the
                // padding, month 3 would look for 'Y-3' and find nothing.
                if (i < 10)
                    rateRow = do_data.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + sqlSelectCondition + "-0" + i + "'");
                else
                    rateRow = do_data.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + sqlSelectCondition + "-" + i + "'");

                // A month with no rate row leaves its rate column in the header row unset. It also
                // makes every USD amount of that month skip conversion further down.
                if (rateRow.Length > 0)
                {
                    // Maps the month number to the matching rate column of the header row. When
                    // several rate rows share a Rate_Date, only the first is used.
                    switch (i)
                    {
                        case 1:
                            // The stored rate is copied as it is, so a null rate in the database
                            // also appears as null in the exported rate row.
                            ExcelRateRow["JanuaryRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 2:
                            ExcelRateRow["FebruaryRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 3:
                            ExcelRateRow["MarchRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 4:
                            ExcelRateRow["AprilRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 5:
                            ExcelRateRow["MayRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 6:
                            ExcelRateRow["JuneRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 7:
                            ExcelRateRow["JulyRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 8:
                            ExcelRateRow["AugustRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 9:
                            ExcelRateRow["SeptemberRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 10:
                            ExcelRateRow["OctoberRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 11:
                            ExcelRateRow["NovemberRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                        case 12:
                            ExcelRateRow["DecemberRate"] = rateRow[0]["Exchange_Rate"];
                            break;
                    }
                }

                //**************************调用数据****************************
                DataSet do_dataForMonth = new DataSet();
                // The month window is half-open. The condition plus '-' and the unpadded month
                // parses to the first of that month and is formatted as yyyy-MM-01; AddMonths(1)
                // gives the first day of the next month. With condition Y and i = 12, the window
                // is Y-12-01 up to (Y+1)-01-01. Rows with operation type '往来业务' or '异常' and rows
                // in RMB are excluded, so USD, HKD and any other non-RMB currencies reach the
                // loop.
                sqlCount = "Select * from V_Balance_ReceivableInfo_Overdue_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常' and " +
                    " TheirRange >= '" + Convert.ToDateTime(sqlSelectCondition + "-" + i.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" +
                    Convert.ToDateTime(sqlSelectCondition + "-" + i.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType <> 'RMB' " +
                    ((Hashtable)param.ExtendedProperties)["CondtionStr"].ToString() + " order by CustName,TheirRange";

                // The extra filter from the parameter's ExtendedProperties is pasted between the
                // currency test and ORDER BY. It must be a Hashtable holding a 'CondtionStr' entry
                // that is empty or starts with a connective such as ' and '; a missing entry makes
                // ToString throw. The result is stored under a name that differs from the view
                // name, and the loop below reads that stored name.
                do_dataForMonth.Merge(ExecuteDataSet(sqlCount, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));


                //汇总数据
                //递增取值并判断没有的话创建新row，有的话取出相对应的row
                foreach (DataRow drSum in do_dataForMonth.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // This branch runs at most once: only while the accumulation table is still
                    // empty during January. Every later row, including further January rows, goes
                    // through the lookup branch. If the table is still empty in a later month, the
                    // lookup finds nothing and the new-row path inside the else branch handles it,
                    // which is why this branch only ever writes January columns.
                    if (ds.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)//如果一月第一次取数据那么新建row存请求的数据，否则查看是否有相对应的row，有则修改值，没有则新建row
                    {
                        // The new row keeps the typed table's column defaults for every month it
                        // does not write here.
                        DataRow newRow = ds.T_OutExcelMonth_Info.NewRow();

                        newRow["CustCode"] = drSum["CustCode"];
                        newRow["CustName"] = drSum["CustName"];
                        // RowID comes from the source row that created the group. The merge pass
                        // later uses it to tell the surviving row apart from the rows it deletes.
                        newRow["RowID"] = drSum["RowID"];
                        // Any operation type other than '海运业务' and '空运业务' is folded into '陆运业务'.
                        // Each customer and area can therefore have at most three operation-type
                        // values in the table.
                        if (drSum["OperationType"].ToString()=="海运业务" || drSum["OperationType"].ToString() == "空运业务")
                        {
                            newRow["OperationType"] = drSum["OperationType"];
                        }
                        else
                        {
                            newRow["OperationType"] = "陆运业务";
                        }
                        newRow["OperationArea"] = drSum["OperationArea"];
                        // The source column SalesMan feeds the target column SaleMan. Only the row
                        // that creates a group sets it, and later rows of the same group do not
                        // change it.
                        newRow["SaleMan"] = drSum["SalesMan"];
                        //保证原表数据不受影响
                        if (drSum["CurrencyType"].ToString() == "USD")
                        {
                            // A USD amount is multiplied by the month's rate; for example,
                            // AmountReceivable 100 at rate 7.8 stores 780. If the month has no
                            // rate row, or the rate is an empty string, the column is not written
                            // at all and keeps its default.
                            if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["January_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                        }
                        else if (drSum["CurrencyType"].ToString() == "HKD")
                        {
                            // An HKD amount is copied unchanged because it is already in the
                            // balance currency of the rate pair.
                            newRow["January_Fee"] = drSum["AmountReceivable"];
                        }
                        else
                        {
                            // Any other non-RMB currency contributes zero to the January fee.
                            newRow["January_Fee"] = 0;
                        }

                        // Received money follows the same three-way currency rule as the
                        // receivable amount and uses the same month rate.
                        if (drSum["CurrencyType"].ToString() == "USD")
                        {
                            if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["January_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                        }
                        else if (drSum["CurrencyType"].ToString() == "HKD")
                        {
                            newRow["January_RealFee"] = drSum["ReceivedMoney"];
                        }
                        else
                        {
                            newRow["January_RealFee"] = 0;
                        }

                        // An empty IsAllback counts as not fully received. Only a non-empty value
                        // other than 'N' marks the month 'Y'.
                        if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                        {
                            newRow["January_AllBack"] = "N";
                        }
                        else
                        {
                            newRow["January_AllBack"] = "Y";
                        }

                        // Worked example: a January fee of 780 with 300 received gives a January
                        // balance of 480.
                        newRow["January_Balance"] = Convert.ToDecimal(newRow["January_Fee"]) - Convert.ToDecimal(newRow["January_RealFee"]);
                        // The total sums all twelve month fee columns of a row that has only
                        // January set. The other eleven columns must therefore hold numeric
                        // defaults, because Convert.ToDecimal throws on DBNull.
                        newRow["TotalFee"] = Convert.ToDecimal(newRow["January_Fee"]) + Convert.ToDecimal(newRow["February_Fee"]) + Convert.ToDecimal(newRow["March_Fee"]) + Convert.ToDecimal(newRow["April_Fee"]) + Convert.ToDecimal(newRow["May_Fee"]) + Convert.ToDecimal(newRow["June_Fee"]) + Convert.ToDecimal(newRow["July_Fee"]) + Convert.ToDecimal(newRow["August_Fee"]) + Convert.ToDecimal(newRow["September_Fee"]) + Convert.ToDecimal(newRow["October_Fee"]) + Convert.ToDecimal(newRow["November_Fee"]) + Convert.ToDecimal(newRow["December_Fee"]);
                        // Received totals are summed the same way across the twelve RealFee
                        // columns, with the same need for numeric defaults.
                        newRow["TotalRealFee"] = Convert.ToDecimal(newRow["January_RealFee"]) + Convert.ToDecimal(newRow["February_RealFee"]) + Convert.ToDecimal(newRow["March_RealFee"]) + Convert.ToDecimal(newRow["April_RealFee"]) + Convert.ToDecimal(newRow["May_RealFee"]) + Convert.ToDecimal(newRow["June_RealFee"]) + Convert.ToDecimal(newRow["July_RealFee"]) + Convert.ToDecimal(newRow["August_RealFee"]) + Convert.ToDecimal(newRow["September_RealFee"]) + Convert.ToDecimal(newRow["October_RealFee"]) + Convert.ToDecimal(newRow["November_RealFee"]) + Convert.ToDecimal(newRow["December_RealFee"]);
                        // TotalBalance is taken from the two totals rather than summed from the
                        // month balances. For example, TotalFee 780 and TotalRealFee 300 give 480.
                        newRow["TotalBalance"] = Convert.ToDecimal(newRow["TotalFee"]) - Convert.ToDecimal(newRow["TotalRealFee"]);

                        // Adding the row makes the table non-empty. From then on, every source row
                        // takes the lookup branch, even in January.
                        ds.T_OutExcelMonth_Info.Rows.Add(newRow);
                    }
                    else
                    {
                        // sonType repeats the operation-type folding so the lookup key matches the
                        // value already stored in existing rows.
                        string sonType = "";
                        if (drSum["OperationType"].ToString() == "海运业务" || drSum["OperationType"].ToString() == "空运业务")
                        {
                            sonType = drSum["OperationType"].ToString();
                        }
                        else {
                            sonType = "陆运业务";
                        }
                        // Finds the existing group row by customer code, operation area and folded
                        // operation type. Single quotes in the data are doubled so the DataTable
                        // filter expression still parses. Only findrow[0] is updated.
                        DataRow[] findrow = ds.T_OutExcelMonth_Info.Select("CustCode = '" + drSum["CustCode"].ToString().Replace("'", "''") + "'" + "AND OperationArea = '" + drSum["OperationArea"].ToString().Replace("'", "''") + "'" + "AND OperationType = '" + sonType + "'");

                        // For an existing row, this source row's converted amounts are added onto
                        // the current month's columns instead of replacing them.
                        if (findrow.Length > 0)//findrow不为空则循环修改原先存在表数据
                        {
                            // Each case touches only the columns of month i. A group's row can
                            // therefore collect values from several months as the outer loop
                            // advances.
                            switch (i)
                            {
                                // For a group that already exists, January amounts are added onto
                                // what earlier January rows left. This case runs for every January
                                // row after the very first one.
                                case 1:
                                    //保证原表数据不受影响
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        // Worked example: a January_Fee of 500 plus USD 100 at
                                        // rate 7.8 gives 500 + 780 = 1280. The current value is
                                        // read with Convert.ToDecimal, so it must not be DBNull.
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["January_Fee"] = Convert.ToDecimal(findrow[0]["January_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["January_Fee"] = Convert.ToDecimal(findrow[0]["January_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // Other currencies leave the stored fee unchanged; the
                                        // assignment only writes back the same amount.
                                        findrow[0]["January_Fee"] = Convert.ToDecimal(findrow[0]["January_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["January_RealFee"] = Convert.ToDecimal(findrow[0]["January_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["January_RealFee"] = Convert.ToDecimal(findrow[0]["January_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["January_RealFee"] = Convert.ToDecimal(findrow[0]["January_RealFee"]);
                                    }

                                    // The month flag works as a logical AND across the group's
                                    // source rows. Any 'N' or empty source row sets 'N', and a
                                    // later 'Y' cannot undo it: rows Y, N, Y leave 'N', while Y, Y
                                    // leave 'Y'.
                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // Only a flag that is not already 'N' may become 'Y'. This
                                        // keeps an earlier 'N' from being overwritten.
                                        if (findrow[0]["January_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["January_AllBack"] = "Y";
                                        }
                                    }

                                    // The month balance is recalculated from the accumulated fee
                                    // and received amounts after every source row, rather than
                                    // being adjusted by the difference.
                                    findrow[0]["January_Balance"] = Convert.ToDecimal(findrow[0]["January_Fee"]) - Convert.ToDecimal(findrow[0]["January_RealFee"]);
                                    break;
                                // February and each later case repeat the January accumulation on
                                // that month's columns. The rate used is the one looked up for the
                                // current i.
                                case 2:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        // Worked example: a February_Fee of 0 plus USD 250 at rate
                                        // 7.75 gives 1937.5.
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["February_Fee"] = Convert.ToDecimal(findrow[0]["February_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["February_Fee"] = Convert.ToDecimal(findrow[0]["February_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["February_Fee"] = Convert.ToDecimal(findrow[0]["February_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["February_RealFee"] = Convert.ToDecimal(findrow[0]["February_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["February_RealFee"] = Convert.ToDecimal(findrow[0]["February_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["February_RealFee"] = Convert.ToDecimal(findrow[0]["February_RealFee"]);
                                    }

                                    // The same AND rule applies per month: February's flag depends
                                    // only on February source rows, never on January's.
                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["February_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    // Worked example: a fee of 1937.5 with 1000 received leaves a
                                    // February balance of 937.5.
                                    findrow[0]["February_Balance"] = Convert.ToDecimal(findrow[0]["February_Fee"]) - Convert.ToDecimal(findrow[0]["February_RealFee"]);
                                    break;
                                // March accumulates into its own columns. A group's March values
                                // stay at their defaults until a March source row matches it.
                                case 3:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["March_Fee"] = Convert.ToDecimal(findrow[0]["March_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        // Worked example: two HKD rows of 400 and 600 in March add
                                        // up to a March_Fee of 1000 on the same group row.
                                        findrow[0]["March_Fee"] = Convert.ToDecimal(findrow[0]["March_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["March_Fee"] = Convert.ToDecimal(findrow[0]["March_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["March_RealFee"] = Convert.ToDecimal(findrow[0]["March_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["March_RealFee"] = Convert.ToDecimal(findrow[0]["March_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["March_RealFee"] = Convert.ToDecimal(findrow[0]["March_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["March_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["March_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["March_Balance"] = Convert.ToDecimal(findrow[0]["March_Fee"]) - Convert.ToDecimal(findrow[0]["March_RealFee"]);
                                    break;
                                // April follows the same pattern. A USD row in a month without a
                                // rate adds nothing to April_Fee or April_RealFee, but it can
                                // still change the April flag.
                                case 4:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["April_Fee"] = Convert.ToDecimal(findrow[0]["April_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["April_Fee"] = Convert.ToDecimal(findrow[0]["April_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["April_Fee"] = Convert.ToDecimal(findrow[0]["April_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["April_RealFee"] = Convert.ToDecimal(findrow[0]["April_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["April_RealFee"] = Convert.ToDecimal(findrow[0]["April_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["April_RealFee"] = Convert.ToDecimal(findrow[0]["April_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["April_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    // The balance reflects only what was actually written. A USD
                                    // row skipped for lack of a rate does not change it.
                                    findrow[0]["April_Balance"] = Convert.ToDecimal(findrow[0]["April_Fee"]) - Convert.ToDecimal(findrow[0]["April_RealFee"]);
                                    break;
                                // May is handled the same way, with the rate taken from the header
                                // lookup for i = 5.
                                case 5:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["May_Fee"] = Convert.ToDecimal(findrow[0]["May_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["May_Fee"] = Convert.ToDecimal(findrow[0]["May_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["May_Fee"] = Convert.ToDecimal(findrow[0]["May_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["May_RealFee"] = Convert.ToDecimal(findrow[0]["May_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["May_RealFee"] = Convert.ToDecimal(findrow[0]["May_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["May_RealFee"] = Convert.ToDecimal(findrow[0]["May_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["May_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["May_Balance"] = Convert.ToDecimal(findrow[0]["May_Fee"]) - Convert.ToDecimal(findrow[0]["May_RealFee"]);
                                    break;
                                // June uses the rate looked up as 'Y-06'.
                                case 6:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["June_Fee"] = Convert.ToDecimal(findrow[0]["June_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["June_Fee"] = Convert.ToDecimal(findrow[0]["June_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["June_Fee"] = Convert.ToDecimal(findrow[0]["June_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["June_RealFee"] = Convert.ToDecimal(findrow[0]["June_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["June_RealFee"] = Convert.ToDecimal(findrow[0]["June_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["June_RealFee"] = Convert.ToDecimal(findrow[0]["June_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["June_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["June_Balance"] = Convert.ToDecimal(findrow[0]["June_Fee"]) - Convert.ToDecimal(findrow[0]["June_RealFee"]);
                                    break;
                                // July is the first month of the second half; the rate key is
                                // 'Y-07'.
                                case 7:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["July_Fee"] = Convert.ToDecimal(findrow[0]["July_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["July_Fee"] = Convert.ToDecimal(findrow[0]["July_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["July_Fee"] = Convert.ToDecimal(findrow[0]["July_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["July_RealFee"] = Convert.ToDecimal(findrow[0]["July_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["July_RealFee"] = Convert.ToDecimal(findrow[0]["July_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["July_RealFee"] = Convert.ToDecimal(findrow[0]["July_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["July_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["July_Balance"] = Convert.ToDecimal(findrow[0]["July_Fee"]) - Convert.ToDecimal(findrow[0]["July_RealFee"]);
                                    break;
                                // August accumulates like the other months; its window ends at the
                                // first day of September.
                                case 8:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["August_Fee"] = Convert.ToDecimal(findrow[0]["August_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["August_Fee"] = Convert.ToDecimal(findrow[0]["August_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["August_Fee"] = Convert.ToDecimal(findrow[0]["August_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["August_RealFee"] = Convert.ToDecimal(findrow[0]["August_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["August_RealFee"] = Convert.ToDecimal(findrow[0]["August_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["August_RealFee"] = Convert.ToDecimal(findrow[0]["August_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["August_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["August_Balance"] = Convert.ToDecimal(findrow[0]["August_Fee"]) - Convert.ToDecimal(findrow[0]["August_RealFee"]);
                                    break;
                                // September follows the same accumulation rule, but its
                                // all-received flag is kept in the September_AllBalance column.
                                case 9:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["September_Fee"] = Convert.ToDecimal(findrow[0]["September_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["September_Fee"] = Convert.ToDecimal(findrow[0]["September_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["September_Fee"] = Convert.ToDecimal(findrow[0]["September_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["September_RealFee"] = Convert.ToDecimal(findrow[0]["September_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["September_RealFee"] = Convert.ToDecimal(findrow[0]["September_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["September_RealFee"] = Convert.ToDecimal(findrow[0]["September_RealFee"]);
                                    }

                                    // The flag is read and written through September_AllBalance,
                                    // so readers of the output should look there for September's
                                    // flag.
                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            findrow[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    findrow[0]["September_Balance"] = Convert.ToDecimal(findrow[0]["September_Fee"]) - Convert.ToDecimal(findrow[0]["September_RealFee"]);
                                    break;
                                // October is the first month whose rate key has no padding:
                                // 'Y-10'.
                                case 10:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["October_Fee"] = Convert.ToDecimal(findrow[0]["October_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["October_Fee"] = Convert.ToDecimal(findrow[0]["October_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["October_Fee"] = Convert.ToDecimal(findrow[0]["October_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["October_RealFee"] = Convert.ToDecimal(findrow[0]["October_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["October_RealFee"] = Convert.ToDecimal(findrow[0]["October_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["October_RealFee"] = Convert.ToDecimal(findrow[0]["October_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["October_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["October_Balance"] = Convert.ToDecimal(findrow[0]["October_Fee"]) - Convert.ToDecimal(findrow[0]["October_RealFee"]);
                                    break;
                                // November accumulates into the November columns; its rate key is
                                // 'Y-11'.
                                case 11:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["November_Fee"] = Convert.ToDecimal(findrow[0]["November_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["November_Fee"] = Convert.ToDecimal(findrow[0]["November_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["November_Fee"] = Convert.ToDecimal(findrow[0]["November_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["November_RealFee"] = Convert.ToDecimal(findrow[0]["November_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["November_RealFee"] = Convert.ToDecimal(findrow[0]["November_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["November_RealFee"] = Convert.ToDecimal(findrow[0]["November_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["November_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["November_Balance"] = Convert.ToDecimal(findrow[0]["November_Fee"]) - Convert.ToDecimal(findrow[0]["November_RealFee"]);
                                    break;
                                // December's view window ends at the first day of the following
                                // year, produced by AddMonths(1).
                                case 12:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["December_Fee"] = Convert.ToDecimal(findrow[0]["December_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["December_Fee"] = Convert.ToDecimal(findrow[0]["December_Fee"]) + Convert.ToDecimal(drSum["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        findrow[0]["December_Fee"] = Convert.ToDecimal(findrow[0]["December_Fee"]);
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { findrow[0]["December_RealFee"] = Convert.ToDecimal(findrow[0]["December_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        findrow[0]["December_RealFee"] = Convert.ToDecimal(findrow[0]["December_RealFee"]) + Convert.ToDecimal(drSum["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        findrow[0]["December_RealFee"] = Convert.ToDecimal(findrow[0]["December_RealFee"]);
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        findrow[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (findrow[0]["December_AllBack"].ToString() != "N")
                                        {
                                            findrow[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    findrow[0]["December_Balance"] = Convert.ToDecimal(findrow[0]["December_Fee"]) - Convert.ToDecimal(findrow[0]["December_RealFee"]);
                                    break;

                            }
                            // The totals are recalculated from all twelve month columns after
                            // every accumulated row, so they always match the row's current month
                            // values.
                            findrow[0]["TotalFee"] = Convert.ToDecimal(findrow[0]["January_Fee"]) + Convert.ToDecimal(findrow[0]["February_Fee"]) + Convert.ToDecimal(findrow[0]["March_Fee"]) + Convert.ToDecimal(findrow[0]["April_Fee"]) + Convert.ToDecimal(findrow[0]["May_Fee"]) + Convert.ToDecimal(findrow[0]["June_Fee"]) + Convert.ToDecimal(findrow[0]["July_Fee"]) + Convert.ToDecimal(findrow[0]["August_Fee"]) + Convert.ToDecimal(findrow[0]["September_Fee"]) + Convert.ToDecimal(findrow[0]["October_Fee"]) + Convert.ToDecimal(findrow[0]["November_Fee"]) + Convert.ToDecimal(findrow[0]["December_Fee"]);
                            findrow[0]["TotalRealFee"] = Convert.ToDecimal(findrow[0]["January_RealFee"]) + Convert.ToDecimal(findrow[0]["February_RealFee"]) + Convert.ToDecimal(findrow[0]["March_RealFee"]) + Convert.ToDecimal(findrow[0]["April_RealFee"]) + Convert.ToDecimal(findrow[0]["May_RealFee"]) + Convert.ToDecimal(findrow[0]["June_RealFee"]) + Convert.ToDecimal(findrow[0]["July_RealFee"]) + Convert.ToDecimal(findrow[0]["August_RealFee"]) + Convert.ToDecimal(findrow[0]["September_RealFee"]) + Convert.ToDecimal(findrow[0]["October_RealFee"]) + Convert.ToDecimal(findrow[0]["November_RealFee"]) + Convert.ToDecimal(findrow[0]["December_RealFee"]);
                            // Worked example: a TotalFee of 2000 and a TotalRealFee of 1200 give a
                            // TotalBalance of 800.
                            findrow[0]["TotalBalance"] = Convert.ToDecimal(findrow[0]["TotalFee"]) - Convert.ToDecimal(findrow[0]["TotalRealFee"]);

                        }
                        else//如果原先表不存在相对应的数据，那么存进去
                        {
                            // A key not seen before gets a fresh row whose only populated month is
                            // i. This covers a new customer, area or folded type, and also the
                            // first row of a month that arrives after the table is already
                            // non-empty.
                            DataRow newRow = ds.T_OutExcelMonth_Info.NewRow();
                            newRow["CustCode"] = drSum["CustCode"];
                            newRow["CustName"] = drSum["CustName"];
                            // The RowID of this first source row identifies the group row for the
                            // rest of the method.
                            newRow["RowID"] = drSum["RowID"];
                            if (drSum["OperationType"].ToString() == "海运业务" || drSum["OperationType"].ToString() == "空运业务")
                            {
                                newRow["OperationType"] = drSum["OperationType"];
                            }
                            else
                            {
                                newRow["OperationType"] = "陆运业务";
                            }
                            newRow["OperationArea"] = drSum["OperationArea"];
                            newRow["SaleMan"] = drSum["SalesMan"];
                            // Unlike the existing-row switch, these cases assign values instead of
                            // adding them, because a fresh row has no earlier amounts for the
                            // month.
                            switch (i)
                            {
                                // January reaches this path only when the table already holds rows
                                // for other keys. The very first January row was handled by the
                                // branch at the top of the loop.
                                case 1:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        // Worked example: USD 200 at rate 7.8 stores 1560. Without
                                        // a usable rate the column keeps its default.
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["January_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["January_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["January_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["January_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["January_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["January_RealFee"] = 0;
                                    }

                                    // A fresh row takes the flag straight from its single source
                                    // row, since no earlier row could have set 'N'.
                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["January_AllBack"] = "Y";
                                    }

                                    newRow["January_Balance"] = Convert.ToDecimal(newRow["January_Fee"]) - Convert.ToDecimal(newRow["January_RealFee"]);
                                    break;
                                // February for a new key: the other eleven month columns keep
                                // their defaults.
                                case 2:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        // Worked example: USD 50 at rate 7.8 stores 390 in
                                        // February_Fee.
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["February_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["February_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["February_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["February_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["February_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["February_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["February_AllBack"] = "Y";
                                    }

                                    newRow["February_Balance"] = Convert.ToDecimal(newRow["February_Fee"]) - Convert.ToDecimal(newRow["February_RealFee"]);
                                    break;
                                // March for a new key writes only the March fee, received, flag
                                // and balance columns.
                                case 3:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["March_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["March_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["March_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["March_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["March_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["March_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["March_AllBack"] = "Y";
                                    }

                                    newRow["March_Balance"] = Convert.ToDecimal(newRow["March_Fee"]) - Convert.ToDecimal(newRow["March_RealFee"]);
                                    break;
                                // April for a new key; an HKD amount is copied as it is.
                                case 4:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["April_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["April_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["April_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["April_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["April_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["April_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["April_AllBack"] = "Y";
                                    }

                                    newRow["April_Balance"] = Convert.ToDecimal(newRow["April_Fee"]) - Convert.ToDecimal(newRow["April_RealFee"]);
                                    break;
                                // May for a new key; currencies other than USD and HKD store 0 for
                                // both fee and received.
                                case 5:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["May_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["May_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["May_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["May_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["May_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["May_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["May_AllBack"] = "Y";
                                    }

                                    newRow["May_Balance"] = Convert.ToDecimal(newRow["May_Fee"]) - Convert.ToDecimal(newRow["May_RealFee"]);
                                    break;
                                // June for a new key; the balance is fee minus received of this
                                // single source row.
                                case 6:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["June_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["June_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["June_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["June_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["June_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["June_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["June_AllBack"] = "Y";
                                    }

                                    newRow["June_Balance"] = Convert.ToDecimal(newRow["June_Fee"]) - Convert.ToDecimal(newRow["June_RealFee"]);
                                    break;
                                // July for a new key, using the rate stored in the header row's
                                // July column.
                                case 7:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["July_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["July_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["July_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["July_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["July_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["July_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["July_AllBack"] = "Y";
                                    }
                                    newRow["July_Balance"] = Convert.ToDecimal(newRow["July_Fee"]) - Convert.ToDecimal(newRow["July_RealFee"]);
                                    break;
                                // August for a new key; the row is not added to the table until
                                // after the totals are computed.
                                case 8:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["August_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["August_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["August_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["August_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["August_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["August_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["August_AllBack"] = "Y";
                                    }

                                    newRow["August_Balance"] = Convert.ToDecimal(newRow["August_Fee"]) - Convert.ToDecimal(newRow["August_RealFee"]);
                                    break;
                                // September for a new key; its flag goes into the
                                // September_AllBalance column.
                                case 9:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["September_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["September_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["September_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["September_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["September_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["September_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        // The column name here matches the existing-row case for
                                        // September, so both paths write the same flag column.
                                        newRow["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        newRow["September_AllBalance"] = "Y";
                                    }
                                    newRow["September_Balance"] = Convert.ToDecimal(newRow["September_Fee"]) - Convert.ToDecimal(newRow["September_RealFee"]);
                                    break;
                                // October for a new key, keyed to rate 'Y-10'.
                                case 10:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["October_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["October_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["October_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["October_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["October_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["October_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["October_AllBack"] = "Y";
                                    }

                                    newRow["October_Balance"] = Convert.ToDecimal(newRow["October_Fee"]) - Convert.ToDecimal(newRow["October_RealFee"]);
                                    break;
                                // November for a new key; any later November rows of the same key
                                // take the accumulating path.
                                case 11:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["November_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["November_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["November_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["November_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["November_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["November_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["November_AllBack"] = "Y";
                                    }

                                    newRow["November_Balance"] = Convert.ToDecimal(newRow["November_Fee"]) - Convert.ToDecimal(newRow["November_RealFee"]);
                                    break;
                                // December for a new key; after this, the month loop ends for this
                                // source set.
                                case 12:
                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["December_Fee"] = Convert.ToDecimal(drSum["AmountReceivable"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["December_Fee"] = drSum["AmountReceivable"];
                                    }
                                    else
                                    {
                                        newRow["December_Fee"] = 0;
                                    }

                                    if (drSum["CurrencyType"].ToString() == "USD")
                                    {
                                        if (rateRow.Length > 0 && rateRow[0]["Exchange_Rate"].ToString() != "") { newRow["December_RealFee"] = Convert.ToDecimal(drSum["ReceivedMoney"]) * Convert.ToDecimal(rateRow[0]["Exchange_Rate"]); }
                                    }
                                    else if (drSum["CurrencyType"].ToString() == "HKD")
                                    {
                                        newRow["December_RealFee"] = drSum["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        newRow["December_RealFee"] = 0;
                                    }

                                    if (drSum["IsAllback"].ToString() == "N" || drSum["IsAllback"].ToString() == "")
                                    {
                                        newRow["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        newRow["December_AllBack"] = "Y";
                                    }

                                    newRow["December_Balance"] = Convert.ToDecimal(newRow["December_Fee"]) - Convert.ToDecimal(newRow["December_RealFee"]);
                                    break;
                            }
                            // The totals read all twelve month columns even though only month i
                            // was set, so they rely on numeric defaults in the other eleven.
                            newRow["TotalFee"] = Convert.ToDecimal(newRow["January_Fee"]) + Convert.ToDecimal(newRow["February_Fee"]) + Convert.ToDecimal(newRow["March_Fee"]) + Convert.ToDecimal(newRow["April_Fee"]) + Convert.ToDecimal(newRow["May_Fee"]) + Convert.ToDecimal(newRow["June_Fee"]) + Convert.ToDecimal(newRow["July_Fee"]) + Convert.ToDecimal(newRow["August_Fee"]) + Convert.ToDecimal(newRow["September_Fee"]) + Convert.ToDecimal(newRow["October_Fee"]) + Convert.ToDecimal(newRow["November_Fee"]) + Convert.ToDecimal(newRow["December_Fee"]);
                            newRow["TotalRealFee"] = Convert.ToDecimal(newRow["January_RealFee"]) + Convert.ToDecimal(newRow["February_RealFee"]) + Convert.ToDecimal(newRow["March_RealFee"]) + Convert.ToDecimal(newRow["April_RealFee"]) + Convert.ToDecimal(newRow["May_RealFee"]) + Convert.ToDecimal(newRow["June_RealFee"]) + Convert.ToDecimal(newRow["July_RealFee"]) + Convert.ToDecimal(newRow["August_RealFee"]) + Convert.ToDecimal(newRow["September_RealFee"]) + Convert.ToDecimal(newRow["October_RealFee"]) + Convert.ToDecimal(newRow["November_RealFee"]) + Convert.ToDecimal(newRow["December_RealFee"]);
                            newRow["TotalBalance"] = Convert.ToDecimal(newRow["TotalFee"]) - Convert.ToDecimal(newRow["TotalRealFee"]);

                            // Once added, the row can be found by the lookup for every later
                            // source row with the same key.
                            ds.T_OutExcelMonth_Info.Rows.Add(newRow);
                        }
                    }
                }
            }
            // The rate row is added once, after every month has had a chance to fill its column.
            ds.T_OutExcelMonth_ExchangeRate.Rows.Add(ExcelRateRow);

            // Clear removes the raw rate rows but keeps the table's schema. Because do_data is
            // reused as the return container, the returned set includes that empty rate table.
            do_data.Clear();
            // Accepting changes marks every accumulated row as Unchanged. Delete below then only
            // flags rows, and the AcceptChanges after it removes them.
            ds.T_OutExcelMonth_Info.AcceptChanges();
            //去重
            List<string> CheckStr = new List<string>();
            // strId is seeded with -1 so the IN list built from it always has at least one
            // element, even when no row is merged away.
            string strId = "-1";
            // This is the merge pass. The first row met for each customer code and operation type
            // becomes the survivor. Operation area is not part of this key, so rows for the same
            // customer and type from different areas are combined into one.
            foreach (DataRow drSum in ds.T_OutExcelMonth_Info.Rows)
            {
                // CheckStr remembers the keys already handled, so later rows with the same key
                // skip all work here. The key is CustCode followed directly by the trimmed
                // OperationType.
                if (CheckStr.IndexOf(drSum["CustCode"].ToString() + drSum["OperationType"].ToString().Trim()) == -1)
                {
                    // Registering the key before computing the sums means rows of this key visited
                    // later in the loop leave the survivor's sums alone.
                    CheckStr.Add(drSum["CustCode"].ToString() + drSum["OperationType"].ToString().Trim());
                    // The same key, written as a filter with doubled single quotes, is used for
                    // both the Compute sums and the Select of rows to delete.
                    sqlCount = "CustCode = '" + drSum["CustCode"].ToString().Replace("'", "''") + "' and OperationType = '" + drSum["OperationType"].ToString().Trim().Replace("'", "''") + "'";
                    // Compute sums a column over all rows of the key, the survivor included, and
                    // the result overwrites the survivor's value. For example, two area rows with
                    // January_Fee 300 and 500 leave 800 on the survivor. Each column is computed
                    // before it is overwritten, so nothing is counted twice.
                    drSum["January_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(January_Fee)", sqlCount);
                    drSum["February_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(February_Fee)", sqlCount);
                    drSum["March_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(March_Fee)", sqlCount);
                    drSum["April_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(April_Fee)", sqlCount);
                    drSum["May_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(May_Fee)", sqlCount);
                    drSum["June_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(June_Fee)", sqlCount);
                    drSum["July_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(July_Fee)", sqlCount);
                    drSum["August_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(August_Fee)", sqlCount);
                    drSum["September_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(September_Fee)", sqlCount);
                    drSum["October_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(October_Fee)", sqlCount);
                    drSum["November_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(November_Fee)", sqlCount);
                    drSum["December_Fee"] = ds.T_OutExcelMonth_Info.Compute("sum(December_Fee)", sqlCount);

                    // Received amounts per month are merged the same way, one column at a time.
                    drSum["January_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", sqlCount);
                    drSum["February_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", sqlCount);
                    drSum["March_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", sqlCount);
                    drSum["April_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", sqlCount);
                    drSum["May_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", sqlCount);
                    drSum["June_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", sqlCount);
                    drSum["July_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", sqlCount);
                    drSum["August_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", sqlCount);
                    drSum["September_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", sqlCount);
                    drSum["October_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", sqlCount);
                    drSum["November_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", sqlCount);
                    drSum["December_RealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", sqlCount);

                    // Month balances are summed rather than recalculated. This gives the same
                    // figure as fee minus received, because each area row's balance was already
                    // that difference.
                    drSum["January_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(January_Balance)", sqlCount);
                    drSum["February_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(February_Balance)", sqlCount);
                    drSum["March_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(March_Balance)", sqlCount);
                    drSum["April_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(April_Balance)", sqlCount);
                    drSum["May_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(May_Balance)", sqlCount);
                    drSum["June_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(June_Balance)", sqlCount);
                    drSum["July_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(July_Balance)", sqlCount);
                    drSum["August_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(August_Balance)", sqlCount);
                    drSum["September_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(September_Balance)", sqlCount);
                    drSum["October_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(October_Balance)", sqlCount);
                    drSum["November_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(November_Balance)", sqlCount);
                    drSum["December_Balance"] = ds.T_OutExcelMonth_Info.Compute("sum(December_Balance)", sqlCount);

                    // The totals are summed over the group as well; for example, TotalFee 1000 and
                    // 2500 on two area rows give 3500 on the survivor.
                    drSum["TotalFee"] = ds.T_OutExcelMonth_Info.Compute("sum(TotalFee)", sqlCount);
                    drSum["TotalRealFee"] = ds.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", sqlCount);
                    drSum["TotalBalance"] = ds.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", sqlCount);

                    // Selects every other row of the key by excluding the survivor's RowID, which
                    // is inserted into the filter without quotes.
                    DataRow[] rows = ds.T_OutExcelMonth_Info.Select(sqlCount + " and RowID <> " + drSum["RowID"].ToString().Trim());

                    // The selected RowIDs are appended to a comma-separated list; for example,
                    // '-1' becomes '-1,17,23' after two merged rows.
                    foreach (DataRow drCID in rows)
                        strId += "," + drCID["RowID"].ToString();
                }
            }
            // Deletion waits until the loop has finished, so the Compute sums above still see
            // every row of each key.
            DataRow[] inrows = ds.T_OutExcelMonth_Info.Select("RowID in (" + strId + ")");

            // The rows were marked Unchanged by the earlier AcceptChanges, so Delete only flags
            // them as Deleted instead of removing them at once.
            foreach (DataRow inrow in inrows)
                inrow.Delete();


            // Commits the deletions, removing the merged-away rows before the tables are merged
            // into do_data.
            ds.T_OutExcelMonth_Info.AcceptChanges();

            // 合并表记录
            do_data.Merge(ds);
            // The rows edited here belong to do_data's T_OutExcelMonth_Info table, which the
            // preceding Merge filled from ds.
            foreach (DataRow dr in do_data.Tables["T_OutExcelMonth_Info"].Rows)
            {
                // Each customer code gets a leading apostrophe, which Excel treats as a marker to
                // keep the value as text. Any caller that compares CustCode must allow for that
                // extra character.
                dr["CustCode"] = "'" + dr["CustCode"].ToString();
            }

            // The returned set holds the emptied rate table and the typed dataset's tables: the
            // one-row monthly rate table and the merged customer rows.
            return do_data;

        }


    }

}
