/*
 * Builds the RMB receivable-ageing export. It reads RMB receivable rows from a database view,
 * leaving out two operation types, and can limit them to one calendar year of TermOfPayment. A
 * first pass folds these rows into a typed table with twelve groups of month columns, keeping one
 * row per customer code, operation area and normalised operation type; it adds each source row's
 * receivable and received amounts into the month given by its TermOfPayment and recomputes
 * balances, fully-received flags and yearly totals. A second pass sums those rows again per
 * customer code and operation type only, keeps the first row of each group and deletes the rest.
 * The surviving rows are merged into a fresh DataSet and each customer code gets a leading
 * apostrophe before the DataSet is returned.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MODEL;
using MODEL.PublicControl;

namespace DAL
{
    public partial class DALBalanceFollow : CommonClass
    {
        /// <summary>
        /// 查询应收账款账龄(RMB)明细Excel
        /// </summary>
        public DataSet SelectOverdueAccountReceivableAge_RMBForExport(SelectPaginationParameter param)
        {
            // Result container handed back to the caller. It stays empty until the finished typed
            // tables are merged into it at the end, so nothing added to it earlier would survive
            // in a different shape.
            DataSet ds_BalanceResult = new DataSet();
            // Typed DataSet whose T_OutExcelMonth_Info1 table is the working accumulator for both
            // passes. Its column names (the month_Fee, month_RealFee, month_Balance,
            // month_TheirRange and month_AllBack groups plus the three totals) are used by name
            // throughout, so renaming a column there breaks every string lookup below at run time.
            DataSetBlanceOutExcel_HKD_RMB ds_Blance = new DataSetBlanceOutExcel_HKD_RMB();
            // StrSqlSelectCondition is treated as a bare year string, not as an SQL fragment. It
            // is turned into a date range before it reaches the query.
            string strYear = param.StrSqlSelectCondition;
            DataSet ds = new DataSet();
            // Base query: RMB rows only, with the "往来业务" and "异常" operation types excluded. Any
            // year condition is appended after the trailing space, so that space must stay.
            string strSql = "Select * from V_Balance_ReceivableInfo_Overdue_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常'  AND CurrencyType = 'RMB' ";
            // With a null condition no year filter is added and rows from every TermOfPayment
            // period are read. A non-null value that does not form a parseable date once "-01-01"
            // is appended makes Convert.ToDateTime throw before any query runs.
            if (param.StrSqlSelectCondition != null)
            {
                // Turns year Y into a half-open range: "Y-01-01" parsed and re-formatted with
                // "yyyy-01-01" gives Y-01-01 as the inclusive lower bound, and AddYears(1) gives
                // (Y+1)-01-01 as the exclusive upper bound. Every row therefore has a
                // TermOfPayment month of 1 to 12 within that single year, which is what lets the
                // month switch below bucket it unambiguously.
                strSql = strSql + " and  TermOfPayment >= '" + Convert.ToDateTime(strYear + "-01-01").ToString("yyyy-01-01") + "' AND TermOfPayment < '" + Convert.ToDateTime(strYear + "-01-01").AddYears(1).ToString("yyyy-01-01") + "'";
            }

            // The query reads from the "_Overdue_" view, but its result is stored under this
            // shorter table name. The row loop below fetches the table by the same literal, so the
            // two strings must stay identical.
            string[] tableNames = { "V_Balance_ReceivableInfo_ToExcel_HKD_RMB" };

            // ExecuteDataSet, inherited from CommonClass, runs the SQL; its result is merged into
            // the local ds so the rows can be read through ds.Tables by name.
            ds.Merge(this.ExecuteDataSet(strSql, tableNames[0]));

            // Each source row is either folded into an existing accumulator row or starts a new
            // one. Row order matters: the first row of a key supplies CustName, RowID and SaleMan,
            // and it decides the order of the TheirRange list.
            foreach (DataRow dr in ds.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
            {
                #region
                //应收月份
                int iMonth = 0;
                // A null or empty TermOfPayment leaves iMonth at 0. No switch case matches 0, so
                // such a row adds no amounts; it can still create an accumulator row that carries
                // only identity fields and totals.
                if (!String.IsNullOrEmpty(dr["TermOfPayment"].ToString()))
                {
                    // Only the month part is kept. With the year filter every month maps into the
                    // same year, but without it rows from different years that share a month land
                    // in the same bucket.
                    iMonth = Convert.ToDateTime(dr["TermOfPayment"].ToString()).Month;
                }

                string strOperationType = "";
                // Normalises the operation type into three buckets: the two listed values are kept
                // as they are, and every other value, empty included, is grouped as "陆运业务". The
                // same rule is repeated for new rows below, so both copies must change together.
                if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                {
                    strOperationType = dr["OperationType"].ToString();
                }
                else
                {
                    strOperationType = "陆运业务";
                }

                // Looks for the accumulator row of this customer code, operation area and
                // normalised type. A row is only added when this Select finds nothing, so at most
                // one row matches and index 0 is that row.
                DataRow[] drNewTotal = ds_Blance.T_OutExcelMonth_Info1.Select("CustCode = '" + dr["CustCode"].ToString() + "'AND OperationArea = '" + dr["OperationArea"].ToString() + "'AND OperationType = '" + strOperationType + "'");
                // Update path when the key already exists; otherwise the else branch creates the
                // row. Both paths write the same month columns, but the update path adds to
                // existing values, while the new path copies the source values straight in.
                if (drNewTotal.Length > 0)
                {
                    #region
                    //修改
                    switch (iMonth)
                    {
                        #region
                        // January bucket. The twelve cases below differ only in the month prefix
                        // of the column names, so any change to the accumulation rule has to be
                        // made in all twelve cases and again in the twelve new-row cases.
                        case 1:
                            // Adds this row's receivable to the month total. Example: January_Fee
                            // 100 plus AmountReceivable 50 gives 150. Convert.ToDecimal needs both
                            // values to be convertible, so a DBNull in either one throws here.
                            drNewTotal[0]["January_Fee"] = Convert.ToDecimal(drNewTotal[0]["January_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            // Builds a slash-separated list of the rows' TheirRange months in
                            // "yyyy-MM" form: an empty cell becomes just the new month, and a
                            // filled one gets "/" plus the new month appended. Duplicates are not
                            // removed, so two rows from the same month list that month twice.
                            drNewTotal[0]["January_TheirRange"] = (drNewTotal[0]["January_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["January_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            // Adds the received amount in the same way. Continuing the example:
                            // January_RealFee 40 plus ReceivedMoney 50 gives 90.
                            drNewTotal[0]["January_RealFee"] = Convert.ToDecimal(drNewTotal[0]["January_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            // The balance is recomputed from the two cumulative columns rather
                            // than incremented, so it always equals Fee minus RealFee. In the
                            // example, 150 − 90 = 60.
                            drNewTotal[0]["January_Balance"] = Convert.ToDecimal(drNewTotal[0]["January_Fee"]) - Convert.ToDecimal(drNewTotal[0]["January_RealFee"]);
                            // A source IsAllback of "N", or an empty or DBNull value
                            // (DBNull.ToString() returns an empty string), makes the flag depend
                            // on the cumulative balance just computed. That result overwrites
                            // whatever earlier rows set.
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                // The flag is "Y" only when the whole month bucket nets to zero.
                                // In the example, a balance of 60 gives "N", while a later row
                                // bringing RealFee up to 150 would turn it into "Y".
                                if (Convert.ToDecimal(drNewTotal[0]["January_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["January_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["January_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                // Any other IsAllback value counts the row as fully received: the
                                // flag becomes "Y" unless it already reads "N", so an earlier open
                                // row keeps the bucket at "N". A later "N" or empty row can still
                                // change it back to "Y" through the balance check above once the
                                // cumulative balance reaches zero.
                                if (drNewTotal[0]["January_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["January_AllBack"] = "Y";
                                }
                            }
                            // break ends the case; nothing else in the month switch runs, and
                            // control goes straight to the total recomputation.
                            break;
                        #endregion
                        #region
                        // February uses the January rules on the February columns: add the fee,
                        // append the TheirRange month, add the received money, recompute the
                        // balance, then set the flag.
                        case 2:
                            drNewTotal[0]["February_Fee"] = Convert.ToDecimal(drNewTotal[0]["February_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["February_TheirRange"] = (drNewTotal[0]["February_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["February_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["February_RealFee"] = Convert.ToDecimal(drNewTotal[0]["February_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["February_Balance"] = Convert.ToDecimal(drNewTotal[0]["February_Fee"]) - Convert.ToDecimal(drNewTotal[0]["February_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["February_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["February_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["February_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["February_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["February_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // March follows the same accumulate-then-flag order. The balance line has
                        // to stay after both additions, or the flag would be decided on a stale
                        // balance.
                        case 3:
                            drNewTotal[0]["March_Fee"] = Convert.ToDecimal(drNewTotal[0]["March_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["March_TheirRange"] = (drNewTotal[0]["March_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["March_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["March_RealFee"] = Convert.ToDecimal(drNewTotal[0]["March_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["March_Balance"] = Convert.ToDecimal(drNewTotal[0]["March_Fee"]) - Convert.ToDecimal(drNewTotal[0]["March_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["March_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["March_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["March_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["March_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["March_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // April follows the same rules. The order within the case is what matters:
                        // the flag check reads April_Balance, which is valid only after Fee and
                        // RealFee have both been updated.
                        case 4:
                            drNewTotal[0]["April_Fee"] = Convert.ToDecimal(drNewTotal[0]["April_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["April_TheirRange"] = (drNewTotal[0]["April_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["April_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["April_RealFee"] = Convert.ToDecimal(drNewTotal[0]["April_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["April_Balance"] = Convert.ToDecimal(drNewTotal[0]["April_Fee"]) - Convert.ToDecimal(drNewTotal[0]["April_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["April_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["April_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["April_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["April_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["April_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // May bucket, with the same update rules as the earlier months.
                        case 5:
                            drNewTotal[0]["May_Fee"] = Convert.ToDecimal(drNewTotal[0]["May_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["May_TheirRange"] = (drNewTotal[0]["May_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["May_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["May_RealFee"] = Convert.ToDecimal(drNewTotal[0]["May_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["May_Balance"] = Convert.ToDecimal(drNewTotal[0]["May_Fee"]) - Convert.ToDecimal(drNewTotal[0]["May_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["May_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["May_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["May_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["May_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["May_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // June bucket, with the same update rules.
                        case 6:
                            drNewTotal[0]["June_Fee"] = Convert.ToDecimal(drNewTotal[0]["June_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["June_TheirRange"] = (drNewTotal[0]["June_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["June_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["June_RealFee"] = Convert.ToDecimal(drNewTotal[0]["June_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["June_Balance"] = Convert.ToDecimal(drNewTotal[0]["June_Fee"]) - Convert.ToDecimal(drNewTotal[0]["June_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["June_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["June_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["June_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["June_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["June_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // July bucket, with the same update rules.
                        case 7:
                            drNewTotal[0]["July_Fee"] = Convert.ToDecimal(drNewTotal[0]["July_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["July_TheirRange"] = (drNewTotal[0]["July_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["July_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["July_RealFee"] = Convert.ToDecimal(drNewTotal[0]["July_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["July_Balance"] = Convert.ToDecimal(drNewTotal[0]["July_Fee"]) - Convert.ToDecimal(drNewTotal[0]["July_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["July_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["July_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["July_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["July_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["July_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // August bucket, with the same update rules.
                        case 8:
                            drNewTotal[0]["August_Fee"] = Convert.ToDecimal(drNewTotal[0]["August_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["August_TheirRange"] = (drNewTotal[0]["August_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["August_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["August_RealFee"] = Convert.ToDecimal(drNewTotal[0]["August_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["August_Balance"] = Convert.ToDecimal(drNewTotal[0]["August_Fee"]) - Convert.ToDecimal(drNewTotal[0]["August_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["August_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["August_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["August_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["August_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["August_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // September bucket. Its amounts go into the September_Fee,
                        // September_RealFee and September_Balance columns like the other months.
                        case 9:
                            drNewTotal[0]["September_Fee"] = Convert.ToDecimal(drNewTotal[0]["September_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["September_TheirRange"] = (drNewTotal[0]["September_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["September_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["September_RealFee"] = Convert.ToDecimal(drNewTotal[0]["September_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["September_Balance"] = Convert.ToDecimal(drNewTotal[0]["September_Fee"]) - Convert.ToDecimal(drNewTotal[0]["September_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["September_Balance"].ToString()) == 0)
                                {
                                    // For September the flag is read and written in the
                                    // September_AllBalance column, here and in the new-row path,
                                    // so both paths use the same column for this month.
                                    drNewTotal[0]["September_AllBalance"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["September_AllBalance"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["September_AllBalance"].ToString() != "N")
                                {
                                    drNewTotal[0]["September_AllBalance"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // October bucket, with the same update rules.
                        case 10:
                            drNewTotal[0]["October_Fee"] = Convert.ToDecimal(drNewTotal[0]["October_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["October_TheirRange"] = (drNewTotal[0]["October_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["October_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["October_RealFee"] = Convert.ToDecimal(drNewTotal[0]["October_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["October_Balance"] = Convert.ToDecimal(drNewTotal[0]["October_Fee"]) - Convert.ToDecimal(drNewTotal[0]["October_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["October_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["October_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["October_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["October_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["October_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // November bucket, with the same update rules.
                        case 11:
                            drNewTotal[0]["November_Fee"] = Convert.ToDecimal(drNewTotal[0]["November_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["November_TheirRange"] = (drNewTotal[0]["November_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["November_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["November_RealFee"] = Convert.ToDecimal(drNewTotal[0]["November_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["November_Balance"] = Convert.ToDecimal(drNewTotal[0]["November_Fee"]) - Convert.ToDecimal(drNewTotal[0]["November_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["November_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["November_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["November_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["November_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["November_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                        #region
                        // December bucket, with the same update rules as January.
                        case 12:
                            drNewTotal[0]["December_Fee"] = Convert.ToDecimal(drNewTotal[0]["December_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                            drNewTotal[0]["December_TheirRange"] = (drNewTotal[0]["December_TheirRange"].ToString() == "" ? "" : drNewTotal[0]["December_TheirRange"].ToString() + "/") + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            drNewTotal[0]["December_RealFee"] = Convert.ToDecimal(drNewTotal[0]["December_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                            drNewTotal[0]["December_Balance"] = Convert.ToDecimal(drNewTotal[0]["December_Fee"]) - Convert.ToDecimal(drNewTotal[0]["December_RealFee"]);
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(drNewTotal[0]["December_Balance"].ToString()) == 0)
                                {
                                    drNewTotal[0]["December_AllBack"] = "Y";
                                }
                                else
                                {
                                    drNewTotal[0]["December_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                if (drNewTotal[0]["December_AllBack"].ToString() != "N")
                                {
                                    drNewTotal[0]["December_AllBack"] = "Y";
                                }
                            }
                            break;
                        #endregion
                    }
                    #endregion

                    // TotalFee is re-summed from all twelve month columns after every update
                    // rather than incremented. That way it stays equal to the month sum whichever
                    // month changed, and it also stays equal when iMonth was 0 and no month
                    // changed at all.
                    drNewTotal[0]["TotalFee"] = Convert.ToDecimal(drNewTotal[0]["January_Fee"]) + Convert.ToDecimal(drNewTotal[0]["February_Fee"]) +
                        Convert.ToDecimal(drNewTotal[0]["March_Fee"]) + Convert.ToDecimal(drNewTotal[0]["April_Fee"]) + Convert.ToDecimal(drNewTotal[0]["May_Fee"]) + Convert.ToDecimal(drNewTotal[0]["June_Fee"]) + Convert.ToDecimal(drNewTotal[0]["July_Fee"])
                        + Convert.ToDecimal(drNewTotal[0]["August_Fee"]) + Convert.ToDecimal(drNewTotal[0]["September_Fee"]) + Convert.ToDecimal(drNewTotal[0]["October_Fee"])
                        + Convert.ToDecimal(drNewTotal[0]["November_Fee"]) + Convert.ToDecimal(drNewTotal[0]["December_Fee"]);

                    // TotalRealFee is re-summed from the twelve RealFee columns in the same way.
                    drNewTotal[0]["TotalRealFee"] = Convert.ToDecimal(drNewTotal[0]["January_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["February_RealFee"]) +
                        Convert.ToDecimal(drNewTotal[0]["March_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["April_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["May_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["June_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["July_RealFee"])
                        + Convert.ToDecimal(drNewTotal[0]["August_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["September_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["October_RealFee"])
                        + Convert.ToDecimal(drNewTotal[0]["November_RealFee"]) + Convert.ToDecimal(drNewTotal[0]["December_RealFee"]);

                    // TotalBalance comes from the two totals, so it equals the sum of the twelve
                    // month balances. Example: totals 150 and 90 give 60.
                    drNewTotal[0]["TotalBalance"] = Convert.ToDecimal(drNewTotal[0]["TotalFee"]) - Convert.ToDecimal(drNewTotal[0]["TotalRealFee"]);

                }
                else
                {
                    #region NEW
                    // NewRow only creates a detached row with the table's schema. It joins the
                    // table, and becomes findable by the Select above, only when Rows.Add runs at
                    // the end of this branch.
                    DataRow dr_Info1 = ds_Blance.T_OutExcelMonth_Info1.NewRow();
                    dr_Info1["CustCode"] = dr["CustCode"];
                    dr_Info1["CustName"] = dr["CustName"];
                    // RowID comes from the first source row of this key. The second pass uses it
                    // to tell the surviving row apart from the rows it deletes, so it has to be
                    // numeric and distinct between accumulator rows.
                    dr_Info1["RowID"] = dr["RowID"];
                    // Same three-bucket normalisation as strOperationType above; both must produce
                    // the same value or the lookup would miss this row and create duplicates.
                    if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                    {
                        dr_Info1["OperationType"] = dr["OperationType"];
                    }
                    else
                    {
                        dr_Info1["OperationType"] = "陆运业务";
                    }
                    // OperationArea is part of the first-pass key only. After the second pass
                    // merges areas, the surviving row keeps whatever area its first row had.
                    dr_Info1["OperationArea"] = dr["OperationArea"];
                    // The source column is SalesMan and the target column is SaleMan; both names
                    // are used exactly as spelled.
                    dr_Info1["SaleMan"] = dr["SalesMan"];
                    // iMonth picks which month group receives this row's values; for 0 no case
                    // runs and only the identity fields and totals are filled.
                    switch (iMonth)
                    {
                        #region
                        // January in the new-row path: the values are copied rather than added,
                        // because there is nothing to accumulate yet.
                        case 1:
                            // The source value is assigned as it is, so a DBNull receivable stays
                            // DBNull here and only fails later when it is converted for the
                            // balance.
                            dr_Info1["January_Fee"] = dr["AmountReceivable"];
                            // The first TheirRange entry has no leading slash. Later rows append
                            // "/month" through the update path.
                            dr_Info1["January_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["January_RealFee"] = dr["ReceivedMoney"];
                            // Balance of a single source row. Example: receivable 80, received 80
                            // gives 0.
                            dr_Info1["January_Balance"] = Convert.ToDecimal(dr_Info1["January_Fee"]) - Convert.ToDecimal(dr_Info1["January_RealFee"]);

                            // With IsAllback "N" or empty the flag follows the balance. In the
                            // example the balance of 0 gives "Y".
                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["January_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["January_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["January_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                // Any other IsAllback value sets "Y" directly, because a new row
                                // has no earlier "N" that could override it.
                                dr_Info1["January_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // February in the new-row path, with the same copy rules as January.
                        case 2:
                            dr_Info1["February_Fee"] = dr["AmountReceivable"];
                            dr_Info1["February_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["February_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["February_Balance"] = Convert.ToDecimal(dr_Info1["February_Fee"]) - Convert.ToDecimal(dr_Info1["February_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["February_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["February_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["February_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["February_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // March in the new-row path, with the same copy rules.
                        case 3:
                            dr_Info1["March_Fee"] = dr["AmountReceivable"];
                            dr_Info1["March_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["March_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["March_Balance"] = Convert.ToDecimal(dr_Info1["March_Fee"]) - Convert.ToDecimal(dr_Info1["March_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["March_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["March_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["March_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["March_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // April in the new-row path, with the same copy rules.
                        case 4:
                            dr_Info1["April_Fee"] = dr["AmountReceivable"];
                            dr_Info1["April_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["April_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["April_Balance"] = Convert.ToDecimal(dr_Info1["April_Fee"]) - Convert.ToDecimal(dr_Info1["April_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["April_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["April_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["April_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["April_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // May in the new-row path, with the same copy rules.
                        case 5:
                            dr_Info1["May_Fee"] = dr["AmountReceivable"];
                            dr_Info1["May_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["May_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["May_Balance"] = Convert.ToDecimal(dr_Info1["May_Fee"]) - Convert.ToDecimal(dr_Info1["May_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["May_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["May_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["May_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["May_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // June in the new-row path, with the same copy rules.
                        case 6:
                            dr_Info1["June_Fee"] = dr["AmountReceivable"];
                            dr_Info1["June_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["June_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["June_Balance"] = Convert.ToDecimal(dr_Info1["June_Fee"]) - Convert.ToDecimal(dr_Info1["June_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["June_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["June_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["June_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["June_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // July in the new-row path, with the same copy rules.
                        case 7:
                            dr_Info1["July_Fee"] = dr["AmountReceivable"];
                            dr_Info1["July_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["July_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["July_Balance"] = Convert.ToDecimal(dr_Info1["July_Fee"]) - Convert.ToDecimal(dr_Info1["July_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["July_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["July_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["July_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["July_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // August in the new-row path, with the same copy rules.
                        case 8:
                            dr_Info1["August_Fee"] = dr["AmountReceivable"];
                            dr_Info1["August_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["August_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["August_Balance"] = Convert.ToDecimal(dr_Info1["August_Fee"]) - Convert.ToDecimal(dr_Info1["August_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["August_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["August_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["August_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["August_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // September in the new-row path; the amounts go into the September columns
                        // like any other month.
                        case 9:
                            dr_Info1["September_Fee"] = dr["AmountReceivable"];
                            dr_Info1["September_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["September_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["September_Balance"] = Convert.ToDecimal(dr_Info1["September_Fee"]) - Convert.ToDecimal(dr_Info1["September_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["September_Balance"].ToString()) == 0)
                                {
                                    // The flag goes into September_AllBalance, the same column the
                                    // update path reads and writes for September.
                                    dr_Info1["September_AllBalance"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["September_AllBalance"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["September_AllBalance"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // October in the new-row path, with the same copy rules.
                        case 10:
                            dr_Info1["October_Fee"] = dr["AmountReceivable"];
                            dr_Info1["October_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["October_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["October_Balance"] = Convert.ToDecimal(dr_Info1["October_Fee"]) - Convert.ToDecimal(dr_Info1["October_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["October_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["October_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["October_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["October_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // November in the new-row path, with the same copy rules.
                        case 11:
                            dr_Info1["November_Fee"] = dr["AmountReceivable"];
                            dr_Info1["November_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["November_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["November_Balance"] = Convert.ToDecimal(dr_Info1["November_Fee"]) - Convert.ToDecimal(dr_Info1["November_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["November_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["November_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["November_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["November_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                        #region
                        // December in the new-row path, with the same copy rules.
                        case 12:
                            dr_Info1["December_Fee"] = dr["AmountReceivable"];
                            dr_Info1["December_TheirRange"] = Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM");
                            dr_Info1["December_RealFee"] = dr["ReceivedMoney"];
                            dr_Info1["December_Balance"] = Convert.ToDecimal(dr_Info1["December_Fee"]) - Convert.ToDecimal(dr_Info1["December_RealFee"]);

                            if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                            {
                                if (Convert.ToDecimal(dr_Info1["December_Balance"].ToString()) == 0)
                                {
                                    dr_Info1["December_AllBack"] = "Y";
                                }
                                else
                                {
                                    dr_Info1["December_AllBack"] = "N";
                                }
                            }
                            else
                            {
                                dr_Info1["December_AllBack"] = "Y";
                            }
                            break;
                        #endregion
                    }

                    // This sum reads all twelve Fee columns, although the switch set at most one
                    // of them. Convert.ToDecimal throws on DBNull, so the month columns left unset
                    // here must receive convertible default values from the typed table's
                    // definition.
                    dr_Info1["TotalFee"] = Convert.ToDecimal(dr_Info1["January_Fee"]) + Convert.ToDecimal(dr_Info1["February_Fee"]) +
                        Convert.ToDecimal(dr_Info1["March_Fee"]) + Convert.ToDecimal(dr_Info1["April_Fee"]) + Convert.ToDecimal(dr_Info1["May_Fee"]) + Convert.ToDecimal(dr_Info1["June_Fee"]) + Convert.ToDecimal(dr_Info1["July_Fee"])
                        + Convert.ToDecimal(dr_Info1["August_Fee"]) + Convert.ToDecimal(dr_Info1["September_Fee"]) + Convert.ToDecimal(dr_Info1["October_Fee"])
                        + Convert.ToDecimal(dr_Info1["November_Fee"]) + Convert.ToDecimal(dr_Info1["December_Fee"]);

                    // TotalRealFee is built from the twelve RealFee columns under the same
                    // condition.
                    dr_Info1["TotalRealFee"] = Convert.ToDecimal(dr_Info1["January_RealFee"]) + Convert.ToDecimal(dr_Info1["February_RealFee"]) +
                        Convert.ToDecimal(dr_Info1["March_RealFee"]) + Convert.ToDecimal(dr_Info1["April_RealFee"]) + Convert.ToDecimal(dr_Info1["May_RealFee"]) + Convert.ToDecimal(dr_Info1["June_RealFee"]) + Convert.ToDecimal(dr_Info1["July_RealFee"])
                        + Convert.ToDecimal(dr_Info1["August_RealFee"]) + Convert.ToDecimal(dr_Info1["September_RealFee"]) + Convert.ToDecimal(dr_Info1["October_RealFee"])
                        + Convert.ToDecimal(dr_Info1["November_RealFee"]) + Convert.ToDecimal(dr_Info1["December_RealFee"]);

                    // TotalBalance is the difference of the two totals just computed.
                    dr_Info1["TotalBalance"] = Convert.ToDecimal(dr_Info1["TotalFee"]) - Convert.ToDecimal(dr_Info1["TotalRealFee"]);

                    // Once it is added, later source rows with the same key find this row through
                    // the Select and take the update path instead.
                    ds_Blance.T_OutExcelMonth_Info1.Rows.Add(dr_Info1);
                    #endregion
                }
                #endregion
            }

            #region
            //对相同的条目统计同一行 
            ds_BalanceResult.Clear();
            // AcceptChanges commits the first pass, so the Delete calls below mark these rows as
            // deleted. The final AcceptChanges then removes them from the table.
            ds_Blance.T_OutExcelMonth_Info1.AcceptChanges();
            // Keys already merged in this pass: customer code concatenated with the trimmed
            // operation type. Operation area is deliberately not part of the key.
            List<string> IsExist = new List<string>();
            // Comma-separated list of RowIDs to delete, seeded with "-1" so the IN list below is
            // never empty even when there is nothing to merge.
            string strTotalDeleteRow = "-1";
            // Values are written into rows while iterating, but no rows are added or removed
            // inside the loop; deletion is deferred until after it, which keeps the enumeration
            // valid.
            foreach (DataRow dr in ds_Blance.T_OutExcelMonth_Info1.Rows)
            {
                // A later row of a key that was already handled is skipped. Its values were
                // already counted into the first row of that key, and it is on the delete list.
                if (IsExist.IndexOf(dr["CustCode"].ToString() + dr["OperationType"].ToString().Trim()) != -1)
                {
                    continue;
                }

                IsExist.Add(dr["CustCode"].ToString() + dr["OperationType"].ToString().Trim());

                // The filter spans every operation area for this customer and type. The first row
                // met in table order therefore becomes the group's single surviving row.
                string strSelectCondition = "CustCode = '" + dr["CustCode"].ToString() + "' and OperationType = '" + dr["OperationType"].ToString().Trim() + "'";

                // Compute sums the column over all rows that match the filter, this row included,
                // before its own value is overwritten. Example: rows with January_Fee 100 and 50
                // give 150 in the first row. If all matching values were DBNull the sum would be
                // DBNull.
                dr["January_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(January_Fee)", strSelectCondition);
                dr["February_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(February_Fee)", strSelectCondition);
                dr["March_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(March_Fee)", strSelectCondition);
                dr["April_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(April_Fee)", strSelectCondition);
                dr["May_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(May_Fee)", strSelectCondition);
                dr["June_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(June_Fee)", strSelectCondition);
                dr["July_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(July_Fee)", strSelectCondition);
                dr["August_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(August_Fee)", strSelectCondition);
                dr["September_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(September_Fee)", strSelectCondition);
                dr["October_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(October_Fee)", strSelectCondition);
                dr["November_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(November_Fee)", strSelectCondition);
                dr["December_Fee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(December_Fee)", strSelectCondition);

                // Received amounts are re-summed per group in the same way as the fees.
                dr["January_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(January_RealFee)", strSelectCondition);
                dr["February_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(February_RealFee)", strSelectCondition);
                dr["March_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(March_RealFee)", strSelectCondition);
                dr["April_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(April_RealFee)", strSelectCondition);
                dr["May_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(May_RealFee)", strSelectCondition);
                dr["June_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(June_RealFee)", strSelectCondition);
                dr["July_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(July_RealFee)", strSelectCondition);
                dr["August_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(August_RealFee)", strSelectCondition);
                dr["September_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(September_RealFee)", strSelectCondition);
                dr["October_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(October_RealFee)", strSelectCondition);
                dr["November_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(November_RealFee)", strSelectCondition);
                dr["December_RealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(December_RealFee)", strSelectCondition);

                // Month balances are summed rather than recomputed from Fee minus RealFee. Because
                // each row's balance already equals its Fee minus RealFee, the result is the same.
                dr["January_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(January_Balance)", strSelectCondition);
                dr["February_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(February_Balance)", strSelectCondition);
                dr["March_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(March_Balance)", strSelectCondition);
                dr["April_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(April_Balance)", strSelectCondition);
                dr["May_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(May_Balance)", strSelectCondition);
                dr["June_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(June_Balance)", strSelectCondition);
                dr["July_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(July_Balance)", strSelectCondition);
                dr["August_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(August_Balance)", strSelectCondition);
                dr["September_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(September_Balance)", strSelectCondition);
                dr["October_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(October_Balance)", strSelectCondition);
                dr["November_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(November_Balance)", strSelectCondition);
                dr["December_Balance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(December_Balance)", strSelectCondition);

                // The yearly totals are summed over the group too. TheirRange lists and the month
                // flags are not merged, so the survivor keeps only its own values for them.
                dr["TotalFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(TotalFee)", strSelectCondition);
                dr["TotalRealFee"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(TotalRealFee)", strSelectCondition);
                dr["TotalBalance"] = ds_Blance.T_OutExcelMonth_Info1.Compute("sum(TotalBalance)", strSelectCondition);

                // Selects the other rows of the same group by excluding this row's RowID. RowID is
                // compared without quotes, so it must be numeric.
                DataRow[] drTotalDelete = ds_Blance.T_OutExcelMonth_Info1.Select(strSelectCondition + " and RowID <> " + dr["RowID"].ToString().Trim());
                foreach (DataRow drdelete in drTotalDelete)
                    strTotalDeleteRow += "," + drdelete["RowID"].ToString();
            }
            // Each row whose RowID was collected is marked deleted in one pass. The "-1" seed
            // keeps the IN clause valid even when no other RowIDs were added.
            DataRow[] drdelete1 = ds_Blance.T_OutExcelMonth_Info1.Select("RowID in (" + strTotalDeleteRow + ")");
            foreach (DataRow dr in drdelete1)
                dr.Delete();
            // After this AcceptChanges the deleted rows are physically removed, so the merge below
            // copies only the surviving rows.
            ds_Blance.T_OutExcelMonth_Info1.AcceptChanges();
            #endregion

            // Merge copies the typed DataSet's tables, with their schema and rows, into the empty
            // result set, which until now held nothing.
            ds_BalanceResult.Merge(ds_Blance);

            // This step runs only after every Select and Compute filter on CustCode has finished,
            // because those filters compare the unprefixed code.
            foreach (DataRow dr in ds_BalanceResult.Tables["T_OutExcelMonth_Info1"].Rows)
            {
                // Every CustCode in the returned table gets a leading apostrophe. A spreadsheet
                // treats a leading apostrophe as a marker that keeps the cell as text.
                dr["CustCode"] = "'" + dr["CustCode"].ToString();
            }

            // The returned set holds T_OutExcelMonth_Info1 with one row per customer code and
            // operation type, plus any other tables that the typed DataSet defines.
            return ds_BalanceResult;
        }
    }
}
