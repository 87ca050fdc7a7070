/*
 * Saves exchange-rate rows in one DBAdapterUpdate call, using add, update and delete stored
 * procedures that InitSqlSPCommand builds with the matching operation type. AddCommandParam turns
 * that type into a parameter list, and every parameter is bound by SourceColumn to a column of the
 * DataTable passed in. The three lists differ. The insert has 13 parameters, including a RowID
 * read from column RowID and the two columns Rate_Day and Exchange_RateDay. The update has 11 and
 * lacks those two. The delete has only RowID.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class T_ExchangeRate : CommonClass
    {
        /// <summary>
        /// 批量更新汇率自动计算
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateExchangeRateDetails(DataTable dt)
        {
            // Returns DBAdapterUpdate's bool unchanged; the commands are passed in the order
            // insert, update, delete.
            return DALL.DBAdapterUpdate(dt,
                                     InitSqlSPCommand("P_baseBalanceExchange_Rate_ADD", SqlCommandOptEnum.InsertOpt),
                                     InitSqlSPCommand("P_baseBalanceExchange_Rate_Update", SqlCommandOptEnum.UpdateOpt),
                                     InitSqlSPCommand("P_baseBalanceExchange_Rate_Delete", SqlCommandOptEnum.DeleteOpt)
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
                // Any other operation type leaves the command without parameters.
                default:
                    break;

            }

        }
        /// <summary>
        /// A delete is matched by RowID alone, read from the column RowId.
        /// </summary>
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {
            sqlComandDelete.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Guid));
            sqlComandDelete.Parameters["@RowID"].SourceColumn = "RowId";

        }
        /// <summary>
        /// Unlike the update and delete lists, the insert sends a RowID of its own, read from the
        /// column named RowID, so a new row's RowID comes from the DataTable.
        /// </summary>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            sqlComandInsert.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Decimal));
            sqlComandInsert.Parameters["@RowID"].SourceColumn = "RowID";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Contract_Currency", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Contract_Currency"].SourceColumn = "Contract_Currency";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Balance_Currency", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Balance_Currency"].SourceColumn = "Balance_Currency";

            // Exchange_Rate and Rate_Date are copied as they stand in the row; nothing in this
            // code works out a rate.
            sqlComandInsert.Parameters.Add(new SqlParameter("@Exchange_Rate", System.Data.DbType.Double));
            sqlComandInsert.Parameters["@Exchange_Rate"].SourceColumn = "Exchange_Rate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Rate_Date", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Rate_Date"].SourceColumn = "Rate_Date";

            // The two company codes and the four audit fields also come from the row, so the
            // caller sets Recorder, Modifier and both dates before saving.
            sqlComandInsert.Parameters.Add(new SqlParameter("@Operation_Company_Code", System.Data.DbType.Guid));
            sqlComandInsert.Parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Sys_Company_Code", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Recorder"].SourceColumn = "Recorder";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Modifier", System.Data.DbType.AnsiString));
            sqlComandInsert.Parameters["@Modifier"].SourceColumn = "Modifier";

            sqlComandInsert.Parameters.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@RecordDate"].SourceColumn = "RecordDate";

            sqlComandInsert.Parameters.Add(new SqlParameter("@ModifyDate", System.Data.DbType.DateTime));
            sqlComandInsert.Parameters["@ModifyDate"].SourceColumn = "ModifyDate";

            // Rate_Day and Exchange_RateDay appear only in the insert list. Their values reach the
            // database for new rows but are not sent when an existing row is updated.
            sqlComandInsert.Parameters.Add(new SqlParameter("@Rate_Day", System.Data.DbType.Date));
            sqlComandInsert.Parameters["@Rate_Day"].SourceColumn = "Rate_Day";

            sqlComandInsert.Parameters.Add(new SqlParameter("@Exchange_RateDay", System.Data.DbType.Double));
            sqlComandInsert.Parameters["@Exchange_RateDay"].SourceColumn = "Exchange_RateDay";

        }
        /// <summary>
        /// Updates send the key from RowId plus ten data columns. Compared with the insert list,
        /// the two day-level columns are left out and Modifier comes before Recorder.
        /// </summary>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            sqlComandUpdate.Parameters.Add(new SqlParameter("@RowID", System.Data.DbType.Guid));
            sqlComandUpdate.Parameters["@RowID"].SourceColumn = "RowId";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Contract_Currency", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Contract_Currency"].SourceColumn = "Contract_Currency";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Balance_Currency", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Balance_Currency"].SourceColumn = "Balance_Currency";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Exchange_Rate", System.Data.DbType.Double));
            sqlComandUpdate.Parameters["@Exchange_Rate"].SourceColumn = "Exchange_Rate";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Rate_Date", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Rate_Date"].SourceColumn = "Rate_Date";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Operation_Company_Code", System.Data.DbType.Guid));
            sqlComandUpdate.Parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Sys_Company_Code", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";


            sqlComandUpdate.Parameters.Add(new SqlParameter("@Modifier", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Modifier"].SourceColumn = "Modifier";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@Recorder", System.Data.DbType.AnsiString));
            sqlComandUpdate.Parameters["@Recorder"].SourceColumn = "Recorder";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@RecordDate", System.Data.DbType.DateTime));
            sqlComandUpdate.Parameters["@RecordDate"].SourceColumn = "RecordDate";

            sqlComandUpdate.Parameters.Add(new SqlParameter("@ModifyDate", System.Data.DbType.DateTime));
            sqlComandUpdate.Parameters["@ModifyDate"].SourceColumn = "ModifyDate";
        }

        private SQLHelper DALL = new SQLHelper();
    }
}
