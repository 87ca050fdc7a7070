/*
 * Writes changed fee-detail rows through the base class DBUpdate, where only the update command is
 * given a procedure name and parameters. AddCommandParam switches on the operation kind as in the
 * bill class, but the insert and delete parameter methods add nothing and their commands carry
 * empty procedure names.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

namespace DAL
{
    //车辆管理费详情表
    public class DVehicleMgrFeeDetails : CommonClass
    {
        public DVehicleMgrFeeDetails()
        {
        }

        public DVehicleMgrFeeDetails(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// 车辆管理费详情表数据库更新
        /// </summary>
        public bool UpdateMgrFeeDetails(DataTable dt)
        {
            // The update procedure is the only one named; the insert and delete commands still go
            // to DBUpdate, each built with an empty name.
            return DBUpdate(dt, this.InitSqlSPCommand("", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("P_SubBalance_CancelAfterCerification_CreditFeeDetails_Update", SqlCommandOptEnum.UpdateOpt), this.InitSqlSPCommand("", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// 主数据库
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // An unmatched operation kind falls through the switch and adds no parameters.
            switch (optType)
            {
                //插入
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                //修改
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                //删除
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        #region 各种参数格式
        /// <summary>
        /// Adds no parameters, matching the unnamed insert command.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
        }

        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            // RowID, BillRate, BillCurrecy and BillCharge are the only values passed on update,
            // each read from the row column of the same name, so the table must carry all four
            // columns.
            parameters.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameters["@RowID"].SourceColumn = "RowID";
            parameters.Add(new SqlParameter("@BillRate", DbType.Decimal));
            parameters["@BillRate"].SourceColumn = "BillRate";
            parameters.Add(new SqlParameter("@BillCurrecy", DbType.AnsiString));
            parameters["@BillCurrecy"].SourceColumn = "BillCurrecy";
            parameters.Add(new SqlParameter("@BillCharge", DbType.Decimal));
            parameters["@BillCharge"].SourceColumn = "BillCharge";
        }

        /// <summary>
        /// Adds nothing, like the insert method.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
        }
        #endregion 各种参数格式
    }
}
