/*
 * Drives the payable and refund bill BLL and DAL classes with in-memory DataSets and checks what
 * they write through the fixture. Bill builds the header row, Source the listed source rows, and
 * Call routes a bill table name to the BLL that saves it. A save returns a number made of a
 * prefix, the current year and month and four digits, and stamps it on source rows in the
 * database. The tests check which rows get it, that a failed stamp leaves no header, that edits
 * keep Recorder, and how the summary query orders bills.
 */
using System;
using System.Data;
using System.Linq;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// J20–J23: operating-cost payable bills and refund bills, their stamps on the source rows,
    /// the direct header saves, the summary bill query and audit.
    /// </summary>
    [Collection("StandIn")]
    public class PayBillTests
    {
        private readonly StandInFixture fx;

        public PayBillTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a one-row bill header with the columns the saves read; BillNO stays null for the
        /// save to fill in. BillMoney is always 10 less than the given money, so 500 gives 490 and
        /// 80 gives 70, which the tests read back.
        /// </summary>
        private static DataTable Bill(string name, string supp, decimal money)
        {
            DataTable t = new DataTable(name);
            foreach (string c in new[] { "BillNO", "TheirRange", "SuppName", "SuppCode", "Currency", "Remark", "Recorder", "Modifier", "Operation_Company_Code", "Sys_Company_Code", "BillType" })
                t.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "PayMoney", "RepMoney", "BillMoney" })
                t.Columns.Add(c, typeof(decimal));
            DataRow r = t.NewRow();
            r["TheirRange"] = "2015-06"; r["SuppName"] = "供应商" + supp; r["SuppCode"] = supp; r["Currency"] = "人民币";
            r["Remark"] = "备注"; r["Recorder"] = "rec"; r["Operation_Company_Code"] = "OC1"; r["Sys_Company_Code"] = "SC1"; r["BillType"] = "A";
            r["PayMoney"] = money; r["RepMoney"] = 10m; r["BillMoney"] = money - 10m;
            t.Rows.Add(r);
            return t;
        }

        /// <summary>
        /// Builds listed source rows from BillCode/SuppCode pairs, each with ItmCode I1 and an
        /// empty BILLNO column for the save to fill in memory.
        /// </summary>
        private static DataTable Source(string name, params string[] codeAndSupp)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("BillCode"); t.Columns.Add("SuppCode"); t.Columns.Add("ItmCode"); t.Columns.Add("BILLNO");
            for (int i = 0; i < codeAndSupp.Length; i += 2)
                t.Rows.Add(codeAndSupp[i], codeAndSupp[i + 1], "I1");
            return t;
        }

        /// <summary>
        /// Expected number prefix: the given letters followed by the current year and month as six
        /// digits.
        /// </summary>
        private static string Prefix(string p)
        {
            return p + DateTime.Now.ToString("yyyyMM");
        }

        /// <summary>
        /// Maps a bill table to its BLL; any other name, here T_OperateCostRerecoverBill, falls to
        /// the default refund bill class.
        /// </summary>
        private static string Call(string billTable, DataSet ds)
        {
            switch (billTable)
            {
                case "T_OperateCostPayAbleBill": return new BLLOperateCostPayBill().UpdateOperateCostPayBill(ds);
                case "T_OperateCostOtherPayAbleBill": return new BLLOperateCostOtherPayBill().UpdateOperateCostPayBill(ds);
                case "T_SumOperateCostPayAbleBill": return new BLLOperateCostPayBillEdit().UpdateOperateCostPayBill(ds);
                case "T_SumOperateCostRerecoverBill": return new BLLCostRerecoverBill().UpdateCostRerecoverBill(ds);
                default: return new BLLOperateCostRerecoverBill().UpdateCostRerecoverBill(ds);
            }
        }

        // J20: the bill gets a number, and only the listed source rows of the first row's supplier get it.
        [Theory]
        [InlineData("T_OperateCostPayAbleBill", "T_OperateCostPayAbleInfo", "A", "T_OperateCostPayAbleInfo", "YF", "J20A")]
        [InlineData("T_OperateCostPayAbleBill", "T_OperateCostPayAbleInfo", "B", "T_OperateCostPayAbleInfoCollect", "YF", "J20B")]
        [InlineData("T_OperateCostOtherPayAbleBill", "T_OperateCostOtherPayAbleInfo", "A", "T_OperateCostOtherPayAbleInfo", "QF", "J20O")]
        [InlineData("T_SumOperateCostPayAbleBill", "T_SumOperateCostPayAbleInfo", "A", "T_SumOperateCostPayAbleInfo", "ZF", "J20S")]
        [InlineData("T_SumOperateCostPayAbleBill", "T_SumOperateCostPayAbleInfo", "B", "T_SumOperateCostPayAbleInfoCollect", "ZF", "J20T")]
        public void PayBillStampsItsSuppliersSourceRows(string billTable, string infoTable, string billType, string target, string prefix, string k)
        {
            string s1 = k + "S1", s2 = k + "S2";
            // Four target rows: C1 and C2 of S1, C1 and C3 of S2. The listed sources are C1/S1,
            // C2/S1 and C3/S2, so only C1/S1 and C2/S1 match both the list and the bill's supplier
            // S1; C1/S2 shares a BillCode but not the supplier, and C3/S2 is listed but belongs to
            // S2.
            foreach (string[] row in new[] { new[] { k + "C1", s1 }, new[] { k + "C2", s1 }, new[] { k + "C1", s2 }, new[] { k + "C3", s2 } })
                fx.Execute("INSERT INTO " + target + " (BillCode, SuppCode) VALUES (@p0, @p1)", row[0], row[1]);
            DataSet ds = new DataSet();
            ds.Tables.Add(Bill(billTable, s1, 500m));
            ds.Tables.Add(Source(infoTable, k + "C1", s1, k + "C2", s1, k + "C3", s2));
            // BillType B sends the stamp to the Collect table rather than the info table, which
            // the target parameter mirrors.
            ds.ExtendedProperties["BillType"] = billType;

            string billNo = Call(billTable, ds);

            Assert.Matches("^" + Prefix(prefix) + "[0-9]{4}$", billNo);
            DataTable bill = fx.Query("SELECT SuppCode, BillMoney, Recorder, BillType FROM " + billTable + " WHERE BillNO = @p0", billNo);
            Assert.Equal(s1, bill.Rows[0]["SuppCode"]);
            Assert.Equal(490m, bill.Rows[0]["BillMoney"]);
            Assert.Equal("A", bill.Rows[0]["BillType"]);
            DataTable stamped = fx.Query("SELECT BillCode, SuppCode FROM " + target + " WHERE BillNO = @p0 ORDER BY BillCode", billNo);
            Assert.Equal(2, stamped.Rows.Count);
            // Ordered by BillCode, row 1 is C2, so the two stamped rows are C1 and C2.
            Assert.Equal(k + "C2", stamped.Rows[1]["BillCode"]);
            Assert.All(stamped.Rows.Cast<DataRow>(), r => Assert.Equal(s1, r["SuppCode"]));
            // In memory every listed row gets the number, C3 of the other supplier included,
            // although only S1's rows are stamped in the database.
            Assert.Equal(billNo, ds.Tables[infoTable].Rows[2]["BILLNO"]);
        }

        // J20 "C": the pay-money mains are matched on ID, the supplier comes from the bill row.
        [Fact]
        public void PayBillTypeCStampsPayMoneyMainsById()
        {
            // Type C reads IDs from a V_Balance_ToExcel_OperationCost_All_ct table and also needs
            // the header's supplier to match the bill row's, so of the three listed IDs only a and
            // b are stamped.
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), other = Guid.NewGuid();
            fx.Execute("INSERT INTO T_attemperPayMoneyMain (ID, SuppCode) VALUES (@p0, @p1)", a, "J20CS1");
            fx.Execute("INSERT INTO T_attemperPayMoneyMain (ID, SuppCode) VALUES (@p0, @p1)", b, "J20CS1");
            fx.Execute("INSERT INTO T_attemperPayMoneyMain (ID, SuppCode) VALUES (@p0, @p1)", other, "J20CS2");
            DataSet ds = new DataSet();
            ds.Tables.Add(Bill("T_OperateCostPayAbleBill", "J20CS1", 300m));
            DataTable ct = ds.Tables.Add("V_Balance_ToExcel_OperationCost_All_ct");
            ct.Columns.Add("ID", typeof(Guid)); ct.Columns.Add("BILLNO");
            ct.Rows.Add(a); ct.Rows.Add(b); ct.Rows.Add(other);
            ds.ExtendedProperties["BillType"] = "C";

            string billNo = new BLLOperateCostPayBill().UpdateOperateCostPayBill(ds);

            Assert.StartsWith(Prefix("YF"), billNo);
            Assert.Equal(2, fx.Query("SELECT ID FROM T_attemperPayMoneyMain WHERE BillNO = @p0", billNo).Rows.Count);
            Assert.Equal(DBNull.Value, fx.Query("SELECT BillNO FROM T_attemperPayMoneyMain WHERE ID = @p0", other).Rows[0][0]);
        }

        // A stamp that fails after the insert leaves no bill: the info rows lack BillCode.
        [Theory]
        [InlineData("T_OperateCostPayAbleBill", "T_OperateCostPayAbleInfo")]
        [InlineData("T_SumOperateCostRerecoverBill", "T_OperateCostCharge")]
        public void FailedStampLeavesNoBill(string billTable, string infoTable)
        {
            DataSet ds = new DataSet();
            DataTable bill = Bill(billTable, "FAILS1", 100m);
            ds.Tables.Add(bill);
            DataTable info = ds.Tables.Add(infoTable);
            // The info table has no BillCode column, so the stamp throws the DataRow
            // ArgumentException after the header number has been assigned.
            info.Columns.Add("SuppCode"); info.Columns.Add("BILLNO");
            info.Rows.Add("FAILS1");
            ds.ExtendedProperties["BillType"] = "A";

            ArgumentException e = Assert.Throws<ArgumentException>(() => Call(billTable, ds));
            Assert.Equal("Column 'BillCode' does not belong to table " + infoTable + ".", e.Message);

            // The number is set on the in-memory bill row, yet no header remains in the database,
            // so the header insert is undone together with the failed stamp.
            Assert.StartsWith(Prefix(billTable == "T_OperateCostPayAbleBill" ? "YF" : "SF"), bill.Rows[0]["BillNO"].ToString());
            Assert.Equal(0, fx.Query("SELECT BillNO FROM " + billTable + " WHERE SuppCode = @p0", "FAILS1").Rows.Count);
        }

        // J23: the refund bill's number is stamped on the listed charge rows, by BillCode and ItmCode.
        [Theory]
        [InlineData("T_SumOperateCostRerecoverBill", "T_OperateCostCharge", "SF", "J23A")]
        [InlineData("T_OperateCostRerecoverBill", "T_OperateCostCharge_2015", "FH", "J23B")]
        public void RefundBillStampsChargeRows(string billTable, string target, string prefix, string k)
        {
            foreach (string itm in new[] { "I1", "I2" })
                fx.Execute("INSERT INTO " + target + " (BillCode, ItmCode, SuppCode) VALUES (@p0, @p1, @p2)", k + "C1", itm, k + "S");
            // The placeholders are given out of order, so this row is C2 with ItmCode I1 and
            // SuppCode k + S.
            fx.Execute("INSERT INTO " + target + " (BillCode, ItmCode, SuppCode) VALUES (@p0, @p2, @p1)", k + "C2", k + "S", "I1");
            DataSet ds = new DataSet();
            ds.Tables.Add(Bill(billTable, k + "S", 80m));
            // Both cases pass a source table named T_OperateCostCharge; for
            // T_OperateCostRerecoverBill the stamp still lands in T_OperateCostCharge_2015.
            ds.Tables.Add(Source("T_OperateCostCharge", k + "C1", k + "S", k + "C2", k + "S"));

            string billNo = Call(billTable, ds);

            Assert.Matches("^" + Prefix(prefix) + "[0-9]{4}$", billNo);
            Assert.Equal(70m, fx.Query("SELECT BillMoney FROM " + billTable + " WHERE BillNO = @p0", billNo).Rows[0][0]);
            DataTable stamped = fx.Query("SELECT BillCode, ItmCode FROM " + target + " WHERE BillNO = @p0 ORDER BY BillCode", billNo);
            Assert.Equal(2, stamped.Rows.Count);
            // C1/I2 shares the BillCode of a listed row but not its ItmCode, so it stays empty,
            // which shows the match uses both columns.
            Assert.Equal(DBNull.Value, fx.Query("SELECT BillNO FROM " + target + " WHERE BillCode = @p0 AND ItmCode = @p1", k + "C1", "I2").Rows[0][0]);
        }

        // J21 and the direct saves of J23: add, edit (Recorder stays as inserted), delete; a save of a missing bill fails.
        [Theory]
        [InlineData("T_OperateCostPayAbleBill")]
        [InlineData("T_OperateCostOtherPayAbleBill")]
        [InlineData("T_SumOperateCostPayAbleBill")]
        [InlineData("T_SumOperateCostRerecoverBill")]
        [InlineData("T_OperateCostRerecoverBill")]
        public void HeaderSavesEditAndDelete(string billTable)
        {
            DataTable t = Bill(billTable, "J21S" + billTable.Length, 200m);
            Func<DataTable, string> add;
            Func<DataTable, bool> save;
            switch (billTable)
            {
                case "T_OperateCostPayAbleBill": add = new DALOperateCostPayBill().AddOperateCostPayBill; save = new DALOperateCostPayBill().UpdateOperateCostPayBill; break;
                case "T_OperateCostOtherPayAbleBill": add = new DALOperateCostOtherPayBill().AddOperateCostPayBill; save = new DALOperateCostOtherPayBill().UpdateOperateCostPayBill; break;
                case "T_SumOperateCostPayAbleBill": add = new DALOperateCostPayBillEdit().AddOperateCostPayBill; save = new DALOperateCostPayBillEdit().UpdateOperateCostPayBill; break;
                case "T_SumOperateCostRerecoverBill": add = new DALCostRerecoverBill().AddCostRerecoverBill; save = new DALCostRerecoverBill().UpdateCostRerecoverBill; break;
                default: add = new DALOperateCostRerecoverBill().AddCostRerecoverBill; save = new DALOperateCostRerecoverBill().UpdateCostRerecoverBill; break;
            }
            // The saves below reuse this table, so the edit and the delete act on the row add just
            // inserted.
            string billNo = add(t);
            DataRow r = t.Rows[0];
            // Recorder is changed as well, but it must still read rec afterwards: the update
            // writes BillMoney and Modifier while Recorder keeps its inserted value.
            r["BillMoney"] = 250m; r["Modifier"] = "mod"; r["Recorder"] = "other";

            Assert.True(save(t));

            DataTable back = fx.Query("SELECT BillMoney, Modifier, Recorder FROM " + billTable + " WHERE BillNO = @p0", billNo);
            Assert.Equal(250m, back.Rows[0]["BillMoney"]);
            Assert.Equal("mod", back.Rows[0]["Modifier"]);
            Assert.Equal("rec", back.Rows[0]["Recorder"]);
            // Deleting the row and saving again removes the header.
            r.Delete();
            Assert.True(save(t));
            Assert.Equal(0, fx.Query("SELECT BillNO FROM " + billTable + " WHERE BillNO = @p0", billNo).Rows.Count);

            DataTable missing = Bill(billTable, "J21X", 1m);
            // AcceptChanges makes the row unchanged with the deleted bill's number, and the Remark
            // edit turns it into a modified row. The update then matches no row, and the save
            // throws a plain Exception whose message starts with Concurrency violation.
            missing.Rows[0]["BillNO"] = billNo;
            missing.AcceptChanges();
            missing.Rows[0]["Remark"] = "gone";
            Exception gone = Assert.Throws<Exception>(() => save(missing));
            Assert.StartsWith("Concurrency violation", gone.Message);
        }

        // J22: bills by condition ordered by TheirRange with their lines; the audit stamps the first row's bill.
        [Fact]
        public void SummaryBillQueryAndAudit()
        {
            DALOperateCostPayBillEdit dal = new DALOperateCostPayBillEdit();
            DataTable late = Bill("T_SumOperateCostPayAbleBill", "J22S", 100m);
            // The later month is added first, so the query's order can be seen to follow
            // TheirRange and not insertion.
            late.Rows[0]["TheirRange"] = "2015-07";
            string lateNo = dal.AddOperateCostPayBill(late);
            string earlyNo = dal.AddOperateCostPayBill(Bill("T_SumOperateCostPayAbleBill", "J22S", 100m));
            string info = "INSERT INTO T_SumOperateCostPayAbleInfo (BillCode, SuppCode, BillNO) VALUES (@p0, @p1, @p2)";
            fx.Execute(info, "J22C1", "J22S", earlyNo);
            fx.Execute(info, "J22C2", "J22S", lateNo);
            // The line whose bill number matches no header is left out, so two lines come back.
            fx.Execute(info, "J22C3", "J22S", "NOBILL");
            DALSumOperateCostPayAbleBill sum = new DALSumOperateCostPayAbleBill();

            DataSet ds = sum.SelectSumOperateCostPayAbleBill(new SelectPaginationParameter { StrSqlSelectCondition = " AND SuppCode = 'J22S'" });

            DataTable bills = ds.Tables["T_SumOperateCostPayAbleBill"];
            Assert.Equal(new object[] { earlyNo, lateNo }, new object[] { bills.Rows[0]["BillNO"], bills.Rows[1]["BillNO"] });
            Assert.Equal(2, ds.Tables["T_SumOperateCostPayAbleInfo"].Rows.Count);

            // Only the first row is marked audited in memory; CheckSumOperateCostPayAbleBill
            // returns null on success and writes the flag, auditor and date to that bill alone,
            // leaving the later bill's IsAuditing empty.
            bills.Rows[0]["IsAuditing"] = "Y"; bills.Rows[0]["AuditingDate"] = "2015-08-01"; bills.Rows[0]["Auditor"] = "aud";
            Assert.Null(sum.CheckSumOperateCostPayAbleBill(ds));
            DataTable back = fx.Query("SELECT BillNO, IsAuditing, Auditor, AuditingDate FROM T_SumOperateCostPayAbleBill WHERE SuppCode = @p0 ORDER BY TheirRange", "J22S");
            Assert.Equal("Y", back.Rows[0]["IsAuditing"]);
            Assert.Equal(new DateTime(2015, 8, 1), back.Rows[0]["AuditingDate"]);
            Assert.Equal(DBNull.Value, back.Rows[1]["IsAuditing"]);
        }
    }
}
