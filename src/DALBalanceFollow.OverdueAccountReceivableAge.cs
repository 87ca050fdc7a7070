/*
 * Builds a yearly, per-customer receivables sheet with amounts converted to Hong Kong dollars. It
 * loads US-dollar-to-Hong-Kong-dollar rates and non-RMB receivable records, both limited to a year
 * window when a year is given. Each record is then folded into a report row keyed by customer,
 * operation area and freight type, filling the month of its payment term with fee, received
 * amount, balance, rate trail, billing-month trail and settled flag. A second pass merges rows
 * that share customer and freight type, summing their amount columns into one row and deleting the
 * rest. The report tables then replace the rate rows in the returned set.
 */
using MODEL.PublicControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public partial class DALBalanceFollow : CommonClass
    {
        /// <summary>
        /// 根据查询条件得到客户应收账款信息(导出Excel)
        /// </summary>
        public DataSet SelectOverdueAccountReceivableAge_ForExport(SelectPaginationParameter param)
        {
            // Result set. It first holds the rate rows so the loop can look them up by billing
            // month. It is then cleared and refilled from oData before being returned.
            DataSet ds = new DataSet();
            // Typed report dataset. Its T_OutExcelMonth_Info1 table gains one row per customer,
            // area and freight type while the loop runs, and all of its tables are merged into the
            // result at the end.
            MODEL.DataSetBlanceOutExcel_HKD_RMB oData = new MODEL.DataSetBlanceOutExcel_HKD_RMB();
            // Expected to be a four-digit year such as "2023". It is parsed after appending "-01"
            // or "-01-01", so text of any other shape makes Convert.ToDateTime throw a
            // FormatException and the export stops.
            string Years = param.StrSqlSelectCondition;

            string[] str_Sql = null;

            ////汇率导出
            SqlCommand Cmd = new SqlCommand();

            // Only rates from US dollar to Hong Kong dollar are loaded. As a result, USD
            // receivables are the only ones converted; HKD amounts are used as they are, and other
            // currencies contribute nothing to the fee columns.
            string strExchangeRateSql = "select Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate where 1=1 and Contract_Currency = '美元' and Balance_Currency = '港币'";

            // With no year, no date limit is added and every stored US-dollar-to-Hong-Kong-dollar
            // rate is loaded.
            if (param.StrSqlSelectCondition != null)
            {
                // The rate window runs from the year before the selected year through the selected
                // year. For Years "2023", "2023-01" parses to 2023-01-01, which gives Rate_Date >=
                // '2022-01' AND Rate_Date < '2024-01'. Because of this, a record whose billing
                // month in TheirRange falls in the previous year can still find its rate, even
                // though records are filtered by payment-term year.
                strExchangeRateSql = strExchangeRateSql + " and Rate_Date >= '" + Convert.ToDateTime(Years + "-01").AddYears(-1).ToString("yyyy-01") + "' AND Rate_Date < '" + Convert.ToDateTime(Years + "-01").AddYears(1).ToString("yyyy-01") + "'";
            }
            Cmd.CommandText = strExchangeRateSql;
            Cmd.CommandType = CommandType.Text;
            str_Sql = new string[] { "T_baseBalanceExchange_Rate" };
            // Later lookups read this table by the name T_baseBalanceExchange_Rate, so the merged
            // result must contain a table with exactly that name, or the Select inside the loop
            // fails.
            ds.Merge(ExecuteDataSet(strExchangeRateSql, "T_baseBalanceExchange_Rate"));


            // Holds only the receivable records read for this export. It is kept apart from ds, so
            // clearing ds later does not affect it.
            DataSet ds_all = new System.Data.DataSet();
            //应收账款导入
            string sql_price = "Select * from V_Balance_ReceivableInfo_Overdue_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常'  AND CurrencyType <> 'RMB' ";

            // Without a year, every matching receivable is read, whatever its payment term.
            // Records from several years can then land in the same month columns.
            if (param.StrSqlSelectCondition != null)
            {
                // The receivable window is the calendar year of TermOfPayment. For "2023" it
                // becomes TermOfPayment >= '2023-01-01' AND TermOfPayment < '2024-01-01'. The base
                // query already excludes two operation types and RMB records, so CurrencyType
                // below is USD, HKD or another non-RMB code.
                sql_price = sql_price + " and  TermOfPayment >= '" + Convert.ToDateTime(Years + "-01-01").ToString("yyyy-01-01") + "' AND TermOfPayment < '" + Convert.ToDateTime(Years + "-01-01").AddYears(1).ToString("yyyy-01-01") + "'";
            }
            Cmd.CommandType = CommandType.Text;
            str_Sql = new string[] { "V_Balance_ReceivableInfo_ToExcel_HKD_RMB" };
            // The records are stored under the table name
            // V_Balance_ReceivableInfo_ToExcel_HKD_RMB, and the loop below reads that same name,
            // not the view name used in the query.
            ds_all.Merge(ExecuteDataSet(sql_price, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));


            DataRow Price_row = oData.T_OutExcelMonth_ExchangeRate.NewRow();//创建应收账款导出的行
            // Each receivable record updates exactly one report row. The first record for a
            // customer, area and freight type creates the row, and later records with the same
            // three values add into it.
            foreach (DataRow row in ds_all.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)//循环应收账款导出数据导入的行
            {
                // A value of 0 means the record has no payment term. No month case matches, so
                // such a record changes no month column, although the totals of a matched row are
                // still recomputed below.
                int month = 0;//月份
                if (!string.IsNullOrEmpty(row["TermOfPayment"].ToString()))
                {
                    // Only the month of TermOfPayment chooses the column set. For example,
                    // 2023-03-15 is filed under March. The year is limited only by the SQL window
                    // above.
                    month = Convert.ToDateTime(row["TermOfPayment"].ToString()).Month;
                }

                DataRow[] dr_new = null;
                //汇率信息导入行
                dr_new = ds.Tables["T_baseBalanceExchange_Rate"].Select(string.Format("Rate_Date ='{0}'", Convert.ToDateTime(row["TheirRange"].ToString()).ToString("yyyy-MM")));

                // Freight type used for grouping. Sea and air business keep their own text, and
                // everything else is folded into land business.
                string operationType = "";//业务类型拆分：空运，海运以外都为陆运
                if (row["OperationType"].ToString() == "海运业务" || row["OperationType"].ToString() == "空运业务")
                {
                    operationType = row["OperationType"].ToString();
                }
                else
                {
                    // Any other type, including an empty OperationType, is stored as land
                    // business. All such records therefore group together for one customer and
                    // area.
                    operationType = "陆运业务";
                }

                //在导出报表中查找是否有该条记录
                DataRow[] dr = null;
                // Finds the report row already built for this customer, area and freight type. New
                // rows receive exactly these three values, and a row is created only when none
                // matches, so at most one row is found and dr[0] is that row.
                dr = oData.T_OutExcelMonth_Info1.Select("CustCode = '" + row["CustCode"].ToString() + "'" +
                                                                                                        "AND OperationArea = '" + row["OperationArea"].ToString() + "'" +
                                                                                                        "AND OperationType = '" + operationType + "'");
                //判断该条应收账款记录是否存在
                if (dr.Length > 0)
                {
                    // Each month case follows the same steps on its own columns: add the converted
                    // fee, extend the rate trail, extend the billing-month trail, add the
                    // converted received amount, recompute the month balance and update the
                    // settled flag.
                    switch (month)
                    {
                        // January example: a row already holds January_Fee 780 and January_Rate
                        // "7.8". A USD record of 200 billed at rate 7.75 adds 1550, which gives
                        // 2330 and the rate trail "7.8/7.75".
                        case 1:
                            //1月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                // A USD record is converted only when a rate row was found and its
                                // Exchange_Rate is not empty. Otherwise neither the fee nor the
                                // rate trail changes for this record.
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    // Adds AmountReceivable multiplied by the rate to whatever
                                    // earlier records already placed in January for this row.
                                    dr[0]["January_Fee"] = Convert.ToDecimal(dr[0]["January_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);

                                    // The rate trail stores one rate per record, joined by
                                    // slashes. Once a second record arrives, the column holds text
                                    // such as "7.8/7.75" rather than a single number.
                                    dr[0]["January_Rate"] = string.IsNullOrEmpty(dr[0]["January_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["January_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                // HKD amounts need no conversion and are added unchanged. For
                                // example, 1000 plus an existing 2330 gives 3330.
                                dr[0]["January_Fee"] = Convert.ToDecimal(dr[0]["January_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);

                                // An HKD record adds "1" to the trail as its implied rate, for
                                // example turning "7.8" into "7.8/1".
                                dr[0]["January_Rate"] = string.IsNullOrEmpty(dr[0]["January_Rate"].ToString()) ? "1" : dr[0]["January_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                // For any other currency, the fee is written back unchanged. Such
                                // records add nothing to January, but they still extend both the
                                // rate trail and the billing-month trail.
                                dr[0]["January_Fee"] = Convert.ToDecimal(dr[0]["January_Fee"]);

                                dr[0]["January_Rate"] = string.IsNullOrEmpty(dr[0]["January_Rate"].ToString()) ? "1" : dr[0]["January_Rate"].ToString() + "/1";
                            }

                            // Appends this record's billing month. For example, "2023-01" becomes
                            // "2023-01/2023-02" after a second record billed in February but due
                            // in January.
                            dr[0]["January_TheirRange"] = !string.IsNullOrEmpty(dr[0]["January_TheirRange"].ToString()) ? dr[0]["January_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //1月份实际支付导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                // Received amounts follow the same currency rule as the fee and
                                // use the same rate row.
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    // Example: ReceivedMoney 100 at rate 7.75 adds 775 to
                                    // January_RealFee.
                                    dr[0]["January_RealFee"] = Convert.ToDecimal(dr[0]["January_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["January_RealFee"] = Convert.ToDecimal(dr[0]["January_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                // Other currencies leave the received total as it stands.
                                dr[0]["January_RealFee"] = Convert.ToDecimal(dr[0]["January_RealFee"]);
                            }
                            // The balance is recomputed from the running totals, so earlier
                            // records count too. With the numbers above, 2330 - 775 = 1555.
                            dr[0]["January_Balance"] = Convert.ToDecimal(dr[0]["January_Fee"]) - Convert.ToDecimal(dr[0]["January_RealFee"]);
                            // A record marked N, or with no mark, lets the month balance decide
                            // the flag. The last such record processed for the month overwrites
                            // whatever earlier records set.
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                // The balance is compared as an exact decimal: 0 gives "Y", and
                                // any remainder, even 0.01, gives "N".
                                if (Convert.ToDecimal(dr[0]["January_Balance"].ToString()) == 0)
                                {
                                    dr[0]["January_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["January_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                // For any other mark, the flag becomes "Y" unless an earlier
                                // record already set "N". An unsettled month therefore stays at
                                // "N" when later records carry another mark.
                                if (dr[0]["January_AllBack"].ToString() != "N")
                                {
                                    dr[0]["January_AllBack"] = "Y";
                                }
                            }
                            break;
                        // February repeats the January steps on the February columns. For example,
                        // a first HKD record of 500 with 200 received sets February_Fee 500,
                        // February_RealFee 200 and February_Rate "1".
                        case 2:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["February_Fee"] = Convert.ToDecimal(dr[0]["February_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["February_Rate"] = string.IsNullOrEmpty(dr[0]["February_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["February_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                // HKD fee added unchanged: 500 plus an existing 1000 gives 1500.
                                dr[0]["February_Fee"] = Convert.ToDecimal(dr[0]["February_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["February_Rate"] = string.IsNullOrEmpty(dr[0]["February_Rate"].ToString()) ? "1" : dr[0]["February_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["February_Fee"] = Convert.ToDecimal(dr[0]["February_Fee"]);
                                dr[0]["February_Rate"] = string.IsNullOrEmpty(dr[0]["February_Rate"].ToString())?"1":dr[0]["February_Rate"].ToString()+"/1";
                            }

                            // February trail example: records billed 2023-01 and 2023-02, both due
                            // in February, give "2023-01/2023-02".
                            dr[0]["February_TheirRange"] = !string.IsNullOrEmpty(dr[0]["February_TheirRange"].ToString()) ? dr[0]["February_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //2月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["February_RealFee"] = Convert.ToDecimal(dr[0]["February_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                                
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["February_RealFee"] = Convert.ToDecimal(dr[0]["February_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["February_RealFee"] = Convert.ToDecimal(dr[0]["February_RealFee"]);
                            }
                            // February balance example: a 1500 fee minus 1200 received leaves 300,
                            // so a record marked N or blank sets February_AllBack to "N".
                            dr[0]["February_Balance"] = Convert.ToDecimal(dr[0]["February_Fee"]) - Convert.ToDecimal(dr[0]["February_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["February_Balance"].ToString()) == 0)
                                {
                                    dr[0]["February_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["February_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["February_AllBack"].ToString() != "N")
                                {
                                    dr[0]["February_AllBack"] = "Y";
                                }
                            }
                            break;
                        // March follows the same steps. A record in a currency other than USD or
                        // HKD leaves March_Fee and March_RealFee as they are, but appends "/1" to
                        // a non-empty rate trail.
                        case 3:
                            //3月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["March_Fee"] = Convert.ToDecimal(dr[0]["March_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["March_Rate"] = string.IsNullOrEmpty(dr[0]["March_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["March_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["March_Fee"] = Convert.ToDecimal(dr[0]["March_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["March_Rate"] = string.IsNullOrEmpty(dr[0]["March_Rate"].ToString()) ? "1" : dr[0]["March_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["March_Fee"] = Convert.ToDecimal(dr[0]["March_Fee"]);
                                dr[0]["March_Rate"] = string.IsNullOrEmpty(dr[0]["March_Rate"].ToString()) ? "1" : dr[0]["March_Rate"].ToString() + "/1";
                            }

                            dr[0]["March_TheirRange"] = !string.IsNullOrEmpty(dr[0]["March_TheirRange"].ToString()) ? dr[0]["March_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //3月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["March_RealFee"] = Convert.ToDecimal(dr[0]["March_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["March_RealFee"] = Convert.ToDecimal(dr[0]["March_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["March_RealFee"] = Convert.ToDecimal(dr[0]["March_RealFee"]);
                            }
                            // The March balance is taken from the running totals, so earlier
                            // records count too. For example, 2000 - 2000 gives 0, and an N or
                            // blank mark then sets "Y".
                            dr[0]["March_Balance"] = Convert.ToDecimal(dr[0]["March_Fee"]) - Convert.ToDecimal(dr[0]["March_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["March_Balance"].ToString()) == 0)
                                {
                                    dr[0]["March_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["March_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["March_AllBack"].ToString() != "N")
                                {
                                    dr[0]["March_AllBack"] = "Y";
                                }
                            }
                            break;
                        // April: if there is no rate row for the billing month, a USD record
                        // changes neither April_Fee, April_Rate nor April_RealFee. Its month is
                        // still appended to April_TheirRange, and the balance and flag are still
                        // recomputed.
                        case 4:
                            //4月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["April_Fee"] = Convert.ToDecimal(dr[0]["April_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["April_Rate"] = string.IsNullOrEmpty(dr[0]["April_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["April_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["April_Fee"] = Convert.ToDecimal(dr[0]["April_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["April_Rate"] = string.IsNullOrEmpty(dr[0]["April_Rate"].ToString()) ? "1" : dr[0]["April_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["April_Fee"] = Convert.ToDecimal(dr[0]["April_Fee"]);
                                dr[0]["April_Rate"] = string.IsNullOrEmpty(dr[0]["April_Rate"].ToString()) ? "1" : dr[0]["April_Rate"].ToString() + "/1";
                            }


                            dr[0]["April_TheirRange"] = !string.IsNullOrEmpty(dr[0]["April_TheirRange"].ToString()) ? dr[0]["April_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //4月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["April_RealFee"] = Convert.ToDecimal(dr[0]["April_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["April_RealFee"] = Convert.ToDecimal(dr[0]["April_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["April_RealFee"] = Convert.ToDecimal(dr[0]["April_RealFee"]);
                            }
                            // April balance example: 2340 fee and 0 received leave 2340
                            // outstanding.
                            dr[0]["April_Balance"] = Convert.ToDecimal(dr[0]["April_Fee"]) - Convert.ToDecimal(dr[0]["April_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["April_Balance"].ToString()) == 0)
                                {
                                    dr[0]["April_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["April_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["April_AllBack"].ToString() != "N")
                                {
                                    dr[0]["April_AllBack"] = "Y";
                                }
                            }
                            break;
                        // May: two USD records at 7.8 and 7.76 leave May_Rate as "7.8/7.76".
                        // May_Fee holds the sum of each amount multiplied by its own rate.
                        case 5:
                            //5月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["May_Fee"] = Convert.ToDecimal(dr[0]["May_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["May_Rate"] = string.IsNullOrEmpty(dr[0]["May_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["May_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["May_Fee"] = Convert.ToDecimal(dr[0]["May_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["May_Rate"] = string.IsNullOrEmpty(dr[0]["May_Rate"].ToString()) ? "1" : dr[0]["May_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["May_Fee"] = Convert.ToDecimal(dr[0]["May_Fee"]);
                                dr[0]["May_Rate"] = string.IsNullOrEmpty(dr[0]["May_Rate"].ToString()) ? "1" : dr[0]["May_Rate"].ToString() + "/1";
                            }


                            dr[0]["May_TheirRange"] = !string.IsNullOrEmpty(dr[0]["May_TheirRange"].ToString()) ? dr[0]["May_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //5月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["May_RealFee"] = Convert.ToDecimal(dr[0]["May_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["May_RealFee"] = Convert.ToDecimal(dr[0]["May_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["May_RealFee"] = Convert.ToDecimal(dr[0]["May_RealFee"]);
                            }
                            // May_Balance example: fees of 780 + 776 = 1556 and 780 received leave
                            // 776.
                            dr[0]["May_Balance"] = Convert.ToDecimal(dr[0]["May_Fee"]) - Convert.ToDecimal(dr[0]["May_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["May_Balance"].ToString()) == 0)
                                {
                                    dr[0]["May_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["May_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["May_AllBack"].ToString() != "N")
                                {
                                    dr[0]["May_AllBack"] = "Y";
                                }
                            }
                            break;
                        // June: a record of USD 50, fully received at 7.8, adds 390 to both
                        // June_Fee and June_RealFee, so it adds nothing to the balance.
                        case 6:
                            //6月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["June_Fee"] = Convert.ToDecimal(dr[0]["June_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["June_Rate"] = string.IsNullOrEmpty(dr[0]["June_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["June_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["June_Fee"] = Convert.ToDecimal(dr[0]["June_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["June_Rate"] = string.IsNullOrEmpty(dr[0]["June_Rate"].ToString()) ? "1" : dr[0]["June_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["June_Fee"] = Convert.ToDecimal(dr[0]["June_Fee"]);
                                dr[0]["June_Rate"] = string.IsNullOrEmpty(dr[0]["June_Rate"].ToString()) ? "1" : dr[0]["June_Rate"].ToString() + "/1";
                            }


                            dr[0]["June_TheirRange"] = !string.IsNullOrEmpty(dr[0]["June_TheirRange"].ToString()) ? dr[0]["June_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //6月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["June_RealFee"] = Convert.ToDecimal(dr[0]["June_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["June_RealFee"] = Convert.ToDecimal(dr[0]["June_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["June_RealFee"] = Convert.ToDecimal(dr[0]["June_RealFee"]);
                            }
                            dr[0]["June_Balance"] = Convert.ToDecimal(dr[0]["June_Fee"]) - Convert.ToDecimal(dr[0]["June_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["June_Balance"].ToString()) == 0)
                                {
                                    dr[0]["June_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["June_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["June_AllBack"].ToString() != "N")
                                {
                                    dr[0]["June_AllBack"] = "Y";
                                }
                            }
                            break;
                        // July: with an earlier July balance of 300, a new HKD record with a fee
                        // of 100 and 400 received brings the balance to 0. An N-marked record then
                        // sets July_AllBack to "Y".
                        case 7:
                            //7月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["July_Fee"] = Convert.ToDecimal(dr[0]["July_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["July_Rate"] = string.IsNullOrEmpty(dr[0]["July_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["July_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["July_Fee"] = Convert.ToDecimal(dr[0]["July_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["July_Rate"] = string.IsNullOrEmpty(dr[0]["July_Rate"].ToString()) ? "1" : dr[0]["July_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["July_Fee"] = Convert.ToDecimal(dr[0]["July_Fee"]);
                                dr[0]["July_Rate"] = string.IsNullOrEmpty(dr[0]["July_Rate"].ToString()) ? "1" : dr[0]["July_Rate"].ToString() + "/1";
                            }


                            dr[0]["July_TheirRange"] = !string.IsNullOrEmpty(dr[0]["July_TheirRange"].ToString()) ? dr[0]["July_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //7月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["July_RealFee"] = Convert.ToDecimal(dr[0]["July_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["July_RealFee"] = Convert.ToDecimal(dr[0]["July_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["July_RealFee"] = Convert.ToDecimal(dr[0]["July_RealFee"]);
                            }
                            dr[0]["July_Balance"] = Convert.ToDecimal(dr[0]["July_Fee"]) - Convert.ToDecimal(dr[0]["July_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["July_Balance"].ToString()) == 0)
                                {
                                    dr[0]["July_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["July_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["July_AllBack"].ToString() != "N")
                                {
                                    dr[0]["July_AllBack"] = "Y";
                                }
                            }
                            break;
                        // August: if an earlier record set August_AllBack to "N", a later record
                        // with another mark leaves it at "N".
                        case 8:
                            //8月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["August_Fee"] = Convert.ToDecimal(dr[0]["August_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["August_Rate"] = string.IsNullOrEmpty(dr[0]["August_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["August_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["August_Fee"] = Convert.ToDecimal(dr[0]["August_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["August_Rate"] = string.IsNullOrEmpty(dr[0]["August_Rate"].ToString()) ? "1" : dr[0]["August_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["August_Fee"] = Convert.ToDecimal(dr[0]["August_Fee"]);
                                dr[0]["August_Rate"] = string.IsNullOrEmpty(dr[0]["August_Rate"].ToString()) ? "1" : dr[0]["August_Rate"].ToString() + "/1";
                            }


                            dr[0]["August_TheirRange"] = !string.IsNullOrEmpty(dr[0]["August_TheirRange"].ToString()) ? dr[0]["August_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //8月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["August_RealFee"] = Convert.ToDecimal(dr[0]["August_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["August_RealFee"] = Convert.ToDecimal(dr[0]["August_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["August_RealFee"] = Convert.ToDecimal(dr[0]["August_RealFee"]);
                            }
                            // The August balance is recomputed even when this record changed
                            // nothing, such as a USD record without a rate.
                            dr[0]["August_Balance"] = Convert.ToDecimal(dr[0]["August_Fee"]) - Convert.ToDecimal(dr[0]["August_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["August_Balance"].ToString()) == 0)
                                {
                                    dr[0]["August_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["August_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["August_AllBack"].ToString() != "N")
                                {
                                    dr[0]["August_AllBack"] = "Y";
                                }
                            }
                            break;
                        // September follows the same steps for fee, rate trail, billing-month
                        // trail, received amount and balance.
                        case 9:
                            //9月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["September_Fee"] = Convert.ToDecimal(dr[0]["September_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["September_Rate"] = string.IsNullOrEmpty(dr[0]["September_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["September_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["September_Fee"] = Convert.ToDecimal(dr[0]["September_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["September_Rate"] = string.IsNullOrEmpty(dr[0]["September_Rate"].ToString()) ? "1" : dr[0]["September_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["September_Fee"] = Convert.ToDecimal(dr[0]["September_Fee"]);
                                dr[0]["September_Rate"] = string.IsNullOrEmpty(dr[0]["September_Rate"].ToString()) ? "1" : dr[0]["September_Rate"].ToString() + "/1";
                            }


                            dr[0]["September_TheirRange"] = !string.IsNullOrEmpty(dr[0]["September_TheirRange"].ToString()) ? dr[0]["September_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //9月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["September_RealFee"] = Convert.ToDecimal(dr[0]["September_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["September_RealFee"] = Convert.ToDecimal(dr[0]["September_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["September_RealFee"] = Convert.ToDecimal(dr[0]["September_RealFee"]);
                            }
                            // The September balance uses the same fee-minus-received rule as the
                            // other months.
                            dr[0]["September_Balance"] = Convert.ToDecimal(dr[0]["September_Fee"]) - Convert.ToDecimal(dr[0]["September_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["September_Balance"].ToString()) == 0)
                                {
                                    dr[0]["September_AllBalance"] = "Y";
                                }
                                else
                                {
                                    dr[0]["September_AllBalance"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["September_AllBalance"].ToString() != "N")
                                {
                                    dr[0]["September_AllBalance"] = "Y";
                                }
                            }
                            break;
                        // October: billing months accumulate in the order records are met. Records
                        // billed 2023-10 and then 2023-09 give "2023-10/2023-09" in
                        // October_TheirRange.
                        case 10:
                            //10月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["October_Fee"] = Convert.ToDecimal(dr[0]["October_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["October_Rate"] = string.IsNullOrEmpty(dr[0]["October_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["October_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["October_Fee"] = Convert.ToDecimal(dr[0]["October_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["October_Rate"] = string.IsNullOrEmpty(dr[0]["October_Rate"].ToString()) ? "1" : dr[0]["October_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["October_Fee"] = Convert.ToDecimal(dr[0]["October_Fee"]);
                                dr[0]["October_Rate"] = string.IsNullOrEmpty(dr[0]["October_Rate"].ToString()) ? "1" : dr[0]["October_Rate"].ToString() + "/1";
                            }
                            dr[0]["October_TheirRange"] = !string.IsNullOrEmpty(dr[0]["October_TheirRange"].ToString()) ? dr[0]["October_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //10月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["October_RealFee"] = Convert.ToDecimal(dr[0]["October_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["October_RealFee"] = Convert.ToDecimal(dr[0]["October_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["October_RealFee"] = Convert.ToDecimal(dr[0]["October_RealFee"]);
                            }
                            // October example: a 900 fee with 950 received gives -50. Any non-zero
                            // result, negative included, sets "N" for an N or blank mark.
                            dr[0]["October_Balance"] = Convert.ToDecimal(dr[0]["October_Fee"]) - Convert.ToDecimal(dr[0]["October_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["October_Balance"].ToString()) == 0)
                                {
                                    dr[0]["October_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["October_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["October_AllBack"].ToString() != "N")
                                {
                                    dr[0]["October_AllBack"] = "Y";
                                }
                            }
                            break;
                        // November: because the balance is the month's running total, the flag
                        // shows whether the whole November amount so far is settled, not just this
                        // record.
                        case 11:
                            //11月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["November_Fee"] = Convert.ToDecimal(dr[0]["November_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["November_Rate"] = string.IsNullOrEmpty(dr[0]["November_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["November_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["November_Fee"] = Convert.ToDecimal(dr[0]["November_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["November_Rate"] = string.IsNullOrEmpty(dr[0]["November_Rate"].ToString()) ? "1" : dr[0]["November_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["November_Fee"] = Convert.ToDecimal(dr[0]["November_Fee"]);
                                dr[0]["November_Rate"] = string.IsNullOrEmpty(dr[0]["November_Rate"].ToString()) ? "1" : dr[0]["November_Rate"].ToString() + "/1";
                            }


                            dr[0]["November_TheirRange"] = !string.IsNullOrEmpty(dr[0]["November_TheirRange"].ToString()) ? dr[0]["November_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //11月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["November_RealFee"] = Convert.ToDecimal(dr[0]["November_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["November_RealFee"] = Convert.ToDecimal(dr[0]["November_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["November_RealFee"] = Convert.ToDecimal(dr[0]["November_RealFee"]);
                            }
                            // November example: a remaining difference of 0.005 still counts as
                            // unsettled, because the comparison with 0 is exact.
                            dr[0]["November_Balance"] = Convert.ToDecimal(dr[0]["November_Fee"]) - Convert.ToDecimal(dr[0]["November_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["November_Balance"].ToString()) == 0)
                                {
                                    dr[0]["November_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["November_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["November_AllBack"].ToString() != "N")
                                {
                                    dr[0]["November_AllBack"] = "Y";
                                }
                            }
                            break;
                        // December: a payment term of 2023-12-31 lands here. Since the SQL window
                        // ends before the next 1 January, December holds the last records inside
                        // the window.
                        case 12:
                            //12月份账单金额导出
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["December_Fee"] = Convert.ToDecimal(dr[0]["December_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr[0]["December_Rate"] = string.IsNullOrEmpty(dr[0]["December_Rate"].ToString()) ? dr_new[0]["Exchange_Rate"] : dr[0]["December_Rate"].ToString() + "/" + dr_new[0]["Exchange_Rate"].ToString();
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["December_Fee"] = Convert.ToDecimal(dr[0]["December_Fee"]) + Convert.ToDecimal(row["AmountReceivable"]);
                                dr[0]["December_Rate"] = string.IsNullOrEmpty(dr[0]["December_Rate"].ToString()) ? "1" : dr[0]["December_Rate"].ToString() + "/1";
                            }
                            else
                            {
                                dr[0]["December_Fee"] = Convert.ToDecimal(dr[0]["December_Fee"]);
                                dr[0]["December_Rate"] = string.IsNullOrEmpty(dr[0]["December_Rate"].ToString()) ? "1" : dr[0]["December_Rate"].ToString() + "/1";
                            }


                            dr[0]["December_TheirRange"] = !string.IsNullOrEmpty(dr[0]["December_TheirRange"].ToString()) ? dr[0]["December_TheirRange"].ToString() + "/" + Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM") : Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");

                            //12月份实际支付
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr[0]["December_RealFee"] = Convert.ToDecimal(dr[0]["December_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr[0]["December_RealFee"] = Convert.ToDecimal(dr[0]["December_RealFee"]) + Convert.ToDecimal(row["ReceivedMoney"]);
                            }
                            else
                            {
                                dr[0]["December_RealFee"] = Convert.ToDecimal(dr[0]["December_RealFee"]);
                            }
                            // December balance: 1000.00 - 1000 compares equal to 0, so trailing
                            // decimal zeros do not prevent a "Y".
                            dr[0]["December_Balance"] = Convert.ToDecimal(dr[0]["December_Fee"]) - Convert.ToDecimal(dr[0]["December_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr[0]["December_Balance"].ToString()) == 0)
                                {
                                    dr[0]["December_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr[0]["December_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (dr[0]["December_AllBack"].ToString() != "N")
                                {
                                    dr[0]["December_AllBack"] = "Y";
                                }
                            }
                            break;
                    }
                    //总账单
                    dr[0]["TotalFee"] = Convert.ToDecimal(dr[0]["January_Fee"]) +
                                        Convert.ToDecimal(dr[0]["February_Fee"]) +
                                        Convert.ToDecimal(dr[0]["March_Fee"]) +
                                        Convert.ToDecimal(dr[0]["April_Fee"]) +
                                        Convert.ToDecimal(dr[0]["May_Fee"]) +
                                        Convert.ToDecimal(dr[0]["June_Fee"]) +
                                        Convert.ToDecimal(dr[0]["July_Fee"]) +
                                        Convert.ToDecimal(dr[0]["August_Fee"]) +
                                        Convert.ToDecimal(dr[0]["September_Fee"]) +
                                        Convert.ToDecimal(dr[0]["October_Fee"]) +
                                        Convert.ToDecimal(dr[0]["November_Fee"]) +
                                        Convert.ToDecimal(dr[0]["December_Fee"]);

                    //总实际支付
                    dr[0]["TotalRealFee"] = Convert.ToDecimal(dr[0]["January_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["February_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["March_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["April_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["May_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["June_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["July_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["August_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["September_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["October_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["November_RealFee"]) +
                                            Convert.ToDecimal(dr[0]["December_RealFee"]);

                    //总应付差额
                    dr[0]["TotalBalance"] = Convert.ToDecimal(dr[0]["TotalFee"]) - Convert.ToDecimal(dr[0]["TotalRealFee"]);
                }
                else
                {
                    #region  导出报表中没有查到该应收账款记录
                    // No row exists yet for this customer, area and freight type. A fresh row is
                    // built from this record alone and is added to the table once its month is
                    // filled.
                    DataRow dr_Out = oData.T_OutExcelMonth_Info1.NewRow();
                    // CustCode, OperationArea and the OperationType written below are the fields
                    // the earlier Select matches on, so later records with the same values
                    // accumulate into this row.
                    dr_Out["CustCode"] = row["CustCode"];
                    dr_Out["CustName"] = row["CustName"];
                    // RowID comes from the record that created the row. The merge pass later uses
                    // it to decide which rows to keep and which to delete.
                    dr_Out["RowID"] = row["RowID"];

                    // Uses the same sea/air/land rule as the lookup above, so the stored type
                    // equals the value later records are matched against.
                    if (row["OperationType"].ToString() == "海运业务" || row["OperationType"].ToString() == "空运业务")
                    {
                        dr_Out["OperationType"] = row["OperationType"];
                    }
                    else
                    {
                        dr_Out["OperationType"] = "陆运业务";
                    }


                    dr_Out["OperationArea"] = row["OperationArea"];
                    // Copies SalesMan from the record into the report's SaleMan column.
                    dr_Out["SaleMan"] = row["SalesMan"];

                    // Only the chosen month's columns are set on the new row. The other months
                    // keep the values NewRow gave them, and a month of 0 sets none.
                    switch (month)
                    {
                        // January for a new row assigns values instead of adding them. For
                        // example, USD 100 at 7.8 gives January_Fee 780, with January_Rate taken
                        // from the rate row.
                        case 1:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                // Without a usable rate, a USD record leaves January_Fee and
                                // January_Rate as NewRow left them.
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["January_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["January_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                // HKD amounts are copied as they are, with rate "1".
                                dr_Out["January_Fee"] = row["AmountReceivable"];
                                dr_Out["January_Rate"] = "1";
                            }
                            else
                            {
                                // Other currencies start the month at 0 with rate "1", so a later
                                // USD or HKD record for the same group can add onto that value.
                                dr_Out["January_Fee"] = 0;
                                dr_Out["January_Rate"] = "1";
                            }
                            // Starts the billing-month trail with this record's month only, for
                            // example "2023-01".
                            dr_Out["January_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    // The received amount is converted the same way as the fee,
                                    // using the same rate row.
                                    dr_Out["January_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["January_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["January_RealFee"] = 0;
                            }
                            // Balance of this single record, for example 780 - 390 = 390.
                            dr_Out["January_Balance"] = Convert.ToDecimal(dr_Out["January_Fee"]) - Convert.ToDecimal(dr_Out["January_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                // A zero balance marks the month settled ("Y"), and anything else
                                // marks it "N".
                                if (Convert.ToDecimal(dr_Out["January_Balance"].ToString()) == 0)
                                {
                                    dr_Out["January_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["January_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                // A record with any other mark starts the month at "Y" regardless
                                // of balance. Unlike the matched branch, there is no earlier flag
                                // to respect.
                                dr_Out["January_AllBack"] = "Y";
                            }

                            break;
                        // February for a new row: HKD 1200 with 1200 received gives a balance of
                        // 0, so an N or blank mark sets February_AllBack to "Y".
                        case 2:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["February_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["February_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["February_Fee"] = row["AmountReceivable"];
                                dr_Out["February_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["February_Fee"] = 0;
                                dr_Out["February_Rate"] = "1";
                            }
                            dr_Out["February_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["February_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["February_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["February_RealFee"] = 0;
                            }
                            // February balance of a new row, for example HKD 800 billed and 300
                            // received gives 500.
                            dr_Out["February_Balance"] = Convert.ToDecimal(dr_Out["February_Fee"]) - Convert.ToDecimal(dr_Out["February_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["February_Balance"].ToString()) == 0)
                                {
                                    dr_Out["February_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["February_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["February_AllBack"] = "Y";
                            }

                            break;
                        // March for a new row: a record in neither USD nor HKD gets fee 0,
                        // received 0, balance 0 and rate "1".
                        case 3:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["March_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["March_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["March_Fee"] = row["AmountReceivable"];
                                dr_Out["March_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["March_Fee"] = 0;
                                dr_Out["March_Rate"] = "1";
                            }
                            dr_Out["March_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["March_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["March_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["March_RealFee"] = 0;
                            }
                            dr_Out["March_Balance"] = Convert.ToDecimal(dr_Out["March_Fee"]) - Convert.ToDecimal(dr_Out["March_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["March_Balance"].ToString()) == 0)
                                {
                                    dr_Out["March_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["March_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["March_AllBack"] = "Y";
                            }

                            break;
                        // April for a new row: USD 300 at 7.8 with nothing received gives a fee of
                        // 2340, 0 received and a balance of 2340.
                        case 4:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["April_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["April_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["April_Fee"] = row["AmountReceivable"];
                                dr_Out["April_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["April_Fee"] = 0;
                                dr_Out["April_Rate"] = "1";
                            }
                            dr_Out["April_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["April_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["April_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["April_RealFee"] = 0;
                            }
                            dr_Out["April_Balance"] = Convert.ToDecimal(dr_Out["April_Fee"]) - Convert.ToDecimal(dr_Out["April_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["April_Balance"].ToString()) == 0)
                                {
                                    dr_Out["April_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["April_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["April_AllBack"] = "Y";
                            }

                            break;
                        // May for a new row: USD 40 at 7.75, fully received, gives 310 for both
                        // the fee and the received amount.
                        case 5:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["May_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["May_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["May_Fee"] = row["AmountReceivable"];
                                dr_Out["May_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["May_Fee"] = 0;
                                dr_Out["May_Rate"] = "1";
                            }
                            dr_Out["May_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["May_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["May_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["May_RealFee"] = 0;
                            }
                            dr_Out["May_Balance"] = Convert.ToDecimal(dr_Out["May_Fee"]) - Convert.ToDecimal(dr_Out["May_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["May_Balance"].ToString()) == 0)
                                {
                                    dr_Out["May_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["May_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["May_AllBack"] = "Y";
                            }

                            break;
                        // June for a new row: a record marked other than N or blank gets
                        // June_AllBack "Y" even with 500 still outstanding.
                        case 6:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["June_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["June_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["June_Fee"] = row["AmountReceivable"];
                                dr_Out["June_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["June_Fee"] = 0;
                                dr_Out["June_Rate"] = "1";
                            }
                            dr_Out["June_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["June_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["June_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["June_RealFee"] = 0;
                            }
                            dr_Out["June_Balance"] = Convert.ToDecimal(dr_Out["June_Fee"]) - Convert.ToDecimal(dr_Out["June_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["June_Balance"].ToString()) == 0)
                                {
                                    dr_Out["June_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["June_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["June_AllBack"] = "Y";
                            }

                            break;
                        // July for a new row: for USD, the stored rate is the raw Exchange_Rate
                        // value of the first matching rate row, while HKD and other currencies
                        // store the text "1".
                        case 7:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["July_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["July_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["July_Fee"] = row["AmountReceivable"];
                                dr_Out["July_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["July_Fee"] = 0;
                                dr_Out["July_Rate"] = "1";
                            }
                            dr_Out["July_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["July_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["July_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["July_RealFee"] = 0;
                            }
                            dr_Out["July_Balance"] = Convert.ToDecimal(dr_Out["July_Fee"]) - Convert.ToDecimal(dr_Out["July_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["July_Balance"].ToString()) == 0)
                                {
                                    dr_Out["July_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["July_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["July_AllBack"] = "Y";
                            }

                            break;
                        // August for a new row: August_TheirRange can hold a billing month from
                        // the previous year, such as 2022-08, since the month column is chosen by
                        // payment term.
                        case 8:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["August_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["August_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["August_Fee"] = row["AmountReceivable"];
                                dr_Out["August_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["August_Fee"] = 0;
                                dr_Out["August_Rate"] = "1";
                            }
                            dr_Out["August_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["August_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["August_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["August_RealFee"] = 0;
                            }
                            dr_Out["August_Balance"] = Convert.ToDecimal(dr_Out["August_Fee"]) - Convert.ToDecimal(dr_Out["August_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["August_Balance"].ToString()) == 0)
                                {
                                    dr_Out["August_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["August_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["August_AllBack"] = "Y";
                            }

                            break;
                        // September for a new row sets fee, rate, billing month, received amount
                        // and balance in the same way as the other months.
                        case 9:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["September_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["September_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["September_Fee"] = row["AmountReceivable"];
                                dr_Out["September_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["September_Fee"] = 0;
                                dr_Out["September_Rate"] = "1";
                            }
                            dr_Out["September_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["September_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["September_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["September_RealFee"] = 0;
                            }
                            dr_Out["September_Balance"] = Convert.ToDecimal(dr_Out["September_Fee"]) - Convert.ToDecimal(dr_Out["September_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["September_Balance"].ToString()) == 0)
                                {
                                    dr_Out["September_AllBalance"] = "Y";
                                }
                                else
                                {
                                    dr_Out["September_AllBalance"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["September_AllBalance"] = "Y";
                            }

                            break;
                        // October for a new row: HKD 250 billed and 100 received leaves
                        // October_Balance at 150, and an N or blank mark gives the flag "N".
                        case 10:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["October_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["October_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["October_Fee"] = row["AmountReceivable"];
                                dr_Out["October_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["October_Fee"] = 0;
                                dr_Out["October_Rate"] = "1";
                            }
                            dr_Out["October_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["October_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["October_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["October_RealFee"] = 0;
                            }
                            dr_Out["October_Balance"] = Convert.ToDecimal(dr_Out["October_Fee"]) - Convert.ToDecimal(dr_Out["October_RealFee"]);

                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["October_Balance"].ToString()) == 0)
                                {
                                    dr_Out["October_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["October_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["October_AllBack"] = "Y";
                            }
                            break;
                        // November for a new row: with no rate row for the billing month, a USD
                        // record still sets November_TheirRange, but the fee and received amount
                        // stay as NewRow left them before the balance is computed from them.
                        case 11:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["November_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["November_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["November_Fee"] = row["AmountReceivable"];
                                dr_Out["November_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["November_Fee"] = 0;
                                dr_Out["November_Rate"] = "1";
                            }
                            dr_Out["November_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["November_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["November_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["November_RealFee"] = 0;
                            }
                            dr_Out["November_Balance"] = Convert.ToDecimal(dr_Out["November_Fee"]) - Convert.ToDecimal(dr_Out["November_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["November_Balance"].ToString()) == 0)
                                {
                                    dr_Out["November_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["November_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["November_AllBack"] = "Y";
                            }
                            break;
                        // December for a new row follows the same assignments on the December
                        // columns.
                        case 12:
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["December_Fee"] = Convert.ToDecimal(row["AmountReceivable"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                    dr_Out["December_Rate"] = dr_new[0]["Exchange_Rate"];
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["December_Fee"] = row["AmountReceivable"];
                                dr_Out["December_Rate"] = "1";
                            }
                            else
                            {
                                dr_Out["December_Fee"] = 0;
                                dr_Out["December_Rate"] = "1";
                            }
                            dr_Out["December_TheirRange"] = Convert.ToDateTime(row["TheirRange"]).ToString("yyyy-MM");
                            //实际支付金额
                            if (row["CurrencyType"].ToString() == "USD")
                            {
                                if (dr_new.Length > 0 && dr_new[0]["Exchange_Rate"].ToString() != "")
                                {
                                    dr_Out["December_RealFee"] = Convert.ToDecimal(row["ReceivedMoney"]) * Convert.ToDecimal(dr_new[0]["Exchange_Rate"]);
                                }
                            }
                            else if (row["CurrencyType"].ToString() == "HKD")
                            {
                                dr_Out["December_RealFee"] = row["ReceivedMoney"];
                            }
                            else
                            {
                                dr_Out["December_RealFee"] = 0;
                            }
                            dr_Out["December_Balance"] = Convert.ToDecimal(dr_Out["December_Fee"]) - Convert.ToDecimal(dr_Out["December_RealFee"]);
                            if (row["IsAllback"].ToString() == "N" || row["IsAllback"].ToString() == "") //如果是退关则不操作
                            {
                                if (Convert.ToDecimal(dr_Out["December_Balance"].ToString()) == 0)
                                {
                                    dr_Out["December_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Out["December_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Out["December_AllBack"] = "Y";
                            }
                            break;
                        // Month 0, from an empty TermOfPayment, lands here. The row keeps only its
                        // customer, area, type and salesman fields before totals are computed and
                        // the row is added.
                        default:
                            break;
                    }


                    //总账单
                    dr_Out["TotalFee"] = Convert.ToDecimal(dr_Out["January_Fee"]) +
                                        Convert.ToDecimal(dr_Out["February_Fee"]) +
                                        Convert.ToDecimal(dr_Out["March_Fee"]) +
                                        Convert.ToDecimal(dr_Out["April_Fee"]) +
                                        Convert.ToDecimal(dr_Out["May_Fee"]) +
                                        Convert.ToDecimal(dr_Out["June_Fee"]) +
                                        Convert.ToDecimal(dr_Out["July_Fee"]) +
                                        Convert.ToDecimal(dr_Out["August_Fee"]) +
                                        Convert.ToDecimal(dr_Out["September_Fee"]) +
                                        Convert.ToDecimal(dr_Out["October_Fee"]) +
                                        Convert.ToDecimal(dr_Out["November_Fee"]) +
                                        Convert.ToDecimal(dr_Out["December_Fee"]);

                    //总实际支付
                    dr_Out["TotalRealFee"] = Convert.ToDecimal(dr_Out["January_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["February_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["March_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["April_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["May_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["June_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["July_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["August_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["September_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["October_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["November_RealFee"]) +
                                            Convert.ToDecimal(dr_Out["December_RealFee"]);

                    //总应付差额
                    dr_Out["TotalBalance"] = Convert.ToDecimal(dr_Out["TotalFee"]) - Convert.ToDecimal(dr_Out["TotalRealFee"]);

                    // Once added, the row is visible to the Select at the top of the loop, so
                    // later records with the same key add into it instead of creating a duplicate.
                    oData.T_OutExcelMonth_Info1.Rows.Add(dr_Out);
                    #endregion
                }
            }
            // Empties every table in ds, dropping the rate rows that were needed only for
            // conversion. The returned set therefore carries the rate table with no rows.
            ds.Clear();//导出数据集初始化
            // Commits the built rows. The Delete calls below then only mark them, and the
            // AcceptChanges after them removes the marked rows from the table.
            oData.T_OutExcelMonth_Info1.AcceptChanges();

            //客户、工作类型去重
            List<string> dataList = new List<string>();
            // Comma-separated RowIDs to drop, seeded with -1 so the IN list below is never empty.
            // Examples are "-1" when nothing merges and "-1,9,14" after a merge.
            string dataRowIDList = "-1";
            // The second pass merges rows that share customer and freight type across different
            // operation areas. The first row met for a pair takes the sums, and the rest are
            // queued for deletion.
            foreach (DataRow row in oData.T_OutExcelMonth_Info1.Rows)//应收账款数据集的行集合循环
            {
                
                // The key is CustCode followed by the trimmed OperationType. If the key is already
                // in dataList, this row's group was summed into an earlier row, so the row is
                // skipped.
                if (dataList.IndexOf(row["CustCode"].ToString() + row["OperationType"].ToString().Trim()) != -1)
                {
                    continue;
                }
                else
                {
                    dataList.Add(row["CustCode"].ToString() + row["OperationType"].ToString().Trim());

                    // Filter for the whole group, for example CustCode = 'C001' and OperationType
                    // set to the trimmed freight type, regardless of operation area.
                    string selectStr = "CustCode = '" + row["CustCode"].ToString() + "' and OperationType = '" +row["OperationType"].ToString().Trim() +"'";

                    // Compute sums each column over every row of the group, this row included.
                    // Each column is summed before it is overwritten. For example, rows with
                    // January_Fee 780 and 1200 give 1980.
                    row["January_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(January_Fee)", selectStr);
                    row["February_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(February_Fee)", selectStr);
                    row["March_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(March_Fee)", selectStr);
                    row["April_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(April_Fee)", selectStr);
                    row["May_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(May_Fee)", selectStr);
                    row["June_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(June_Fee)", selectStr);
                    row["July_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(July_Fee)", selectStr);
                    row["August_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(August_Fee)", selectStr);
                    row["September_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(September_Fee)", selectStr);
                    row["October_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(October_Fee)", selectStr);
                    row["November_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(November_Fee)", selectStr);
                    row["December_Fee"] = oData.T_OutExcelMonth_Info1.Compute("sum(December_Fee)", selectStr);

                    // Received amounts are summed column by column in the same way.
                    row["January_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(January_RealFee)", selectStr);
                    row["February_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(February_RealFee)", selectStr);
                    row["March_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(March_RealFee)", selectStr);
                    row["April_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(April_RealFee)", selectStr);
                    row["May_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(May_RealFee)", selectStr);
                    row["June_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(June_RealFee)", selectStr);
                    row["July_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(July_RealFee)", selectStr);
                    row["August_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(August_RealFee)", selectStr);
                    row["September_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(September_RealFee)", selectStr);
                    row["October_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(October_RealFee)", selectStr);
                    row["November_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(November_RealFee)", selectStr);
                    row["December_RealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(December_RealFee)", selectStr);

                    // Month balances are summed from the group's rows, not recomputed from the
                    // summed fees and received amounts.
                    row["January_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(January_Balance)", selectStr);
                    row["February_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(February_Balance)", selectStr);
                    row["March_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(March_Balance)", selectStr);
                    row["April_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(April_Balance)", selectStr);
                    row["May_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(May_Balance)", selectStr);
                    row["June_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(June_Balance)", selectStr);
                    row["July_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(July_Balance)", selectStr);
                    row["August_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(August_Balance)", selectStr);
                    row["September_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(September_Balance)", selectStr);
                    row["October_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(October_Balance)", selectStr);
                    row["November_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(November_Balance)", selectStr);
                    row["December_Balance"] = oData.T_OutExcelMonth_Info1.Compute("sum(December_Balance)", selectStr);

                    // Yearly totals are summed the same way. Rate trails, billing-month trails and
                    // settled flags are not combined, so the kept row shows only its own values
                    // for them.
                    row["TotalFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(TotalFee)", selectStr);
                    row["TotalRealFee"] = oData.T_OutExcelMonth_Info1.Compute("sum(TotalRealFee)", selectStr);
                    row["TotalBalance"] = oData.T_OutExcelMonth_Info1.Compute("sum(TotalBalance)", selectStr);

                    //保留第一行数据，其余记录删除
                    DataRow[] dr = oData.T_OutExcelMonth_Info1.Select(selectStr + " and RowID <> " + row["RowID"].ToString().Trim());
                    // Every other row of the group, found by a RowID different from the kept one,
                    // is queued. For example, kept row 5 with group rows 9 and 14 extends the list
                    // to "-1,9,14".
                    foreach (DataRow drr in dr)
                        dataRowIDList = dataRowIDList + "," + drr["RowID"].ToString();
                }
            }//应收账款数据集的行集合循环

            #region 删除
            // Selects all queued rows at once through the IN list built above.
            DataRow[] drList = oData.T_OutExcelMonth_Info1.Select("RowID in (" + dataRowIDList + ")");
            // Delete only marks these committed rows; they stay in the table until the commit on
            // the next line.
            foreach (DataRow drr in drList) drr.Delete();

            // Commits the deletions, leaving one row per customer and freight type.
            oData.T_OutExcelMonth_Info1.AcceptChanges();
            #endregion

            // Merging brings oData's tables, including T_OutExcelMonth_Info1, into the result next
            // to the emptied rate table.
            ds.Merge(oData);

            foreach (DataRow dr in ds.Tables["T_OutExcelMonth_Info1"].Rows)
            {
                // Prefixes each customer code with an apostrophe. In spreadsheet input a leading
                // apostrophe marks the cell as text, so 00123 becomes '00123 and keeps its leading
                // zeros.
                dr["CustCode"] = "'" + dr["CustCode"].ToString();
            }
             
            // Callers receive the emptied rate table together with the report tables from oData,
            // with customer codes already prefixed.
            return ds;

        }
    }
}
