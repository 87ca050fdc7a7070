/*
 * Saves day-by-day detail rows of a bill from a DataTable through the P_JitBillDetails insert,
 * update and delete stored procedures. UpdateJitDetails passes all three commands to the inherited
 * DBUpdate, and AddCommandParam picks the private builder that fills each one. Each parameter is
 * tied by SourceColumn to the table column of the same name. BillNo is always an input, so the
 * header bill must already have its number before its details are saved.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using MODEL;

namespace DAL
{
    public class DALJitBillDetails : CommonClass
    {
        public DALJitBillDetails()
        { }
        /// <summary>
        /// Passes the autonomy flag, transaction and connection to the base constructor and also
        /// assigns them to the inherited fields. The parameterless constructor leaves them unset.
        /// </summary>
        public DALJitBillDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            this._IsAutonomy = IsAutonomy;
            this._tran = trans;
            this._conn = conn;
        }
        /// <summary>
        /// Builds one command per operation, each named with the dbo schema, and returns DBUpdate's
        /// result for the table.
        /// </summary>
        public bool UpdateJitDetails(System.Data.DataTable dt)
        {
            return this.DBUpdate(dt, this.InitSqlSPCommand("dbo.P_JitBillDetails_ADD",
                                    SqlCommandOptEnum.InsertOpt),
                                    this.InitSqlSPCommand("dbo.P_JitBillDetails_Update",
                                    SqlCommandOptEnum.UpdateOpt),
                                    this.InitSqlSPCommand("dbo.P_JitBillDetails_Delete",
                                    SqlCommandOptEnum.DeleteOpt));
        }
        private void AddParameter_Insert(SqlCommand command)
        {
            // Sets the procedure name and type itself, so the filled command runs
            // P_JitBillDetails_ADD whatever name it was created with.
            command.CommandText = "P_JitBillDetails_ADD";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // Sends nine inputs and no output: Date, the five plate counts, BalanceMoney, BillNo
            // and TheirRange. Each value is read from the column of the same name.
            dbParams.Add(new SqlParameter("@Date", DbType.DateTime));
            dbParams["@Date"].SourceColumn = "Date";
            dbParams.Add(new SqlParameter("@YesterdayPlate", DbType.Int32));
            dbParams["@YesterdayPlate"].SourceColumn = "YesterdayPlate";
            dbParams.Add(new SqlParameter("@InPlate", DbType.Int32));
            dbParams["@InPlate"].SourceColumn = "InPlate";
            dbParams.Add(new SqlParameter("@OutPlate", DbType.Int32));
            dbParams["@OutPlate"].SourceColumn = "OutPlate";
            dbParams.Add(new SqlParameter("@RemainPlate", DbType.Int32));
            dbParams["@RemainPlate"].SourceColumn = "RemainPlate";
            dbParams.Add(new SqlParameter("@BalancePlate", DbType.Int32));
            dbParams["@BalancePlate"].SourceColumn = "BalancePlate";
            dbParams.Add(new SqlParameter("@BalanceMoney", DbType.Decimal));
            dbParams["@BalanceMoney"].SourceColumn = "BalanceMoney";
            // Unlike the header insert, BillNo is not an output here. The row must already hold
            // it, for example the number returned by DALJitBill.AddJitBill.
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
            dbParams.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            dbParams["@TheirRange"].SourceColumn = "TheirRange";
        }
        /// <summary>
        /// Delete sends Date and BillNo, the row's key, so only that bill's day is removed.
        /// </summary>
        private void AddParameter_Delete(SqlCommand command)
        {
            command.CommandText = "P_JitBillDetails_Delete";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            dbParams.Add(new SqlParameter("@Date", DbType.DateTime));
            dbParams["@Date"].SourceColumn = "Date";
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
        }
        private void AddParameter_Update(SqlCommand command)
        {
            // Sets its own procedure name, like the other builders, so the command always ends up
            // as P_JitBillDetails_Update.
            command.CommandText = "P_JitBillDetails_Update";
            command.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection dbParams = command.Parameters;
            // Sends the same nine parameters in the same order as insert, so a new column has to
            // be added to both builders.
            dbParams.Add(new SqlParameter("@Date", DbType.DateTime));
            dbParams["@Date"].SourceColumn = "Date";
            dbParams.Add(new SqlParameter("@YesterdayPlate", DbType.Int32));
            dbParams["@YesterdayPlate"].SourceColumn = "YesterdayPlate";
            dbParams.Add(new SqlParameter("@InPlate", DbType.Int32));
            dbParams["@InPlate"].SourceColumn = "InPlate";
            dbParams.Add(new SqlParameter("@OutPlate", DbType.Int32));
            dbParams["@OutPlate"].SourceColumn = "OutPlate";
            dbParams.Add(new SqlParameter("@RemainPlate", DbType.Int32));
            dbParams["@RemainPlate"].SourceColumn = "RemainPlate";
            dbParams.Add(new SqlParameter("@BalancePlate", DbType.Int32));
            dbParams["@BalancePlate"].SourceColumn = "BalancePlate";
            dbParams.Add(new SqlParameter("@BalanceMoney", DbType.Decimal));
            dbParams["@BalanceMoney"].SourceColumn = "BalanceMoney";
            dbParams.Add(new SqlParameter("@BillNo", DbType.AnsiString));
            dbParams["@BillNo"].SourceColumn = "BillNo";
            dbParams.Add(new SqlParameter("@TheirRange", DbType.DateTime));
            dbParams["@TheirRange"].SourceColumn = "TheirRange";
        }
        /// <summary>
        /// Fills the command for the requested operation. Any optType other than the three cases
        /// adds no parameters.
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
