/*
 * Builds a one-year receivables report in Hong Kong dollars for spreadsheet export, grouped by
 * customer name, operation area and operation type. It loads the year's
 * US-dollar-to-Hong-Kong-dollar rates once. Then, for each month from 1 to 12, it queries that
 * month's non-RMB receivable records and folds each one into a summary row of
 * T_OutExcelMonth_Info. USD amounts are converted with that month's rate, HKD amounts are taken as
 * they are, and other currencies add nothing. Each summary row holds per-month fee, received,
 * balance and fully-returned flag columns, plus year totals that are recomputed after every
 * change. The month rates go into one T_OutExcelMonth_ExchangeRate row, and both output tables are
 * returned in the working DataSet after its source rows are cleared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using MODEL;

namespace DAL
{
    public partial class DALBalanceFollow:CommonClass
    {
        /// <summary>
        /// Reads the report year from param.StrSqlSelectCondition and an extra SQL filter from
        /// param.ExtendedProperties. ExtendedProperties must be a Hashtable holding a non-null
        /// "CondtionStr" entry, because the cast and the ToString call throw otherwise. The method
        /// runs one rate query and then twelve month queries through the inherited ExecuteDataSet.
        /// Apart from the very first record, every receivable record also runs a DataTable.Select
        /// over the summary rows built so far, so the cost grows with both the record count and the
        /// number of customer groups.
        /// </summary>
        public DataSet SelectAccountReceivableAge_ForExport_old(MODEL.PublicControl.SelectPaginationParameter param)
        {
            // Working set with two jobs. It first holds the rate table for the month lookups, and
            // at the end it is cleared and refilled with the output tables. The caller receives
            // this same instance.
            DataSet ds = new DataSet();
            // Typed dataset whose T_OutExcelMonth_Info and T_OutExcelMonth_ExchangeRate tables
            // define every column name used below. All columns are reached by string, so a renamed
            // column there fails only at run time here.
            DataSetBlanceOutExcel_HKD_RMB ds_OutExcel = new DataSetBlanceOutExcel_HKD_RMB();

            // Used as a year such as "2020". The rate filter appends "-01" before parsing, and the
            // month queries append "-" plus the month number, so "2020" with month 3 parses from
            // "2020-3".
            string strSqlSelectCondition = param.StrSqlSelectCondition;

            //获取该年每月的汇率
            string strSql = "select Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate where 1=1 and Contract_Currency = '美元' and Balance_Currency = '港币'";
            // With no year, the rate query keeps no date filter and returns every USD-to-HKD row.
            // The month queries further down still build their dates from this value.
            if (param.StrSqlSelectCondition != null)
            {
                // Restricts rates to the report year. For "2020" the range becomes Rate_Date >=
                // '2020-01' AND Rate_Date < '2021-01'. The format "yyyy-01" keeps only the year
                // and forces month 01, so the range always spans a full calendar year.
                strSql = strSql + " and Rate_Date >= '" + Convert.ToDateTime(strSqlSelectCondition + "-01").ToString("yyyy-01") + "' AND Rate_Date < '" + Convert.ToDateTime(strSqlSelectCondition + "-01").AddYears(1).ToString("yyyy-01") + "'" ;
            }
            // The later Select calls read this table by the same name, so the name passed here
            // must stay identical to theirs.
            ds.Merge(ExecuteDataSet(strSql, "T_baseBalanceExchange_Rate"));

            //获取每月的总计

            DataRow dr_Month = ds_OutExcel.T_OutExcelMonth_ExchangeRate.NewRow();
            // The single dr_Month row created above collects the rate of each month and is added
            // to its table only after all twelve passes. Each pass first fills that month's rate,
            // then merges the month's receivable records into the summary rows. Year totals are
            // recomputed on every update, so after month 12 they cover the whole year.
            for (int i = 1; i < 13; i++)
            {
                // Holds the rate rows for the current month. It stays in scope for the record
                // loop, where da[0] supplies the USD conversion factor for every record of this
                // month.
                DataRow[] da = null;
                // Months below 10 get a leading zero, so the filter text reads '2020-03' and not
                // '2020-3', matching the year-month form that Rate_Date is compared against.
                if (i < 10)
                {
                    // DataTable.Select expression comparing Rate_Date with the year-month text,
                    // for example Rate_Date = '2020-03' for March of 2020.
                    da = ds.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + strSqlSelectCondition + "-0" + i + "'");
                }
                else
                {
                    // Two-digit months need no padding: October of 2020 yields Rate_Date =
                    // '2020-10'.
                    da = ds.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + strSqlSelectCondition + "-" + i + "'");
                }

                // When no rate row matches, this month's column in dr_Month keeps its initial
                // value, and the USD records of the month below add no converted amount.
                if (da.Length > 0)
                {
                    // Maps the month number to its rate column in dr_Month. If several rate rows
                    // share the same Rate_Date, only the first one returned by Select is used,
                    // both here and for conversion.
                    switch (i)
                    {
                        case 1:
                            // Copies the raw Exchange_Rate value, which may be DBNull. The record
                            // loop separately checks that the rate text is non-empty before
                            // converting with it.
                            dr_Month["JanuaryRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 2:
                            dr_Month["FebruaryRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 3:
                            dr_Month["MarchRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 4:
                            dr_Month["AprilRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 5:
                            dr_Month["MayRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 6:
                            dr_Month["JuneRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 7:
                            dr_Month["JulyRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 8:
                            dr_Month["AugustRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 9:
                            dr_Month["SeptemberRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 10:
                            dr_Month["OctoberRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 11:
                            dr_Month["NovemberRate"] = da[0]["Exchange_Rate"];
                            break;
                        case 12:
                            dr_Month["DecemberRate"] = da[0]["Exchange_Rate"];
                            break;
                    }
                }

                // A fresh DataSet for each month, so the foreach below sees only the current
                // month's records and never re-adds earlier months.
                DataSet ds_HKD_RMB = new DataSet();
                // Picks the month's records by TheirRange. For year 2020 and i = 3 the range is >=
                // '2020-03-01' and < '2020-04-01'; for i = 12, AddMonths(1) rolls the end into
                // '2021-01-01'. Records of type '往来业务' or '异常' and RMB records are excluded.
                // CondtionStr is appended verbatim before ORDER BY, so it must be empty or begin
                // with a connective such as AND. Sorting by CustName and TheirRange decides which
                // record of a group comes first and so supplies CustCode and SaleMan.
                strSql = "Select * from V_Balance_ReceivableInfo_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常' and  TheirRange >= '" +
                Convert.ToDateTime(strSqlSelectCondition + "-" + i).ToString("yyyy-MM-01") + "' AND TheirRange < '" +
                Convert.ToDateTime(strSqlSelectCondition + "-" + i).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType <> 'RMB' " + ((Hashtable)param.ExtendedProperties)["CondtionStr"].ToString() + " order by CustName,TheirRange";

                // Merges the result under the view's name, which the foreach below reads back by
                // that same name.
                ds_HKD_RMB.Merge(ExecuteDataSet(strSql, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));

                // Each record either starts a new summary row or is added to the existing row with
                // the same CustName, OperationArea and grouped OperationType.
                foreach (DataRow dr in ds_HKD_RMB.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // Only the first January record, met while the summary table is still empty,
                    // takes this path. It builds a January-only row the same way case 1 of the
                    // new-row branch further down does. Every other record goes to the else
                    // branch, including the first record of a later month when January had none.
                    if (ds_OutExcel.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                    {
                        // NewRow yields a row with the typed table's columns at their initial
                        // values. The eleven months other than January keep those values and still
                        // feed the year totals.
                        DataRow _dr = ds_OutExcel.T_OutExcelMonth_Info.NewRow();
                        _dr["CustCode"] = dr["CustCode"];
                        _dr["CustName"] = dr["CustName"];
                        // Keeps '海运业务' and '空运业务' as they are and folds every other operation type
                        // into '陆运业务'. Each customer and area can therefore have at most three
                        // summary rows.
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                        {
                            _dr["OperationType"] = dr["OperationType"];
                        }
                        else
                        {
                            _dr["OperationType"] = "陆运业务";
                        }
                        _dr["OperationArea"] = dr["OperationArea"];
                        // The source column is SalesMan while the output column is SaleMan. Only
                        // the first record of a group sets it.
                        _dr["SaleMan"] = dr["SalesMan"];
                        // USD becomes HKD by multiplying with the month's rate: AmountReceivable
                        // 100 at rate 7.8 gives 780. With no rate row, or an empty rate,
                        // January_Fee is not assigned and keeps the row's initial value.
                        if (dr["CurrencyType"].ToString() == "USD")
                        {
                            if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                            {
                                _dr["January_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                            }
                        }
                        else if (dr["CurrencyType"].ToString() == "HKD")
                        {
                            // HKD amounts are copied unchanged. Any other currency that passed the
                            // RMB filter in the query counts as 0 for this new row.
                            _dr["January_Fee"] = dr["AmountReceivable"];
                        }
                        else
                        {
                            _dr["January_Fee"] = 0;
                        }

                        // Received money follows the same currency rules as the fee: ReceivedMoney
                        // 40 at rate 7.8 gives January_RealFee 312.
                        if (dr["CurrencyType"].ToString() == "USD")
                        {
                            if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                            {
                                _dr["January_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                            }
                        }
                        else if (dr["CurrencyType"].ToString() == "HKD")
                        {
                            _dr["January_RealFee"] = dr["ReceivedMoney"];
                        }
                        else
                        {
                            _dr["January_RealFee"] = 0;
                        }

                        // A record counts as fully returned only when IsAllback is neither 'N' nor
                        // empty. DBNull also gives an empty string through ToString, so a missing
                        // flag becomes 'N'.
                        if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                        {
                            _dr["January_AllBack"] = "N";
                        }
                        else
                        {
                            _dr["January_AllBack"] = "Y";
                        }

                        // Month balance is fee minus received: 780 - 312 = 468 in the example
                        // above. When a USD record had no usable rate, this reads whatever initial
                        // value the unassigned columns hold, and Convert.ToDecimal must accept it.
                        _dr["January_Balance"] = Convert.ToDecimal(_dr["January_Fee"]) - Convert.ToDecimal(_dr["January_RealFee"]);

                        // Year total of all twelve fee columns. The eleven months not filled yet
                        // are read too, so their initial values must convert to decimal.
                        _dr["TotalFee"] = Convert.ToDecimal(_dr["January_Fee"]) + Convert.ToDecimal(_dr["February_Fee"]) +
                            Convert.ToDecimal(_dr["March_Fee"]) + Convert.ToDecimal(_dr["April_Fee"]) +
                            Convert.ToDecimal(_dr["May_Fee"]) + Convert.ToDecimal(_dr["June_Fee"]) +
                            Convert.ToDecimal(_dr["July_Fee"]) + Convert.ToDecimal(_dr["August_Fee"]) +
                            Convert.ToDecimal(_dr["September_Fee"]) + Convert.ToDecimal(_dr["October_Fee"]) +
                            Convert.ToDecimal(_dr["November_Fee"]) + Convert.ToDecimal(_dr["December_Fee"]);

                        // Year total of received amounts, built the same way from the twelve
                        // RealFee columns.
                        _dr["TotalRealFee"] = Convert.ToDecimal(_dr["January_RealFee"]) + Convert.ToDecimal(_dr["February_RealFee"]) +
                            Convert.ToDecimal(_dr["March_RealFee"]) + Convert.ToDecimal(_dr["April_RealFee"]) +
                            Convert.ToDecimal(_dr["May_RealFee"]) + Convert.ToDecimal(_dr["June_RealFee"]) +
                            Convert.ToDecimal(_dr["July_RealFee"]) + Convert.ToDecimal(_dr["August_RealFee"]) +
                            Convert.ToDecimal(_dr["September_RealFee"]) + Convert.ToDecimal(_dr["October_RealFee"]) +
                            Convert.ToDecimal(_dr["November_RealFee"]) + Convert.ToDecimal(_dr["December_RealFee"]);

                        // Year balance derived from the two totals: a TotalFee of 780 and a
                        // TotalRealFee of 312 give 468.
                        _dr["TotalBalance"] = Convert.ToDecimal(_dr["TotalFee"]) - Convert.ToDecimal(_dr["TotalRealFee"]);

                        // Once added, the row is visible to the Select lookups that group all
                        // following records.
                        ds_OutExcel.T_OutExcelMonth_Info.Rows.Add(_dr);
                    }
                    else
                    {
                        // Same three-way grouping as for new rows. It is computed first because it
                        // forms part of the lookup key.
                        string OperationType = "";
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                        {
                            OperationType = dr["OperationType"].ToString();
                        }
                        else
                        {
                            OperationType = "陆运业务";
                        }
                        // Finds the summary row for this record's CustName, OperationArea and
                        // grouped OperationType. Single quotes in name and area are doubled so the
                        // Select expression stays valid: X's becomes X''s. OperationType needs no
                        // escaping because it can only be one of three fixed strings.
                        DataRow[] ds_Contact = ds_OutExcel.T_OutExcelMonth_Info.Select("CustName = '" + dr["CustName"].ToString().Replace("'", "''") + "'AND OperationArea = '"
                            + dr["OperationArea"].ToString().Replace("'", "''") + "'AND OperationType = '" + OperationType + "'");
                        // If the key matched several rows, only the first would be updated. Rows
                        // are created only when no match exists, so each key has one row.
                        if (ds_Contact.Length > 0)
                        {
                            // Adds this record only to the current month's columns of the found
                            // row. The other months' columns stay as they are, apart from the
                            // totals recomputed below.
                            switch (i)
                            {
                                case 1:
                                    // USD adds the converted amount to what January already holds:
                                    // January_Fee 780 plus a USD 50 record at 7.8 gives 1170.
                                    // Without a usable rate, the record adds nothing to the fee.
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["January_Fee"] = Convert.ToDecimal(ds_Contact[0]["January_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["January_Fee"] = Convert.ToDecimal(ds_Contact[0]["January_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // Other currencies write the current value back unchanged,
                                        // so on this update path they contribute nothing and do
                                        // not reset the month.
                                        ds_Contact[0]["January_Fee"] = Convert.ToDecimal(ds_Contact[0]["January_Fee"]);
                                    }

                                    // Received money accumulates under the same rules:
                                    // January_RealFee 312 plus a USD 10 receipt at 7.8 gives 390.
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["January_RealFee"] = Convert.ToDecimal(ds_Contact[0]["January_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["January_RealFee"] = Convert.ToDecimal(ds_Contact[0]["January_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["January_RealFee"] = Convert.ToDecimal(ds_Contact[0]["January_RealFee"]);
                                    }

                                    // Month flag rule: any record with 'N' or an empty IsAllback
                                    // forces 'N', and 'N' is never lifted again. Any other value
                                    // sets 'Y' only when the flag is not already 'N'. January
                                    // records Y, N, Y therefore end with January_AllBack 'N'.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // Lifts the flag to 'Y' only when no earlier record of
                                        // this month has set 'N'. When the row was created in
                                        // another month, this month's flag still holds its initial
                                        // value and is set to 'Y' here.
                                        if (ds_Contact[0]["January_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["January_AllBack"] = "Y";
                                        }
                                    }

                                    // Month balance recomputed from the accumulated amounts: 1170
                                    // - 390 = 780 for the January figures traced above.
                                    ds_Contact[0]["January_Balance"] = Convert.ToDecimal(ds_Contact[0]["January_Fee"]) - Convert.ToDecimal(ds_Contact[0]["January_RealFee"]);
                                    break;

                                // Cases 2 to 12 repeat case 1 with that month's columns. A change
                                // to the currency or flag rules has to be made in all twelve cases
                                // here and again in the new-row switch further down.
                                case 2:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // February USD accumulation: a February_Fee of 0 plus
                                            // USD 200 at a February rate of 7.75 gives 1550. The
                                            // rate comes from da, which holds February's rate rows
                                            // on this pass.
                                            ds_Contact[0]["February_Fee"] = Convert.ToDecimal(ds_Contact[0]["February_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["February_Fee"] = Convert.ToDecimal(ds_Contact[0]["February_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["February_Fee"] = Convert.ToDecimal(ds_Contact[0]["February_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // A receipt of USD 100 at the same 7.75 adds 775 to
                                            // February_RealFee.
                                            ds_Contact[0]["February_RealFee"] = Convert.ToDecimal(ds_Contact[0]["February_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["February_RealFee"] = Convert.ToDecimal(ds_Contact[0]["February_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["February_RealFee"] = Convert.ToDecimal(ds_Contact[0]["February_RealFee"]);
                                    }

                                    // Same flag rule as January. Records 'Y' then '' in February
                                    // leave February_AllBack at 'N', because an empty flag counts
                                    // as not fully returned.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["February_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["February_AllBack"] = "Y";
                                        }
                                    }

                                    // February balance: a February_Fee of 1550 and a
                                    // February_RealFee of 775 give 775.
                                    ds_Contact[0]["February_Balance"] = Convert.ToDecimal(ds_Contact[0]["February_Fee"]) - Convert.ToDecimal(ds_Contact[0]["February_RealFee"]);
                                    break;

                                // March follows the same rules, with da holding the rows whose
                                // Rate_Date matches the year followed by '-03'.
                                case 3:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // If March has no rate row, da is empty and this
                                            // accumulation is skipped for every USD record of
                                            // March, while HKD records still add.
                                            ds_Contact[0]["March_Fee"] = Convert.ToDecimal(ds_Contact[0]["March_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["March_Fee"] = Convert.ToDecimal(ds_Contact[0]["March_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // A currency other than USD or HKD leaves March_Fee as it
                                        // was on this update path.
                                        ds_Contact[0]["March_Fee"] = Convert.ToDecimal(ds_Contact[0]["March_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["March_RealFee"] = Convert.ToDecimal(ds_Contact[0]["March_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["March_RealFee"] = Convert.ToDecimal(ds_Contact[0]["March_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["March_RealFee"] = Convert.ToDecimal(ds_Contact[0]["March_RealFee"]);
                                    }

                                    // If the first March record for this row has IsAllback 'Y' and
                                    // a later one 'N', the flag goes Y then N and stays 'N' for
                                    // the rest of March.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["March_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["March_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["March_Balance"] = Convert.ToDecimal(ds_Contact[0]["March_Fee"]) - Convert.ToDecimal(ds_Contact[0]["March_RealFee"]);
                                    break;

                                // April: same rules, with the rate taken from the row matching the
                                // year followed by '-04'.
                                case 4:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // An HKD record of 500 and a USD record of 100 at 7.8
                                            // for the same key give April_Fee 500 + 780 = 1280, in
                                            // whichever order they arrive.
                                            ds_Contact[0]["April_Fee"] = Convert.ToDecimal(ds_Contact[0]["April_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["April_Fee"] = Convert.ToDecimal(ds_Contact[0]["April_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["April_Fee"] = Convert.ToDecimal(ds_Contact[0]["April_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["April_RealFee"] = Convert.ToDecimal(ds_Contact[0]["April_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["April_RealFee"] = Convert.ToDecimal(ds_Contact[0]["April_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["April_RealFee"] = Convert.ToDecimal(ds_Contact[0]["April_RealFee"]);
                                    }

                                    // The April flag is set by whatever April records arrive for
                                    // the key, regardless of flags set in other months.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["April_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["April_AllBack"] = "Y";
                                        }
                                    }

                                    // April balance from the accumulated April figures only; the
                                    // year balance comes from the totals below.
                                    ds_Contact[0]["April_Balance"] = Convert.ToDecimal(ds_Contact[0]["April_Fee"]) - Convert.ToDecimal(ds_Contact[0]["April_RealFee"]);
                                    break;

                                // May: same accumulation with the year followed by '-05' as the
                                // rate key.
                                case 5:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["May_Fee"] = Convert.ToDecimal(ds_Contact[0]["May_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["May_Fee"] = Convert.ToDecimal(ds_Contact[0]["May_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["May_Fee"] = Convert.ToDecimal(ds_Contact[0]["May_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["May_RealFee"] = Convert.ToDecimal(ds_Contact[0]["May_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["May_RealFee"] = Convert.ToDecimal(ds_Contact[0]["May_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["May_RealFee"] = Convert.ToDecimal(ds_Contact[0]["May_RealFee"]);
                                    }

                                    // An empty IsAllback on a May record forces May_AllBack to
                                    // 'N', the same as an explicit 'N'.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["May_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["May_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["May_Balance"] = Convert.ToDecimal(ds_Contact[0]["May_Fee"]) - Convert.ToDecimal(ds_Contact[0]["May_RealFee"]);
                                    break;

                                // June: same accumulation with the year followed by '-06' as the
                                // rate key.
                                case 6:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // For June, USD 20 at 7.8 adds 156 to June_Fee; two
                                            // such records add 312 in total.
                                            ds_Contact[0]["June_Fee"] = Convert.ToDecimal(ds_Contact[0]["June_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["June_Fee"] = Convert.ToDecimal(ds_Contact[0]["June_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["June_Fee"] = Convert.ToDecimal(ds_Contact[0]["June_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["June_RealFee"] = Convert.ToDecimal(ds_Contact[0]["June_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["June_RealFee"] = Convert.ToDecimal(ds_Contact[0]["June_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["June_RealFee"] = Convert.ToDecimal(ds_Contact[0]["June_RealFee"]);
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["June_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["June_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["June_Balance"] = Convert.ToDecimal(ds_Contact[0]["June_Fee"]) - Convert.ToDecimal(ds_Contact[0]["June_RealFee"]);
                                    break;

                                // July: the rate key is the year followed by '-07'. These records
                                // were selected by TheirRange from the first day of July up to the
                                // first day of August.
                                case 7:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["July_Fee"] = Convert.ToDecimal(ds_Contact[0]["July_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["July_Fee"] = Convert.ToDecimal(ds_Contact[0]["July_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["July_Fee"] = Convert.ToDecimal(ds_Contact[0]["July_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["July_RealFee"] = Convert.ToDecimal(ds_Contact[0]["July_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["July_RealFee"] = Convert.ToDecimal(ds_Contact[0]["July_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["July_RealFee"] = Convert.ToDecimal(ds_Contact[0]["July_RealFee"]);
                                    }

                                    // The July flag ends 'Y' only if every July record for this
                                    // key carries a value other than 'N' or empty.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["July_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["July_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["July_Balance"] = Convert.ToDecimal(ds_Contact[0]["July_Fee"]) - Convert.ToDecimal(ds_Contact[0]["July_RealFee"]);
                                    break;

                                // August: same accumulation with the year followed by '-08' as the
                                // rate key.
                                case 8:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["August_Fee"] = Convert.ToDecimal(ds_Contact[0]["August_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["August_Fee"] = Convert.ToDecimal(ds_Contact[0]["August_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["August_Fee"] = Convert.ToDecimal(ds_Contact[0]["August_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["August_RealFee"] = Convert.ToDecimal(ds_Contact[0]["August_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["August_RealFee"] = Convert.ToDecimal(ds_Contact[0]["August_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["August_RealFee"] = Convert.ToDecimal(ds_Contact[0]["August_RealFee"]);
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["August_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["August_AllBack"] = "Y";
                                        }
                                    }

                                    // August balance: an August_Fee of 1000 and an August_RealFee
                                    // of 1000 give 0.
                                    ds_Contact[0]["August_Balance"] = Convert.ToDecimal(ds_Contact[0]["August_Fee"]) - Convert.ToDecimal(ds_Contact[0]["August_RealFee"]);
                                    break;

                                // September: same fee and received rules, with the year followed
                                // by '-09' as the rate key.
                                case 9:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["September_Fee"] = Convert.ToDecimal(ds_Contact[0]["September_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["September_Fee"] = Convert.ToDecimal(ds_Contact[0]["September_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["September_Fee"] = Convert.ToDecimal(ds_Contact[0]["September_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["September_RealFee"] = Convert.ToDecimal(ds_Contact[0]["September_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["September_RealFee"] = Convert.ToDecimal(ds_Contact[0]["September_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["September_RealFee"] = Convert.ToDecimal(ds_Contact[0]["September_RealFee"]);
                                    }

                                    // In this case the flag is read and written through the
                                    // September_AllBalance column, not a September_AllBack column.
                                    // The 'N'-wins rule is the same as for the other months.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            ds_Contact[0]["September_AllBalance"] = "Y";
                                        }
                                    }

                                    // September balance is written to September_Balance as in
                                    // every other month.
                                    ds_Contact[0]["September_Balance"] = Convert.ToDecimal(ds_Contact[0]["September_Fee"]) - Convert.ToDecimal(ds_Contact[0]["September_RealFee"]);
                                    break;

                                // October: the rate key is the year followed by '-10', with no
                                // zero padding since the month has two digits.
                                case 10:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["October_Fee"] = Convert.ToDecimal(ds_Contact[0]["October_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["October_Fee"] = Convert.ToDecimal(ds_Contact[0]["October_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["October_Fee"] = Convert.ToDecimal(ds_Contact[0]["October_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["October_RealFee"] = Convert.ToDecimal(ds_Contact[0]["October_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["October_RealFee"] = Convert.ToDecimal(ds_Contact[0]["October_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["October_RealFee"] = Convert.ToDecimal(ds_Contact[0]["October_RealFee"]);
                                    }

                                    // Same 'N'-wins rule for October_AllBack.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["October_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["October_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["October_Balance"] = Convert.ToDecimal(ds_Contact[0]["October_Fee"]) - Convert.ToDecimal(ds_Contact[0]["October_RealFee"]);
                                    break;

                                // November: same accumulation with the year followed by '-11' as
                                // the rate key.
                                case 11:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["November_Fee"] = Convert.ToDecimal(ds_Contact[0]["November_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["November_Fee"] = Convert.ToDecimal(ds_Contact[0]["November_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["November_Fee"] = Convert.ToDecimal(ds_Contact[0]["November_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["November_RealFee"] = Convert.ToDecimal(ds_Contact[0]["November_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["November_RealFee"] = Convert.ToDecimal(ds_Contact[0]["November_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["November_RealFee"] = Convert.ToDecimal(ds_Contact[0]["November_RealFee"]);
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["November_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["November_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["November_Balance"] = Convert.ToDecimal(ds_Contact[0]["November_Fee"]) - Convert.ToDecimal(ds_Contact[0]["November_RealFee"]);
                                    break;

                                // December: rate key is the year followed by '-12'. The month
                                // query ran up to the first day of January of the next year.
                                case 12:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // December USD records convert at the December rate
                                            // only, even when the same customer's other months
                                            // used different rates.
                                            ds_Contact[0]["December_Fee"] = Convert.ToDecimal(ds_Contact[0]["December_Fee"]) + (Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["December_Fee"] = Convert.ToDecimal(ds_Contact[0]["December_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["December_Fee"] = Convert.ToDecimal(ds_Contact[0]["December_Fee"]);
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            ds_Contact[0]["December_RealFee"] = Convert.ToDecimal(ds_Contact[0]["December_RealFee"]) + (Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]));
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        ds_Contact[0]["December_RealFee"] = Convert.ToDecimal(ds_Contact[0]["December_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        ds_Contact[0]["December_RealFee"] = Convert.ToDecimal(ds_Contact[0]["December_RealFee"]);
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        ds_Contact[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (ds_Contact[0]["December_AllBack"].ToString() != "N")
                                        {
                                            ds_Contact[0]["December_AllBack"] = "Y";
                                        }
                                    }

                                    ds_Contact[0]["December_Balance"] = Convert.ToDecimal(ds_Contact[0]["December_Fee"]) - Convert.ToDecimal(ds_Contact[0]["December_RealFee"]);
                                    break;
                            }

                            // Totals are recomputed from all twelve month columns after every
                            // record, so at the end they agree with the month columns whatever
                            // order the records arrived in.
                            ds_Contact[0]["TotalFee"] = Convert.ToDecimal(ds_Contact[0]["January_Fee"]) + Convert.ToDecimal(ds_Contact[0]["February_Fee"]) +
                                Convert.ToDecimal(ds_Contact[0]["March_Fee"]) + Convert.ToDecimal(ds_Contact[0]["April_Fee"]) +
                                Convert.ToDecimal(ds_Contact[0]["May_Fee"]) + Convert.ToDecimal(ds_Contact[0]["June_Fee"]) +
                                Convert.ToDecimal(ds_Contact[0]["July_Fee"]) + Convert.ToDecimal(ds_Contact[0]["August_Fee"]) +
                                Convert.ToDecimal(ds_Contact[0]["September_Fee"]) + Convert.ToDecimal(ds_Contact[0]["October_Fee"]) +
                                Convert.ToDecimal(ds_Contact[0]["November_Fee"]) + Convert.ToDecimal(ds_Contact[0]["December_Fee"]);

                            ds_Contact[0]["TotalRealFee"] = Convert.ToDecimal(ds_Contact[0]["January_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["February_RealFee"]) +
                                Convert.ToDecimal(ds_Contact[0]["March_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["April_RealFee"]) +
                                Convert.ToDecimal(ds_Contact[0]["May_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["June_RealFee"]) +
                                Convert.ToDecimal(ds_Contact[0]["July_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["August_RealFee"]) +
                                Convert.ToDecimal(ds_Contact[0]["September_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["October_RealFee"]) +
                                Convert.ToDecimal(ds_Contact[0]["November_RealFee"]) + Convert.ToDecimal(ds_Contact[0]["December_RealFee"]);

                            // Year balance of the updated row: TotalFee 1280 and TotalRealFee 390
                            // give 890.
                            ds_Contact[0]["TotalBalance"] = Convert.ToDecimal(ds_Contact[0]["TotalFee"]) - Convert.ToDecimal(ds_Contact[0]["TotalRealFee"]);
                        }
                        else
                        {
                            // No row matched the key, so a new summary row is built from this
                            // record. Its identity fields come from this record, and only the
                            // current month's columns are filled.
                            DataRow _dr = ds_OutExcel.T_OutExcelMonth_Info.NewRow();
                            _dr["CustCode"] = dr["CustCode"];
                            _dr["CustName"] = dr["CustName"];
                            if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                            {
                                _dr["OperationType"] = dr["OperationType"];
                            }
                            else
                            {
                                _dr["OperationType"] = "陆运业务";
                            }
                            _dr["OperationArea"] = dr["OperationArea"];
                            // CustCode and SaleMan come from this first record of the group. Later
                            // records with the same key but a different code or sales person do
                            // not change them.
                            _dr["SaleMan"] = dr["SalesMan"];

                            // Sets the current month's columns rather than adding to them, since
                            // the row is new. Unlike the update path, a currency other than USD or
                            // HKD sets the month to 0 here.
                            switch (i)
                            {
                                case 1:
                                    // A new row first met in January converts USD with January's
                                    // rate, exactly as the first-record path at the top of the
                                    // loop does.
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["January_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["January_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["January_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["January_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["January_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["January_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["January_AllBack"] = "Y";
                                    }

                                    _dr["January_Balance"] = Convert.ToDecimal(_dr["January_Fee"]) - Convert.ToDecimal(_dr["January_RealFee"]);
                                    break;

                                // A key first seen in February gets February columns only. Its
                                // January columns keep their initial values and are still summed
                                // into the totals.
                                case 2:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // USD 300 at a February rate of 7.75 makes
                                            // February_Fee 2325 for this new row.
                                            _dr["February_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["February_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["February_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["February_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["February_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["February_RealFee"] = 0;
                                    }

                                    // A new row's flag simply copies this record's state; later
                                    // records of the same month only keep it or turn it to 'N'.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["February_AllBack"] = "Y";
                                    }

                                    _dr["February_Balance"] = Convert.ToDecimal(_dr["February_Fee"]) - Convert.ToDecimal(_dr["February_RealFee"]);
                                    break;

                                // New row first seen in March: same rules, rate from the year
                                // followed by '-03'.
                                case 3:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["March_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["March_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        // A currency other than USD or HKD gives March_Fee 0, so
                                        // the row exists with a zero March amount.
                                        _dr["March_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["March_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["March_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["March_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["March_AllBack"] = "Y";
                                    }

                                    _dr["March_Balance"] = Convert.ToDecimal(_dr["March_Fee"]) - Convert.ToDecimal(_dr["March_RealFee"]);
                                    break;

                                // New row first seen in April, built the same way.
                                case 4:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["April_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["April_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["April_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["April_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["April_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["April_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["April_AllBack"] = "Y";
                                    }

                                    _dr["April_Balance"] = Convert.ToDecimal(_dr["April_Fee"]) - Convert.ToDecimal(_dr["April_RealFee"]);
                                    break;

                                // New row first seen in May, built the same way.
                                case 5:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["May_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["May_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["May_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["May_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["May_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["May_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["May_AllBack"] = "Y";
                                    }

                                    // May balance of a fresh row is simply this record's fee minus
                                    // its received amount, for example 780 - 0 = 780.
                                    _dr["May_Balance"] = Convert.ToDecimal(_dr["May_Fee"]) - Convert.ToDecimal(_dr["May_RealFee"]);
                                    break;

                                // New row first seen in June, built the same way.
                                case 6:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["June_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["June_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["June_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["June_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["June_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["June_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["June_AllBack"] = "Y";
                                    }

                                    _dr["June_Balance"] = Convert.ToDecimal(_dr["June_Fee"]) - Convert.ToDecimal(_dr["June_RealFee"]);
                                    break;

                                // New row first seen in July, built the same way.
                                case 7:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["July_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["July_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["July_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["July_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["July_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["July_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["July_AllBack"] = "Y";
                                    }

                                    _dr["July_Balance"] = Convert.ToDecimal(_dr["July_Fee"]) - Convert.ToDecimal(_dr["July_RealFee"]);
                                    break;

                                // New row first seen in August, built the same way.
                                case 8:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["August_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["August_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["August_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["August_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["August_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["August_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["August_AllBack"] = "Y";
                                    }

                                    _dr["August_Balance"] = Convert.ToDecimal(_dr["August_Fee"]) - Convert.ToDecimal(_dr["August_RealFee"]);
                                    break;

                                // New row first seen in September, built the same way.
                                case 9:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["September_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["September_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["September_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["September_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["September_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["September_RealFee"] = 0;
                                    }

                                    // As on the update path, September's flag goes into the
                                    // September_AllBalance column.
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        _dr["September_AllBalance"] = "Y";
                                    }

                                    _dr["September_Balance"] = Convert.ToDecimal(_dr["September_Fee"]) - Convert.ToDecimal(_dr["September_RealFee"]);
                                    break;

                                // New row first seen in October, built the same way.
                                case 10:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["October_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["October_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["October_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["October_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["October_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["October_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["October_AllBack"] = "Y";
                                    }

                                    _dr["October_Balance"] = Convert.ToDecimal(_dr["October_Fee"]) - Convert.ToDecimal(_dr["October_RealFee"]);
                                    break;

                                // New row first seen in November, built the same way.
                                case 11:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["November_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["November_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["November_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["November_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["November_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["November_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["November_AllBack"] = "Y";
                                    }

                                    _dr["November_Balance"] = Convert.ToDecimal(_dr["November_Fee"]) - Convert.ToDecimal(_dr["November_RealFee"]);
                                    break;

                                // New row first seen in December. Its earlier eleven months keep
                                // their initial values for the whole run, because no later pass
                                // revisits them.
                                case 12:
                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // USD 100 at a December rate of 7.8 gives December_Fee
                                            // 780 for the new row.
                                            _dr["December_Fee"] = Convert.ToDecimal(dr["AmountReceivable"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["December_Fee"] = dr["AmountReceivable"];
                                    }
                                    else
                                    {
                                        _dr["December_Fee"] = 0;
                                    }

                                    if (dr["CurrencyType"].ToString() == "USD")
                                    {
                                        if (da.Length > 0 && da[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            _dr["December_RealFee"] = Convert.ToDecimal(dr["ReceivedMoney"]) * Convert.ToDecimal(da[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (dr["CurrencyType"].ToString() == "HKD")
                                    {
                                        _dr["December_RealFee"] = dr["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        _dr["December_RealFee"] = 0;
                                    }

                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        _dr["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        _dr["December_AllBack"] = "Y";
                                    }

                                    _dr["December_Balance"] = Convert.ToDecimal(_dr["December_Fee"]) - Convert.ToDecimal(_dr["December_RealFee"]);
                                    break;
                            }

                            // Year totals for the new row sum all twelve months, so the untouched
                            // months' initial values must convert to decimal.
                            _dr["TotalFee"] = Convert.ToDecimal(_dr["January_Fee"]) + Convert.ToDecimal(_dr["February_Fee"]) +
                                Convert.ToDecimal(_dr["March_Fee"]) + Convert.ToDecimal(_dr["April_Fee"]) +
                                Convert.ToDecimal(_dr["May_Fee"]) + Convert.ToDecimal(_dr["June_Fee"]) +
                                Convert.ToDecimal(_dr["July_Fee"]) + Convert.ToDecimal(_dr["August_Fee"]) +
                                Convert.ToDecimal(_dr["September_Fee"]) + Convert.ToDecimal(_dr["October_Fee"]) +
                                Convert.ToDecimal(_dr["November_Fee"]) + Convert.ToDecimal(_dr["December_Fee"]);

                            _dr["TotalRealFee"] = Convert.ToDecimal(_dr["January_RealFee"]) + Convert.ToDecimal(_dr["February_RealFee"]) +
                                Convert.ToDecimal(_dr["March_RealFee"]) + Convert.ToDecimal(_dr["April_RealFee"]) +
                                Convert.ToDecimal(_dr["May_RealFee"]) + Convert.ToDecimal(_dr["June_RealFee"]) +
                                Convert.ToDecimal(_dr["July_RealFee"]) + Convert.ToDecimal(_dr["August_RealFee"]) +
                                Convert.ToDecimal(_dr["September_RealFee"]) + Convert.ToDecimal(_dr["October_RealFee"]) +
                                Convert.ToDecimal(_dr["November_RealFee"]) + Convert.ToDecimal(_dr["December_RealFee"]);

                            // For a row created in December with fee 780 and received 0,
                            // TotalBalance becomes 780.
                            _dr["TotalBalance"] = Convert.ToDecimal(_dr["TotalFee"]) - Convert.ToDecimal(_dr["TotalRealFee"]);

                            // Added after its totals are set, so the next record with this key
                            // finds a complete row through Select.
                            ds_OutExcel.T_OutExcelMonth_Info.Rows.Add(_dr);
                        }
                    }
                }
            }
            //将每月的统计包含近来
            ds_OutExcel.T_OutExcelMonth_ExchangeRate.Rows.Add(dr_Month);

            // dr_Month has just been added with every month's rate. Clear removes the rows of
            // every table in ds, including the rate rows, but keeps the tables, so the returned
            // set still holds an empty T_baseBalanceExchange_Rate beside the output tables.
            ds.Clear();
            // Merge brings the summary rows and the single rate row from the typed dataset into
            // ds, under their typed table names.
            ds.Merge(ds_OutExcel);

            // The caller reads T_OutExcelMonth_Info and T_OutExcelMonth_ExchangeRate from this set
            // by name. The rate table stays present but holds no rows.
            return ds;
        }
    }
}
