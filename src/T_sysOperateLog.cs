/*
 * Writes operation-log rows from a DataTable through the insert procedure P_sysOperateLog_ADD,
 * passing null for the update and delete commands. AddCommandParam handles only the insert type,
 * and InsertsysOperateLog_ADD and InsertUserLog make the same call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL.PublicControl;
namespace DAL
{    
    public class T_sysOperateLog : CommonClass
    {
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                // Update and delete types get no parameters, which matches the null commands
                // passed for them.
                default:
                    break;
            }

        }
        /// <summary>
        /// 插入操作
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool InsertsysOperateLog_ADD(DataTable dt)
        {
            return DALL.DBAdapterUpdate(dt,
                                     InitSqlSPCommand("P_sysOperateLog_ADD", SqlCommandOptEnum.InsertOpt), null, null);
        }

        /// <summary>
        /// Five columns are sent per row: Log_Content, Operate_User, Operate_Date and the two
        /// company codes. The table passed in needs a column of each name, and nothing fills a
        /// value here, so Operate_Date must already be set.
        /// </summary>
        public void AddParameter_Insert(SqlCommand commandInsert)
        {


            commandInsert.Parameters.Add(new SqlParameter("@Log_Content", System.Data.DbType.AnsiString));
            commandInsert.Parameters["@Log_Content"].SourceColumn = "Log_Content";

            commandInsert.Parameters.Add(new SqlParameter("@Operate_User", System.Data.DbType.AnsiString));
            commandInsert.Parameters["@Operate_User"].SourceColumn = "Operate_User";


            commandInsert.Parameters.Add(new SqlParameter("@Operate_Date", System.Data.DbType.DateTime));
            commandInsert.Parameters["@Operate_Date"].SourceColumn = "Operate_Date";


            commandInsert.Parameters.Add(new SqlParameter("@Sys_Company_Code", System.Data.DbType.AnsiString));
            commandInsert.Parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";


            commandInsert.Parameters.Add(new SqlParameter("@Operation_Company_Code", System.Data.DbType.AnsiString));
            commandInsert.Parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

        }
        /// <summary>
        /// 插入操作
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool InsertUserLog(DataTable dt)
        {
            // Uses the same procedure, commands and parameters as InsertsysOperateLog_ADD; the two
            // methods differ only in name.
            return DALL.DBAdapterUpdate(dt,
                                     InitSqlSPCommand("P_sysOperateLog_ADD", SqlCommandOptEnum.InsertOpt), null, null);
        }
        private SQLHelper DALL = new SQLHelper();
    }
}
