/*
 * Integration tests for the vehicle-owner bill data layer, run against the database behind the
 * shared fixture fx. Each test seeds rows with its own code prefix such as T5 or T7, calls a
 * DALBlanceBill or BAttemperBlanceBill query or save, then checks the returned DataSet or reads
 * the tables back through fx.Query. Save methods are expected to return null on success and the
 * DataSet they were given when the save fails. The static DALBlanceBill.UserName is set before
 * saves, and later checks expect it stamped as recorder or account man.
 */
using System;
using System.Data;
using System.Linq;
using MODEL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// 车主账单：列表、账单工作集、审核记录、编辑查询、交接费（J5、J6、J8–J10），保存账单与核确单导出（J7、J11）
    /// </summary>
    [Collection("StandIn")]
    public class BillsTests
    {
        private readonly StandInFixture fx;

        public BillsTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Inserts a bill into the named table with Bill_Money fixed at 100. The table name is
        /// concatenated into the SQL, while the other values are bound.
        /// </summary>
        private void Bill(string table, string code, string year, string month, string cust, string type)
        {
            fx.Execute("INSERT INTO " + table + " (Bill_Code, Bill_Year, Bill_Month, Bill_BalanceCustCode, Bill_Type, Bill_Money) VALUES (@p0, @p1, @p2, @p3, @p4, 100)",
                code, year, month, cust, type);
        }

        private void Dispatch(string code, string car, string billNo, string refBillCode)
        {
            fx.Execute("INSERT INTO T_attemperVehicleMain (AttemperVehicleCode, DispatchingCode, FirstCarNumber, ComputeVehicleDate, WayB_AccountNo, Ref_BillCode) VALUES (@p0, @p0, @p1, @p4, @p2, @p3)",
                code, car, billNo, refBillCode, new DateTime(2015, 6, 10));
        }

        /// <summary>
        /// Adds one row with Seq 1 and Charge 50 to each table in the comma-separated list. The
        /// names are not trimmed, so the list must contain no spaces.
        /// </summary>
        private void Charges(string code, string tables)
        {
            foreach (string table in tables.Split(','))
                fx.Execute("INSERT INTO " + table + " (AttemperVehicleCode, Seq, Charge) VALUES (@p0, 1, 50)", code);
        }

        /// <summary>管理费核销确认单表头及明细（科目名, 金额, 备注 …），返回表头 RowID</summary>
        private decimal CreditFee(string car, string termDate, params object[] details)
        {
            fx.Execute("INSERT INTO T_Balance_CancelAfterCerification_CreditFee (CarNumber, TermDate) VALUES (@p0, @p1)", car, DateTime.Parse(termDate));
            // The header id is read back as the highest RowID for this car, which is the row just
            // inserted as long as nothing else adds one for that car in between.
            decimal rowId = Convert.ToDecimal(fx.Query("SELECT MAX(RowID) FROM T_Balance_CancelAfterCerification_CreditFee WHERE CarNumber = @p0", car).Rows[0][0]);
            // details are read three at a time as subject, price and remark, so their count must
            // be a multiple of three. The subject is bound to both Subject_Code and Subject_Name.
            for (int i = 0; i < details.Length; i += 3)
                fx.Execute("INSERT INTO T_Balance_CancelAfterCerification_CreditFeeDetails (FartherRowID, Subject_Code, Subject_Name, Price, Remark) VALUES (@p0, @p1, @p1, @p2, @p3)",
                    rowId, details[i], details[i + 1], details[i + 2]);
            return rowId;
        }

        /// <summary>按列名、值成对加一行</summary>
        private static DataRow Add(DataTable table, params object[] namesAndValues)
        {
            DataRow row = table.NewRow();
            // Names sit at even positions and values at odd ones. A name that is not a column
            // makes the DataRow indexer throw.
            for (int i = 0; i < namesAndValues.Length; i += 2)
                row[(string)namesAndValues[i]] = namesAndValues[i + 1];
            // The row is added before it is returned, so callers can use row.Table to pass the
            // whole table on.
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Returns the column values as sorted strings, so assertions do not depend on the order in
        /// which rows come back.
        /// </summary>
        private static string[] Codes(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void SelectAttemperBlanceBill_ListsBillsAndAdjustBills()
        {
            Bill("T_AttemBlanceBill", "T5-B1", "2015", "06", "T5", "C");
            Bill("T_AttemBlanceBill", "T5-B2", "2015", "07", "T5", "C");
            // T5X shares July but not the customer, so the customer filter must drop it, while the
            // code filter in the unpaged call keeps it.
            Bill("T_AttemBlanceBill", "T5-B3", "2015", "07", "T5X", "C");
            Bill("T_AttemBlanceBill_ADJ", "T5-A1", "2015", "07", "T5", "B");
            DALBlanceBill dal = new DALBlanceBill();

            // The paged call reports the total match count as the string 2 under
            // ExtendedProperties SelectRowCount.
            DataSetAttemperVehicleMain paged = dal.SelectAttemperBlanceBill(new SelectPaginationParameter { StrSqlSelectCondition = " AND Bill_BalanceCustCode='T5'", StrOrderField = "Bill_Code" });
            Assert.Equal(new[] { "T5-B1", "T5-B2" }, Codes(paged.T_AttemBlanceBill, "Bill_Code"));
            Assert.Equal("2", paged.ExtendedProperties["SelectRowCount"]);
            // IsNotPagination with a full WHERE clause returns both July bills whose code starts
            // with T5-, including the T5X one.
            DataSetAttemperVehicleMain all = dal.SelectAttemperBlanceBill(new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " WHERE Bill_Month='07' AND Bill_Code LIKE 'T5-%'" });
            Assert.Equal(new[] { "T5-B2", "T5-B3" }, Codes(all.T_AttemBlanceBill, "Bill_Code"));

            // Adjust bills come from T_AttemBlanceBill_ADJ. Only T5-A1 belongs there, so Single
            // also shows that no regular bill is mixed in.
            DataSetAttemperVehicleMain adjPaged = dal.SelectAttemperBlanceBill_Adjust(new SelectPaginationParameter { StrSqlSelectCondition = "WHERE Bill_BalanceCustCode='T5'", StrOrderField = "Bill_Code" });
            Assert.Equal("B", adjPaged.Tables["T_AttemBlanceBill_ADJ"].Rows.Cast<DataRow>().Single()["Bill_Type"]);
            DataSetAttemperVehicleMain adj = dal.SelectAttemperBlanceBill_Adjust(new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " WHERE Bill_Code='T5-A1'" });
            Assert.Single(adj.Tables["T_AttemBlanceBill_ADJ"].Rows);
        }

        [Fact]
        public void SelectVehicleMgrFeeAndVehicleMain_LoadsTheBillsDispatchesWithTheMonthsCreditFee()
        {
            Bill("T_AttemBlanceBill", "T6-B1", "2015", "06", "T6", "C");
            Dispatch("T6-D1", "粤T6001", "T6-B1", null);
            Dispatch("T6-D2", "粤T6002", "T6-B1", null);
            // T6-D3 has the same car but belongs to T6-B9, so neither it nor its charges may
            // appear in T6-B1's result.
            Dispatch("T6-D3", "粤T6001", "T6-B9", null);
            Charges("T6-D1", "T_attemperDriverAnotherCharge,T_attemperVehicleAdditiveCharge");
            Charges("T6-D3", "T_attemperDriverAnotherCharge,T_attemperVehicleAdditiveCharge");
            // 粤T6001 gets two headers, June 300 and May 999. The dispatches are dated 2015-06-10,
            // and only the June header is expected on T6-D1.
            decimal june = CreditFee("粤T6001", "2015-06-01", "T6S1", 300m, "六月");
            CreditFee("粤T6001", "2015-05-01", "T6S1", 999m, "五月");
            // This subject row supplies the name that the ForNull variant is expected to return.
            fx.Execute("INSERT INTO T_baseBalanceSubject_Info (Subject_Id, Subject_Code, Subject_Name, ToExcel) VALUES (@p0, @p1, @p2, @p3)", 96001, "T6S1", "车辆管理费", "Y");
            fx.Execute("INSERT INTO T_Commission_Sum (AccountCode, ActualCommission) VALUES (@p0, @p1)", "T6-B1", 150m);
            fx.Execute("INSERT INTO T_MeetClearing_Sum (AccountCode, BusinessValue) VALUES (@p0, @p1)", "T6-B1", 2000m);
            DALBlanceBill dal = new DALBlanceBill();

            DataSetAttemperVehicleMain ds = dal.SelectVehicleMgrFeeAndVehicleMain("T6-B1");
            Assert.Equal(new[] { "T6-D1", "T6-D2" }, Codes(ds.T_attemperVehicleMain, "AttemperVehicleCode"));
            // RowID on a dispatch row is the matched credit-fee header id. T6-D2's car has no
            // header, so its RowID is DBNull.
            Assert.Equal(june, ds.T_attemperVehicleMain.Select("AttemperVehicleCode='T6-D1'")[0]["RowID"]);
            Assert.Equal(DBNull.Value, ds.T_attemperVehicleMain.Select("AttemperVehicleCode='T6-D2'")[0]["RowID"]);
            // Only the June 300 line comes back, carrying the header's CarNumber.
            DataRow fee = ds.T_Balance_CancelAfterCerification_CreditFeeDetails.Rows.Cast<DataRow>().Single();
            Assert.Equal(300m, fee["Price"]);
            Assert.Equal("粤T6001", fee["CarNumber"]);
            DataRow driver = ds.T_attemperDriverAnotherCharge.Rows.Cast<DataRow>().Single();
            Assert.Equal("T6-D1", driver["AttemperVehicleCode"]);
            Assert.Equal("粤T6001", driver["FirstCarNumber"]);
            Assert.Single(ds.T_attemperVehicleAdditiveCharge.Rows);

            // The ForNull variant returns the same two dispatches. Its first fee-detail row
            // carries Subject_Name 车辆管理费 from T_baseBalanceSubject_Info.
            DataSetAttemperVehicleMain forNull = dal.SelectVehicleMgrFeeAndVehicleMainForNull("T6-B1");
            Assert.Equal(new[] { "T6-D1", "T6-D2" }, Codes(forNull.T_attemperVehicleMain, "AttemperVehicleCode"));
            Assert.Equal("车辆管理费", forNull.T_Balance_CancelAfterCerification_CreditFeeDetails.Rows[0]["Subject_Name"]);

            // Both sum tables are found by AccountCode, which here is the bill code.
            DataSet sums = dal.SelectCommission("T6-B1");
            Assert.Equal(150m, sums.Tables["T_Commission_Sum"].Rows[0]["ActualCommission"]);
            Assert.Equal(2000m, sums.Tables["T_MeetClearing_Sum"].Rows[0]["BusinessValue"]);
        }

        [Fact]
        public void SelectVehicleMgrFeeAndVehicleMain_Adjust_LoadsChildrenOnlyForASummaryBill()
        {
            // Bill type C is the summary bill and lowercase b the refund bill. Their dispatches
            // point at them only through Ref_BillCode, with no WayB_AccountNo.
            Bill("T_AttemBlanceBill_ADJ", "T6-AC", "2015", "06", "T6A", "C");
            Bill("T_AttemBlanceBill_ADJ", "T6-AB", "2015", "06", "T6A", "b");
            Dispatch("T6-D4", "粤T6004", null, "T6-AC");
            Dispatch("T6-D5", "粤T6005", null, "T6-AB");
            Charges("T6-D4", "T_attemperDriverAnotherCharge");
            Charges("T6-D5", "T_attemperDriverAnotherCharge");
            DALBlanceBill dal = new DALBlanceBill();

            DataSetAttemperVehicleMain summary = dal.SelectVehicleMgrFeeAndVehicleMain_Adjust("T6-AC");
            Assert.Equal(new[] { "T6-D4" }, Codes(summary.T_attemperVehicleMain, "AttemperVehicleCode"));
            Assert.Single(summary.T_attemperDriverAnotherCharge.Rows);
            // The refund bill still returns its dispatch, but its child charge table stays empty.
            DataSetAttemperVehicleMain refund = dal.SelectVehicleMgrFeeAndVehicleMain_Adjust("T6-AB");
            Assert.Equal(new[] { "T6-D5" }, Codes(refund.T_attemperVehicleMain, "AttemperVehicleCode"));
            Assert.Empty(refund.T_attemperDriverAnotherCharge.Rows);
        }

        [Fact]
        public void UpdateAttemperBalanceBillCheck_SavesEditsAndDeletesCheckRecords()
        {
            Bill("T_AttemBlanceBill", "T8-B1", "2015", "06", "T8", "C");
            // UserName is static. Tests in the same xUnit collection do not run in parallel, so
            // the value the save reads is the one set here.
            DALBlanceBill.UserName = "审核员T8";
            DALBlanceBill dal = new DALBlanceBill();
            DataSetAttemperVehicleMain ds = dal.SelectAttemperBalanceBillCheck("T8-B1");
            Assert.Single(ds.T_AttemBlanceBill.Rows);
            // Two check records of 400 and 800, dated 2015-07-01 and 2015-07-02, so the reload
            // must sum to 1200.
            foreach (int id in new[] { 1, 2 })
                Add(ds.T_AttemBlanceBillCheck, "Chk_BillCode", "T8-B1", "Chk_ID", id, "Chk_Money", 400m * id, "Chk_Date", new DateTime(2015, 7, id), "Chk_OptCompany_Name", "深圳公司");

            // Null means the save succeeded.
            Assert.Null(dal.UpdateAttemperBalanceBillCheck(ds));
            ds = dal.SelectAttemperBalanceBillCheck("T8-B1");
            Assert.Equal(1200m, ds.T_AttemBlanceBillCheck.Rows.Cast<DataRow>().Sum(r => (decimal)r["Chk_Money"]));
            // Recorder is never set on the added rows, so the save must stamp it from UserName.
            Assert.All(ds.T_AttemBlanceBillCheck.Rows.Cast<DataRow>(), r => Assert.Equal("审核员T8", r["Recorder"]));

            // The second save mixes an edit and a delete on the reloaded set; only Chk_ID 1
            // remains, at 450.
            ds.T_AttemBlanceBillCheck.Select("Chk_ID=1")[0]["Chk_Money"] = 450m;
            ds.T_AttemBlanceBillCheck.Select("Chk_ID=2")[0].Delete();
            Assert.Null(dal.UpdateAttemperBalanceBillCheck(ds));
            DataRow left = dal.SelectAttemperBalanceBillCheck("T8-B1").T_AttemBlanceBillCheck.Rows.Cast<DataRow>().Single();
            Assert.Equal(450m, left["Chk_Money"]);
        }

        [Fact]
        public void BillEditingLookups_ReturnADispatchsChargesTheTaxBracketAndTheCreditFeeLines()
        {
            Dispatch("T9-D1", "粤T9001", null, null);
            Charges("T9-D1", "T_attemperDriverAnotherCharge,T_attemperVehicleAdditiveCharge,T_attemperVehicleUnusual");
            // T9-D2 has charges but no dispatch row. The lookup for T9-D1 must still return
            // exactly one row per table.
            Charges("T9-D2", "T_attemperDriverAnotherCharge,T_attemperVehicleUnusual");
            // Three brackets: 0 to 1500 at 3% with deduction 0, 1500 to 4500 at 10% with 105, and
            // 4500 upward (UpperLimit null) at 20% with 555. Adjacent brackets share their bound
            // by reusing @p2 and @p6.
            fx.Execute("INSERT INTO T_basePersonalIncomeTax (Grade, LowerLimit, UpperLimit, TaxRate, QuickDeduction) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p2, @p6, @p7, @p8), (@p9, @p6, @p10, @p11, @p12)",
                1, 0m, 1500m, 0.03m, 0m, 2, 4500m, 0.10m, 105m, 3, null, 0.20m, 555m);
            // One header with three lines of 200, 50 and 20. The 70 line for 粤T9002 must be
            // removed by the car condition.
            CreditFee("粤T9001", "2015-06-01", "T9S1", 200m, "管理费", "税前抵扣社保", 50m, "", "安全互助基金", 20m, "");
            CreditFee("粤T9002", "2015-06-01", "T9S1", 70m, "");
            BAttemperBlanceBill b = new BAttemperBlanceBill();

            DataSetAttemperVehicleMain charges = b.SelectDriverAnotherCharge("T9-D1");
            Assert.Single(charges.T_attemperDriverAnotherCharge.Rows);
            Assert.Single(charges.T_attemperVehicleAdditiveCharge.Rows);
            Assert.Single(charges.T_attemperVehicleUnusual.Rows);

            // 3000 falls in the 1500 to 4500 bracket, so PersonalTax = 3000 × 0.10 − 105 = 195.
            DataRow tax = b.SelectPersonalIncomeTax(3000m).Tables["PersonalIncomeTax"].Rows.Cast<DataRow>().Single();
            Assert.Equal(0.10m, tax["TaxRate"]);
            Assert.Equal(105m, tax["QuickDeduction"]);
            Assert.Equal(195m, tax["PersonalTax"]);

            DataSet lines = b.SelectVehicleMgrFeeSummary(new InputSelectParameter { StrSqlSelectCondition = " AND CarNumber='粤T9001' AND TermDate='2015-06-01'" });
            // Sorted by Price descending (200, 50, 20), the names come out as T9S1, whose code
            // doubles as its name, followed by the two deduction lines.
            DataRow[] feeLines = lines.Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"].Select("", "Price DESC");
            Assert.Equal(new[] { "T9S1", "税前抵扣社保", "安全互助基金" }, feeLines.Select(r => r["Subject_Name"].ToString()).ToArray());
            Assert.Equal(200m, feeLines[0]["Price"]);
        }

        [Fact]
        public void UpdateMeetClearingSum_SavesRowsAndRegisterDates_AndFailsOnARowDeletedMeanwhile()
        {
            BAttemperBlanceBill b = new BAttemperBlanceBill();
            DataSet_MeetClearing_Sum ds = new DataSet_MeetClearing_Sum();
            // The new row has no RowID. After the insert, the id is read back from the table by
            // car number.
            Add(ds.T_MeetClearing_Sum, "PaymentCompany", "T10公司", "CarNum", "粤T1001", "BusinessValue", 1000m);
            Assert.Null(b.UpdateMeetClearingSum(ds));
            decimal rowId = (decimal)fx.Query("SELECT RowID FROM T_MeetClearing_Sum WHERE CarNum=@p0", "粤T1001").Rows[0][0];

            // The grid table holds the RowID as a string in colRowsID and the new values in the
            // three date columns.
            DataTable grid = new DataTable();
            grid.Columns.Add("colRowsID", typeof(string));
            grid.Columns.Add("colBillingDate", typeof(DateTime));
            grid.Columns.Add("colActualFreightDate", typeof(DateTime));
            grid.Columns.Add("colExpectedDate", typeof(DateTime));
            grid.Rows.Add(rowId.ToString(), null, null, null);
            // AcceptChanges followed by the ItemArray assignment leaves the row Modified rather
            // than Added when it reaches the update.
            grid.AcceptChanges();
            grid.Rows[0].ItemArray = new object[] { rowId.ToString(), new DateTime(2015, 7, 2), new DateTime(2015, 7, 3), new DateTime(2015, 7, 4) };
            DataSet gridSet = new DataSet();
            gridSet.Tables.Add(grid);
            Assert.Null(b.UpdateMeetClearing_Sum_Date(gridSet));
            DataRow saved = fx.Query("SELECT BillingDate, ActualFreightDate, ExpectedDate, BusinessValue FROM T_MeetClearing_Sum WHERE RowID=@p0", rowId).Rows[0];
            Assert.Equal(new DateTime(2015, 7, 2), saved["BillingDate"]);
            Assert.Equal(new DateTime(2015, 7, 4), saved["ExpectedDate"]);
            // BusinessValue stays at 1000, so the date update changes only the date columns.
            Assert.Equal(1000m, saved["BusinessValue"]);

            ds = new DataSet_MeetClearing_Sum();
            // The row is accepted as Unchanged with its RowID, and a copy is taken before the
            // delete, so the copy still refers to the row about to be removed.
            Add(ds.T_MeetClearing_Sum, "RowID", rowId, "CarNum", "粤T1001", "BusinessValue", 1000m);
            ds.AcceptChanges();
            DataSet_MeetClearing_Sum stale = (DataSet_MeetClearing_Sum)ds.Copy();
            ds.T_MeetClearing_Sum.Rows[0].Delete();
            // Deleting through the live set removes the database row.
            Assert.Null(b.UpdateMeetClearingSum(ds));
            Assert.Empty(fx.Query("SELECT RowID FROM T_MeetClearing_Sum WHERE RowID=@p0", rowId).Rows);
            stale.T_MeetClearing_Sum.Rows[0]["BusinessValue"] = 1200m;
            // Saving an edit to a row that no longer exists fails, and the failure returns the
            // very DataSet passed in.
            Assert.Same(stale, b.UpdateMeetClearingSum(stale));
        }
        /// <summary>
        /// Unpaged condition selecting one bill by its code, which is concatenated into the SQL
        /// text.
        /// </summary>
        private static SelectPaginationParameter BillCondition(string code)
        {
            return new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " WHERE Bill_Code='" + code + "'" };
        }

        [Fact]
        public void UpdateAttemperBalanceBill_CreatesABillWithItsChildTables_ThenEditsAndDeletesIt()
        {
            // Two dispatches for 粤T7001 plus a July 2031 fee header for the same car. head is the
            // header id expected on both dispatches after the save.
            Dispatch("T7-D1", "粤T7001", null, null);
            Dispatch("T7-D2", "粤T7001", null, null);
            Charges("T7-D1", "T_attemperDriverAnotherCharge,T_attemperVehicleAdditiveCharge");
            decimal head = CreditFee("粤T7001", "2031-07-01", "T7S1", 300m, "七月");
            DALBlanceBill.UserName = "开单员T7";
            DALBlanceBill dal = new DALBlanceBill();
            BAttemperBlanceBill b = new BAttemperBlanceBill();

            // The working set merges the car's dispatches, T7-D1's charges and the car's fee lines
            // into one DataSetAttemperVehicleMain.
            DataSetAttemperVehicleMain ds = new BAttemperVehicleMain().SelectAttemperVehicleMain(new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " AND FirstCarNumber='粤T7001'" });
            ds.Merge(b.SelectDriverAnotherCharge("T7-D1"));
            ds.Merge(b.SelectVehicleMgrFeeSummary(new InputSelectParameter { StrSqlSelectCondition = " AND CarNumber='粤T7001'" }));
            foreach (DataRow d in ds.T_attemperVehicleMain.Rows)
                d["BillCharge"] = 1000m;
            ds.T_Balance_CancelAfterCerification_CreditFeeDetails.Rows[0]["BillCharge"] = 300m;
            ds.T_attemperDriverAnotherCharge.Rows[0]["BillCharge"] = 80m;
            ds.T_attemperVehicleAdditiveCharge.Rows[0]["BillRate"] = 1.2m;
            // The bill row has no Bill_Code. The save must generate one and write it back into
            // this row.
            DataRow bill = Add(ds.T_AttemBlanceBill, "Bill_Year", "2031", "Bill_Month", "07", "Bill_BalanceCustCode", "粤T7001",
                "Bill_Currency", "人民币", "Bill_Money", 2000m, "Bill_Type", "C", "Recorder", "开单员T7");
            // The sum rows and the affirm head with its detail, deduct and reimburse rows carry no
            // bill code or FatherRowID; the checks below expect the save to link them.
            Add(ds.Tables["T_MeetClearing_Sum"], "CarNum", "粤T7001", "BusinessValue", 2000m);
            Add(ds.Tables["T_Commission_Sum"], "CarNum", "粤T7001", "ActualCommission", 150m);
            Add(ds.T_BalanceCarValueAffirm, "FirstCarNumber", "粤T7001", "HaveDate", new DateTime(2031, 7, 15), "CheckOffFee", 300m);
            Add(ds.T_BalanceCarValueAffirm_Details, "DispatchingCode", "T7-D1", "EndPlaceName", "深圳", "FinishDate", new DateTime(2031, 7, 11), "TransFee", 1000m);
            Add(ds.T_Balance_DeductCalculation, "PayDeduct", 300m);
            Add(ds.T_BalanceReimburseCalculation, "PayCalculationFee", 1700m);

            Assert.Null(dal.UpdateAttemperBalanceBill(ds));
            string code = (string)bill["Bill_Code"];
            // The expected code is ZD, then Bill_Year, Bill_Month and a four-digit sequence: ZD +
            // 2031 + 07 + 0001.
            Assert.Equal("ZD2031070001", code);
            DataSetAttemperVehicleMain back = dal.SelectVehicleMgrFeeAndVehicleMain(code);
            Assert.Equal(new[] { "T7-D1", "T7-D2" }, Codes(back.T_attemperVehicleMain, "AttemperVehicleCode"));
            foreach (DataRow d in back.T_attemperVehicleMain.Rows)
            {
                // Every dispatch must carry flag Y, the bill currency, UserName as account man,
                // its 1000 BillCharge and the fee header id.
                Assert.Equal(new object[] { "Y", "人民币", "开单员T7", 1000m, head }, new[] { d["WayB_AccountFlag"], d["BillCurrecy"], d["WayB_AccountMan"], d["BillCharge"], d["RowID"] });
            }
            Assert.Equal(300m, back.T_Balance_CancelAfterCerification_CreditFeeDetails.Rows[0]["BillCharge"]);
            Assert.Equal(80m, back.T_attemperDriverAnotherCharge.Rows[0]["BillCharge"]);
            Assert.Equal(1.2m, back.T_attemperVehicleAdditiveCharge.Rows[0]["BillRate"]);
            DataSet sums = dal.SelectCommission(code);
            Assert.Equal(150m, sums.Tables["T_Commission_Sum"].Rows[0]["ActualCommission"]);
            Assert.Equal(2000m, sums.Tables["T_MeetClearing_Sum"].Rows[0]["BusinessValue"]);
            // The affirm head is found by AccountCode equal to the bill code, and each child table
            // must hold exactly one row pointing to it.
            decimal affirmId = (decimal)fx.Query("SELECT RowID FROM T_BalanceCarValueAffirm WHERE AccountCode=@p0", code).Rows[0][0];
            foreach (string child in new[] { "T_BalanceCarValueAffirm_Details", "T_Balance_DeductCalculation", "T_BalanceReimburseCalculation" })
                Assert.Single(fx.Query("SELECT RowID FROM " + child + " WHERE FatherRowID=@p0", affirmId).Rows);

            // 编辑：汇总表只在 AddedFee 时保存
            DataSetAttemperVehicleMain edit = dal.SelectVehicleMgrFeeAndVehicleMain(code);
            edit.Merge(dal.SelectAttemperBlanceBill(BillCondition(code)));
            edit.Merge(sums);
            edit.T_AttemBlanceBill.Rows[0]["Bill_Money"] = 2100m;
            edit.T_attemperVehicleMain.Rows[0]["BillCharge"] = 1100m;
            edit.Tables["T_MeetClearing_Sum"].Rows[0]["BusinessValue"] = 2100m;
            // The first save of the edit has no AddedFee, so T_MeetClearing_Sum still reads 2000
            // even though the set holds 2100.
            Assert.Null(dal.UpdateAttemperBalanceBill(edit));
            Assert.Equal(2000m, dal.SelectCommission(code).Tables["T_MeetClearing_Sum"].Rows[0]["BusinessValue"]);
            // With AddedFee true, the same set saves the sum row as 2100, along with Bill_Money
            // 2100, the remark and the first dispatch's 1100 charge.
            edit.ExtendedProperties["AddedFee"] = true;
            edit.T_AttemBlanceBill.Rows[0]["Bill_Remk"] = "补录费用";
            Assert.Null(dal.UpdateAttemperBalanceBill(edit));
            Assert.Equal(2100m, dal.SelectCommission(code).Tables["T_MeetClearing_Sum"].Rows[0]["BusinessValue"]);
            DataRow saved = dal.SelectAttemperBlanceBill(BillCondition(code)).T_AttemBlanceBill.Rows[0];
            Assert.Equal(new object[] { 2100m, "补录费用" }, new[] { saved["Bill_Money"], saved["Bill_Remk"] });
            Assert.Equal(1100m, fx.Query("SELECT MAX(BillCharge) FROM T_attemperVehicleMain WHERE WayB_AccountNo=@p0", code).Rows[0][0]);

            // 派车单已被他人删除：账单的修改一并撤回
            DataSetAttemperVehicleMain stale = dal.SelectVehicleMgrFeeAndVehicleMain(code);
            stale.Merge(dal.SelectAttemperBlanceBill(BillCondition(code)));
            stale.T_AttemBlanceBill.Rows[0]["Bill_Money"] = 2200m;
            foreach (DataRow d in stale.T_attemperVehicleMain.Rows)
                d["BillCharge"] = 1150m;
            // T7-D2 is deleted outside the loaded set, so saving its modified row cannot succeed.
            fx.Execute("DELETE FROM T_attemperVehicleMain WHERE AttemperVehicleCode=@p0", "T7-D2");
            Assert.Same(stale, dal.UpdateAttemperBalanceBill(stale));
            // Bill_Money still reads 2100, not the 2200 in the failed set.
            Assert.Equal(2100m, dal.SelectAttemperBlanceBill(BillCondition(code)).T_AttemBlanceBill.Rows[0]["Bill_Money"]);

            // 删除：账单删除，派车单与管理费明细解除
            DataSetAttemperVehicleMain del = dal.SelectVehicleMgrFeeAndVehicleMain(code);
            del.Merge(dal.SelectAttemperBlanceBill(BillCondition(code)));
            foreach (DataRow d in del.T_attemperVehicleMain.Rows)
            {
                d["WayB_AccountFlag"] = "N";
                d["WayB_AccountNo"] = DBNull.Value;
            }
            del.T_Balance_CancelAfterCerification_CreditFeeDetails.Rows[0]["BillCharge"] = DBNull.Value;
            // Unlinking the dispatches and clearing the fee line's BillCharge go in the same save
            // as the bill deletion.
            del.T_AttemBlanceBill.Rows[0].Delete();
            Assert.Null(dal.UpdateAttemperBalanceBill(del));
            Assert.Empty(dal.SelectAttemperBlanceBill(BillCondition(code)).T_AttemBlanceBill.Rows);
            Assert.Empty(fx.Query("SELECT AttemperVehicleCode FROM T_attemperVehicleMain WHERE WayB_AccountNo=@p0", code).Rows);
            // The fee detail is found through the header id, and its BillCharge must be DBNull
            // again.
            Assert.Equal(DBNull.Value, fx.Query("SELECT BillCharge FROM T_Balance_CancelAfterCerification_CreditFeeDetails WHERE FartherRowID=@p0", head).Rows[0][0]);
        }

        /// <summary>核确单及其明细、扣款、报销各一行（经账单保存所用的各部分写入），返回核确单 RowID</summary>
        private static decimal Affirm(string car, DateTime haveDate)
        {
            // Writes the head first and reads its RowID back from the row, so the update must fill
            // the new id in. Each child row is then written with that id as FatherRowID.
            DataSetAttemperVehicleMain ds = new DataSetAttemperVehicleMain();
            // AccountCode is T11- followed by the car, which is what the GuaKao queries filter on.
            Add(ds.T_BalanceCarValueAffirm, "FirstCarNumber", car, "HaveDate", haveDate, "AccountCode", "T11-" + car);
            new D_T_BalanceCarValueAffirm().UpdateCarValueAffirm(ds.T_BalanceCarValueAffirm);
            decimal rowId = (decimal)ds.T_BalanceCarValueAffirm.Rows[0]["RowID"];
            // Add returns the row, and .Table passes its whole table, which holds only this one
            // row.
            new D_T_BalanceCarValueAffirm_Details().UpdateCarValueAffirm_Details(Add(ds.T_BalanceCarValueAffirm_Details, "FatherRowID", rowId, "TransFee", 1000m).Table);
            new D_T_Balance_DeductCalculation().UpdateDeductCalculation(Add(ds.T_Balance_DeductCalculation, "FatherRowID", rowId, "PayDeduct", 300m).Table);
            new D_T_BalanceReimburseCalculation().UpdateReimburseCalculation(Add(ds.T_BalanceReimburseCalculation, "FatherRowID", rowId, "PayCalculationFee", 700m).Table);
            return rowId;
        }

        [Fact]
        public void SelectAccountCheckingOrderOutExcel_GuaKao_ChecksOffTheMonthsCreditFees_OrZeroLinesPerSubject()
        {
            // The affirm is dated 2031-08-15. Fees exist for August (three lines) and for
            // September (one 999 line).
            decimal withFees = Affirm("粤T1101", new DateTime(2031, 8, 15));
            CreditFee("粤T1101", "2031-08-01", "T11S1", 300m, "八月", "税前抵扣社保", 50m, "", "安全互助基金", 20m, "");
            CreditFee("粤T1101", "2031-09-01", "T11S1", 999m, "九月");
            DALBlanceBill dal = new DALBlanceBill();

            // Only the August T11S1 line of 300 is expected as a check-off line; neither of the
            // two deduction lines nor the September 999 line may appear.
            DataSet ds = dal.SelectAccountCheckingOrderOutExcel_GuaKao(new SelectPaginationParameter { StrSqlSelectCondition = " AND AccountCode='T11-粤T1101'" });
            Assert.Equal(1000m, ds.Tables["T_BalanceCarValueAffirm_Details"].Rows[0]["TransFee"]);
            Assert.Equal(300m, ds.Tables["T_Balance_DeductCalculation"].Rows[0]["PayDeduct"]);
            Assert.Equal("粤T1101", ds.Tables["T_BalanceReimburseCalculation"].Rows[0]["FirstCarNumber"]);
            DataRow line = ds.Tables["T_BalanceCheckOffDetails"].Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { withFees, "T11S1", 300m, "八月" }, new[] { line["FatherRowID"], line["FeeName"], line["CheckOffFee"], line["Remark"] });

            // 粤T1102 has an affirm but no credit fees, so its check-off lines must come from the
            // subject setup that follows.
            Affirm("粤T1102", new DateTime(2031, 8, 15));
            fx.Execute("INSERT INTO T_sysBalanceType (SysBalanceType) VALUES (@p0)", "T11");
            // Form code 082700 is tied to balance type T11, and that type lists the three
            // subjects.
            fx.Execute("INSERT INTO T_sysFormAndBalanceTypeRelation (Form_Code, SysBalanceType) VALUES (@p0, @p1)", "082700", "T11");
            fx.Execute("INSERT INTO T_baseBalanceSubject_Type (SysBalanceType, Subject_Id) VALUES (@p0, @p1), (@p0, @p2), (@p0, @p3)", "T11", 97001, 97002, 97003);
            // The subjects are T11A 油卡费 with rank 2 and T11B GPS费 with rank 1, both ToExcel Y via
            // the shared @p4, and T11C 不导出 with rank 3 and ToExcel N.
            fx.Execute("INSERT INTO T_baseBalanceSubject_Info (Subject_Id, Subject_Code, Subject_Name, Rank, ToExcel) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p4), (@p9, @p10, @p11, @p12, @p13)",
                97001, "T11A", "油卡费", 2, "Y", 97002, "T11B", "GPS费", 1, 97003, "T11C", "不导出", 3, "N");
            ds = dal.SelectAccountCheckingOrderOutExcel_GuaKao(new SelectPaginationParameter { StrSqlSelectCondition = " AND AccountCode='T11-粤T1102'" });
            DataRow[] zero = ds.Tables["T_BalanceCheckOffDetails"].Rows.Cast<DataRow>().ToArray();
            // One zero line per exported subject, in Rank order: GPS费 (rank 1) comes before 油卡费
            // (rank 2), and 不导出 is left out.
            Assert.Equal(new[] { "GPS费", "油卡费" }, zero.Select(r => r["FeeName"].ToString()).ToArray());
            Assert.All(zero, r => Assert.Equal(0m, r["CheckOffFee"]));
        }
    }
}
