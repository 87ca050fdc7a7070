/*
 * Saves changes to drivers' extra charges from a DataTable through the inherited DBUpdate. Only
 * the update command is given a procedure name. The insert and delete commands get an empty name,
 * and their parameter methods add nothing, so the update procedure is the only path this class
 * prepares. Its parameters take their values from the row's columns by name.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 安排司机表的司机额外费用数据层
    /// </summary>
    public class DDriverAnotherCharge : CommonClass
    {
        public DDriverAnotherCharge()
        {
        }

        /// <summary>
        /// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
        /// constructor above calls CommonClass's parameterless one instead.
        /// </summary>
        public DDriverAnotherCharge(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// 修改安排司机的额外费用
        /// </summary>
        /// <param name="dt">安排司机的额外费用数据</param>
        public bool UpdateAnotherCharge(DataTable dt)
        {
            return DBUpdate(dt, InitSqlSPCommand("", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_subAttemperDriverAnotherCharge_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("", SqlCommandOptEnum.DeleteOpt));
        }


        /// <summary>
        /// 添加相关存储过程所需参数
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Update is the only operation that receives parameters here. The insert and delete
            // branches call empty methods.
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
                default:
                    break;
            }
        }

        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
        }
        /// <summary>
        /// Each parameter reads the same-named column of the changed row, so the table must contain
        /// AttemperVehicleCode, Seq, BillRate, BillCurrecy and BillCharge exactly as spelled here.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection pms = objSqlCommand.Parameters;
            pms.Add(new SqlParameter("@AttemperVehicleCode", DbType.AnsiString));
            pms["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";

            pms.Add(new SqlParameter("@Seq", DbType.Int32));
            pms["@Seq"].SourceColumn = "Seq";
          

            pms.Add(new SqlParameter("@BillRate", DbType.Decimal));
            pms["@BillRate"].SourceColumn = "BillRate";

            pms.Add(new SqlParameter("@BillCurrecy", DbType.AnsiString));
            pms["@BillCurrecy"].SourceColumn = "BillCurrecy";

            pms.Add(new SqlParameter("@BillCharge", DbType.Decimal));
            pms["@BillCharge"].SourceColumn = "BillCharge";
        }
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {

        }

    }
   
}
