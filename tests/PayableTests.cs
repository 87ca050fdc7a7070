/*
 * Exercises the payable data-access classes against the StandIn fixture's database. Each test
 * builds rows in a DataTable, saves them through a DAL update method, then reads the table back
 * with plain SQL to check inserts, edits and deletes. Empty supplies tables with no rows but the
 * real columns, and Add puts new rows in the Added state so the save inserts them. The two report
 * tests share one year of 2034 transport payables, which SeedYear writes once per test process
 * under a static lock and flag, and they check the monthly export DataSets computed from that
 * data.
 */
using System;
using System.Data;
using System.Linq;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these tests and the other StandIn
    /// classes do not write to the shared database at the same time.
    /// </summary>
    [Collection("StandIn")]
    public class PayableTests
    {
        /// <summary>
        /// Static, so the lock and flag are shared by every instance; xUnit creates a new instance
        /// for each test, yet the seed must be written only once per process.
        /// </summary>
        private static readonly object seedLock = new object();
        private static bool seeded;
        private readonly StandInFixture fx;

        public PayableTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        private DataTable Empty(string table)
        {
            // The always-false filter returns no rows but the table's full column schema, so new
            // rows get the real columns and types.
            return fx.Query("select * from " + table + " where 1 = 0");
        }

        private static DataRow Add(DataTable dt)
        {
            // NewRow alone leaves the row detached; adding it to the table marks it Added, so the
            // next save inserts it.
            DataRow row = dt.NewRow();
            dt.Rows.Add(row);
            return row;
        }

        // J44: a payable follow-up row inserted (RowID handed back), edited and deleted through UpdateFollowMain
        [Fact]
        public void FollowMainSaveReadsBack()
        {
            DALBalancePayableMain dal = new DALBalancePayableMain();
            DataTable dt = Empty("T_Balance_PayableInfoFollow");
            DataRow row = Add(dt);
            row["CustCode"] = "PF44";
            row["CustName"] = "PF44 供应商";
            row["TheirRange"] = new DateTime(2030, 5, 1);
            row["CurrencyType"] = "HKD";
            row["AmountReceivable"] = 880.5m;
            row["BusinessArea"] = "香港";
            row["IsCancel"] = "N";
            // The save writes the new RowID back into the row, and the next line reads it to find
            // the inserted record.
            Assert.True(dal.UpdateFollowMain(dt));
            decimal rowId = Convert.ToDecimal(row["RowID"]);
            DataRow back = fx.Query("select * from T_Balance_PayableInfoFollow where RowID = @p0", rowId).Rows[0];
            Assert.Equal("PF44 供应商", back["CustName"]);
            Assert.Equal(880.5m, back["AmountReceivable"]);
            Assert.Equal("香港", back["BusinessArea"]);

            // The same row is edited after its first save, and the read-back by the same RowID
            // shows the edited amount and CheckState.
            row["AmountReceivable"] = 900m;
            row["CheckState"] = "已确认";
            Assert.True(dal.UpdateFollowMain(dt));
            back = fx.Query("select * from T_Balance_PayableInfoFollow where RowID = @p0", rowId).Rows[0];
            Assert.Equal(900m, back["AmountReceivable"]);
            Assert.Equal("已确认", back["CheckState"]);

            // The values are copied before Delete, because a deleted row's current values can no
            // longer be read.
            object[] values = row.ItemArray;
            row.Delete();
            Assert.True(dal.UpdateFollowMain(dt));
            Assert.Empty(fx.Query("select * from T_Balance_PayableInfoFollow where RowID = @p0", rowId).Rows);

            // the save of a row that is gone fails
            DataRow gone = dt.Rows.Add(values);
            // AcceptChanges marks the re-added row Unchanged, as if it had been loaded. The edit
            // to Remark then makes it Modified, so the save issues an update for a RowID that no
            // longer exists.
            gone.AcceptChanges();
            gone["Remark"] = "x";
            // Assert.Throws matches the exact type, so the failure reaches the caller as a plain
            // Exception whose message begins with the adapter's concurrency text.
            Exception e = Assert.Throws<Exception>(() => dal.UpdateFollowMain(dt));
            Assert.StartsWith("Concurrency violation", e.Message);
        }

        // J45: requests under a payable saved, audited all at once by FatherRowID, edited and deleted; payment lines likewise
        [Fact]
        public void RequestsAuditAndPaymentLines()
        {
            // The parent payable is written directly with SQL, and the largest RowID for this
            // CustCode is taken as that parent.
            fx.Execute("insert into T_Balance_PayableInfoFollow (CustCode, CustName, AmountReceivable) values (@p0, @p0, @p1)", "PF45", 500m);
            decimal father = Convert.ToDecimal(fx.Query("select max(RowID) from T_Balance_PayableInfoFollow where CustCode = @p0", "PF45").Rows[0][0]);
            DALBalancePayableDetails requests = new DALBalancePayableDetails();
            // a payable without requests: nothing to audit
            Assert.False(requests.AuditBalancePayableDetails(father.ToString(), "Y", "2030-06-30", "li'si"));

            // Two requests, for 300 and 200, go under the same parent, both dated 2030-06-01.
            DataTable dt = Empty("T_Balance_PayableInfo");
            foreach (decimal money in new[] { 300m, 200m })
            {
                DataRow r = Add(dt);
                r["FatherRowID"] = father;
                r["RequestMoney"] = money;
                r["RequestMoneyDate"] = new DateTime(2030, 6, 1);
                r["Requester"] = "zhang";
            }
            Assert.True(requests.UpdateFollowDetails(dt));
            // One call audits every request with this FatherRowID. The auditor name contains an
            // apostrophe and the date is passed as text, and the read-back checks that both are
            // stored intact, the date as 2030-06-30.
            Assert.True(requests.AuditBalancePayableDetails(father.ToString(), "Y", "2030-06-30", "li'si"));
            // Ordering by RequestMoney puts the 200 request at index 0 and the 300 request at
            // index 1, which the edits below rely on.
            DataTable back = fx.Query("select * from T_Balance_PayableInfo where FatherRowID = @p0 order by RequestMoney", father);
            Assert.Equal(2, back.Rows.Count);
            foreach (DataRow r in back.Rows)
            {
                Assert.Equal("Y", r["RequestMoneyIsAuditing"]);
                Assert.Equal("li'si", r["RequestMoneyAuditer"]);
                Assert.Equal(new DateTime(2030, 6, 30), r["RequestMoneyAuditDate"]);
            }

            // The table returned by the fixture query goes straight to the save. In one call the
            // 200 request is marked paid in full and the 300 request is deleted.
            back.Rows[0]["PayedMoney"] = 200m;
            back.Rows[0]["IsAllPay"] = "Y";
            back.Rows[1].Delete();
            Assert.True(requests.UpdateFollowDetails(back));
            // Single asserts that exactly one request remains, and its audit flag is still Y after
            // the edit.
            DataRow kept = fx.Query("select * from T_Balance_PayableInfo where FatherRowID = @p0", father).Rows.Cast<DataRow>().Single();
            Assert.Equal(200m, kept["PayedMoney"]);
            Assert.Equal("Y", kept["IsAllPay"]);
            Assert.Equal("Y", kept["RequestMoneyIsAuditing"]);

            DALBalancePayableInfoDetails payments = new DALBalancePayableInfoDetails();
            // The payment lines hang off the same parent RowID as the requests.
            DataTable lines = Empty("T_Balance_PayableInfoDetail");
            foreach (decimal money in new[] { 150m, 50m })
            {
                DataRow r = Add(lines);
                r["FatherRowID"] = father;
                r["PayedMoney"] = money;
            }
            Assert.True(payments.UpdateFollowInfoDetails(lines));
            DataTable saved = fx.Query("select * from T_Balance_PayableInfoDetail where FatherRowID = @p0 order by PayedMoney", father);
            // 150 + 50 = 200 confirms that both lines were inserted.
            Assert.Equal(200m, saved.AsEnumerable().Sum(r => r.Field<decimal>("PayedMoney")));
            // Ordered by PayedMoney, index 0 is the 50 line and index 1 the 150 line. The 150 line
            // becomes 160 and the 50 line is deleted, leaving one line of 160.
            saved.Rows[1]["PayedMoney"] = 160m;
            saved.Rows[0].Delete();
            Assert.True(payments.UpdateFollowInfoDetails(saved));
            Assert.Equal(160m, fx.Query("select PayedMoney from T_Balance_PayableInfoDetail where FatherRowID = @p0", father).Rows.Cast<DataRow>().Single()[0]);
        }

        // J46: a transport payable batch with a payment line and a request line, each inserted, edited and deleted
        [Fact]
        public void TransportBatchWithPaymentAndRequestLines()
        {
            DALT_Balance_PayableInfoOfTrans batches = new DALT_Balance_PayableInfoOfTrans();
            DataTable dt = Empty("T_Balance_PayableInfoOfTrans");
            DataRow row = Add(dt);
            row["BillNo"] = "PT46-01";
            row["TheirRange"] = new DateTime(2030, 7, 1);
            row["TransportCompanyCode"] = "PT46";
            row["TransportCompanyName"] = "PT46 车行";
            row["CurrencyType"] = "RMB";
            row["AmountReceivable"] = 1200m;
            row["UnpaidMoney"] = 1200m;
            // The insert stores AmountReceivable and UnpaidMoney at 1200 each, and the batch is
            // then found again by its BillNo.
            Assert.True(batches.UpdatePayableInfoOfTrans(dt));
            DataTable batch = fx.Query("select * from T_Balance_PayableInfoOfTrans where BillNo = @p0", "PT46-01");
            // RowID comes back as a decimal, and this id links the payment and request lines
            // below.
            decimal id = (decimal)batch.Rows[0]["RowID"];
            Assert.Equal(1200m, batch.Rows[0]["AmountReceivable"]);
            // Lowering UnpaidMoney to 700 on the queried row and saving it updates the existing
            // batch.
            batch.Rows[0]["UnpaidMoney"] = 700m;
            Assert.True(batches.UpdatePayableInfoOfTrans(batch));
            Assert.Equal(700m, fx.Query("select UnpaidMoney from T_Balance_PayableInfoOfTrans where RowID = @p0", id).Rows[0][0]);

            DALT_Balance_PayableInfoOfTransDetail payments = new DALT_Balance_PayableInfoOfTransDetail();
            DataTable pay = Empty("T_Balance_PayableInfoOfTransDetail");
            DataRow p = Add(pay);
            p["FatherRowID"] = id;
            p["PayedMoney"] = 500m;
            p["Payer"] = "wang";
            // A payment line is inserted, re-queried, changed from 500 to 450 and finally deleted,
            // each step saved through the same method.
            Assert.True(payments.UpdatePayableInfoOfTransDetail(pay));
            pay = fx.Query("select * from T_Balance_PayableInfoOfTransDetail where FatherRowID = @p0", id);
            pay.Rows[0]["PayedMoney"] = 450m;
            Assert.True(payments.UpdatePayableInfoOfTransDetail(pay));
            Assert.Equal(450m, fx.Query("select PayedMoney from T_Balance_PayableInfoOfTransDetail where FatherRowID = @p0", id).Rows[0][0]);
            pay.Rows[0].Delete();
            Assert.True(payments.UpdatePayableInfoOfTransDetail(pay));
            Assert.Empty(fx.Query("select * from T_Balance_PayableInfoOfTransDetail where FatherRowID = @p0", id).Rows);

            DALT_Balance_PayableInfoOfTransRequestDetail requests = new DALT_Balance_PayableInfoOfTransRequestDetail();
            DataTable req = Empty("T_Balance_PayableInfoOfTransRequestDetail");
            DataRow q = Add(req);
            q["FatherRowID"] = id;
            q["RequestMoney"] = 600m;
            q["Requester"] = "zhao";
            q["RequestMoneyIsAuditing"] = "N";
            // The request starts unaudited. The edit below sets the audit flag and auditor, and
            // the read-back shows RequestMoney still at 600.
            Assert.True(requests.UpdatePayableInfoOfTransRequestDetail(req));
            req = fx.Query("select * from T_Balance_PayableInfoOfTransRequestDetail where FatherRowID = @p0", id);
            req.Rows[0]["RequestMoneyIsAuditing"] = "Y";
            req.Rows[0]["RequestMoneyAuditer"] = "li";
            Assert.True(requests.UpdatePayableInfoOfTransRequestDetail(req));
            DataRow audited = fx.Query("select * from T_Balance_PayableInfoOfTransRequestDetail where FatherRowID = @p0", id).Rows[0];
            Assert.Equal("Y", audited["RequestMoneyIsAuditing"]);
            Assert.Equal(600m, audited["RequestMoney"]);
            req.Rows[0].Delete();
            Assert.True(requests.UpdatePayableInfoOfTransRequestDetail(req));
            Assert.Empty(fx.Query("select * from T_Balance_PayableInfoOfTransRequestDetail where FatherRowID = @p0", id).Rows);

            // The batch row is deleted last, after its payment and request lines are gone, using
            // the table queried at the start of the test.
            batch.Rows[0].Delete();
            Assert.True(batches.UpdatePayableInfoOfTrans(batch));
            Assert.Empty(fx.Query("select * from T_Balance_PayableInfoOfTrans where RowID = @p0", id).Rows);
        }

        /// <summary>
        /// One year (2034) of transport payables, saved through J46 once: a USD supplier first billed in March, with a May bill
        /// in a month without a rate; an HKD supplier paid in full in March and not in June; an RMB supplier with two April bills.
        /// </summary>
        private void SeedYear()
        {
            // The lock together with the static flag makes the seed run once even if both report
            // tests call it. A second caller waits, then returns early.
            lock (seedLock)
            {
                if (seeded)
                    return;
                // Three rates are inserted: US dollar to Hong Kong dollar at 7.8 for 2034-03 and
                // 7.75 for 2034-06, and US dollar to renminbi at 6.5 for 2034-05, so May has no
                // USD-to-HKD rate.
                fx.Execute("insert into T_baseBalanceExchange_Rate (Contract_Currency, Balance_Currency, Exchange_Rate, Rate_Date) " +
                    "values (@p0, @p1, @p2, @p3), (@p0, @p1, @p4, @p5), (@p0, @p6, @p7, @p8)", "美元", "港币", 7.8m, "2034-03", 7.75m, "2034-06", "人民币", 6.5m, "2034-05");
                // Each entry is BillNo, company code, currency, amount, billing month and amount
                // paid. A paid amount of zero gets no payment line.
                object[][] bills =
                {
                    new object[] { "PY-1", "P34USD", "USD", 1000m, 3, 400m },
                    new object[] { "PY-2", "P34USD", "USD", 200m, 5, 0m },
                    new object[] { "PY-3", "P34HKD", "HKD", 500m, 3, 500m },
                    new object[] { "PY-4", "P34HKD", "HKD", 300m, 6, 0m },
                    new object[] { "PY-5", "P34RMB", "RMB", 800m, 4, 300m },
                    new object[] { "PY-6", "P34RMB", "RMB", 200m, 4, 200m },
                };
                DataTable dt = Empty("T_Balance_PayableInfoOfTrans");
                foreach (object[] b in bills)
                {
                    DataRow r = Add(dt);
                    r["BillNo"] = b[0];
                    r["TransportCompanyCode"] = b[1];
                    r["TransportCompanyName"] = b[1] + " 车行";
                    r["CurrencyType"] = b[2];
                    r["AmountReceivable"] = b[3];
                    // Every bill is dated the 10th of its month in 2034.
                    r["TheirRange"] = new DateTime(2034, (int)b[4], 10);
                }
                // All six batches are saved in one call before any payment line, because each
                // payment line needs its batch's RowID.
                Assert.True(new DALT_Balance_PayableInfoOfTrans().UpdatePayableInfoOfTrans(dt));
                DataTable pay = Empty("T_Balance_PayableInfoOfTransDetail");
                foreach (object[] b in bills.Where(b => (decimal)b[5] > 0))
                {
                    DataRow r = Add(pay);
                    // The parent RowID is looked up by BillNo among the saved batches. The loop
                    // covers PY-1, PY-3, PY-5 and PY-6.
                    r["FatherRowID"] = fx.Query("select RowID from T_Balance_PayableInfoOfTrans where BillNo = @p0", b[0]).Rows[0][0];
                    r["PayedMoney"] = b[5];
                }
                Assert.True(new DALT_Balance_PayableInfoOfTransDetail().UpdatePayableInfoOfTransDetail(pay));
                // The flag is set only after both saves have succeeded.
                seeded = true;
            }
        }

        private static SelectPaginationParameter Year(string year)
        {
            // The year alone is passed as the selection condition.
            return new SelectPaginationParameter { StrSqlSelectCondition = year };
        }

        // J47: HKD payable report: USD at the month's rate (none in May), HKD as is, RMB left out, the first payable under March
        [Fact]
        public void HkdPayableReportForAYear()
        {
            SeedYear();
            DataSet ds = new DALBalancePayableMain().SelectAccountPayableAge_ForExport(Year("2034"));
            DataTable info = ds.Tables["T_OutExcelMonth_Info"];
            // Only the USD and HKD suppliers appear; the RMB supplier is left out of the HKD
            // report.
            Assert.Equal(2, info.Rows.Count);

            // In a DataTable filter a doubled quote stands for one literal quote, so this matches
            // a CustCode of 'P34USD, the form in which the report returns codes.
            DataRow usd = info.Select("CustCode = '''P34USD'")[0];
            Assert.Equal("运输费用", usd["OperationType"]);
            Assert.Equal(0m, usd["January_Fee"]);
            // March is converted at 7.8: 1000 × 7.8 = 7800 billed, 400 × 7.8 = 3120 paid and 7800
            // − 3120 = 4680 outstanding, so March is not all back.
            Assert.Equal(7800m, usd["March_Fee"]);
            Assert.Equal(3120m, usd["March_RealFee"]);
            Assert.Equal(4680m, usd["March_Balance"]);
            Assert.Equal("N", usd["March_AllBack"]);
            // The 200 USD May bill shows as 0 because May has no USD-to-HKD rate. It adds nothing
            // to the totals, which equal March's figures.
            Assert.Equal(0m, usd["May_Fee"]);
            Assert.Equal("N", usd["May_AllBack"]);
            Assert.Equal(7800m, usd["TotalFee"]);
            Assert.Equal(3120m, usd["TotalRealFee"]);
            Assert.Equal(4680m, usd["TotalBalance"]);

            DataRow hkd = info.Select("CustCode = '''P34HKD'")[0];
            // HKD amounts are not converted. March's 500 is fully paid, so its balance is 0 and it
            // is all back; June's 300 is unpaid. The totals are 800 billed and 300 outstanding.
            Assert.Equal(500m, hkd["March_Fee"]);
            Assert.Equal(0m, hkd["March_Balance"]);
            Assert.Equal("Y", hkd["March_AllBack"]);
            Assert.Equal(300m, hkd["June_Balance"]);
            Assert.Equal("N", hkd["June_AllBack"]);
            Assert.Equal(800m, hkd["TotalFee"]);
            Assert.Equal(300m, hkd["TotalBalance"]);

            // One rate row lists the month rates. MayRate is null because the only May rate in the
            // seed converts to renminbi.
            DataRow rate = ds.Tables["T_OutExcelMonth_ExchangeRate"].Rows.Cast<DataRow>().Single();
            Assert.Equal(7.8m, rate["MarchRate"]);
            Assert.Equal(7.75m, rate["JuneRate"]);
            Assert.Equal(DBNull.Value, rate["MayRate"]);
        }

        // J48: RMB payable report: the two April bills of one supplier on one row, nothing converted, no rate row
        [Fact]
        public void RmbPayableReportForAYear()
        {
            SeedYear();
            DataSet ds = new DALBalancePayableMain().SelectAccountPayableAge_RMBForExport(Year("2034"));
            DataRow rmb = ds.Tables["T_OutExcelMonth_Info"].Rows.Cast<DataRow>().Single();
            // The code carries the same leading apostrophe as in the HKD report.
            Assert.Equal("'P34RMB", rmb["CustCode"]);
            Assert.Equal(0m, rmb["January_Fee"]);
            // The two April bills of 800 and 200 sum to 1000 on one row. Paid is 300 + 200 = 500,
            // leaving 500, so April is not all back.
            Assert.Equal(1000m, rmb["April_Fee"]);
            Assert.Equal(500m, rmb["April_RealFee"]);
            Assert.Equal(500m, rmb["April_Balance"]);
            Assert.Equal("N", rmb["April_AllBack"]);
            Assert.Equal(1000m, rmb["TotalFee"]);
            Assert.Equal(500m, rmb["TotalBalance"]);
            // Nothing is converted, so the rate table comes back empty.
            Assert.Empty(ds.Tables["T_OutExcelMonth_ExchangeRate"].Rows);
        }
    }
}
