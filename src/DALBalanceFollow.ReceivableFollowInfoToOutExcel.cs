/*
 * Builds the receivable follow-up export. It loads open receivables from
 * V_Balance_ReceivableInfoFollow along with the exchange-rate table, converts non-RMB amounts to
 * RMB in place, then folds the rows into T_OutExcel: one row per customer, operation area and
 * invoicing company, a 小计 row after each operation area, and a closing 总计 row. The conversion pass
 * must run before the grouping pass, because the grouping sums AmountReceivable as the first pass
 * left it. Last, it loads the T_Balance_ReceivableInfoFollow_OutExcelCompare rows for the month of
 * the first receivable.
 */
using System;
using System.Collections.Generic;
using MODEL;
using MODEL.PublicControl;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public partial class DALBalanceFollow : CommonClass
    {
        /// <summary>
        /// Returns a DataSet holding T_Balance_ReceivableInfoFollow with amounts converted to RMB
        /// and T_baseBalanceExchange_Rate. When any receivable matched, it also holds T_OutExcel
        /// and T_Balance_ReceivableInfoFollow_OutExcelCompare; with no matching receivables nothing
        /// is grouped. param supplies two things: extra WHERE text, which must begin with a
        /// connector such as AND because it follows the fixed NOT IN filter, and
        /// ExtendedProperties[0], which is read as the Rate_Date for every non-RMB row.
        /// </summary>
        public DataSet SelectBalanceReceivableFollowInfoToOutExcel(SelectPaginationParameter param)
        {
            
            DataSet DS = new DataSet();
            SqlCommand sqlCom = new SqlCommand();
            //查询应收待跟进信息
            string strSql = "select RowID,Cust_Code,CustName,OperationArea,OperationType,AmountReceivable,TheirRange,Currency_Type_Name,CustRegionalCode,MakeInvoiceCompany from V_Balance_ReceivableInfoFollow where OperationType NOT IN ('往来业务','异常')  ";
            if (param != null)
            {
                // The condition text is appended verbatim between the fixed filter and the ORDER
                // BY clause.
                strSql += param.StrSqlSelectCondition;
            }
            // Ordering by OperationArea keeps each area's rows contiguous. The grouping pass
            // relies on this: it emits an area's subtotal as soon as the area changes, so an area
            // split across the ordering would get several subtotal rows.
            strSql += " Order by OperationArea,CustRegionalCode ";
            sqlCom.CommandText = strSql;
            sqlCom.CommandType = CommandType.Text;
            // The result is merged into DS under the name T_Balance_ReceivableInfoFollow, which
            // every later lookup and loop uses.
            DS.Merge(ExecuteDataSet(strSql, "T_Balance_ReceivableInfoFollow"));

            //查询汇率基本信息
            strSql = " select Contract_Currency,Balance_Currency,Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate";
            sqlCom.CommandText = strSql;
            sqlCom.CommandType = CommandType.Text;
            string[] str = { "T_baseBalanceExchange_Rate" };

            // The whole rate table is loaded once and then filtered in memory for each receivable
            // row.
            DS.Merge(ExecuteDataSet(strSql, "T_baseBalanceExchange_Rate"));

            //汇率差异
            decimal exchangeDifference = 0;
            //汇率查询
            foreach (DataRow dr in DS.Tables["T_Balance_ReceivableInfoFollow"].Rows)
            {
                // Only non-RMB rows look up a rate. Both else branches set the rate back to 0, so
                // a rate found for an earlier row never carries over to the next one.
                if (!dr["Currency_Type_Name"].ToString().Equals("人民币"))
                {
                    // Matches this row's currency to 人民币 on the date in
                    // param.ExtendedProperties[0]. The values go straight into the
                    // DataTable.Select filter text, and only the first matching rate row is used.
                    DataRow[] exchangeDifferenceRow = DS.Tables["T_baseBalanceExchange_Rate"].Select("Contract_Currency = '" + dr["Currency_Type_Name"].ToString() + "' AND Balance_Currency = '人民币' and Rate_Date = '" + param.ExtendedProperties[0].ToString() + "'");
                    if(exchangeDifferenceRow.Length > 0)
                    {
                        exchangeDifference = Convert.ToDecimal(exchangeDifferenceRow[0]["Exchange_Rate"]);
                    }
                    else
                    {
                        // With no rate for that currency and date the rate stays 0, so the amount
                        // below is left as it was, in its original currency.
                        exchangeDifference = 0;
                    }
                }
                else
                {
                    exchangeDifference = 0;
                }
                // A null amount becomes 0 here, so every later Convert.ToDecimal of
                // AmountReceivable, in this loop and in the grouping pass, sees a number.
                if (dr["AmountReceivable"] == System.DBNull.Value)
                {
                    dr["AmountReceivable"] = 0;
                }
                if (exchangeDifference != 0)
                {
                    // Converts in place, so both the returned source table and the grouping below
                    // hold RMB. Example: 123.45 at a rate of 6.5 gives 802.425.
                    dr["AmountReceivable"] = (Convert.ToDecimal(dr["AmountReceivable"]) * exchangeDifference);
                    // decimal.Round without a mode rounds half to even, so 802.425 becomes 802.42
                    // while 802.435 becomes 802.44.
                    dr["AmountReceivable"] = decimal.Round(Convert.ToDecimal(dr["AmountReceivable"]),2);
                }
            }
            //转换并计算费用
            if (DS.Tables["T_Balance_ReceivableInfoFollow"].Rows.Count > 0)
            {
                // A fresh typed DataSet supplies the T_OutExcel schema. TheirRange is added to
                // that table here because the detail rows copy it from the source.
                DataSetBalanceReceivableFollow datasetBalanceReceivableFollow = new DataSetBalanceReceivableFollow();
                datasetBalanceReceivableFollow.T_OutExcel.Columns.Add("TheirRange");

                // Holds the RowIDs of source rows already folded into a detail row. The outer loop
                // skips them, so each source row is counted once.
                List<string> rowIDList = new List<string>();
                // Holds the area of the previous detail row. It is empty only before the first
                // row, which is how the first row avoids emitting a subtotal.
                string oldOperationArea = "";
                string oldCustRegionalCode = "";

                // This is never reassigned, so every subtotal row gets an empty
                // MakeInvoiceCompany.
                string oldMakeInvoiceCompany = "";

                //合计累计
                foreach (DataRow dr in DS.Tables["T_Balance_ReceivableInfoFollow"].Rows)
                {
                    // Skips a row already merged into an earlier customer/area/company group.
                    // IndexOf on a List scans it linearly for every row.
                    if (rowIDList.IndexOf(dr["RowID"].ToString()) != -1)
                    {
                        continue;
                    }
                    // The area changed, so the finished area gets its 小计 row before this row's
                    // detail row is added; that way the subtotal sits directly after the area's
                    // rows.
                    if (oldOperationArea != "" && dr["OperationArea"].ToString() != oldOperationArea)
                    {
                        //增加操作地小计合并行
                        DataRow drt = datasetBalanceReceivableFollow.T_OutExcel.NewRow();
                        drt["CustName"] = "小计：";
                        // The subtotal takes the regional code of the area's last detail row,
                        // because oldCustRegionalCode is overwritten on every row.
                        drt["CustRegionalCode"] = oldCustRegionalCode;
                        drt["OperationArea"] = oldOperationArea;
                        drt["MakeInvoiceCompany"] = oldMakeInvoiceCompany;
                        // Compute sums the column over the T_OutExcel rows of the finished area.
                        // At this point those are only that area's detail rows: earlier subtotals
                        // carry their own area, and the grand total is not added yet. Compute
                        // returns DBNull when no row has a value.
                        drt["ZG_In_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_In_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["ZG_Out_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_Out_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["CJ_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([CJ_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["PH_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([PH_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["ZG_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["MT_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([MT_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["XGWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([XGWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["FGWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([FGWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["NBWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([NBWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["TJWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([TJWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["Other_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([Other_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["HY_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([HY_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["KY_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([KY_Operate])", "OperationArea='" + oldOperationArea + "'");
                        drt["AD_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([AD_Operate])", "OperationArea='" + oldOperationArea + "'");

                        drt["BCard_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([BCard_Operate])", "OperationArea='" + oldOperationArea + "'");

                        drt["TeCard_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([TeCard_Operate])", "OperationArea='" + oldOperationArea + "'");

                        drt["Total"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([Total])", "OperationArea='" + oldOperationArea + "'");
                        datasetBalanceReceivableFollow.T_OutExcel.Rows.Add(drt);
                    }
                    oldOperationArea = dr["OperationArea"].ToString();
                    // DBNull becomes an empty string, so the subtotal built from this value always
                    // gets a string code.
                    oldCustRegionalCode = dr["CustRegionalCode"] == DBNull.Value ? "" : dr["CustRegionalCode"].ToString();
                    // One detail row per distinct CustName, OperationArea and MakeInvoiceCompany.
                    // CustRegionalCode and TheirRange come from the first source row of that
                    // group.
                    DataRow drd = datasetBalanceReceivableFollow.T_OutExcel.NewRow();
                    drd["CustRegionalCode"] = dr["CustRegionalCode"];
                    drd["Cust_Code"] = dr["Cust_Code"];
                    drd["CustName"] = dr["CustName"];
                    drd["OperationArea"] = dr["OperationArea"];
                    drd["TheirRange"] = dr["TheirRange"];
                    drd["MakeInvoiceCompany"] = dr["MakeInvoiceCompany"];

                    // Single quotes are doubled because a quote inside a DataTable expression
                    // literal is written as two quotes; a name such as A'B becomes A''B.
                    string MergeWhere = string.Format("CustName='{0}' and OperationArea='{1}' and MakeInvoiceCompany='{2}'", dr["CustName"].ToString().Replace("'", "''"), dr["OperationArea"].ToString().Replace("'", "''"), dr["MakeInvoiceCompany"].ToString().Replace("'", "''"));

                    // Selecting over the whole source table gathers every row of this group,
                    // including rows further down the ordered table. The outer loop later skips
                    // those rows through rowIDList.
                    DataRow[] drg = DS.Tables["T_Balance_ReceivableInfoFollow"].Select(MergeWhere);

                    foreach (DataRow dri in drg)
                    {
                        // Each operation type adds its RMB amount into one bucket column, and
                        // several types share a bucket. For example, 普货整车 and 普货集拼 both feed
                        // PH_Operate, and 快递业务, 代垫费 and 其它 all feed Other_Operate. A type with no
                        // case adds nothing. Example: 转关进口 100 and 海运业务 50 in one group give
                        // ZG_In_Operate 100 and HY_Operate 50.
                        switch (dri["OperationType"].ToString())
                        {
                            case "转关进口":
                            case "转关进口拼车":
                            case "转关进口整车":
                                // Convert.ToDecimal throws on DBNull. This case and the similar
                                // ones read the new row's bucket without a null check, so they
                                // need a non-null starting value. AD_Operate, BCard_Operate and
                                // TeCard_Operate are the ones checked for DBNull and treated as 0.
                                drd["ZG_In_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["ZG_In_Operate"]);
                                break;
                            case "转关出口":
                            case "转关出口拼车":
                            case "转关出口整车":
                                drd["ZG_Out_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["ZG_Out_Operate"]);
                                break;
                            case "城际结转":
                                drd["CJ_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["CJ_Operate"]);
                                break;
                            case "普货整车":
                                drd["PH_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["PH_Operate"]);
                                break;
                            case "普货集拼":
                                drd["PH_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["PH_Operate"]);
                                break;
                            case "中港整车":
                                drd["ZG_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["ZG_Operate"]);
                                break;
                            case "中港集拼":
                                drd["ZG_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["ZG_Operate"]);
                                break;
                            case "码头柜业务":
                                drd["MT_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["MT_Operate"]);
                                break;
                            case "HKS仓储及运输":
                                drd["XGWareHouse_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["XGWareHouse_Operate"]);
                                break;
                            case "FGL仓储及运输":
                                drd["FGWareHouse_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["FGWareHouse_Operate"]);
                                break;
                            case "宁波仓储及运输":
                                drd["NBWareHouse_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["NBWareHouse_Operate"]);
                                break;
                            case "天津仓储及运输":
                                drd["TJWareHouse_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["TJWareHouse_Operate"]);
                                break;
                            case "海运业务":
                                drd["HY_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["HY_Operate"]);
                                break;
                            case "空运业务":
                                drd["KY_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["KY_Operate"]);
                                break;
                            case "快递业务":
                                drd["Other_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["Other_Operate"]);
                                break;
                            case "行政业务":
                                decimal AD_OperateAmountReceivable = Convert.ToDecimal(dri["AmountReceivable"]);
                                // DBNull in the bucket counts as 0, so the first 行政业务 amount of a
                                // group starts the sum.
                                decimal AD_OperateRepeatAmountReceivable = drd["AD_Operate"] == System.DBNull.Value ? 0 : Convert.ToDecimal(drd["AD_Operate"]);
                                drd["AD_Operate"] = AD_OperateAmountReceivable + AD_OperateRepeatAmountReceivable;
                                break;
                            case "代垫费":
                            case "其它":
                                drd["Other_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + Convert.ToDecimal(drd["Other_Operate"]);
                                break;
                            case "标卡":
                            case "标卡整车":
                            case "标卡拼车":
                                drd["BCard_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + (drd["BCard_Operate"] == System.DBNull.Value ? 0 : Convert.ToDecimal(drd["BCard_Operate"]));
                                break;
                            case "特卡":
                            case "特卡整车":
                            case "特卡拼车":
                                drd["TeCard_Operate"] = Convert.ToDecimal(dri["AmountReceivable"]) + (drd["TeCard_Operate"] == System.DBNull.Value ? 0 : Convert.ToDecimal(drd["TeCard_Operate"]));
                                break;
                        }
                        // Every selected row is marked, whether or not a case matched, so the
                        // outer loop never starts a second detail row for the same group.
                        rowIDList.Add(dri["RowID"].ToString());
                    }
                    // Total adds all sixteen bucket columns. The last three are checked for an
                    // empty string form, which is what DBNull gives, and counted as 0. For the
                    // example above Total is 150.
                    drd["Total"] = Convert.ToDecimal(drd["Other_Operate"]) + Convert.ToDecimal(drd["NBWareHouse_Operate"]) + Convert.ToDecimal(drd["XGWareHouse_Operate"]) + Convert.ToDecimal(drd["MT_Operate"]) + Convert.ToDecimal(drd["ZG_Operate"]) + Convert.ToDecimal(drd["PH_Operate"]) + Convert.ToDecimal(drd["CJ_Operate"]) + Convert.ToDecimal(drd["ZG_Out_Operate"]) + Convert.ToDecimal(drd["ZG_In_Operate"]) + Convert.ToDecimal(drd["FGWareHouse_Operate"]) + Convert.ToDecimal(drd["TJWareHouse_Operate"]) + Convert.ToDecimal(drd["HY_Operate"]) + Convert.ToDecimal(drd["KY_Operate"]) + Convert.ToDecimal(drd["AD_Operate"].ToString() == "" ? 0 : drd["AD_Operate"]) + Convert.ToDecimal(drd["BCard_Operate"].ToString() == "" ? 0 : drd["BCard_Operate"]) + Convert.ToDecimal(drd["TeCard_Operate"].ToString() == "" ? 0 : drd["TeCard_Operate"]);
                    // The detail row is added after its Total is set, so the next subtotal's
                    // Compute includes it.
                    datasetBalanceReceivableFollow.T_OutExcel.Rows.Add(drd);
                }
                //合计最后一次操作地的合计
                //增加操作地小计合并行
                DataRow drs = datasetBalanceReceivableFollow.T_OutExcel.NewRow();
                // Built the same way as the in-loop subtotal. oldOperationArea now holds the area
                // of the final detail row, so this closes the last area, which the loop never
                // reaches with an area change.
                drs["CustName"] = "小计：";
                drs["CustRegionalCode"] = oldCustRegionalCode;
                drs["OperationArea"] = oldOperationArea;
                drs["MakeInvoiceCompany"] = oldMakeInvoiceCompany;
                drs["ZG_In_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_In_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["ZG_Out_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_Out_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["CJ_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([CJ_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["PH_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([PH_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["ZG_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([ZG_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["MT_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([MT_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["XGWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([XGWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["FGWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([FGWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["NBWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([NBWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["TJWareHouse_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([TJWareHouse_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["Other_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([Other_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["HY_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([HY_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["KY_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([KY_Operate])", "OperationArea='" + oldOperationArea + "'");
                drs["AD_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([AD_Operate])", "OperationArea='" + oldOperationArea + "'");

                drs["BCard_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([BCard_Operate])", "OperationArea='" + oldOperationArea + "'");

                drs["TeCard_Operate"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([TeCard_Operate])", "OperationArea='" + oldOperationArea + "'");

                drs["Total"] = datasetBalanceReceivableFollow.T_OutExcel.Compute("sum([Total])", "OperationArea='" + oldOperationArea + "'");
                datasetBalanceReceivableFollow.T_OutExcel.Rows.Add(drs);

                // The grand total is built from 小计 rows only, so detail amounts are not counted
                // twice.
                DataRow dra = datasetBalanceReceivableFollow.T_OutExcel.NewRow();
                dra["CustName"] = "总计：";
                dra["CustRegionalCode"] = "";
                dra["OperationArea"] = "全部";
                dra["MakeInvoiceCompany"] = "";
                foreach (DataRow dr in datasetBalanceReceivableFollow.T_OutExcel.Rows)
                {
                    // Subtotal rows are recognised only by their CustName text.
                    if (dr["CustName"].ToString() == "小计：")
                    {
                        // The accumulator starts as DBNull, whose string form is empty, so the
                        // first subtotal adds to 0. Each subtotal value is parsed from its string
                        // form, so a DBNull subtotal column would make Convert.ToDecimal throw a
                        // FormatException.
                        dra["ZG_In_Operate"] = (string.IsNullOrEmpty(dra["ZG_In_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["ZG_In_Operate"].ToString())) + Convert.ToDecimal(dr["ZG_In_Operate"].ToString());
                        dra["ZG_Out_Operate"] = (string.IsNullOrEmpty(dra["ZG_Out_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["ZG_Out_Operate"].ToString())) + Convert.ToDecimal(dr["ZG_Out_Operate"].ToString());
                        dra["CJ_Operate"] = (string.IsNullOrEmpty(dra["CJ_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["CJ_Operate"].ToString())) + Convert.ToDecimal(dr["CJ_Operate"].ToString());
                        dra["PH_Operate"] = (string.IsNullOrEmpty(dra["PH_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["PH_Operate"].ToString())) + Convert.ToDecimal(dr["PH_Operate"].ToString());
                        dra["ZG_Operate"] = (string.IsNullOrEmpty(dra["ZG_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["ZG_Operate"].ToString())) + Convert.ToDecimal(dr["ZG_Operate"].ToString());
                        dra["MT_Operate"] = (string.IsNullOrEmpty(dra["MT_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["MT_Operate"].ToString())) + Convert.ToDecimal(dr["MT_Operate"].ToString());
                        dra["XGWareHouse_Operate"] = (string.IsNullOrEmpty(dra["XGWareHouse_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["XGWareHouse_Operate"].ToString())) + Convert.ToDecimal(dr["XGWareHouse_Operate"].ToString());
                        dra["FGWareHouse_Operate"] = (string.IsNullOrEmpty(dra["FGWareHouse_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["FGWareHouse_Operate"].ToString())) + Convert.ToDecimal(dr["FGWareHouse_Operate"].ToString());
                        dra["NBWareHouse_Operate"] = (string.IsNullOrEmpty(dra["NBWareHouse_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["NBWareHouse_Operate"].ToString())) + Convert.ToDecimal(dr["NBWareHouse_Operate"].ToString());
                        dra["TJWareHouse_Operate"] = (string.IsNullOrEmpty(dra["TJWareHouse_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["TJWareHouse_Operate"].ToString())) + Convert.ToDecimal(dr["TJWareHouse_Operate"].ToString());
                        dra["Other_Operate"] = (string.IsNullOrEmpty(dra["Other_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["Other_Operate"].ToString())) + Convert.ToDecimal(dr["Other_Operate"].ToString());
                        dra["HY_Operate"] = (string.IsNullOrEmpty(dra["HY_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["HY_Operate"].ToString())) + Convert.ToDecimal(dr["HY_Operate"].ToString());
                        dra["KY_Operate"] = (string.IsNullOrEmpty(dra["KY_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["KY_Operate"].ToString())) + Convert.ToDecimal(dr["KY_Operate"].ToString());
                        dra["AD_Operate"] = (string.IsNullOrEmpty(dra["AD_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["AD_Operate"].ToString())) + Convert.ToDecimal(dr["AD_Operate"].ToString());

                        dra["BCard_Operate"] = (string.IsNullOrEmpty(dra["BCard_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["BCard_Operate"].ToString())) + Convert.ToDecimal(dr["BCard_Operate"].ToString());

                        dra["TeCard_Operate"] = (string.IsNullOrEmpty(dra["TeCard_Operate"].ToString()) ? 0 : Convert.ToDecimal(dra["TeCard_Operate"].ToString())) + Convert.ToDecimal(dr["TeCard_Operate"].ToString());

                        dra["Total"] = (string.IsNullOrEmpty(dra["Total"].ToString()) ? 0 : Convert.ToDecimal(dra["Total"].ToString())) + Convert.ToDecimal(dr["Total"].ToString());
                    }
                }
                datasetBalanceReceivableFollow.T_OutExcel.Rows.Add(dra);

                // Merge copies T_OutExcel into DS under that name, which the month check below
                // reads.
                DS.Merge(datasetBalanceReceivableFollow.T_OutExcel);

                //判断合计表中是否存在横跨月份的情况
                if (DS.Tables["T_OutExcel"].Rows.Count > 0)
                {
                    //是否存在横跨月份的情况
                    str = new string[] { " select * from T_Balance_ReceivableInfoFollow_OutExcelCompare  where 1=1 and TheirRange >= '", Convert.ToDateTime(DS.Tables["T_Balance_ReceivableInfoFollow"].Rows[0]["TheirRange"]).ToString("yyyy-MM-01"), "'  and TheirRange < '", Convert.ToDateTime(DS.Tables["T_Balance_ReceivableInfoFollow"].Rows[0]["TheirRange"]).AddMonths(1).ToString("yyyy-MM-01"), "'" };
                    strSql = string.Concat(str);
                    sqlCom.CommandText = strSql;
                    sqlCom.CommandType = CommandType.Text;
                    string[] tempStr = { "T_Balance_ReceivableInfoFollow_OutExcelCompare" };

                    // The compare rows are merged into DS and returned with the other tables.
                    DS.Merge(ExecuteDataSet(strSql, "T_Balance_ReceivableInfoFollow_OutExcelCompare"));

                    if (DS.Tables["T_Balance_ReceivableInfoFollow_OutExcelCompare"].Rows.Count > 0)
                    {
                    }
                    else
                    {
                        DataSetBalanceReceivableFollow dataSetBalanceReceivableFlowInfoExitst = new DataSetBalanceReceivableFollow();
                        dataSetBalanceReceivableFlowInfoExitst.Merge(DS.Tables["T_OutExcel"]);
                        dataSetBalanceReceivableFlowInfoExitst.AcceptChanges();

                        foreach (DataRow drHaveInfo in dataSetBalanceReceivableFlowInfoExitst.T_OutExcel.Rows)
                        {
                            if (!drHaveInfo["CustName"].Equals("小计："))
                            {
                                drHaveInfo.SetAdded();
                            }
                        }
                    }
                }
            }
            return DS;
        }
    }
}
