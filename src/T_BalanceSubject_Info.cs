/*
 * Saves edits to a three-column table of group code, group name and item description, using three
 * stored procedures in one DBAdapterUpdate call on the SQLHelper field. AddCommandParam receives
 * the operation type given to InitSqlSPCommand with each procedure name and picks the matching
 * parameter builder. Updates and deletes are keyed by a Guid RowID read from the column RowId;
 * inserts send no key.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using MODEL;
using MODEL.PublicControl;

namespace DAL
{
    public class T_BalanceSubject_Info : CommonClass
    {
        /// <summary>
        /// 批量更新会计科目维护数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateBalanceSubject_InfoDetails(DataTable dt)
        {
            // Returns DBAdapterUpdate's bool unchanged; the commands are passed in the order
            // insert, update, delete.
            return DALL.DBAdapterUpdate(dt,
                                     InitSqlSPCommand("P_baseInvoiceBalanceSubject_Info_ADD", SqlCommandOptEnum.InsertOpt),
                                     InitSqlSPCommand("P_baseInvoiceBalanceSubject_Info_Update", SqlCommandOptEnum.UpdateOpt),
                                     InitSqlSPCommand("P_baseInvoiceBalanceSubject_Info_Delete", SqlCommandOptEnum.DeleteOpt)
                                    );
        }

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
                // Any other operation type gets no parameters.
                default:
                    break;

            }

        }
        /// <summary>
        /// Deletes send only the key, so the table must hold a RowId column for any row that may be
        /// removed.
        /// </summary>
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {
            sqlComandDelete.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Guid));
            sqlComandDelete.Parameters["@RowID"].SourceColumn = "RowId";

        }
        /// <summary>
        /// New rows carry only GroupCode, GroupName and ItemDesc. No RowID is sent, so a new row's
        /// key is never taken from the DataTable.
        /// </summary>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            sqlComandInsert.Parameters.Add(new SqlParameter("@GroupCode", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@GroupCode"].SourceColumn = "GroupCode";

            sqlComandInsert.Parameters.Add(new SqlParameter("@GroupName", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@GroupName"].SourceColumn = "GroupName";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ItemDesc", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@ItemDesc"].SourceColumn = "ItemDesc";

        }

        /// <summary>
        /// Updates repeat the three insert columns after the RowID key, in the same order, so a new
        /// column belongs in both lists.
        /// </summary>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            sqlComandUpdate.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Guid));
            sqlComandUpdate.Parameters["@RowID"].SourceColumn = "RowId";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@GroupCode", System.Data.DbType.Decimal));
            sqlComandUpdate.Parameters["@GroupCode"].SourceColumn = "GroupCode";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@GroupName", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@GroupName"].SourceColumn = "GroupName";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@ItemDesc", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@ItemDesc"].SourceColumn = "ItemDesc";
        }

        private SQLHelper DALL = new SQLHelper();

    }
}
