/*
 * Data access for short-haul transport statements and their freight cost rows, built on
 * CommonClass. Read methods add a caller-supplied condition string to a fixed query and merge the
 * result into a DataSet under a set table name. UpdateShortAttemBlanceBill is the main write path.
 * It merges the client's rows into a typed dataset, then picks insert, update or delete through
 * DBUpdate, using the stored-procedure commands whose parameters AddCommandParam fills. After an
 * insert it stamps the generated statement code onto the listed waybills. The remaining methods
 * run single direct updates or procedures against the same statement and waybill tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MODEL.PublicControl;
using MODEL;

namespace DAL
{
    /// <summary>
    /// DALBalanceToExcelOperationCost_NEW  的摘要说明
    /// </summary>
    public class DALBalanceToExcelOperationCost_NEW : CommonClass
    {
        /// <summary>
        /// SQLHelper instance that runs the commands this class builds itself; queries go through
        /// the inherited ExecuteDataSet instead.
        /// </summary>
        private SQLHelper DALL = new SQLHelper();

        /// <summary>
        /// 查询运力支出临时表
        /// </summary>
        /// <returns></returns>
        public DataSet SelectBalanceToExcelOperationCostScatter_short_NEW(SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // The 1=1 lets the caller's condition be appended as-is, so StrSqlSelectCondition
                // is expected to begin with AND (or be empty).
                string sqlString = @"select * from V_ShortTransShipMain_YF where 1=1 ";
                if (parameter != null)
                {
                    sqlString += parameter.StrSqlSelectCondition;
                }
                sqlString += " ORDER BY BillCode";
                // The rows are stored under the table name V_ShortTransShipInfo, not the view
                // name, which is the same name Select_ShortAttemBlanceBill uses for its detail
                // rows.
                ds.Merge(this.ExecuteDataSet(sqlString, "V_ShortTransShipInfo"));
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return ds;
        }

        #region 
        /// <summary>
        /// 查询科目项目平衡表(核销后)
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBaseBalanceSubjectBalanceItemNew(InputSelectParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // The appended condition follows the parenthesised OR, so it must start with AND
                // to narrow the T/B source filter instead of breaking it.
                string sqlString = "select * from T_baseReceivableAndCostBalanceItemOK where (ItmSource='T'or ItmSource='B')";
                if (parameter != null)
                {
                    sqlString += parameter.StrSqlSelectCondition;
                }
                sqlString += " ORDER BY Rank desc";
                ds.Merge(this.ExecuteDataSet(sqlString, "T_baseReceivableAndCostBalanceItemOK"));
            }
            catch (Exception)
            {
                throw;
            }
            return ds;
        }
        
        /// <summary>
        /// 更新结算付款费用
        /// </summary>
        /// <param name="BillCode"></param>
        /// <param name="Charge"></param>
        /// <param name="Remk"></param>
        /// <returns></returns>
        public bool UpdateShortTransCharge(string BillCode,decimal Charge,string Remk)
        {
            SqlConnection conn = new SqlConnection();
            SqlCommand command = new SqlCommand();

            // Each call opens its own connection and does not join any outside transaction.
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            command.Connection = conn;

            SqlDataAdapter Sqoladpter = new SqlDataAdapter();
            try
            {
                if ((conn != null) && (conn.State != ConnectionState.Open))
                        conn.Open();
                    command.Parameters.Clear();

                    // Calls the fee procedure with the waybill code, the new charge and the
                    // remark.
                    command.CommandText = "P_ShortTranFee_Update";
                    command.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parameters = {
				                                new SqlParameter("@BillCode",BillCode),
                                                new SqlParameter("@Charge",Charge),
                                                new SqlParameter("@Remk",Remk)
			                                    };
                    command.Parameters.AddRange(parameters);

                    int iReturn = command.ExecuteNonQuery();
                    // True only when the procedure reports at least one affected row;
                    // ExecuteNonQuery returns -1 when the procedure sets NOCOUNT ON, which also
                    // gives false.
                    if (iReturn > 0)
                        return true;
                    else
                        return false;
                }
            
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        #endregion
        #region 短途结算


        /// <summary>
        /// Saves one short-haul statement and returns null on commit, or, after any exception and
        /// rollback, returns the merged dataset instead, so callers read success as a null result.
        /// Only the RowState of the first T_ShortAttemBlanceBill row chooses the branch; DBUpdate
        /// still receives the whole table.
        /// </summary>
        public DataSet UpdateShortAttemBlanceBill(RpcParameter Parameter)
        {
            DataSetBalanceToExcel_NEW dsInsertOrUpdate = new DataSetBalanceToExcel_NEW();
            // Merging into the typed dataset keeps each row's RowState, which drives the switch
            // below and DBUpdate's choice of insert, update or delete command.
            dsInsertOrUpdate.Merge(Parameter.dsData);

            SqlTransaction tran = null;
            DataRow dr = null;
            string CompleteOrderCode = "";
            SqlConnection sqlConn = new SqlConnection();
            try
            {
                sqlConn.ConnectionString = SQLHelper.SQLConnectionString;
                if (sqlConn.State != ConnectionState.Open)
                    sqlConn.Open();
                tran = sqlConn.BeginTransaction();

                // Disposing an uncommitted SqlTransaction rolls it back, so leaving this block by
                // an exception undoes the pending work.
                using (tran)
                {
                    // An empty statement table throws here and lands in the catch, so the method
                    // returns the dataset.
                    dr = dsInsertOrUpdate.T_ShortAttemBlanceBill.Rows[0];
                    switch (dr.RowState)
                    {

                        case DataRowState.Added:
                            {
                                // An empty code means the insert failed or returned no Bill_Code;
                                // that is turned into an exception so the transaction is rolled
                                // back.
                                CompleteOrderCode = this.AddCheckingOrderMain(dsInsertOrUpdate.T_ShortAttemBlanceBill);
                                if (CompleteOrderCode.Length == 0)
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }
                                else
                                {
                                    SqlCommand cmdUpdate = new SqlCommand();
                                    cmdUpdate.Connection = sqlConn;
                                    cmdUpdate.Transaction = tran;
                                    // BillCodes arrives as one string in the dataset's extended
                                    // properties; a missing value becomes "" through
                                    // Convert.ToString.
                                    List<string> billCodes = SplitBillCodes(Convert.ToString(dsInsertOrUpdate.ExtendedProperties["BillCodes"]));
                                    List<string> billCodeNames = new List<string>();
                                    // Each waybill code gets its own numbered parameter,
                                    // @BillCode0, @BillCode1 and so on, so no code text goes into
                                    // the SQL.
                                    for (int i = 0; i < billCodes.Count; i++)
                                    {
                                        string name = "@BillCode" + i;
                                        billCodeNames.Add(name);
                                        cmdUpdate.Parameters.AddWithValue(name, billCodes[i]);
                                    }
                                    // With three codes the SQL reads "... in
                                    // (@BillCode0,@BillCode1,@BillCode2)". An empty list gives "in
                                    // ()", which SQL Server rejects, so the whole save rolls back.
                                    cmdUpdate.CommandText = string.Format("Update T_ShortTransShipMain set Bill_Code = @Bill_Code  where BillCode in ({0})", string.Join(",", billCodeNames));
                                    cmdUpdate.Parameters.AddWithValue("@Bill_Code", CompleteOrderCode);
                                    DALL.ExecuteNonQuery(cmdUpdate);
                                }
                                break;
                            }
                        case DataRowState.Modified:
                            {
                                if (!UpdateCheckingOrderMain(dsInsertOrUpdate.T_ShortAttemBlanceBill))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }
                                break;
                            }
                        case DataRowState.Deleted:
                            {
                                // RejectChanges followed by Delete puts the row back in the
                                // Deleted state with its original values, so DBUpdate sends it to
                                // the delete procedure keyed by Bill_Code.
                                dr.RejectChanges();
                                dr.Delete();
                                if (!UpdateCheckingOrderMain(dsInsertOrUpdate.T_ShortAttemBlanceBill))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }
                                break;
                            }
                        // An unchanged row still goes through DBUpdate, and a false result is
                        // treated as failure like the other branches.
                        case DataRowState.Unchanged:
                            {
                                if (!UpdateCheckingOrderMain(dsInsertOrUpdate.T_ShortAttemBlanceBill))
                                {
                                    throw new Exception("EX0_HT0021:更新操作失败！");
                                }
                                break;
                            }
                    }

                    tran.Commit();
                    return null;
                }
            }
            catch (Exception)
            {
                //错误回滚
                if (tran != null && tran.Connection != null)
                    tran.Rollback();
            }
            finally
            {
                if (sqlConn != null)
                {
                    sqlConn.Close();
                }
            }
            // Reached only when an exception was caught, so it reports failure.
            return dsInsertOrUpdate;
        }

        /// <summary>
        /// Splits a comma- or whitespace-separated list of waybill codes written like SQL literals.
        /// Quoted items may carry an N prefix and use '' for an embedded quote. Unquoted items run
        /// to the next comma and are trimmed. Example: "N'A''1', B2 ,'C'" yields A'1, B2 and C. An
        /// unterminated quote throws FormatException, and an empty string yields an empty list.
        /// </summary>
        private static List<string> SplitBillCodes(string list)
        {
            List<string> codes = new List<string>();
            int i = 0;
            while (i < list.Length)
            {
                char c = list[i];
                // Separators between items are skipped, so repeated commas or spaces never produce
                // empty entries.
                if (c == ',' || char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                // N is treated as a literal prefix only when a quote follows at once; "N1" is read
                // as a plain unquoted item.
                if ((c == 'N' || c == 'n') && i + 1 < list.Length && list[i + 1] == '\'')
                {
                    i++;
                    c = '\'';
                }
                if (c == '\'')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= list.Length)
                            throw new FormatException("BillCodes");
                        if (list[i] == '\'')
                        {
                            // A doubled quote inside a quoted item stands for one literal quote,
                            // and both characters are consumed.
                            if (i + 1 < list.Length && list[i + 1] == '\'')
                            {
                                sb.Append('\'');
                                i += 2;
                                continue;
                            }
                            // A single quote closes the item. Any text right after it, up to the
                            // next separator, is read as a new item.
                            i++;
                            break;
                        }
                        sb.Append(list[i]);
                        i++;
                    }
                    codes.Add(sb.ToString());
                }
                else
                {
                    // Unquoted items end at the next comma, not at whitespace, so "B 2" stays one
                    // item and only its ends are trimmed.
                    int end = list.IndexOf(',', i);
                    if (end < 0)
                        end = list.Length;
                    codes.Add(list.Substring(i, end - i).Trim());
                    i = end;
                }
            }
            return codes;
        }

        /// <summary>
        /// 更新或插入对账单
        /// </summary>
        /// <param name="dt">要进行操作的数据表</param>
        /// <returns></returns>
        public bool UpdateCheckingOrderMain(DataTable dt)
        {
            // Gives DBUpdate all three procedure commands, so added, modified and deleted rows in
            // dt are each routed to their own procedure.
            return this.DBUpdate(dt, InitSqlSPCommand("P_ShortAttemBlanceBill_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_ShortAttemBlanceBill_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_ShortAttemBlanceBill_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// 插入对账单
        /// </summary>
        /// <param name="dt">要进行操作的数据表</param>
        /// <returns></returns>
        public string AddCheckingOrderMain(DataTable dt)
        {
            string shipBillCode = "";
            // Insert-only DBUpdate; rows in any other state have no command to go to here.
            if (this.DBUpdate(dt, InitSqlSPCommand("P_ShortAttemBlanceBill_ADD", SqlCommandOptEnum.InsertOpt), null, null))
            {
                // Bill_Code is read after the update because the insert command's output parameter
                // maps back into that column of the row. An empty string is returned when DBUpdate
                // reports failure.
                shipBillCode = dt.Rows[0]["Bill_Code"].ToString().Trim();
            }
            return shipBillCode;
        }

        /// <summary>
        /// Fills a command's parameter collection for the given operation. The three enum values
        /// here match those this class passes to InitSqlSPCommand.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    this.AddParameter_Insert(objSqlCommand);
                    break;

                case SqlCommandOptEnum.UpdateOpt:
                    this.AddParameter_Update(objSqlCommand);
                    break;

                case SqlCommandOptEnum.DeleteOpt:
                    this.AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// The delete procedure is keyed only by the statement code taken from the row's Bill_Code
        /// column.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection Pc = objSqlCommand.Parameters;
            Pc.Add(new SqlParameter("@Bill_Code", DbType.AnsiString));
            Pc["@Bill_Code"].SourceColumn = "Bill_Code";
        }

        /// <summary>
        /// Each parameter is tied to the same-named column through SourceColumn, so the adapter
        /// fills values from each modified row. Bill_Code acts as the key and is sent as an input.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection Pc = objSqlCommand.Parameters;
            //客户对账总表
            Pc.Add(new SqlParameter("@Bill_Code", DbType.AnsiString));
            Pc["@Bill_Code"].SourceColumn = "Bill_Code";
            Pc.Add(new SqlParameter("@Bill_Year", DbType.AnsiString));
            Pc["@Bill_Year"].SourceColumn = "Bill_Year";
            Pc.Add(new SqlParameter("@Bill_Month", DbType.AnsiString));
            Pc["@Bill_Month"].SourceColumn = "Bill_Month";
            Pc.Add(new SqlParameter("@Bill_Index", DbType.AnsiString));
            Pc["@Bill_Index"].SourceColumn = "Bill_Index";
            Pc.Add(new SqlParameter("@Bill_BalanceCustCode", DbType.AnsiString));
            Pc["@Bill_BalanceCustCode"].SourceColumn = "Bill_BalanceCustCode";
            Pc.Add(new SqlParameter("@Bill_BalanceCust", DbType.AnsiString));
            Pc["@Bill_BalanceCust"].SourceColumn = "Bill_BalanceCust";
            Pc.Add(new SqlParameter("@Bill_TransCharge", DbType.Decimal));
            Pc["@Bill_TransCharge"].SourceColumn = "Bill_TransCharge";
            Pc.Add(new SqlParameter("@RecAppMony", DbType.Decimal));
            Pc["@RecAppMony"].SourceColumn = "RecAppMony";
            Pc.Add(new SqlParameter("@OtherDeductedFee", DbType.Decimal));
            Pc["@OtherDeductedFee"].SourceColumn = "OtherDeductedFee";
            Pc.Add(new SqlParameter("@AmerceMony", DbType.Decimal));
            Pc["@AmerceMony"].SourceColumn = "AmerceMony";
            Pc.Add(new SqlParameter("@Bill_Money", DbType.Decimal));
            Pc["@Bill_Money"].SourceColumn = "Bill_Money";
            Pc.Add(new SqlParameter("@Bill_Currency", DbType.AnsiString));
            Pc["@Bill_Currency"].SourceColumn = "Bill_Currency";
            Pc.Add(new SqlParameter("@Bill_Remk", DbType.AnsiString));
            Pc["@Bill_Remk"].SourceColumn = "Bill_Remk";
            Pc.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            Pc["@Recorder"].SourceColumn = "Recorder";
            Pc.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            Pc["@RecordDate"].SourceColumn = "RecordDate";
            Pc.Add(new SqlParameter("@WayB_Audit", DbType.AnsiString));
            Pc["@WayB_Audit"].SourceColumn = "WayB_Audit";
            Pc.Add(new SqlParameter("@WayB_AuditingMan", DbType.AnsiString));
            Pc["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
            Pc.Add(new SqlParameter("@WayB_AuditingDate", DbType.DateTime));
            Pc["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
        }

        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection Pc = objSqlCommand.Parameters;
            //客户对账总表
            Pc.Add(new SqlParameter("@Bill_Code", SqlDbType.VarChar, 20));
            // As an output, @Bill_Code receives the code generated by the insert procedure and
            // writes it back to the row's Bill_Code column, which AddCheckingOrderMain then reads.
            Pc["@Bill_Code"].Direction = ParameterDirection.Output;
            Pc["@Bill_Code"].SourceColumn = "Bill_Code";
            Pc.Add(new SqlParameter("@Bill_Year", DbType.AnsiString));
            Pc["@Bill_Year"].SourceColumn = "Bill_Year";
            Pc.Add(new SqlParameter("@Bill_Month", DbType.AnsiString));
            Pc["@Bill_Month"].SourceColumn = "Bill_Month";
            Pc.Add(new SqlParameter("@Bill_Index", DbType.AnsiString));
            Pc["@Bill_Index"].SourceColumn = "Bill_Index";
            Pc.Add(new SqlParameter("@Bill_BalanceCustCode", DbType.AnsiString));
            Pc["@Bill_BalanceCustCode"].SourceColumn = "Bill_BalanceCustCode";
            Pc.Add(new SqlParameter("@Bill_BalanceCust", DbType.AnsiString));
            Pc["@Bill_BalanceCust"].SourceColumn = "Bill_BalanceCust";
            Pc.Add(new SqlParameter("@Bill_TransCharge", DbType.Decimal));
            Pc["@Bill_TransCharge"].SourceColumn = "Bill_TransCharge";
            Pc.Add(new SqlParameter("@RecAppMony", DbType.Decimal));
            Pc["@RecAppMony"].SourceColumn = "RecAppMony";
            Pc.Add(new SqlParameter("@OtherDeductedFee", DbType.Decimal));
            Pc["@OtherDeductedFee"].SourceColumn = "OtherDeductedFee";
            Pc.Add(new SqlParameter("@AmerceMony", DbType.Decimal));
            Pc["@AmerceMony"].SourceColumn = "AmerceMony";
            Pc.Add(new SqlParameter("@Bill_Money", DbType.Decimal));
            Pc["@Bill_Money"].SourceColumn = "Bill_Money";
            Pc.Add(new SqlParameter("@Bill_Currency", DbType.AnsiString));
            Pc["@Bill_Currency"].SourceColumn = "Bill_Currency";
            Pc.Add(new SqlParameter("@Bill_Remk", DbType.AnsiString));
            Pc["@Bill_Remk"].SourceColumn = "Bill_Remk";
            Pc.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            Pc["@Recorder"].SourceColumn = "Recorder";
            Pc.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            Pc["@RecordDate"].SourceColumn = "RecordDate";
            Pc.Add(new SqlParameter("@WayB_Audit", DbType.AnsiString));
            Pc["@WayB_Audit"].SourceColumn = "WayB_Audit";
            Pc.Add(new SqlParameter("@WayB_AuditingMan", DbType.AnsiString));
            Pc["@WayB_AuditingMan"].SourceColumn = "WayB_AuditingMan";
            Pc.Add(new SqlParameter("@WayB_AuditingDate", DbType.DateTime));
            Pc["@WayB_AuditingDate"].SourceColumn = "WayB_AuditingDate";
        }

        /// <summary>
        /// 查询短途对账单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataSet Select_ShortAttemBlanceBill(SelectPaginationParameter param)
        {
            DataSet ds = new DataSet();
            try
            {
                // Bill_Money is recomputed here rather than read from the table, with NULL parts
                // counted as 0. For example, 1000 - 200 - 50 - 30 gives 720, and a NULL RecAppMony
                // makes it 1000 - 0 - 50 - 30 = 780.
                string sqlString = @"SELECT Bill_Code,Bill_Year,Bill_Month,Bill_Index,Bill_BalanceCustCode,Bill_BalanceCust,
RecAppMony,OtherDeductedFee,AmerceMony,Bill_Currency,Bill_Remk,Recorder,
RecordDate,WayB_Audit,WayB_AuditingMan,WayB_AuditingDate,Bill_TransCharge,
ISNULL(dbo.T_ShortAttemBlanceBill.Bill_TransCharge, 0) 
- ISNULL(dbo.T_ShortAttemBlanceBill.RecAppMony, 0) - ISNULL(dbo.T_ShortAttemBlanceBill.OtherDeductedFee, 0) 
- ISNULL(dbo.T_ShortAttemBlanceBill.AmerceMony, 0) AS Bill_Money 
FROM T_ShortAttemBlanceBill where 1=1 ";

                if (param != null)
                {
                    sqlString += param.StrSqlSelectCondition;
                }
                // Merged into an empty DataSet first, so the statement rows become Tables[0],
                // which the detail query below reads.
                ds.Merge(this.ExecuteDataSet(sqlString, "T_ShortAttemBlanceBill"));
                // Starting the IN list with an empty literal keeps the SQL valid when no
                // statements were found. In that case the list is just ('') and no detail rows
                // match.
                string s_sqlDetail = " select * from V_ShortTransShipInfo where 1=1 And Bill_Code in (''";
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Codes are inlined as literals with embedded quotes doubled, so O'K becomes
                    // 'O''K'.
                    s_sqlDetail += ",'" + dr["Bill_Code"].ToString().Replace("'", "''") + "'";
                }
                s_sqlDetail += ")";
                // Detail rows are added as a second table, V_ShortTransShipInfo, ordered by
                // waybill code.
                ds.Merge(this.ExecuteDataSet(s_sqlDetail + " order by BillCode ASC ", "V_ShortTransShipInfo"));
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return ds;
        }

        /// <summary>
        /// 短途对账单审核
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataSet CheckShortAttemBlanceBill(DataSet ds)
        {
            // Writes the audit flag, auditor and audit date from the first row of the first table
            // onto the statement whose Bill_Code matches, then returns null.
            SqlConnection sqlConn = new SqlConnection();
            sqlConn.ConnectionString = SQLHelper.SQLConnectionString;
            if ((sqlConn != null) && (sqlConn.State != ConnectionState.Open))
                sqlConn.Open();
            try
            {
                SqlCommand com = new SqlCommand();
                com.CommandText = "update T_ShortAttemBlanceBill set [WayB_Audit] = @WayB_Audit ,[WayB_AuditingDate] = @WayB_AuditingDate,[WayB_AuditingMan] = @WayB_AuditingMan where Bill_Code = @Bill_Code";
                com.Parameters.AddWithValue("@WayB_Audit", ds.Tables[0].Rows[0]["WayB_Audit"].ToString());
                // The date goes through a string, so a DBNull or empty value becomes "" and
                // Convert.ToDateTime throws FormatException.
                com.Parameters.AddWithValue("@WayB_AuditingDate", Convert.ToDateTime(ds.Tables[0].Rows[0]["WayB_AuditingDate"].ToString()));
                com.Parameters.AddWithValue("@WayB_AuditingMan", ds.Tables[0].Rows[0]["WayB_AuditingMan"].ToString());
                com.Parameters.AddWithValue("@Bill_Code", ds.Tables[0].Rows[0]["Bill_Code"].ToString());
                DALL.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sqlConn != null)
                {
                    sqlConn.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// 补录单据
        /// </summary>
        /// <param name="ds"></param>
        public void SupplementShortAttemBlanceBill(DataSet ds)
        {
            try
            {
                SqlCommand com = new SqlCommand();
                com.CommandText = "P_supplementShortAttemBlanceBill";
                com.CommandType = CommandType.StoredProcedure;
                com.Parameters.AddWithValue("@Bill_Code1", ds.Tables[0].Rows[0]["Bill_Code1"].ToString());
                com.Parameters.AddWithValue("@Bill_Code2", ds.Tables[0].Rows[0]["Bill_Code2"].ToString());
                this.ExecuteNonQuery(com);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion

        #region 短途直送
        /// <summary>
        /// Runs two separate updates with no transaction between them: the waybill's Bill_Code is
        /// set to the literal 'N', then the statement's transport charge is set to Charge. The
        /// method returns true whenever neither update throws.
        /// </summary>
        public bool UpdateShortTransDetails(string BillCode, string Bill_Code, decimal Charge)
        {
            SqlConnection conn = new SqlConnection();
            SqlCommand command = new SqlCommand();

            conn.ConnectionString = SQLHelper.SQLConnectionString;
            command.Connection = conn;
            try
            {
                if ((conn != null) && (conn.State != ConnectionState.Open))
                    conn.Open();
                    command.CommandText = "Update T_ShortTransShipMain set Bill_Code = 'N' where BillCode = @BillCode";
                    // A null code is sent as DBNull, and "= NULL" matches no row, so the update
                    // then changes nothing.
                    command.Parameters.AddWithValue("@BillCode", (object)BillCode ?? DBNull.Value);
                    DALL.ExecuteNonQuery(command);

                    // Parameters are cleared so the second statement does not also carry
                    // @BillCode.
                    command.Parameters.Clear();
                    command.CommandText = "update T_ShortAttemBlanceBill set Bill_TransCharge=@Charge where Bill_Code=@Bill_Code";
                    command.Parameters.AddWithValue("@Charge", Charge);
                    command.Parameters.AddWithValue("@Bill_Code", (object)Bill_Code ?? DBNull.Value);
                    DALL.ExecuteNonQuery(command);
                    return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        #endregion
    }
}
