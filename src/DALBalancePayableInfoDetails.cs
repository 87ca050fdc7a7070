/*
 * Saves payment records for payable rows from a DataTable, using insert, update and delete
 * procedures that are handed to the inherited DBUpdate. AddCommandParam picks the parameter set by
 * operation kind. Insert and update both send the parent id, paid amount, paid date, check state,
 * payer and remark, and update also sends RowID. Delete sends RowID alone.
 */
using System;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    ///应付详细
    /// </summary>
    public class DALBalancePayableInfoDetails:CommonClass
    {
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Operation kinds not listed here leave the command without parameters.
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
        /// 更新跟单详细内容
        /// </summary>
        /// <param name="dt"></param>
        public bool UpdateFollowInfoDetails(System.Data.DataTable dt)
        {
            // Follows the same pattern as the payable request class, but against the
            // PayableInfoDetail procedures. Each procedure name is paired with the kind whose
            // parameters are defined below.
            return DBUpdate(dt, InitSqlSPCommand("P_Balance_PayableInfoDetail_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_Balance_PayableInfoDetail_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_Balance_PayableInfoDetail_Delete", SqlCommandOptEnum.DeleteOpt));
        }
    


        #region AddSqlParameter

        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // Six columns and no RowID, each tied to its same-named DataTable column by
            // SourceColumn, so the table must carry all six.
            SqlParameterCollection paramCollection = sqlComandInsert.Parameters;

            paramCollection.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paramCollection["@FatherRowID"].SourceColumn = "FatherRowID";

            paramCollection.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paramCollection["@PayedMoney"].SourceColumn = "PayedMoney";

            paramCollection.Add(new SqlParameter("@PayedDate", System.Data.DbType.DateTime));
            paramCollection["@PayedDate"].SourceColumn = "PayedDate";

            paramCollection.Add(new SqlParameter("@CheckState", System.Data.DbType.AnsiString));
            paramCollection["@CheckState"].SourceColumn = "CheckState";

            paramCollection.Add(new SqlParameter("@Payer", System.Data.DbType.AnsiString));
            paramCollection["@Payer"].SourceColumn = "Payer";

            paramCollection.Add(new SqlParameter("@Remark", System.Data.DbType.AnsiString));
            paramCollection["@Remark"].SourceColumn = "Remark";
        }
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            SqlParameterCollection paramCollection = sqlCommandDelete.Parameters;
            // Delete identifies the row by RowID only.
            paramCollection.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";
        }

        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            SqlParameterCollection paramCollection = sqlCommandUpdate.Parameters;

            // RowID plus the same six columns as insert, in the same order. A column added to one
            // set usually needs adding to the other.
            paramCollection.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";

            paramCollection.Add(new SqlParameter("@FatherRowID", System.Data.DbType.Decimal));
            paramCollection["@FatherRowID"].SourceColumn = "FatherRowID";

            paramCollection.Add(new SqlParameter("@PayedMoney", System.Data.DbType.Decimal));
            paramCollection["@PayedMoney"].SourceColumn = "PayedMoney";

            paramCollection.Add(new SqlParameter("@PayedDate", System.Data.DbType.DateTime));
            paramCollection["@PayedDate"].SourceColumn = "PayedDate";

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
