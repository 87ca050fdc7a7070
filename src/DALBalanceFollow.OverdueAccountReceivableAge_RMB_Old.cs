/*
 * Builds a year-long RMB overdue-receivable table for export, one row per customer and business
 * type, with fee, received money, balance and a fully-returned flag for each month plus yearly
 * totals. For each month it runs one query through the inherited ExecuteDataSet and folds the rows
 * into a typed table. The table is keyed by customer code, operation area and operation type,
 * where every type other than 海运业务 and 空运业务 counts as 陆运业务. A second pass then joins rows that
 * share customer code and type across areas by summing their numeric columns and deleting the
 * extra rows. The result is merged into a new DataSet, and customer codes get a leading apostrophe
 * before return.
 */
using System;
using System.Data;

using System.Collections.Generic;
using System.Data.SqlClient;

using MODEL;

namespace DAL
{
    public partial class DALBalanceFollow : CommonClass
    {

        /// <summary>
        /// Reads the year from param.StrSqlSelectCondition and an extra SQL fragment from
        /// param.ExtendedProperties["CondtionStr"]. Returns a DataSet holding one table,
        /// T_OutExcelMonth_Info, with at most one row per CustCode and normalized OperationType.
        /// All work happens in memory after twelve separate month queries, so the month columns
        /// reflect only rows whose TheirRange falls inside that calendar month of the chosen year.
        /// </summary>
        public DataSet SelectOverdueAccountReceivableAge_RMBForExport_Old(MODEL.PublicControl.SelectPaginationParameter param)
        {
            // The set handed back to the caller. It stays empty until the finished typed table is
            // merged into it at the end.
            DataSet MyOutPutDataSet = new DataSet();
            // Typed DataSet whose T_OutExcelMonth_Info table collects the rows for all twelve
            // months. Every lookup, insert and sum in this method works on that one table, so rows
            // from earlier months are still present when later months are folded in.
            MODEL.DataSetBlanceOutExcel_HKD_RMB MyExcelInDataSet = new DataSetBlanceOutExcel_HKD_RMB();
            // Shared by the two insert paths. Each path assigns a fresh NewRow to it before use,
            // so no values carry over between inserts.
            DataRow tempRow;//统一建立，后面各处赋值用
            // i is the month number, 1 through 12. It picks both the date range of the query and,
            // through the switches below, which month's columns receive the values.
            for (int i = 1; i < 13; i++)
            {
                // Must be a bare year string, because it is joined with the month as "year-month"
                // and parsed with Convert.ToDateTime. For example, "2023" with i = 3 gives the
                // range from 2023-03-01 up to, but not including, 2023-04-01.
                string mYear = param.StrSqlSelectCondition;
                SqlCommand myCommand = new SqlCommand();
                // A new DataSet is created for each month, so the table read below holds only the
                // current month's rows.
                DataSet myDataSet = new DataSet();
                //ADO.NET Merge方法，比如要合并ds1(4行2列)与ds2（3行2列）两个DataSet（ds1与ds2中都有名为"Table1"的DataTable），通过ds1.merge(ds2)方式合并后，ds1的记录行数为7行
                //因此，每次Merge都要是用新的名称不能循环利用
                string mSql = "Select * from V_Balance_ReceivableInfo_Overdue_ToExcel_HKD_RMB where operationtype<>'往来业务' and operationtype<>'异常' and " +
                    " TheirRange >= '" + Convert.ToDateTime(mYear + "-" + i.ToString()).ToString("yyyy-MM-01") +
                    @"' AND TheirRange < '" + Convert.ToDateTime(mYear + "-" + i.ToString()).AddMonths(1).ToString("yyyy-MM-01") +
                    @"' AND CurrencyType = 'RMB' " + param.ExtendedProperties["CondtionStr"].ToString() +
                    "order by CustName,TheirRange";
                myCommand.CommandType = CommandType.Text;
                string[] mDataSetTableName = { "V_Balance_ReceivableInfo_ToExcel_HKD_RMB" };
                // The query keeps RMB rows whose TheirRange lies in month i. It drops the
                // operation types 往来业务 and 异常. The CondtionStr fragment is pasted between the
                // currency test and "order by" with no separator of its own, so it must read as a
                // continuation such as " and ...", or be empty, and end with a space. Rows come
                // back sorted by CustName, then TheirRange, and that order decides which row of a
                // group is created first.
                myDataSet.Merge(this.ExecuteDataSet(mSql, "V_Balance_ReceivableInfo_ToExcel_HKD_RMB"));
                #region 按照以下流程图理解思路
                //先读出i月的所有内容，名为“i月的DataTable”
                //MyExcelInDataSet.T_OutExcelMonth_Info是一个空数据结构
                //if 一月且MyExcelInDataSet.T_OutExcelMonth_Info是否没有数据(MyExcelInDataSet.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                //    把第一条数据按新格式加到MyExcelInDataSet.T_OutExcelMonth_Info中
                //Else
                //    如果MyExcelInDataSet.T_OutExcelMonth_Info中已经有数据了
                //    从i月的DataTable中读出第N条数据在MyExcelInDataSet.T_OutExcelMonth_Info中找CustCode、OperationArea、OperationType相同的
                //    如果没找到则新增到MyExcelInDataSet.T_OutExcelMonth_Info
                //    如果找到则就用当月的数据追加到MyExcelInDataSet.T_OutExcelMonth_Info对应的列中
                #endregion
                foreach (DataRow myRow in myDataSet.Tables["V_Balance_ReceivableInfo_ToExcel_HKD_RMB"].Rows)
                {
                    // Applies only to the very first row of January, while the target table is
                    // still empty. It adds January values directly without a lookup. If January
                    // returns no rows, the first row of a later month goes through the lookup
                    // below on the empty table, finds nothing, and is inserted there instead.
                    if (MyExcelInDataSet.T_OutExcelMonth_Info.Rows.Count < 1 && i == 1)
                    {
                        #region 插入费用大表的主体数据结构,，即结构  MyExcelInDataSet.T_OutExcelMonth_Info
                        // Builds a new output row. Month columns that are not assigned here keep
                        // the typed table's defaults.
                        tempRow = MyExcelInDataSet.T_OutExcelMonth_Info.NewRow();

                        tempRow["CustCode"] = myRow["CustCode"];
                        tempRow["CustName"] = myRow["CustName"];
                        // The source RowID is kept on the output row. The grouping pass later uses
                        // it to tell which rows of a group to delete.
                        tempRow["RowID"] = myRow["RowID"];
                        // Normalizes the type: only 海运业务 and 空运业务 are kept as they are, and every
                        // other value is stored as 陆运业务. The lookup below applies the same rule,
                        // so later rows find this one.
                        if (myRow["OperationType"].ToString() == "海运业务" || myRow["OperationType"].ToString() == "空运业务")
                        {
                            tempRow["OperationType"] = myRow["OperationType"];

                        }
                        else
                        {
                            tempRow["OperationType"] = "陆运业务";
                        }
                        tempRow["OperationArea"] = myRow["OperationArea"];
                        // The source column is named SalesMan and the target column is SaleMan.
                        tempRow["SaleMan"] = myRow["SalesMan"];

                        // Only the January columns are filled, since this branch runs only when i
                        // is 1.
                        tempRow["January_Fee"] = myRow["AmountReceivable"];
                        tempRow["January_RealFee"] = myRow["ReceivedMoney"];
                        // A value of "N", or an empty value, gives "N". Any other value gives "Y".
                        // A DBNull IsAllback also yields "" from ToString and so counts as "N".
                        if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                        {
                            tempRow["January_AllBack"] = "N";
                        }
                        else
                        {
                            tempRow["January_AllBack"] = "Y";
                        }
                        // The month balance is fee minus received money. For example, a fee of
                        // 1000 with 400 received gives 600.
                        tempRow["January_Balance"] = Convert.ToDecimal(tempRow["January_Fee"]) - Convert.ToDecimal(tempRow["January_RealFee"]);
                        // Sums all twelve month fee columns, though only January has been set.
                        // This relies on the other months holding a numeric default, because
                        // Convert.ToDecimal throws InvalidCastException on DBNull.
                        tempRow["TotalFee"] = Convert.ToDecimal(tempRow["January_Fee"])
                            + Convert.ToDecimal(tempRow["February_Fee"])
                            + Convert.ToDecimal(tempRow["March_Fee"])
                            + Convert.ToDecimal(tempRow["April_Fee"])
                            + Convert.ToDecimal(tempRow["May_Fee"])
                            + Convert.ToDecimal(tempRow["June_Fee"])
                            + Convert.ToDecimal(tempRow["July_Fee"])
                            + Convert.ToDecimal(tempRow["August_Fee"])
                            + Convert.ToDecimal(tempRow["September_Fee"])
                            + Convert.ToDecimal(tempRow["October_Fee"])
                            + Convert.ToDecimal(tempRow["November_Fee"])
                            + Convert.ToDecimal(tempRow["December_Fee"]);
                        // Sums received money across all twelve months in the same way, with the
                        // same need for numeric defaults in unset months.
                        tempRow["TotalRealFee"] = Convert.ToDecimal(tempRow["January_RealFee"])
                            + Convert.ToDecimal(tempRow["February_RealFee"])
                            + Convert.ToDecimal(tempRow["March_RealFee"])
                            + Convert.ToDecimal(tempRow["April_RealFee"])
                            + Convert.ToDecimal(tempRow["May_RealFee"])
                            + Convert.ToDecimal(tempRow["June_RealFee"])
                            + Convert.ToDecimal(tempRow["July_RealFee"])
                            + Convert.ToDecimal(tempRow["August_RealFee"])
                            + Convert.ToDecimal(tempRow["September_RealFee"])
                            + Convert.ToDecimal(tempRow["October_RealFee"])
                            + Convert.ToDecimal(tempRow["November_RealFee"])
                            + Convert.ToDecimal(tempRow["December_RealFee"]);
                        // The yearly balance is derived from the two yearly totals, not from the
                        // month balances.
                        tempRow["TotalBalance"] = Convert.ToDecimal(tempRow["TotalFee"]) - Convert.ToDecimal(tempRow["TotalRealFee"]);

                        // This row is now the lookup target for later rows with the same customer
                        // code, area and normalized type.
                        MyExcelInDataSet.T_OutExcelMonth_Info.Rows.Add(tempRow);
                        #endregion
                    }
                    else
                    {
                        // Uses the same normalization as the insert paths, so the lookup compares
                        // against the stored type. For example, a source type of 快递 is searched
                        // for as 陆运业务.
                        string OperType = "";
                        if (myRow["OperationType"].ToString() == "海运业务" || myRow["OperationType"].ToString() == "空运业务")
                        {
                            OperType = myRow["OperationType"].ToString();
                        }
                        else
                        {
                            OperType = "陆运业务";
                        }
                        // Finds the existing row for this customer code, operation area and
                        // normalized type. The insert path runs only when this search finds
                        // nothing, so after this loop each key has at most one row, and index 0 is
                        // that row.
                        DataRow[] tempRowsOut = MyExcelInDataSet.T_OutExcelMonth_Info.Select("CustCode = '" + myRow["CustCode"].ToString() +
                                                "'AND OperationArea = '" + myRow["OperationArea"].ToString() +
                                                "'AND OperationType = '" + OperType + "'");
                        #region    主干逻辑---主要处理T_OutExcelMonth_Info的元素
                        // When a matching row exists, this month's amounts are added to it. When
                        // none exists, a new row is inserted.
                        if (tempRowsOut.Length > 0)
                        {
                            // The month number picks which column family to add into. The twelve
                            // cases differ only in column names.
                            switch (i)
                            {
                                case 1:
                                    // The amounts accumulate. For example, a stored January_Fee of
                                    // 200 plus an incoming AmountReceivable of 300 gives 500.
                                    tempRowsOut[0]["January_Fee"] = Convert.ToDecimal(tempRowsOut[0]["January_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["January_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["January_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    // "N" wins: any row of the month that is not fully returned
                                    // sets "N", and later rows cannot turn it back. "Y" is written
                                    // only while the flag is not already "N". A flag that is still
                                    // empty also becomes "Y" here.
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["January_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["January_AllBack"] = "Y";
                                        }
                                    }
                                    // The balance is recomputed from the accumulated fee and
                                    // received totals, so it always equals their difference after
                                    // each added row.
                                    tempRowsOut[0]["January_Balance"] = Convert.ToDecimal(tempRowsOut[0]["January_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["January_RealFee"]);
                                    break;
                                case 2:
                                    // The February columns use the same add-and-merge rules as
                                    // January.
                                    tempRowsOut[0]["February_Fee"] = Convert.ToDecimal(tempRowsOut[0]["February_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["February_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["February_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["February_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    // Same as the January case: for example, a February fee of 500
                                    // with 120 received leaves 380.
                                    tempRowsOut[0]["February_Balance"] = Convert.ToDecimal(tempRowsOut[0]["February_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["February_RealFee"]);
                                    break;
                                case 3:
                                    // The March amounts are added to the existing row's March
                                    // columns.
                                    tempRowsOut[0]["March_Fee"] = Convert.ToDecimal(tempRowsOut[0]["March_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["March_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["March_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["March_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["March_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["March_Balance"] = Convert.ToDecimal(tempRowsOut[0]["March_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["March_RealFee"]);
                                    break;
                                case 4:
                                    // The April amounts are added to the existing row's April
                                    // columns.
                                    tempRowsOut[0]["April_Fee"] = Convert.ToDecimal(tempRowsOut[0]["April_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["April_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["April_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["April_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["April_Balance"] = Convert.ToDecimal(tempRowsOut[0]["April_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["April_RealFee"]);
                                    break;
                                case 5:
                                    // The May amounts are added to the existing row's May columns.
                                    tempRowsOut[0]["May_Fee"] = Convert.ToDecimal(tempRowsOut[0]["May_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["May_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["May_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["May_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["May_Balance"] = Convert.ToDecimal(tempRowsOut[0]["May_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["May_RealFee"]);
                                    break;
                                case 6:
                                    // The June amounts are added to the existing row's June
                                    // columns.
                                    tempRowsOut[0]["June_Fee"] = Convert.ToDecimal(tempRowsOut[0]["June_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["June_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["June_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["June_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["June_Balance"] = Convert.ToDecimal(tempRowsOut[0]["June_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["June_RealFee"]);
                                    break;
                                case 7:
                                    // The July amounts are added to the existing row's July
                                    // columns.
                                    tempRowsOut[0]["July_Fee"] = Convert.ToDecimal(tempRowsOut[0]["July_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["July_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["July_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["July_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["July_Balance"] = Convert.ToDecimal(tempRowsOut[0]["July_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["July_RealFee"]);
                                    break;
                                case 8:
                                    // The August amounts are added to the existing row's August
                                    // columns.
                                    tempRowsOut[0]["August_Fee"] = Convert.ToDecimal(tempRowsOut[0]["August_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["August_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["August_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["August_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["August_Balance"] = Convert.ToDecimal(tempRowsOut[0]["August_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["August_RealFee"]);
                                    break;
                                case 9:
                                    // The September amounts are added to the existing row's
                                    // September columns.
                                    tempRowsOut[0]["September_Fee"] = Convert.ToDecimal(tempRowsOut[0]["September_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["September_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["September_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        // For September the flag is written to the
                                        // September_AllBalance column, and the same "N"-wins rule
                                        // runs on that column.
                                        tempRowsOut[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["September_Balance"] = Convert.ToDecimal(tempRowsOut[0]["September_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["September_RealFee"]);
                                    break;
                                case 10:
                                    // The October amounts are added to the existing row's October
                                    // columns.
                                    tempRowsOut[0]["October_Fee"] = Convert.ToDecimal(tempRowsOut[0]["October_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["October_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["October_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["October_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["October_Balance"] = Convert.ToDecimal(tempRowsOut[0]["October_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["October_RealFee"]);
                                    break;
                                case 11:
                                    // The November amounts are added to the existing row's
                                    // November columns.
                                    tempRowsOut[0]["November_Fee"] = Convert.ToDecimal(tempRowsOut[0]["November_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["November_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["November_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["November_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["November_Balance"] = Convert.ToDecimal(tempRowsOut[0]["November_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["November_RealFee"]);
                                    break;
                                case 12:
                                    // The December amounts are added to the existing row's
                                    // December columns.
                                    tempRowsOut[0]["December_Fee"] = Convert.ToDecimal(tempRowsOut[0]["December_Fee"]) + Convert.ToDecimal(myRow["AmountReceivable"]);
                                    tempRowsOut[0]["December_RealFee"] = Convert.ToDecimal(tempRowsOut[0]["December_RealFee"]) + Convert.ToDecimal(myRow["ReceivedMoney"]);
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRowsOut[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        //'不为'N'的时候才标注为Y
                                        if (tempRowsOut[0]["December_AllBack"].ToString() != "N")
                                        {
                                            tempRowsOut[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    tempRowsOut[0]["December_Balance"] = Convert.ToDecimal(tempRowsOut[0]["December_Fee"]) - Convert.ToDecimal(tempRowsOut[0]["December_RealFee"]);
                                    break;
                            }
                            // The yearly fee total is rebuilt from all twelve months after every
                            // addition, so it stays equal to the sum of the month columns rather
                            // than drifting.
                            tempRowsOut[0]["TotalFee"] = Convert.ToDecimal(tempRowsOut[0]["January_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["February_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["March_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["April_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["May_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["June_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["July_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["August_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["September_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["October_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["November_Fee"])
                                + Convert.ToDecimal(tempRowsOut[0]["December_Fee"]);
                            // The yearly received total is rebuilt the same way, from the twelve
                            // RealFee columns.
                            tempRowsOut[0]["TotalRealFee"] = Convert.ToDecimal(tempRowsOut[0]["January_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["February_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["March_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["April_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["May_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["June_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["July_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["August_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["September_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["October_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["November_RealFee"])
                                + Convert.ToDecimal(tempRowsOut[0]["December_RealFee"]);
                            // For example, a TotalFee of 1500 and a TotalRealFee of 900 give a
                            // TotalBalance of 600.
                            tempRowsOut[0]["TotalBalance"] = Convert.ToDecimal(tempRowsOut[0]["TotalFee"]) - Convert.ToDecimal(tempRowsOut[0]["TotalRealFee"]);
                        }
                        //反之，必须Insert
                        else
                        {
                            #region  如果没找到则新增到MyExcelInDataSet.T_OutExcelMonth_Info
                            // No row yet exists for this key, so a new one is started. Only month
                            // i's columns are filled below, and the rest keep their defaults.
                            tempRow = MyExcelInDataSet.T_OutExcelMonth_Info.NewRow();

                            tempRow["CustCode"] = myRow["CustCode"];
                            tempRow["CustName"] = myRow["CustName"];
                            // As in the first-row path, RowID links the output row back to its
                            // source row so the grouping pass can delete duplicates.
                            tempRow["RowID"] = myRow["RowID"];
                            if (myRow["OperationType"].ToString() == "海运业务" || myRow["OperationType"].ToString() == "空运业务")
                            {
                                tempRow["OperationType"] = myRow["OperationType"];
                            }
                            else
                            {
                                tempRow["OperationType"] = "陆运业务";
                            }
                            tempRow["OperationArea"] = myRow["OperationArea"];
                            tempRow["SaleMan"] = myRow["SalesMan"];

                            // The month number selects which single column family the new row
                            // receives.
                            switch (i)
                            {
                                case 1:
                                    // Unlike the update path, values are copied directly because
                                    // there is nothing to add them to yet.
                                    tempRow["January_Fee"] = myRow["AmountReceivable"];
                                    tempRow["January_RealFee"] = myRow["ReceivedMoney"];
                                    // A new row takes the incoming flag as-is: "N" for "N" or
                                    // empty, otherwise "Y".
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["January_AllBack"] = "Y";
                                    }
                                    tempRow["January_Balance"] = Convert.ToDecimal(tempRow["January_Fee"]) - Convert.ToDecimal(tempRow["January_RealFee"]);
                                    break;
                                case 2:
                                    // A row first seen in February starts with February values,
                                    // and its January columns keep their defaults.
                                    tempRow["February_Fee"] = myRow["AmountReceivable"];
                                    tempRow["February_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["February_AllBack"] = "Y";
                                    }
                                    tempRow["February_Balance"] = Convert.ToDecimal(tempRow["February_Fee"]) - Convert.ToDecimal(tempRow["February_RealFee"]);
                                    break;
                                case 3:
                                    tempRow["March_Fee"] = myRow["AmountReceivable"];
                                    tempRow["March_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["March_AllBack"] = "Y";
                                    }
                                    tempRow["March_Balance"] = Convert.ToDecimal(tempRow["March_Fee"]) - Convert.ToDecimal(tempRow["March_RealFee"]);
                                    break;
                                case 4:
                                    tempRow["April_Fee"] = myRow["AmountReceivable"];
                                    tempRow["April_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["April_AllBack"] = "Y";
                                    }
                                    tempRow["April_Balance"] = Convert.ToDecimal(tempRow["April_Fee"]) - Convert.ToDecimal(tempRow["April_RealFee"]);
                                    break;
                                case 5:
                                    tempRow["May_Fee"] = myRow["AmountReceivable"];
                                    tempRow["May_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["May_AllBack"] = "Y";
                                    }
                                    tempRow["May_Balance"] = Convert.ToDecimal(tempRow["May_Fee"]) - Convert.ToDecimal(tempRow["May_RealFee"]);
                                    break;
                                case 6:
                                    tempRow["June_Fee"] = myRow["AmountReceivable"];
                                    tempRow["June_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["June_AllBack"] = "Y";
                                    }
                                    tempRow["June_Balance"] = Convert.ToDecimal(tempRow["June_Fee"]) - Convert.ToDecimal(tempRow["June_RealFee"]);
                                    break;
                                case 7:
                                    tempRow["July_Fee"] = myRow["AmountReceivable"];
                                    tempRow["July_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["July_AllBack"] = "Y";
                                    }
                                    tempRow["July_Balance"] = Convert.ToDecimal(tempRow["July_Fee"]) - Convert.ToDecimal(tempRow["July_RealFee"]);
                                    break;
                                case 8:
                                    tempRow["August_Fee"] = myRow["AmountReceivable"];
                                    tempRow["August_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["August_AllBack"] = "Y";
                                    }
                                    tempRow["August_Balance"] = Convert.ToDecimal(tempRow["August_Fee"]) - Convert.ToDecimal(tempRow["August_RealFee"]);
                                    break;
                                case 9:
                                    tempRow["September_Fee"] = myRow["AmountReceivable"];
                                    tempRow["September_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        // For September the flag of a new row is written to
                                        // September_AllBalance.
                                        tempRow["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["September_AllBalance"] = "Y";
                                    }
                                    tempRow["September_Balance"] = Convert.ToDecimal(tempRow["September_Fee"]) - Convert.ToDecimal(tempRow["September_RealFee"]);
                                    break;
                                case 10:
                                    tempRow["October_Fee"] = myRow["AmountReceivable"];
                                    tempRow["October_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["October_AllBack"] = "Y";
                                    }
                                    tempRow["October_Balance"] = Convert.ToDecimal(tempRow["October_Fee"]) - Convert.ToDecimal(tempRow["October_RealFee"]);
                                    break;
                                case 11:
                                    tempRow["November_Fee"] = myRow["AmountReceivable"];
                                    tempRow["November_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["November_AllBack"] = "Y";
                                    }
                                    tempRow["November_Balance"] = Convert.ToDecimal(tempRow["November_Fee"]) - Convert.ToDecimal(tempRow["November_RealFee"]);
                                    break;
                                case 12:
                                    tempRow["December_Fee"] = myRow["AmountReceivable"];
                                    tempRow["December_RealFee"] = myRow["ReceivedMoney"];
                                    if (myRow["IsAllback"].ToString() == "N" || myRow["IsAllback"].ToString() == "")
                                    {
                                        tempRow["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        tempRow["December_AllBack"] = "Y";
                                    }
                                    tempRow["December_Balance"] = Convert.ToDecimal(tempRow["December_Fee"]) - Convert.ToDecimal(tempRow["December_RealFee"]);
                                    break;
                            }
                            // The yearly totals of a new row equal month i's values, as long as
                            // the other months default to zero.
                            tempRow["TotalFee"] = Convert.ToDecimal(tempRow["January_Fee"]) + Convert.ToDecimal(tempRow["February_Fee"])
                                + Convert.ToDecimal(tempRow["March_Fee"])
                                + Convert.ToDecimal(tempRow["April_Fee"])
                                + Convert.ToDecimal(tempRow["May_Fee"])
                                + Convert.ToDecimal(tempRow["June_Fee"])
                                + Convert.ToDecimal(tempRow["July_Fee"])
                                + Convert.ToDecimal(tempRow["August_Fee"])
                                + Convert.ToDecimal(tempRow["September_Fee"])
                                + Convert.ToDecimal(tempRow["October_Fee"])
                                + Convert.ToDecimal(tempRow["November_Fee"])
                                + Convert.ToDecimal(tempRow["December_Fee"]);
                            tempRow["TotalRealFee"] = Convert.ToDecimal(tempRow["January_RealFee"]) + Convert.ToDecimal(tempRow["February_RealFee"])
                                + Convert.ToDecimal(tempRow["March_RealFee"])
                                + Convert.ToDecimal(tempRow["April_RealFee"])
                                + Convert.ToDecimal(tempRow["May_RealFee"])
                                + Convert.ToDecimal(tempRow["June_RealFee"])
                                + Convert.ToDecimal(tempRow["July_RealFee"])
                                + Convert.ToDecimal(tempRow["August_RealFee"])
                                + Convert.ToDecimal(tempRow["September_RealFee"])
                                + Convert.ToDecimal(tempRow["October_RealFee"])
                                + Convert.ToDecimal(tempRow["November_RealFee"])
                                + Convert.ToDecimal(tempRow["December_RealFee"]);
                            // The yearly balance of the new row is its TotalFee minus its
                            // TotalRealFee.
                            tempRow["TotalBalance"] = Convert.ToDecimal(tempRow["TotalFee"]) - Convert.ToDecimal(tempRow["TotalRealFee"]);

                            // The new row joins the table and can be found by later rows of any
                            // month.
                            MyExcelInDataSet.T_OutExcelMonth_Info.Rows.Add(tempRow);
                            #endregion
                        }
                        #endregion
                    }
                }


            }

            MyOutPutDataSet.Clear();
            // Commits the collected rows so they are all Unchanged before the grouping pass. The
            // Delete calls further down then mark them Deleted, and the final AcceptChanges
            // removes them.
            MyExcelInDataSet.T_OutExcelMonth_Info.AcceptChanges();



            //对改造后的 MyExcelInDataSet.T_OutExcelMonth_Info 去重
            List<string> LocList = new List<string>();
            // The list of RowIDs to delete starts with -1, so the IN list below always has at
            // least one element and still parses when there are no duplicates.
            string strLocRowIDs = "-1";
            // Groups rows by CustCode and OperationType only, ignoring OperationArea. Rows from
            // different areas for the same customer and type are summed into the first such row
            // met, and the others are marked for deletion.
            foreach (DataRow mRow in MyExcelInDataSet.T_OutExcelMonth_Info.Rows)
            {
                // A key already in the list means this row belongs to a group whose first row has
                // been summed. It is skipped so its values, which are already counted in that sum,
                // are left alone until it is deleted.
                if (LocList.IndexOf(mRow["CustCode"].ToString() + mRow["OperationType"].ToString().Trim()) != -1)
                {
                    continue;//去重旧行
                }
                LocList.Add(mRow["CustCode"].ToString() + mRow["OperationType"].ToString().Trim());
                // The filter leaves out OperationArea. For example, customer C1 with 空运业务 in two
                // areas, each with a January_Fee of 100 and 50, becomes one group.
                string  myStrWhere = "CustCode = '" + mRow["CustCode"].ToString() + @"' and OperationType = '" + mRow["OperationType"].ToString().Trim() + @"'";
                // Each Compute sums a column over the whole group, including mRow itself, and only
                // then overwrites mRow's cell. In the C1 example, the first row's January_Fee
                // becomes 150.
                mRow["January_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(January_Fee)", myStrWhere);
                mRow["February_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(February_Fee)", myStrWhere);
                mRow["March_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(March_Fee)", myStrWhere);
                mRow["April_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(April_Fee)", myStrWhere);
                mRow["May_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(May_Fee)", myStrWhere);
                mRow["June_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(June_Fee)", myStrWhere);
                mRow["July_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(July_Fee)", myStrWhere);
                mRow["August_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(August_Fee)", myStrWhere);
                mRow["September_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(September_Fee)", myStrWhere);
                mRow["October_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(October_Fee)", myStrWhere);
                mRow["November_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(November_Fee)", myStrWhere);
                mRow["December_Fee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(December_Fee)", myStrWhere);


                // The received-money columns are summed over the group in the same way.
                mRow["January_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", myStrWhere);
                mRow["February_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", myStrWhere);
                mRow["March_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", myStrWhere);
                mRow["April_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", myStrWhere);
                mRow["May_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", myStrWhere);
                mRow["June_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", myStrWhere);
                mRow["July_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", myStrWhere);
                mRow["August_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", myStrWhere);
                mRow["September_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", myStrWhere);
                mRow["October_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", myStrWhere);
                mRow["November_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", myStrWhere);
                mRow["December_RealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", myStrWhere);


                // The month balances are summed directly. Because every row's balance was kept
                // equal to its fee minus received money, the sums stay consistent with the summed
                // fees.
                mRow["January_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(January_Balance)", myStrWhere);
                mRow["February_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(February_Balance)", myStrWhere);
                mRow["March_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(March_Balance)", myStrWhere);
                mRow["April_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(April_Balance)", myStrWhere);
                mRow["May_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(May_Balance)", myStrWhere);
                mRow["June_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(June_Balance)", myStrWhere);
                mRow["July_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(July_Balance)", myStrWhere);
                mRow["August_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(August_Balance)", myStrWhere);
                mRow["September_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(September_Balance)", myStrWhere);
                mRow["October_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(October_Balance)", myStrWhere);
                mRow["November_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(November_Balance)", myStrWhere);
                mRow["December_Balance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(December_Balance)", myStrWhere);

                // The yearly totals are also summed across the group. The surviving row's area,
                // salesman, flags and RowID are left as they were.
                mRow["TotalFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(TotalFee)", myStrWhere);
                mRow["TotalRealFee"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", myStrWhere);
                mRow["TotalBalance"] = MyExcelInDataSet.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", myStrWhere);
                // Selects the group's other rows by excluding mRow's RowID. RowID is written
                // unquoted into the filter, so it has to be numeric for the expression to parse.
                DataRow[] _IntRowData = MyExcelInDataSet.T_OutExcelMonth_Info.Select(myStrWhere + " and RowID <> " + mRow["RowID"].ToString().Trim());
                foreach (DataRow myDRow in _IntRowData)
                {
                    // Builds the deletion list. For example, after two groups with extra rows 17
                    // and 23, it reads "-1,17,23".
                    strLocRowIDs = strLocRowIDs + "," + myDRow["RowID"].ToString();
                }
            }
            // Finds every row marked for deletion across all groups in a single filter.
            DataRow[] mDeleteRow = MyExcelInDataSet.T_OutExcelMonth_Info.Select("RowID in (" + strLocRowIDs + ")");
            foreach (DataRow mDRow in mDeleteRow)
            {
                // The rows were committed earlier, so Delete only marks them as Deleted here.
                mDRow.Delete();
            }
            // Removes the deleted rows, leaving one row per customer code and operation type.
            MyExcelInDataSet.T_OutExcelMonth_Info.AcceptChanges();

            // Copies the finished typed table into the output set, which so far holds no tables.
            MyOutPutDataSet.Merge(MyExcelInDataSet) ;
            // Only the output set's CustCode values are changed. For example, C001 is returned as
            // 'C001.
            foreach (DataRow tempMda in MyOutPutDataSet.Tables["T_OutExcelMonth_Info"].Rows)
            {
                tempMda["CustCode"] = "'" + tempMda["CustCode"].ToString();
            }

            // Returns the output set, which holds the T_OutExcelMonth_Info table with yearly
            // totals for each customer and operation type.
            return MyOutPutDataSet;
        }

    }

}
