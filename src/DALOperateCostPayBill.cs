/*
 * Saves payable bill rows from a DataTable using three stored procedures, one each for adding,
 * changing and removing a bill. The AddCommandParam override sends each change kind to a private
 * builder that sets the procedure name and maps every parameter to a table column through
 * SourceColumn. UpdateOperateCostPayBill gives DBUpdate all three commands. AddOperateCostPayBill
 * gives DBUpdate just the insert command and then returns the bill number found in the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// 账单应付单 DAL
    public class DALOperateCostPayBill : CommonClass
    {
        /// <summary>
        /// Parameterless constructor adds nothing beyond the base class.
        /// </summary>
        public DALOperateCostPayBill()
        {

        }
        public DALOperateCostPayBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            // The arguments also go directly into the inherited _IsAutonomy, _tran and _conn
            // fields, after the base constructor has received the same values.
            _IsAutonomy = IsAutonomy;
            _tran = trans;
            _conn = conn;
        }
        /// <summary>
        /// Chooses the parameter builder by change kind; the default branch does nothing, so other
        /// options get no parameters from here.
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
                default:
                    break;
            }
        }
        /// <summary>
        /// Passes dt with all three commands, built from dbo-qualified names in insert, update,
        /// delete order, and returns whatever DBUpdate returns.
        /// </summary>
        public bool UpdateOperateCostPayBill(DataTable dt)
        {
            return base.DBUpdate(dt,
                                base.InitSqlSPCommand("dbo.P_OperateCostPayAbleBill_ADD",
                                                      SqlCommandOptEnum.InsertOpt),
                                base.InitSqlSPCommand("dbo.P_OperateCostPayAbleBill_Update",
                                                      SqlCommandOptEnum.UpdateOpt),
                                base.InitSqlSPCommand("dbo.P_OperateCostPayAbleBill_Delete",
                                                      SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Configure Insert Command
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // Overwrites the command text with the procedure name without the dbo prefix and sets
            // the type to stored procedure.
            sqlComandInsert.CommandText = "P_OperateCostPayAbleBill_ADD";
            sqlComandInsert.CommandType = CommandType.StoredProcedure;

            SqlParameterCollection parameters = sqlComandInsert.Parameters;

            // The bill number comes back from the procedure as a 20-character output rather than
            // going in from the row; its SourceColumn is BillNO, the column AddOperateCostPayBill
            // later reads.
            parameters.Add(new SqlParameter("@BillNO", SqlDbType.VarChar, 20));
            parameters["@BillNO"].SourceColumn = "BillNO";
            parameters["@BillNO"].Direction = ParameterDirection.Output;

            // The other inputs copy same-named columns of each row; strings are typed AnsiString
            // and the three money fields Decimal.
            parameters.Add(new SqlParameter("@TheirRange", DbType.AnsiString));
            parameters["@TheirRange"].SourceColumn = "TheirRange";
            parameters.Add(new SqlParameter("@SuppName", DbType.AnsiString));
            parameters["@SuppName"].SourceColumn = "SuppName";
            parameters.Add(new SqlParameter("@SuppCode", DbType.AnsiString));
            parameters["@SuppCode"].SourceColumn = "SuppCode";
            parameters.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            parameters["@PayMoney"].SourceColumn = "PayMoney";
            parameters.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            parameters["@RepMoney"].SourceColumn = "RepMoney";
            parameters.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            parameters["@BillMoney"].SourceColumn = "BillMoney";
            parameters.Add(new SqlParameter("@Currency", DbType.AnsiString));
            parameters["@Currency"].SourceColumn = "Currency";
            parameters.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameters["@Remark"].SourceColumn = "Remark";
            // Recorder, Operation_Company_Code, Sys_Company_Code and BillType are sent only on
            // insert and are absent from the update parameters.
            parameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            parameters["@Recorder"].SourceColumn = "Recorder";
            parameters.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            parameters.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            parameters.Add(new SqlParameter("@BillType", DbType.AnsiString));
            parameters["@BillType"].SourceColumn = "BillType";
        }
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            // Removing a bill needs nothing but its number, taken as an input from BillNO.
            sqlCommandDelete.CommandText = "P_OperateCostPayAbleBill_Delete";
            sqlCommandDelete.CommandType = CommandType.StoredProcedure;

            SqlParameterCollection parameters = sqlCommandDelete.Parameters;

            parameters.Add(new SqlParameter("@BillNO", DbType.AnsiString));
            parameters["@BillNO"].SourceColumn = "BillNO";
        }
        /// <summary>
        /// Configure Update Command
        /// </summary>
        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            // The update passes @BillNO in, to pick the bill to change, whereas the insert
            // receives it back.
            sqlCommandUpdate.CommandText = "P_OperateCostPayAbleBill_Update";
            sqlCommandUpdate.CommandType = CommandType.StoredProcedure;

            SqlParameterCollection parameters = sqlCommandUpdate.Parameters;

            parameters.Add(new SqlParameter("@BillNO", DbType.AnsiString));
            parameters["@BillNO"].SourceColumn = "BillNO";

            parameters.Add(new SqlParameter("@TheirRange", DbType.AnsiString));
            parameters["@TheirRange"].SourceColumn = "TheirRange";
            parameters.Add(new SqlParameter("@SuppName", DbType.AnsiString));
            parameters["@SuppName"].SourceColumn = "SuppName";
            parameters.Add(new SqlParameter("@SuppCode", DbType.AnsiString));
            parameters["@SuppCode"].SourceColumn = "SuppCode";
            parameters.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            parameters["@PayMoney"].SourceColumn = "PayMoney";
            parameters.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            parameters["@RepMoney"].SourceColumn = "RepMoney";
            parameters.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            parameters["@BillMoney"].SourceColumn = "BillMoney";
            parameters.Add(new SqlParameter("@Currency", DbType.AnsiString));
            parameters["@Currency"].SourceColumn = "Currency";
            parameters.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameters["@Remark"].SourceColumn = "Remark";
            // On update Modifier is sent in place of Recorder, and no company code or bill type is
            // passed.
            parameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            parameters["@Modifier"].SourceColumn = "Modifier";
        }
        /// <summary>
        /// Inserts dt's rows and returns the bill number of row 0; if DBUpdate returns false the
        /// result stays an empty string.
        /// </summary>
        public string AddOperateCostPayBill(DataTable dt)
        {
            string billNO = "";

            // Null is passed for update and delete, so DBUpdate receives only the insert command,
            // named here without dbo.
            if (base.DBUpdate(dt,
                                base.InitSqlSPCommand("P_OperateCostPayAbleBill_ADD",
                                                      SqlCommandOptEnum.InsertOpt),
                                null,
                                null))
            {
                // Later rows' bill numbers are not returned, and a table with no rows makes
                // Rows[0] throw.
                billNO = dt.Rows[0]["BillNO"].ToString();
            }
            return billNO;
        }

    }
}
