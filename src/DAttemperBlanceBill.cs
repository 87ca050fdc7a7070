/*
 * Maps the columns of a bill DataTable onto three stored procedures, P_AttemBlanceBill_ADD,
 * P_AttemBlanceBill_Update and P_AttemBlanceBill_Delete, and hands the table and those commands to
 * the base class DBUpdate. Each command is built through InitSqlSPCommand with an operation kind,
 * and AddCommandParam switches on that kind to attach the matching parameter set. Every parameter
 * takes its value from the DataTable column whose name is the parameter name without the at sign,
 * so the table passed in must carry those columns. The class declares no fields of its own.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

namespace DAL
{
    /// <summary>
    /// 子公司所属含拖车运单账单管理
    /// </summary>
    public class DAttemperBlanceBill : CommonClass
    {
        /// <summary>
        /// Parameterless form, relying on whatever the CommonClass parameterless constructor sets
        /// up.
        /// </summary>
        public DAttemperBlanceBill()
        {
        }

        /// <summary>
        /// Passes the flag, transaction and connection to the CommonClass constructor unchanged;
        /// nothing is stored in this class.
        /// </summary>
        public DAttemperBlanceBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// 账单表数据库更新
        /// </summary>
        public bool UpdateBlanceBill(DataTable dt)
        {
            // All three commands are built before DBUpdate runs, one per operation kind, and
            // DBUpdate's bool result is returned as is. Each named procedure must exist in the
            // database, and its parameter list must match the set added below for that operation,
            // name for name.
            return DBUpdate(dt, this.InitSqlSPCommand("P_AttemBlanceBill_ADD", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("P_AttemBlanceBill_Update", SqlCommandOptEnum.UpdateOpt), this.InitSqlSPCommand("P_AttemBlanceBill_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// 主数据库
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // There is no default branch, so any other operation kind leaves the command with no
            // parameters added.
            switch (optType)
            {
                //插入
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                //修改
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                //删除
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        #region 各种参数格式
        /// <summary>
        /// Insert set: it sends PrintType and Bill_Type, which the update set lacks, and it lacks
        /// OtherDeductedFee through RecMoneyRemark, which only the update set carries.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            // Each parameter is added and then looked up again by name to set its SourceColumn, so
            // the two name strings of each pair must stay identical when editing; asking the
            // collection for a name it does not hold throws.
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            // Only this parameter is created with an explicit SQL type and size (varchar, length
            // 20); an output string parameter needs a size so the value coming back has room.
            parameters.Add(new SqlParameter("@Bill_Code", SqlDbType.VarChar, 20));
            parameters["@Bill_Code"].SourceColumn = "Bill_Code";
            // Output direction means the insert procedure hands the bill code back instead of
            // receiving it; when the command runs through a data adapter with its default
            // row-update setting, that value is written into the row's Bill_Code column through
            // SourceColumn.
            parameters["@Bill_Code"].Direction = ParameterDirection.Output;
            parameters.Add(new SqlParameter("@Bill_Year", DbType.AnsiString));
            parameters["@Bill_Year"].SourceColumn = "Bill_Year";
            parameters.Add(new SqlParameter("@Bill_Month", DbType.AnsiString));
            parameters["@Bill_Month"].SourceColumn = "Bill_Month";
            parameters.Add(new SqlParameter("@Bill_BalanceCustCode", DbType.AnsiString));
            parameters["@Bill_BalanceCustCode"].SourceColumn = "Bill_BalanceCustCode";
            parameters.Add(new SqlParameter("@Bill_BalanceCust", DbType.AnsiString));
            parameters["@Bill_BalanceCust"].SourceColumn = "Bill_BalanceCust";
            parameters.Add(new SqlParameter("@Bill_Settlement", DbType.AnsiString));
            parameters["@Bill_Settlement"].SourceColumn = "Bill_Settlement";
            parameters.Add(new SqlParameter("@Bill_TransCharge", DbType.Decimal));
            parameters["@Bill_TransCharge"].SourceColumn = "Bill_TransCharge";
            parameters.Add(new SqlParameter("@Bill_TransAdditiveCharge", DbType.Decimal));
            parameters["@Bill_TransAdditiveCharge"].SourceColumn = "Bill_TransAdditiveCharge";
            parameters.Add(new SqlParameter("@Bill_TransUnusualCharge", DbType.Decimal));
            parameters["@Bill_TransUnusualCharge"].SourceColumn = "Bill_TransUnusualCharge";
            parameters.Add(new SqlParameter("@Bill_DriverAnotherCharge", DbType.Decimal));
            parameters["@Bill_DriverAnotherCharge"].SourceColumn = "Bill_DriverAnotherCharge";
            parameters.Add(new SqlParameter("@Bill_DriverLoanCharge", DbType.Decimal));
            parameters["@Bill_DriverLoanCharge"].SourceColumn = "Bill_DriverLoanCharge";
            parameters.Add(new SqlParameter("@Bill_ManagerCharge", DbType.Decimal));
            parameters["@Bill_ManagerCharge"].SourceColumn = "Bill_ManagerCharge";
            parameters.Add(new SqlParameter("@Bill_Money", DbType.Decimal));
            parameters["@Bill_Money"].SourceColumn = "Bill_Money";
            parameters.Add(new SqlParameter("@Bill_Check_Money", DbType.Decimal));
            parameters["@Bill_Check_Money"].SourceColumn = "Bill_Check_Money";
            parameters.Add(new SqlParameter("@Bill_Currency", DbType.AnsiString));
            parameters["@Bill_Currency"].SourceColumn = "Bill_Currency";
            parameters.Add(new SqlParameter("@Bill_Invoic", DbType.AnsiString));
            parameters["@Bill_Invoic"].SourceColumn = "Bill_Invoic";
            parameters.Add(new SqlParameter("@Bill_InvoicDate", DbType.DateTime));
            parameters["@Bill_InvoicDate"].SourceColumn = "Bill_InvoicDate";
            parameters.Add(new SqlParameter("@Bill_Remk", DbType.AnsiString));
            parameters["@Bill_Remk"].SourceColumn = "Bill_Remk";
            // The WayB_ audit and check fields are sent on insert as well as on update, so a new
            // row's values in them reach the insert procedure.
            parameters.Add(new SqlParameter("@WayB_Audit", DbType.AnsiString));
            parameters["@WayB_Audit"].SourceColumn = "WayB_Audit";
            parameters.Add(new SqlParameter("@WayB_AuditingMan", DbType.AnsiString));
            parameters["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
            parameters.Add(new SqlParameter("@WayB_AuditingDate", DbType.DateTime));
            parameters["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
            parameters.Add(new SqlParameter("@WayB_Check", DbType.AnsiString));
            parameters["@WayB_Check"].SourceColumn = "WayB_Check";
            // PrintType is sent only on insert; the update set has no parameter for it, so a later
            // change to this column is not passed on.
            parameters.Add(new SqlParameter("@PrintType", DbType.AnsiString));
            parameters["@PrintType"].SourceColumn = "PrintType";
            // OtherItmMoney and OtherItmRemk appear in both the insert and update sets, as do
            // Recorder, RecordDate and the columns from SecondCarNumber to ManageMony.
            parameters.Add(new SqlParameter("@OtherItmMoney", DbType.Decimal));
            parameters["@OtherItmMoney"].SourceColumn = "OtherItmMoney";
            parameters.Add(new SqlParameter("@OtherItmRemk", DbType.AnsiString));
            parameters["@OtherItmRemk"].SourceColumn = "OtherItmRemk";
            // Bill_Type, like PrintType, exists only in the insert set, so editing a row's
            // Bill_Type never reaches the update procedure.
            parameters.Add(new SqlParameter("@Bill_Type", DbType.AnsiString));
            parameters["@Bill_Type"].SourceColumn = "Bill_Type";
            parameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            parameters["@Recorder"].SourceColumn = "Recorder";
            parameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            parameters["@RecordDate"].SourceColumn = "RecordDate";
            parameters.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString));
            parameters["@SecondCarNumber"].SourceColumn = "SecondCarNumber";
            parameters.Add(new SqlParameter("@OilCardMony", DbType.Decimal));
            parameters["@OilCardMony"].SourceColumn = "OilCardMony";
            parameters.Add(new SqlParameter("@GprsUseMony", DbType.Decimal));
            parameters["@GprsUseMony"].SourceColumn = "GprsUseMony";
            parameters.Add(new SqlParameter("@ManageMony", DbType.Decimal));
            parameters["@ManageMony"].SourceColumn = "ManageMony";
        }

        /// <summary>
        /// Update set: it repeats most insert fields, drops PrintType and Bill_Type, and adds
        /// OtherDeductedFee through RecMoneyRemark.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            // Unlike the insert set, Bill_Code is an input here, so a row must already hold its
            // code when it is updated.
            parameters.Add(new SqlParameter("@Bill_Code", DbType.AnsiString));
            parameters["@Bill_Code"].SourceColumn = "Bill_Code";
            parameters.Add(new SqlParameter("@Bill_Year", DbType.AnsiString));
            parameters["@Bill_Year"].SourceColumn = "Bill_Year";
            parameters.Add(new SqlParameter("@Bill_Month", DbType.AnsiString));
            parameters["@Bill_Month"].SourceColumn = "Bill_Month";
            parameters.Add(new SqlParameter("@Bill_BalanceCustCode", DbType.AnsiString));
            parameters["@Bill_BalanceCustCode"].SourceColumn = "Bill_BalanceCustCode";
            parameters.Add(new SqlParameter("@Bill_BalanceCust", DbType.AnsiString));
            parameters["@Bill_BalanceCust"].SourceColumn = "Bill_BalanceCust";
            parameters.Add(new SqlParameter("@Bill_Settlement", DbType.AnsiString));
            parameters["@Bill_Settlement"].SourceColumn = "Bill_Settlement";
            parameters.Add(new SqlParameter("@Bill_TransCharge", DbType.Decimal));
            parameters["@Bill_TransCharge"].SourceColumn = "Bill_TransCharge";
            parameters.Add(new SqlParameter("@Bill_TransAdditiveCharge", DbType.Decimal));
            parameters["@Bill_TransAdditiveCharge"].SourceColumn = "Bill_TransAdditiveCharge";
            parameters.Add(new SqlParameter("@Bill_TransUnusualCharge", DbType.Decimal));
            parameters["@Bill_TransUnusualCharge"].SourceColumn = "Bill_TransUnusualCharge";
            parameters.Add(new SqlParameter("@Bill_DriverAnotherCharge", DbType.Decimal));
            parameters["@Bill_DriverAnotherCharge"].SourceColumn = "Bill_DriverAnotherCharge";
            parameters.Add(new SqlParameter("@Bill_DriverLoanCharge", DbType.Decimal));
            parameters["@Bill_DriverLoanCharge"].SourceColumn = "Bill_DriverLoanCharge";
            parameters.Add(new SqlParameter("@Bill_ManagerCharge", DbType.Decimal));
            parameters["@Bill_ManagerCharge"].SourceColumn = "Bill_ManagerCharge";
            parameters.Add(new SqlParameter("@Bill_Money", DbType.Decimal));
            parameters["@Bill_Money"].SourceColumn = "Bill_Money";
            parameters.Add(new SqlParameter("@Bill_Check_Money", DbType.Decimal));
            parameters["@Bill_Check_Money"].SourceColumn = "Bill_Check_Money";
            parameters.Add(new SqlParameter("@Bill_Currency", DbType.AnsiString));
            parameters["@Bill_Currency"].SourceColumn = "Bill_Currency";
            parameters.Add(new SqlParameter("@Bill_Invoic", DbType.AnsiString));
            parameters["@Bill_Invoic"].SourceColumn = "Bill_Invoic";
            parameters.Add(new SqlParameter("@Bill_InvoicDate", DbType.DateTime));
            parameters["@Bill_InvoicDate"].SourceColumn = "Bill_InvoicDate";
            parameters.Add(new SqlParameter("@Bill_Remk", DbType.AnsiString));
            parameters["@Bill_Remk"].SourceColumn = "Bill_Remk";
            parameters.Add(new SqlParameter("@WayB_Audit", DbType.AnsiString));
            parameters["@WayB_Audit"].SourceColumn = "WayB_Audit";
            parameters.Add(new SqlParameter("@WayB_AuditingMan", DbType.AnsiString));
            parameters["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
            parameters.Add(new SqlParameter("@WayB_AuditingDate", DbType.DateTime));
            parameters["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
            parameters.Add(new SqlParameter("@WayB_Check", DbType.AnsiString));
            parameters["@WayB_Check"].SourceColumn = "WayB_Check";
            // OtherDeductedFee through RecMoneyRemark are sent only on update; values placed in
            // these columns on a new row are not passed by the insert command.
            parameters.Add(new SqlParameter("@OtherDeductedFee", DbType.Decimal));
            parameters["@OtherDeductedFee"].SourceColumn = "OtherDeductedFee";
            parameters.Add(new SqlParameter("@AccidentLendFee", DbType.Decimal));
            parameters["@AccidentLendFee"].SourceColumn = "AccidentLendFee";
            parameters.Add(new SqlParameter("@OtherLendFee", DbType.Decimal));
            parameters["@OtherLendFee"].SourceColumn = "OtherLendFee";
            parameters.Add(new SqlParameter("@ReclaimedRemark", DbType.AnsiString));
            parameters["@ReclaimedRemark"].SourceColumn = "ReclaimedRemark";
            parameters.Add(new SqlParameter("@CommissionsRemark", DbType.AnsiString));
            parameters["@CommissionsRemark"].SourceColumn = "CommissionsRemark";
            parameters.Add(new SqlParameter("@RecAppMoney", DbType.Decimal));
            parameters["@RecAppMoney"].SourceColumn = "RecAppMoney";
            parameters.Add(new SqlParameter("@AmerceMoney", DbType.Decimal));
            parameters["@AmerceMoney"].SourceColumn = "AmerceMoney";
            parameters.Add(new SqlParameter("@RecMoneyRemark", DbType.AnsiString));
            parameters["@RecMoneyRemark"].SourceColumn = "RecMoneyRemark";
            parameters.Add(new SqlParameter("@OtherItmMoney", DbType.Decimal));
            parameters["@OtherItmMoney"].SourceColumn = "OtherItmMoney";
            parameters.Add(new SqlParameter("@OtherItmRemk", DbType.AnsiString));
            parameters["@OtherItmRemk"].SourceColumn = "OtherItmRemk";
            // Recorder and RecordDate are sent again on update, so whatever the row holds in them
            // at update time goes to the procedure.
            parameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            parameters["@Recorder"].SourceColumn = "Recorder";
            parameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            parameters["@RecordDate"].SourceColumn = "RecordDate";
            parameters.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString));
            parameters["@SecondCarNumber"].SourceColumn = "SecondCarNumber";
            parameters.Add(new SqlParameter("@OilCardMony", DbType.Decimal));
            parameters["@OilCardMony"].SourceColumn = "OilCardMony";
            parameters.Add(new SqlParameter("@GprsUseMony", DbType.Decimal));
            parameters["@GprsUseMony"].SourceColumn = "GprsUseMony";
            parameters.Add(new SqlParameter("@ManageMony", DbType.Decimal));
            parameters["@ManageMony"].SourceColumn = "ManageMony";
        }

        /// <summary>
        /// Delete set: the bill code is the only value passed to the delete procedure.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            parameters.Add(new SqlParameter("@Bill_Code", DbType.AnsiString));
            parameters["@Bill_Code"].SourceColumn = "Bill_Code";
        }
        #endregion 各种参数格式
    }
}
