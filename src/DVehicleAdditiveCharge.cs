/*
 * Saves changes to vehicles' additive charges from a DataTable through the inherited DBUpdate. As
 * in DDriverAnotherCharge, only the update command names a procedure. The insert and delete
 * commands get an empty name, and their parameter methods add nothing. The update binds four
 * columns of each changed row by name.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 安排车辆表的附加费用数据层
    /// </summary>
    public class DVehicleAdditiveCharge : CommonClass
    {
        public DVehicleAdditiveCharge()
        {
        }

        /// <summary>
        /// Passes the flag, transaction and connection to CommonClass unchanged. The parameterless
        /// constructor calls CommonClass's parameterless one.
        /// </summary>
        public DVehicleAdditiveCharge(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// 修改安排车辆的额外费用
        /// </summary>
        /// <param name="dt">安排车辆的附加费用数据</param>
        public bool UpdateAdditiveCharge(DataTable dt)
        {
            return DBUpdate(dt, InitSqlSPCommand("", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_subAttemperVehicleAdditiveCharge_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("", SqlCommandOptEnum.DeleteOpt));
        }


        /// <summary>
        /// 添加相关存储过程所需参数
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Only the update branch adds parameters. Insert and delete reach empty methods, and
            // any other enum value adds nothing.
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
        /// Binds AttemperVehicleCode, Seq, BillRate and BillCurrecy from the row. Unlike
        /// DDriverAnotherCharge, there is no BillCharge parameter, so no BillCharge value is sent
        /// from this table.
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
        }
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {

        }

    }
   
}
