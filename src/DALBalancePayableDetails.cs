/*
 * Saves payable request rows and records their audit result. UpdateFollowDetails passes a
 * DataTable with insert, update and delete procedure commands to the inherited DBUpdate, and
 * AddCommandParam supplies each command's parameters by operation kind. Insert carries only the
 * request fields, while update carries the whole row, including the payment, currency and audit
 * columns. Payment and audit values are therefore sent only by the update procedure and by
 * AuditBalancePayableDetails. That method skips the procedures and writes the audit fields with a
 * text command built from quote-escaped values.
 */
using System;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    ///应付详细
    /// </summary>
    public class DALBalancePayableDetails:CommonClass
    {
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Any operation kind outside these three cases adds no parameters to the command.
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
        /// 审核请款
        /// </summary>
        /// <param name="rowId"></param>
        /// <param name="auditStatu"></param>
        /// <param name="auditDate"></param>
        /// <param name="auditer"></param>
        public bool AuditBalancePayableDetails(string rowId, string auditStatu, string auditDate, string auditer)
        {
            // The WHERE clause matches FatherRowID rather than a single row. Every payable row
            // under the given parent gets the same audit status, date and auditor.
            string SQL = @"UPDATE T_Balance_PayableInfo SET RequestMoneyIsAuditing='{0}',RequestMoneyAuditDate='{1}',
                            RequestMoneyAuditer='{2}' WHERE FatherRowID='{3}'";
            // Each value is escaped before it is formatted, so a quote inside a value stays text.
            // For example, an auditor of a'b becomes 'a''b' in the statement. A null value escapes
            // to null, which string.Format writes as nothing, giving the empty literal ''.
            SQL = string.Format(SQL, EscapeSqlLiteral(auditStatu), EscapeSqlLiteral(auditDate), EscapeSqlLiteral(auditer), EscapeSqlLiteral(rowId));
            // Returns true only when excsql returns a value above zero.
            return excsql(SQL, System.Data.CommandType.Text) > 0;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal. It does
            // nothing else, so the values still travel as text inside the statement rather than as
            // parameters.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 更新跟单详细内容
        /// </summary>
        /// <param name="dt"></param>
        public bool UpdateFollowDetails(System.Data.DataTable dt)
        {
            // Each procedure name is paired with the operation kind whose parameter set is defined
            // in the region below. The result is whatever DBUpdate returns for the whole table.
            return DBUpdate(dt, InitSqlSPCommand("P_Balance_PayableInfo_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_Balance_PayableInfo_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_Balance_PayableInfo_Delete", SqlCommandOptEnum.DeleteOpt));
        }
       #region AddSqlParameter

        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // A new request sends only the parent id, request date, amount, requester and remark.
            // RowID and all payment and audit columns are left out.
            SqlParameterCollection paramCollection = sqlComandInsert.Parameters;

            paramCollection.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paramCollection["@FatherRowID"].SourceColumn = "FatherRowID";

            paramCollection.Add(new SqlParameter("@RequestMoneyDate", System.Data.DbType.DateTime));
            paramCollection["@RequestMoneyDate"].SourceColumn = "RequestMoneyDate";

            paramCollection.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            paramCollection["@RequestMoney"].SourceColumn = "RequestMoney";

            paramCollection.Add(new SqlParameter("@Requester", System.Data.DbType.AnsiString));
            paramCollection["@Requester"].SourceColumn = "Requester";

            paramCollection.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paramCollection["@Remark"].SourceColumn = "Remark";
        }
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            SqlParameterCollection paramCollection = sqlCommandDelete.Parameters;
            // Rows are deleted by RowID alone.
            paramCollection.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";
        }

        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            SqlParameterCollection paramCollection = sqlCommandUpdate.Parameters;

            // Fifteen parameters: the row key RowID first, then every request, payment, currency
            // and audit column. Each value is read from the DataTable column of the same name.
            paramCollection.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";

            paramCollection.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paramCollection["@FatherRowID"].SourceColumn = "FatherRowID";

            paramCollection.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paramCollection["@PayedMoney"].SourceColumn = "PayedMoney";

            paramCollection.Add(new SqlParameter("@CurrencyType", System.Data.DbType.AnsiString));
            paramCollection["@CurrencyType"].SourceColumn = "CurrencyType";

            paramCollection.Add(new SqlParameter("@PayedDate", System.Data.DbType.DateTime));
            paramCollection["@PayedDate"].SourceColumn = "PayedDate";

            paramCollection.Add(new SqlParameter("@IsAllPay", System.Data.DbType.AnsiString));
            paramCollection["@IsAllPay"].SourceColumn = "IsAllPay";

            paramCollection.Add(new SqlParameter("@RequestMoneyDate", System.Data.DbType.DateTime));
            paramCollection["@RequestMoneyDate"].SourceColumn = "RequestMoneyDate";

            paramCollection.Add(new SqlParameter("@Requester", System.Data.DbType.AnsiString));
            paramCollection["@Requester"].SourceColumn = "Requester";

            paramCollection.Add(new SqlParameter("@RequestMoney", System.Data.DbType.Decimal));
            paramCollection["@RequestMoney"].SourceColumn = "RequestMoney";

            paramCollection.Add(new SqlParameter("@RequestMoneyIsAuditing", System.Data.DbType.AnsiString));
            paramCollection["@RequestMoneyIsAuditing"].SourceColumn = "RequestMoneyIsAuditing";

            paramCollection.Add(new SqlParameter("@RequestMoneyAuditer", System.Data.DbType.AnsiString));
            paramCollection["@RequestMoneyAuditer"].SourceColumn = "RequestMoneyAuditer";

            paramCollection.Add(new SqlParameter("@RequestMoneyAuditDate", System.Data.DbType.DateTime));
            paramCollection["@RequestMoneyAuditDate"].SourceColumn = "RequestMoneyAuditDate";

            paramCollection.Add(new SqlParameter("@CheckState", System.Data.DbType.AnsiString));
            paramCollection["@CheckState"].SourceColumn = "CheckState";

            paramCollection.Add(new SqlParameter("@Payer", System.Data.DbType.AnsiString));
            paramCollection["@Payer"].SourceColumn = "Payer";

            paramCollection.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paramCollection["@Remark"].SourceColumn = "Remark";
        }
        #endregion
    }
}
