/*
 * Builds a monthly table of RMB receivables for a spreadsheet export, for the twelve months of the
 * year passed in. For each month it queries a database view and folds the rows into one output row
 * per customer code, operation area and operation type (after the type is mapped). Each output row
 * gets that month's Fee, RealFee, Balance and Y/N flag columns, and its yearly totals are rebuilt
 * after every change. A second pass over the same typed table sums each customer and operation
 * type group into its first row, then deletes the group's other rows by RowID. Customer codes get
 * a leading single quote only after all grouping is done, just before the data set is returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace DAL
{
    public partial class DALBalanceFollow:CommonClass
    {
        #region 应收账款明细(EXCEL) (CustName,CustCode,RowID,OperationType,SaleManID,OperationArea,SaleMan,AmountReceivable,ReceivedMoney,IsAllback)    
        /// <summary>    
        /// 应收账款明细(导出Excel)    
        /// </summary>    
        public DataSet SelectAccountReceivableAge_RMBForExport(MODEL.PublicControl.SelectPaginationParameter param)
        {
            // The data set the method returns. It stays empty until the grouped output table is
            // merged into it at the end.
            DataSet dsAllData = new DataSet();
            // The typed data set whose T_OutExcelMonth_Info table gathers output rows across all
            // twelve month passes and is then regrouped. The totals read all twelve month columns
            // of rows where only one month was set, so this code relies on the typed table giving
            // unset month columns a default that Convert.ToDecimal accepts.
            MODEL.DataSetBlanceOutExcel_HKD_RMB dsOutExcel = new MODEL.DataSetBlanceOutExcel_HKD_RMB();
            // i is the month number from 1 to 12. It builds the query's date range and selects the
            // matching switch case, so no other value reaches the switches.
            for (int i = 1; i < 13; i++)
            {
                // The value is joined as year, dash, month, so month 3 of year Y becomes "Y-3".
                // That text must parse with Convert.ToDateTime under the current culture, or a
                // FormatException ends the export.
                string strCurrentDate = param.StrSqlSelectCondition;//=当前年                                                            
                // A new data set for each month, so the loop below sees only that month's query
                // result and no rows from earlier months.
                DataSet dsData = new DataSet();
                // TheirRange is filtered on a half-open range from the first day of month i to the
                // first day of the next month. For i = 12, AddMonths(1) moves into January of the
                // next year, so December's range still closes. Only RMB rows are kept, and two
                // operation types are excluded. The CondtionStr extended property must exist (a
                // missing key gives null and ToString throws). Its text is spliced into the WHERE
                // clause as is, right before "order by", so it must continue the clause and supply
                // its own spacing.
                string strSql = "Select * from V_Balance_ReceivableInfo_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常' and  TheirRange >= '" + Convert.ToDateTime(strCurrentDate + "-" + i.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" + Convert.ToDateTime(strCurrentDate + "-" + i.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType = 'RMB' " + param.ExtendedProperties["CondtionStr"].ToString() + "order by CustName,TheirRange";
                // The result is looked up by the view's name on the next line, so the table
                // returned by ExecuteDataSet must carry that name.
                dsData.Merge(ExecuteDataSet(strSql, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));
                // Each source row of the month is folded into the output table, in CustName and
                // TheirRange order. That order decides which record supplies RowID, CustName and
                // SaleMan when an output row is first created.
                foreach (DataRow dr in dsData.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // True only for the first record of January while the output table is still
                    // empty. The row it builds is the same one the not-found branch builds with
                    // case 1. If January returns nothing, the first row is made later by that
                    // branch.
                    if (dsOutExcel.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                    {
                        // NewRow takes the typed table's schema and defaults. The row stays
                        // outside the table, and invisible to Select, until Rows.Add.
                        DataRow dr_NewRow = dsOutExcel.T_OutExcelMonth_Info.NewRow();
                        dr_NewRow["CustCode"] = dr["CustCode"];
                        dr_NewRow["CustName"] = dr["CustName"];
                        // The RowID of the first record for a key becomes that output row's
                        // identity. The grouping pass uses it to decide which rows to keep and
                        // which to delete.
                        dr_NewRow["RowID"] = dr["RowID"];
                        //款项性质：海运业务、空运业务保留原值，其余业务导出时一律转换为陆运业务
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                        {
                            dr_NewRow["OperationType"] = dr["OperationType"];
                        }
                        else
                        {
                            // Later lookups compare against this mapped value, so any later record
                            // whose type maps to the same value for this customer and area lands
                            // in this row.
                            dr_NewRow["OperationType"] = "陆运业务";
                        }
                        dr_NewRow["OperationArea"] = dr["OperationArea"];
                        // The source column is SalesMan and the target column is SaleMan. SaleMan
                        // is set only when a row is created and never updated by later records.
                        dr_NewRow["SaleMan"] = dr["SalesMan"];

                        // The raw values are copied as they are. They are converted to decimal
                        // only when the balance and totals are computed below.
                        dr_NewRow["January_Fee"] = dr["AmountReceivable"];
                        dr_NewRow["January_RealFee"] = dr["ReceivedMoney"];
                        // IsAllback of "N" or empty gives "N", and any other text gives "Y".
                        // DBNull.ToString() returns an empty string, so a null IsAllback also
                        // gives "N".
                        if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                        {
                            dr_NewRow["January_AllBack"] = "N";
                        }
                        else
                        {
                            dr_NewRow["January_AllBack"] = "Y";
                        }

                        // With AmountReceivable 1000 and ReceivedMoney 400, January_Balance
                        // becomes 600.
                        dr_NewRow["January_Balance"] = Convert.ToDecimal(dr_NewRow["January_Fee"]) - Convert.ToDecimal(dr_NewRow["January_RealFee"]);
                        // The yearly fee total sums all twelve months. On a new row, the eleven
                        // months not set here come from the column defaults.
                        dr_NewRow["TotalFee"] = Convert.ToDecimal(dr_NewRow["January_Fee"]) + Convert.ToDecimal(dr_NewRow["February_Fee"]) +
                                                Convert.ToDecimal(dr_NewRow["March_Fee"]) + Convert.ToDecimal(dr_NewRow["April_Fee"]) +
                                                Convert.ToDecimal(dr_NewRow["May_Fee"]) + Convert.ToDecimal(dr_NewRow["June_Fee"]) +
                                                Convert.ToDecimal(dr_NewRow["July_Fee"]) + Convert.ToDecimal(dr_NewRow["August_Fee"]) +
                                                Convert.ToDecimal(dr_NewRow["September_Fee"]) + Convert.ToDecimal(dr_NewRow["October_Fee"]) +
                                                Convert.ToDecimal(dr_NewRow["November_Fee"]) + Convert.ToDecimal(dr_NewRow["December_Fee"]);
                        dr_NewRow["TotalRealFee"] = Convert.ToDecimal(dr_NewRow["January_RealFee"]) + Convert.ToDecimal(dr_NewRow["February_RealFee"]) +
                                                    Convert.ToDecimal(dr_NewRow["March_RealFee"]) + Convert.ToDecimal(dr_NewRow["April_RealFee"]) +
                                                    Convert.ToDecimal(dr_NewRow["May_RealFee"]) + Convert.ToDecimal(dr_NewRow["June_RealFee"]) +
                                                    Convert.ToDecimal(dr_NewRow["July_RealFee"]) + Convert.ToDecimal(dr_NewRow["August_RealFee"]) +
                                                    Convert.ToDecimal(dr_NewRow["September_RealFee"]) + Convert.ToDecimal(dr_NewRow["October_RealFee"]) +
                                                    Convert.ToDecimal(dr_NewRow["November_RealFee"]) + Convert.ToDecimal(dr_NewRow["December_RealFee"]);
                        // TotalBalance is TotalFee minus TotalRealFee. This equals the sum of the
                        // twelve monthly balances.
                        dr_NewRow["TotalBalance"] = Convert.ToDecimal(dr_NewRow["TotalFee"]) - Convert.ToDecimal(dr_NewRow["TotalRealFee"]);
                        // Once added, the row is found by the Select on later records with the
                        // same customer, area and mapped type, in this month and in later months.
                        dsOutExcel.T_OutExcelMonth_Info.Rows.Add(dr_NewRow);
                    }
                    else
                    {
                        //款项性质：海运业务、空运业务保留原值，其余业务导出时一律转换为陆运业务
                        string strOperationType = "";
                        // The same type mapping is done again so the lookup compares with the
                        // value stored in the output rows, not the raw source type.
                        if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                        {
                            strOperationType = dr["OperationType"].ToString();
                        }
                        else
                        {
                            strOperationType = "陆运业务";
                        }
                        // The lookup key is CustCode plus OperationArea plus mapped OperationType.
                        // The same customer in two areas therefore gets two rows here, and they
                        // are only joined in the grouping pass.
                        DataRow[] drSelectDataRow = dsOutExcel.T_OutExcelMonth_Info.Select("CustCode = '" + dr["CustCode"].ToString() + "'AND OperationArea = '" + dr["OperationArea"].ToString() + "'AND OperationType = '" + strOperationType + "'");
                        // A row is added only when no match exists, so each key has at most one
                        // row, and only the first match is ever updated.
                        if (drSelectDataRow.Length > 0)
                        {
                            // Only month i's columns change. The other months keep what earlier
                            // passes wrote into them.
                            switch (i)
                            {
                                case 1:
                                    // Values are added to the month's running sums. With
                                    // January_Fee already 600 and a new record of 250, the result
                                    // is 850.
                                    drSelectDataRow[0]["January_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["January_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["January_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["January_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    // Any record with IsAllback "N" or empty forces the month's
                                    // flag to "N", and it stays "N" after that. Sequences Y then
                                    // N, and N then Y, both end as "N".
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // A flag that is still unset or "Y" becomes "Y". So "Y"
                                        // survives only while every record folded into that month
                                        // had a value other than "N" or empty.
                                        if (drSelectDataRow[0]["January_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["January_AllBack"] = "Y";
                                        }
                                    }
                                    // The balance is recomputed from the accumulated Fee and
                                    // RealFee rather than adjusted step by step. With fee 850 and
                                    // received 400, it becomes 450.
                                    drSelectDataRow[0]["January_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["January_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["January_RealFee"]);
                                    break;
                                // Cases 2 to 12 repeat case 1 on their own month's columns. A
                                // change to how a month is folded has to be made in every case,
                                // and again in the new-row switch further down.
                                case 2:
                                    drSelectDataRow[0]["February_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["February_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["February_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["February_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["February_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["February_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["February_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["February_RealFee"]);
                                    break;
                                case 3:
                                    drSelectDataRow[0]["March_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["March_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["March_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["March_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["March_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["March_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["March_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["March_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["March_RealFee"]);
                                    break;
                                case 4:
                                    drSelectDataRow[0]["April_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["April_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["April_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["April_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["April_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["April_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["April_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["April_RealFee"]);
                                    break;
                                case 5:
                                    drSelectDataRow[0]["May_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["May_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["May_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["May_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["May_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["May_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["May_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["May_RealFee"]);
                                    break;
                                case 6:
                                    drSelectDataRow[0]["June_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["June_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["June_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["June_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["June_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["June_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["June_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["June_RealFee"]);
                                    break;
                                case 7:
                                    drSelectDataRow[0]["July_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["July_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["July_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["July_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["July_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["July_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["July_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["July_RealFee"]);
                                    break;
                                case 8:
                                    drSelectDataRow[0]["August_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["August_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["August_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["August_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["August_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["August_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["August_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["August_RealFee"]);
                                    break;
                                // For September the flag is read and written in the
                                // September_AllBalance column. The new-row branch uses the same
                                // column, so the month stays consistent within this method.
                                case 9:
                                    drSelectDataRow[0]["September_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["September_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["September_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["September_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["September_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["September_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["September_RealFee"]);
                                    break;
                                case 10:
                                    drSelectDataRow[0]["October_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["October_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["October_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["October_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["October_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["October_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["October_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["October_RealFee"]);
                                    break;
                                case 11:
                                    drSelectDataRow[0]["November_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["November_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["November_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["November_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["November_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["November_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["November_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["November_RealFee"]);
                                    break;
                                // December is folded like every other month. Its query range ended
                                // on the first day of the following year.
                                case 12:
                                    drSelectDataRow[0]["December_Fee"] = Convert.ToDecimal(drSelectDataRow[0]["December_Fee"]) + Convert.ToDecimal(dr["AmountReceivable"]);
                                    drSelectDataRow[0]["December_RealFee"] = Convert.ToDecimal(drSelectDataRow[0]["December_RealFee"]) + Convert.ToDecimal(dr["ReceivedMoney"]);
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        drSelectDataRow[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (drSelectDataRow[0]["December_AllBack"].ToString() != "N")
                                        {
                                            drSelectDataRow[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    drSelectDataRow[0]["December_Balance"] = Convert.ToDecimal(drSelectDataRow[0]["December_Fee"]) - Convert.ToDecimal(drSelectDataRow[0]["December_RealFee"]);
                                    break;
                            }
                            // After any month changes, both yearly totals are rebuilt from all
                            // twelve month columns. They therefore always match the month values,
                            // whichever month was touched.
                            drSelectDataRow[0]["TotalFee"] = Convert.ToDecimal(drSelectDataRow[0]["January_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["February_Fee"]) +
                                                    Convert.ToDecimal(drSelectDataRow[0]["March_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["April_Fee"]) +
                                                    Convert.ToDecimal(drSelectDataRow[0]["May_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["June_Fee"]) +
                                                    Convert.ToDecimal(drSelectDataRow[0]["July_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["August_Fee"]) +
                                                    Convert.ToDecimal(drSelectDataRow[0]["September_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["October_Fee"]) +
                                                    Convert.ToDecimal(drSelectDataRow[0]["November_Fee"]) + Convert.ToDecimal(drSelectDataRow[0]["December_Fee"]);
                            drSelectDataRow[0]["TotalRealFee"] = Convert.ToDecimal(drSelectDataRow[0]["January_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["February_RealFee"]) +
                                                        Convert.ToDecimal(drSelectDataRow[0]["March_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["April_RealFee"]) +
                                                        Convert.ToDecimal(drSelectDataRow[0]["May_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["June_RealFee"]) +
                                                        Convert.ToDecimal(drSelectDataRow[0]["July_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["August_RealFee"]) +
                                                        Convert.ToDecimal(drSelectDataRow[0]["September_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["October_RealFee"]) +
                                                        Convert.ToDecimal(drSelectDataRow[0]["November_RealFee"]) + Convert.ToDecimal(drSelectDataRow[0]["December_RealFee"]);
                            // The balance is derived from the two rebuilt totals, so it also
                            // equals the sum of the monthly balances.
                            drSelectDataRow[0]["TotalBalance"] = Convert.ToDecimal(drSelectDataRow[0]["TotalFee"]) - Convert.ToDecimal(drSelectDataRow[0]["TotalRealFee"]);
                        }
                        else
                        {
                            // No row has this key yet, in this month or any earlier one. A new row
                            // is created, and this record supplies its RowID, CustName and
                            // SaleMan.
                            DataRow dr_NewRow = dsOutExcel.T_OutExcelMonth_Info.NewRow();
                            dr_NewRow["CustCode"] = dr["CustCode"];
                            dr_NewRow["CustName"] = dr["CustName"];
                            dr_NewRow["RowID"] = dr["RowID"];
                            //款项性质：海运业务、空运业务保留原值，其余业务导出时一律转换为陆运业务
                            if (dr["OperationType"].ToString() == "海运业务" || dr["OperationType"].ToString() == "空运业务")
                            {
                                dr_NewRow["OperationType"] = dr["OperationType"];
                            }
                            else
                            {
                                dr_NewRow["OperationType"] = "陆运业务";
                            }
                            dr_NewRow["OperationArea"] = dr["OperationArea"];
                            dr_NewRow["SaleMan"] = dr["SalesMan"];
                            // Only month i is filled. The other months keep their defaults until
                            // later records with the same key add to them.
                            switch (i)
                            {
                                case 1:
                                    // Case 1 builds the same values as the first-row branch above.
                                    dr_NewRow["January_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["January_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["January_AllBack"] = "Y";
                                    }
                                    // The month's balance is that record's receivable minus its
                                    // received money. With 1000 and 400 it is 600.
                                    dr_NewRow["January_Balance"] = Convert.ToDecimal(dr_NewRow["January_Fee"]) - Convert.ToDecimal(dr_NewRow["January_RealFee"]);
                                    break;
                                // Cases 2 to 12 mirror case 1 with their own month's columns. The
                                // flag here comes from this single record alone.
                                case 2:
                                    dr_NewRow["February_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["February_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["February_AllBack"] = "Y";
                                    }
                                    dr_NewRow["February_Balance"] = Convert.ToDecimal(dr_NewRow["February_Fee"]) - Convert.ToDecimal(dr_NewRow["February_RealFee"]);
                                    break;
                                case 3:
                                    dr_NewRow["March_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["March_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["March_AllBack"] = "Y";
                                    }
                                    dr_NewRow["March_Balance"] = Convert.ToDecimal(dr_NewRow["March_Fee"]) - Convert.ToDecimal(dr_NewRow["March_RealFee"]);
                                    break;
                                case 4:
                                    dr_NewRow["April_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["April_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["April_AllBack"] = "Y";
                                    }
                                    dr_NewRow["April_Balance"] = Convert.ToDecimal(dr_NewRow["April_Fee"]) - Convert.ToDecimal(dr_NewRow["April_RealFee"]);
                                    break;
                                case 5:
                                    dr_NewRow["May_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["May_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["May_AllBack"] = "Y";
                                    }
                                    dr_NewRow["May_Balance"] = Convert.ToDecimal(dr_NewRow["May_Fee"]) - Convert.ToDecimal(dr_NewRow["May_RealFee"]);
                                    break;
                                case 6:
                                    dr_NewRow["June_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["June_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["June_AllBack"] = "Y";
                                    }
                                    dr_NewRow["June_Balance"] = Convert.ToDecimal(dr_NewRow["June_Fee"]) - Convert.ToDecimal(dr_NewRow["June_RealFee"]);
                                    break;
                                case 7:
                                    dr_NewRow["July_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["July_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["July_AllBack"] = "Y";
                                    }
                                    dr_NewRow["July_Balance"] = Convert.ToDecimal(dr_NewRow["July_Fee"]) - Convert.ToDecimal(dr_NewRow["July_RealFee"]);
                                    break;
                                case 8:
                                    dr_NewRow["August_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["August_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["August_AllBack"] = "Y";
                                    }
                                    dr_NewRow["August_Balance"] = Convert.ToDecimal(dr_NewRow["August_Fee"]) - Convert.ToDecimal(dr_NewRow["August_RealFee"]);
                                    break;
                                // As in the update switch, September's flag goes to
                                // September_AllBalance.
                                case 9:
                                    dr_NewRow["September_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["September_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["September_AllBalance"] = "Y";
                                    }
                                    dr_NewRow["September_Balance"] = Convert.ToDecimal(dr_NewRow["September_Fee"]) - Convert.ToDecimal(dr_NewRow["September_RealFee"]);
                                    break;
                                case 10:
                                    dr_NewRow["October_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["October_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["October_AllBack"] = "Y";
                                    }
                                    dr_NewRow["October_Balance"] = Convert.ToDecimal(dr_NewRow["October_Fee"]) - Convert.ToDecimal(dr_NewRow["October_RealFee"]);
                                    break;
                                case 11:
                                    dr_NewRow["November_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["November_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["November_AllBack"] = "Y";
                                    }
                                    dr_NewRow["November_Balance"] = Convert.ToDecimal(dr_NewRow["November_Fee"]) - Convert.ToDecimal(dr_NewRow["November_RealFee"]);
                                    break;
                                case 12:
                                    dr_NewRow["December_Fee"] = dr["AmountReceivable"];
                                    dr_NewRow["December_RealFee"] = dr["ReceivedMoney"];
                                    if (dr["IsAllback"].ToString() == "N" || dr["IsAllback"].ToString() == "")
                                    {
                                        dr_NewRow["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        dr_NewRow["December_AllBack"] = "Y";
                                    }
                                    dr_NewRow["December_Balance"] = Convert.ToDecimal(dr_NewRow["December_Fee"]) - Convert.ToDecimal(dr_NewRow["December_RealFee"]);
                                    break;
                            }
                            // The totals are computed the same way as in the other two branches,
                            // from all twelve months, most of which hold defaults on a new row.
                            dr_NewRow["TotalFee"] = Convert.ToDecimal(dr_NewRow["January_Fee"]) + Convert.ToDecimal(dr_NewRow["February_Fee"]) +
                                                    Convert.ToDecimal(dr_NewRow["March_Fee"]) + Convert.ToDecimal(dr_NewRow["April_Fee"]) +
                                                    Convert.ToDecimal(dr_NewRow["May_Fee"]) + Convert.ToDecimal(dr_NewRow["June_Fee"]) +
                                                    Convert.ToDecimal(dr_NewRow["July_Fee"]) + Convert.ToDecimal(dr_NewRow["August_Fee"]) +
                                                    Convert.ToDecimal(dr_NewRow["September_Fee"]) + Convert.ToDecimal(dr_NewRow["October_Fee"]) +
                                                    Convert.ToDecimal(dr_NewRow["November_Fee"]) + Convert.ToDecimal(dr_NewRow["December_Fee"]);
                            dr_NewRow["TotalRealFee"] = Convert.ToDecimal(dr_NewRow["January_RealFee"]) + Convert.ToDecimal(dr_NewRow["February_RealFee"]) +
                                                        Convert.ToDecimal(dr_NewRow["March_RealFee"]) + Convert.ToDecimal(dr_NewRow["April_RealFee"]) +
                                                        Convert.ToDecimal(dr_NewRow["May_RealFee"]) + Convert.ToDecimal(dr_NewRow["June_RealFee"]) +
                                                        Convert.ToDecimal(dr_NewRow["July_RealFee"]) + Convert.ToDecimal(dr_NewRow["August_RealFee"]) +
                                                        Convert.ToDecimal(dr_NewRow["September_RealFee"]) + Convert.ToDecimal(dr_NewRow["October_RealFee"])+
                                                        Convert.ToDecimal(dr_NewRow["November_RealFee"])+Convert.ToDecimal(dr_NewRow["December_RealFee"]);
                            // The balance is set before the row is added, so a later lookup always
                            // finds a row whose totals are complete.
                            dr_NewRow["TotalBalance"] = Convert.ToDecimal(dr_NewRow["TotalFee"]) - Convert.ToDecimal(dr_NewRow["TotalRealFee"]);
                            // From here on, records with the same customer, area and mapped type
                            // are added to this row instead of creating another.
                            dsOutExcel.T_OutExcelMonth_Info.Rows.Add(dr_NewRow);
                        }
                    }
                }
            }
            // dsAllData has received nothing yet, so Clear leaves it empty. Results are merged
            // into it only after grouping.
            dsAllData.Clear();
            // AcceptChanges marks every row Unchanged. The Delete calls below then mark rows
            // Deleted instead of dropping Added rows at once, and the later AcceptChanges removes
            // them.
            dsOutExcel.T_OutExcelMonth_Info.AcceptChanges();
            //将各客户生成的记录省略掉，分别计算每个月的应收、实收款，以及本月余额和全年的应收、实收款项和余款
            List<string> ClientList = new List<string>();
            // Starting with -1 keeps the IN list below non-empty when nothing is to be deleted.
            // Each RowID is appended after a comma, as in "-1,9,12".
            string delStr = "-1";
            // Rows are scanned by index while the table stays the same size. Deleting is deferred
            // until after the loop, so indexes and Count never shift during the scan.
            for (int i = 0; i < dsOutExcel.T_OutExcelMonth_Info.Rows.Count; i++)
            {
                // The key joins CustCode with the trimmed OperationType and leaves out
                // OperationArea. Rows the first phase kept apart by area are now combined.
                if (ClientList.IndexOf(dsOutExcel.T_OutExcelMonth_Info.Rows[i]["CustCode"].ToString() + dsOutExcel.T_OutExcelMonth_Info.Rows[i]["OperationType"].ToString().Trim()) == -1)
                {
                    ClientList.Add(dsOutExcel.T_OutExcelMonth_Info.Rows[i]["CustCode"].ToString() + dsOutExcel.T_OutExcelMonth_Info.Rows[i]["OperationType"].ToString().Trim());
                    // The filter matches every row of the group, including row i itself, on
                    // customer code and trimmed operation type.
                    string expression = "CustCode = '" + dsOutExcel.T_OutExcelMonth_Info.Rows[i]["CustCode"].ToString() + "' and OperationType = '" + dsOutExcel.T_OutExcelMonth_Info.Rows[i]["OperationType"].ToString().Trim() + "'";
                    // Compute sums the column over the whole group, row i included. Each column is
                    // summed before row i's own value in it is replaced, so its original value
                    // counts once. Two rows with January_Fee 600 and 250 give 850.
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["January_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(January_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["February_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(February_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["March_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(March_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["April_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(April_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["May_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(May_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["June_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(June_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["July_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(July_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["August_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(August_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["September_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(September_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["October_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(October_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["November_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(November_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["December_Fee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(December_Fee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["January_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["February_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["March_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["April_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["May_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["June_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["July_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["August_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["September_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["October_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["November_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["December_RealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", expression);
                    // Balances are summed, not recomputed. Because each row's balance was its fee
                    // minus its received money, the sum equals the summed fee minus the summed
                    // received money.
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["January_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(January_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["February_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(February_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["March_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(March_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["April_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(April_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["May_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(May_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["June_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(June_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["July_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(July_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["August_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(August_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["September_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(September_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["October_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(October_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["November_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(November_Balance)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["December_Balance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(December_Balance)", expression);                   
                    // The totals are summed in the same way. OperationArea, SaleMan, RowID and the
                    // month flags are not combined, so the kept row shows only its own values for
                    // those.
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["TotalFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(TotalFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["TotalRealFee"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", expression);
                    dsOutExcel.T_OutExcelMonth_Info.Rows[i]["TotalBalance"] = dsOutExcel.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", expression);
                    // Selects the group's other rows by RowID, compared without quotes. A
                    // single-row group selects nothing. The rows found are never treated as group
                    // leaders later, because their key is already in ClientList.
                    DataRow[] dr = dsOutExcel.T_OutExcelMonth_Info.Select(expression + " and RowID <> " + dsOutExcel.T_OutExcelMonth_Info.Rows[i]["RowID"].ToString().Trim());
                    foreach (DataRow rv in dr)
                        delStr = delStr + "," + rv["RowID"].ToString();
                }
            }
            // One Select with the collected IN list gathers every row to drop. Its rows are the
            // non-first rows of each group, as found during the scan.
            DataRow[] delDataRow = dsOutExcel.T_OutExcelMonth_Info.Select("RowID in (" + delStr + ")");
            // Delete only marks the rows, since AcceptChanges made them Unchanged earlier.
            foreach (DataRow row in delDataRow)
                row.Delete();
            // This AcceptChanges removes the marked rows. One row is left for each customer code
            // and operation type pair.
            dsOutExcel.T_OutExcelMonth_Info.AcceptChanges();
            // The grouped table ends up in the returned set under the name T_OutExcelMonth_Info,
            // which the loop below reads.
            dsAllData.Merge(dsOutExcel);
            //因excel自动将以0开始的数字存储为数值，导致0默认被去掉，所以客户编号需要在前面添加单引号，解决客户编号由0开始的排除0。  
            foreach (DataRow dr in dsAllData.Tables["T_OutExcelMonth_Info"].Rows)
            {
                // This is done last because the Select and Compute filters above compare raw
                // customer codes, and a prefixed code would no longer match them.
                dr["CustCode"] = "'" + dr["CustCode"].ToString();
            }
            // The result holds one row per customer code and mapped operation type. It carries
            // twelve months of fee, received and balance columns plus yearly totals.
            return dsAllData;
        }
        #endregion
    }
}
