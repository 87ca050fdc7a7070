/*
 * Saves bill header rows from a DataTable through the P_JitBillMain insert, update and delete
 * stored procedures. UpdateJitBill passes all three commands to the inherited DBUpdate. AddJitBill
 * passes only the insert command, then reads back the bill number that the insert returns.
 * AddCommandParam fills each command by picking one of three private builders by operation type.
 * Each parameter is bound by SourceColumn to the DataTable column of the same name, so the table
 * must carry those columns.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using MODEL;

namespace DAL
{
    public class DALJitBill : CommonClass
    {
        public DALJitBill()
        { }
        /// <summary>
        /// Passes the autonomy flag, transaction and connection to the base constructor and also
        /// assigns them to the inherited fields. The parameterless constructor above sets none of
        /// them.
        /// </summary>
        public DALJitBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            this._IsAutonomy = IsAutonomy;
            this._tran = trans;
            this._conn = conn;
        }
        /// <summary>
        /// Builds one command each for insert, update and delete, named with the dbo schema, and
        /// returns DBUpdate's result for the whole table.
        /// </summary>
        public bool UpdateJitBill(System.Data.DataTable dt)
        {
            return this.DBUpdate(dt, this.InitSqlSPCommand("dbo.P_JitBillMain_ADD",
                                    SqlCommandOptEnum.InsertOpt),
                                    this.InitSqlSPCommand("dbo.P_JitBillMain_Update",
                                    SqlCommandOptEnum.UpdateOpt),
                                    this.InitSqlSPCommand("dbo.P_JitBillMain_Delete",
                                    SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        /// Sets CommandText and CommandType itself, so once this runs the command targets
        /// P_JitBillMain_ADD whatever name it was created with.
        /// </summary>
        private void AddParameter_Insert(SqlCommand command)
        {
            command.CommandText = "P_JitBillMain_ADD";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // BillNo is the only output parameter here, and its value comes back with a size of 20
            // characters. When a data adapter runs the command, its default writes output values
            // back into the row's BillNo column, and AddJitBill reads it from there.
            dbParams.Add(new SqlParameter("@BillNo", SqlDbType.VarChar, 20));
            dbParams["@BillNo"].SourceColumn = "BillNo";
            dbParams["@BillNo"].Direction = ParameterDirection.Output;
            // The remaining parameters are inputs. SourceColumn makes an adapter take each value
            // from the matching column of the row being saved.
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
        /// Delete passes BillNo alone, so the bill number is all the procedure receives about the
        /// row.
        /// </summary>
        private void AddParameter_Delete(SqlCommand command)
        {
            command.CommandText = "P_JitBillMain_Delete";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
        }
        private void AddParameter_Update(SqlCommand command)
        {
            command.CommandText = "P_JitBillMain_Update";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // Unlike insert, BillNo is an input here, so a row sent for update must already carry
            // its bill number, such as one filled in after AddJitBill.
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
        /// Supplies only an insert command, with the update and delete slots null. Returns the
        /// first row's BillNo when DBUpdate reports success, or an empty string when it does not.
        /// The table needs at least one row, and with two new rows only the first bill number is
        /// returned.
        /// </summary>
        public string AddJitBill(System.Data.DataTable dt)
        {
            string str = "";
            if (this.DBUpdate(dt, this.InitSqlSPCommand("P_JitBillMain_ADD",
                                    SqlCommandOptEnum.InsertOpt),
                                    null,
                                    null))
            {
                // Returns whatever sits in the row after the update, so it is the new number only
                // if the output value was written back into the row.
                str = dt.Rows[0]["BillNo"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Fills the given command for one operation. An optType other than Insert, Update or
        /// Delete leaves the command unchanged.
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
