/*
 * Saves changes in a DataTable of clearing summary rows to SQL Server through three stored
 * procedures, in the same shape as the commission summary class. UpdateClearing_Sum creates
 * insert, update and delete commands with InitSqlSPCommand and passes them, with the table, to
 * DBUpdate. AddCommandParam overrides CommonClass and fills each command's parameter list
 * according to its SqlCommandOptEnum value. Insert binds thirty-five row columns, update binds the
 * same thirty-five plus RowID, and delete binds only RowID. Each parameter name is the column name
 * with an @ prefix, and SourceColumn ties it to that DataTable column.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;

namespace DAL
{
    /// <summary>
    /// DMeetClearing_Sum
    /// </summary>
    public class DMeetClearing_Sum : CommonClass
    {

        /// <summary>
        /// Relies entirely on the parameterless CommonClass constructor.
        /// </summary>
        public DMeetClearing_Sum()
        {
        }

        /// <summary>
        /// Forwards the flag, transaction and connection unchanged to CommonClass; the class adds
        /// no fields of its own.
        /// </summary>
        public DMeetClearing_Sum(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }


        #region 公共方法



        /// <summary>
        /// Returns DBUpdate's result directly. The commands go in insert, update, delete order, and
        /// each pairs a procedure name with the SqlCommandOptEnum value that AddCommandParam's
        /// switch uses to choose parameters. Procedure names and enum values must therefore stay
        /// matched in pairs, or a procedure would be given another operation's parameters.
        /// </summary>
        public bool UpdateClearing_Sum(DataTable dt)
        {
            return this.DBUpdate(dt,
                   this.InitSqlSPCommand("P_subMeetClearing_Sum_ADD", SqlCommandOptEnum.InsertOpt),
                   this.InitSqlSPCommand("P_subMeetClearing_Sum_Update", SqlCommandOptEnum.UpdateOpt),
                   this.InitSqlSPCommand("P_subMeetClearing_Sum_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Dispatches on optType to one of the three builders below. Values other than InsertOpt,
        /// UpdateOpt and DeleteOpt match no case, add nothing and leave the command without
        /// parameters.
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
            }
        }

        /// <summary>
        /// Binds the thirty-five columns an inserted row supplies, with no RowID. Every binding
        /// follows one pattern: add the parameter, fetch it back through the name indexer, then set
        /// SourceColumn. A typo that makes the two names differ throws IndexOutOfRangeException
        /// from the indexer.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            parameterCol["@PaymentCompany"].SourceColumn = "PaymentCompany";
            parameterCol.Add(new SqlParameter("@BillOwner", DbType.AnsiString));
            parameterCol["@BillOwner"].SourceColumn = "BillOwner";
            parameterCol.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            parameterCol["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            parameterCol.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            parameterCol["@CarNum"].SourceColumn = "CarNum";
            parameterCol.Add(new SqlParameter("@CarType", DbType.AnsiString));
            parameterCol["@CarType"].SourceColumn = "CarType";
            parameterCol.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            parameterCol["@AttributionDate"].SourceColumn = "AttributionDate";
            parameterCol.Add(new SqlParameter("@BusinessValue", DbType.Decimal));
            parameterCol["@BusinessValue"].SourceColumn = "BusinessValue";
            // No amount is derived in this class. YingfaCommission, Pension, ShouldTaxValue,
            // PersonalTax, OtherValue and ActualCommission are each read straight from their own
            // column, so any arithmetic linking them has to happen outside this class.
            parameterCol.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            parameterCol["@YingfaCommission"].SourceColumn = "YingfaCommission";
            parameterCol.Add(new SqlParameter("@Pension", DbType.Decimal));
            parameterCol["@Pension"].SourceColumn = "Pension";
            parameterCol.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            parameterCol["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            parameterCol.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            parameterCol["@PersonalTax"].SourceColumn = "PersonalTax";
            parameterCol.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            parameterCol["@OtherValue"].SourceColumn = "OtherValue";
            parameterCol.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            parameterCol["@ActualCommission"].SourceColumn = "ActualCommission";
            // MeetReimbursement, ChargebackValue and ActualReimbursement are three distinct
            // columns, and none is computed here from the others. The table needs each of them as
            // its own column.
            parameterCol.Add(new SqlParameter("@MeetReimbursement", DbType.Decimal));
            parameterCol["@MeetReimbursement"].SourceColumn = "MeetReimbursement";
            parameterCol.Add(new SqlParameter("@ChargebackValue", DbType.Decimal));
            parameterCol["@ChargebackValue"].SourceColumn = "ChargebackValue";
            parameterCol.Add(new SqlParameter("@ActualReimbursement", DbType.Decimal));
            parameterCol["@ActualReimbursement"].SourceColumn = "ActualReimbursement";
            parameterCol.Add(new SqlParameter("@BillingDate", DbType.DateTime));
            parameterCol["@BillingDate"].SourceColumn = "BillingDate";
            parameterCol.Add(new SqlParameter("@ActualFreightDate", DbType.DateTime));
            parameterCol["@ActualFreightDate"].SourceColumn = "ActualFreightDate";
            parameterCol.Add(new SqlParameter("@ExpectedDate", DbType.DateTime));
            parameterCol["@ExpectedDate"].SourceColumn = "ExpectedDate";
            parameterCol.Add(new SqlParameter("@PostsVotesAllValue", DbType.Decimal));
            parameterCol["@PostsVotesAllValue"].SourceColumn = "PostsVotesAllValue";
            // ProvidedPostsNum and EmptyPostsNum are counts but are bound the same way as the
            // money values; each parameter takes whatever the row holds in that column.
            parameterCol.Add(new SqlParameter("@ProvidedPostsNum", DbType.Decimal));
            parameterCol["@ProvidedPostsNum"].SourceColumn = "ProvidedPostsNum";
            parameterCol.Add(new SqlParameter("@EmptyPostsNum", DbType.Decimal));
            parameterCol["@EmptyPostsNum"].SourceColumn = "EmptyPostsNum";
            parameterCol.Add(new SqlParameter("@BillCheckDate", DbType.DateTime));
            parameterCol["@BillCheckDate"].SourceColumn = "BillCheckDate";
            parameterCol.Add(new SqlParameter("@ACSingleDate", DbType.DateTime));
            parameterCol["@ACSingleDate"].SourceColumn = "ACSingleDate";
            parameterCol.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            parameterCol["@AccountCode"].SourceColumn = "AccountCode";
            parameterCol.Add(new SqlParameter("@CarKind", DbType.AnsiString));
            parameterCol["@CarKind"].SourceColumn = "CarKind";
            parameterCol.Add(new SqlParameter("@AdvanceFee", DbType.Decimal));
            parameterCol["@AdvanceFee"].SourceColumn = "AdvanceFee";
            // ChargebackValue_One is its own column, bound separately from ChargebackValue above,
            // so both names must exist in the table.
            parameterCol.Add(new SqlParameter("@ChargebackValue_One", DbType.Decimal));
            parameterCol["@ChargebackValue_One"].SourceColumn = "ChargebackValue_One";
            parameterCol.Add(new SqlParameter("@PrintType", DbType.AnsiString));
            parameterCol["@PrintType"].SourceColumn = "PrintType";
            parameterCol.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameterCol["@Remark"].SourceColumn = "Remark";
            parameterCol.Add(new SqlParameter("@DeductRemark", DbType.AnsiString));
            parameterCol["@DeductRemark"].SourceColumn = "DeductRemark";
            parameterCol.Add(new SqlParameter("@OtherItmMoney", DbType.Decimal));
            parameterCol["@OtherItmMoney"].SourceColumn = "OtherItmMoney";
            // Column names such as OilCardMony and GprsUseMony are used exactly as spelled.
            // Correcting the spelling in only one place, here or in the DataTable, would break the
            // match between SourceColumn and the table's column.
            parameterCol.Add(new SqlParameter("@OilCardMony", DbType.Decimal));
            parameterCol["@OilCardMony"].SourceColumn = "OilCardMony";
            parameterCol.Add(new SqlParameter("@GprsUseMony", DbType.Decimal));
            parameterCol["@GprsUseMony"].SourceColumn = "GprsUseMony";
            parameterCol.Add(new SqlParameter("@ManageMony", DbType.Decimal));
            parameterCol["@ManageMony"].SourceColumn = "ManageMony";
        }

        /// <summary>
        /// Binds the same thirty-five columns as insert plus RowID, which here sits second, after
        /// PaymentCompany, rather than first. Any column added to or removed from the insert list
        /// needs the same change here for updates to carry it.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            parameterCol["@PaymentCompany"].SourceColumn = "PaymentCompany";
            // RowID is the only binding update has that insert lacks, and it is also the only
            // value delete sends.
            parameterCol.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameterCol["@RowID"].SourceColumn = "RowID";
            parameterCol.Add(new SqlParameter("@BillOwner", DbType.AnsiString));
            parameterCol["@BillOwner"].SourceColumn = "BillOwner";
            parameterCol.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            parameterCol["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            parameterCol.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            parameterCol["@CarNum"].SourceColumn = "CarNum";
            parameterCol.Add(new SqlParameter("@CarType", DbType.AnsiString));
            parameterCol["@CarType"].SourceColumn = "CarType";
            parameterCol.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            parameterCol["@AttributionDate"].SourceColumn = "AttributionDate";
            parameterCol.Add(new SqlParameter("@BusinessValue", DbType.Decimal));
            parameterCol["@BusinessValue"].SourceColumn = "BusinessValue";
            parameterCol.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            parameterCol["@YingfaCommission"].SourceColumn = "YingfaCommission";
            parameterCol.Add(new SqlParameter("@Pension", DbType.Decimal));
            parameterCol["@Pension"].SourceColumn = "Pension";
            parameterCol.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            parameterCol["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            parameterCol.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            parameterCol["@PersonalTax"].SourceColumn = "PersonalTax";
            parameterCol.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            parameterCol["@OtherValue"].SourceColumn = "OtherValue";
            parameterCol.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            parameterCol["@ActualCommission"].SourceColumn = "ActualCommission";
            parameterCol.Add(new SqlParameter("@MeetReimbursement", DbType.Decimal));
            parameterCol["@MeetReimbursement"].SourceColumn = "MeetReimbursement";
            parameterCol.Add(new SqlParameter("@ChargebackValue", DbType.Decimal));
            parameterCol["@ChargebackValue"].SourceColumn = "ChargebackValue";
            parameterCol.Add(new SqlParameter("@ActualReimbursement", DbType.Decimal));
            parameterCol["@ActualReimbursement"].SourceColumn = "ActualReimbursement";
            parameterCol.Add(new SqlParameter("@BillingDate", DbType.DateTime));
            parameterCol["@BillingDate"].SourceColumn = "BillingDate";
            parameterCol.Add(new SqlParameter("@ActualFreightDate", DbType.DateTime));
            parameterCol["@ActualFreightDate"].SourceColumn = "ActualFreightDate";
            parameterCol.Add(new SqlParameter("@ExpectedDate", DbType.DateTime));
            parameterCol["@ExpectedDate"].SourceColumn = "ExpectedDate";
            parameterCol.Add(new SqlParameter("@PostsVotesAllValue", DbType.Decimal));
            parameterCol["@PostsVotesAllValue"].SourceColumn = "PostsVotesAllValue";
            parameterCol.Add(new SqlParameter("@ProvidedPostsNum", DbType.Decimal));
            parameterCol["@ProvidedPostsNum"].SourceColumn = "ProvidedPostsNum";
            parameterCol.Add(new SqlParameter("@EmptyPostsNum", DbType.Decimal));
            parameterCol["@EmptyPostsNum"].SourceColumn = "EmptyPostsNum";
            parameterCol.Add(new SqlParameter("@BillCheckDate", DbType.DateTime));
            parameterCol["@BillCheckDate"].SourceColumn = "BillCheckDate";
            parameterCol.Add(new SqlParameter("@ACSingleDate", DbType.DateTime));
            parameterCol["@ACSingleDate"].SourceColumn = "ACSingleDate";
            parameterCol.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            parameterCol["@AccountCode"].SourceColumn = "AccountCode";
            parameterCol.Add(new SqlParameter("@CarKind", DbType.AnsiString));
            parameterCol["@CarKind"].SourceColumn = "CarKind";
            // AdvanceFee through ManageMony repeat the end of the insert list one for one, in the
            // same order.
            parameterCol.Add(new SqlParameter("@AdvanceFee", DbType.Decimal));
            parameterCol["@AdvanceFee"].SourceColumn = "AdvanceFee";
            parameterCol.Add(new SqlParameter("@ChargebackValue_One", DbType.Decimal));
            parameterCol["@ChargebackValue_One"].SourceColumn = "ChargebackValue_One";
            parameterCol.Add(new SqlParameter("@PrintType", DbType.AnsiString));
            parameterCol["@PrintType"].SourceColumn = "PrintType";
            parameterCol.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameterCol["@Remark"].SourceColumn = "Remark";
            parameterCol.Add(new SqlParameter("@DeductRemark", DbType.AnsiString));
            parameterCol["@DeductRemark"].SourceColumn = "DeductRemark";
            parameterCol.Add(new SqlParameter("@OtherItmMoney", DbType.Decimal));
            parameterCol["@OtherItmMoney"].SourceColumn = "OtherItmMoney";
            parameterCol.Add(new SqlParameter("@OilCardMony", DbType.Decimal));
            parameterCol["@OilCardMony"].SourceColumn = "OilCardMony";
            parameterCol.Add(new SqlParameter("@GprsUseMony", DbType.Decimal));
            parameterCol["@GprsUseMony"].SourceColumn = "GprsUseMony";
            parameterCol.Add(new SqlParameter("@ManageMony", DbType.Decimal));
            parameterCol["@ManageMony"].SourceColumn = "ManageMony";
        }

        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameterCol["@RowID"].SourceColumn = "RowID";
        }

        #endregion
    }
}
