/*
 * Gives data-access classes one entry point for queries, adapter updates, stored-procedure calls
 * and paged reads, each forwarded to a private SQLHelper instance. The constructor decides how
 * that helper is built: plain, or handed a caller's transaction and connection. Every later call
 * on the object goes through that helper. Subclasses override AddCommandParam to attach parameters
 * when InitSqlSPCommand builds insert, update or delete stored-procedure commands. The paging
 * methods call the stored procedure p_pagee and read its page and record counts back from output
 * parameters.
 */
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class CommonClass
    {
        protected bool _IsAutonomy = true;
        protected SqlTransaction _tran = null;
        protected SqlConnection _conn = null;
        /// <summary>
        /// Created in a constructor and used by every query and update method below, so the
        /// constructor that ran decides whether calls get the supplied transaction and connection.
        /// </summary>
        private SQLHelper DBOperation = null;

        #region 构造函数
        public CommonClass()
        {
            if (DBOperation == null)
                DBOperation = new SQLHelper();
        }

        /// <summary>
        /// Passes the flag, transaction and connection to the SQLHelper so that commands run from
        /// this object are handed the caller's transaction and connection.
        /// </summary>
        public CommonClass(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)     //数据库内部查询，供事务调用返回参数头用。
        {
            if (DBOperation == null)
                DBOperation = new SQLHelper(IsAutonomy, trans, conn);
        }
        #endregion

        #region 构造 SELECT DataSet
        public virtual DataSet SelectDataSet(SqlCommand selectCommand, string[] tableNames)
        {
            return DBOperation.SelectDataSet(selectCommand, tableNames);
        }

        // 通过SQL执行查询
        public DataSet ExecuteDataSet(string cmdSqlQuerySentence, string tableName)
        {
            return this.DBOperation.ExecuteDataSet(cmdSqlQuerySentence, tableName);
        }

        //用于批量查询，单个查询传字符串从头码<string>,批量传string数组<string[]>
        public DataSet ExecuteDataSet(string[] cmdSqlQuerySentence, string[] tableNames)
        {
            return this.DBOperation.ExecuteDataSet(cmdSqlQuerySentence, tableNames);
        }
        #endregion

        #region 构造 INSERT UPDATE DELETE OPERATION
        /// <summary>
        /// Empty hook. InitSqlSPCommand calls it after setting the command's text and type, so an
        /// override adds the parameters that fit optType. If it is not overridden, the command goes
        /// out with no parameters.
        /// </summary>
        public virtual void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
        }

        public virtual SqlCommand InitSqlSPCommand(string sqlCommandText, SqlCommandOptEnum OptType)
        {
            // Only insert, update and delete build a command. Any other value returns null, so
            // callers must check the result before using it.
            switch (OptType)
            {
                case (SqlCommandOptEnum.InsertOpt):
                case (SqlCommandOptEnum.UpdateOpt):
                case (SqlCommandOptEnum.DeleteOpt):
                    break;
                default:
                    return null;
            }

            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.CommandText = sqlCommandText;
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            // Runs the hook last, so an override sees the procedure name and StoredProcedure type
            // already set.
            AddCommandParam(objSqlCommand, OptType);
            return objSqlCommand;
        }

        public bool DBUpdate(DataTable updataTable, SqlCommand commandInsert, SqlCommand commandUpdate, SqlCommand commandDelete)
        {
            // Forwards the table and its three commands to the helper's adapter update. Commands
            // from InitSqlSPCommand are one way to supply them.
            return this.DBOperation.DBAdapterUpdate(updataTable, commandInsert, commandUpdate, commandDelete);
        }

        public string DBUpdate(SqlCommand sqlComm, string strOutParaName)
        {
            // strOutParaName names the output parameter whose value the helper returns as a string
            // after running sqlComm.
            return this.DBOperation.ExecuteNonQuery(sqlComm, strOutParaName);
        }
        public int DBUpdate(SqlCommand sqlComm)
        {
            return this.DBOperation.ExecuteNonQuery(sqlComm);
        }
        #endregion

        #region 擅长分页的存储过程

        public DataSet SelectPagination(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            return this.DBOperation.SelectPagination(parameter);

        }

        #endregion
        #region 通用方法
        /// <summary>
        /// 执行SQLCommand命令
        /// </summary>
        /// <param name="cmd">sql命令对象</param>
        public int ExecuteNonQuery(SqlCommand cmd)
        {
            return DBOperation.ExecuteNonQuery(cmd);
        }
        /// <summary>
        /// 执行SQL语句，返回记录集
        /// </summary>
        /// <param name="sql">sql</param>
        public DataSet GetDataSetbysql(string sql)
        {
            // The single result table is always named "table" inside the returned DataSet.
            return DBOperation.ExecuteDataSet(sql, "table");
        }
        /// <summary>
        /// 执行sql
        /// </summary>
        public int excsql(string sql, CommandType type)
        {
            SqlCommand cmd = new SqlCommand(sql);
            // type lets the same text run either as plain SQL or as a stored procedure name.
            cmd.CommandType = type;
            return DBOperation.ExecuteNonQuery(cmd);
        }
        #endregion

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="pagenum">总页数</param>
        /// <param name="totalnum">总记录数</param>
        public DataSet Page(out int pagenum, out int totalnum, int PageNo, int pageSize, string TableName, string OrderColumns)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "p_pagee";
            // Both counters start at 0 and are then set to output, so the procedure can write them
            // back.
            cmd.Parameters.AddWithValue("@pagenum", 0);
            cmd.Parameters.AddWithValue("@totalnum", 0);
            cmd.Parameters["@totalnum"].Direction = ParameterDirection.Output;
            cmd.Parameters["@pagenum"].Direction = ParameterDirection.Output;
            cmd.Parameters.AddWithValue("@PageNo", PageNo);
            cmd.Parameters.AddWithValue("@pageSize", pageSize);
            cmd.Parameters.AddWithValue("@TableName", TableName);
            cmd.Parameters.AddWithValue("@OrderColumns", OrderColumns);
            // The procedure runs here to fill the output parameters. The same command then goes to
            // ConvertToDS to build the returned DataSet.
            DBOperation.ExecuteNonQuery(cmd);
            // The (int) unboxing throws if the procedure leaves an output as DBNull.
            pagenum = (int)cmd.Parameters["@pagenum"].Value;
            totalnum = (int)cmd.Parameters["@totalnum"].Value;
            return this.DBOperation.ConvertToDS(cmd);
        }

        /// <summary>
        /// 调用带条件的存储过程进行分页
        /// </summary>
        public DataSet Pagedivide(PageClass pageclass)
        {
            SqlCommand cmd = new SqlCommand();
            // Allows 60 seconds, where Page keeps the SqlCommand default of 30.
            cmd.CommandTimeout = 60;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "p_pagee";
            cmd.Parameters.AddWithValue("@pagenum", 0);
            cmd.Parameters.AddWithValue("@totalnum", 0);
            cmd.Parameters["@totalnum"].Direction = ParameterDirection.Output;
            cmd.Parameters["@pagenum"].Direction = ParameterDirection.Output;
            cmd.Parameters.AddWithValue("@PageNo", pageclass.PageNo);
            cmd.Parameters.AddWithValue("@pageSize", pageclass.pageSize);
            cmd.Parameters.AddWithValue("@TableName", pageclass.TableName);
            // Unlike Page, this passes a filter string as @sqlwhere.
            cmd.Parameters.AddWithValue("@sqlwhere", pageclass.sqlwhere);
            cmd.Parameters.AddWithValue("@OrderColumns", pageclass.OrderColumns);
            DataSet ds = this.DBOperation.ConvertToDS(cmd);
            // The counts are read after ConvertToDS has handled the command, then written into the
            // caller's pageclass. The same object therefore carries both the request and the
            // totals.
            pageclass.pagenum = (int)cmd.Parameters["@pagenum"].Value;
            pageclass.totalnum = (int)cmd.Parameters["@totalnum"].Value;
            return ds;
        }
        /// <summary>
        /// 执行选择城市存储过程
        /// </summary>
        public string Selectcity(string inArea_Name)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "P_baseAttem_Area_SlectCityName";
            // The output parameter is declared as VarChar with a size of 100.
            cmd.Parameters.Add(new SqlParameter("@rst", SqlDbType.VarChar, 100));
            cmd.Parameters.AddWithValue("@Area_Name", inArea_Name);
            cmd.Parameters["@rst"].Direction = ParameterDirection.Output;
            DBOperation.ExecuteNonQuery(cmd);
            // If @rst comes back NULL, DBNull's ToString returns an empty string rather than
            // throwing.
            return cmd.Parameters["@rst"].Value.ToString();
        }
    }
}
