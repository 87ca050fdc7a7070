/*
 * Wraps ADO.NET access to the SQL Server database named by the SoftTransDataBase connection
 * string. It covers filling DataSets from text queries or stored procedures, page queries, saving
 * DataTable changes through a SqlDataAdapter, and commands with output parameters. All methods
 * share one SqlConnection per instance and open it on demand. In autonomous mode (the default)
 * each write method starts, commits or rolls back its own transaction and closes the connection. A
 * non-autonomous instance joins the transaction and connection given to its constructor and leaves
 * the connection open for the transaction's owner.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace DAL
{
    /// <summary>
    /// 处理数据库连接，访问数据等
    /// </summary>
    public sealed class SQLHelper
    {
        /// <summary>
        /// The connection each method uses unless a command already carries its own. Methods open
        /// it per call and close it on most paths, except the non-autonomous write paths.
        /// </summary>
        private SqlConnection sqlConn = null;
        /// <summary>
        /// Read from configuration once, when the class is first used. If the SoftTransDataBase
        /// entry is missing, the lookup returns null and type initialization fails.
        /// </summary>
        public static string SQLConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["SoftTransDataBase"].ConnectionString;
        /// <summary>
        /// Set by sqlDbAdapater_RowUpdated when a row fails, and reset at the start of each
        /// DBAdapterUpdate. Its negation is that method's return value.
        /// </summary>
        private bool mHasException = false;
        /// <summary>
        /// The external transaction in non-autonomous mode. In autonomous mode, DBAdapterUpdate
        /// stores its own transaction here for one update.
        /// </summary>
        private SqlTransaction mTran = null;
        //用于判断是否自主事务
        protected bool mIsAutonomy = true;
        /// <summary>
        /// Creates an autonomous instance with its own new connection and no external transaction.
        /// </summary>
        public SQLHelper()
        {
            sqlConn = new SqlConnection(SQLConnectionString);
            mTran = null;
        }

        /// <summary>
        /// When _IsAutonomy is true, the given transaction and connection are dropped and a fresh
        /// connection is made. When it is false, both are kept, and DBAdapterUpdate and
        /// ExecuteNonQuery enlist their commands in _tran on _conn.
        /// </summary>
        public SQLHelper(bool _IsAutonomy, SqlTransaction _tran, SqlConnection _conn)
        {
            mTran = _tran;
            mIsAutonomy = _IsAutonomy;
            sqlConn = _conn;
            if (mIsAutonomy)
            {
                sqlConn = new SqlConnection(SQLConnectionString);
                mTran = null;
            }
        }
        /// <summary>
        /// Returns the shared connection, first creating it from the configured string if the field
        /// is null.
        /// </summary>
        public SqlConnection GetSqlConnection()
        {
            if (sqlConn == null)
            {
                sqlConn = new SqlConnection(SQLConnectionString);
            }
            return sqlConn;
        }
        /// <summary>
        /// Controls what sqlDbAdapater_RowUpdated does with a failed row. It is private and set
        /// here to RollBack, under which a failed row keeps its ErrorsOccurred status and the
        /// adapter raises the error.
        /// </summary>
        private ConflictModel mConflictModel = ConflictModel.RollBack;
        /// <summary>
        /// Both events are re-raised from each call's adapter with this helper as sender, so
        /// subscribers see every row an update sends.
        /// </summary>
        public event SqlRowUpdatingEventHandler RowUpdating;
        public event SqlRowUpdatedEventHandler RowUpdated;

        /// <summary>
        /// Saves the added, changed and deleted rows of updataTable using whichever commands are
        /// non-null; at least one is required. Returns false only if a row failed without Update
        /// throwing. Any other error comes back as a new Exception carrying only the original
        /// message.
        /// </summary>
        public bool DBAdapterUpdate(System.Data.DataTable updataTable, System.Data.SqlClient.SqlCommand commandInsert, System.Data.SqlClient.SqlCommand commandUpdate, System.Data.SqlClient.SqlCommand commandDelete)
        {
            if (updataTable == null)
            {
                throw new ArgumentNullException("数据不能为空");
            }
            if (commandInsert == null && commandUpdate == null && commandDelete == null)
            {
                throw new ArgumentNullException("数据库对象不能为空");
            }
            mHasException = false;
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();//数据适配器
            // The handlers are attached to a fresh adapter on every call, so forwarding and error
            // tracking cover only this update.
            dataAdapter.RowUpdating += new SqlRowUpdatingEventHandler(sqlDbAdapater_RowUpdating);
            dataAdapter.RowUpdated += new SqlRowUpdatedEventHandler(sqlDbAdapater_RowUpdated);
            try
            {
                //默认把该类型构造为来处理数据库事务
                //执行数据库操作
                int iCount;

                // Autonomous mode opens the connection and wraps the whole Update in a new
                // transaction. It commits only after every row has been sent, so one failed row
                // undoes the batch.
                if (mIsAutonomy)
                {
                    //先打开连接
                    if (sqlConn != null && sqlConn.State != ConnectionState.Open)
                    {
                        sqlConn.Open();
                    }
                    mTran = sqlConn.BeginTransaction();
                    // Disposing mTran at the end of this block ends the transaction. After Commit
                    // its Connection is null, which is why the catch block checks Connection
                    // before rolling back.
                    using (mTran)
                    {
                        if (commandInsert != null)
                        {
                            dataAdapter.InsertCommand = commandInsert;
                            dataAdapter.InsertCommand.Connection = sqlConn;
                            dataAdapter.InsertCommand.Transaction = mTran;
                        }
                        if (commandDelete != null)
                        {
                            dataAdapter.DeleteCommand = commandDelete;
                            dataAdapter.DeleteCommand.Connection = sqlConn;
                            dataAdapter.DeleteCommand.Transaction = mTran;
                        }
                        if (commandUpdate != null)
                        {
                            dataAdapter.UpdateCommand = commandUpdate;
                            dataAdapter.UpdateCommand.Connection = sqlConn;
                            dataAdapter.UpdateCommand.Transaction = mTran;
                        }

                        // Rows are sent according to their RowState. A row whose kind of change
                        // has no command makes Update throw, which rolls the transaction back.
                        iCount = dataAdapter.Update(updataTable);


                        mTran.Commit();
                        // Parameters are cleared after the commit, so the caller's SqlParameter
                        // objects are no longer held by these commands and can be added to another
                        // command.
                        if (dataAdapter.UpdateCommand != null) dataAdapter.UpdateCommand.Parameters.Clear();
                        if (dataAdapter.InsertCommand != null) dataAdapter.InsertCommand.Parameters.Clear();
                        if (dataAdapter.DeleteCommand != null) dataAdapter.DeleteCommand.Parameters.Clear();
                    }   //mTran将在此处自动调用Dispose()
                }
                else
                {

                    // Non-autonomous mode binds the commands to the constructor's connection and
                    // transaction. It does not open, commit or close anything, leaving that to the
                    // transaction's owner.
                    if (commandInsert != null)
                    {
                        dataAdapter.InsertCommand = commandInsert;
                        dataAdapter.InsertCommand.Connection = sqlConn;
                        dataAdapter.InsertCommand.Transaction = mTran;
                    }
                    if (commandDelete != null)
                    {
                        dataAdapter.DeleteCommand = commandDelete;
                        dataAdapter.DeleteCommand.Connection = sqlConn;
                        dataAdapter.DeleteCommand.Transaction = mTran;
                    }
                    if (commandUpdate != null)
                    {
                        dataAdapter.UpdateCommand = commandUpdate;
                        dataAdapter.UpdateCommand.Connection = sqlConn;
                        dataAdapter.UpdateCommand.Transaction = mTran;
                    }
                    iCount = dataAdapter.Update(updataTable);
                    if (dataAdapter.UpdateCommand != null) dataAdapter.UpdateCommand.Parameters.Clear();
                    if (dataAdapter.InsertCommand != null) dataAdapter.InsertCommand.Parameters.Clear();
                    if (dataAdapter.DeleteCommand != null) dataAdapter.DeleteCommand.Parameters.Clear();
                }
            }
            catch (Exception e)
            {
                //自主事务时发生错误就回滚
                if (mIsAutonomy && mTran != null && mTran.Connection != null)
                {
                    mTran.Rollback();
                }
                // The exception is replaced by a plain Exception with the same message, after any
                // autonomous rollback.
                throw new Exception(e.Message);
            }
            finally
            {
                // Only an autonomous instance closes the connection; a shared connection stays
                // open for its owner.
                if (mIsAutonomy)
                {
                    if (sqlConn != null && sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                }
            }
            return !mHasException;
        }


        /// <summary>
        /// Passes the adapter's RowUpdating event on to subscribers of RowUpdating.
        /// </summary>
        public void sqlDbAdapater_RowUpdating(object sender, SqlRowUpdatingEventArgs e)
        {
            if (RowUpdating != null)
            {
                RowUpdating(this, e);
            }
        }

        /// <summary>
        /// Marks the update as failed for DBAdapterUpdate's result. In Continue mode it also writes
        /// the error text to the row's RowError and tells the adapter to go on to the next row;
        /// otherwise the adapter stops and throws.
        /// </summary>
        public void sqlDbAdapater_RowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {
            if (e.Status == UpdateStatus.ErrorsOccurred)
            {
                mHasException = true;
                if (mConflictModel == ConflictModel.Continue)
                {
                    e.Status = UpdateStatus.Continue;
                    e.Row.RowError = e.Errors.Message;
                }
            }
            if (RowUpdated != null)
            {
                RowUpdated(this, e);
            }
        }

        /// <summary>
        /// Always sets CommandType.StoredProcedure, so cmdText must be a procedure name. Parameters
        /// are appended to any the command already holds.
        /// </summary>
        private void PrepareCommand(System.Data.SqlClient.SqlCommand sqlCmd, System.Data.SqlClient.SqlConnection sqlCon, string cmdText, params System.Data.SqlClient.SqlParameter[] commandParameters)
        {

            sqlCmd.CommandType = CommandType.StoredProcedure;
            sqlCmd.CommandText = cmdText;
            if (commandParameters != null)
            {
                foreach (System.Data.SqlClient.SqlParameter p in commandParameters)
                    sqlCmd.Parameters.Add(p);
            }
            sqlCmd.Connection = sqlCon;

        }
        /// <summary>
        /// Maps the adapter's default result-set names to the caller's names in order: {"A","B"}
        /// maps Table to A and Table1 to B. A null or empty name throws ArgumentException before
        /// any query runs. A null or empty array adds no mappings, so results keep the names Table,
        /// Table1 and so on.
        /// </summary>
        private void PrepareAdapterTableMapping(System.Data.SqlClient.SqlDataAdapter sqlAdp, string[] tableNames)
        {
            if ((tableNames != null) && (tableNames.Length > 0))
            {
                string tableName = "Table";
                for (int tableIndex = 0; tableIndex < tableNames.Length; tableIndex++)
                {
                    if ((tableNames[tableIndex] == null) || (tableNames[tableIndex].Length == 0))
                        throw new ArgumentException("The tableNames parameter must contain a list of tables, a value was provided as null or empty string.", "tableNames");
                    sqlAdp.TableMappings.Add(tableName, tableNames[tableIndex]);
                    tableName = "Table" + (tableIndex + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Fills one DataSet from selectCommand with a 180-second timeout, naming result sets from
        /// tableNames in the same Table, Table1 order. It uses the command's own connection when
        /// one is set, otherwise sqlConn.
        /// </summary>
        public System.Data.DataSet SelectDataSet(System.Data.SqlClient.SqlCommand selectCommand, params string[] tableNames)
        {
            System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();

            try
            {
                adapter = new System.Data.SqlClient.SqlDataAdapter();
                DataSet ds = new DataSet();
                selectCommand.CommandTimeout = 180;
                if (selectCommand.Connection == null)
                {
                    if (sqlConn == null)
                    {
                        sqlConn.Open();
                    }
                    selectCommand.Connection = sqlConn;
                }
                adapter.SelectCommand = selectCommand;
                for (int i = 0; i < tableNames.Length; i++)
                {
                    if (i == 0)
                    {
                        adapter.TableMappings.Add("Table", tableNames[i]);
                    }
                    else
                    {
                        adapter.TableMappings.Add("Table" + i.ToString(), tableNames[i]);
                    }
                }
                if (adapter.SelectCommand.Connection.State != ConnectionState.Open)
                {
                    adapter.SelectCommand.Connection.Open();
                }
                adapter.Fill(ds);
                return ds;
            }
            finally
            {
                // A non-autonomous instance leaves the connection open afterwards, even when the
                // command brought its own.
                if (mIsAutonomy)
                {
                    if (adapter.SelectCommand.Connection != null)
                    {
                        adapter.SelectCommand.Connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the named stored procedure through PrepareCommand and fills one table per result
        /// set. sqlConn is opened for the fill and closed afterwards, whether or not the instance
        /// is autonomous.
        /// </summary>
        public DataSet ExecuteDataSet(string cmdText, string[] tableNames, params System.Data.SqlClient.SqlParameter[] commandParameters)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, sqlConn, cmdText, commandParameters);

                DataSet ds = new DataSet();

                using (System.Data.SqlClient.SqlDataAdapter sqlAdp = new System.Data.SqlClient.SqlDataAdapter())
                {
                    PrepareAdapterTableMapping(sqlAdp, tableNames);
                    sqlAdp.SelectCommand = cmd;

                    if (sqlConn != null && sqlConn.State != ConnectionState.Open) sqlConn.Open();
                    //填充数据集对象
                    sqlAdp.Fill(ds);
                    // The connection is closed here even for a non-autonomous instance, so a
                    // caller's open transaction connection does not stay open after this call.
                    if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }
                }
                return ds;
            }
            catch (Exception e)
            {
                if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// Runs each query in turn on one opened connection and fills its result into the table
        /// name at the same index. Returns null when the query array is empty or its length differs
        /// from tableNames.
        /// </summary>
        public DataSet ExecuteDataSet(string[] cmdSqlQuerySentence, string[] tableNames)
        {
            if ((cmdSqlQuerySentence.Length <= 0) || (cmdSqlQuerySentence.Length != tableNames.Length))
            {
                return null;
            }
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Connection = sqlConn;
            DataSet ds = new DataSet();
            using (System.Data.SqlClient.SqlDataAdapter sqlAdp = new System.Data.SqlClient.SqlDataAdapter())
            {
                sqlAdp.SelectCommand = cmd;
                try
                {
                    //逐个填充数据集对象
                    if (sqlConn != null && sqlConn.State != ConnectionState.Open) sqlConn.Open();
                    for (int i = 0; i < cmdSqlQuerySentence.Length; i++)
                    {

                        // The same command is reused and only its text changes. If a later query
                        // names a table filled earlier, its rows are added to that existing table.
                        cmd.CommandText = cmdSqlQuerySentence[i];
                        sqlAdp.Fill(ds, tableNames[i]);

                    }
                    if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }
                }
                catch (Exception e)
                {
                    if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();

                    }
                    throw new Exception(e.Message);
                }
            }
            return ds;
        }
        /// <summary>
        /// Fills the result of one text query into tableName with a 700-second timeout. Returns
        /// null for an empty query or table name. SelectPagination_By_Sql uses this form for its
        /// page query.
        /// </summary>
        public DataSet ExecuteDataSet(string cmdSqlQuerySentence, string tableName)
        {
            if ((cmdSqlQuerySentence.Length <= 0) || (tableName.Length <= 0))
            {
                return null;
            }
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = cmdSqlQuerySentence;
            cmd.Connection = sqlConn;
            cmd.CommandTimeout = 700;
            DataSet ds = new DataSet();
            using (System.Data.SqlClient.SqlDataAdapter sqlAdp = new System.Data.SqlClient.SqlDataAdapter())
            {
                sqlAdp.SelectCommand = cmd;
                try
                {
                    //填充数据集对象
                    if (sqlConn != null && sqlConn.State != ConnectionState.Open)
                    {
                        sqlConn.Open();
                    }
                    // Fill creates the named table if it does not exist yet. The connection is
                    // closed again on both the success and the error path.
                    sqlAdp.Fill(ds, tableName);
                    if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }
                }
                catch (Exception e)
                {
                    if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    {
                        sqlConn.Close();

                    }
                    throw new Exception(e.Message);
                }
            }
            return ds;
        }
        /// <summary>
        /// Returns the count of affected rows. Non-autonomous with mTran set, the command joins
        /// that transaction and the connection stays open. Otherwise it runs in its own
        /// transaction: committed on success, rolled back on failure, connection closed.
        /// </summary>
        public int ExecuteNonQuery(System.Data.SqlClient.SqlCommand sqlCmd)
        {
            int iCount = 0;//保存影响记录数
            //对DB数据操作异常进行处理
            if (sqlConn != null && sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            //非自主事务时使用外部事务，不关闭连接
            if (!mIsAutonomy && mTran != null)
            {
                sqlCmd.Connection = sqlConn;
                sqlCmd.Transaction = mTran;
                return sqlCmd.ExecuteNonQuery();
            }
            // A non-autonomous instance without a transaction also reaches this path, so its
            // connection is closed afterwards. The local transaction makes a multi-statement
            // command or procedure commit or roll back as a whole.
            using (System.Data.SqlClient.SqlTransaction commTran = sqlConn.BeginTransaction())
            {
                try
                {
                    //执行数据操作
                    sqlCmd.Connection = sqlConn;
                    sqlCmd.Transaction = commTran;
                    iCount = sqlCmd.ExecuteNonQuery();
                    commTran.Commit();
                }
                catch (Exception e)
                {
                    commTran.Rollback();
                    throw new Exception(e.Message);
                }
                finally
                {
                    if (sqlConn != null && sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// ExecuteNonQuery 用于执行存储过程 带有输出参数的 并学输出参数的值
        /// </summary>
        /// <param name="sqlCmd">数据库SqlCommand数据</param>
        /// <param name="OutParameterName">输出对象名</param>
        /// <returns>输出参数值</returns>
        public string ExecuteNonQuery(System.Data.SqlClient.SqlCommand sqlCmd, string OutParameterName)
        {
            int iCount = 0;//保存影响记录数
            string strValueInt = "";
            sqlCmd.Connection = sqlConn;
            //对DB数据操作异常进行处理
            if (sqlConn != null && sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            //非自主事务时使用外部事务，不关闭连接
            if (!mIsAutonomy && mTran != null)
            {
                sqlCmd.Transaction = mTran;
                sqlCmd.ExecuteNonQuery();
                // On the external-transaction path the command keeps its parameters, and the
                // connection is left open for the transaction's owner.
                return string.IsNullOrEmpty(OutParameterName) ? strValueInt : sqlCmd.Parameters[OutParameterName].Value.ToString();
            }
            //使用事务机制处理数据
            using (System.Data.SqlClient.SqlTransaction commTran = sqlConn.BeginTransaction())
            {
                try
                {
                    //执行数据操作
                    sqlCmd.Transaction = commTran;
                    iCount = sqlCmd.ExecuteNonQuery();
                    if (!string.IsNullOrEmpty(OutParameterName))
                    {
                        strValueInt = sqlCmd.Parameters[OutParameterName].Value.ToString();
                    }
                    commTran.Commit();
                    // Only the local-transaction path clears the parameters, after the output
                    // value has already been copied out.
                    sqlCmd.Parameters.Clear();
                }
                catch (Exception e)
                {
                    commTran.Rollback();
                    throw new Exception(e.Message);
                }
                finally
                {
                    if (sqlConn != null && sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                }
            }
            return strValueInt;
        }

        private SqlParameter[] getParameters(SqlConnection conn, string spName, bool needsreturnvalue)
        {
            SqlCommand sqlCmd = new SqlCommand(spName, conn);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            conn.Open();
            SqlCommandBuilder.DeriveParameters(sqlCmd);
            conn.Close();
            if (!needsreturnvalue)//判断返回参数
            {
                sqlCmd.Parameters.RemoveAt(0);//remove the '@RETURN_VALUE'
            }
            SqlParameter[] discoveredParameters = new SqlParameter[sqlCmd.Parameters.Count];
            sqlCmd.Parameters.CopyTo(discoveredParameters, 0);
            return discoveredParameters;
        }

        /// <summary>
        /// 得到分页数据
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>包含总行数数据</returns>
        public DataSet SelectPagination(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            try
            {
                using (System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter())
                {
                    DataSet ds = new DataSet();
                    SqlCommand selectCommand = new SqlCommand();
                    string callCondition = parameter.StrSqlSelectCondition == null ? "" : parameter.StrSqlSelectCondition.Trim();
                    // Reshapes the condition to start with AND so it can follow WHERE 1=1. For
                    // example, "WHERE Status=1" loses WHERE and becomes "AND  Status=1", while
                    // "AND(x=1)" is kept as is.
                    if (callCondition != "")
                    {
                        if (callCondition.Substring(0, 5).ToUpper() == "WHERE")
                        {
                            callCondition = callCondition.Substring(5);
                        }
                        if (callCondition.Substring(0, 4).ToUpper() != "AND " && callCondition.Substring(0, 4).ToUpper() != "AND(")
                        {
                            callCondition = "AND " + callCondition;
                        }
                    }
                    if (parameter.StrTableName == null)
                    {
                        throw new Exception("表名不能为空");
                    }
                    //先进行查询获得总记录数
                    selectCommand.CommandText = "SELECT COUNT(*) FROM " + parameter.StrTableName + " WHERE 1=1 " + callCondition;
                    selectCommand.CommandType = CommandType.Text;
                    if (selectCommand.Connection == null)
                    {
                        if (sqlConn != null && sqlConn.State != ConnectionState.Open)
                        {
                            sqlConn.Open();
                        }
                        selectCommand.Connection = sqlConn;
                    }

                    object obj = selectCommand.ExecuteScalar();
                    if (obj != null)
                    {
                        // COUNT(*) returns an int, so the boxed result unboxes directly.
                        int selectRowCount = (int)obj;
                        if (selectRowCount > 0)//如果总行数大于0，则进行分页查询
                        {
                            //修正要查询的页索引
                            if (selectRowCount <= (parameter.IntPageIndex - 1) * parameter.IntPageSize)
                            {
                                int remainder;
                                parameter.IntPageIndex = Math.DivRem(selectRowCount, parameter.IntPageSize, out remainder);
                                parameter.IntPageIndex = (remainder == 0) ? parameter.IntPageIndex : (++parameter.IntPageIndex);
                            }
                            selectCommand.CommandText = "P_SelectPagination";
                            selectCommand.CommandType = CommandType.StoredProcedure;
                            selectCommand.Parameters.AddWithValue("@TableName", parameter.StrTableName);
                            selectCommand.Parameters.AddWithValue("@PageSize", parameter.IntPageSize);
                            selectCommand.Parameters.AddWithValue("@PageIndex", parameter.IntPageIndex);
                            selectCommand.Parameters.AddWithValue("@OrderType", parameter.IntOrderType);
                            selectCommand.Parameters.AddWithValue("@OrderField", parameter.StrOrderField);
                            selectCommand.Parameters.AddWithValue("@SelectField", parameter.StrSelectField);
                            selectCommand.Parameters.AddWithValue("@strWhere", callCondition);
                            selectCommand.Parameters.AddWithValue("@SelectType", 0);//0查询条件不带go且语句本身不带go

                            adapter.SelectCommand = selectCommand;

                            //处理要使用的DataSet表，是否自定义
                            if (parameter.StrDsTablename == null)
                            {
                                parameter.StrDsTablename = parameter.StrTableName;
                            }
                            // The procedure's first result set is named after StrDsTablename,
                            // which is also the table read below.
                            adapter.TableMappings.Add("Table", parameter.StrDsTablename);
                            adapter.Fill(ds);

                            if (ds.Tables[parameter.StrDsTablename].Rows.Count > 0)
                            {
                                ds.Tables[parameter.StrDsTablename].Rows[0].RowError = selectRowCount.ToString();
                                ds.ExtendedProperties["SelectRowCount"] = selectRowCount.ToString();
                            }
                        }
                        else if (selectRowCount == 0)//如果总行数等于0，则返回空的表
                        {
                            // When no row matches, the result is an empty table with no columns
                            // under the DataSet table name, and no SelectRowCount property is set.
                            string tableName = parameter.StrDsTablename;
                            if (tableName == null)
                            {
                                tableName = parameter.StrTableName;
                            }
                            DataTable emptyTable = new DataTable(tableName);
                            ds.Tables.Add(emptyTable);
                            ds.AcceptChanges();
                        }
                    }
                    return ds;
                }
            }
            finally
            {
                if (sqlConn != null)
                {
                    sqlConn.Close();
                }
            }
        }

        public DataSet ConvertToDS(SqlCommand comm)
        {
            sqlConn.Open();
            comm.Connection = sqlConn;

            DataTable dtb = new DataTable();
            DataSet ds = new DataSet();
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(comm);
                adapter.Fill(ds, (string)comm.Parameters["@TableName"].Value);
                if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
            }
            catch (Exception e)
            {
                if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                throw new Exception(e.Message);
            }
            return ds;
        }
        /// <summary>
        /// 得到分页数据
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>包含总行数数据</returns>
        public DataSet SelectPagination_By_Sql(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand selectCommand = new SqlCommand();
                selectCommand.CommandText = "SELECT COUNT(1) FROM " + parameter.StrTableName + " WHERE 1=1 " + parameter.StrSqlSelectCondition;
                selectCommand.CommandType = CommandType.Text;

                string strSql = "SELECT * FROM " + parameter.StrTableName + " WHERE 1=1 " + parameter.StrSqlSelectCondition;


                if (selectCommand.Connection == null)
                {
                    if (sqlConn != null && sqlConn.State != ConnectionState.Open)
                    {
                        sqlConn.Open();
                    }
                    selectCommand.Connection = sqlConn;
                }

                object obj = selectCommand.ExecuteScalar();
                if (obj != null)
                {
                    int selectRowCount = (int)obj;
                    if (selectRowCount > 0)//如果总行数大于0，则进行分页查询
                    {
                        int iFrom = 1;
                        int iTo = 100000000;
                        // Page 3 with page size 20 gives rows 41 to 60; the BETWEEN below includes
                        // both ends.
                        iFrom = (parameter.IntPageIndex - 1) * parameter.IntPageSize + 1;
                        iTo = iFrom + parameter.IntPageSize-1;
                        if (iFrom > selectRowCount)
                        {
                            iFrom = selectRowCount - parameter.IntPageSize;
                        }
                        string cmdSqlQuerySentence = @"select Top  " + parameter.IntPageSize + " * from (select  *, ROW_NUMBER() Over( order by " + parameter.StrOrderField + ") as ROWNO  from ( "
                            + strSql + ")as TempTable1) as TempTable where ROWNO between " + iFrom + " and " + iTo + "";

                        //处理要使用的DataSet表，是否自定义
                        if (parameter.StrDsTablename == null)
                        {
                            parameter.StrDsTablename = parameter.StrTableName;
                        }
                        // ExecuteDataSet finds the connection still open from the count query, so
                        // it reuses it for the page query and closes it afterwards.
                        ds.Merge(ExecuteDataSet(cmdSqlQuerySentence, parameter.StrDsTablename));
                        if (ds.Tables[parameter.StrDsTablename].Rows.Count > 0)
                        {
                            ds.Tables[parameter.StrDsTablename].Rows[0].RowError = selectRowCount.ToString();
                            ds.ExtendedProperties["SelectRowCount"] = selectRowCount.ToString();
                        }
                    }
                    else if (selectRowCount == 0)//如果总行数等于0，则返回空的表
                    {
                        string tableName = parameter.StrDsTablename;
                        if (tableName == null)
                        {
                            tableName = parameter.StrTableName;
                        }
                        DataTable emptyTable = new DataTable(tableName);
                        ds.Tables.Add(emptyTable);
                        ds.AcceptChanges();
                    }
                }
                return ds;
            }
            finally
            {
                if (sqlConn != null)
                {
                    sqlConn.Close();
                }
            }

        }
    }

    /// <summary>
    /// With RollBack, a failed row's error stays in place, so the adapter stops and DBAdapterUpdate
    /// rolls back. With Continue, sqlDbAdapater_RowUpdated records the error on the row and lets
    /// the update go on, and DBAdapterUpdate then returns false.
    /// </summary>
    public enum ConflictModel//当线程访问遇到冲突时的处理模式
    {
        /*
         * 回滚当前事务，处理过程终止
         * */
        RollBack,
        /*
         * 跳过异常行，继续进行处理
         * */
        Continue
    }
}
