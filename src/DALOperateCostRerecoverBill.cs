/*
 * Data access for the rebate bill of self-run business costs. It wraps the
 * P_OperateCostRerecoverBill_ADD, _Update and _Delete stored procedures and hands the commands to
 * DBUpdate from CommonClass. AddCostRerecoverBill runs only the insert and returns the number read
 * back into the row's BillNO column. BLLOperateCostRerecoverBill creates this class with its own
 * open transaction and connection, so the insert joins that transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace DAL
{
    /// <summary>
    /// 自主营业务费用返还单
    /// </summary>
    public class DALOperateCostRerecoverBill : CommonClass
    {
        /// <summary>
        /// This constructor does not set a transaction or connection, so those keep the base class
        /// defaults.
        /// </summary>
        public DALOperateCostRerecoverBill()
        {

        }

        /// <summary>
        /// The arguments are passed to the base constructor and also assigned to the inherited
        /// fields.
        /// </summary>
        public DALOperateCostRerecoverBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
            this._IsAutonomy = IsAutonomy;
            this._tran = trans;
            this._conn = conn;
        }

        public bool UpdateCostRerecoverBill(DataTable dt)
        {
            // Supplies all three commands, so one DataTable can carry added, changed and deleted
            // rows. The result is DBUpdate's bool.
            return this.DBUpdate(dt, InitSqlSPCommand("dbo.P_OperateCostRerecoverBill_ADD", SqlCommandOptEnum.InsertOpt),
                                InitSqlSPCommand("dbo.P_OperateCostRerecoverBill_Update", SqlCommandOptEnum.UpdateOpt),
                                InitSqlSPCommand("dbo.P_OperateCostRerecoverBill_Delete", SqlCommandOptEnum.DeleteOpt));
        }
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            sqlComandInsert.CommandText = "P_OperateCostRerecoverBill_ADD";
            sqlComandInsert.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection param = sqlComandInsert.Parameters;

            param.Add(new SqlParameter("@BillNO", SqlDbType.VarChar, 20));
            param["@BillNO"].SourceColumn = "BillNO";
            param["@BillNO"].Direction = ParameterDirection.Output;

            // The other insert parameters are inputs filled from the same-named columns of each
            // row.
            param.Add(new SqlParameter("@TheirRange", DbType.AnsiString));
            param["@TheirRange"].SourceColumn = "TheirRange";

            param.Add(new SqlParameter("@SuppName", DbType.AnsiString));
            param["@SuppName"].SourceColumn = "SuppName";

            param.Add(new SqlParameter("@SuppCode", DbType.AnsiString));
            param["@SuppCode"].SourceColumn = "SuppCode";

            param.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            param["@PayMoney"].SourceColumn = "PayMoney";

            param.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            param["@RepMoney"].SourceColumn = "RepMoney";

            param.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            param["@BillMoney"].SourceColumn = "BillMoney";

            param.Add(new SqlParameter("@Currency", DbType.AnsiString));
            param["@Currency"].SourceColumn = "Currency";

            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";

            param.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            param["@Recorder"].SourceColumn = "Recorder";

            // The company codes and Recorder are sent only when inserting. The update uses
            // Modifier instead.
            param.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            param["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

            param.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            param["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
        }

        /// <summary>
        /// A bill is deleted by its BillNO alone.
        /// </summary>
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            sqlCommandDelete.CommandText = "P_OperateCostRerecoverBill_Delete";
            sqlCommandDelete.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection param = sqlCommandDelete.Parameters;

            param.Add(new SqlParameter("@BillNO", DbType.AnsiString));
            param["@BillNO"].SourceColumn = "BillNO";
        }

        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            sqlCommandUpdate.CommandText = "P_OperateCostRerecoverBill_Update";
            sqlCommandUpdate.CommandType = CommandType.StoredProcedure;
            SqlParameterCollection param = sqlCommandUpdate.Parameters;

            param.Add(new SqlParameter("@BillNO", DbType.AnsiString));
            param["@BillNO"].SourceColumn = "BillNO";

            param.Add(new SqlParameter("@TheirRange", DbType.AnsiString));
            param["@TheirRange"].SourceColumn = "TheirRange";

            param.Add(new SqlParameter("@SuppName", DbType.AnsiString));
            param["@SuppName"].SourceColumn = "SuppName";

            param.Add(new SqlParameter("@SuppCode", DbType.AnsiString));
            param["@SuppCode"].SourceColumn = "SuppCode";

            param.Add(new SqlParameter("@PayMoney", DbType.Decimal));
            param["@PayMoney"].SourceColumn = "PayMoney";

            param.Add(new SqlParameter("@RepMoney", DbType.Decimal));
            param["@RepMoney"].SourceColumn = "RepMoney";

            param.Add(new SqlParameter("@BillMoney", DbType.Decimal));
            param["@BillMoney"].SourceColumn = "BillMoney";

            param.Add(new SqlParameter("@Currency", DbType.AnsiString));
            param["@Currency"].SourceColumn = "Currency";

            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";

            param.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            param["@Modifier"].SourceColumn = "Modifier";
        }

        /// <summary>
        /// 仅对Datatable进行修改动作
        /// </summary>
        public string AddCostRerecoverBill(DataTable dt)
        {
            string newbillno = "";
            // Both the update and delete commands are null, so DBUpdate gets only the insert
            // command.
            if (this.DBUpdate(dt, InitSqlSPCommand("P_OperateCostRerecoverBill_ADD", SqlCommandOptEnum.InsertOpt), null, null))
            {
                // Returns the first row's BillNO, or an empty string when DBUpdate returns false.
                // Rows after the first are not reported.
                newbillno = dt.Rows[0]["BillNO"].ToString();
            }
            return newbillno;
        }

        /// <summary>
        /// Each operation kind goes to its own builder. A value not listed adds nothing.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    this.AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    this.AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    this.AddParameter_Delete(objSqlCommand);
                    break;
            }
        }
    }
}
