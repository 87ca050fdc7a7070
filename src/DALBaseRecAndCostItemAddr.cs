/*
 * Reads and saves cost-item rows, each with an area, item code, name, remark, unit and sequence.
 * SelectBaseRecAndCostItemAddr loads matching rows from the view V_BaseRecAndCostItemAddr into a
 * typed DataSetbaseRecAndCostItem. EditBaseRecAndCostItemAddr passes that dataset's table to
 * UpdateCostItem inside a transaction. UpdateCostItem builds insert, update and delete
 * stored-procedure commands, and AddCommandParam gives each command the parameter set for its
 * operation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using MODEL.PublicControl;

namespace DAL
{
    public class DALBaseRecAndCostItemAddr : CommonClass
    {
        private SQLHelper DALL = new SQLHelper();

        /// <summary>
        /// 查询费用基数和系数表
        /// </summary>
        public DataSetbaseRecAndCostItem SelectBaseRecAndCostItemAddr(SelectPaginationParameter parameter)
        {
            DataSetbaseRecAndCostItem bsetSigningMonthData = new DataSetbaseRecAndCostItem();
            try
            {

                // The "where 1=1" lets the caller's StrSqlSelectCondition be appended as is; a
                // null parameter adds no filter and returns every row.
                string strSql = "select * from V_BaseRecAndCostItemAddr where 1=1 ";
                if (parameter != null)
                {
                    strSql = strSql + parameter.StrSqlSelectCondition;
                }
                // Rows are sorted by area name, then by Seq within each area.
                strSql += " ORDER BY Area_Name,Seq";
                // The result is merged into the typed dataset under the view's table name, so it
                // fills that dataset's V_BaseRecAndCostItemAddr table.
                bsetSigningMonthData.Merge(ExecuteDataSet(strSql, "V_BaseRecAndCostItemAddr"));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bsetSigningMonthData;
        }

        /// <summary>
        /// Returns true after a commit; any failure is rethrown, so the method never returns false.
        /// </summary>
        public bool EditBaseRecAndCostItemAddr(DataSetbaseRecAndCostItem dsac)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = SQLHelper.SQLConnectionString;
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();

            }
            SqlTransaction tran = null;
            // The transaction starts only after the connection is open, because BeginTransaction
            // needs an open connection.
            tran = conn.BeginTransaction();
            try
            {
                using (tran)
                {
                    // An empty table skips the update, so an empty transaction is committed and
                    // the method returns true.
                    if (dsac.V_BaseRecAndCostItemAddr.Rows.Count > 0)
                    {
                        if (UpdateCostItem(dsac.V_BaseRecAndCostItemAddr) == false)
                        {
                            // DBUpdate reporting false becomes an exception, so the catch block
                            // rolls back and rethrows.
                            throw new Exception("EX0_HT0021:更新操作失败！");
                        }
                    }
                    tran.Commit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // SqlTransaction.Connection is null once the transaction has been committed or
                // rolled back, which includes the using block's Dispose of an uncommitted
                // transaction. Rollback runs only while the transaction is still pending.
                if (tran.Connection != null)
                {
                    tran.Rollback();
                }
                throw ex;
            }
            finally
            {
                // The connection is closed on every path, whether the method commits or throws.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 更新费用编码名称
        /// </summary>
        public bool UpdateCostItem(DataTable dt)
        {
            // Each command is named by the stored procedure it runs. The row states in dt decide
            // which procedure DBUpdate uses for each row: added, modified or deleted.
            return this.DBUpdate(dt, this.InitSqlSPCommand("P_baseRecAndCostItemAddr_ADD", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("P_baseRecAndCostItemAddr_Update", SqlCommandOptEnum.UpdateOpt), this.InitSqlSPCommand("P_baseRecAndCostItemAddr_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Picks the parameter set from the operation type. Any other enum value adds no
        /// parameters.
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
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection paras = objSqlCommand.Parameters;
            // SourceColumn binds each parameter to the column of the same name, so every row's own
            // values are sent when it is written. Insert sends no RowID.
            paras.Add(new SqlParameter("@CostItemCode", DbType.AnsiString));
            paras["@CostItemCode"].SourceColumn = "CostItemCode";
            paras.Add(new SqlParameter("@Area_Code", DbType.AnsiString));
            paras["@Area_Code"].SourceColumn = "Area_Code";
            paras.Add(new SqlParameter("@Area_Name", DbType.AnsiString));
            paras["@Area_Name"].SourceColumn = "Area_Name";
            paras.Add(new SqlParameter("@ItemCode", DbType.AnsiString));
            paras["@ItemCode"].SourceColumn = "ItemCode";
            paras.Add(new SqlParameter("@ItmName", DbType.AnsiString));
            paras["@ItmName"].SourceColumn = "ItmName";
            paras.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            paras["@Remrk"].SourceColumn = "Remrk";
            paras.Add(new SqlParameter("@Unit", DbType.AnsiString));
            paras["@Unit"].SourceColumn = "Unit";
            // Seq is the only numeric field in the insert set; all the text fields are sent as
            // AnsiString.
            paras.Add(new SqlParameter("@Seq", DbType.Int32));
            paras["@Seq"].SourceColumn = "Seq";
        }
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection paras = objSqlCommand.Parameters;
            // Update has the same eight fields as insert, plus RowID, which picks the row to
            // change.
            paras.Add(new SqlParameter("@RowID", DbType.Decimal));
            paras["@RowID"].SourceColumn = "RowID";

            paras.Add(new SqlParameter("@CostItemCode", DbType.AnsiString));
            paras["@CostItemCode"].SourceColumn = "CostItemCode";
            paras.Add(new SqlParameter("@Area_Code", DbType.AnsiString));
            paras["@Area_Code"].SourceColumn = "Area_Code";
            paras.Add(new SqlParameter("@Area_Name", DbType.AnsiString));
            paras["@Area_Name"].SourceColumn = "Area_Name";
            paras.Add(new SqlParameter("@ItemCode", DbType.AnsiString));
            paras["@ItemCode"].SourceColumn = "ItemCode";
            paras.Add(new SqlParameter("@ItmName", DbType.AnsiString));
            paras["@ItmName"].SourceColumn = "ItmName";
            paras.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            paras["@Remrk"].SourceColumn = "Remrk";
            paras.Add(new SqlParameter("@Unit", DbType.AnsiString));
            paras["@Unit"].SourceColumn = "Unit";
            paras.Add(new SqlParameter("@Seq", DbType.Int32));
            paras["@Seq"].SourceColumn = "Seq";
        }
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection paras = objSqlCommand.Parameters;
            // Delete needs only RowID to find the row.
            paras.Add(new SqlParameter("@RowID", DbType.Decimal));
            paras["@RowID"].SourceColumn = "RowID";
        }
    }
}
