/*
 * Passes a DataTable to the inherited DBUpdate with only an update command, for
 * P_subAttemperVehicleMain_Update; the insert and delete commands have empty procedure names and
 * empty parameter builders. AddCommandParam sends the update case to AddParameter_Update. That
 * method binds most parameters to DataTable columns of the same name. The exception is
 * @WayB_AccountMan, which gets one fixed value.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    public class DAttemperVehicleMain : CommonClass
    {
        public DAttemperVehicleMain()
        {
        }

        /// <summary>
        /// Forwards the flag, transaction and connection unchanged to CommonClass, so the update
        /// can join a caller's transaction.
        /// </summary>
        public DAttemperVehicleMain(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        #region 修改备案 根据调度主单号 获取备案信息 返利信息 更新到对应的调度主单
        /// <summary>
        /// 修改更新 备案 or 返利状态
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateVehicleMain(DataTable dt)
        {
            // The DataTable is expected to carry the columns AddParameter_Update binds:
            // AttemperVehicleCode, WayB_AccountFlag, WayB_AccountDate, WayB_AccountNo,
            // BillCurrecy, BillCharge, DriverLoanRate, OutputValue and BillRate.
            return this.DBUpdate(dt, InitSqlSPCommand("", SqlCommandOptEnum.InsertOpt),
                InitSqlSPCommand("P_subAttemperVehicleMain_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("", SqlCommandOptEnum.DeleteOpt));
        }
        #endregion

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand</param>
        /// <param name="optType">SqlCommandOptEnum</param>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Each case calls its own builder, but only AddParameter_Update adds parameters.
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
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
        }
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objPCollection = objSqlCommand.Parameters;

            objPCollection.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            objPCollection["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";
            objPCollection.Add(new SqlParameter("@WayB_AccountFlag", DbType.AnsiString));
            objPCollection["@WayB_AccountFlag"].SourceColumn = "WayB_AccountFlag";
            objPCollection.Add(new SqlParameter("@WayB_AccountDate", DbType.DateTime));
            objPCollection["@WayB_AccountDate"].SourceColumn = "WayB_AccountDate";
            objPCollection.Add(new SqlParameter("@WayB_AccountMan", DbType.AnsiString));
            // No SourceColumn here. The value is DALBlanceBill.UserName, read once when the
            // command is built, so every row sent through this command gets the same
            // @WayB_AccountMan, not a value from the DataTable.
            objPCollection["@WayB_AccountMan"].Value = DALBlanceBill.UserName;

            objPCollection.Add(new SqlParameter("@WayB_AccountNo", DbType.AnsiString));
            objPCollection["@WayB_AccountNo"].SourceColumn = "WayB_AccountNo";

            objPCollection.Add(new SqlParameter("@BillCurrecy", DbType.AnsiString));
            objPCollection["@BillCurrecy"].SourceColumn = "BillCurrecy";

            // Each Add is followed by an indexer lookup with the same string, so renaming a
            // parameter means changing both places, and the SourceColumn text as well if the
            // column changes.
            objPCollection.Add(new SqlParameter("@BillCharge", DbType.Decimal));
            objPCollection["@BillCharge"].SourceColumn = "BillCharge";

            objPCollection.Add(new SqlParameter("@DriverLoanRate", DbType.Decimal));
            objPCollection["@DriverLoanRate"].SourceColumn = "DriverLoanRate";

            objPCollection.Add(new SqlParameter("@OutputValue", DbType.Decimal));
            objPCollection["@OutputValue"].SourceColumn = "OutputValue";

            objPCollection.Add(new SqlParameter("@BillRate", DbType.Decimal));
            objPCollection["@BillRate"].SourceColumn = "BillRate";
           
        }
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
        }
    }
}
