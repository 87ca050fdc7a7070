/*
 * Reads and updates operating-cost data for Hong Kong vehicles through the ExecuteDataSet,
 * ExecuteNonQuery and DBUpdate helpers. The two read methods follow the same path: they query a
 * vehicle view and then query V_OperationCostMoney for exactly the vehicle codes found. They copy
 * each vehicle into the typed DataSetOperatingCost_HK table and add place-based surcharges to
 * BalanceTransCharge. They also pivot every fee code into its own decimal column and add fees to
 * per-currency totals. A lookup method returns balance items for one truck type, and two write
 * methods send rows to stored procedures: one audits inside a transaction and one updates fees row
 * by row. No state is kept between calls, and columns added during a read exist only in the
 * DataSet that call returns.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using MODEL.PublicControl;

namespace DAL
{
   /// <summary>
   /// Has no fields; each method builds its own DataSet, connection or command per call, so calls
   /// share nothing.
   /// </summary>
   public class DALNationalCarOperatingCost_HK : CommonClass
    {
        /// <summary>
        /// Returns a typed DataSet whose v_T_attemperVehicleMain_HK table has one row per vehicle
        /// row read. Each row carries the copied columns, an adjusted BalanceTransCharge, one
        /// Charge or OtherCharge column per fee code, and totals per currency. Two queries run:
        /// vehicles first, then only their fees, and the join is done in memory. parameter must not
        /// be null, because StrSqlSelectCondition is read without a check.
        /// </summary>
        public DataSet SelectBalanceOperationCostScatterHK(SelectPaginationParameter parameter)
        {
            DataSetOperatingCost_HK ds = new DataSetOperatingCost_HK();
            try
            {
                DataSet ds1 = new DataSet();

                // The 'where 1=1 ' lets StrSqlSelectCondition be appended unchanged, so it must
                // begin with a connector such as ' and ...'; a null condition leaves the filter
                // out and returns every row of the view.
                string vehiclestr = "select * from v_T_attemperVehicleMain_HK where 1=1 ";
                if (parameter.StrSqlSelectCondition!=null)
                {
                    vehiclestr += parameter.StrSqlSelectCondition;
                }
                // Output rows are added in read order, so this sort also orders the returned table
                // by AttemperVehicleCode.
                vehiclestr += " order by AttemperVehicleCode";

                // Loaded into the untyped ds1 under the view's name, which both loops below use to
                // find the table.
                ds1.Merge(ExecuteDataSet(vehiclestr, "v_T_attemperVehicleMain_HK"));

                // The list opens with an empty literal so the IN clause stays valid with no
                // vehicles: 'in('')' matches only an empty code. Every cost row also gets ToExcel
                // = 'Y' from the literal column placed before the view's own columns.
                string costsqlstr = " select 'Y'as ToExcel,* from V_OperationCostMoney  where 1=1 and  AttemperVehicleCode in(''";
                foreach (DataRow vrow in ds1.Tables["v_T_attemperVehicleMain_HK"].Rows)
                {
                    // Null codes are skipped, and a code already quoted in the list is not added
                    // twice; embedded quotes are doubled, so a code O'K is sent as 'O''K'.
                    if (!(vrow["AttemperVehicleCode"].Equals(DBNull.Value))&& !costsqlstr.Contains("'" + vrow["AttemperVehicleCode"] + "'"))
                    {
                        costsqlstr += ",'" + vrow["AttemperVehicleCode"].ToString().Replace("'", "''") + "'";
                    }
                }
                costsqlstr += ")";
                ds1.Merge(ExecuteDataSet(costsqlstr, "V_OperationCostMoney"));


                // Second pass over the same vehicle rows, now with all their cost rows held in
                // ds1.
                foreach (DataRow vrow in ds1.Tables["v_T_attemperVehicleMain_HK"].Rows)
                {
                   // NewRow returns a detached row with the typed table's current columns; it is
                   // attached only after its fees are summed.
                   DataRow newrow = ds.v_T_attemperVehicleMain_HK.NewRow();
                    #region 赋值
                    newrow["TrafficCompanyName"] = vrow["TrafficCompanyName"];
                    newrow["IsCityDisp"] = vrow["IsCityDisp"];
                    newrow["SumGrossWeight"] = vrow["SumGrossWeight"];
                    newrow["SumVolume"] = vrow["SumVolume"];
                    newrow["SumExpensesWeight"] = vrow["SumExpensesWeight"];
                    newrow["OperationType"] = vrow["OperationType"];
                    newrow["DingCheRemark"] = vrow["DingCheRemark"];
                    newrow["VehicleModel"] = vrow["VehicleModel"];
                    newrow["DispatchingCode"] = vrow["DispatchingCode"];
                    newrow["FirstDispatchingCode"] = vrow["FirstDispatchingCode"];
                    newrow["AttemperType"] = vrow["AttemperType"];
                    newrow["AttemperFirstAttemCode"] = vrow["AttemperFirstAttemCode"];
                    newrow["TransType"] = vrow["TransType"];
                    newrow["IsHighWay"] = vrow["IsHighWay"];
                    newrow["IsGoFreeway"] = vrow["IsGoFreeway"];
                    newrow["FirstCarNumber"] = vrow["FirstCarNumber"];
                    newrow["SecondCarNumber"] = vrow["SecondCarNumber"];
                    newrow["HelpCarNumber"] = vrow["HelpCarNumber"];
                    newrow["HelpCharge"] = vrow["HelpCharge"];
                    newrow["VehicleManageType"] = vrow["VehicleManageType"];
                    newrow["BalanceCarTpye"] = vrow["BalanceCarTpye"];
                    newrow["CarTpye"] = vrow["CarTpye"];
                    newrow["TransportCompanyCode"] = vrow["TransportCompanyCode"];
                    newrow["TransportCompanyName"] = vrow["TransportCompanyName"];
                    newrow["TranRegCompany_Code"] = vrow["TranRegCompany_Code"];
                    newrow["TranReg_CompanyName"] = vrow["TranReg_CompanyName"];
                    newrow["TranOwner"] = vrow["TranOwner"];
                    newrow["GpsisOk"] = vrow["GpsisOk"];
                    newrow["ContainerNumber"] = vrow["ContainerNumber"];
                    newrow["Driver"] = vrow["Driver"];
                    newrow["DriverTEL"] = vrow["DriverTEL"];
                    newrow["ComputeVehicleDate"] = vrow["ComputeVehicleDate"];
                    newrow["ArrivedTime"] = vrow["ArrivedTime"];
                    newrow["FinishDate"] = vrow["FinishDate"];
                    newrow["FinishType"] = vrow["FinishType"];
                    newrow["PricesType"] = vrow["PricesType"];
                    newrow["SettlementType"] = vrow["SettlementType"];
                    newrow["TransCharge"] = vrow["TransCharge"];
                    newrow["TransAdditiveCharge"] = vrow["TransAdditiveCharge"];
                    newrow["TransAdditiveReason"] = vrow["TransAdditiveReason"];
                    newrow["TransUnusualCharge"] = vrow["TransUnusualCharge"];
                    newrow["TransUnusualReason"] = vrow["TransUnusualReason"];
                    newrow["DriverAnotherCharge"] = vrow["DriverAnotherCharge"];
                    newrow["DriverAnotherReason"] = vrow["DriverAnotherReason"];
                    newrow["BalaceTransCharge"] = vrow["BalaceTransCharge"];
                    newrow["LoanSeparateScale"] = vrow["LoanSeparateScale"];
                    newrow["DriverLoanRate"] = vrow["DriverLoanRate"];
                    newrow["DriverLoanReason"] = vrow["DriverLoanReason"];
                    newrow["BalanceCharge"] = vrow["BalanceCharge"];
                    newrow["Currency"] = vrow["Currency"];
                    newrow["Rate"] = vrow["Rate"];
                    newrow["BalanceChargeRMB"] = vrow["BalanceChargeRMB"];
                    newrow["AttemCost"] = vrow["AttemCost"];
                    newrow["AttemCostReason"] = vrow["AttemCostReason"];
                    newrow["DiaoDuRemark"] = vrow["DiaoDuRemark"];
                    newrow["IsAuditing"] = vrow["IsAuditing"];
                    newrow["Auditor"] = vrow["Auditor"];
                    newrow["AuditingDate"] = vrow["AuditingDate"];
                    newrow["ModifyDate"] = vrow["ModifyDate"];
                    newrow["RecordDate"] = vrow["RecordDate"];
                    newrow["Modifier"] = vrow["Modifier"];
                    newrow["Recorder"] = vrow["Recorder"];
                    newrow["Sys_Company_Code"] = vrow["Sys_Company_Code"];
                    newrow["Operation_Company_Code"] = vrow["Operation_Company_Code"];
                    newrow["CheckMan"] = vrow["CheckMan"];
                    newrow["CheckDate"] = vrow["CheckDate"];
                    newrow["BlanceCheck"] = vrow["BlanceCheck"];
                    newrow["BlanceMan"] = vrow["BlanceMan"];
                    newrow["BlanceDate"] = vrow["BlanceDate"];
                    newrow["WayB_AccountFlag"] = vrow["WayB_AccountFlag"];
                    newrow["WayB_AccountDate"] = vrow["WayB_AccountDate"];
                    newrow["WayB_AccountMan"] = vrow["WayB_AccountMan"];
                    newrow["WayB_AccountNo"] = vrow["WayB_AccountNo"];
                    newrow["beginCityCode"] = vrow["beginCityCode"];
                    newrow["beginCity"] = vrow["beginCity"];
                    newrow["transferCityCode"] = vrow["transferCityCode"];
                    newrow["transferCity"] = vrow["transferCity"];
                    newrow["endcityCode"] = vrow["endcityCode"];
                    newrow["endcity"] = vrow["endcity"];
                    newrow["StartAreaCode"] = vrow["StartAreaCode"];
                    newrow["StartPlaceName"] = vrow["StartPlaceName"];
                    newrow["TransferAreaCode"] = vrow["TransferAreaCode"];
                    newrow["TransferPlaceName"] = vrow["TransferPlaceName"];
                    newrow["EndAreaCode"] = vrow["EndAreaCode"];
                    newrow["EndPlaceName"] = vrow["EndPlaceName"];
                    newrow["BillRate"] = vrow["BillRate"];
                    newrow["BillCurrecy"] = vrow["BillCurrecy"];
                    newrow["Bill_Charge"] = vrow["Bill_Charge"];
                    newrow["LoanFeeAuditor"] = vrow["LoanFeeAuditor"];
                    newrow["LoanFeeAuditingDate"] = vrow["LoanFeeAuditingDate"];
                    newrow["LoanFeeAuditor_ren"] = vrow["LoanFeeAuditor_ren"];
                    newrow["titiflag"] = vrow["titiflag"];
                    newrow["PriceAccount"] = vrow["PriceAccount"];
                    newrow["OutputValue"] = vrow["OutputValue"];
                    newrow["Vehicle_Kind"] = vrow["Vehicle_Kind"];
                    newrow["AttemperVehicleCode"] = vrow["AttemperVehicleCode"];
                    newrow["WayB_AccountMan"] = vrow["WayB_AccountMan"];

                    // Place-name surcharge, matched on either end of the trip. The airport name
                    // adds 150; otherwise the dock name adds 50, so an airport-to-dock trip gets
                    // only 150. Convert.ToDecimal throws on a DBNull BalanceTransCharge in the two
                    // surcharge branches, while the plain branch copies DBNull as is.
                    if (vrow["StartPlaceName"].ToString() == "香港机场" || vrow["EndPlaceName"].ToString() == "香港机场")
                    {
                        newrow["BalanceTransCharge"] = Convert.ToDecimal(vrow["BalanceTransCharge"]) + 150;
                    }
                    else if (vrow["StartPlaceName"].ToString() == "香港码头" || vrow["EndPlaceName"].ToString() == "香港码头")
                    {
                        newrow["BalanceTransCharge"] = Convert.ToDecimal(vrow["BalanceTransCharge"]) + 50;
                    }
                    else
                    {
                        newrow["BalanceTransCharge"] = vrow["BalanceTransCharge"];
                    }

                    // A second surcharge stacks on the first. When ComputeVehicleDate parses and
                    // is on or after the cutoff in the code, and either area code is "XKY", 50
                    // more is added to the already adjusted value. Example: base 1000, airport
                    // start, XKY end, qualifying date gives 1150, then 1200. A null or unparsable
                    // date skips this step.
                    DateTime dt0 = DateTime.MinValue;
                     if (DateTime.TryParse(vrow["ComputeVehicleDate"].ToString(), out dt0) && dt0 >= DateTime.Parse("2016-01-01 00:00:00.000"))
                    {
                        if (vrow["StartAreaCode"].ToString() == "XKY" || vrow["EndAreaCode"].ToString() == "XKY")
                        {
                            newrow["BalanceTransCharge"] = Convert.ToDecimal(newrow["BalanceTransCharge"]) + 50;
                        }
                    }

                    // Totals start from the view's values and the fee loop adds to them; a DBNull
                    // total makes Convert.ToDecimal throw once a fee in that currency is added,
                    // ending the whole read.
                    newrow["TotalFee"] = vrow["TotalFee"];
                    newrow["TotalFeeHK"] = vrow["TotalFeeHK"];
                    newrow["TotalFeeUSD"] = vrow["TotalFeeUSD"];
                    newrow["regRecorder"] = vrow["regRecorder"];
                    newrow["DelayedStartDate"] = vrow["DelayedStartDate"];
                    newrow["DelayedEndDate"] = vrow["DelayedEndDate"];

                    #endregion

                    // Fees for this vehicle are picked with a DataTable filter expression;
                    // doubling quotes keeps the expression well formed when a code contains an
                    // apostrophe.
                    DataRow[] rows = ds1.Tables["V_OperationCostMoney"].Select("AttemperVehicleCode='" + vrow["AttemperVehicleCode"].ToString().Replace("'", "''") + "'");
                    foreach (DataRow row in rows)
                    {
                        // ToExcel comes from the cost query's literal column; 'Y' routes the fee
                        // to a Charge column, any other value to an OtherCharge column.
                        if (row["ToExcel"].Equals("Y"))
                        {
                            string colname = "Charge" + row["FreeCode"].ToString();
                            // Pivots fee codes into columns: the first fee with a given FreeCode
                            // adds a decimal column named Charge plus the code. Its default of 0
                            // fills every row already added and this detached row, so the first
                            // fee is set directly and later ones add to it. Example: fees 100 and
                            // 20 under code 01 give Charge01 = 120, and earlier vehicles without
                            // code 01 show 0.
                            if (!ds.v_T_attemperVehicleMain_HK.Columns.Contains(colname))
                            {
                                DataColumn newcol = new DataColumn(colname);
                                newcol.DataType = typeof(decimal);
                                newcol.DefaultValue = 0;
                                ds.v_T_attemperVehicleMain_HK.Columns.Add(newcol);
                                newrow[colname] = row["FreeMoney"];
                            
                            }
                            else
                            {
                                // If the column was created by an earlier vehicle, this row holds
                                // the default 0, so the sum starts from zero and not from that
                                // vehicle's amount.
                                newrow[colname] = Convert.ToDecimal(newrow[colname]) + Convert.ToDecimal(row["FreeMoney"]);
                    
                            }

                            // Each Charge fee goes into one total chosen by its currency text:
                            // "人民币" to TotalFee, "港币" to TotalFeeHK, "美元" to TotalFeeUSD; any
                            // other currency stays in its Charge column but reaches no total.
                            if ( row["Currency"].ToString() == "人民币"){
                                 newrow["TotalFee"] =  Convert.ToDecimal(newrow["TotalFee"]) + Convert.ToDecimal(row["FreeMoney"]);
                              }
                              if ( row["Currency"].ToString() == "港币"){
                                 newrow["TotalFeeHK"] =     Convert.ToDecimal(newrow["TotalFeeHK"]) +Convert.ToDecimal(row["FreeMoney"]);
                              }
                              if ( row["Currency"].ToString() == "美元"){
                                 newrow["TotalFeeUSD"] =  Convert.ToDecimal(newrow["TotalFeeUSD"]) + Convert.ToDecimal(row["FreeMoney"]);
                              }

                        }
                        else
                        {
                            // Same pivot under an OtherCharge prefix, so one FreeCode can have a
                            // Charge and an OtherCharge column side by side.
                            string colname = "OtherCharge" + row["FreeCode"].ToString();
                            if (!ds.v_T_attemperVehicleMain_HK.Columns.Contains(colname))
                            {
                                DataColumn newcol = new DataColumn(colname);
                                newcol.DataType = typeof(decimal);
                                newcol.DefaultValue = 0;
                                ds.v_T_attemperVehicleMain_HK.Columns.Add(newcol);
                                newrow[colname] = row["FreeMoney"];
                            }
                            else
                            {
                                newrow[colname] = Convert.ToDecimal(newrow[colname]) + Convert.ToDecimal(row["FreeMoney"]);

                            }

                            // This branch uses only two totals: "人民币" goes to TotalFee and every
                            // other currency, "美元" included, goes to TotalFeeHK.
                            if (row["Currency"].ToString() == "人民币")
                            {
                                newrow["TotalFee"] = Convert.ToDecimal(newrow["TotalFee"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }
                            else
                            {
                                newrow["TotalFeeHK"] = Convert.ToDecimal(newrow["TotalFeeHK"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }

                        }

                        // Delete followed by AcceptChanges removes the cost row from ds1 outright;
                        // the rows array was taken before the loop, so iteration is unaffected. A
                        // cost row is thus used once: if the vehicle view returns the same code
                        // twice, only the first of those rows receives the fees.
                        row.Delete();
                        row.AcceptChanges();

                    }
                    // Runs before the Add below, so it commits rows added in earlier iterations;
                    // the last row is committed after the loop.
                    ds.AcceptChanges();

                    // Attaching the row only now means it enters the table with its final charges
                    // and totals.
                    ds.v_T_attemperVehicleMain_HK.Rows.Add(newrow);
                
                }
                // Leaves every returned row Unchanged, so the result holds no pending inserts.
                ds.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

       #region 仓位结算模式下查询费用类型
        /// <summary>
        /// Reads balance items whose ItmTruckType contains "港车", ordered by ItemCode. A null
        /// parameter adds no condition. Otherwise StrSqlSelectCondition follows the LIKE test
        /// directly, so it must begin with a connector such as ' and'; a null condition
        /// concatenates as an empty string.
        /// </summary>
        public DataSet SelectBaseBalanceSubjectBalanceItemNewHK(InputSelectParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                string strSelect = "select * from T_baseAttemBalanceItem where ItmTruckType like '%港车%'";
                if (parameter != null)
                {
                    strSelect += parameter.StrSqlSelectCondition;
                }
                strSelect += " ORDER BY ItemCode";
                // Merged under an explicit table name so callers find it as
                // T_baseAttemBalanceItem.
                ds.Merge(ExecuteDataSet(strSelect, "T_baseAttemBalanceItem"));
            }
            catch (Exception ex)
            { throw; }
            return ds;
        }
       #endregion

       /// <summary>
       /// Runs the audit save inside a transaction on a connection it opens itself and closes in
       /// every case. When the first row is Modified, the audit call must return true or the method
       /// throws with the EX0_HT0021 message. Any other row state commits an empty transaction. On
       /// success it returns null, not a DataSet.
       /// </summary>
       public DataSetOperatingCost_HK UpdateAttemperVehicleMainHK(DataSetOperatingCost_HK dsMain)
       {
           DataSetOperatingCost_HK returnds = new DataSetOperatingCost_HK();
           SqlConnection oConn = new SqlConnection(SQLHelper.SQLConnectionString);
           if (oConn.State != ConnectionState.Open) oConn.Open(); //打开数据库连接
           SqlTransaction tran = null; tran = oConn.BeginTransaction();//开启事务
           try
           {
               // Leaving this block disposes tran, which rolls it back if neither Commit nor
               // Rollback has run.
               using (tran)
               {
                   // Only the first row's state decides whether anything is written; an empty
                   // table throws here and the exception takes the rollback path.
                   DataRowState rs = dsMain.v_T_attemperVehicleMain_HK.Rows[0].RowState;
                   if (rs == DataRowState.Modified)
                   {
                       // The whole table is passed on, not only the first row.
                       if (!UpdateAttemperVehicleMainCheck(dsMain.v_T_attemperVehicleMain_HK))
                       {
                           throw new Exception("EX0_HT0021:审核操作失败！");
                       }   
                      
                   }
                   tran.Commit();
                   return null;
               }
           }
           catch (Exception ex)
           {
               // By the time this runs the using block has disposed tran; a finished transaction
               // reports a null Connection, so Rollback is called only while it is still live.
               if (tran.Connection != null) tran.Rollback();
               throw ex;
           }
           finally
           {
               // Runs on every path, including after the catch rethrows.
               if (oConn.State != ConnectionState.Closed) oConn.Close();//关闭数据库连
           }
       }


       /// <summary>
       /// Builds a stored-procedure command for P_subAttemperVehicleMain_Audit with three
       /// AnsiString parameters and returns the bool that DBUpdate gives for dt. No parameter gets
       /// a fixed value: SourceColumn ties each one to the same-named column of the rows written,
       /// so dt must contain AttemperVehicleCode, BlanceCheck and BlanceMan. The command goes in
       /// the second of DBUpdate's three command arguments, with the other two null.
       /// </summary>
       public bool UpdateAttemperVehicleMainCheck(System.Data.DataTable dt)
       {
           SqlCommand updateCommand = new System.Data.SqlClient.SqlCommand();
           updateCommand.CommandText = "P_subAttemperVehicleMain_Audit";
           updateCommand.CommandType = System.Data.CommandType.StoredProcedure;

           System.Data.SqlClient.SqlParameterCollection sqlParameter = updateCommand.Parameters;
           sqlParameter.Add(new SqlParameter("@AttemperVehicleCode", System.Data.DbType.AnsiString));
           sqlParameter["@AttemperVehicleCode"].SourceColumn = "AttemperVehicleCode";

           sqlParameter.Add(new SqlParameter("@BlanceCheck", System.Data.DbType.AnsiString));
           sqlParameter["@BlanceCheck"].SourceColumn = "BlanceCheck";

           sqlParameter.Add(new SqlParameter("@BlanceMan", System.Data.DbType.AnsiString));
           sqlParameter["@BlanceMan"].SourceColumn = "BlanceMan";
           return DBUpdate(dt, null, updateCommand, null);
       }

       public void UpdateFeeInfoHK(DataSetOperatingCost_HK ds)
       {
           try
           {
               foreach (DataRow dr in ds.v_T_attemperVehicleMain_HK.Rows)
               {
                   SqlCommand cmd = new SqlCommand();
                   cmd.CommandText = "P_Fee_Update_Link_HK";
                   cmd.CommandType = CommandType.StoredProcedure;
                   // AddWithValue infers each SQL type from the cell's runtime value, and a DBNull
                   // cell is sent as SQL NULL; reading a column of a row in Deleted state throws
                   // before any call for that row.
                   cmd.Parameters.AddWithValue("@AttemperVehicleCode", dr["AttemperVehicleCode"]);
                   cmd.Parameters.AddWithValue("@TransType", dr["TransType"]);
                   cmd.Parameters.AddWithValue("@TrackCompanyCode",  dr["TransportCompanyCode"]);

                   cmd.Parameters.AddWithValue("@QuoteType", dr["Vehicle_Kind"]);
                   cmd.Parameters.AddWithValue("@QuoteCcyCode", dr["Currency"]);

                   cmd.Parameters.AddWithValue("@ComputeVehicleDate", dr["ComputeVehicleDate"]);
                   cmd.Parameters.AddWithValue("@BeginCityCode", dr["beginCityCode"]);
                   cmd.Parameters.AddWithValue("@EndCityCode", dr["endcityCode"]);
                   // Address codes map to the Start, End and Transfer area columns, while city
                   // codes come from beginCityCode and endcityCode.
                   cmd.Parameters.AddWithValue("@BeginAddrCode", dr["StartAreaCode"]);
                   cmd.Parameters.AddWithValue("@EndAddrCode", dr["EndAreaCode"]);
                   cmd.Parameters.AddWithValue("@RouterAddrCode", dr["TransferAreaCode"]);
                   cmd.Parameters.AddWithValue("@CarType", dr["BalanceCarTpye"]);

                   cmd.Parameters.AddWithValue("@AttemperType", dr["AttemperType"]);

                   ExecuteNonQuery(cmd);



               
               }
           }
           catch (Exception ex)
           {
               // Only the message is carried to the caller; the new exception has no inner
               // exception.
               throw new Exception(ex.Message);
           }
       }




        /// <summary>
        /// Gives the same result shape as SelectBalanceOperationCostScatterHK, in the same typed
        /// v_T_attemperVehicleMain_HK table, but reads vehicles from
        /// v_T_attemperVehicleMain_HK_tiaozheng. The place-name surcharge is applied, but the date
        /// and XKY surcharge is not, so the same base values can give a BalanceTransCharge 50 lower
        /// here. Fee pivoting, currency totals and the once-only use of cost rows work the same
        /// way.
        /// </summary>
        public DataSet SelectBalanceOperationCostScatterHK_tiaozheng(SelectPaginationParameter parameter)
        {
            DataSetOperatingCost_HK ds = new DataSetOperatingCost_HK();
            try
            {
                DataSet ds1 = new DataSet();

                // The condition follows 'where 1=1 ' and must begin with a connector; a null
                // parameter throws on this read.
                string vehiclestr = "select * from v_T_attemperVehicleMain_HK_tiaozheng where 1=1 ";
                if (parameter.StrSqlSelectCondition != null)
                {
                    vehiclestr += parameter.StrSqlSelectCondition;
                }
                vehiclestr += " order by AttemperVehicleCode";

                // Inside ds1 the source table keeps the tiaozheng view name, and both loops look
                // it up by that name.
                ds1.Merge(ExecuteDataSet(vehiclestr, "v_T_attemperVehicleMain_HK_tiaozheng"));

                // Starting with an empty literal keeps the IN list valid when no vehicle is found;
                // every cost row gets ToExcel 'Y' from the literal column.
                string costsqlstr = " select 'Y'as ToExcel,* from V_OperationCostMoney  where 1=1 and  AttemperVehicleCode in(''";
                foreach (DataRow vrow in ds1.Tables["v_T_attemperVehicleMain_HK_tiaozheng"].Rows)
                {
                    // Null codes are skipped, repeated codes are listed once, and embedded quotes
                    // are doubled.
                    if (!(vrow["AttemperVehicleCode"].Equals(DBNull.Value)) && !costsqlstr.Contains("'" + vrow["AttemperVehicleCode"] + "'"))
                    {
                        costsqlstr += ",'" + vrow["AttemperVehicleCode"].ToString().Replace("'", "''") + "'";
                    }
                }
                costsqlstr += ")";
                ds1.Merge(ExecuteDataSet(costsqlstr, "V_OperationCostMoney"));


                foreach (DataRow vrow in ds1.Tables["v_T_attemperVehicleMain_HK_tiaozheng"].Rows)
                {
                    // Rows are built against the typed v_T_attemperVehicleMain_HK table even
                    // though the source view differs, so every copied column must exist in both.
                    DataRow newrow = ds.v_T_attemperVehicleMain_HK.NewRow();
                    #region 赋值
                    newrow["TrafficCompanyName"] = vrow["TrafficCompanyName"];
                    newrow["IsCityDisp"] = vrow["IsCityDisp"];
                    newrow["SumGrossWeight"] = vrow["SumGrossWeight"];
                    newrow["SumVolume"] = vrow["SumVolume"];
                    newrow["SumExpensesWeight"] = vrow["SumExpensesWeight"];
                    newrow["OperationType"] = vrow["OperationType"];
                    newrow["DingCheRemark"] = vrow["DingCheRemark"];
                    newrow["VehicleModel"] = vrow["VehicleModel"];
                    newrow["DispatchingCode"] = vrow["DispatchingCode"];
                    newrow["FirstDispatchingCode"] = vrow["FirstDispatchingCode"];
                    newrow["AttemperType"] = vrow["AttemperType"];
                    newrow["AttemperFirstAttemCode"] = vrow["AttemperFirstAttemCode"];
                    newrow["TransType"] = vrow["TransType"];
                    newrow["IsHighWay"] = vrow["IsHighWay"];
                    newrow["IsGoFreeway"] = vrow["IsGoFreeway"];
                    newrow["FirstCarNumber"] = vrow["FirstCarNumber"];
                    newrow["SecondCarNumber"] = vrow["SecondCarNumber"];
                    newrow["HelpCarNumber"] = vrow["HelpCarNumber"];
                    newrow["HelpCharge"] = vrow["HelpCharge"];
                    newrow["VehicleManageType"] = vrow["VehicleManageType"];
                    newrow["BalanceCarTpye"] = vrow["BalanceCarTpye"];
                    newrow["CarTpye"] = vrow["CarTpye"];
                    newrow["TransportCompanyCode"] = vrow["TransportCompanyCode"];
                    newrow["TransportCompanyName"] = vrow["TransportCompanyName"];
                    newrow["TranRegCompany_Code"] = vrow["TranRegCompany_Code"];
                    newrow["TranReg_CompanyName"] = vrow["TranReg_CompanyName"];
                    newrow["TranOwner"] = vrow["TranOwner"];
                    newrow["GpsisOk"] = vrow["GpsisOk"];
                    newrow["ContainerNumber"] = vrow["ContainerNumber"];
                    newrow["Driver"] = vrow["Driver"];
                    newrow["DriverTEL"] = vrow["DriverTEL"];
                    newrow["ComputeVehicleDate"] = vrow["ComputeVehicleDate"];
                    newrow["ArrivedTime"] = vrow["ArrivedTime"];
                    newrow["FinishDate"] = vrow["FinishDate"];
                    newrow["FinishType"] = vrow["FinishType"];
                    newrow["PricesType"] = vrow["PricesType"];
                    newrow["SettlementType"] = vrow["SettlementType"];
                    newrow["TransCharge"] = vrow["TransCharge"];
                    newrow["TransAdditiveCharge"] = vrow["TransAdditiveCharge"];
                    newrow["TransAdditiveReason"] = vrow["TransAdditiveReason"];
                    newrow["TransUnusualCharge"] = vrow["TransUnusualCharge"];
                    newrow["TransUnusualReason"] = vrow["TransUnusualReason"];
                    newrow["DriverAnotherCharge"] = vrow["DriverAnotherCharge"];
                    newrow["DriverAnotherReason"] = vrow["DriverAnotherReason"];
                    newrow["BalaceTransCharge"] = vrow["BalaceTransCharge"];
                    newrow["LoanSeparateScale"] = vrow["LoanSeparateScale"];
                    newrow["DriverLoanRate"] = vrow["DriverLoanRate"];
                    newrow["DriverLoanReason"] = vrow["DriverLoanReason"];
                    newrow["BalanceCharge"] = vrow["BalanceCharge"];
                    newrow["Currency"] = vrow["Currency"];
                    newrow["Rate"] = vrow["Rate"];
                    newrow["BalanceChargeRMB"] = vrow["BalanceChargeRMB"];
                    newrow["AttemCost"] = vrow["AttemCost"];
                    newrow["AttemCostReason"] = vrow["AttemCostReason"];
                    newrow["DiaoDuRemark"] = vrow["DiaoDuRemark"];
                    newrow["IsAuditing"] = vrow["IsAuditing"];
                    newrow["Auditor"] = vrow["Auditor"];
                    newrow["AuditingDate"] = vrow["AuditingDate"];
                    newrow["ModifyDate"] = vrow["ModifyDate"];
                    newrow["RecordDate"] = vrow["RecordDate"];
                    newrow["Modifier"] = vrow["Modifier"];
                    newrow["Recorder"] = vrow["Recorder"];
                    newrow["Sys_Company_Code"] = vrow["Sys_Company_Code"];
                    newrow["Operation_Company_Code"] = vrow["Operation_Company_Code"];
                    newrow["CheckMan"] = vrow["CheckMan"];
                    newrow["CheckDate"] = vrow["CheckDate"];
                    newrow["BlanceCheck"] = vrow["BlanceCheck"];
                    newrow["BlanceMan"] = vrow["BlanceMan"];
                    newrow["BlanceDate"] = vrow["BlanceDate"];
                    newrow["WayB_AccountFlag"] = vrow["WayB_AccountFlag"];
                    newrow["WayB_AccountDate"] = vrow["WayB_AccountDate"];
                    newrow["WayB_AccountMan"] = vrow["WayB_AccountMan"];
                    newrow["WayB_AccountNo"] = vrow["WayB_AccountNo"];
                    newrow["beginCityCode"] = vrow["beginCityCode"];
                    newrow["beginCity"] = vrow["beginCity"];
                    newrow["transferCityCode"] = vrow["transferCityCode"];
                    newrow["transferCity"] = vrow["transferCity"];
                    newrow["endcityCode"] = vrow["endcityCode"];
                    newrow["endcity"] = vrow["endcity"];
                    newrow["StartAreaCode"] = vrow["StartAreaCode"];
                    newrow["StartPlaceName"] = vrow["StartPlaceName"];
                    newrow["TransferAreaCode"] = vrow["TransferAreaCode"];
                    newrow["TransferPlaceName"] = vrow["TransferPlaceName"];
                    newrow["EndAreaCode"] = vrow["EndAreaCode"];
                    newrow["EndPlaceName"] = vrow["EndPlaceName"];
                    newrow["BillRate"] = vrow["BillRate"];
                    newrow["BillCurrecy"] = vrow["BillCurrecy"];
                    newrow["Bill_Charge"] = vrow["Bill_Charge"];
                    newrow["LoanFeeAuditor"] = vrow["LoanFeeAuditor"];
                    newrow["LoanFeeAuditingDate"] = vrow["LoanFeeAuditingDate"];
                    newrow["LoanFeeAuditor_ren"] = vrow["LoanFeeAuditor_ren"];
                    newrow["titiflag"] = vrow["titiflag"];
                    newrow["PriceAccount"] = vrow["PriceAccount"];
                    newrow["OutputValue"] = vrow["OutputValue"];
                    newrow["Vehicle_Kind"] = vrow["Vehicle_Kind"];
                    newrow["AttemperVehicleCode"] = vrow["AttemperVehicleCode"];
                    newrow["WayB_AccountMan"] = vrow["WayB_AccountMan"];

                    // The airport name adds 150, otherwise the dock name adds 50, on either end;
                    // this is the only adjustment to BalanceTransCharge in this method.
                    if (vrow["StartPlaceName"].ToString() == "香港机场" || vrow["EndPlaceName"].ToString() == "香港机场")
                    {
                        newrow["BalanceTransCharge"] = Convert.ToDecimal(vrow["BalanceTransCharge"]) + 150;
                    }
                    else if (vrow["StartPlaceName"].ToString() == "香港码头" || vrow["EndPlaceName"].ToString() == "香港码头")
                    {
                        newrow["BalanceTransCharge"] = Convert.ToDecimal(vrow["BalanceTransCharge"]) + 50;
                    }
                    else
                    {
                        newrow["BalanceTransCharge"] = vrow["BalanceTransCharge"];
                    }

                    newrow["TotalFee"] = vrow["TotalFee"];
                    newrow["TotalFeeHK"] = vrow["TotalFeeHK"];
                    newrow["TotalFeeUSD"] = vrow["TotalFeeUSD"];
                    newrow["regRecorder"] = vrow["regRecorder"];
                    newrow["DelayedStartDate"] = vrow["DelayedStartDate"];
                    newrow["DelayedEndDate"] = vrow["DelayedEndDate"];

                    #endregion

                    // Filter expression with doubled quotes selects this vehicle's cost rows from
                    // ds1.
                    DataRow[] rows = ds1.Tables["V_OperationCostMoney"].Select("AttemperVehicleCode='" + vrow["AttemperVehicleCode"].ToString().Replace("'", "''") + "'");
                    foreach (DataRow row in rows)
                    {
                        if (row["ToExcel"].Equals("Y"))
                        {
                            string colname = "Charge" + row["FreeCode"].ToString();
                            // The first fee with a new code adds a Charge column defaulting to 0
                            // for all rows; later fees under that code add to it.
                            if (!ds.v_T_attemperVehicleMain_HK.Columns.Contains(colname))
                            {
                                DataColumn newcol = new DataColumn(colname);
                                newcol.DataType = typeof(decimal);
                                newcol.DefaultValue = 0;
                                ds.v_T_attemperVehicleMain_HK.Columns.Add(newcol);
                                newrow[colname] = row["FreeMoney"];

                            }
                            else
                            {
                                newrow[colname] = Convert.ToDecimal(newrow[colname]) + Convert.ToDecimal(row["FreeMoney"]);

                            }

                            // Charge fees are totalled by currency: "人民币" to TotalFee, "港币" to
                            // TotalFeeHK, "美元" to TotalFeeUSD, and any other currency to none.
                            if (row["Currency"].ToString() == "人民币")
                            {
                                newrow["TotalFee"] = Convert.ToDecimal(newrow["TotalFee"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }
                            if (row["Currency"].ToString() == "港币")
                            {
                                newrow["TotalFeeHK"] = Convert.ToDecimal(newrow["TotalFeeHK"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }
                            if (row["Currency"].ToString() == "美元")
                            {
                                newrow["TotalFeeUSD"] = Convert.ToDecimal(newrow["TotalFeeUSD"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }

                        }
                        else
                        {
                            string colname = "OtherCharge" + row["FreeCode"].ToString();
                            // OtherCharge columns are created and summed in the same way as Charge
                            // columns above.
                            if (!ds.v_T_attemperVehicleMain_HK.Columns.Contains(colname))
                            {
                                DataColumn newcol = new DataColumn(colname);
                                newcol.DataType = typeof(decimal);
                                newcol.DefaultValue = 0;
                                ds.v_T_attemperVehicleMain_HK.Columns.Add(newcol);
                                newrow[colname] = row["FreeMoney"];
                            }
                            else
                            {
                                newrow[colname] = Convert.ToDecimal(newrow[colname]) + Convert.ToDecimal(row["FreeMoney"]);

                            }

                            // OtherCharge fees use two totals only: "人民币" to TotalFee and anything
                            // else to TotalFeeHK.
                            if (row["Currency"].ToString() == "人民币")
                            {
                                newrow["TotalFee"] = Convert.ToDecimal(newrow["TotalFee"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }
                            else
                            {
                                newrow["TotalFeeHK"] = Convert.ToDecimal(newrow["TotalFeeHK"]) + Convert.ToDecimal(row["FreeMoney"]);
                            }

                        }

                        // Removes the used cost row from ds1, so a repeated vehicle code gets its
                        // fees only on its first row.
                        row.Delete();
                        row.AcceptChanges();

                    }
                    // Commits rows added in earlier iterations; the AcceptChanges after the loop
                    // commits the last one and leaves the whole result Unchanged.
                    ds.AcceptChanges();

                    ds.v_T_attemperVehicleMain_HK.Rows.Add(newrow);
                }
                ds.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
    }
}
