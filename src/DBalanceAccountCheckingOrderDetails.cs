/*
 * Builds the insert, update and delete stored-procedure commands for account checking order detail
 * rows and hands them, with a caller's DataTable, to the base class's DBUpdate.
 * UpdateCheckingOrderDetails creates one command per operation through InitSqlSPCommand, tagging
 * each with a SqlCommandOptEnum value. The AddCommandParam override sends each tag to a matching
 * private builder. Each builder adds parameters whose SourceColumn names the DataTable column that
 * supplies the value. The insert builder adds 44 parameters, the update builder the same 44 plus
 * @RowID, and the delete builder only @RowID, so the DataTable's columns must carry these exact
 * names.
 */
using System;




using System.Data;

using System.Data.SqlClient;



using MODEL;

using DAL;



namespace DAL
{
    /// <summary>
    /// 对账单明细Data Access Logic Component [修改日期:20101213]
    /// </summary>
    public class DBalanceAccountCheckingOrderDetails : CommonClass
    {
        /// <summary>
        /// Leaves every setting to CommonClass's parameterless constructor; nothing is set up here.
        /// </summary>
        public DBalanceAccountCheckingOrderDetails()
        {
        }

        /// <summary>
        /// Passes the caller's flag, transaction and connection straight to CommonClass, which
        /// decides what they control; this class stores none of them itself.
        /// </summary>
        public DBalanceAccountCheckingOrderDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        #region  实现基类抽象方法

