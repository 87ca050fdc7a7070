/*
 * Saves rows of a DataTable that hold exchange rates, bank and account names, HKD and USD account
 * numbers and an InvoiceCode, using three stored procedures. UpdateBalanceInvoiceHK_Print builds
 * an insert, an update and a delete command with InitSqlSPCommand and passes them with the table
 * to DBAdapterUpdate on this class's own SQLHelper. AddCommandParam fills each command's
 * parameters according to its operation kind. Every parameter is tied by SourceColumn to the
 * DataTable column of the same name.
 */
using System.Data.SqlClient;
using System.Data;
namespace DAL
{
    /// <summary>
    ///应收单明细
    /// </summary>
    public class DALBalanceInvoiceHK_Print : CommonClass
    {
        #region//自定义函数

        /// <summary>
        /// The update below runs through this helper's DBAdapterUpdate, not the inherited DBUpdate
        /// that the sibling balance classes call.
        /// </summary>
        SQLHelper DALL = new SQLHelper();
        public bool UpdateBalanceInvoiceHK_Print(System.Data.DataTable dt)
        {
            // Each procedure name is paired with the operation kind whose parameter set
            // AddCommandParam builds below. Swapping a kind would attach the wrong parameter list
            // to a procedure. The bool comes straight from DBAdapterUpdate.
            return DALL.DBAdapterUpdate(dt, InitSqlSPCommand("P_Balance_InvoiceHK_PrintInfo_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_Balance_InvoiceHK_PrintInfo_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_Balance_InvoiceHK_PrintInfo_Delete", SqlCommandOptEnum.DeleteOpt));
        }
        
        #endregion
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Picks the parameter set by operation kind. Any kind other than these three leaves
            // the command with no parameters.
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
        /// 添加删除命令参数
        /// </summary>
        /// <param name="sqlComandDelete"></param>
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {
            SqlParameterCollection paramCollection = sqlComandDelete.Parameters;
            // Delete binds only SystemID, so a row is removed by that one value and none of its
            // other columns are sent.
            paramCollection.Add(new SqlParameter("@SystemID", DbType.AnsiString));
            paramCollection["@SystemID"].SourceColumn = "SystemID";
        }

        /// <summary>
        /// 添加新增命令参数
        /// </summary>
        /// <param name="sqlComandInsert"></param>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection paramCollection = sqlComandInsert.Parameters;
            // Ten parameters, each with SourceColumn set so that a data adapter reads its value
            // from the row's column of that name. The DataTable is therefore expected to carry
            // every one of these ten columns.
            paramCollection.Add(new SqlParameter("@SystemID", DbType.AnsiString));
            paramCollection["@SystemID"].SourceColumn = "SystemID";

            paramCollection.Add(new SqlParameter("@ExchangeRate", DbType.AnsiString));
            paramCollection["@ExchangeRate"].SourceColumn = "ExchangeRate";

            paramCollection.Add(new SqlParameter("@OtherExchangeRate", DbType.AnsiString));
            paramCollection["@OtherExchangeRate"].SourceColumn = "OtherExchangeRate";

            paramCollection.Add(new SqlParameter("@BankOfDeposit", DbType.AnsiString));
            paramCollection["@BankOfDeposit"].SourceColumn = "BankOfDeposit";

            paramCollection.Add(new SqlParameter("@BankOfDeposit_Eng", DbType.AnsiString));
            paramCollection["@BankOfDeposit_Eng"].SourceColumn = "BankOfDeposit_Eng";

            paramCollection.Add(new SqlParameter("@AccountName", DbType.AnsiString));
            paramCollection["@AccountName"].SourceColumn = "AccountName";

            paramCollection.Add(new SqlParameter("@AccountName_Eng", DbType.AnsiString));
            paramCollection["@AccountName_Eng"].SourceColumn = "AccountName_Eng";

            paramCollection.Add(new SqlParameter("@HKDAccount", DbType.AnsiString));
            paramCollection["@HKDAccount"].SourceColumn = "HKDAccount";

            paramCollection.Add(new SqlParameter("@USDAccount", DbType.AnsiString));
            paramCollection["@USDAccount"].SourceColumn = "USDAccount";

            paramCollection.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
            paramCollection["@InvoiceCode"].SourceColumn = "InvoiceCode";
        }

        /// <summary>
        /// 添加更新命令参数
        /// </summary>
        /// <param name="sqlComandUpdate"></param>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            SqlParameterCollection paramCollection = sqlComandUpdate.Parameters;

            // Binds the same ten columns, in the same order, as insert. No separate row identifier
            // is added, so SystemID is the only column the update procedure gets to tell rows
            // apart. A column added to insert usually needs adding here as well.
            paramCollection.Add(new SqlParameter("@SystemID", DbType.AnsiString));
            paramCollection["@SystemID"].SourceColumn = "SystemID";

            paramCollection.Add(new SqlParameter("@ExchangeRate", DbType.AnsiString));
            paramCollection["@ExchangeRate"].SourceColumn = "ExchangeRate";

            paramCollection.Add(new SqlParameter("@OtherExchangeRate", DbType.AnsiString));
            paramCollection["@OtherExchangeRate"].SourceColumn = "OtherExchangeRate";


            paramCollection.Add(new SqlParameter("@BankOfDeposit", DbType.AnsiString));
            paramCollection["@BankOfDeposit"].SourceColumn = "BankOfDeposit";

            paramCollection.Add(new SqlParameter("@BankOfDeposit_Eng", DbType.AnsiString));
            paramCollection["@BankOfDeposit_Eng"].SourceColumn = "BankOfDeposit_Eng";

            paramCollection.Add(new SqlParameter("@AccountName", DbType.AnsiString));
            paramCollection["@AccountName"].SourceColumn = "AccountName";

            paramCollection.Add(new SqlParameter("@AccountName_Eng", DbType.AnsiString));
            paramCollection["@AccountName_Eng"].SourceColumn = "AccountName_Eng";


            paramCollection.Add(new SqlParameter("@HKDAccount", DbType.AnsiString));
            paramCollection["@HKDAccount"].SourceColumn = "HKDAccount";

            paramCollection.Add(new SqlParameter("@USDAccount", DbType.AnsiString));
            paramCollection["@USDAccount"].SourceColumn = "USDAccount";

            paramCollection.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
            paramCollection["@InvoiceCode"].SourceColumn = "InvoiceCode";
        }
    }
}
