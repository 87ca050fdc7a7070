/*
 * Saves rows of the monthly payable summary from a DataTable through the P_Sum stored procedures,
 * one each for insert, update and delete. The AddCommandParam override sends each command kind to
 * a private method that sets the procedure name and maps each parameter to a column by
 * SourceColumn, so the values come from each row. UpdateOperateCostPayBill supplies DBUpdate with
 * all three commands. AddOperateCostPayBill supplies only the insert command and then returns the
 * bill number read from the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    /// 总账月报应付单汇总 DAL
    /// </summary>
    public class DALOperateCostPayBillEdit : CommonClass
    {
        /// <summary>
        /// Parameterless constructor does nothing of its own.
        /// </summary>
        public DALOperateCostPayBillEdit()
        {

        }
        public DALOperateCostPayBillEdit(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            // Stores the flag, transaction and connection in the inherited fields directly, in
            // addition to handing them to the base constructor.
            _IsAutonomy = IsAutonomy;
            _tran = trans;
            _conn = conn;
        }
        /// <summary>
        /// Routes to the matching parameter builder; the default branch leaves the command
        /// unchanged for any other option.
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
        /// Creates the three summary commands from dbo-qualified P_Sum names, hands them to
        /// DBUpdate with dt in insert, update, delete order, and returns its result as is.
        /// </summary>
        public bool UpdateOperateCostPayBill(DataTable dt)
        {
            return base.DBUpdate(dt,
                                base.InitSqlSPCommand("dbo.P_SumOperateCostPayAbleBill_ADD",
                                                      SqlCommandOptEnum.InsertOpt),
                                base.InitSqlSPCommand("dbo.P_SumOperateCostPayAbleBill_Update",
                                                      SqlCommandOptEnum.UpdateOpt),
                                base.InitSqlSPCommand("dbo.P_SumOperateCostPayAbleBill_Delete",
                                                      SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Configure Insert Command
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // Sets the P_Sum procedure name without the dbo prefix and makes the command a stored
            // procedure call.
            sqlComandInsert.CommandText = "P_SumOperateCostPayAbleBill_ADD";
            sqlComandInsert.CommandType = CommandType.StoredProcedure;

            SqlParameterCollection parameters = sqlComandInsert.Parameters;

            // @BillNO is an output capped at 20 characters, so the number is produced by the
            // procedure, not read from the row; SourceColumn links it to the BillNO column that
            // AddOperateCostPayBill reads.
            parameters.Add(new SqlParameter("@BillNO", SqlDbType.VarChar, 20));
            parameters["@BillNO"].SourceColumn = "BillNO";
            parameters["@BillNO"].Direction = ParameterDirection.Output;

            // Remaining parameters are inputs from the same-named columns of each row; text is
            // AnsiString, and PayMoney, RepMoney and BillMoney are Decimal.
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
            // Recorder, both company codes and BillType go only with the insert; the update
            // command has no such parameters.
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
            // Deleting a summary row sends only its BillNO, as an input.
            sqlCommandDelete.CommandText = "P_SumOperateCostPayAbleBill_Delete";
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
            // The update takes @BillNO as an input naming the row to change, unlike the insert,
            // where it is returned.
            sqlCommandUpdate.CommandText = "P_SumOperateCostPayAbleBill_Update";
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
            // Modifier replaces Recorder on update, and the company codes and bill type are not
            // sent.
            parameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            parameters["@Modifier"].SourceColumn = "Modifier";
        }
        /// <summary>
        /// Inserts dt through the summary add procedure and returns the first row's BillNO, or an
        /// empty string when DBUpdate returns false.
        /// </summary>
        public string AddOperateCostPayBill(DataTable dt)
        {
            string billNO = "";

            // No update or delete command is given, only the insert, whose name has no dbo prefix.
            if (base.DBUpdate(dt,
                                base.InitSqlSPCommand("P_SumOperateCostPayAbleBill_ADD",
                                                      SqlCommandOptEnum.InsertOpt),
                                null,
                                null))
            {
                // Only the first row's bill number is returned even if several rows were inserted,
                // and an empty table makes this index throw.
                billNO = dt.Rows[0]["BillNO"].ToString();
            }
            return billNO;
        }

    }
}
