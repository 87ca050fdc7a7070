/*
 * Saves transfer bill header rows from a DataTable through the P_JitTransBillMain insert, update
 * and delete stored procedures. UpdateJitBill passes all three commands to the inherited DBUpdate.
 * AddJitBill supplies only the insert command and then reads back the bill number that the insert
 * returns. AddCommandParam chooses one of three private builders by operation type. Each builder
 * binds its parameters by SourceColumn to DataTable columns of the same name, so the table must
 * carry them.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using MODEL;

namespace DAL
{
    public class DALJitTransBill : CommonClass
    {
        public DALJitTransBill()
        { }
        /// <summary>
        /// Passes the autonomy flag, transaction and connection to the base constructor and assigns
        /// them again to the inherited fields. The parameterless constructor leaves these unset.
        /// </summary>
        public DALJitTransBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            this._IsAutonomy = IsAutonomy;
            this._tran = trans;
            this._conn = conn;
        }
        /// <summary>
        /// Hands DBUpdate one command each for insert, update and delete, named with the dbo
        /// schema, and returns its result.
        /// </summary>
        public bool UpdateJitBill(System.Data.DataTable dt)
        {
            return this.DBUpdate(dt, this.InitSqlSPCommand("dbo.P_JitTransBillMain_ADD",
                                    SqlCommandOptEnum.InsertOpt),
                                    this.InitSqlSPCommand("dbo.P_JitTransBillMain_Update",
                                    SqlCommandOptEnum.UpdateOpt),
                                    this.InitSqlSPCommand("dbo.P_JitTransBillMain_Delete",
                                    SqlCommandOptEnum.DeleteOpt));
        }
        private void AddParameter_Insert(SqlCommand command)
        {
            // Overwrites CommandText and CommandType, so once filled the command runs
            // P_JitTransBillMain_ADD regardless of the name passed when it was created.
            command.CommandText = "P_JitTransBillMain_ADD";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // BillNo is an output capped at 20 characters. When a data adapter runs the command,
            // its default writes the returned value into the row's BillNo column, which AddJitBill
            // reads afterwards.
            dbParams.Add(new SqlParameter("@BillNo", SqlDbType.VarChar, 20));
            dbParams["@BillNo"].SourceColumn = "BillNo";
            dbParams["@BillNo"].Direction = ParameterDirection.Output;
            // All other parameters are inputs, each taken from the row's column named by
            // SourceColumn.
            dbParams.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            dbParams["@TheirRange"].SourceColumn = "TheirRange";
            dbParams.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            dbParams["@PayMoney"].SourceColumn = "PayMoney";
            dbParams.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            dbParams["@RepMoney"].SourceColumn = "RepMoney";
            dbParams.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            dbParams["@BillMoney"].SourceColumn = "BillMoney";
            dbParams.Add(new SqlParameter("@Remark", DbType.AnsiString));
            dbParams["@Remark"].SourceColumn = "Remark";
            dbParams.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            dbParams["@Recorder"].SourceColumn = "Recorder";
            dbParams.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            dbParams["@RecordDate"].SourceColumn = "RecordDate";
            dbParams.Add(new SqlParameter("@IsAuditing", DbType.AnsiString));
            dbParams["@IsAuditing"].SourceColumn = "IsAuditing";
            dbParams.Add(new SqlParameter("@AuditingDate", DbType.DateTime));
            dbParams["@AuditingDate"].SourceColumn = "AuditingDate";
            dbParams.Add(new SqlParameter("@Auditor", DbType.AnsiString));
            dbParams["@Auditor"].SourceColumn = "Auditor";
        }
        private void AddParameter_Delete(SqlCommand command)
        {
            // Only BillNo is sent to the delete procedure.
            command.CommandText = "P_JitTransBillMain_Delete";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
        }
        private void AddParameter_Update(SqlCommand command)
        {
            command.CommandText = "P_JitTransBillMain_Update";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // BillNo is an input here, unlike in insert, so a row being updated must already carry
            // the number it was saved under.
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
            dbParams.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            dbParams["@TheirRange"].SourceColumn = "TheirRange";
            dbParams.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            dbParams["@PayMoney"].SourceColumn = "PayMoney";
            dbParams.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            dbParams["@RepMoney"].SourceColumn = "RepMoney";
            dbParams.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            dbParams["@BillMoney"].SourceColumn = "BillMoney";
            dbParams.Add(new SqlParameter("@Remark", DbType.AnsiString));
            dbParams["@Remark"].SourceColumn = "Remark";
            dbParams.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            dbParams["@Recorder"].SourceColumn = "Recorder";
            dbParams.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            dbParams["@RecordDate"].SourceColumn = "RecordDate";
            dbParams.Add(new SqlParameter("@IsAuditing", DbType.AnsiString));
            dbParams["@IsAuditing"].SourceColumn = "IsAuditing";
            dbParams.Add(new SqlParameter("@AuditingDate", DbType.DateTime));
            dbParams["@AuditingDate"].SourceColumn = "AuditingDate";
            dbParams.Add(new SqlParameter("@Auditor", DbType.AnsiString));
            dbParams["@Auditor"].SourceColumn = "Auditor";
        }
        /// <summary>
        /// Calls DBUpdate with an insert command only, leaving update and delete null. On success
        /// it returns row 0's BillNo; otherwise it returns an empty string. The table needs at
        /// least one row, and with several new rows only the first row's bill number is returned.
        /// </summary>
        public string AddJitBill(System.Data.DataTable dt)
        {
            string str = "";
            if (this.DBUpdate(dt, this.InitSqlSPCommand("P_JitTransBillMain_ADD",
                                    SqlCommandOptEnum.InsertOpt),
                                    null,
                                    null))
            {
                // Reads the value the insert left in the row, so this is the new number only if
                // the output value was written back.
                str = dt.Rows[0]["BillNo"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Picks the builder for the requested operation. Other optType values add no parameters
        /// and leave the command as it is.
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
    }
}
