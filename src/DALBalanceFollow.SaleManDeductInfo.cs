/*
 * Builds a per-salesman deduction report. It runs the P_BalanceSaleManDeductInfo procedure,
 * converts each receivable row to 人民币 with the T_baseBalanceExchange_Rate table, and copies the
 * rows into the typed V_BalanceSaleManDeductInfo table. Consecutive rows with the same SalesMan
 * form one group: the group's first row carries the area, the salesman and the "业务员" type, and a
 * "合计" row with the group's sums follows the group. A second pass then totals each salesman's
 * converted AmountReceivable into TotalFee on that salesman's first row.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    /// <summary>
    /// 结算后续
    /// </summary>
    public partial class DALBalanceFollow : CommonClass
    {
        /// <summary>
        /// Only param.ExtendedProperties is read, for Month, SalesMan and OperationArea. The method
        /// returns a new DataSet that holds a copy of the filled report table.
        /// </summary>
        public DataSet SelectSelaManDeductInfo(MODEL.PublicControl.SelectPaginationParameter param)
        {
            DataSet ds = new DataSet();
            DataSet result_ds = new DataSet();
            MODEL.DataSetBalanceReceivableFollow myds = new MODEL.DataSetBalanceReceivableFollow();
            // Every row gets TempSalesMan, including the "合计" rows whose SalesMan stays empty, so
            // the second pass can find a group's rows by it. The column is added only when the
            // typed table lacks it.
            if (!myds.V_BalanceSaleManDeductInfo.Columns.Contains("TempSalesMan"))
            {
                myds.V_BalanceSaleManDeductInfo.Columns.Add("TempSalesMan");
            }
            SqlCommand commandT = new SqlCommand();
            // Single quotes in each filter value are doubled before the value goes inside the
            // quoted procedure arguments, so a value such as a'b is passed as a''b.
            string sqlStr = string.Format("exec [P_BalanceSaleManDeductInfo] @Month='{0}',@SalesMan='{1}',@OperationArea='{2}'",
                Convert.ToString(param.ExtendedProperties["Month"]).Replace("'", "''"),
                Convert.ToString(param.ExtendedProperties["SalesMan"]).Replace("'", "''"),
                Convert.ToString(param.ExtendedProperties["OperationArea"]).Replace("'", "''"));
            commandT.CommandText = sqlStr;
            commandT.CommandType = CommandType.Text;
            string[] cmdSqlQuerySentence ={ "V_BalanceSaleManDeductInfo" };
            ds.Merge(ExecuteDataSet(sqlStr, "V_BalanceSaleManDeductInfo"));

            // The whole rate table is loaded once, and each detail row is matched against it in
            // memory below.
            sqlStr = " select Contract_Currency,Balance_Currency,Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate";
            commandT.CommandText = sqlStr;
            commandT.CommandType = CommandType.Text;
            string[] cmdSqlQuer ={ "T_baseBalanceExchange_Rate" };
            ds.Merge(ExecuteDataSet(sqlStr, "T_baseBalanceExchange_Rate"));

            // These are the running totals of the current salesman group: weightsum, Amounts
            // (converted AmountReceivable), Amount (converted AmountReceivable_DeductScale) and
            // cinsum. They are reset each time a "合计" row is written.
            decimal Exchange = 0;
            decimal Excange_Count = 0;
            decimal Rate_amount = 0;
            decimal Rate_amounts = 0;
            decimal weightsum = 0;
            decimal Amount = 0;
            decimal Amounts = 0;
            decimal cinsum = 0;

            // i starts at 1 and grows by one for each group started, so i != 1 means an earlier
            // group exists and its "合计" row must be written first. sk holds the SalesMan of the
            // previous row.
            int i = 1;
            string sk = "";
            foreach (DataRow dr in ds.Tables["V_BalanceSaleManDeductInfo"].Rows)
            {
                DataRow drs = myds.V_BalanceSaleManDeductInfo.NewRow();
                // Grouping depends on row order, so a salesman whose rows are not adjacent
                // produces two groups, each with its own "合计" row.
                if (sk != dr["SalesMan"].ToString())
                {
                    drs["OperationArea"] = dr["OperationArea"];
                    drs["SalesMan"] = dr["SalesMan"];
                    drs["SaleManType"] = "业务员";
                    if (i != 1)
                    {
                        DataRow dr2 = myds.V_BalanceSaleManDeductInfo.NewRow();
                        dr2["TempSalesMan"] = sk;
                        dr2["SaleManType"] = "合计";
                        dr2["Weight"] = weightsum;
                        dr2["AmountReceivable"] = Amounts;
                        dr2["AmountReceivable_DeductScale"] = Amount;
                        dr2["cinSum"] = cinsum;
                        myds.V_BalanceSaleManDeductInfo.Rows.Add(dr2);
                        weightsum = 0;
                        Amounts = 0;
                        Amount = 0;
                        cinsum = 0;
                    }
                    i++;
                }
                drs["Cust_Code"] = dr["Cust_Code"];
                drs["Cust_Name"] = dr["Cust_Name_Short"];
                drs["SendDate"] = dr["SendDate"];
                drs["OperationType"] = dr["OperationType"];
                drs["Weight"] = dr["Weight"];
                drs["DeductScale"] = dr["DeductScale"];
                drs["OperationTypeCode"] = dr["OperationTypeCode"];
                // The coefficient is shown as a percentage with two decimals, so 0.035 becomes
                // 3.50. The raw value is still used for the commission below.
                drs["SevicetypeCinCoefficient"] = Math.Round(Convert.ToDecimal(dr["SevicetypeCinCoefficient"]) * 100, 2);
                drs["cinSum"] = dr["cinSum"];

                // Rates are matched on the contract currency name, 人民币 as the balance currency,
                // and the month of TheirRange formatted as yyyy-MM. The first match wins, and no
                // match leaves Exchange at 0.
                if (!dr["Currency_Type_Name"].ToString().Equals("人民币"))
                {
                    DataRow[] rows = ds.Tables["T_baseBalanceExchange_Rate"].Select(
                        "Contract_Currency = '" + dr["Currency_Type_Name"].ToString() + "' AND Balance_Currency = '人民币' and Rate_Date = '" + Convert.ToDateTime(dr["TheirRange"]).ToString("yyyy-MM") + "'");
                    if (rows.Length > 0)
                    {
                        Exchange = Convert.ToDecimal(rows[0]["Exchange_Rate"]);
                    }
                    else
                    {
                        Exchange = 0;
                    }
                }
                else
                {
                    Exchange = 1;
                }
                // Worked example: AmountReceivable 1000, AmountReceivable_DeductScale 50, rate 7.1
                // and coefficient 0.03 give 7100.00, 355.00 and a commission of 0.03 × 355.00 =
                // 10.65. Each value is rounded to two places.
                Rate_amount = Convert.ToDecimal(dr["AmountReceivable"]) * Exchange;
                Rate_amount = Math.Round(Rate_amount, 2);
                Rate_amounts = Convert.ToDecimal(dr["AmountReceivable_DeductScale"]) * Exchange;
                Rate_amounts = Math.Round(Rate_amounts, 2);
                Excange_Count = Convert.ToDecimal(dr["SevicetypeCinCoefficient"]) * Rate_amounts;
                Excange_Count = Math.Round(Excange_Count, 2);
                // With Exchange at 0 the converted amounts are 0, so a row without a rate adds
                // nothing to cinsum. Its Weight is still summed below.
                cinsum += Excange_Count;

                if (dr["Weight"].ToString() != "")
                {
                    weightsum += Convert.ToDecimal(dr["Weight"]);
                }
                // A row without a rate shows "未找到汇率" in both amount columns and keeps the
                // procedure's own cinSum. Such rows are left out of Amounts and Amount.
                if (Exchange != 0)
                {
                    drs["AmountReceivable"] = Rate_amount.ToString();
                    drs["AmountReceivable_DeductScale"] = Rate_amounts;
                    drs["cinSum"] = Excange_Count;
                    Amounts += Convert.ToDecimal(drs["AmountReceivable"]);
                    Amount += Convert.ToDecimal(drs["AmountReceivable_DeductScale"]);
                }
                else
                {
                    drs["AmountReceivable"] = "未找到汇率";
                    drs["AmountReceivable_DeductScale"] = "未找到汇率";
                }

                drs["CurrencyType"] = dr["CurrencyType"];
                drs["TheirRange"] = dr["TheirRange"];
                drs["Cust_Name_Short"] = dr["Cust_Name_Short"];
                drs["TempSalesMan"] = dr["SalesMan"];
                myds.V_BalanceSaleManDeductInfo.Rows.Add(drs);
                sk = dr["SalesMan"].ToString();
            }
            // The last group's "合计" row is written after the loop. When the procedure returns no
            // rows, this still adds one "合计" row with an empty TempSalesMan and zero sums.
            DataRow drc = myds.V_BalanceSaleManDeductInfo.NewRow();
            drc["TempSalesMan"] = sk;
            drc["SaleManType"] = "合计";
            drc["Weight"] = weightsum;
            drc["AmountReceivable"] = Amounts;
            drc["AmountReceivable_DeductScale"] = Amount;
            drc["cinSum"] = cinsum;
            myds.V_BalanceSaleManDeductInfo.Rows.Add(drc);
            weightsum = 0;
            Amounts = 0;
            Amount = 0;
            sk = "";
            Rate_amount = 0;
            // Second pass. On the first detail row of each TempSalesMan run, it sums
            // AmountReceivable over all of that salesman's rows whose SaleManType is "业务员" or
            // null, which excludes the "合计" rows. Text values of "未找到汇率" are skipped.
            foreach (DataRow drr in myds.V_BalanceSaleManDeductInfo.Rows)
            {
                if (drr["SaleManType"].ToString() == "合计")
                { }
                else
                {
                    if (sk != drr["TempSalesMan"].ToString())
                    {
                        Rate_amount = 0;
                        DataRow[] rows = myds.V_BalanceSaleManDeductInfo.Select("TempSalesMan = '" + drr["TempSalesMan"].ToString() + "'AND (SaleManType = '业务员' OR SaleManType is null)");
                        foreach (DataRow row in rows)
                        {
                            if (!row["AmountReceivable"].ToString().Contains("未找到汇率"))
                            {
                                Rate_amount += Convert.ToDecimal(row["AmountReceivable"]);
                            }
                        }
                        sk = drr["TempSalesMan"].ToString();
                        // Only group header rows have SalesMan set, so this finds the first header
                        // of that salesman. A salesman split into several runs gets the same sum
                        // written to that header once per run.
                        DataRow[] rows1 = myds.V_BalanceSaleManDeductInfo.Select("SalesMan = '" + sk + "'");
                        if (rows1.Length > 0)
                        {
                            rows1[0]["TotalFee"] = Rate_amount;
                        }
                    }
                }

            }
            // Merge copies the report table into result_ds, which is what the caller receives.
            result_ds.Merge(myds.V_BalanceSaleManDeductInfo);
            return result_ds;
        }
    }
}
