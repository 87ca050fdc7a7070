/*
 * Saves a charge statement made of one header record and its detail rows in a single transaction.
 * insertCostRecAbleBill inserts the header through a transaction-bound instance of this class and
 * reads back the bill number the insert procedure returns. It stamps that number on every detail
 * row and hands the details to DALCostRecAbleBillDetail on the same transaction. Stored-procedure
 * parameters are supplied by the AddCommandParam override, with each source column named after its
 * parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    public class DALCostRecAbleBill : CommonClass
    {
        public DALCostRecAbleBill()
        {

        }

        public DALCostRecAbleBill(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        /// <summary>
        /// Returns the new bill number, or an empty string when the detail insert reports false.
        /// Any exception is rethrown after the rollback.
        /// </summary>
        public string insertCostRecAbleBill(DataSet crab)
        {
            //获得对帐单的主单号码
            SqlTransaction sqlTran = null;
            SqlConnection sqlConnectionLocal = null;
            string TruckBalanceOperationRowID = "";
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
                    //插入收费对帐单主记录
                    TruckBalanceOperationRowID = new DALCostRecAbleBill(false, sqlTran, sqlConnectionLocal).UpdateCostRecAbleBill_GetBillNo(crab.Tables["T_CostRecAbleBill"]);

                    //处理空字符的情况
                    if (TruckBalanceOperationRowID == "") throw new Exception("保存失败，未取得对帐单号。");

                    // Each detail row receives the header's bill number before the detail insert
                    // runs.
                    foreach (DataRow dr in crab.Tables["V_ReceivableTransportInformation"].Rows)
                    {
                        dr["BillNO"] = TruckBalanceOperationRowID;

                        // SetAdded only works on an Unchanged row, so AcceptChanges comes first.
                        // Together they force every row into the Added state, and the detail
                        // insert then treats each row as new.
                        dr.AcceptChanges();
                        dr.SetAdded();
                    }
                    //插入收费对帐单详细记录
                    bool flag = (new DALCostRecAbleBillDetail(false, sqlTran, sqlConnectionLocal)).UpdateCostRecAbleBillDetail_ADD(crab.Tables["V_ReceivableTransportInformation"]);

                    sqlTran.Commit();

                    // The commit has already run at this point, so a false result only changes the
                    // returned value to an empty string.
                    if (!flag)
                    {
                        TruckBalanceOperationRowID = "";
                    }
                }
            }
            catch (Exception ex)
            {
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                throw ex;
            }
            finally
            {
                if (sqlConnectionLocal != null) sqlConnectionLocal.Dispose();
            }

            return TruckBalanceOperationRowID;

        }

        /// <summary>
        /// Inserts the header rows with the insert procedure only, then reads BillNo from the first
        /// row. It returns an empty string if DBUpdate returns false.
        /// </summary>
        public string UpdateCostRecAbleBill_GetBillNo(DataTable dt)
        {
            string billNO = "";


            if (DBUpdate(dt, InitSqlSPCommand("P_CostRecAbleBill_ADD", SqlCommandOptEnum.InsertOpt), null, null))
            {

                billNO = dt.Rows[0]["BillNo"].ToString();

            }
            return billNO;
        }

        public bool UpdateCostRecAbleBill_ADD(DataTable dt)
        {

            // Unlike the method above, this also passes update and delete commands. The update
            // command uses an empty procedure name, and AddParameter_Update adds nothing to it.
            return DBUpdate(
                dt,
                InitSqlSPCommand("P_CostRecAbleBill_ADD", SqlCommandOptEnum.InsertOpt),
                InitSqlSPCommand("", SqlCommandOptEnum.UpdateOpt),
                InitSqlSPCommand("P_CostRecAbleBill_Delete", SqlCommandOptEnum.DeleteOpt)
                );
        }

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
        /// 新增用
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection spc = objSqlCommand.Parameters;
            SqlParameter[] spUpdate = {
					new SqlParameter("@BillNO",SqlDbType.VarChar,20),
			        new SqlParameter("@TheirRange",SqlDbType.VarChar,20),
			        new SqlParameter("@CustCode",SqlDbType.VarChar,10),
			        new SqlParameter("@CustName",SqlDbType.VarChar,60),
			        new SqlParameter("@ServiceTypeCode",SqlDbType.VarChar,10),
					new SqlParameter("@ServiceTypeName",SqlDbType.VarChar,20),
                    new SqlParameter("@Remark",SqlDbType.VarChar,1000),
			        new SqlParameter("@Recorder",SqlDbType.VarChar,20),
                    new SqlParameter("@Operation_Company_Code",SqlDbType.VarChar,20),
                    new SqlParameter("@Sys_Company_Code",SqlDbType.VarChar,20)				
                                  };
            spc.AddRange(spUpdate);
            // BillNo is an output parameter, which is how the generated bill number comes back for
            // UpdateCostRecAbleBill_GetBillNo to read.
            spc["@BillNo"].Direction = ParameterDirection.Output;
            // Each source column is the parameter name without its "@" sign, so "@CustName" binds
            // to the CustName column. The table must therefore contain a column for every
            // parameter listed above.
            for (int i = 0; i < spUpdate.Length; i++)
            {
                string sDataName = spUpdate[i].ParameterName.ToString();
                spc[sDataName].SourceColumn = sDataName.Replace("@", "");
            }
        }

        /// <summary>
        /// 更新用
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {

        }

        /// <summary>
        /// 删除用
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            // Deletes are keyed by BillNO alone.
            SqlParameterCollection spc = objSqlCommand.Parameters;
            spc.Add(new SqlParameter("@BillNO", DbType.AnsiString));
            spc["@BillNO"].SourceColumn = "BillNO";
        }
    }
}
