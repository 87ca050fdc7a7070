/*
 * Builds per-customer, per-month payable summaries for a year and also saves payable follow-up
 * rows through stored procedures. UpdateFollowMain passes a DataTable to the base class's DBUpdate
 * together with an insert, an update and a delete procedure command. AddCommandParam gives each of
 * those commands its parameter list, and each parameter is bound by SourceColumn to the DataTable
 * column of the same name. The two export methods run one month-window query for each month of the
 * year in StrSqlSelectCondition. They fold every returned payable row into one row per CustCode in
 * a typed DataSetBlanceOutExcel_HKD_RMB, holding Fee, RealFee, Balance and an all-back flag for
 * each month plus yearly totals, and return the result merged into a new DataSet. The non-RMB
 * export first loads the year's exchange rates and multiplies USD amounts by the rate of their own
 * month, while the RMB export takes every amount as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using MODEL;
using MODEL.PublicControl;

namespace DAL
{
    /// <summary>
    /// Data-access class for payable follow-up records. It declares no fields, so every export call
    /// builds its state in local variables and calls share nothing. It relies on CommonClass for
    /// InitSqlSPCommand, DBUpdate and ExecuteDataSet, and the only member it overrides is
    /// AddCommandParam.
    /// </summary>
    public class DALBalancePayableMain : CommonClass
    {
        /// <summary>
        /// Chooses the parameter list by command kind. InsertOpt, UpdateOpt and DeleteOpt each go
        /// to one builder below. Any other SqlCommandOptEnum value matches no case, so the command
        /// is left with whatever parameters it already had. The builders only append to the
        /// collection and never clear it first.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Each branch appends a complete parameter list. A new command kind needs both a new
            // case here and a builder, otherwise its command gets no parameters from this method.
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    // The insert list is the only one that marks @RowID as output, because the key
                    // comes from the procedure and not from the row.
                    AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    // The update list sends the same columns as the insert, but @RowID is an input
                    // there so the procedure receives the key of the record to change.
                    AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    // The delete list carries only the key, so the procedure can identify the
                    // record by nothing but the row's RowID.
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// Hands dt to DBUpdate together with three stored-procedure commands, in the order insert,
        /// update, delete, and returns DBUpdate's bool unchanged. Each procedure name is paired
        /// with the option that, in AddCommandParam, selects its parameter builder. Swapping a name
        /// without its option would give that procedure the wrong parameter list. The insert and
        /// update procedures carry the _zentadex suffix and the delete procedure does not.
        /// </summary>
        public bool UpdateFollowMain(DataTable dt)
        {

            // The three commands are created fresh on every call, so no parameter list survives
            // from one save to the next.
            return DBUpdate(dt,
                            InitSqlSPCommand("P_Balance_PayableInfoFollow_ADD_zentadex", SqlCommandOptEnum.InsertOpt),
                            InitSqlSPCommand("P_Balance_PayableInfoFollow_Update_zentadex", SqlCommandOptEnum.UpdateOpt),
                            InitSqlSPCommand("P_Balance_PayableInfoFollow_Delete", SqlCommandOptEnum.DeleteOpt)
                );
        }

        #region

        /// <summary>
        /// Parameters for the insert procedure. Each name must match a parameter of
        /// P_Balance_PayableInfoFollow_ADD_zentadex, and each SourceColumn must match a column of
        /// the table passed to UpdateFollowMain.
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // Each parameter is added and then looked up again by name to set its SourceColumn, so
            // both spellings of a name must match. The SqlParameterCollection string indexer
            // throws IndexOutOfRangeException for a name it does not hold.
            SqlParameterCollection col = sqlComandInsert.Parameters;
            // @RowID is the only parameter built with a SqlDbType and a size, here 50. It is the
            // record key, which the insert procedure supplies instead of reading it from the row.
            col.Add(new SqlParameter("@RowID", SqlDbType.Decimal, 50));
            col["@RowID"].SourceColumn = "RowID";
            // With Output direction the value sent in is ignored, so a new row's RowID cell does
            // not need a value. The value the procedure assigns can be read back from this
            // parameter. Because SourceColumn is RowID, a data adapter running this command can
            // write it back into the new row's RowID column.
            col["@RowID"].Direction = ParameterDirection.Output;

            // From here on each parameter copies one column of the row being saved. In every pair
            // the SourceColumn equals the parameter name without the @.
            col.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            col["@CustCode"].SourceColumn = "CustCode";

            col.Add(new SqlParameter("@CustName", DbType.AnsiString));
            col["@CustName"].SourceColumn = "CustName";

            col.Add(new SqlParameter("@CheckState", DbType.AnsiString));
            col["@CheckState"].SourceColumn = "CheckState";

            col.Add(new SqlParameter("@IsCancel", DbType.AnsiString));
            col["@IsCancel"].SourceColumn = "IsCancel";

            // TheirRange is sent like the other columns. The export methods below pick rows by a
            // TheirRange column of the same name in their view, one calendar month at a time.
            col.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            col["@TheirRange"].SourceColumn = "TheirRange";

            col.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            col["@OperationType"].SourceColumn = "OperationType";

            col.Add(new SqlParameter("@OperationArea", DbType.AnsiString));
            col["@OperationArea"].SourceColumn = "OperationArea";

            col.Add(new SqlParameter("@BusinessArea", DbType.String));
            col["@BusinessArea"].SourceColumn = "BusinessArea";

            col.Add(new SqlParameter("@MonthBalanceType", DbType.AnsiString));
            col["@MonthBalanceType"].SourceColumn = "MonthBalanceType";

            // The export methods branch on a CurrencyType column of the same name in their view.
            // "USD" or "美元" is converted with a monthly rate, "HKD" or "港币" is taken as is, and
            // "RMB" goes to the separate RMB export.
            col.Add(new SqlParameter("@CurrencyType", DbType.AnsiString));
            col["@CurrencyType"].SourceColumn = "CurrencyType";

            // AmountReceivable and HedgeMoney are the two amount columns in this list. The exports
            // read AmountReceivable from their view together with ReceivedMoney, which this
            // command does not send.
            col.Add(new SqlParameter("@AmountReceivable", DbType.Decimal));
            col["@AmountReceivable"].SourceColumn = "AmountReceivable";

            col.Add(new SqlParameter("@HedgeMoney", DbType.Decimal));
            col["@HedgeMoney"].SourceColumn = "HedgeMoney";

            col.Add(new SqlParameter("@ReceivBillDate", DbType.DateTime));
            col["@ReceivBillDate"].SourceColumn = "ReceivBillDate";

            col.Add(new SqlParameter("@ConfirmDate", DbType.DateTime));
            col["@ConfirmDate"].SourceColumn = "ConfirmDate";

            col.Add(new SqlParameter("@MakeInvoiceDate", DbType.DateTime));
            col["@MakeInvoiceDate"].SourceColumn = "MakeInvoiceDate";

            col.Add(new SqlParameter("@ReceivInvoiceDate", DbType.DateTime));
            col["@ReceivInvoiceDate"].SourceColumn = "ReceivInvoiceDate";

            // FaPiaoLeiXing is bound by that exact name on both sides, so the procedure parameter
            // and the DataTable column must use the same spelling.
            col.Add(new SqlParameter("@FaPiaoLeiXing", DbType.AnsiString));
            col["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing";

            col.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
            col["@InvoiceCode"].SourceColumn = "InvoiceCode";

            col.Add(new SqlParameter("@MakeInvoiceCompany", DbType.AnsiString));
            col["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany";

            col.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            col["@PaymentCompany"].SourceColumn = "PaymentCompany";

            col.Add(new SqlParameter("@BillingStaff", DbType.AnsiString));
            col["@BillingStaff"].SourceColumn = "BillingStaff";

            col.Add(new SqlParameter("@Remark", DbType.AnsiString));
            col["@Remark"].SourceColumn = "Remark";

            col.Add(new SqlParameter("@IsProblemCust", DbType.AnsiString));
            col["@IsProblemCust"].SourceColumn = "IsProblemCust";

            // Both the recorder pair and the modifier pair are sent on insert, so the procedure
            // receives whatever the new row holds in Modifier and ModifyDate as well.
            col.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            col["@Recorder"].SourceColumn = "Recorder";

            col.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            col["@RecordDate"].SourceColumn = "RecordDate";

            col.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            col["@Modifier"].SourceColumn = "Modifier";

            col.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            col["@ModifyDate"].SourceColumn = "ModifyDate";
        }

        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            // The only value sent is the RowID of the row being removed. Every other column of
            // that row is ignored by the delete procedure call.
            SqlParameterCollection col = sqlCommandDelete.Parameters;
            // Unlike the insert's @RowID, this one is an ordinary input. The row must therefore
            // still carry its key when it is deleted.
            col.Add(new SqlParameter("@RowID", DbType.Decimal));
            col["@RowID"].SourceColumn = "RowID";
        }

        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            // Same columns and order as the insert list. A column added to one list is not sent by
            // the other command unless it is added there too.
            SqlParameterCollection col = sqlCommandUpdate.Parameters;

            // No Output direction here, so this command only reads the row's RowID and never
            // writes it back.
            col.Add(new SqlParameter("@RowID", DbType.Decimal));
            col["@RowID"].SourceColumn = "RowID";

            col.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            col["@CustCode"].SourceColumn = "CustCode";

            col.Add(new SqlParameter("@CustName", DbType.AnsiString));
            col["@CustName"].SourceColumn = "CustName";

            col.Add(new SqlParameter("@CheckState", DbType.AnsiString));
            col["@CheckState"].SourceColumn = "CheckState";

            col.Add(new SqlParameter("@IsCancel", DbType.AnsiString));
            col["@IsCancel"].SourceColumn = "IsCancel";

            col.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            col["@TheirRange"].SourceColumn = "TheirRange";

            col.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            col["@OperationType"].SourceColumn = "OperationType";

            col.Add(new SqlParameter("@OperationArea", DbType.AnsiString));
            col["@OperationArea"].SourceColumn = "OperationArea";

            // BusinessArea is the one text column in this list whose second constructor argument
            // differs from the others. It mirrors the insert list exactly, so both lists stay
            // alike.
            col.Add(new SqlParameter("@BusinessArea", DbType.String));
            col["@BusinessArea"].SourceColumn = "BusinessArea";

            col.Add(new SqlParameter("@MonthBalanceType", DbType.AnsiString));
            col["@MonthBalanceType"].SourceColumn = "MonthBalanceType";

            col.Add(new SqlParameter("@CurrencyType", DbType.AnsiString));
            col["@CurrencyType"].SourceColumn = "CurrencyType";

            // AmountReceivable and HedgeMoney are sent on every update from the row's current
            // values, whether or not they changed.
            col.Add(new SqlParameter("@AmountReceivable", DbType.Decimal));
            col["@AmountReceivable"].SourceColumn = "AmountReceivable";

            col.Add(new SqlParameter("@HedgeMoney", DbType.Decimal));
            col["@HedgeMoney"].SourceColumn = "HedgeMoney";

            col.Add(new SqlParameter("@ReceivBillDate", DbType.DateTime));
            col["@ReceivBillDate"].SourceColumn = "ReceivBillDate";

            col.Add(new SqlParameter("@ConfirmDate", DbType.DateTime));
            col["@ConfirmDate"].SourceColumn = "ConfirmDate";

            col.Add(new SqlParameter("@MakeInvoiceDate", DbType.DateTime));
            col["@MakeInvoiceDate"].SourceColumn = "MakeInvoiceDate";

            col.Add(new SqlParameter("@ReceivInvoiceDate", DbType.DateTime));
            col["@ReceivInvoiceDate"].SourceColumn = "ReceivInvoiceDate";

            col.Add(new SqlParameter("@FaPiaoLeiXing", DbType.AnsiString));
            col["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing";

            col.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
            col["@InvoiceCode"].SourceColumn = "InvoiceCode";

            col.Add(new SqlParameter("@MakeInvoiceCompany", DbType.AnsiString));
            col["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany";

            col.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            col["@PaymentCompany"].SourceColumn = "PaymentCompany";

            col.Add(new SqlParameter("@BillingStaff", DbType.AnsiString));
            col["@BillingStaff"].SourceColumn = "BillingStaff";

            col.Add(new SqlParameter("@Remark", DbType.AnsiString));
            col["@Remark"].SourceColumn = "Remark";

            col.Add(new SqlParameter("@IsProblemCust", DbType.AnsiString));
            col["@IsProblemCust"].SourceColumn = "IsProblemCust";

            col.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            col["@Recorder"].SourceColumn = "Recorder";

            col.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            col["@RecordDate"].SourceColumn = "RecordDate";

            // The update sends Recorder and RecordDate as well, so the procedure receives the
            // creator fields again alongside the new modifier fields.
            col.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            col["@Modifier"].SourceColumn = "Modifier";

            col.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            col["@ModifyDate"].SourceColumn = "ModifyDate";
        }

        /// <summary>
        /// 导出账龄分析表
        /// </summary>
        public DataSet SelectAccountPayableAge_ForExport(SelectPaginationParameter param)
        {
            // dsAnn first holds the raw exchange-rate rows for the year. After the month loop it
            // is cleared and then receives the finished tables, so it serves as both scratch space
            // and return value.
            DataSet dsAnn = new DataSet();
            // The typed dataset holds the result. T_OutExcelMonth_ExchangeRate receives one row of
            // twelve monthly rates, and T_OutExcelMonth_Info receives one row per customer code
            // with Fee, RealFee, Balance and flag columns for each month plus TotalFee,
            // TotalRealFee and TotalBalance.
            DataSetBlanceOutExcel_HKD_RMB myMonthDataSet = new DataSetBlanceOutExcel_HKD_RMB();
            // StrSqlSelectCondition is used as a year prefix, not as a SQL condition. The code
            // appends "-01", "-0M" or "-M" to it and then parses or matches the result. With a
            // four-digit year Y it gives texts such as Y-01, Y-03 or Y-11.
            string sqlStringPar = param.StrSqlSelectCondition;
            SqlCommand objCommand = new SqlCommand();
            //首先取得换汇月份
            string sqlExchange = @"select Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate where 1=1 and Contract_Currency = '美元' and Balance_Currency = '港币'";
            // The rate query is narrowed to one year only when a value is given. Without one, it
            // loads every rate row whose currencies match.
            if (param.StrSqlSelectCondition != null)
            {
                // Bounds the rates to the year. Y + "-01" parses as the first day of January of Y
                // and formats as Y-01, and AddYears(1) gives (Y+1)-01. The filter is therefore
                // Rate_Date >= 'Y-01' and Rate_Date < '(Y+1)-01', which keeps all twelve months of
                // Y and nothing of the next year.
                sqlExchange += " and Rate_Date >= '" + Convert.ToDateTime(sqlStringPar + "-01").ToString("yyyy-01") + "' AND Rate_Date < '" + Convert.ToDateTime(sqlStringPar + "-01").AddYears(1).ToString("yyyy-01") + "'";
            }
            objCommand.CommandText = sqlExchange;
            objCommand.CommandType = CommandType.Text;
            // The rows are loaded under the name T_baseBalanceExchange_Rate so the month lookups
            // below can find them in dsAnn by that name. Merge adds the table to the still empty
            // dsAnn.
            dsAnn.Merge(this.ExecuteDataSet(sqlExchange, "T_baseBalanceExchange_Rate"));
            // One rate row is filled month by month and added to its table only after all twelve
            // months are done. A month with no rate row leaves its rate column unset.
            DataRow rowMonthInfo = myMonthDataSet.T_OutExcelMonth_ExchangeRate.NewRow();
            // Each pass handles one calendar month in order, 1 to 12. It looks up that month's
            // rate, queries that month's payables and folds them into the customer rows. Later
            // months therefore add to rows created by earlier months.
            for (int iMonth = 1; iMonth < 13; iMonth++)
            {
                // rowChange stays in scope for the whole pass, so every payable row of the month
                // uses the same rate, rowChange[0]. An empty array means no rate for this month.
                DataRow[] rowChange = null;
                // Months below 10 get a leading zero, so the filter text is 'Y-03' rather than
                // 'Y-3'. A rate row matches only if its Rate_Date compares equal to that
                // zero-padded year-month text.
                if (iMonth < 10)
                {
                    rowChange = dsAnn.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + sqlStringPar + "-0" + iMonth.ToString() + "'");
                }
                else
                {
                    // October to December already have two digits, giving 'Y-10', 'Y-11' and
                    // 'Y-12'.
                    rowChange = dsAnn.Tables["T_baseBalanceExchange_Rate"].Select("Rate_Date = '" + sqlStringPar + "-" + iMonth.ToString() + "'");
                }
                // If several rate rows share the month, only the first returned is used. If none
                // exist, the month's rate column stays unset and USD amounts of that month are not
                // added to the fees at all.
                if (rowChange.Length > 0)
                {
                    // Maps the month number to its rate column; for example iMonth 3 writes
                    // MarchRate and iMonth 12 writes DecemberRate.
                    switch (iMonth)
                    {
                        case 1: rowMonthInfo["JanuaryRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 2: rowMonthInfo["FebruaryRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 3: rowMonthInfo["MarchRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 4: rowMonthInfo["AprilRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 5: rowMonthInfo["MayRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 6: rowMonthInfo["JuneRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 7: rowMonthInfo["JulyRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 8: rowMonthInfo["AugustRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 9: rowMonthInfo["SeptemberRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 10: rowMonthInfo["OctoberRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 11: rowMonthInfo["NovemberRate"] = rowChange[0]["Exchange_Rate"]; break;
                        case 12: rowMonthInfo["DecemberRate"] = rowChange[0]["Exchange_Rate"]; break;
                    }
                }

                // A new DataSet for each month keeps that month's rows apart from the others. The
                // query result is merged in under the view's name so the loop below can find it.
                DataSet sqlDataSet = new DataSet();
                // Picks the month's payables by TheirRange. For year Y and iMonth 3, "Y-3" parses
                // as the first of March, giving TheirRange >= 'Y-03-01' and < 'Y-04-01'. For
                // December, AddMonths(1) rolls over to January of Y+1, so the year-end bound is
                // correct. RMB rows are left to SelectAccountPayableAge_RMBForExport. Ordering by
                // CustName and TheirRange decides which payable row creates a customer's row and
                // so which RowID that row carries.
                string sqlCondition = "Select * from V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB where  TheirRange >= '" + Convert.ToDateTime(sqlStringPar + "-" + iMonth.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" + Convert.ToDateTime(sqlStringPar + "-" + iMonth.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType <> 'RMB'  order by CustName,TheirRange";
                objCommand.CommandType = CommandType.Text;
                // Each month's query runs separately through ExecuteDataSet, so a year costs
                // twelve payable queries plus the one rate query.
                sqlDataSet.Merge(this.ExecuteDataSet(sqlCondition, "V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB"));
                //加入数据集
                foreach (DataRow rowBalanceInfo in sqlDataSet.Tables["V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB"].Rows)
                {
                    // Runs only for the very first payable row of January, when the customer
                    // table is still empty. This branch writes the amounts into the January
                    // columns; a first row of a later month is added by that month's branch below.
                    if (myMonthDataSet.T_OutExcelMonth_Info.Rows.Count < 1 && iMonth == 1)
                    {
                        // Builds the customer row from this payable row. CustCode becomes the key
                        // that later payable rows are matched on, and RowID later identifies the
                        // row in the de-duplication pass.
                        DataRow rowMonthInfoTrans = myMonthDataSet.T_OutExcelMonth_Info.NewRow();
                        rowMonthInfoTrans["CustCode"] = rowBalanceInfo["CustCode"];
                        rowMonthInfoTrans["CustName"] = rowBalanceInfo["CustName"];
                        rowMonthInfoTrans["RowID"] = rowBalanceInfo["RowID"];
                        // OperationType is a fixed text written for every customer row; it is not
                        // copied from the payable row.
                        rowMonthInfoTrans["OperationType"] = "运输费用";
                        // The currency decides the January charge. "USD" and "美元" are multiplied
                        // by this month's rate, "HKD" and "港币" are copied as they are, and any
                        // other currency gives 0. For example, 100 USD at a rate of 7.8 gives 780,
                        // and 100 HKD gives 100.
                        if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                        {
                            // The conversion needs both a rate row for the month and a non-empty
                            // Exchange_Rate. If either is missing, January_Fee is not written for
                            // this USD row.
                            if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                            {
                                //如果是美元 需要按照当月的汇率 转换成港币
                                rowMonthInfoTrans["January_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                            }
                        }
                        else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                        {
                            // HKD amounts are stored as the raw cell value, and the typed column
                            // converts it on assignment.
                            rowMonthInfoTrans["January_Fee"] = rowBalanceInfo["AmountReceivable"];
                        }
                        else
                        {
                            rowMonthInfoTrans["January_Fee"] = 0;
                        }

                        // ReceivedMoney follows the same currency rules and the same rate as
                        // AmountReceivable, so RealFee is in the same unit as Fee. For example, 40
                        // USD received at 7.8 gives 312.
                        if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                        {
                            if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                            {
                                rowMonthInfoTrans["January_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                            }
                        }
                        else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                        {
                            rowMonthInfoTrans["January_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                        }
                        else
                        {
                            rowMonthInfoTrans["January_RealFee"] = 0;
                        }
                        // A blank IsAllback counts as N. Any other value, not only Y, is recorded
                        // as Y.
                        if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                        {
                            rowMonthInfoTrans["January_AllBack"] = "N";
                        }
                        else
                        {
                            rowMonthInfoTrans["January_AllBack"] = "Y";
                        }
                        // The month's balance is charge minus receipt; with the figures above, 780
                        // - 312 = 468.
                        rowMonthInfoTrans["January_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]);
                        // The yearly total adds all twelve month columns even though only January
                        // was set here. The other columns must therefore already hold values
                        // Convert.ToDecimal accepts, which for a new row means the typed table's
                        // column defaults.
                        rowMonthInfoTrans["TotalFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]);
                        // Received amounts are totalled the same way, across all twelve RealFee
                        // columns of the row.
                        rowMonthInfoTrans["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]) +
                                                           Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);

                        // TotalBalance is total charged minus total received; in the example, 780
                        // - 312 = 468 while the other months hold nothing.
                        rowMonthInfoTrans["TotalBalance"] = Convert.ToDecimal(rowMonthInfoTrans["TotalFee"]) - Convert.ToDecimal(rowMonthInfoTrans["TotalRealFee"]);
                        // Once this row is added the table is no longer empty, so every later
                        // payable row, in any month, takes the else branch and is matched by
                        // CustCode.
                        myMonthDataSet.T_OutExcelMonth_Info.Rows.Add(rowMonthInfoTrans);
                    }
                    else
                    {
                        // Looks up the customer's existing row by CustCode. DataTable filters
                        // compare text case-insensitively unless the table's CaseSensitive is set,
                        // so codes that differ only in letter case share one row.
                        DataRow[] rowMonthInfoT = myMonthDataSet.T_OutExcelMonth_Info.Select("CustCode = '" + rowBalanceInfo["CustCode"].ToString() + "'");
                        // A match means the customer already has a row, made in this month or an
                        // earlier one. Only its first match is updated, and the amounts are added
                        // to what it holds rather than replacing it.
                        if (rowMonthInfoT.Length > 0)
                        {
                            // Only the column group of the current month changes. The row's other
                            // months keep what earlier passes wrote.
                            switch (iMonth)
                            {
                                // January for a customer who already has a row. For example, after
                                // 780 from a converted USD row, a further 200 HKD row makes
                                // January_Fee 980.
                                case 1:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            // Adds the converted amount to the stored January
                                            // charge, using this month's rate. With no usable rate
                                            // the stored value is left as it was.
                                            rowMonthInfoT[0]["January_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["January_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // A currency outside the four recognised texts leaves
                                        // January_Fee unchanged; the value is only read and
                                        // written back.
                                        rowMonthInfoT[0]["January_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["January_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["January_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["January_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]);
                                    }

                                    // The month's flag behaves as an AND over the month's payable
                                    // rows. Any N or blank row sets N, and a later row cannot turn
                                    // it back to Y, because Y is written only while the stored
                                    // flag is not N. For example, flags Y, N, Y in that order end
                                    // as N.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // A stored flag that is not N, including one never set
                                        // because the row was created in another month, is
                                        // replaced by Y.
                                        if (rowMonthInfoT[0]["January_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["January_AllBack"] = "Y";
                                        }
                                    }
                                    // Recomputed from the running totals. After 980 charged and
                                    // 312 received, January_Balance is 668.
                                    rowMonthInfoT[0]["January_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]);
                                    break;
                                // February repeats January's steps on the February columns. For
                                // example, 50 USD charged at a rate of 8 with 10 USD received adds
                                // 400 to February_Fee and 80 to February_RealFee.
                                case 2:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["February_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["February_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency keeps February_Fee unchanged.
                                        // This differs from a newly created row, where the same
                                        // case writes 0.
                                        rowMonthInfoT[0]["February_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["February_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["February_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["February_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]);
                                    }

                                    // Same AND rule for February's flag. A blank IsAllback counts
                                    // as N here as well.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["February_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    // If February held 0 before the example row, February_Balance
                                    // becomes 400 - 80 = 320.
                                    rowMonthInfoT[0]["February_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]);
                                    break;
                                // March uses March's rate, the rowChange found in this pass, not
                                // January's. The same USD amount can therefore convert differently
                                // in each month; 100 USD at 7.7 adds 770.
                                case 3:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["March_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["March_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves March_Fee as it stands.
                                        rowMonthInfoT[0]["March_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["March_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["March_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["March_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]);
                                    }

                                    // March flag: the first N or blank row of the month fixes it
                                    // at N for the rest of the pass.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["March_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["March_AllBack"] = "Y";
                                        }
                                    }

                                    // The March balance reflects every payable row folded into
                                    // March so far, because it is recomputed after each one.
                                    rowMonthInfoT[0]["March_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]);
                                    break;
                                // April adds to the April columns only. For example, 120 HKD
                                // charged and 120 received leaves April_Balance unchanged by this
                                // row, since 120 - 120 adds 0.
                                case 4:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["April_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["April_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves April_Fee untouched.
                                        rowMonthInfoT[0]["April_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["April_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["April_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["April_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]);
                                    }
                                    // The April flag follows the same rule: any N or blank row in
                                    // April makes the month N.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["April_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    // The April balance is rebuilt from the April running totals
                                    // after each row.
                                    rowMonthInfoT[0]["April_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]);
                                    break;
                                // May adds to the May columns. With no May rate row, a USD row
                                // changes neither May_Fee nor May_RealFee, while HKD rows of the
                                // same month are still added.
                                case 5:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["May_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["May_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency: May_Fee is re-read and written
                                        // back unchanged.
                                        rowMonthInfoT[0]["May_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["May_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["May_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["May_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]);
                                    }
                                    // The May flag uses the same AND rule as the other months.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["May_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    // The May balance is Fee minus RealFee as accumulated so far
                                    // in May.
                                    rowMonthInfoT[0]["May_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]);
                                    break;
                                // June adds to the June columns. For example, 10 USD at 7.8 adds
                                // 78 to June_Fee.
                                case 6:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["June_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["June_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves June_Fee unchanged.
                                        rowMonthInfoT[0]["June_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["June_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["June_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["June_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]);
                                    }
                                    // The June flag uses the same rule; a blank flag on any June
                                    // row makes June N.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["June_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    // The June balance is recomputed from the June running totals.
                                    rowMonthInfoT[0]["June_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]);
                                    break;
                                // July adds to the July columns. Two HKD rows of 300 and 150 leave
                                // July_Fee at 450 more than before them.
                                case 7:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["July_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["July_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves July_Fee unchanged.
                                        rowMonthInfoT[0]["July_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["July_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["July_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["July_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]);
                                    }
                                    // The July flag uses the same rule as every other month.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["July_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    // The July balance is recomputed from the July running totals.
                                    rowMonthInfoT[0]["July_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]);
                                    break;
                                // August adds to the August columns, converting USD rows with
                                // August's rate only.
                                case 8:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["August_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["August_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves August_Fee unchanged.
                                        rowMonthInfoT[0]["August_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["August_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["August_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["August_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]);
                                    }
                                    // The August flag uses the same AND rule.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["August_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    // The August balance is recomputed from the August running
                                    // totals.
                                    rowMonthInfoT[0]["August_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]);
                                    break;
                                // September follows the same steps, but its flag is kept in the
                                // column September_AllBalance. Code that reads the monthly flags
                                // has to use that name for September.
                                case 9:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["September_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["September_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves September_Fee unchanged.
                                        rowMonthInfoT[0]["September_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["September_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["September_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["September_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]);
                                    }
                                    // The same flag rule, written to September_AllBalance rather
                                    // than a September_AllBack column.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    // September_Balance is a separate column from the
                                    // September_AllBalance flag; this line sets the amount.
                                    rowMonthInfoT[0]["September_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]);
                                    break;
                                // October adds to the October columns. For example, 200 USD at
                                // 7.75 adds 1550 to October_Fee.
                                case 10:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["October_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["October_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves October_Fee unchanged.
                                        rowMonthInfoT[0]["October_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["October_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["October_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["October_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]);
                                    }
                                    // The October flag uses the same AND rule.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["October_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    // The October balance is recomputed from the October running
                                    // totals.
                                    rowMonthInfoT[0]["October_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]);
                                    break;
                                // November adds to the November columns, converting USD rows with
                                // November's rate.
                                case 11:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["November_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["November_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves November_Fee unchanged.
                                        rowMonthInfoT[0]["November_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["November_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["November_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["November_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]);
                                    }
                                    // The November flag uses the same AND rule.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["November_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    // The November balance is recomputed from the November running
                                    // totals.
                                    rowMonthInfoT[0]["November_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]);
                                    break;
                                // December adds to the December columns. Its payable rows come
                                // from the window that ends at the first day of the next year.
                                case 12:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["December_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }

                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["December_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    }
                                    else
                                    {
                                        // An unrecognised currency leaves December_Fee unchanged.
                                        rowMonthInfoT[0]["December_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]);
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoT[0]["December_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoT[0]["December_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    }
                                    else
                                    {
                                        rowMonthInfoT[0]["December_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]);
                                    }

                                    // The December flag uses the same AND rule.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["December_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    // The December balance is recomputed from the December running
                                    // totals.
                                    rowMonthInfoT[0]["December_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]);
                                    break;
                            }
                            // Yearly totals are rebuilt from all twelve months after every added
                            // payable row, so at the end of each update they match the month
                            // columns. For example, January 980 plus February 400 with other
                            // months at 0 gives TotalFee 1380.
                            rowMonthInfoT[0]["TotalFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]);
                            // The received total is rebuilt the same way. With January 312 and
                            // February 80 it is 392.
                            rowMonthInfoT[0]["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]) +
                                                               Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]);




                            // TotalBalance is the difference of the two totals; in the example,
                            // 1380 - 392 = 988.
                            rowMonthInfoT[0]["TotalBalance"] = Convert.ToDecimal(rowMonthInfoT[0]["TotalFee"]) - Convert.ToDecimal(rowMonthInfoT[0]["TotalRealFee"]);
                        }
                        else
                        {

                            // No row exists yet for this CustCode, so one is created from this
                            // payable row's key fields. Its RowID becomes the row's identity in
                            // the de-duplication pass.
                            DataRow rowMonthInfoTrans = myMonthDataSet.T_OutExcelMonth_Info.NewRow();
                            rowMonthInfoTrans["CustCode"] = rowBalanceInfo["CustCode"];
                            rowMonthInfoTrans["CustName"] = rowBalanceInfo["CustName"];
                            rowMonthInfoTrans["RowID"] = rowBalanceInfo["RowID"];
                            rowMonthInfoTrans["OperationType"] = "运输费用";
                            // Only the current month's columns are filled. The other months keep
                            // the typed table's defaults, which the totals below read.
                            switch (iMonth)
                            {
                                // January for a new customer. This is reached only when the table
                                // already has rows, because the very first January row takes the
                                // branch above.
                                case 1:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["January_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["January_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        // An unrecognised currency writes 0 to January_Fee. The
                                        // existing-row case leaves the column untouched instead.
                                        rowMonthInfoTrans["January_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["January_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["January_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["January_RealFee"] = 0;
                                    }
                                    // A new row starts its flag from this payable row alone: N for
                                    // N or blank, Y for anything else.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["January_AllBack"] = "Y";
                                    }
                                    rowMonthInfoTrans["January_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]);
                                    break;
                                // February for a new customer. For example, 200 HKD charged and 50
                                // received gives February_Fee 200, February_RealFee 50 and
                                // February_Balance 150.
                                case 2:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["February_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["February_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        // An unrecognised currency starts February at 0.
                                        rowMonthInfoTrans["February_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["February_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["February_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["February_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["February_AllBack"] = "Y";
                                    }
                                    // The first February balance comes from this one payable row.
                                    rowMonthInfoTrans["February_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]);
                                    break;
                                // March for a new customer. For example, 100 USD at 7.7 with
                                // nothing received gives March_Fee 770 and March_Balance 770.
                                case 3:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        // Without a usable March rate, a new USD customer's
                                        // March_Fee is not written and keeps its default.
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["March_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["March_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["March_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["March_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["March_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["March_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["March_AllBack"] = "Y";
                                    }
                                    // The first March balance comes from this one payable row.
                                    rowMonthInfoTrans["March_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]);
                                    break;
                                // April for a new customer, built from this one payable row.
                                case 4:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["April_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["April_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["April_Fee"] = 0;
                                    }
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["April_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["April_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["April_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["April_AllBack"] = "Y";
                                    }
                                    // The first April balance comes from this one payable row.
                                    rowMonthInfoTrans["April_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]);
                                    break;
                                // May for a new customer, built from this one payable row.
                                case 5:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["May_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["May_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["May_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["May_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["May_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["May_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["May_AllBack"] = "Y";
                                    }
                                    // The first May balance comes from this one payable row.
                                    rowMonthInfoTrans["May_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]);
                                    break;
                                // June for a new customer, built from this one payable row.
                                case 6:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["June_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["June_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["June_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["June_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["June_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["June_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["June_AllBack"] = "Y";
                                    }
                                    // The first June balance comes from this one payable row.
                                    rowMonthInfoTrans["June_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]);
                                    break;
                                // July for a new customer. For example, 300 HKD charged and 300
                                // received gives July_Balance 0.
                                case 7:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["July_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["July_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["July_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["July_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["July_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["July_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["July_AllBack"] = "Y";
                                    }
                                    // The first July balance comes from this one payable row.
                                    rowMonthInfoTrans["July_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]);
                                    break;
                                // August for a new customer, built from this one payable row.
                                case 8:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["August_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["August_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["August_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["August_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["August_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["August_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["August_AllBack"] = "Y";
                                    }
                                    // The first August balance comes from this one payable row.
                                    rowMonthInfoTrans["August_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]);
                                    break;
                                // September for a new customer; its flag again goes to
                                // September_AllBalance.
                                case 9:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["September_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["September_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["September_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["September_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["September_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["September_RealFee"] = 0;
                                    }
                                    // The starting flag for September is written to
                                    // September_AllBalance.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["September_AllBalance"] = "Y";
                                    }
                                    // The first September balance comes from this one payable row.
                                    rowMonthInfoTrans["September_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]);
                                    break;
                                // October for a new customer, built from this one payable row.
                                case 10:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["October_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["October_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["October_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["October_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["October_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["October_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["October_AllBack"] = "Y";
                                    }
                                    // The first October balance comes from this one payable row.
                                    rowMonthInfoTrans["October_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]);
                                    break;
                                // November for a new customer, built from this one payable row.
                                case 11:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["November_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["November_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["November_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["November_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["November_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["November_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["November_AllBack"] = "Y";
                                    }
                                    // The first November balance comes from this one payable row.
                                    rowMonthInfoTrans["November_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]);
                                    break;
                                // December for a new customer, who can appear for the first time
                                // in the last month of the year.
                                case 12:
                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["December_Fee"] = Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["December_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["December_Fee"] = 0;
                                    }

                                    if (rowBalanceInfo["CurrencyType"].ToString() == "USD" || rowBalanceInfo["CurrencyType"].ToString() == "美元")
                                    {
                                        if (rowChange.Length > 0 && rowChange[0]["Exchange_Rate"].ToString() != "")
                                        {
                                            rowMonthInfoTrans["December_RealFee"] = Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]) * Convert.ToDecimal(rowChange[0]["Exchange_Rate"]);
                                        }
                                    }
                                    else if (rowBalanceInfo["CurrencyType"].ToString() == "HKD" || rowBalanceInfo["CurrencyType"].ToString() == "港币")
                                    {
                                        rowMonthInfoTrans["December_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["December_RealFee"] = 0;
                                    }
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["December_AllBack"] = "Y";
                                    }
                                    // The first December balance comes from this one payable row.
                                    rowMonthInfoTrans["December_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);
                                    break;
                            }
                            // For a new row, TotalFee equals the current month's Fee plus whatever
                            // defaults the other eleven columns hold.
                            rowMonthInfoTrans["TotalFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]);
                            // TotalRealFee for the new row is computed the same way.
                            rowMonthInfoTrans["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]) +
                                                               Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);




                            // The new row's TotalBalance is its TotalFee minus its TotalRealFee.
                            rowMonthInfoTrans["TotalBalance"] = Convert.ToDecimal(rowMonthInfoTrans["TotalFee"]) - Convert.ToDecimal(rowMonthInfoTrans["TotalRealFee"]);
                            // After this add, later payable rows with the same CustCode, in this
                            // month or later ones, update this row instead of creating another.
                            myMonthDataSet.T_OutExcelMonth_Info.Rows.Add(rowMonthInfoTrans);
                        }
                    }


                }


            }
            // The rate row is added once, after all months. It carries only the months for which a
            // rate row was found.
            myMonthDataSet.T_OutExcelMonth_ExchangeRate.Rows.Add(rowMonthInfo);
            // Clear removes the raw rate rows from dsAnn but keeps the table. The returned DataSet
            // therefore still contains an empty T_baseBalanceExchange_Rate table beside the merged
            // result.
            dsAnn.Clear();
            //将数据进行去重
            myMonthDataSet.T_OutExcelMonth_Info.AcceptChanges();
            // lstCust records the codes already handled, so each code's sums are written once,
            // into the first row of that code in table order.
            List<string> lstCust = new List<string>();
            // sumIDS starts with -1 so the IN list is never empty and -1 must not be a real RowID.
            // With no duplicates the filter is RowID in (-1). If customer A sat on RowIDs 5 and 9,
            // 5 would be kept and the list would become -1,9.
            string sumIDS = "-1";
            foreach (DataRow rowCust in myMonthDataSet.T_OutExcelMonth_Info.Rows)
            {
                // A code seen before is skipped, so its later rows only contribute to the sums and
                // are never written to.
                if (lstCust.IndexOf(rowCust["CustCode"].ToString()) != -1)
                {
                    continue;
                }
                lstCust.Add(rowCust["CustCode"].ToString());
                // Filter text for the current code, for example CustCode = 'A001'.
                string custCode = "CustCode = '" + rowCust["CustCode"].ToString() + "'";
                // Each month column becomes the sum over all rows with this code. When the code
                // has a single row, the sum equals the row's own value, so the row keeps its
                // numbers.
                rowCust["January_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_Fee)", custCode);
                rowCust["February_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_Fee)", custCode);
                rowCust["March_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_Fee)", custCode);
                rowCust["April_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_Fee)", custCode);
                rowCust["May_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_Fee)", custCode);
                rowCust["June_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_Fee)", custCode);
                rowCust["July_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_Fee)", custCode);
                rowCust["August_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_Fee)", custCode);
                rowCust["September_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_Fee)", custCode);
                rowCust["October_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_Fee)", custCode);
                rowCust["November_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_Fee)", custCode);
                rowCust["December_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_Fee)", custCode);

                // Received amounts are summed per month the same way.
                rowCust["January_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", custCode);
                rowCust["February_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", custCode);
                rowCust["March_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", custCode);
                rowCust["April_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", custCode);
                rowCust["May_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", custCode);
                rowCust["June_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", custCode);
                rowCust["July_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", custCode);
                rowCust["August_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", custCode);
                rowCust["September_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", custCode);
                rowCust["October_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", custCode);
                rowCust["November_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", custCode);
                rowCust["December_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", custCode);

                // Monthly balances are summed directly from the rows, not recomputed from the
                // summed Fee and RealFee.
                rowCust["January_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_Balance)", custCode);
                rowCust["February_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_Balance)", custCode);
                rowCust["March_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_Balance)", custCode);
                rowCust["April_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_Balance)", custCode);
                rowCust["May_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_Balance)", custCode);
                rowCust["June_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_Balance)", custCode);
                rowCust["July_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_Balance)", custCode);
                rowCust["August_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_Balance)", custCode);
                rowCust["September_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_Balance)", custCode);
                rowCust["October_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_Balance)", custCode);
                rowCust["November_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_Balance)", custCode);
                rowCust["December_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_Balance)", custCode);

                // The three yearly totals are summed the same way, so the kept row ends with the
                // totals of all rows for the code.
                rowCust["TotalFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalFee)", custCode);
                rowCust["TotalRealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", custCode);
                rowCust["TotalBalance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", custCode);

                // Collects the RowIDs of the other rows with this code for deletion. RowID is
                // inserted into the filter unquoted, so it must be numeric. It must also be unique
                // across the table, because a kept row that shared its RowID with a collected one
                // would be deleted too.
                DataRow[] rowOldCust = myMonthDataSet.T_OutExcelMonth_Info.Select(custCode + " and RowID <> " + rowCust["RowID"].ToString().Trim());
                foreach (DataRow rowT in rowOldCust)
                    sumIDS = sumIDS + "," + rowT["RowID"].ToString();

            }
            // The collected rows are deleted in one pass after the scan, so the Rows collection is
            // not changed while it is being enumerated.
            DataRow[] rows = myMonthDataSet.T_OutExcelMonth_Info.Select("RowID in (" + sumIDS + ")");
            foreach (DataRow rowT in rows)
                rowT.Delete();
            // Because the table was committed before the scan, Delete only marked the rows, and
            // this AcceptChanges removes them.
            myMonthDataSet.T_OutExcelMonth_Info.AcceptChanges();


            // The finished tables, including the one-row rate table, are merged into dsAnn, which
            // is what the caller receives.
            dsAnn.Merge(myMonthDataSet);
            foreach (DataRow rowT in dsAnn.Tables["T_OutExcelMonth_Info"].Rows)
            {
                // A leading apostrophe is added to each CustCode in the returned rows, after
                // de-duplication, because all matching above works on the bare codes. In a
                // spreadsheet cell a leading apostrophe is the usual way to keep a value such as
                // 00123 as text instead of the number 123.
                rowT["CustCode"] = "'" + rowT["CustCode"].ToString();
            }
            // The result holds the emptied rate table, the typed dataset's tables, and one
            // customer row per code with prefixed codes.
            return dsAnn;
        }

        /// <summary>
        /// 导出账龄分析表人民币
        /// </summary>
        public DataSet SelectAccountPayableAge_RMBForExport(SelectPaginationParameter param)
        {
            // Unlike the non-RMB export, dsAnn is used here only for the result, because there is
            // no rate query and no rate row.
            DataSet dsAnn = new DataSet();
            // Same typed dataset as the other export. Its rate table is left without rows here.
            DataSetBlanceOutExcel_HKD_RMB myMonthDataSet = new DataSetBlanceOutExcel_HKD_RMB();
            // One pass for each month of the year in StrSqlSelectCondition. The year text is read
            // again and a new command object created in each pass, but only the query text
            // changes.
            for (int iMonth = 1; iMonth < 13; iMonth++)
            {
                // The year prefix works as in the other export. With year Y and iMonth 4 the text
                // "Y-4" parses as the first of April.
                string sqlStringPar = param.StrSqlSelectCondition;
                SqlCommand objCommand = new SqlCommand();
                DataSet sqlDataSet = new DataSet();
                // Same month window as the other export; for year Y and iMonth 11 it is TheirRange
                // >= 'Y-11-01' and < 'Y-12-01'. Only rows whose CurrencyType is exactly RMB are
                // taken. The two exports' filters are complements, except for rows with a NULL
                // CurrencyType, which neither query returns.
                string sqlCondition = "Select * from V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB where  TheirRange >= '" + Convert.ToDateTime(sqlStringPar + "-" + iMonth.ToString()).ToString("yyyy-MM-01") + "' AND TheirRange < '" + Convert.ToDateTime(sqlStringPar + "-" + iMonth.ToString()).AddMonths(1).ToString("yyyy-MM-01") + "' AND CurrencyType = 'RMB' order by CustName,TheirRange";
                objCommand.CommandType = CommandType.Text;
                // Loaded under the view's name so the loop below can reach it by that name.
                sqlDataSet.Merge(this.ExecuteDataSet(sqlCondition, "V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB"));
                //加入数据集
                foreach (DataRow rowBalanceInfo in sqlDataSet.Tables["V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB"].Rows)
                {
                    // Runs only for the first payable row of January, when the table is still
                    // empty. The amounts go into the January columns.
                    if (myMonthDataSet.T_OutExcelMonth_Info.Rows.Count < 1 && iMonth == 1)
                    {
                        // Builds the first customer row from the first RMB payable row of January.
                        // Its CustCode and RowID play the same roles as in the other export.
                        DataRow rowMonthInfoTrans = myMonthDataSet.T_OutExcelMonth_Info.NewRow();
                        rowMonthInfoTrans["CustCode"] = rowBalanceInfo["CustCode"];
                        rowMonthInfoTrans["CustName"] = rowBalanceInfo["CustName"];
                        rowMonthInfoTrans["RowID"] = rowBalanceInfo["RowID"];
                        rowMonthInfoTrans["OperationType"] = "运输费用";
                        // No currency handling here: the amounts are taken as stored, so
                        // January_Fee is AmountReceivable and January_RealFee is ReceivedMoney.
                        rowMonthInfoTrans["January_Fee"] = rowBalanceInfo["AmountReceivable"];
                        rowMonthInfoTrans["January_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                        // A blank IsAllback counts as N, and any other value is stored as Y.
                        if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                        {
                            rowMonthInfoTrans["January_AllBack"] = "N";
                        }
                        else
                        {
                            rowMonthInfoTrans["January_AllBack"] = "Y";
                        }
                        // For example, 500 charged and 200 received gives January_Balance 300.
                        rowMonthInfoTrans["January_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]);
                        // The yearly total reads all twelve Fee columns, so the eleven unset
                        // months must hold their typed-table defaults.
                        rowMonthInfoTrans["TotalFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]);
                        // The received total is summed across the twelve RealFee columns in the
                        // same way.
                        rowMonthInfoTrans["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]) +
                                                           Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);

                        // TotalBalance for the first row is 500 - 200 = 300 in the example, if the
                        // other months hold 0.
                        rowMonthInfoTrans["TotalBalance"] = Convert.ToDecimal(rowMonthInfoTrans["TotalFee"]) - Convert.ToDecimal(rowMonthInfoTrans["TotalRealFee"]);
                        // With this row in place, every later RMB payable row is matched by
                        // CustCode.
                        myMonthDataSet.T_OutExcelMonth_Info.Rows.Add(rowMonthInfoTrans);
                    }
                    else
                    {
                        // Looks up the customer's existing row by code, using the same
                        // case-insensitive DataTable filter as the other export.
                        DataRow[] rowMonthInfoT = myMonthDataSet.T_OutExcelMonth_Info.Select("CustCode = '" + rowBalanceInfo["CustCode"].ToString() + "'");
                        // A match means amounts are added to that row's current-month columns.
                        if (rowMonthInfoT.Length > 0)
                        {
                            switch (iMonth)
                            {
                                // Existing customer in January: amounts add straight to the
                                // January columns. For example, 300 on top of 500 gives
                                // January_Fee 800.
                                case 1:
                                    rowMonthInfoT[0]["January_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["January_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    // Same AND rule for the month's flag: any N or blank row makes
                                    // it N, and it stays N.
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["January_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["January_AllBack"] = "Y";
                                        }
                                    }
                                    // With 800 charged and 200 received, January_Balance becomes
                                    // 600.
                                    rowMonthInfoT[0]["January_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]);
                                    break;
                                // February for an existing customer: plain addition, with no rate.
                                case 2:
                                    rowMonthInfoT[0]["February_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["February_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        // Y is written only while February's stored flag is not N.
                                        if (rowMonthInfoT[0]["February_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["February_AllBack"] = "Y";
                                        }
                                    }
                                    // The February balance is recomputed from the running February
                                    // totals.
                                    rowMonthInfoT[0]["February_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]);
                                    break;
                                // March for an existing customer: plain addition.
                                case 3:
                                    rowMonthInfoT[0]["March_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["March_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["March_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["March_AllBack"] = "Y";
                                        }
                                    }
                                    // The March balance is recomputed from the running March
                                    // totals.
                                    rowMonthInfoT[0]["March_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]);
                                    break;
                                // April for an existing customer. For example, 250 charged and 100
                                // received add those figures to the April columns.
                                case 4:
                                    rowMonthInfoT[0]["April_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["April_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["April_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["April_AllBack"] = "Y";
                                        }
                                    }
                                    // The April balance is recomputed from the running April
                                    // totals.
                                    rowMonthInfoT[0]["April_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]);
                                    break;
                                // May for an existing customer: plain addition.
                                case 5:
                                    rowMonthInfoT[0]["May_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["May_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["May_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["May_AllBack"] = "Y";
                                        }
                                    }
                                    // The May balance is recomputed from the running May totals.
                                    rowMonthInfoT[0]["May_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]);
                                    break;
                                // June for an existing customer: plain addition.
                                case 6:
                                    rowMonthInfoT[0]["June_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["June_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["June_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["June_AllBack"] = "Y";
                                        }
                                    }
                                    // The June balance is recomputed from the running June totals.
                                    rowMonthInfoT[0]["June_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]);
                                    break;
                                // July for an existing customer: plain addition.
                                case 7:
                                    rowMonthInfoT[0]["July_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["July_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["July_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["July_AllBack"] = "Y";
                                        }
                                    }
                                    // The July balance is recomputed from the running July totals.
                                    rowMonthInfoT[0]["July_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]);
                                    break;
                                // August for an existing customer: plain addition.
                                case 8:
                                    rowMonthInfoT[0]["August_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["August_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["August_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["August_AllBack"] = "Y";
                                        }
                                    }
                                    // The August balance is recomputed from the running August
                                    // totals.
                                    rowMonthInfoT[0]["August_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]);
                                    break;
                                // September for an existing customer; as in the other export, its
                                // flag column is September_AllBalance.
                                case 9:
                                    rowMonthInfoT[0]["September_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["September_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        // The September flag is written to September_AllBalance.
                                        rowMonthInfoT[0]["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["September_AllBalance"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["September_AllBalance"] = "Y";
                                        }
                                    }
                                    // The September balance is recomputed from the running
                                    // September totals.
                                    rowMonthInfoT[0]["September_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]);
                                    break;
                                // October for an existing customer: plain addition.
                                case 10:
                                    rowMonthInfoT[0]["October_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["October_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["October_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["October_AllBack"] = "Y";
                                        }
                                    }
                                    // The October balance is recomputed from the running October
                                    // totals.
                                    rowMonthInfoT[0]["October_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]);
                                    break;
                                // November for an existing customer: plain addition.
                                case 11:
                                    rowMonthInfoT[0]["November_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["November_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["November_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["November_AllBack"] = "Y";
                                        }
                                    }
                                    // The November balance is recomputed from the running November
                                    // totals.
                                    rowMonthInfoT[0]["November_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]);
                                    break;
                                // December for an existing customer: plain addition.
                                case 12:
                                    rowMonthInfoT[0]["December_Fee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]) + Convert.ToDecimal(rowBalanceInfo["AmountReceivable"]);
                                    rowMonthInfoT[0]["December_RealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]) + Convert.ToDecimal(rowBalanceInfo["ReceivedMoney"]);
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoT[0]["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        if (rowMonthInfoT[0]["December_AllBack"].ToString() != "N")
                                        {
                                            rowMonthInfoT[0]["December_AllBack"] = "Y";
                                        }
                                    }
                                    // The December balance is recomputed from the running December
                                    // totals.
                                    rowMonthInfoT[0]["December_Balance"] = Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]) - Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]);
                                    break;
                            }
                            // Yearly totals are rebuilt from all twelve months after each payable
                            // row, so they stay in step with the month columns.
                            rowMonthInfoT[0]["TotalFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoT[0]["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoT[0]["December_Fee"]);
                            // The received total is rebuilt the same way.
                            rowMonthInfoT[0]["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoT[0]["January_RealFee"]) +
                                                               Convert.ToDecimal(rowMonthInfoT[0]["February_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["March_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["April_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["May_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["June_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["July_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["August_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["September_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["October_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["November_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoT[0]["December_RealFee"]);




                            // TotalBalance is the difference of the two rebuilt totals.
                            rowMonthInfoT[0]["TotalBalance"] = Convert.ToDecimal(rowMonthInfoT[0]["TotalFee"]) - Convert.ToDecimal(rowMonthInfoT[0]["TotalRealFee"]);
                        }
                        else
                        {

                            // First RMB payable row for this CustCode outside the very first
                            // January row, so a new customer row is created.
                            DataRow rowMonthInfoTrans = myMonthDataSet.T_OutExcelMonth_Info.NewRow();
                            rowMonthInfoTrans["CustCode"] = rowBalanceInfo["CustCode"];
                            rowMonthInfoTrans["CustName"] = rowBalanceInfo["CustName"];
                            rowMonthInfoTrans["RowID"] = rowBalanceInfo["RowID"];
                            rowMonthInfoTrans["OperationType"] = "运输费用";
                            // Only the current month's columns are set on the new row.
                            switch (iMonth)
                            {
                                // January for a new customer: this is reached only once the table
                                // already has rows.
                                case 1:
                                    rowMonthInfoTrans["January_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["January_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["January_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["January_AllBack"] = "Y";
                                    }
                                    // The first January balance comes from this one payable row.
                                    rowMonthInfoTrans["January_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]);
                                    break;
                                // February for a new customer. For example, 150 charged and 0
                                // received gives February_Balance 150.
                                case 2:
                                    rowMonthInfoTrans["February_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["February_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["February_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["February_AllBack"] = "Y";
                                    }
                                    // The first February balance comes from this one payable row.
                                    rowMonthInfoTrans["February_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]);
                                    break;
                                // March for a new customer, built from this one payable row.
                                case 3:
                                    rowMonthInfoTrans["March_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["March_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["March_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["March_AllBack"] = "Y";
                                    }
                                    // The first March balance comes from this one payable row.
                                    rowMonthInfoTrans["March_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]);
                                    break;
                                // April for a new customer, built from this one payable row.
                                case 4:
                                    rowMonthInfoTrans["April_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["April_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["April_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["April_AllBack"] = "Y";
                                    }

                                    // The first April balance comes from this one payable row.
                                    rowMonthInfoTrans["April_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]);
                                    break;
                                // May for a new customer, built from this one payable row.
                                case 5:
                                    rowMonthInfoTrans["May_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["May_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["May_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["May_AllBack"] = "Y";
                                    }
                                    // The first May balance comes from this one payable row.
                                    rowMonthInfoTrans["May_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]);
                                    break;
                                // June for a new customer, built from this one payable row.
                                case 6:
                                    rowMonthInfoTrans["June_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["June_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["June_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["June_AllBack"] = "Y";
                                    }
                                    // The first June balance comes from this one payable row.
                                    rowMonthInfoTrans["June_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]);
                                    break;
                                // July for a new customer, built from this one payable row.
                                case 7:
                                    rowMonthInfoTrans["July_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["July_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["July_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["July_AllBack"] = "Y";
                                    }
                                    // The first July balance comes from this one payable row.
                                    rowMonthInfoTrans["July_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]);
                                    break;
                                // August for a new customer, built from this one payable row.
                                case 8:
                                    rowMonthInfoTrans["August_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["August_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["August_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["August_AllBack"] = "Y";
                                    }
                                    // The first August balance comes from this one payable row.
                                    rowMonthInfoTrans["August_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]);
                                    break;
                                // September for a new customer, with the flag written to
                                // September_AllBalance.
                                case 9:
                                    rowMonthInfoTrans["September_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["September_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["September_AllBalance"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["September_AllBalance"] = "Y";
                                    }
                                    // The first September balance comes from this one payable row.
                                    rowMonthInfoTrans["September_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]);
                                    break;
                                // October for a new customer, built from this one payable row.
                                case 10:
                                    rowMonthInfoTrans["October_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["October_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["October_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["October_AllBack"] = "Y";
                                    }
                                    // The first October balance comes from this one payable row.
                                    rowMonthInfoTrans["October_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]);
                                    break;
                                // November for a new customer, built from this one payable row.
                                case 11:
                                    rowMonthInfoTrans["November_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["November_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["November_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["November_AllBack"] = "Y";
                                    }
                                    // The first November balance comes from this one payable row.
                                    rowMonthInfoTrans["November_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]);
                                    break;
                                // December for a new customer, built from this one payable row.
                                case 12:
                                    rowMonthInfoTrans["December_Fee"] = rowBalanceInfo["AmountReceivable"];
                                    rowMonthInfoTrans["December_RealFee"] = rowBalanceInfo["ReceivedMoney"];
                                    if (rowBalanceInfo["IsAllback"].ToString() == "N" || rowBalanceInfo["IsAllback"].ToString() == "")
                                    {
                                        rowMonthInfoTrans["December_AllBack"] = "N";
                                    }
                                    else
                                    {
                                        rowMonthInfoTrans["December_AllBack"] = "Y";
                                    }
                                    // The first December balance comes from this one payable row.
                                    rowMonthInfoTrans["December_Balance"] = Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]) - Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);
                                    break;
                            }
                            // The new row's TotalFee is its one filled month plus the defaults of
                            // the other eleven.
                            rowMonthInfoTrans["TotalFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["February_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["March_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["April_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["May_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["June_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["July_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["August_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["September_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["October_Fee"]) +
                                                         Convert.ToDecimal(rowMonthInfoTrans["November_Fee"]) +
                                                          Convert.ToDecimal(rowMonthInfoTrans["December_Fee"]);
                            // TotalRealFee for the new row is computed the same way.
                            rowMonthInfoTrans["TotalRealFee"] = Convert.ToDecimal(rowMonthInfoTrans["January_RealFee"]) +
                                                               Convert.ToDecimal(rowMonthInfoTrans["February_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["March_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["April_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["May_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["June_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["July_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["August_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["September_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["October_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["November_RealFee"]) +
                                                              Convert.ToDecimal(rowMonthInfoTrans["December_RealFee"]);




                            // The new row's TotalBalance is TotalFee minus TotalRealFee.
                            rowMonthInfoTrans["TotalBalance"] = Convert.ToDecimal(rowMonthInfoTrans["TotalFee"]) - Convert.ToDecimal(rowMonthInfoTrans["TotalRealFee"]);
                            // Later RMB rows with this code, in this month or later ones, update
                            // this row.
                            myMonthDataSet.T_OutExcelMonth_Info.Rows.Add(rowMonthInfoTrans);
                        }
                    }


                }
            }
            // dsAnn is still empty at this point, so this Clear has nothing to remove.
            dsAnn.Clear();
            //将数据进行去重
            myMonthDataSet.T_OutExcelMonth_Info.AcceptChanges();
            // lstCust ensures each code's sums are written once, into the first row of that code
            // in table order.
            List<string> lstCust = new List<string>();
            // Starts at -1 so the IN filter below is valid even when nothing is collected; -1 must
            // not be a real RowID.
            string sumIDS = "-1";
            foreach (DataRow rowCust in myMonthDataSet.T_OutExcelMonth_Info.Rows)
            {
                // Rows of a code already handled are skipped and are only counted in that code's
                // sums.
                if (lstCust.IndexOf(rowCust["CustCode"].ToString()) != -1)
                {
                    continue;
                }
                lstCust.Add(rowCust["CustCode"].ToString());
                // Filter text for this code, shared by the Compute calls and the Select below.
                string custCode = "CustCode = '" + rowCust["CustCode"].ToString() + "'";
                // Each month's charge becomes the sum over every row with this code. A code with a
                // single row keeps its own values.
                rowCust["January_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_Fee)", custCode);
                rowCust["February_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_Fee)", custCode);
                rowCust["March_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_Fee)", custCode);
                rowCust["April_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_Fee)", custCode);
                rowCust["May_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_Fee)", custCode);
                rowCust["June_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_Fee)", custCode);
                rowCust["July_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_Fee)", custCode);
                rowCust["August_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_Fee)", custCode);
                rowCust["September_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_Fee)", custCode);
                rowCust["October_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_Fee)", custCode);
                rowCust["November_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_Fee)", custCode);
                rowCust["December_Fee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_Fee)", custCode);

                // Received amounts are summed per month the same way.
                rowCust["January_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_RealFee)", custCode);
                rowCust["February_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_RealFee)", custCode);
                rowCust["March_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_RealFee)", custCode);
                rowCust["April_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_RealFee)", custCode);
                rowCust["May_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_RealFee)", custCode);
                rowCust["June_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_RealFee)", custCode);
                rowCust["July_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_RealFee)", custCode);
                rowCust["August_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_RealFee)", custCode);
                rowCust["September_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_RealFee)", custCode);
                rowCust["October_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_RealFee)", custCode);
                rowCust["November_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_RealFee)", custCode);
                rowCust["December_RealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_RealFee)", custCode);

                // Monthly balances are summed directly from the rows as well.
                rowCust["January_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(January_Balance)", custCode);
                rowCust["February_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(February_Balance)", custCode);
                rowCust["March_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(March_Balance)", custCode);
                rowCust["April_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(April_Balance)", custCode);
                rowCust["May_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(May_Balance)", custCode);
                rowCust["June_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(June_Balance)", custCode);
                rowCust["July_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(July_Balance)", custCode);
                rowCust["August_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(August_Balance)", custCode);
                rowCust["September_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(September_Balance)", custCode);
                rowCust["October_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(October_Balance)", custCode);
                rowCust["November_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(November_Balance)", custCode);
                rowCust["December_Balance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(December_Balance)", custCode);

                // The yearly totals are summed across the code's rows, so the kept row holds the
                // code's full figures.
                rowCust["TotalFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalFee)", custCode);
                rowCust["TotalRealFee"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalRealFee)", custCode);
                rowCust["TotalBalance"] = myMonthDataSet.T_OutExcelMonth_Info.Compute("sum(TotalBalance)", custCode);

                // Collects the other RowIDs of this code. RowID is placed in the filter unquoted
                // and must be numeric and unique across the table.
                DataRow[] rowOldCust = myMonthDataSet.T_OutExcelMonth_Info.Select(custCode + " and RowID <> " + rowCust["RowID"].ToString().Trim());
                foreach (DataRow rowT in rowOldCust)
                    sumIDS = sumIDS + "," + rowT["RowID"].ToString();

            }
            // Deletes the collected rows after the scan, so rows are not removed while the loop is
            // enumerating them.
            DataRow[] rows = myMonthDataSet.T_OutExcelMonth_Info.Select("RowID in (" + sumIDS + ")");
            foreach (DataRow rowT in rows)
                rowT.Delete();
            // The table was committed before the scan, so Delete only marked the rows and this
            // AcceptChanges removes them.
            myMonthDataSet.T_OutExcelMonth_Info.AcceptChanges();


            // The finished tables are merged into the empty dsAnn that is returned. Here the rate
            // table is merged without rows.
            dsAnn.Merge(myMonthDataSet);
            foreach (DataRow rowT in dsAnn.Tables["T_OutExcelMonth_Info"].Rows)
            {
                // Adds the leading apostrophe to each code after de-duplication, as the other
                // export does, so matching above still used the bare codes.
                rowT["CustCode"] = "'" + rowT["CustCode"].ToString();
            }
            // Returns the typed dataset's tables with one row per customer code and RMB amounts as
            // stored.
            return dsAnn;
        }
        #endregion




    }



}
