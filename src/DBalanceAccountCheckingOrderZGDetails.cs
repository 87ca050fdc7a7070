/*
 * Saves the rows of a DataTable of ZG detail rows for account-checking orders through three stored
 * procedures, one for adding, one for updating and one for deleting. UpdateCheckingOrderZGDetails
 * builds the commands with InitSqlSPCommand and hands them, with the table, to the inherited
 * DBUpdate. Each command is tagged with a SqlCommandOptEnum value, and the AddCommandParam
 * override uses that tag to attach 49 parameters for insert, 50 for update or 1 for delete. Every
 * parameter takes its value from the DataTable column named in its SourceColumn, so the table's
 * columns must be spelled exactly as they are here, including BlanceTransFee.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
   /// <summary>
   /// Like the DB details class, this relies on CommonClass for command creation and the update
   /// call, and defines only procedure names and parameter lists.
   /// </summary>
   public class DBalanceAccountCheckingOrderZGDetails : CommonClass
    {
        /// <summary>
        /// Adds nothing of its own, so any default set-up belongs to CommonClass.
        /// </summary>
        public DBalanceAccountCheckingOrderZGDetails()
        {
        }

        /// <summary>
        /// Hands the flag, transaction and connection to CommonClass unchanged, so their handling
        /// is entirely defined there.
        /// </summary>
        public DBalanceAccountCheckingOrderZGDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }


        /// <summary>
        /// The commands reach DBUpdate in the order insert, update, delete, and the bool DBUpdate
        /// returns is passed back unchanged. The table must hold every column listed in the insert
        /// method, plus RowID for rows that are updated or deleted.
        /// </summary>
        public bool  UpdateCheckingOrderZGDetails(DataTable  dt)
        {
            return DBUpdate(dt, InitSqlSPCommand("P_Balance_AccountCheckingOrder_ZGDetails_ADD", SqlCommandOptEnum.InsertOpt),
               InitSqlSPCommand("P_Balance_AccountCheckingOrder_ZGDetails_Update", SqlCommandOptEnum.UpdateOpt),
              InitSqlSPCommand("P_Balance_AccountCheckingOrder_ZGDetails_Delete", SqlCommandOptEnum.DeleteOpt));
                
        }

        #region Member methods

        /// <summary>
        /// Uses the same enum values as UpdateCheckingOrderZGDetails. An unlisted value matches no
        /// case and adds no parameters.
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

        /// <summary>
        /// Insert set of 49 parameters: 30 descriptive and summary columns, then Fee_One to
        /// Fee_Eight (8), then OtherFee_One to OtherFee_Eleven (11). There is no RowID here, unlike
        /// the update and delete sets. Each pair adds a parameter, then looks it up by its name to
        /// set SourceColumn, so the two name strings in a pair must agree. A new column has to be
        /// added here, in AddParameter_Update and in both procedures, or it is saved on one path
        /// only.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            prams.Add(new SqlParameter("@AccountCode", DbType.AnsiString ));
            prams["@AccountCode"].SourceColumn = "AccountCode"; 
            // ReturnRowID is a decimal value read from the row like any other column. It is sent
            // on insert and update, and it is separate from RowID, which only update and delete
            // send.
            prams.Add(new SqlParameter("@ReturnRowID", DbType.Decimal ));
            prams["@ReturnRowID"].SourceColumn = "ReturnRowID";
            prams.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString ));
            prams["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode"; 
            prams.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString ));
            prams["@DispatchingCode"].SourceColumn = "DispatchingCode"; 
            // Three company columns follow: Company_Name_CH, then the transport company's code and
            // name. All are plain string values taken from the row.
            prams.Add(new SqlParameter("@Company_Name_CH", DbType.AnsiString ));
            prams["@Company_Name_CH"].SourceColumn = "Company_Name_CH";
            prams.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString ));
            prams["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";
            prams.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString ));
            prams["@TransportCompanyName"].SourceColumn = "TransportCompanyName";
            // ModifyDate is read from the table like the other columns, so the caller must fill
            // it; nothing in this class sets it.
            prams.Add(new SqlParameter("@ModifyDate", DbType.DateTime ));
            prams["@ModifyDate"].SourceColumn = "ModifyDate";
            prams.Add(new SqlParameter("@CarNumber", DbType.AnsiString ));
            prams["@CarNumber"].SourceColumn = "CarNumber";
            // SecondCarNumber sits beside CarNumber, and both are passed through unchanged.
            prams.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString ));
            prams["@SecondCarNumber"].SourceColumn = "SecondCarNumber";
            // Three transport-model columns are sent side by side: Trans_Model, RegTrans_Model and
            // BalanceTrans_Model.
            prams.Add(new SqlParameter("@Trans_Model", DbType.AnsiString ));
            prams["@Trans_Model"].SourceColumn = "Trans_Model";
            prams.Add(new SqlParameter("@RegTrans_Model", DbType.AnsiString ));
            prams["@RegTrans_Model"].SourceColumn = "RegTrans_Model";
            prams.Add(new SqlParameter("@BalanceTrans_Model", DbType.AnsiString ));
            prams["@BalanceTrans_Model"].SourceColumn = "BalanceTrans_Model";
            // ComputeVehicleDate and FinishDate, together with ModifyDate, are the three date-time
            // columns in this set.
            prams.Add(new SqlParameter("@ComputeVehicleDate", DbType.DateTime ));
            prams["@ComputeVehicleDate"].SourceColumn = "ComputeVehicleDate"; 
            prams.Add(new SqlParameter("@FinishDate", DbType.DateTime ));
            prams["@FinishDate"].SourceColumn = "FinishDate";
            // Start, transfer and end places each come as an ID and name pair. The IDs are decimal
            // values and the names are strings, giving six parameters in all.
            prams.Add(new SqlParameter("@StartPlaceID", DbType.Decimal ));
            prams["@StartPlaceID"].SourceColumn = "StartPlaceID";
            prams.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString ));
            prams["@StartPlaceName"].SourceColumn = "StartPlaceName";
            prams.Add(new SqlParameter("@TransferPlaceID", DbType.Decimal ));
            prams["@TransferPlaceID"].SourceColumn = "TransferPlaceID";
            prams.Add(new SqlParameter("@TransferPlaceName", DbType.AnsiString ));
            prams["@TransferPlaceName"].SourceColumn = "TransferPlaceName"; 
            prams.Add(new SqlParameter("@EndPlaceID", DbType.Decimal ));
            prams["@EndPlaceID"].SourceColumn = "EndPlaceID"; 
            prams.Add(new SqlParameter("@EndPlaceName", DbType.AnsiString ));
            prams["@EndPlaceName"].SourceColumn = "EndPlaceName"; 
            // SumExpensesWeight is a decimal taken from the row as is; no calculation happens in
            // this class.
            prams.Add(new SqlParameter("@SumExpensesWeight", DbType.Decimal ));
            prams["@SumExpensesWeight"].SourceColumn = "SumExpensesWeight";
            prams.Add(new SqlParameter("@OperationType", DbType.AnsiString ));
            prams["@OperationType"].SourceColumn = "OperationType";
            // OperationType and ReturnType are both string columns passed to the procedure without
            // checks here.
            prams.Add(new SqlParameter("@ReturnType", DbType.AnsiString ));
            prams["@ReturnType"].SourceColumn = "ReturnType";
            // TransFee and BlanceTransFee are two separate decimal columns, and the second keeps
            // that spelling in both the parameter and the column name.
            prams.Add(new SqlParameter("@TransFee", DbType.Decimal ));
            prams["@TransFee"].SourceColumn = "TransFee"; 
            prams.Add(new SqlParameter("@BlanceTransFee", DbType.Decimal ));
            prams["@BlanceTransFee"].SourceColumn = "BlanceTransFee";
            // PayRemark, RegRemark and AttemperRemark make up three free-text columns.
            prams.Add(new SqlParameter("@PayRemark", DbType.AnsiString ));
            prams["@PayRemark"].SourceColumn = "PayRemark";
            prams.Add(new SqlParameter("@RegRemark", DbType.AnsiString ));
            prams["@RegRemark"].SourceColumn = "RegRemark";
            prams.Add(new SqlParameter("@AttemperRemark", DbType.AnsiString ));
            prams["@AttemperRemark"].SourceColumn = "AttemperRemark";
            // TotalFee is read from the row like every other fee. This class neither adds the fee
            // columns together nor checks them against it.
            prams.Add(new SqlParameter("@TotalFee", DbType.Decimal ));
            prams["@TotalFee"].SourceColumn = "TotalFee";
            // The eight numbered fee columns run from Fee_One to Fee_Eight. Each maps one to one
            // onto a column of the same name.
            prams.Add(new SqlParameter("@Fee_One", DbType.Decimal ));
            prams["@Fee_One"].SourceColumn = "Fee_One";
            prams.Add(new SqlParameter("@Fee_Two", DbType.Decimal ));
            prams["@Fee_Two"].SourceColumn = "Fee_Two";
            prams.Add(new SqlParameter("@Fee_Three", DbType.Decimal ));
            prams["@Fee_Three"].SourceColumn = "Fee_Three";
            prams.Add(new SqlParameter("@Fee_Four", DbType.Decimal ));
            prams["@Fee_Four"].SourceColumn = "Fee_Four";
            prams.Add(new SqlParameter("@Fee_Five", DbType.Decimal ));
            prams["@Fee_Five"].SourceColumn = "Fee_Five";
            prams.Add(new SqlParameter("@Fee_Six", DbType.Decimal ));
            prams["@Fee_Six"].SourceColumn = "Fee_Six";
            prams.Add(new SqlParameter("@Fee_Seven", DbType.Decimal ));
            prams["@Fee_Seven"].SourceColumn = "Fee_Seven";
            prams.Add(new SqlParameter("@Fee_Eight", DbType.Decimal ));
            prams["@Fee_Eight"].SourceColumn = "Fee_Eight";
            // The eleven OtherFee columns end the list. With the 30 earlier parameters and the 8
            // fees, this brings the insert total to 49.
            prams.Add(new SqlParameter("@OtherFee_One", DbType.Decimal ));
            prams["@OtherFee_One"].SourceColumn = "OtherFee_One";
            prams.Add(new SqlParameter("@OtherFee_Two", DbType.Decimal ));
            prams["@OtherFee_Two"].SourceColumn = "OtherFee_Two";
            prams.Add(new SqlParameter("@OtherFee_Three", DbType.Decimal ));
            prams["@OtherFee_Three"].SourceColumn = "OtherFee_Three";
            prams.Add(new SqlParameter("@OtherFee_Four", DbType.Decimal ));
            prams["@OtherFee_Four"].SourceColumn = "OtherFee_Four";
            prams.Add(new SqlParameter("@OtherFee_Five", DbType.Decimal ));
            prams["@OtherFee_Five"].SourceColumn = "OtherFee_Five";
            prams.Add(new SqlParameter("@OtherFee_Six", DbType.Decimal ));
            prams["@OtherFee_Six"].SourceColumn = "OtherFee_Six";
            prams.Add(new SqlParameter("@OtherFee_Seven", DbType.Decimal ));
            prams["@OtherFee_Seven"].SourceColumn = "OtherFee_Seven";
            prams.Add(new SqlParameter("@OtherFee_Eight", DbType.Decimal ));
            prams["@OtherFee_Eight"].SourceColumn = "OtherFee_Eight"; 
            prams.Add(new SqlParameter("@OtherFee_Nine", DbType.Decimal ));
            prams["@OtherFee_Nine"].SourceColumn = "OtherFee_Nine";
            prams.Add(new SqlParameter("@OtherFee_Ten", DbType.Decimal ));
            prams["@OtherFee_Ten"].SourceColumn = "OtherFee_Ten";
            prams.Add(new SqlParameter("@OtherFee_Eleven", DbType.Decimal ));
            prams["@OtherFee_Eleven"].SourceColumn = "OtherFee_Eleven"; 
        }

        /// <summary>
        /// Update set of 50 parameters: RowID first, then the same 49 as the insert set in the same
        /// order. The two lists must be kept in step, since nothing derives one from the other.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            // RowID is the only parameter that update and delete send but insert does not.
            prams.Add(new SqlParameter("@RowID", DbType.Decimal ));
            prams["@RowID"].SourceColumn = "RowID"; 
            prams.Add(new SqlParameter("@AccountCode", DbType.AnsiString ));
            prams["@AccountCode"].SourceColumn = "AccountCode"; 
            // ReturnRowID is sent again on update, as on insert.
            prams.Add(new SqlParameter("@ReturnRowID", DbType.Decimal ));
            prams["@ReturnRowID"].SourceColumn = "ReturnRowID";
            prams.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString ));
            prams["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode"; 
            prams.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString ));
            prams["@DispatchingCode"].SourceColumn = "DispatchingCode"; 
            prams.Add(new SqlParameter("@Company_Name_CH", DbType.AnsiString ));
            prams["@Company_Name_CH"].SourceColumn = "Company_Name_CH";
            prams.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString ));
            prams["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";
            prams.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString ));
            prams["@TransportCompanyName"].SourceColumn = "TransportCompanyName";
            // ModifyDate, too, must be filled in the table before an update, since nothing in this
            // class sets it.
            prams.Add(new SqlParameter("@ModifyDate", DbType.DateTime ));
            prams["@ModifyDate"].SourceColumn = "ModifyDate";
            prams.Add(new SqlParameter("@CarNumber", DbType.AnsiString ));
            prams["@CarNumber"].SourceColumn = "CarNumber";
            prams.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString ));
            prams["@SecondCarNumber"].SourceColumn = "SecondCarNumber";
            prams.Add(new SqlParameter("@Trans_Model", DbType.AnsiString ));
            prams["@Trans_Model"].SourceColumn = "Trans_Model";
            prams.Add(new SqlParameter("@RegTrans_Model", DbType.AnsiString ));
            prams["@RegTrans_Model"].SourceColumn = "RegTrans_Model";
            prams.Add(new SqlParameter("@BalanceTrans_Model", DbType.AnsiString ));
            prams["@BalanceTrans_Model"].SourceColumn = "BalanceTrans_Model";
            prams.Add(new SqlParameter("@ComputeVehicleDate", DbType.DateTime ));
            prams["@ComputeVehicleDate"].SourceColumn = "ComputeVehicleDate"; 
            prams.Add(new SqlParameter("@FinishDate", DbType.DateTime ));
            prams["@FinishDate"].SourceColumn = "FinishDate";
            // The six start, transfer and end place parameters match the insert list exactly.
            prams.Add(new SqlParameter("@StartPlaceID", DbType.Decimal ));
            prams["@StartPlaceID"].SourceColumn = "StartPlaceID";
            prams.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString ));
            prams["@StartPlaceName"].SourceColumn = "StartPlaceName";
            prams.Add(new SqlParameter("@TransferPlaceID", DbType.Decimal ));
            prams["@TransferPlaceID"].SourceColumn = "TransferPlaceID";
            prams.Add(new SqlParameter("@TransferPlaceName", DbType.AnsiString ));
            prams["@TransferPlaceName"].SourceColumn = "TransferPlaceName"; 
            prams.Add(new SqlParameter("@EndPlaceID", DbType.Decimal ));
            prams["@EndPlaceID"].SourceColumn = "EndPlaceID"; 
            prams.Add(new SqlParameter("@EndPlaceName", DbType.AnsiString ));
            prams["@EndPlaceName"].SourceColumn = "EndPlaceName"; 
            prams.Add(new SqlParameter("@SumExpensesWeight", DbType.Decimal ));
            prams["@SumExpensesWeight"].SourceColumn = "SumExpensesWeight";
            prams.Add(new SqlParameter("@OperationType", DbType.AnsiString ));
            prams["@OperationType"].SourceColumn = "OperationType";
            prams.Add(new SqlParameter("@ReturnType", DbType.AnsiString ));
            prams["@ReturnType"].SourceColumn = "ReturnType";
            prams.Add(new SqlParameter("@TransFee", DbType.Decimal ));
            prams["@TransFee"].SourceColumn = "TransFee"; 
            // BlanceTransFee here must keep the same spelling as the insert parameter and its
            // table column.
            prams.Add(new SqlParameter("@BlanceTransFee", DbType.Decimal ));
            prams["@BlanceTransFee"].SourceColumn = "BlanceTransFee";
            prams.Add(new SqlParameter("@PayRemark", DbType.AnsiString ));
            prams["@PayRemark"].SourceColumn = "PayRemark";
            prams.Add(new SqlParameter("@RegRemark", DbType.AnsiString ));
            prams["@RegRemark"].SourceColumn = "RegRemark";
            prams.Add(new SqlParameter("@AttemperRemark", DbType.AnsiString ));
            prams["@AttemperRemark"].SourceColumn = "AttemperRemark";
            prams.Add(new SqlParameter("@TotalFee", DbType.Decimal ));
            prams["@TotalFee"].SourceColumn = "TotalFee";
            // Fee_One to Fee_Eight repeat here: eight decimals, one per column.
            prams.Add(new SqlParameter("@Fee_One", DbType.Decimal ));
            prams["@Fee_One"].SourceColumn = "Fee_One";
            prams.Add(new SqlParameter("@Fee_Two", DbType.Decimal ));
            prams["@Fee_Two"].SourceColumn = "Fee_Two";
            prams.Add(new SqlParameter("@Fee_Three", DbType.Decimal ));
            prams["@Fee_Three"].SourceColumn = "Fee_Three";
            prams.Add(new SqlParameter("@Fee_Four", DbType.Decimal ));
            prams["@Fee_Four"].SourceColumn = "Fee_Four";
            prams.Add(new SqlParameter("@Fee_Five", DbType.Decimal ));
            prams["@Fee_Five"].SourceColumn = "Fee_Five";
            prams.Add(new SqlParameter("@Fee_Six", DbType.Decimal ));
            prams["@Fee_Six"].SourceColumn = "Fee_Six";
            prams.Add(new SqlParameter("@Fee_Seven", DbType.Decimal ));
            prams["@Fee_Seven"].SourceColumn = "Fee_Seven";
            prams.Add(new SqlParameter("@Fee_Eight", DbType.Decimal ));
            prams["@Fee_Eight"].SourceColumn = "Fee_Eight";
            // OtherFee_One to OtherFee_Eleven repeat here: eleven decimals, ending the
            // 50-parameter update list.
            prams.Add(new SqlParameter("@OtherFee_One", DbType.Decimal ));
            prams["@OtherFee_One"].SourceColumn = "OtherFee_One";
            prams.Add(new SqlParameter("@OtherFee_Two", DbType.Decimal ));
            prams["@OtherFee_Two"].SourceColumn = "OtherFee_Two";
            prams.Add(new SqlParameter("@OtherFee_Three", DbType.Decimal ));
            prams["@OtherFee_Three"].SourceColumn = "OtherFee_Three";
            prams.Add(new SqlParameter("@OtherFee_Four", DbType.Decimal ));
            prams["@OtherFee_Four"].SourceColumn = "OtherFee_Four";
            prams.Add(new SqlParameter("@OtherFee_Five", DbType.Decimal ));
            prams["@OtherFee_Five"].SourceColumn = "OtherFee_Five";
            prams.Add(new SqlParameter("@OtherFee_Six", DbType.Decimal ));
            prams["@OtherFee_Six"].SourceColumn = "OtherFee_Six";
            prams.Add(new SqlParameter("@OtherFee_Seven", DbType.Decimal ));
            prams["@OtherFee_Seven"].SourceColumn = "OtherFee_Seven";
            prams.Add(new SqlParameter("@OtherFee_Eight", DbType.Decimal ));
            prams["@OtherFee_Eight"].SourceColumn = "OtherFee_Eight"; 
            prams.Add(new SqlParameter("@OtherFee_Nine", DbType.Decimal ));
            prams["@OtherFee_Nine"].SourceColumn = "OtherFee_Nine";
            prams.Add(new SqlParameter("@OtherFee_Ten", DbType.Decimal ));
            prams["@OtherFee_Ten"].SourceColumn = "OtherFee_Ten";
            prams.Add(new SqlParameter("@OtherFee_Eleven", DbType.Decimal ));
            prams["@OtherFee_Eleven"].SourceColumn = "OtherFee_Eleven"; 
        }

        /// <summary>
        /// Delete sends one parameter, RowID. A deleted row must therefore have a RowID value for
        /// the delete procedure to act on.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            prams.Add(new SqlParameter("@RowID", DbType.Decimal ));
            prams["@RowID"].SourceColumn = "RowID"; 
        }

        #endregion 
    }
}
