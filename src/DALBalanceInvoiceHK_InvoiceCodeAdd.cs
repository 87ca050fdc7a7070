/*
 * Saves an invoice code range and expands it into one invoice row per code, all inside a single
 * transaction. UpdateT_Balance_InvoiceCodeArea opens the connection and transaction, then passes
 * them to a second instance of this class. That instance writes the range through
 * UpdateInvoiceCodeAddDetails, whose stored-procedure parameters come from the AddCommandParam
 * override. It then writes the generated invoice rows through UpdateInvoiceCodeDetails, whose
 * commands OnGeneratingCommand builds by hand. A failure rolls back both steps and the method
 * returns false.
 */
using MODEL;
using System;
using System.Data.SqlClient;
using System.Data;
namespace DAL
{
    public class DALBalanceInvoiceHK_InvoiceCodeAdd: CommonClass
    {
        public DALBalanceInvoiceHK_InvoiceCodeAdd()
        {
        }

        public DALBalanceInvoiceHK_InvoiceCodeAdd(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }


        /// <summary>
        /// Sends every changed row of the range table to DBUpdate in one call, with a stored
        /// procedure each for added, modified and deleted rows, and returns DBUpdate's result
        /// unchanged.
        /// </summary>
        public bool UpdateInvoiceCodeAddDetails(DataTable dt)
        {
            return DBUpdate(
                    dt,
                    InitSqlSPCommand("P_Balance_InvoiceCodeArea_ADD", SqlCommandOptEnum.InsertOpt),
                    InitSqlSPCommand("P_Balance_InvoiceCodeArea_Update", SqlCommandOptEnum.UpdateOpt),
                    InitSqlSPCommand("P_Balance_InvoiceCodeArea_Delete", SqlCommandOptEnum.DeleteOpt));

        }

        /// <summary>
        /// Fills in the parameters for the command kind it is given. An operation value outside
        /// these three cases leaves the command with no parameters.
        /// </summary>
        public override void AddCommandParam(System.Data.SqlClient.SqlCommand objSqlCommand, SqlCommandOptEnum optType)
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
        /// <summary>
        /// 绑定删除参数
        /// </summary>
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {

            SqlParameterCollection sqlParaUpdate = sqlComandDelete.Parameters;
            // A deleted row is matched on its RowID alone.
            sqlParaUpdate.Add(new SqlParameter("@RowID", DbType.Decimal));
            sqlParaUpdate["@RowID"].SourceColumn = "RowID";
        }
        /// <summary>
        /// 绑定插入参数
        /// </summary>
        /// <param name="sqlComandInsert"></param>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection sqlParaInsert = sqlComandInsert.Parameters;

