/*
 * Saves account-checking order header rows held in a DataTable through three stored procedures:
 * one for insert, one for update and one for delete. The public methods build commands with
 * InitSqlSPCommand and hand them, with the table, to the inherited DBUpdate. AddCommandParam
 * overrides a base hook and fills each command's parameters according to its operation kind. Each
 * parameter is bound by SourceColumn to the DataTable column of the same name, so the row values
 * become the procedure arguments. On insert, AccountCode is an output parameter, and
 * AddCheckingOrderMain reads the new code back from the first row after the save.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    /// DBUpdate, InitSqlSPCommand and the SqlCommandOptEnum-driven AddCommandParam hook all come
    /// from CommonClass, so this class only supplies procedure names and parameter lists.
    /// </summary>
    public class DBalanceAccountCheckingOrderMain : CommonClass
    {
        public DBalanceAccountCheckingOrderMain()
        {
        }

        /// <summary>
        /// Forwards the autonomy flag, transaction and connection to CommonClass unchanged, so
        /// saves can run on a connection and transaction the caller already holds; nothing here
        /// checks them for null.
        /// </summary>
        public DBalanceAccountCheckingOrderMain(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// 修改单据 增、删、改
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateCheckingOrderMain(DataTable dt)
        {
            // DBUpdate receives an insert, an update and a delete command in that order, so one
            // table with mixed changes can be saved in a single call; which command a given row
            // uses is decided inside DBUpdate.
            return DBUpdate(dt,
                                   InitSqlSPCommand("P_Balance_AccountCheckingOrder_Main_ADD", SqlCommandOptEnum.InsertOpt),
                                   InitSqlSPCommand("P_Balance_AccountCheckingOrder_Main_Update", SqlCommandOptEnum.UpdateOpt),
                                   InitSqlSPCommand("P_Balance_AccountCheckingOrder_Main_Delete", SqlCommandOptEnum.DeleteOpt)
                );
        }

        /// <summary>
        /// 新增单据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string AddCheckingOrderMain(DataTable dt)
        {
            // Starting from an empty string means a failed save returns "" rather than null, so
            // callers test the result for emptiness.
            String obj = "";
            // Only the insert command is supplied and the update and delete slots are null, so
            // this path handles new rows only.
            if (DBUpdate(dt, InitSqlSPCommand("P_Balance_AccountCheckingOrder_Main_ADD", SqlCommandOptEnum.InsertOpt), null, null))
            {
                // The code is read from the row rather than from the command, which works because
                // the output @AccountCode is bound to this column and ADO.NET writes output values
                // back into the updated row; for example, a procedure result of "AC001 " comes
                // back as "AC001". The table must hold at least one row, and with several rows
                // only the first row's code is returned.
                obj = dt.Rows[0]["AccountCode"].ToString().Trim();
            }
            return obj;
        }
        /// <summary>
        /// Chooses the parameter list by operation kind; any other enum value falls through the
        /// switch and leaves the command with no parameters.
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
        /// Delete needs only the key, so AccountCode alone is bound; the other columns of the row
        /// are not sent.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objPara = objSqlCommand.Parameters;
            objPara.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            objPara["@AccountCode"].SourceColumn = "AccountCode";
        }

        /// <summary>
        /// Update sends the key as an input plus every other header column, so the row's current
        /// values overwrite the stored record. AnsiString maps to VarChar, and the sizes of input
        /// strings are inferred from the values.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objPara = objSqlCommand.Parameters;
            objPara.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            objPara["@AccountCode"].SourceColumn = "AccountCode";

            objPara.Add(new SqlParameter("@AccountDate", DbType.DateTime));
            objPara["@AccountDate"].SourceColumn = "AccountDate";
            objPara.Add(new SqlParameter("@AccountType", DbType.AnsiString));
            objPara["@AccountType"].SourceColumn = "AccountType";
            objPara.Add(new SqlParameter("@AccountBatch", DbType.AnsiString));
            objPara["@AccountBatch"].SourceColumn = "AccountBatch";

            objPara.Add(new SqlParameter("@AccountCarNumber", DbType.AnsiString));
            objPara["@AccountCarNumber"].SourceColumn = "AccountCarNumber";

            objPara.Add(new SqlParameter("@AccountCarMaster", DbType.AnsiString));
            objPara["@AccountCarMaster"].SourceColumn = "AccountCarMaster";
            objPara.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString));
            objPara["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";

            objPara.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString));
            objPara["@TransportCompanyName"].SourceColumn = "TransportCompanyName";
            objPara.Add(new SqlParameter("@ShortTranCompanyCode", DbType.AnsiString));
            objPara["@ShortTranCompanyCode"].SourceColumn = "ShortTranCompanyCode";

            objPara.Add(new SqlParameter("@ShortTranCompanyName", DbType.AnsiString));
            objPara["@ShortTranCompanyName"].SourceColumn = "ShortTranCompanyName";
            // Amount columns are sent as Decimal without an explicit precision or scale, so the
            // values pass through as they are in the row.
            objPara.Add(new SqlParameter("@AccountTotalFee", DbType.Decimal));
            objPara["@AccountTotalFee"].SourceColumn = "AccountTotalFee";

            objPara.Add(new SqlParameter("@IsWriteOff", DbType.AnsiString));
            objPara["@IsWriteOff"].SourceColumn = "IsWriteOff";
            objPara.Add(new SqlParameter("@IsAuditing", DbType.AnsiString));
            objPara["@IsAuditing"].SourceColumn = "IsAuditing";

            objPara.Add(new SqlParameter("@Auditor", DbType.AnsiString));
            objPara["@Auditor"].SourceColumn = "Auditor";
            objPara.Add(new SqlParameter("@AuditingDate", DbType.DateTime));
            objPara["@AuditingDate"].SourceColumn = "AuditingDate";

            objPara.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            objPara["@Recorder"].SourceColumn = "Recorder";
            objPara.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            objPara["@RecordDate"].SourceColumn = "RecordDate";

            objPara.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            objPara["@Modifier"].SourceColumn = "Modifier";
            objPara.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            objPara["@ModifyDate"].SourceColumn = "ModifyDate";

            // Both company codes are sent on every update, so a row must carry them or the stored
            // values are replaced with whatever the row holds, including DBNull.
            objPara.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            objPara["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            objPara.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            objPara["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";

            objPara.Add(new SqlParameter("@OtherDeductFee", DbType.Decimal));
            objPara["@OtherDeductFee"].SourceColumn = "OtherDeductFee";
            objPara.Add(new SqlParameter("@DriverOtherChargesFee", DbType.Decimal));
            objPara["@DriverOtherChargesFee"].SourceColumn = "DriverOtherChargesFee";

            objPara.Add(new SqlParameter("@AccidentLoanFee", DbType.Decimal));
            objPara["@AccidentLoanFee"].SourceColumn = "AccidentLoanFee";
            objPara.Add(new SqlParameter("@OtherLoanFee", DbType.Decimal));
            objPara["@OtherLoanFee"].SourceColumn = "OtherLoanFee";

            objPara.Add(new SqlParameter("@Remark", DbType.AnsiString));
            objPara["@Remark"].SourceColumn = "Remark";
            objPara.Add(new SqlParameter("@DeductRemark", DbType.AnsiString));
            objPara["@DeductRemark"].SourceColumn = "DeductRemark";

            objPara.Add(new SqlParameter("@DCReceivable", DbType.Decimal));
            objPara["@DCReceivable"].SourceColumn = "DCReceivable";
            objPara.Add(new SqlParameter("@FineFee", DbType.Decimal));
            objPara["@FineFee"].SourceColumn = "FineFee";
            objPara.Add(new SqlParameter("@LoanFee", DbType.Decimal));
            objPara["@LoanFee"].SourceColumn = "LoanFee";
            objPara.Add(new SqlParameter("@PrintType", DbType.AnsiString));
            objPara["@PrintType"].SourceColumn = "PrintType";
            objPara.Add(new SqlParameter("@OutCarMoney", DbType.AnsiString));
            objPara["@OutCarMoney"].SourceColumn = "OutCarMoney";
        }

        /// <summary>
        /// Insert binds the same columns as update, except that the key flows out from the
        /// procedure instead of in.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objPara = objSqlCommand.Parameters;
            // An output string parameter must have a fixed size for SqlClient to receive the
            // value, so this one is declared as VarChar(50), unlike the AnsiString inputs
            // elsewhere; a longer generated code would be cut to 50 characters.
            objPara.Add(new SqlParameter("@AccountCode", SqlDbType.VarChar, 50));
            // Making the key an output parameter means any AccountCode already present in the row
            // is not sent; the procedure's value replaces it after the save.
            objPara["@AccountCode"].Direction = ParameterDirection.Output;
            objPara["@AccountCode"].SourceColumn = "AccountCode";

            objPara.Add(new SqlParameter("@AccountDate", DbType.DateTime));
            objPara["@AccountDate"].SourceColumn = "AccountDate";
            objPara.Add(new SqlParameter("@AccountType", DbType.AnsiString));
            objPara["@AccountType"].SourceColumn = "AccountType";
            objPara.Add(new SqlParameter("@AccountBatch", DbType.AnsiString));
            objPara["@AccountBatch"].SourceColumn = "AccountBatch";

            objPara.Add(new SqlParameter("@AccountCarNumber", DbType.AnsiString));
            objPara["@AccountCarNumber"].SourceColumn = "AccountCarNumber";

            objPara.Add(new SqlParameter("@AccountCarMaster", DbType.AnsiString));
            objPara["@AccountCarMaster"].SourceColumn = "AccountCarMaster";
            objPara.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString));
            objPara["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";
            // The short-transport parameters come before TransportCompanyName here but after it in
            // AddParameter_Update; SqlClient matches parameters by name, so the order within the
            // collection does not affect which argument receives which value.
            objPara.Add(new SqlParameter("@ShortTranCompanyCode", DbType.AnsiString));
            objPara["@ShortTranCompanyCode"].SourceColumn = "ShortTranCompanyCode";

            objPara.Add(new SqlParameter("@ShortTranCompanyName", DbType.AnsiString));
            objPara["@ShortTranCompanyName"].SourceColumn = "ShortTranCompanyName";

            objPara.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString));
            objPara["@TransportCompanyName"].SourceColumn = "TransportCompanyName";
            objPara.Add(new SqlParameter("@AccountTotalFee", DbType.Decimal));
            objPara["@AccountTotalFee"].SourceColumn = "AccountTotalFee";

            objPara.Add(new SqlParameter("@IsWriteOff", DbType.AnsiString));
            objPara["@IsWriteOff"].SourceColumn = "IsWriteOff";
            objPara.Add(new SqlParameter("@IsAuditing", DbType.AnsiString));
            objPara["@IsAuditing"].SourceColumn = "IsAuditing";

            objPara.Add(new SqlParameter("@Auditor", DbType.AnsiString));
            objPara["@Auditor"].SourceColumn = "Auditor";
            objPara.Add(new SqlParameter("@AuditingDate", DbType.DateTime));
            objPara["@AuditingDate"].SourceColumn = "AuditingDate";

            objPara.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            objPara["@Recorder"].SourceColumn = "Recorder";
            objPara.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            objPara["@RecordDate"].SourceColumn = "RecordDate";

            objPara.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            objPara["@Modifier"].SourceColumn = "Modifier";
            objPara.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            objPara["@ModifyDate"].SourceColumn = "ModifyDate";

            objPara.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            objPara["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            objPara.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            objPara["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";

            objPara.Add(new SqlParameter("@OtherDeductFee", DbType.Decimal));
            objPara["@OtherDeductFee"].SourceColumn = "OtherDeductFee";
            objPara.Add(new SqlParameter("@DriverOtherChargesFee", DbType.Decimal));
            objPara["@DriverOtherChargesFee"].SourceColumn = "DriverOtherChargesFee";

            objPara.Add(new SqlParameter("@AccidentLoanFee", DbType.Decimal));
            objPara["@AccidentLoanFee"].SourceColumn = "AccidentLoanFee";
            objPara.Add(new SqlParameter("@OtherLoanFee", DbType.Decimal));
            objPara["@OtherLoanFee"].SourceColumn = "OtherLoanFee";

            objPara.Add(new SqlParameter("@Remark", DbType.AnsiString));
            objPara["@Remark"].SourceColumn = "Remark";
            objPara.Add(new SqlParameter("@DeductRemark", DbType.AnsiString));
            objPara["@DeductRemark"].SourceColumn = "DeductRemark";

            objPara.Add(new SqlParameter("@DCReceivable", DbType.Decimal));
            objPara["@DCReceivable"].SourceColumn = "DCReceivable";
            objPara.Add(new SqlParameter("@FineFee", DbType.Decimal));
            objPara["@FineFee"].SourceColumn = "FineFee";
            objPara.Add(new SqlParameter("@LoanFee", DbType.Decimal));
            objPara["@LoanFee"].SourceColumn = "LoanFee";
            objPara.Add(new SqlParameter("@PrintType", DbType.AnsiString));
            objPara["@PrintType"].SourceColumn = "PrintType";
            // The insert and update lists end with the same columns, so a new header column has to
            // be added to both methods, and to the matching procedures, to keep inserts and
            // updates symmetric.
            objPara.Add(new SqlParameter("@OutCarMoney", DbType.AnsiString));
            objPara["@OutCarMoney"].SourceColumn = "OutCarMoney";
        }
    }
}
