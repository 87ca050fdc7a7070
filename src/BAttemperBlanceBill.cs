/*
 * Reads and writes settlement data for dispatched vehicles in SQL Server. The read methods build
 * SqlCommands, fetch result sets under set table names so DataSet.Merge places the rows in
 * matching tables, and return the filled DataSet. The write methods push changed DataTable rows to
 * stored procedures. One does this through its own SqlDataAdapter. The other goes through the
 * inherited DBUpdate, with insert, update and delete commands whose parameters AddCommandParam
 * binds to row columns by name. Both update methods return null on success and hand back the input
 * DataSet on failure, so callers test the result for null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    /// Query and update helpers such as SelectDataSet, ExecuteDataSet, DBUpdate and
    /// InitSqlSPCommand come from CommonClass, and AddCommandParam overrides its member of that
    /// name.
    /// </summary>
    public class BAttemperBlanceBill : CommonClass
    {
        private SQLHelper DALL = new SQLHelper();

        /// <summary>
        /// Loads driver extra charges, additive charges and unusual-situation rows for one dispatch
        /// code into a new typed DataSet, with one query per table. All three queries take the same
        /// code. IN with a single parameter compares the column to the whole string, so 'A01'
        /// matches only rows whose code is exactly 'A01'. A null code is sent as an empty string,
        /// which matches only rows with an empty code.
        /// </summary>
        public MODEL.DataSetAttemperVehicleMain SelectDriverAnotherCharge(string attemperVehicleCode)
        {
            MODEL.DataSetAttemperVehicleMain ds = new MODEL.DataSetAttemperVehicleMain();
            try
            {
                //获取司机另外费用
                string strSqlDriverAnother = @"SELECT * FROM T_attemperDriverAnotherCharge WHERE AttemperVehicleCode IN(@AttemperVehicleCode)";
                SqlCommand spSelectDriverAnother = new SqlCommand(strSqlDriverAnother);
                spSelectDriverAnother.Parameters.Add("@AttemperVehicleCode", SqlDbType.VarChar).Value = attemperVehicleCode ?? "";
                ds.T_attemperDriverAnotherCharge.Clear();
                // The typed table's name is passed along with the query so that Merge can match
                // the fetched table to T_attemperDriverAnotherCharge by name instead of adding a
                // separate table. The next two queries follow the same pattern.
                ds.Merge(this.SelectDataSet(spSelectDriverAnother, new string[] { ds.T_attemperDriverAnotherCharge.TableName }));

                //获取附加费
                string strSqlAdditiveCharge = @"SELECT * FROM T_attemperVehicleAdditiveCharge WHERE AttemperVehicleCode IN(@AttemperVehicleCode)";
                SqlCommand spSelectAdditiveCharge = new SqlCommand(strSqlAdditiveCharge);
                spSelectAdditiveCharge.Parameters.Add("@AttemperVehicleCode", SqlDbType.VarChar).Value = attemperVehicleCode ?? "";
                ds.T_attemperVehicleAdditiveCharge.Clear();
                ds.Merge(this.SelectDataSet(spSelectAdditiveCharge, new string[] { ds.T_attemperVehicleAdditiveCharge.TableName }));

                //6.	查询异常情况.
                string strSqlAttemperVehicleUnusual = @"SELECT * FROM T_attemperVehicleUnusual WHERE AttemperVehicleCode IN(@AttemperVehicleCode)";
                SqlCommand spSelectAttemperVehicleUnusual = new SqlCommand(strSqlAttemperVehicleUnusual);
                spSelectAttemperVehicleUnusual.Parameters.Add("@AttemperVehicleCode", SqlDbType.VarChar).Value = attemperVehicleCode ?? "";
                ds.T_attemperVehicleUnusual.Clear();
                ds.Merge(this.SelectDataSet(spSelectAttemperVehicleUnusual, new string[] { ds.T_attemperVehicleUnusual.TableName }));
            }
            catch (Exception ex)
            { throw ex; }
            return ds;
        }

        /// <summary>
        /// 查询账目成本 的返回DataSet
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectVehicleMgrFeeSummary(MODEL.PublicControl.InputSelectParameter parameter)
        {

            DataSet dsReturn = new DataSet();
            try
            {


                // The caller's StrSqlSelectCondition is inserted verbatim after WHERE 1=1 inside
                // the subquery, so it must be empty or begin with AND. For example, ' AND
                // SomeColumn = 1' narrows which credit-fee RowIDs select detail rows from
                // V_CreditFeeDetails, and an empty string returns the details of every credit-fee
                // record.
                string strSqlCond = string.Format(@"SELECT * FROM V_CreditFeeDetails 
WHERE FartherRowID IN(SELECT RowID FROM T_Balance_CancelAfterCerification_CreditFee WHERE 1=1 {0})", parameter.StrSqlSelectCondition);
                SqlCommand spSelectSummary = new SqlCommand(strSqlCond);
                // The rows come back in a table named
                // T_Balance_CancelAfterCerification_CreditFeeDetails, and callers must use that
                // name to find them in dsReturn.
                dsReturn.Merge(this.ExecuteDataSet(strSqlCond, "T_Balance_CancelAfterCerification_CreditFeeDetails"));

            }
            catch (Exception ex)
            {
                throw ex;
            }



            return dsReturn;
        }


        /// <summary>
        /// 查找个税
        /// </summary>
        public DataSet SelectPersonalIncomeTax(decimal incomeWithoutTax)
        {
            // Runs P_SelcetPersonalIncomeTax with the pre-tax income and returns its result in a
            // table named PersonalIncomeTax. There is no try block, so database errors reach the
            // caller.
            SqlCommand spSelectPersonalTax = new SqlCommand("P_SelcetPersonalIncomeTax");
            spSelectPersonalTax.CommandType = CommandType.StoredProcedure;

            spSelectPersonalTax.Parameters.AddWithValue("@IncomeWithoutTax", incomeWithoutTax);

            DataSet retDs = new DataSet();
            retDs.Merge(this.SelectDataSet(spSelectPersonalTax, new string[] { "PersonalIncomeTax" }));

            return retDs;
        }


        /// <summary>
        /// 提前付款登记簿，保存配板日期，起运日期，指定到车日期
        /// </summary>
        public DataSet UpdateMeetClearing_Sum_Date(DataSet ds)
        {
            // Writes the billing, actual freight and expected dates of the rows in the first table
            // of ds through P_UpdateMeetClearing_Sum_Date, on a connection opened here and closed
            // in finally. It returns null when at least one row was updated. It returns ds when
            // nothing was updated or when an exception occurs after the connection opens, and that
            // exception is not passed on.
            SqlConnection sqlConnect = new SqlConnection(SQLHelper.SQLConnectionString);
            sqlConnect.Open();
            try
            {
                SqlCommand sqlComandUpdate = new SqlCommand();
                sqlComandUpdate.Connection = sqlConnect;
                sqlComandUpdate.CommandText = "P_UpdateMeetClearing_Sum_Date";
                sqlComandUpdate.CommandType = CommandType.StoredProcedure;
                sqlComandUpdate.Parameters.AddWithValue("@RowID", DbType.AnsiString);
                // SourceColumn makes the adapter read each modified row's colRowsID value into
                // @RowID. The date parameters below map to their col-prefixed columns the same
                // way, so the table's column names must match these strings.
                sqlComandUpdate.Parameters["@RowID"].SourceColumn = "colRowsID";
                sqlComandUpdate.Parameters.AddWithValue("@BillingDate", DbType.DateTime);
                sqlComandUpdate.Parameters["@BillingDate"].SourceColumn = "colBillingDate";
                sqlComandUpdate.Parameters.AddWithValue("@ActualFreightDate", DbType.DateTime);
                sqlComandUpdate.Parameters["@ActualFreightDate"].SourceColumn = "colActualFreightDate";
                sqlComandUpdate.Parameters.AddWithValue("@ExpectedDate", DbType.DateTime);
                sqlComandUpdate.Parameters["@ExpectedDate"].SourceColumn = "colExpectedDate";

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.UpdateCommand = sqlComandUpdate;
                // SqlDataAdapter.Update runs UpdateCommand once for each row in the Modified state
                // and skips unchanged rows. A table with no edits therefore returns 0 and takes
                // the failure path. Added or Deleted rows need insert or delete commands, which
                // are not set, so Update throws and the method returns ds.
                if (sda.Update(ds.Tables[0]) < 1)
                {
                    throw new Exception("EX0_HT0021:更新操作失败！");
                }

            }
            catch (Exception ex)
            {
                return ds;
            }
            finally { sqlConnect.Close(); }
            // This line is reached only after at least one row was updated, and null tells the
            // caller the update succeeded.
            return null;
        }


        public bool UpdateMeetClearingSumInfo(DataTable dt)
        {
            // DBUpdate from CommonClass receives the table and three stored-procedure commands,
            // one for each row operation. Its bool result is returned unchanged, and
            // UpdateMeetClearingSum commits or rolls back based on it.
            return DBUpdate(
                                dt,
                                InitSqlSPCommand("P_MeetClearing_Sum_ADD", SqlCommandOptEnum.InsertOpt),
                                InitSqlSPCommand("P_MeetClearing_Sum_Update", SqlCommandOptEnum.UpdateOpt),
                                InitSqlSPCommand("P_MeetClearing_Sum_Delete", SqlCommandOptEnum.DeleteOpt));
        }


        /// <summary>
        /// Chooses the parameter set for a command by operation. An optType outside the three cases
        /// leaves the command with no parameters.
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

            // Binds only @RowID, taken from each row's RowID column.
            SqlParameterCollection sqlParaUpdate = sqlComandDelete.Parameters;
            sqlParaUpdate.Add(new SqlParameter("@RowID", DbType.Decimal));
            sqlParaUpdate["@RowID"].SourceColumn = "RowID";
        }

        /// <summary>
        /// 绑定插入参数
        /// </summary>
        /// <param name="sqlComandInsert"></param>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // Binds every settlement field except RowID, and each parameter reads the DataRow
            // column of the same name. Renaming either a column or its parameter string breaks
            // that mapping for inserts.
            SqlParameterCollection sqlParaInsert = sqlComandInsert.Parameters;

            sqlParaInsert.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            sqlParaInsert["@PaymentCompany"].SourceColumn = "PaymentCompany";
            sqlParaInsert.Add(new SqlParameter("@BillOwner", DbType.AnsiString));
            sqlParaInsert["@BillOwner"].SourceColumn = "BillOwner";
            sqlParaInsert.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            sqlParaInsert["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            sqlParaInsert.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            sqlParaInsert["@CarNum"].SourceColumn = "CarNum";
            sqlParaInsert.Add(new SqlParameter("@CarType", DbType.AnsiString));
            sqlParaInsert["@CarType"].SourceColumn = "CarType";
            sqlParaInsert.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            sqlParaInsert["@AttributionDate"].SourceColumn = "AttributionDate";
            sqlParaInsert.Add(new SqlParameter("@BusinessValue", DbType.Decimal));
            sqlParaInsert["@BusinessValue"].SourceColumn = "BusinessValue";
            sqlParaInsert.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            sqlParaInsert["@YingfaCommission"].SourceColumn = "YingfaCommission";
            sqlParaInsert.Add(new SqlParameter("@Pension", DbType.Decimal));
            sqlParaInsert["@Pension"].SourceColumn = "Pension";
            sqlParaInsert.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            sqlParaInsert["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            sqlParaInsert.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            sqlParaInsert["@PersonalTax"].SourceColumn = "PersonalTax";
            sqlParaInsert.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            sqlParaInsert["@OtherValue"].SourceColumn = "OtherValue";
            sqlParaInsert.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            sqlParaInsert["@ActualCommission"].SourceColumn = "ActualCommission";
            sqlParaInsert.Add(new SqlParameter("@MeetReimbursement", DbType.Decimal));
            sqlParaInsert["@MeetReimbursement"].SourceColumn = "MeetReimbursement";
            sqlParaInsert.Add(new SqlParameter("@ChargebackValue", DbType.Decimal));
            sqlParaInsert["@ChargebackValue"].SourceColumn = "ChargebackValue";
            sqlParaInsert.Add(new SqlParameter("@ActualReimbursement", DbType.Decimal));
            sqlParaInsert["@ActualReimbursement"].SourceColumn = "ActualReimbursement";
            sqlParaInsert.Add(new SqlParameter("@BillingDate", DbType.DateTime));
            sqlParaInsert["@BillingDate"].SourceColumn = "BillingDate";
            sqlParaInsert.Add(new SqlParameter("@ActualFreightDate", DbType.DateTime));
            sqlParaInsert["@ActualFreightDate"].SourceColumn = "ActualFreightDate";
            sqlParaInsert.Add(new SqlParameter("@ExpectedDate", DbType.DateTime));
            sqlParaInsert["@ExpectedDate"].SourceColumn = "ExpectedDate";
            sqlParaInsert.Add(new SqlParameter("@PostsVotesAllValue", DbType.Decimal));
            sqlParaInsert["@PostsVotesAllValue"].SourceColumn = "PostsVotesAllValue";
            sqlParaInsert.Add(new SqlParameter("@ProvidedPostsNum", DbType.Decimal));
            sqlParaInsert["@ProvidedPostsNum"].SourceColumn = "ProvidedPostsNum";
            sqlParaInsert.Add(new SqlParameter("@EmptyPostsNum", DbType.Decimal));
            sqlParaInsert["@EmptyPostsNum"].SourceColumn = "EmptyPostsNum";
            sqlParaInsert.Add(new SqlParameter("@BillCheckDate", DbType.DateTime));
            sqlParaInsert["@BillCheckDate"].SourceColumn = "BillCheckDate";
            sqlParaInsert.Add(new SqlParameter("@ACSingleDate", DbType.DateTime));
            sqlParaInsert["@ACSingleDate"].SourceColumn = "ACSingleDate";

        }

        /// <summary>
        /// 绑定更新参数
        /// </summary>
        /// <param name="sqlComandUpdate"></param>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            // Uses the same bindings as the insert set plus @RowID, read from the row's RowID
            // column, so rows being updated must carry their RowID.
            SqlParameterCollection sqlParaUpdate = sqlComandUpdate.Parameters;

            sqlParaUpdate.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            sqlParaUpdate["@PaymentCompany"].SourceColumn = "PaymentCompany";
            sqlParaUpdate.Add(new SqlParameter("@RowID", DbType.Decimal));
            sqlParaUpdate["@RowID"].SourceColumn = "RowID";
            sqlParaUpdate.Add(new SqlParameter("@BillOwner", DbType.AnsiString));
            sqlParaUpdate["@BillOwner"].SourceColumn = "BillOwner";
            sqlParaUpdate.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            sqlParaUpdate["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            sqlParaUpdate.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            sqlParaUpdate["@CarNum"].SourceColumn = "CarNum";
            sqlParaUpdate.Add(new SqlParameter("@CarType", DbType.AnsiString));
            sqlParaUpdate["@CarType"].SourceColumn = "CarType";
            sqlParaUpdate.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            sqlParaUpdate["@AttributionDate"].SourceColumn = "AttributionDate";
            sqlParaUpdate.Add(new SqlParameter("@BusinessValue", DbType.Decimal));
            sqlParaUpdate["@BusinessValue"].SourceColumn = "BusinessValue";
            sqlParaUpdate.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            sqlParaUpdate["@YingfaCommission"].SourceColumn = "YingfaCommission";
            sqlParaUpdate.Add(new SqlParameter("@Pension", DbType.Decimal));
            sqlParaUpdate["@Pension"].SourceColumn = "Pension";
            sqlParaUpdate.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            sqlParaUpdate["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            sqlParaUpdate.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            sqlParaUpdate["@PersonalTax"].SourceColumn = "PersonalTax";
            sqlParaUpdate.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            sqlParaUpdate["@OtherValue"].SourceColumn = "OtherValue";
            sqlParaUpdate.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            sqlParaUpdate["@ActualCommission"].SourceColumn = "ActualCommission";
            sqlParaUpdate.Add(new SqlParameter("@MeetReimbursement", DbType.Decimal));
            sqlParaUpdate["@MeetReimbursement"].SourceColumn = "MeetReimbursement";
            sqlParaUpdate.Add(new SqlParameter("@ChargebackValue", DbType.Decimal));
            sqlParaUpdate["@ChargebackValue"].SourceColumn = "ChargebackValue";
            sqlParaUpdate.Add(new SqlParameter("@ActualReimbursement", DbType.Decimal));
            sqlParaUpdate["@ActualReimbursement"].SourceColumn = "ActualReimbursement";
            sqlParaUpdate.Add(new SqlParameter("@BillingDate", DbType.DateTime));
            sqlParaUpdate["@BillingDate"].SourceColumn = "BillingDate";
            sqlParaUpdate.Add(new SqlParameter("@ActualFreightDate", DbType.DateTime));
            sqlParaUpdate["@ActualFreightDate"].SourceColumn = "ActualFreightDate";
            sqlParaUpdate.Add(new SqlParameter("@ExpectedDate", DbType.DateTime));
            sqlParaUpdate["@ExpectedDate"].SourceColumn = "ExpectedDate";
            sqlParaUpdate.Add(new SqlParameter("@PostsVotesAllValue", DbType.Decimal));
            sqlParaUpdate["@PostsVotesAllValue"].SourceColumn = "PostsVotesAllValue";
            sqlParaUpdate.Add(new SqlParameter("@ProvidedPostsNum", DbType.Decimal));
            sqlParaUpdate["@ProvidedPostsNum"].SourceColumn = "ProvidedPostsNum";
            sqlParaUpdate.Add(new SqlParameter("@EmptyPostsNum", DbType.Decimal));
            sqlParaUpdate["@EmptyPostsNum"].SourceColumn = "EmptyPostsNum";
            sqlParaUpdate.Add(new SqlParameter("@BillCheckDate", DbType.DateTime));
            sqlParaUpdate["@BillCheckDate"].SourceColumn = "BillCheckDate";
            sqlParaUpdate.Add(new SqlParameter("@ACSingleDate", DbType.DateTime));
            sqlParaUpdate["@ACSingleDate"].SourceColumn = "ACSingleDate";
        }

        /// <summary>
        /// 考核费,罚款费,其他,货损扣款费更新
        /// </summary>
        /// <param name="dsCIQBill"></param>
        /// <returns></returns>
        public DataSet UpdateMeetClearingSum(MODEL.DataSet_MeetClearing_Sum dsCIQBill)
        {
            // Opens a connection and a transaction, runs UpdateMeetClearingSumInfo on the
            // T_MeetClearing_Sum table, then commits if that call returns true and rolls back
            // otherwise. It returns null after a commit. It returns dsCIQBill on a false result or
            // on any exception, without passing the exception on. The connection is closed in
            // finally on every path.
            SqlTransaction sqlTran = null;
            SqlConnection sqlConnectionLocal = null;
            string returnRowIDs = "";
            try
            {
                sqlConnectionLocal = new SqlConnection(SQLHelper.SQLConnectionString);
                // A newly constructed SqlConnection starts Closed, so this branch always opens it.
                if (sqlConnectionLocal.State != ConnectionState.Open)
                {
                    sqlConnectionLocal.Open();
                }
                sqlTran = sqlConnectionLocal.BeginTransaction();
                // The using block disposes the transaction when it ends, including after the early
                // return on the rollback path.
                using (sqlTran)
                {
                    if (UpdateMeetClearingSumInfo(dsCIQBill.T_MeetClearing_Sum))
                    {
                        sqlTran.Commit();
                    }
                    else
                    {
                        sqlTran.Rollback();
                        return dsCIQBill;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // SqlTransaction.Connection becomes null once the transaction is committed, rolled
                // back or disposed. This check keeps Rollback from being called on a finished
                // transaction, which would throw again inside the catch.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                return dsCIQBill;
            }
            finally { if (sqlConnectionLocal != null) sqlConnectionLocal.Close(); }
        }
    }
}
