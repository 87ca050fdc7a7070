/*
 * Saves rows of a payable-info detail table through three stored procedures, one each for insert,
 * update and delete. UpdatePayableInfoOfTransRequestDetail builds each command with
 * InitSqlSPCommand, tagging it with an operation kind, and passes the table and the three commands
 * to DBUpdate, returning its bool. AddCommandParam turns that kind into a parameter set. It binds
 * every parameter to the same-named column through SourceColumn, so values come from each row and
 * are not set here. Insert sends nine columns; update and delete send those nine plus RowID.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public class DALT_Balance_PayableInfoOfTransRequestDetail : CommonClass
    {
        /// <summary>
        /// Dispatches on the operation kind to the matching parameter builder. A kind outside these
        /// three cases gets no parameters.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;

                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// 更新存储过程
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdatePayableInfoOfTransRequestDetail(DataTable dt)
        {
            // The argument order is table, insert, update, delete. Each procedure name is paired
            // with the operation kind whose parameter set it expects.
            return this.DBUpdate(dt, InitSqlSPCommand("rp_InT_Balance_PayableInfoOfTransRequestDetail", SqlCommandOptEnum.InsertOpt),
                  InitSqlSPCommand("rp_upT_Balance_PayableInfoOfTransRequestDetail", SqlCommandOptEnum.UpdateOpt),
                  InitSqlSPCommand("delete_T_Balance_PayableInfoOfTransRequestDetail", SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        /// Insert parameters omit RowID, so the insert procedure receives only the nine data
        /// columns, from FatherRowID through Remark.
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection paras = sqlComandInsert.Parameters;
            // FatherRowID is sent by all three commands; RowID is sent only by update and delete.
            paras.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paras["@FatherRowID"].SourceColumn = "FatherRowID";

            paras.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paras["@PayedMoney"].SourceColumn = "PayedMoney";

            paras.Add(new SqlParameter("@RequestMoneyDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyDate"].SourceColumn = "RequestMoneyDate";

            // Requester and the audit columns below are read from the row like any other column,
            // so the procedure receives whatever request and audit values the row holds at save
            // time.
            paras.Add(new SqlParameter("@Requester", System.Data.DbType.AnsiString));
            paras["@Requester"].SourceColumn = "Requester";

            paras.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            paras["@RequestMoney"].SourceColumn = "RequestMoney";

            // RequestMoneyIsAuditing, RequestMoneyAuditer and RequestMoneyAuditDate travel
            // together in every command, so an audit flag change is saved with its auditor and
            // date from the same row.
            paras.Add(new SqlParameter("@RequestMoneyIsAuditing", System.Data.DbType.AnsiString));
            paras["@RequestMoneyIsAuditing"].SourceColumn = "RequestMoneyIsAuditing";

            paras.Add(new SqlParameter("@RequestMoneyAuditer", System.Data.DbType.AnsiString));
            paras["@RequestMoneyAuditer"].SourceColumn = "RequestMoneyAuditer";

            paras.Add(new SqlParameter("@RequestMoneyAuditDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyAuditDate"].SourceColumn = "RequestMoneyAuditDate";

            paras.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paras["@Remark"].SourceColumn = "Remark";

        }

        /// <summary>
        /// Delete sends the full row, RowID plus the same nine columns as insert, not just a key.
        /// The delete procedure must therefore declare all ten parameters, since SQL Server rejects
        /// arguments a procedure does not declare.
        /// </summary>
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            SqlParameterCollection paras = sqlCommandDelete.Parameters;
            // RowID comes first in both delete and update. Through SourceColumn it takes each
            // row's RowID value when the command runs.
            paras.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paras["@RowID"].SourceColumn = "RowID";

            paras.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paras["@FatherRowID"].SourceColumn = "FatherRowID";

            paras.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paras["@PayedMoney"].SourceColumn = "PayedMoney";

            paras.Add(new SqlParameter("@RequestMoneyDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyDate"].SourceColumn = "RequestMoneyDate";

            paras.Add(new SqlParameter("@Requester", System.Data.DbType.AnsiString));
            paras["@Requester"].SourceColumn = "Requester";

            paras.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            paras["@RequestMoney"].SourceColumn = "RequestMoney";

            paras.Add(new SqlParameter("@RequestMoneyIsAuditing", System.Data.DbType.AnsiString));
            paras["@RequestMoneyIsAuditing"].SourceColumn = "RequestMoneyIsAuditing";

            paras.Add(new SqlParameter("@RequestMoneyAuditer", System.Data.DbType.AnsiString));
            paras["@RequestMoneyAuditer"].SourceColumn = "RequestMoneyAuditer";

            paras.Add(new SqlParameter("@RequestMoneyAuditDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyAuditDate"].SourceColumn = "RequestMoneyAuditDate";

            paras.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paras["@Remark"].SourceColumn = "Remark";

        }

        /// <summary>
        /// Update adds the same names in the same order as delete, so both procedures receive
        /// identical argument lists: RowID, FatherRowID, PayedMoney, RequestMoneyDate, Requester,
        /// RequestMoney, the three audit values and Remark.
        /// </summary>
        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            SqlParameterCollection paras = sqlCommandUpdate.Parameters;
            paras.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paras["@RowID"].SourceColumn = "RowID";

            paras.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paras["@FatherRowID"].SourceColumn = "FatherRowID";

            paras.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paras["@PayedMoney"].SourceColumn = "PayedMoney";

            paras.Add(new SqlParameter("@RequestMoneyDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyDate"].SourceColumn = "RequestMoneyDate";

            paras.Add(new SqlParameter("@Requester", System.Data.DbType.AnsiString));
            paras["@Requester"].SourceColumn = "Requester";

            paras.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            paras["@RequestMoney"].SourceColumn = "RequestMoney";

            paras.Add(new SqlParameter("@RequestMoneyIsAuditing", System.Data.DbType.AnsiString));
            paras["@RequestMoneyIsAuditing"].SourceColumn = "RequestMoneyIsAuditing";

            paras.Add(new SqlParameter("@RequestMoneyAuditer", System.Data.DbType.AnsiString));
            paras["@RequestMoneyAuditer"].SourceColumn = "RequestMoneyAuditer";

            paras.Add(new SqlParameter("@RequestMoneyAuditDate", System.Data.DbType.DateTime));
            paras["@RequestMoneyAuditDate"].SourceColumn = "RequestMoneyAuditDate";

            // Remark ends every parameter list in this class, so a new column must be added to all
            // three builders and their procedures together.
            paras.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paras["@Remark"].SourceColumn = "Remark";
        }

    }
}
