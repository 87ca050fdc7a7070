/*
 * Saves the rows of a DataTable of account-checking-order details through three stored procedures,
 * one for adding, one for updating and one for deleting. UpdateCheckingOrderDBDetails builds the
 * three commands with InitSqlSPCommand and passes them, together with the table, to the inherited
 * DBUpdate. The command builder receives a SqlCommandOptEnum value, and the AddCommandParam
 * override uses that same value to choose the parameters for each command. Every parameter is tied
 * by SourceColumn to a table column of the same name, so the table's column names must match these
 * strings exactly.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
   /// <summary>
   /// CommonClass supplies DBUpdate, InitSqlSPCommand and the constructor taking the connection
   /// arguments. This class adds only the procedure names and the three parameter lists.
   /// </summary>
   public class DAccountCheckingOrder_DBDetails : CommonClass
    {
        /// <summary>
        /// Adds nothing of its own, so any default set-up belongs to CommonClass.
        /// </summary>
        public DAccountCheckingOrder_DBDetails()
        {
        }

        /// <summary>
        /// Hands the flag, transaction and connection to CommonClass unchanged; how they are used
        /// is decided there.
        /// </summary>
        public DAccountCheckingOrder_DBDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }


        /// <summary>
        /// The three commands go to DBUpdate in the order insert, update, delete. Each is tagged
        /// with the matching SqlCommandOptEnum value, which later decides its parameters. The
        /// returned bool comes straight from DBUpdate. dt must carry ID for insert parameters and
        /// RowID for update and delete parameters, alongside the shared columns.
        /// </summary>
        public bool UpdateCheckingOrderDBDetails(DataTable dt)
        {
            return DBUpdate(dt, InitSqlSPCommand("P_Balance_AccountCheckingOrder_DBDetails_ADD", SqlCommandOptEnum.InsertOpt),
                   InitSqlSPCommand("P_Balance_AccountCheckingOrder_DBDetails_Update", SqlCommandOptEnum.UpdateOpt),
                  InitSqlSPCommand("P_Balance_AccountCheckingOrder_DBDetails_Delete", SqlCommandOptEnum.DeleteOpt));                
        }

        #region Member methods

        /// <summary>
        /// Dispatches on the same enum values used in UpdateCheckingOrderDBDetails. Any other value
        /// falls through the switch and adds no parameters.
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
        /// Builds the insert command's 17 parameters. Each pair adds a parameter and then fetches
        /// it back by name to set SourceColumn. A new detail column must be added here, in
        /// AddParameter_Update and in both procedures; otherwise it is written on one path and not
        /// the other.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            prams.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            prams["@AccountCode"].SourceColumn = "AccountCode";
            prams.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            prams["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";
            // ID is sent only on insert. The update set has no ID and uses RowID instead.
            prams.Add(new SqlParameter("@ID", DbType.Guid ));
            prams["@ID"].SourceColumn = "ID";
            prams.Add(new SqlParameter("@AttemperVehicleDate", DbType.DateTime ));
            prams["@AttemperVehicleDate"].SourceColumn = "AttemperVehicleDate";
            prams.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            prams["@OperationType"].SourceColumn = "OperationType";
            prams.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString));
            prams["@StartPlaceName"].SourceColumn = "StartPlaceName";
            prams.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString));
            prams["@DispatchingCode"].SourceColumn = "DispatchingCode";
            prams.Add(new SqlParameter("@CarNumber", DbType.AnsiString));
            prams["@CarNumber"].SourceColumn = "CarNumber";
            prams.Add(new SqlParameter("@Trans_Model", DbType.AnsiString));
            prams["@Trans_Model"].SourceColumn = "Trans_Model";
            prams.Add(new SqlParameter("@BusinessCode", DbType.AnsiString));
            prams["@BusinessCode"].SourceColumn = "BusinessCode";
            // HappenTime and AttemperVehicleDate are the two date-time values in this set.
            prams.Add(new SqlParameter("@HappenTime", DbType.DateTime ));
            prams["@HappenTime"].SourceColumn = "HappenTime";
            prams.Add(new SqlParameter("@ShortTranshipUnit", DbType.AnsiString));
            prams["@ShortTranshipUnit"].SourceColumn = "ShortTranshipUnit";
            prams.Add(new SqlParameter("@ShortTranshipLine", DbType.AnsiString));
            prams["@ShortTranshipLine"].SourceColumn = "ShortTranshipLine";
            prams.Add(new SqlParameter("@ShortTranCarType", DbType.AnsiString));
            prams["@ShortTranCarType"].SourceColumn = "ShortTranCarType";
            prams.Add(new SqlParameter("@ShortTranshipCode", DbType.AnsiString));
            prams["@ShortTranshipCode"].SourceColumn = "ShortTranshipCode";
            // ShortTranshipFee is the only decimal-valued column among the insert parameters.
            prams.Add(new SqlParameter("@ShortTranshipFee", DbType.Decimal ));
            prams["@ShortTranshipFee"].SourceColumn = "ShortTranshipFee";
            prams.Add(new SqlParameter("@Remark", DbType.AnsiString ));
            prams["@Remark"].SourceColumn = "Remark"; 
        }

        /// <summary>
        /// Has the same columns as the insert set minus ID, with RowID added first, so it is also
        /// 17 parameters.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            // RowID is the one column shared with the delete set, and the only one delete sends.
            prams.Add(new SqlParameter("@RowID", DbType.Decimal));
            prams["@RowID"].SourceColumn = "RowID";
            prams.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            prams["@AccountCode"].SourceColumn = "AccountCode";
            prams.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            prams["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";
            prams.Add(new SqlParameter("@AttemperVehicleDate", DbType.DateTime ));
            prams["@AttemperVehicleDate"].SourceColumn = "AttemperVehicleDate";
            prams.Add(new SqlParameter("@OperationType", DbType.AnsiString));
            prams["@OperationType"].SourceColumn = "OperationType";
            prams.Add(new SqlParameter("@StartPlaceName", DbType.AnsiString));
            prams["@StartPlaceName"].SourceColumn = "StartPlaceName";
            prams.Add(new SqlParameter("@DispatchingCode", DbType.AnsiString));
            prams["@DispatchingCode"].SourceColumn = "DispatchingCode";
            prams.Add(new SqlParameter("@CarNumber", DbType.AnsiString));
            prams["@CarNumber"].SourceColumn = "CarNumber";
            prams.Add(new SqlParameter("@Trans_Model", DbType.AnsiString));
            prams["@Trans_Model"].SourceColumn = "Trans_Model";
            prams.Add(new SqlParameter("@BusinessCode", DbType.AnsiString));
            prams["@BusinessCode"].SourceColumn = "BusinessCode";
            prams.Add(new SqlParameter("@HappenTime", DbType.DateTime ));
            prams["@HappenTime"].SourceColumn = "HappenTime";
            prams.Add(new SqlParameter("@ShortTranshipUnit", DbType.AnsiString));
            prams["@ShortTranshipUnit"].SourceColumn = "ShortTranshipUnit";
            prams.Add(new SqlParameter("@ShortTranshipLine", DbType.AnsiString));
            prams["@ShortTranshipLine"].SourceColumn = "ShortTranshipLine";
            prams.Add(new SqlParameter("@ShortTranCarType", DbType.AnsiString));
            prams["@ShortTranCarType"].SourceColumn = "ShortTranCarType";
            prams.Add(new SqlParameter("@ShortTranshipCode", DbType.AnsiString));
            prams["@ShortTranshipCode"].SourceColumn = "ShortTranshipCode";
            prams.Add(new SqlParameter("@ShortTranshipFee", DbType.Decimal ));
            prams["@ShortTranshipFee"].SourceColumn = "ShortTranshipFee";
            prams.Add(new SqlParameter("@Remark", DbType.AnsiString ));
            prams["@Remark"].SourceColumn = "Remark"; 
        }

        /// <summary>
        /// Sends only RowID. A deleted row therefore needs a RowID value, or the delete procedure
        /// has nothing to match on.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection prams = objSqlCommand.Parameters;
            prams.Add(new SqlParameter("@RowID", DbType.Decimal));
            prams["@RowID"].SourceColumn = "RowID"; 
        }

        #endregion 
    }
}