        /// <summary>
        /// 对账单明细更新
        /// </summary>
        /// <param name="dt">DataTable对象</param>
        public Boolean UpdateCheckingOrderDetails(DataTable dt)
        {
            // All three commands are built before DBUpdate runs, in the order insert, update,
            // delete, and the Boolean result is DBUpdate's own. Each procedure name is paired with
            // the SqlCommandOptEnum value that AddCommandParam switches on below. If a procedure
            // is renamed or its option swapped, it gets the other operation's parameter list: for
            // example, giving the delete procedure UpdateOpt would send it 45 parameters instead
            // of just @RowID.
            return this.DBUpdate(dt, 
                                 this.InitSqlSPCommand("P_Balance_AccountCheckingOrder_Details_ADD", SqlCommandOptEnum.InsertOpt),
                                 this.InitSqlSPCommand("P_Balance_AccountCheckingOrder_Details_Update", SqlCommandOptEnum.UpdateOpt),
                                 this.InitSqlSPCommand("P_Balance_AccountCheckingOrder_Details_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Because this is an override, code in CommonClass can call it with a command and its
        /// operation type; here it only adds parameters and does not run the command.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Chooses the parameter list from the operation type alone, not from the procedure
            // name, so the tag given to InitSqlSPCommand in UpdateCheckingOrderDetails decides
            // which parameters the procedure receives.
            switch (optType)
		      {
                
                // Insert needs no @RowID; it sends only the detail fields, including @ReturnRowID.
                case SqlCommandOptEnum.InsertOpt:
                    this.AddParameter_Insert(objSqlCommand);
			                break;
                
                // Update needs the full field set plus @RowID to identify the row being changed.
                case SqlCommandOptEnum.UpdateOpt:
                    this.AddParameter_Update(objSqlCommand);
			                break;
                
                // Delete only identifies the row, so it gets @RowID alone.
                case SqlCommandOptEnum.DeleteOpt:
                    this.AddParameter_Delete(objSqlCommand);
			                break;
                // Any other option value adds nothing, leaving the command with no parameters at
                // all.
                default:
			                break;
		        }
        }

        #endregion

        
        #region  实现基类虚方法
        /// <summary>
        /// 增加参数
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            //add parameter
            SqlParameterCollection objSqlParameterCollection = objSqlCommand.Parameters;

            

            //@AccountCode
            objSqlParameterCollection.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            // No value is set here. When a data adapter runs this command for a DataRow, ADO.NET
            // copies the value from the row's column named in SourceColumn into the parameter. So
            // the parameter name must match the procedure's parameter, and the SourceColumn must
            // match a column in the DataTable passed to UpdateCheckingOrderDetails. Every pair in
            // this file uses the same text for both names.
            objSqlParameterCollection["@AccountCode"].SourceColumn = "AccountCode";

            //@AttemperVehicleCode
            objSqlParameterCollection.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            objSqlParameterCollection["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";

            //@DispatchingCode
            objSqlParameterCollection.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString));
            objSqlParameterCollection["@DispatchingCode"].SourceColumn = "DispatchingCode";

            //@Company_Name_CH
            objSqlParameterCollection.Add(new SqlParameter("@Company_Name_CH", DbType.AnsiString));
            objSqlParameterCollection["@Company_Name_CH"].SourceColumn = "Company_Name_CH";

            //@TransportCompanyCode
            objSqlParameterCollection.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString));
            objSqlParameterCollection["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";

            //@TransportCompanyName
            objSqlParameterCollection.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString));
            objSqlParameterCollection["@TransportCompanyName"].SourceColumn = "TransportCompanyName";

            //@ModifyDate
            objSqlParameterCollection.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            // ModifyDate is taken from the row like every other field; nothing in this class
            // stamps the current time.
            objSqlParameterCollection["@ModifyDate"].SourceColumn = "ModifyDate";

            //@CarNumber
            objSqlParameterCollection.Add(new SqlParameter("@CarNumber", DbType.AnsiString));
            objSqlParameterCollection["@CarNumber"].SourceColumn = "CarNumber";

            //@SecondCarNumber
            objSqlParameterCollection.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString));
            objSqlParameterCollection["@SecondCarNumber"].SourceColumn = "SecondCarNumber";

            //@Trans_Model
            objSqlParameterCollection.Add(new SqlParameter("@Trans_Model", DbType.AnsiString));
            objSqlParameterCollection["@Trans_Model"].SourceColumn = "Trans_Model";

            //@RegTrans_Model
            objSqlParameterCollection.Add(new SqlParameter("@RegTrans_Model", DbType.AnsiString));
            objSqlParameterCollection["@RegTrans_Model"].SourceColumn = "RegTrans_Model";

            //@BalanceTrans_Model
            objSqlParameterCollection.Add(new SqlParameter("@BalanceTrans_Model", DbType.AnsiString));
            objSqlParameterCollection["@BalanceTrans_Model"].SourceColumn = "BalanceTrans_Model";

            //@ComputeVehicleDate
            objSqlParameterCollection.Add(new SqlParameter("@ComputeVehicleDate", DbType.DateTime));
            objSqlParameterCollection["@ComputeVehicleDate"].SourceColumn = "ComputeVehicleDate";

            //@FinishDate
            objSqlParameterCollection.Add(new SqlParameter("@FinishDate", DbType.DateTime));
            objSqlParameterCollection["@FinishDate"].SourceColumn = "FinishDate";

            //@StartPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@StartPlaceID", DbType.Decimal));
            // The three place IDs each sit next to their place names, so a start, transfer or end
            // place reaches the procedure as both an ID and a name taken from the same row.
            objSqlParameterCollection["@StartPlaceID"].SourceColumn = "StartPlaceID";

            //@StartPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@StartPlaceName"].SourceColumn = "StartPlaceName";

            //@TransferPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@TransferPlaceID", DbType.Decimal));
            objSqlParameterCollection["@TransferPlaceID"].SourceColumn = "TransferPlaceID";

            //@TransferPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@TransferPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@TransferPlaceName"].SourceColumn = "TransferPlaceName";

            //@EndPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@EndPlaceID", DbType.Decimal));
            objSqlParameterCollection["@EndPlaceID"].SourceColumn = "EndPlaceID";

            //@EndPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@EndPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@EndPlaceName"].SourceColumn = "EndPlaceName";

            //@SumExpensesWeight
            objSqlParameterCollection.Add(new SqlParameter("@SumExpensesWeight", DbType.Decimal));
            // SumExpensesWeight comes straight from the row's column; no weight or fee in this
            // class is computed or checked.
            objSqlParameterCollection["@SumExpensesWeight"].SourceColumn = "SumExpensesWeight";

            //@OperationType
            objSqlParameterCollection.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            objSqlParameterCollection["@OperationType"].SourceColumn = "OperationType";

            //@ReturnType
            objSqlParameterCollection.Add(new SqlParameter("@ReturnType", DbType.AnsiString));
            objSqlParameterCollection["@ReturnType"].SourceColumn = "ReturnType";

            //@TransFee
            objSqlParameterCollection.Add(new SqlParameter("@TransFee", DbType.Decimal));
            // TransFee and BlanceTransFee are separate columns, and both are sent as they stand in
            // the row.
            objSqlParameterCollection["@TransFee"].SourceColumn = "TransFee";

            //@BlanceTransFee
            objSqlParameterCollection.Add(new SqlParameter("@BlanceTransFee", DbType.Decimal));
            objSqlParameterCollection["@BlanceTransFee"].SourceColumn = "BlanceTransFee";

            //@PayRemark
            objSqlParameterCollection.Add(new SqlParameter("@PayRemark", DbType.AnsiString));
            objSqlParameterCollection["@PayRemark"].SourceColumn = "PayRemark";

            //@RegRemark
            objSqlParameterCollection.Add(new SqlParameter("@RegRemark", DbType.AnsiString));
            objSqlParameterCollection["@RegRemark"].SourceColumn = "RegRemark";

            //@AttemperRemark
            objSqlParameterCollection.Add(new SqlParameter("@AttemperRemark", DbType.AnsiString));
            objSqlParameterCollection["@AttemperRemark"].SourceColumn = "AttemperRemark";

            //@TotalFee
            objSqlParameterCollection.Add(new SqlParameter("@TotalFee", DbType.Decimal));
            // TotalFee is read from its own column, not summed here from TransFee, Fee_One to
            // Fee_Nine or OtherFee_One to OtherFee_Four. Any total must already be in the row
            // before the update.
            objSqlParameterCollection["@TotalFee"].SourceColumn = "TotalFee";

            //@ReturnRowID
            objSqlParameterCollection.Add(new SqlParameter("@ReturnRowID", DbType.Decimal));
            // ReturnRowID is an input column filled from the row, the same as in the update list.
            // Nothing here marks it as an output parameter.
            objSqlParameterCollection["@ReturnRowID"].SourceColumn = "ReturnRowID";
            //@Fee_One
            objSqlParameterCollection.Add(new SqlParameter("@Fee_One", DbType.Decimal));
            // Fee_One to Fee_Nine are nine fixed columns added in sequence. Adding a tenth fee
            // means a new column, a new procedure parameter, and a new entry in both the insert
            // and update builders.
            objSqlParameterCollection["@Fee_One"].SourceColumn = "Fee_One";
            //@Fee_Two
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Two", DbType.Decimal));
            objSqlParameterCollection["@Fee_Two"].SourceColumn = "Fee_Two";
            //@Fee_Three
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Three", DbType.Decimal));
            objSqlParameterCollection["@Fee_Three"].SourceColumn = "Fee_Three";
            //@Fee_Four
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Four", DbType.Decimal));
            objSqlParameterCollection["@Fee_Four"].SourceColumn = "Fee_Four";
            //@Fee_Five
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Five", DbType.Decimal));
            objSqlParameterCollection["@Fee_Five"].SourceColumn = "Fee_Five";
            //@Fee_Six
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Six", DbType.Decimal));
            objSqlParameterCollection["@Fee_Six"].SourceColumn = "Fee_Six";
            //@Fee_Seven
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Seven", DbType.Decimal));
            objSqlParameterCollection["@Fee_Seven"].SourceColumn = "Fee_Seven";
            //@Fee_Eight
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Eight", DbType.Decimal));
            objSqlParameterCollection["@Fee_Eight"].SourceColumn = "Fee_Eight";
            //@Fee_Nine
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Nine", DbType.Decimal));
            objSqlParameterCollection["@Fee_Nine"].SourceColumn = "Fee_Nine";

                  //@OtherFee_One
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_One", DbType.Decimal));
            // The four OtherFee columns follow the same pattern as the nine Fee columns and must
            // also be kept identical in the update builder.
            objSqlParameterCollection["@OtherFee_One"].SourceColumn = "OtherFee_One";
            //@OtherFee_Two
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Two", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Two"].SourceColumn = "OtherFee_Two";
            //@OtherFee_Three
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Three", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Three"].SourceColumn = "OtherFee_Three";
            //@OtherFee_Four
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Four", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Four"].SourceColumn = "OtherFee_Four";

            //@@OutCarMoney
            objSqlParameterCollection.Add(new SqlParameter("@OutCarMoney", DbType.Decimal));
            // OutCarMoney is the last of the 44 insert parameters; any new field added after it
            // must also be appended in AddParameter_Update.
            objSqlParameterCollection["@OutCarMoney"].SourceColumn = "OutCarMoney";

        }

        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            //add parameter
            SqlParameterCollection objSqlParameterCollection = objSqlCommand.Parameters;

            //@RowID
            objSqlParameterCollection.Add(new SqlParameter("@RowID", DbType.Decimal));
            // RowID is the one column the update procedure receives that the insert procedure does
            // not. The row's own RowID value therefore picks the record to change.
            objSqlParameterCollection["@RowID"].SourceColumn = "RowID";
            //@AccountCode
            objSqlParameterCollection.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            // From here down, the list matches AddParameter_Insert entry for entry, from
            // AccountCode through OutCarMoney.
            objSqlParameterCollection["@AccountCode"].SourceColumn = "AccountCode";

            //@AttemperVehicleCode
            objSqlParameterCollection.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            objSqlParameterCollection["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";

            //@DispatchingCode
            objSqlParameterCollection.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString));
            objSqlParameterCollection["@DispatchingCode"].SourceColumn = "DispatchingCode";

            //@Company_Name_CH
            objSqlParameterCollection.Add(new SqlParameter("@Company_Name_CH", DbType.AnsiString));
            objSqlParameterCollection["@Company_Name_CH"].SourceColumn = "Company_Name_CH";

            //@TransportCompanyCode
            objSqlParameterCollection.Add(new SqlParameter("@TransportCompanyCode", DbType.AnsiString));
            objSqlParameterCollection["@TransportCompanyCode"].SourceColumn = "TransportCompanyCode";

            //@TransportCompanyName
            objSqlParameterCollection.Add(new SqlParameter("@TransportCompanyName", DbType.AnsiString));
            objSqlParameterCollection["@TransportCompanyName"].SourceColumn = "TransportCompanyName";

            //@ModifyDate
            objSqlParameterCollection.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            objSqlParameterCollection["@ModifyDate"].SourceColumn = "ModifyDate";

            //@CarNumber
            objSqlParameterCollection.Add(new SqlParameter("@CarNumber", DbType.AnsiString));
            objSqlParameterCollection["@CarNumber"].SourceColumn = "CarNumber";

            //@SecondCarNumber
            objSqlParameterCollection.Add(new SqlParameter("@SecondCarNumber", DbType.AnsiString));
            objSqlParameterCollection["@SecondCarNumber"].SourceColumn = "SecondCarNumber";

            //@Trans_Model
            objSqlParameterCollection.Add(new SqlParameter("@Trans_Model", DbType.AnsiString));
            objSqlParameterCollection["@Trans_Model"].SourceColumn = "Trans_Model";

            //@RegTrans_Model
            objSqlParameterCollection.Add(new SqlParameter("@RegTrans_Model", DbType.AnsiString));
            objSqlParameterCollection["@RegTrans_Model"].SourceColumn = "RegTrans_Model";

            //@BalanceTrans_Model
            objSqlParameterCollection.Add(new SqlParameter("@BalanceTrans_Model", DbType.AnsiString));
            objSqlParameterCollection["@BalanceTrans_Model"].SourceColumn = "BalanceTrans_Model";

            //@ComputeVehicleDate
            objSqlParameterCollection.Add(new SqlParameter("@ComputeVehicleDate", DbType.DateTime));
            objSqlParameterCollection["@ComputeVehicleDate"].SourceColumn = "ComputeVehicleDate";

            //@FinishDate
            objSqlParameterCollection.Add(new SqlParameter("@FinishDate", DbType.DateTime));
            objSqlParameterCollection["@FinishDate"].SourceColumn = "FinishDate";

            //@StartPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@StartPlaceID", DbType.Decimal));
            objSqlParameterCollection["@StartPlaceID"].SourceColumn = "StartPlaceID";

            //@StartPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@StartPlaceName"].SourceColumn = "StartPlaceName";

            //@TransferPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@TransferPlaceID", DbType.Decimal));
            objSqlParameterCollection["@TransferPlaceID"].SourceColumn = "TransferPlaceID";

            //@TransferPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@TransferPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@TransferPlaceName"].SourceColumn = "TransferPlaceName";

            //@EndPlaceID
            objSqlParameterCollection.Add(new SqlParameter("@EndPlaceID", DbType.Decimal));
            objSqlParameterCollection["@EndPlaceID"].SourceColumn = "EndPlaceID";

            //@EndPlaceName
            objSqlParameterCollection.Add(new SqlParameter("@EndPlaceName", DbType.AnsiString));
            objSqlParameterCollection["@EndPlaceName"].SourceColumn = "EndPlaceName";

            //@SumExpensesWeight
            objSqlParameterCollection.Add(new SqlParameter("@SumExpensesWeight", DbType.Decimal));
            objSqlParameterCollection["@SumExpensesWeight"].SourceColumn = "SumExpensesWeight";

            //@OperationType
            objSqlParameterCollection.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            objSqlParameterCollection["@OperationType"].SourceColumn = "OperationType";

            //@ReturnType
            objSqlParameterCollection.Add(new SqlParameter("@ReturnType", DbType.AnsiString));
            objSqlParameterCollection["@ReturnType"].SourceColumn = "ReturnType";

            //@TransFee
            objSqlParameterCollection.Add(new SqlParameter("@TransFee", DbType.Decimal));
            objSqlParameterCollection["@TransFee"].SourceColumn = "TransFee";

            //@BlanceTransFee
            objSqlParameterCollection.Add(new SqlParameter("@BlanceTransFee", DbType.Decimal));
            objSqlParameterCollection["@BlanceTransFee"].SourceColumn = "BlanceTransFee";

            //@PayRemark
            objSqlParameterCollection.Add(new SqlParameter("@PayRemark", DbType.AnsiString));
            objSqlParameterCollection["@PayRemark"].SourceColumn = "PayRemark";

            //@RegRemark
            objSqlParameterCollection.Add(new SqlParameter("@RegRemark", DbType.AnsiString));
            objSqlParameterCollection["@RegRemark"].SourceColumn = "RegRemark";

            //@AttemperRemark
            objSqlParameterCollection.Add(new SqlParameter("@AttemperRemark", DbType.AnsiString));
            objSqlParameterCollection["@AttemperRemark"].SourceColumn = "AttemperRemark";

            //@TotalFee
            objSqlParameterCollection.Add(new SqlParameter("@TotalFee", DbType.Decimal));
            objSqlParameterCollection["@TotalFee"].SourceColumn = "TotalFee";

            //@ReturnRowID
            objSqlParameterCollection.Add(new SqlParameter("@ReturnRowID", DbType.Decimal));
            // ReturnRowID is also sent on update, filled from the row's column just as it is on
            // insert.
            objSqlParameterCollection["@ReturnRowID"].SourceColumn = "ReturnRowID";
            //@Fee_One
            objSqlParameterCollection.Add(new SqlParameter("@Fee_One", DbType.Decimal));
            objSqlParameterCollection["@Fee_One"].SourceColumn = "Fee_One";
            //@Fee_Two
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Two", DbType.Decimal));
            objSqlParameterCollection["@Fee_Two"].SourceColumn = "Fee_Two";
            //@Fee_Three
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Three", DbType.Decimal));
            objSqlParameterCollection["@Fee_Three"].SourceColumn = "Fee_Three";
            //@Fee_Four
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Four", DbType.Decimal));
            objSqlParameterCollection["@Fee_Four"].SourceColumn = "Fee_Four";
            //@Fee_Five
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Five", DbType.Decimal));
            objSqlParameterCollection["@Fee_Five"].SourceColumn = "Fee_Five";
            //@Fee_Six
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Six", DbType.Decimal));
            objSqlParameterCollection["@Fee_Six"].SourceColumn = "Fee_Six";
            //@Fee_Seven
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Seven", DbType.Decimal));
            objSqlParameterCollection["@Fee_Seven"].SourceColumn = "Fee_Seven";
            //@Fee_Eight
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Eight", DbType.Decimal));
            objSqlParameterCollection["@Fee_Eight"].SourceColumn = "Fee_Eight";
            //@Fee_Nine
            objSqlParameterCollection.Add(new SqlParameter("@Fee_Nine", DbType.Decimal));
            objSqlParameterCollection["@Fee_Nine"].SourceColumn = "Fee_Nine";

            //@OtherFee_One
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_One", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_One"].SourceColumn = "OtherFee_One";
            //@OtherFee_Two
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Two", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Two"].SourceColumn = "OtherFee_Two";
            //@OtherFee_Three
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Three", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Three"].SourceColumn = "OtherFee_Three";
            //@OtherFee_Four
            objSqlParameterCollection.Add(new SqlParameter("@OtherFee_Four", DbType.Decimal));
            objSqlParameterCollection["@OtherFee_Four"].SourceColumn = "OtherFee_Four";

            //@@OutCarMoney
            objSqlParameterCollection.Add(new SqlParameter("@OutCarMoney", DbType.Decimal));
            // The update list ends with OutCarMoney, giving 45 parameters in all: 44 shared with
            // insert plus @RowID.
            objSqlParameterCollection["@OutCarMoney"].SourceColumn = "OutCarMoney";

        }

        /// <summary>
        /// Sends only the row key, so the delete procedure gets no detail fields and identifies the
        /// record by RowID alone.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            //add parameter
            SqlParameterCollection objSqlParameterCollection = objSqlCommand.Parameters;

            //@RowID
            objSqlParameterCollection.Add(new SqlParameter("@RowID", DbType.Decimal));
            // Uses the same RowID column as the update builder, so a DataTable used with
            // UpdateCheckingOrderDetails needs that column wherever updates or deletes are
            // expected.
            objSqlParameterCollection["@RowID"].SourceColumn = "RowID";
        }
        #endregion
    }
}
