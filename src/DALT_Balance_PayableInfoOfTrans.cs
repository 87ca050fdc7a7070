/*
 * Saves pending changes in a DataTable of payable rows through insert, update and delete commands
 * in one batch call. UpdatePayableInfoOfTrans builds the three commands by name and operation
 * type, and AddCommandParam is the override that fills in each command's parameters by dispatching
 * to one of three private builders. Each parameter carries a SourceColumn, which ties it to the
 * DataTable column of that name, so a data adapter running the command reads the value from each
 * row. The insert list has 32 columns, the update list has the same 32 after RowID, and the delete
 * list has RowID alone.
 */
using System;
using System.Data;

using System.Data.SqlClient;


namespace DAL
{
    public class DALT_Balance_PayableInfoOfTrans : CommonClass
    {


        /// <summary>
        /// Receives the same operation type that UpdatePayableInfoOfTrans passes to
        /// InitSqlSPCommand with each command name, so each of the three commands gets its own
        /// parameter list. Any further operation type needs a new case here.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
                // Any other operation type leaves the command with no parameters at all.
                default:
                    break;

            }

        }

        #region 批量更新应付批次数据
        public bool UpdatePayableInfoOfTrans(DataTable dt)
        {
            // The commands are passed in the order insert, update, delete, each built with its own
            // operation type; the bool result is whatever the inherited DBUpdate reports.
            return DBUpdate(dt,
                                        InitSqlSPCommand("rp_InT_Balance_PayableInfoOfTrans", SqlCommandOptEnum.InsertOpt),
                                        InitSqlSPCommand("rp_upT_Balance_PayableInfoOfTrans", SqlCommandOptEnum.UpdateOpt),
                                        InitSqlSPCommand("delete_T_Balance_PayableInfoOfTrans", SqlCommandOptEnum.DeleteOpt)
                                       );

        }

        /// <summary>
        /// New rows send no RowID, only the 32 data columns. The update list repeats these columns
        /// in the same order after RowID, so a column added here must also be added to
        /// AddParameter_Update, or edits to it are never sent.
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            sqlComandInsert.Parameters.Add(new SqlParameter("@BillNo", System.Data.DbType.String));
            sqlComandInsert.Parameters["@BillNo"].SourceColumn = "BillNo";

            sqlComandInsert.Parameters.Add(new SqlParameter("@TheirRange", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@TheirRange"].SourceColumn = "TheirRange";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Type", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Type"].SourceColumn = "Type";

            // The carrier columns TransportCompanyCode, TransportCompanyName, TranOwner and
            // FirstCarNumber each need a matching column in the table passed in, because the
            // SourceColumn string is the only link between a parameter and a row value.
            sqlComandInsert.Parameters.Add(new SqlParameter("@TransportCompanyCode", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";
            sqlComandInsert.Parameters.Add(new SqlParameter("@TransportCompanyName", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@TransportCompanyName"].SourceColumn = "TransportCompanyName";

            sqlComandInsert.Parameters.Add(new SqlParameter("@TranOwner", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@TranOwner"].SourceColumn = "TranOwner";

            sqlComandInsert.Parameters.Add(new SqlParameter("@FirstCarNumber", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@FirstCarNumber"].SourceColumn = "FirstCarNumber";

            // The text columns from MonthBalanceType to CurrencyType are taken from the row as
            // they stand; this code does no conversion or checking of them.
            sqlComandInsert.Parameters.Add(new SqlParameter("@MonthBalanceType", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@MonthBalanceType"].SourceColumn = "MonthBalanceType";

            sqlComandInsert.Parameters.Add(new SqlParameter("@BillingStaff", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@BillingStaff"].SourceColumn = "BillingStaff";

            sqlComandInsert.Parameters.Add(new SqlParameter("@MakeInvoiceCompany", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany";

            sqlComandInsert.Parameters.Add(new SqlParameter("@PaymentCompany", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@PaymentCompany"].SourceColumn = "PaymentCompany";

            sqlComandInsert.Parameters.Add(new SqlParameter("@CurrencyType", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@CurrencyType"].SourceColumn = "CurrencyType";

            // The six money columns, AmountReceivable through UnpaidMoney, are read straight from
            // the row. No total such as SumMoney is worked out here, so whoever fills the
            // DataTable has to keep any relation between them.
            sqlComandInsert.Parameters.Add(new SqlParameter("@AmountReceivable", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@AmountReceivable"].SourceColumn = "AmountReceivable";

            sqlComandInsert.Parameters.Add(new SqlParameter("@HedgeMoney", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@HedgeMoney"].SourceColumn = "HedgeMoney";

            sqlComandInsert.Parameters.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@RequestMoney"].SourceColumn = "RequestMoney";

            sqlComandInsert.Parameters.Add(new SqlParameter("@UnRequestMoney", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@UnRequestMoney"].SourceColumn = "UnRequestMoney";

            sqlComandInsert.Parameters.Add(new SqlParameter("@SumMoney", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@SumMoney"].SourceColumn = "SumMoney";

            sqlComandInsert.Parameters.Add(new SqlParameter("@UnpaidMoney", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@UnpaidMoney"].SourceColumn = "UnpaidMoney";

            // The five date columns from PaymentDate to MakeInvoiceDate follow. A DBNull in the
            // row is passed on as DBNull, so an empty date reaches the database as NULL.
            sqlComandInsert.Parameters.Add(new SqlParameter("@PaymentDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@PaymentDate"].SourceColumn = "PaymentDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ReceivBillDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@ReceivBillDate"].SourceColumn = "ReceivBillDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ConfirmDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@ConfirmDate"].SourceColumn = "ConfirmDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ReceivInvoiceDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@ReceivInvoiceDate"].SourceColumn = "ReceivInvoiceDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@MakeInvoiceDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@MakeInvoiceDate"].SourceColumn = "MakeInvoiceDate";

            // InvoiceCode, FaPiaoLeiXing, AtemRemark, Remark and CheckState are mapped by the
            // exact spellings given here. Renaming a DataTable column without changing its
            // SourceColumn breaks the mapping.
            sqlComandInsert.Parameters.Add(new SqlParameter("@InvoiceCode", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@InvoiceCode"].SourceColumn = "InvoiceCode";

            sqlComandInsert.Parameters.Add(new SqlParameter("@FaPiaoLeiXing", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing";

            sqlComandInsert.Parameters.Add(new SqlParameter("@AtemRemark", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@AtemRemark"].SourceColumn = "AtemRemark";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Remark"].SourceColumn = "Remark";

            sqlComandInsert.Parameters.Add(new SqlParameter("@CheckState", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@CheckState"].SourceColumn = "CheckState";

            // The record and modify audit columns come last and are taken from the row as given.
            // Nothing here fills them, so RecordDate, Recorder, Modifier and ModifyDate must
            // already be set before saving.
            sqlComandInsert.Parameters.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@RecordDate"].SourceColumn = "RecordDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Recorder"].SourceColumn = "Recorder";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Modifier", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Modifier"].SourceColumn = "Modifier";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ModifyDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@ModifyDate"].SourceColumn = "ModifyDate";
        }

        /// <summary>
        /// Deletion sends only RowID, so the table must carry a RowID column for every row that may
        /// be deleted.
        /// </summary>
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            sqlCommandDelete.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            sqlCommandDelete.Parameters["@RowID"].SourceColumn = "RowID";
        }

        /// <summary>
        /// Updates identify the row by RowID and then send all 32 column values, even when only one
        /// of them changed.
        /// </summary>
        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            sqlCommandUpdate.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@RowID"].SourceColumn = "RowID";

            // From here on, the list matches AddParameter_Insert name for name and in the same
            // order; keep both lists in step when a column is added or removed.
            sqlCommandUpdate.Parameters.Add(new SqlParameter("@BillNo", System.Data.DbType.String));
            sqlCommandUpdate.Parameters["@BillNo"].SourceColumn = "BillNo";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@TheirRange", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@TheirRange"].SourceColumn = "TheirRange";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@Type", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@Type"].SourceColumn = "Type";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@TransportCompanyCode", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";
            sqlCommandUpdate.Parameters.Add(new SqlParameter("@TransportCompanyName", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@TransportCompanyName"].SourceColumn = "TransportCompanyName";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@TranOwner", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@TranOwner"].SourceColumn = "TranOwner";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@FirstCarNumber", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@FirstCarNumber"].SourceColumn = "FirstCarNumber";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@MonthBalanceType", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@MonthBalanceType"].SourceColumn = "MonthBalanceType";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@BillingStaff", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@BillingStaff"].SourceColumn = "BillingStaff";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@MakeInvoiceCompany", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@PaymentCompany", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@PaymentCompany"].SourceColumn = "PaymentCompany";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@CurrencyType", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@CurrencyType"].SourceColumn = "CurrencyType";

            // As on insert, money and date values are sent exactly as they stand in the row,
            // DBNull included.
            sqlCommandUpdate.Parameters.Add(new SqlParameter("@AmountReceivable", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@AmountReceivable"].SourceColumn = "AmountReceivable";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@HedgeMoney", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@HedgeMoney"].SourceColumn = "HedgeMoney";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@RequestMoney"].SourceColumn = "RequestMoney";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@UnRequestMoney", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@UnRequestMoney"].SourceColumn = "UnRequestMoney";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@SumMoney", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@SumMoney"].SourceColumn = "SumMoney";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@UnpaidMoney", System.Data.DbType.Decimal));
            sqlCommandUpdate.Parameters["@UnpaidMoney"].SourceColumn = "UnpaidMoney";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@PaymentDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@PaymentDate"].SourceColumn = "PaymentDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@ReceivBillDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@ReceivBillDate"].SourceColumn = "ReceivBillDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@ConfirmDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@ConfirmDate"].SourceColumn = "ConfirmDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@ReceivInvoiceDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@ReceivInvoiceDate"].SourceColumn = "ReceivInvoiceDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@MakeInvoiceDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@MakeInvoiceDate"].SourceColumn = "MakeInvoiceDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@InvoiceCode", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@InvoiceCode"].SourceColumn = "InvoiceCode";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@FaPiaoLeiXing", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@AtemRemark", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@AtemRemark"].SourceColumn = "AtemRemark";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@Remark"].SourceColumn = "Remark";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@CheckState", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@CheckState"].SourceColumn = "CheckState";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@RecordDate"].SourceColumn = "RecordDate";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@Recorder"].SourceColumn = "Recorder";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@Modifier", System.Data.DbType.AnsiString));
            sqlCommandUpdate.Parameters["@Modifier"].SourceColumn = "Modifier";

            sqlCommandUpdate.Parameters.Add(new SqlParameter("@ModifyDate", System.Data.DbType.DateTime));
            sqlCommandUpdate.Parameters["@ModifyDate"].SourceColumn = "ModifyDate";
        }
        #endregion

    }
}
