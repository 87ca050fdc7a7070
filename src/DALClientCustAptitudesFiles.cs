/*
 * Data access for customer qualification file records: the query methods build SQL text over views
 * or tables and fill DataSets through the shared SQLHelper. The save path copies incoming rows
 * into a typed dataset and hands them to the inherited DBUpdate together with three stored
 * procedure commands. Callers filter by putting a condition string on the parameter object, which
 * is appended to the SQL text as it is. The save path opens its own connection and transaction,
 * and AddCommandParam supplies the parameter list for each operation type.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Inherits DBUpdate, InitSqlSPCommand and the AddCommandParam hook from CommonClass, and fills
    /// in that hook for its three stored procedures.
    /// </summary>
    public class DALClientCustAptitudesFiles : CommonClass
    {
        /// <summary>
        /// One helper per instance, used by every query method below; the save method does not use
        /// it and builds its own connection instead.
        /// </summary>
        SQLHelper DALL = new SQLHelper();

        /// <summary>
        /// 客户资质文件查询
        /// </summary>
        public DataSet SelectCustAptitudesFiles(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // IsNotPagination chooses a full read with a fixed ORDER BY; otherwise the
                // helper's paging routine runs, using table names set on the parameter.
                if (parameter.IsNotPagination)
                {
                    SqlCommand sqlCmd = new SqlCommand();
                    //主表或自定义
                    string strSql = @"SELECT * FROM V_CustAptitudesFiles WHERE 1=1 ";
                    if (parameter != null)
                    {
                        // "WHERE 1=1" lets the condition be appended as a clause that begins with
                        // AND. For example, the condition " AND CustCode='C001'" gives SELECT *
                        // FROM V_CustAptitudesFiles WHERE 1=1  AND CustCode='C001' ORDER BY RowID.
                        // An empty condition returns every row of the view.
                        strSql += parameter.StrSqlSelectCondition;
                    }
                    sqlCmd.CommandText = strSql + " ORDER BY RowID";
                    sqlCmd.CommandType = CommandType.Text;

                    // The result table is named after the view here, while the paging branch names
                    // it T_CustAptitudesFiles, so a caller that reads the table by name must know
                    // which branch ran.
                    string[] strArr = new string[1] { "V_CustAptitudesFiles" };
                    ds.Merge(DALL.SelectDataSet(sqlCmd, strArr));
                }
                else
                {
                    // These assignments change the caller's parameter object, so the same object
                    // still carries these names after the call returns.
                    parameter.StrTableName = "V_CustAptitudesFiles";    //分页查询数据库表名（视图名或表名称）
                    parameter.StrDsTablename = "T_CustAptitudesFiles";    //系统显示名（dataset中的表名）
                    ds.Merge(DALL.SelectPagination(parameter));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 客户资质文件查询
        /// </summary>
        public DataSet SelectCustAptitudesFilesInfo(MODEL.PublicControl.InputSelectParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand sqlCmd = new SqlCommand();
                //主表或自定义
                string strSql = @"select * from V_CustAptitudesFiles where 1=1 ";
                // Unlike the paginated query, a null or blank condition is skipped here and no
                // ORDER BY is added, so row order is left to the server.
                if (parameter.StrSqlSelectCondition != null
                      && !parameter.StrSqlSelectCondition.Trim().Equals(""))
                {
                    strSql += parameter.StrSqlSelectCondition;
                }
                sqlCmd.CommandText = strSql;
                sqlCmd.CommandType = CommandType.Text;

                // The result table name matches the view name.
                string[] strArr = new string[1] { "V_CustAptitudesFiles" };
                ds.Merge(DALL.SelectDataSet(sqlCmd, strArr));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 客户资质文件　发票类型　查询
        /// </summary>
        public MODEL.DataSetUseCompanyChild SelectUseCompanyChild()
        {
            try
            {
                // Reads the whole T_sysUseCompany_Child table with no filter and merges it into
                // the typed dataset, so the returned table follows that dataset's schema.
                MODEL.DataSetUseCompanyChild dataset = new MODEL.DataSetUseCompanyChild();
                string strSql = @"select * from T_sysUseCompany_Child";
                dataset.Merge(DALL.ExecuteDataSet(strSql, "T_sysUseCompany_Child"));
                return dataset;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 客户资质文件查询（客户拜访情况　主营业务）
        /// </summary>
        public DataSet SelectBusinessDeal_Visit(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same branching as SelectCustAptitudesFiles, but over
                // V_Cust_VisitCust_BalanceCust; both branches name the result table
                // T_custExisting, so callers see one name either way.
                if (parameter.IsNotPagination)
                {
                    SqlCommand sqlCmd = new SqlCommand();
                    string strSql = @"select * from V_Cust_VisitCust_BalanceCust where 1=1 ";
                    if (parameter != null)
                    {
                        strSql += parameter.StrSqlSelectCondition;
                    }
                    // When not paginating, rows come back sorted by Main_Business_Man.
                    sqlCmd.CommandText = strSql + " order by Main_Business_Man";
                    sqlCmd.CommandType = CommandType.Text;

                    string[] strArr = new string[1] { "T_custExisting" };
                    ds.Merge(DALL.SelectDataSet(sqlCmd, strArr));
                }
                else
                {
                    parameter.StrTableName = "V_Cust_VisitCust_BalanceCust";    //分页查询数据库表名（视图名或表名称）
                    parameter.StrDsTablename = "T_custExisting";    //系统显示名（dataset中的表名）
                    ds.Merge(DALL.SelectPagination(parameter));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 客户资质文件保存
        /// </summary>
        public MODEL.DataSetCustAptitudesFiles UpdateCustAptitudesFiles(DataSet dataSet)
        {
            MODEL.DataSetCustAptitudesFiles dsInfo = new MODEL.DataSetCustAptitudesFiles();
            // Merge copies the incoming rows into the typed dataset, and only rows in a table
            // named V_CustAptitudesFiles reach UpdateInfo below.
            dsInfo.Merge(dataSet);
            SqlTransaction transaction = null;
            SqlConnection cnn = new SqlConnection();

            try
            {
                cnn.ConnectionString = SQLHelper.SQLConnectionString;
                // The connection string comes from the static SQLHelper setting, not from the DALL
                // instance.
                if (cnn.State != ConnectionState.Open) cnn.Open();
                transaction = cnn.BeginTransaction();

                using (transaction)
                {
                    // A false result from the base update is turned into an exception, so it goes
                    // through the same rollback path as any other failure.
                    if (!UpdateInfo(dsInfo.V_CustAptitudesFiles))
                    {
                        throw new Exception("客户资质文件更新失败！");
                    }

                    transaction.Commit();
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The transaction is null if opening the connection or BeginTransaction threw.
                // After Commit, or once the using block has disposed it, its Connection becomes
                // null. Either way only a transaction that is still open gets rolled back.
                if (transaction != null && transaction.Connection != null)
                {
                    transaction.Rollback();
                }
                throw ex;
            }
            finally
            {
                // Close runs on both the success and the failure path, after any rollback above.
                if (cnn != null)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// 客户资质文件
        /// </summary>
        private bool UpdateInfo(DataTable dt)
        {
            // Builds one command per operation from the named stored procedures and passes them,
            // with the table, to the inherited DBUpdate. The operation type given to each
            // InitSqlSPCommand call matches a case that AddCommandParam switches on.
            return DBUpdate(dt, this.InitSqlSPCommand("P_CustAptitudesFiles_ADD", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("P_CustAptitudesFiles_Update", SqlCommandOptEnum.UpdateOpt), this.InitSqlSPCommand("P_CustAptitudesFiles_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// 主数据库
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Any other operation value falls through the switch and adds no parameters.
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
        /// Sixteen parameters, one per column of the row being inserted, and no RowID is sent. Each
        /// SourceColumn names the DataTable column whose value fills the parameter for that row.
        /// Renaming a column in the typed dataset therefore means changing the matching
        /// SourceColumn here and in the update list.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            parameters.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            parameters["@CustCode"].SourceColumn = "CustCode";
            parameters.Add(new SqlParameter("@InvoiceType", DbType.AnsiString));
            parameters["@InvoiceType"].SourceColumn = "InvoiceType";
            parameters.Add(new SqlParameter("@ChildCompanyCode", DbType.AnsiString));
            parameters["@ChildCompanyCode"].SourceColumn = "ChildCompanyCode";
            parameters.Add(new SqlParameter("@IsSign", DbType.AnsiString));
            parameters["@IsSign"].SourceColumn = "IsSign";
            parameters.Add(new SqlParameter("@InfoGatherTab", DbType.AnsiString));
            parameters["@InfoGatherTab"].SourceColumn = "InfoGatherTab";
            parameters.Add(new SqlParameter("@TaxReg", DbType.DateTime));
            parameters["@TaxReg"].SourceColumn = "TaxReg";
            parameters.Add(new SqlParameter("@License", DbType.DateTime));
            parameters["@License"].SourceColumn = "License";
            parameters.Add(new SqlParameter("@TaxTitle", DbType.AnsiString));
            parameters["@TaxTitle"].SourceColumn = "TaxTitle";
            parameters.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            parameters["@Remrk"].SourceColumn = "Remrk";
            parameters.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            parameters.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            parameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            parameters["@RecordDate"].SourceColumn = "RecordDate";
            parameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            parameters["@Recorder"].SourceColumn = "Recorder";
            parameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            parameters["@Modifier"].SourceColumn = "Modifier";
            parameters.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            parameters["@ModifyDate"].SourceColumn = "ModifyDate";
            parameters.Add(new SqlParameter("@InvoiceTax", DbType.AnsiString));
            parameters["@InvoiceTax"].SourceColumn = "InvoiceTax";
        }

        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            parameters.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameters["@RowID"].SourceColumn = "RowID";
            parameters.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            parameters["@CustCode"].SourceColumn = "CustCode";
            parameters.Add(new SqlParameter("@InvoiceType", DbType.AnsiString));
            parameters["@InvoiceType"].SourceColumn = "InvoiceType";
            parameters.Add(new SqlParameter("@ChildCompanyCode", DbType.AnsiString));
            parameters["@ChildCompanyCode"].SourceColumn = "ChildCompanyCode";
            parameters.Add(new SqlParameter("@IsSign", DbType.AnsiString));
            parameters["@IsSign"].SourceColumn = "IsSign";
            parameters.Add(new SqlParameter("@InfoGatherTab", DbType.AnsiString));
            parameters["@InfoGatherTab"].SourceColumn = "InfoGatherTab";
            parameters.Add(new SqlParameter("@TaxReg", DbType.DateTime));
            parameters["@TaxReg"].SourceColumn = "TaxReg";
            parameters.Add(new SqlParameter("@License", DbType.DateTime));
            parameters["@License"].SourceColumn = "License";
            parameters.Add(new SqlParameter("@TaxTitle", DbType.AnsiString));
            parameters["@TaxTitle"].SourceColumn = "TaxTitle";
            parameters.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            parameters["@Remrk"].SourceColumn = "Remrk";
            parameters.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            parameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            parameters.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            parameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            parameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            parameters["@RecordDate"].SourceColumn = "RecordDate";
            parameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            parameters["@Recorder"].SourceColumn = "Recorder";
            parameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            parameters["@Modifier"].SourceColumn = "Modifier";
            parameters.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            parameters["@ModifyDate"].SourceColumn = "ModifyDate";
            parameters.Add(new SqlParameter("@InvoiceTax", DbType.AnsiString));
            parameters["@InvoiceTax"].SourceColumn = "InvoiceTax";
        }

        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameters = objSqlCommand.Parameters;
            parameters.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameters["@RowID"].SourceColumn = "RowID";
        }
        #endregion
    }
}