            // @RowID is an output parameter on insert and is bound to the RowID column.
            // UpdateT_Balance_InvoiceCodeArea reads that column after the insert to link each
            // generated invoice to its range.
            sqlParaInsert.Add(new SqlParameter("@RowID", SqlDbType.Decimal,50));
            sqlParaInsert["@RowID"].SourceColumn = "RowID";
            sqlParaInsert["@RowID"].Direction = ParameterDirection.Output;
            sqlParaInsert.Add(new SqlParameter("@InvoiceStartCode", DbType.Decimal));
            sqlParaInsert["@InvoiceStartCode"].SourceColumn = "InvoiceStartCode";
            sqlParaInsert.Add(new SqlParameter("@InvoiceEndCode", DbType.Decimal));
            sqlParaInsert["@InvoiceEndCode"].SourceColumn = "InvoiceEndCode";
            sqlParaInsert.Add(new SqlParameter("@IType", DbType.AnsiString));
            sqlParaInsert["@IType"].SourceColumn = "IType";
        }
        /// <summary>
        /// 绑定更新参数
        /// </summary>
        /// <param name="sqlComandUpdate"></param>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            SqlParameterCollection sqlParaUpdate = sqlComandUpdate.Parameters;
            sqlParaUpdate.Add(new SqlParameter("@RowID", DbType.Decimal));
            sqlParaUpdate["@RowID"].SourceColumn = "RowID";
            sqlParaUpdate.Add(new SqlParameter("@InvoiceStartCode", DbType.Decimal));
            sqlParaUpdate["@InvoiceStartCode"].SourceColumn = "InvoiceStartCode";
            sqlParaUpdate.Add(new SqlParameter("@InvoiceEndCode", DbType.Decimal));
            sqlParaUpdate["@InvoiceEndCode"].SourceColumn = "InvoiceEndCode";
            sqlParaUpdate.Add(new SqlParameter("@IType", DbType.AnsiString));
            sqlParaUpdate["@IType"].SourceColumn = "IType";
        }


        /// <summary>
        /// 写入发货票明细
        /// </summary>
        /// <param name="dt">DataTable[]{CodeArea,Invoice}</param>
        public void UpdateInvoiceCodeDetails(DataTable dt)
        {
            // These commands are built here by OnGeneratingCommand rather than by
            // InitSqlSPCommand, and null is passed for the update command, so only insert and
            // delete commands are supplied for the invoice rows.
            SqlCommand insertSqlCommand = new SqlCommand();
            OnGeneratingCommand("Insert", insertSqlCommand);

            SqlCommand deleteSqlCommand = new SqlCommand();
            OnGeneratingCommand("Delete", deleteSqlCommand);

            DBUpdate(dt, insertSqlCommand, null, deleteSqlCommand);

        }



        /// <summary>
        /// Turns a text key into a stored-procedure command with its parameters bound to same-named
        /// columns. A key other than "Insert", "Update" or "Delete" leaves the command untouched,
        /// with no text and no parameters.
        /// </summary>
        protected void OnGeneratingCommand(string commandType, SqlCommand command)
        {

            switch (commandType)
            {
                case "Insert":

                    // The insert binds IType so each invoice carries its range's type. The update
                    // case below does not bind IType.
                    command.CommandText = "P_Balance_InvoiceInfo_ADD";
                    command.CommandType = CommandType.StoredProcedure;
                    SqlParameterCollection spcIns = command.Parameters;
                    spcIns.Add(new SqlParameter("@CodeAreaRowID", DbType.Decimal));
                    spcIns["@CodeAreaRowID"].SourceColumn = "CodeAreaRowID";
                    spcIns.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
                    spcIns["@InvoiceCode"].SourceColumn = "InvoiceCode";
                    spcIns.Add(new SqlParameter("@IsUse", DbType.AnsiString));
                    spcIns["@IsUse"].SourceColumn = "IsUse";
                    spcIns.Add(new SqlParameter("@IType", DbType.AnsiString));
                    spcIns["@IType"].SourceColumn = "IType";
                    break;
                case "Update":
                    command.CommandText = "P_Balance_InvoiceInfo_Update";
                    command.CommandType = CommandType.StoredProcedure;
                    SqlParameterCollection spcUpt = command.Parameters;
                    spcUpt.Add(new SqlParameter("@RowID", DbType.Decimal));
                    spcUpt["@RowID"].SourceColumn = "RowID";
                    spcUpt.Add(new SqlParameter("@CodeAreaRowID", DbType.Decimal));
                    spcUpt["@CodeAreaRowID"].SourceColumn = "CodeAreaRowID";
                    spcUpt.Add(new SqlParameter("@InvoiceCode", DbType.AnsiString));
                    spcUpt["@InvoiceCode"].SourceColumn = "InvoiceCode";
                    spcUpt.Add(new SqlParameter("@IsUse", DbType.AnsiString));
                    spcUpt["@IsUse"].SourceColumn = "IsUse";
                    break;
                case "Delete":
                    // Invoice rows are deleted by RowID only.
                    command.CommandText = "P_Balance_InvoiceInfo_Delete";
                    command.CommandType = CommandType.StoredProcedure;
                    SqlParameterCollection spcDel = command.Parameters;
                    spcDel.Add(new SqlParameter("@RowID", DbType.Decimal));
                    spcDel["@RowID"].SourceColumn = "RowID";
                    break;
            }
        }




        /// <summary>
        /// 更新发票操作主记录
        /// </summary>
        /// <param name="Dt"></param>
        /// <returns></returns>
        public bool UpdateT_Balance_InvoiceCodeArea(DataTable Dt)
        {
            // Takes a one-row range table and applies it according to that row's state, returning
            // true on commit and false on any exception. The exception is swallowed after the
            // rollback, so callers see only the boolean.
            SqlTransaction sqlTran = null;
            SqlConnection sqlConnectionLocal = null;
            try
            {
                sqlConnectionLocal = new SqlConnection(SQLHelper.SQLConnectionString);
                if (sqlConnectionLocal.State != ConnectionState.Open)
                {
                    sqlConnectionLocal.Open();
                }
                sqlTran = sqlConnectionLocal.BeginTransaction();
                using (sqlTran)
                {
                    // The helper instance is given the open transaction and connection, with false
                    // for IsAutonomy, so the range write and the invoice writes share the one
                    // transaction committed below.
                    DALBalanceInvoiceHK_InvoiceCodeAdd dal = new DALBalanceInvoiceHK_InvoiceCodeAdd(false, sqlTran, sqlConnectionLocal);
                    // Only the first row's state is inspected. An empty table throws here, which
                    // leads to the rollback and a false result.
                    DataRow dr = Dt.Rows[0];

                    switch (dr.RowState)
                    {
                        case DataRowState.Added: //新增
                            // The range is written first so that its RowID is filled in before the
                            // invoice rows copy it as CodeAreaRowID.
                            dal.UpdateInvoiceCodeAddDetails(Dt);
                            DataSetBalanceInvoiceHK dsInvoiceInfo = new DataSetBalanceInvoiceHK();
                            // For example, start 1001 and end 1003 give three invoice rows with
                            // codes 1001, 1002 and 1003, each with IsUse "A" and the range's
                            // IType. A value outside the Int32 range throws, which rolls back and
                            // returns false.
                            int startCode = Convert.ToInt32(dr["InvoiceStartCode"]);
                            int endCode = Convert.ToInt32(dr["InvoiceEndCode"]);
                            // If the start is greater than the end, no invoice rows are created,
                            // and an empty table is passed on below.
                            for (int code = startCode; code <= endCode; code++)
                            {
                                DataRow drInvoice = dsInvoiceInfo.T_Balance_InvoiceInfo.NewRow();
                                drInvoice["CodeAreaRowID"] = dr["RowID"];
                                drInvoice["InvoiceCode"] = code;
                                drInvoice["IsUse"] = "A";
                                drInvoice["IType"] = dr["IType"];
                                dsInvoiceInfo.T_Balance_InvoiceInfo.Rows.Add(drInvoice);
                            }
                            dal.UpdateInvoiceCodeDetails(dsInvoiceInfo.T_Balance_InvoiceInfo);
                            break;
                        // A deleted range only runs the range delete procedure. No invoice rows
                        // are written here.
                        case DataRowState.Deleted:  //删除
                            dal.UpdateInvoiceCodeAddDetails(Dt);
                            break;
                        // A modified row writes nothing, but the empty transaction is still
                        // committed and true is returned.
                        case DataRowState.Modified: //修改
                            break;
                    }

                    sqlTran.Commit();
                }
            }
            catch (Exception)
            {
                // A SqlTransaction's Connection becomes null once it has committed or rolled back,
                // so this check skips rolling back a transaction that has already finished.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                return false;
            }
            finally
            {
                // Disposing the connection closes it whether the method succeeded or failed.
                if (sqlConnectionLocal != null) sqlConnectionLocal.Dispose();
            }

            return true;
        }

    }
}
