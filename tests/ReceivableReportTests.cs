/*
 * Checks the receivable monthly and overdue export reports of DALBalanceFollow against a fixed
 * year of 2033 data. The constructor calls Seed before every test, but a static lock and flag let
 * only the first call write the rate rows, follow-up rows and received-money rows; later calls
 * return at once. Each test reads one report DataSet and checks per-customer month columns, totals
 * and the exchange-rate row. It does this for the current variant and the _old one, whose rows
 * differ in grouping and in code format.
 */
using System;
using System.Data;
using System.Linq;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    [Collection("StandIn")]
    public class ReceivableReportTests
    {
        private static readonly object seedLock = new object();
        private static bool seeded;
        private readonly StandInFixture fx;
        /// <summary>
        /// One DAL instance serves both the seed and the report calls of a test.
        /// </summary>
        private readonly DALBalanceFollow dal = new DALBalanceFollow();

        public ReceivableReportTests(StandInFixture fx)
        {
            this.fx = fx;
            Seed();
        }

        /// <summary>
        /// One year (2033) of receivables, saved once through the follow-up and collection saves (J34, J36):
        /// a USD customer first billed in March (due in April), with an April bill and a May bill (no USD→HKD rate in May);
        /// an HKD customer in two areas; an RMB customer in two areas, its March bill due in May.
        /// </summary>
        private void Seed()
        {
            lock (seedLock)
            {
                if (seeded)
                    return;
                // The rates are USD to HKD at 7.8 for 2033-03 and 7.75 for 2033-04, and USD to RMB
                // at 6.5 for 2033-05, so May has no USD-to-HKD rate.
                fx.Execute("insert into T_baseBalanceExchange_Rate (Contract_Currency, Balance_Currency, Exchange_Rate, Rate_Date) " +
                    "values (@p0, @p1, @p2, @p3), (@p0, @p1, @p4, @p5), (@p0, @p6, @p7, @p8)", "美元", "港币", 7.8m, "2033-03", 7.75m, "2033-04", "人民币", 6.5m, "2033-05");
                object[][] bills =
                {
                    // CustCode, area, type, currency, amount, billing month, day, credit days, IsAllback, received
                    new object[] { "R33USD", "深圳", "海运业务", "USD", 1000m, 3, 10, 30, "N", 400m },
                    new object[] { "R33USD", "深圳", "海运业务", "USD", 50m, 4, 1, 0, "N", 0m },
                    new object[] { "R33USD", "深圳", "海运业务", "USD", 100m, 5, 10, 0, "N", 0m },
                    new object[] { "R33HKD", "深圳", "运输业务", "HKD", 500m, 3, 20, 0, "Y", 500m },
                    new object[] { "R33HKD", "香港", "运输业务", "HKD", 300m, 4, 5, 0, "N", 0m },
                    new object[] { "R33RMB", "深圳", "空运业务", "RMB", 800m, 3, 15, 60, "N", 300m },
                    new object[] { "R33RMB", "广州", "空运业务", "RMB", 200m, 6, 15, 0, "Y", 200m },
                };
                // The lookups by id -1 are used here for their tables' columns, and the seed adds
                // its rows to these tables.
                DataTable follow = dal.SeleBalanceFollowInfoByRowID(-1).Tables["T_Balance_ReceivableInfoFollow"];
                DataTable received = dal.SeleBalance_ReceivableInfo(-1).Tables["T_Balance_ReceivableInfo"];
                foreach (object[] b in bills)
                {
                    DataRow r = follow.NewRow();
                    r["CustCode"] = b[0];
                    r["CustName"] = b[0] + " 客户";
                    r["OperationArea"] = b[1];
                    r["OperationType"] = b[2];
                    r["CurrencyType"] = b[3];
                    r["AmountReceivable"] = b[4];
                    r["TheirRange"] = new DateTime(2033, (int)b[5], (int)b[6]);
                    r["EndBillDay"] = b[7];
                    r["IsAllback"] = b[8];
                    r["SalesMan"] = "业务甲";
                    follow.Rows.Add(r);
                    // Saving right after each add fills the new row's RowID, which the
                    // received-money row below takes as its FatherRowID.
                    Assert.True(dal.UpdateReceivableInfoFollow(follow));
                    if ((decimal)b[9] > 0)
                    {
                        DataRow c = received.NewRow();
                        c["FatherRowID"] = r["RowID"];
                        c["ReceivedMoney"] = b[9];
                        c["CurrencyType"] = b[3];
                        received.Rows.Add(c);
                    }
                }
                // All received-money rows are saved in one call, once every parent row exists.
                Assert.True(new DALBalanceFollowDetail().UpdateReceivableInfoFollowDetail(received));
                seeded = true;
            }
        }

        private static SelectPaginationParameter Year(string condition = "")
        {
            // The year is fixed at 2033, and the optional extra SQL condition goes in
            // ExtendedProperties under the key CondtionStr.
            SelectPaginationParameter param = new SelectPaginationParameter { StrSqlSelectCondition = "2033" };
            param.ExtendedProperties["CondtionStr"] = condition;
            return param;
        }

        private static DataRow Cust(DataTable table, string custCode)
        {
            // Apostrophes are doubled so DataTable.Select reads them literally, and Single fails
            // unless exactly one row matches.
            return table.Select("CustCode = '" + custCode.Replace("'", "''") + "'").Single();
        }

        private static void AssertRates(DataSet ds)
        {
            // There is exactly one rate row. March and April have USD-to-HKD rates while May has
            // only a USD-to-RMB rate, so MayRate is null.
            DataRow rate = ds.Tables["T_OutExcelMonth_ExchangeRate"].Rows.Cast<DataRow>().Single();
            Assert.Equal(7.8m, rate["MarchRate"]);
            Assert.Equal(7.75m, rate["AprilRate"]);
            Assert.Equal(DBNull.Value, rate["MayRate"]);
        }

        // J39: HKD monthly report by billing month; USD at the month's rate (none in May); areas of one customer merged; old variant per area
        [Fact]
        public void HkdReceivableReportForAYear()
        {
            DataSet ds = dal.SelectAccountReceivableAge_ForExport(Year());
            DataTable info = ds.Tables["T_OutExcelMonth_Info"];
            // The USD and HKD customers give two rows, the HKD customer's two areas merged into
            // one. The RMB customer is left out, and codes carry a leading apostrophe.
            Assert.Equal(2, info.Rows.Count);
            DataRow usd = Cust(info, "'R33USD");
            Assert.Equal("海运业务", usd["OperationType"]);
            Assert.Equal("业务甲", usd["SaleMan"]);
            Assert.Equal(0m, usd["January_Fee"]);
            // March: 1000 × 7.8 = 7800 billed and 400 × 7.8 = 3120 received, leaving 4680.
            Assert.Equal(7800m, usd["March_Fee"]);
            Assert.Equal(3120m, usd["March_RealFee"]);
            Assert.Equal(4680m, usd["March_Balance"]);
            Assert.Equal("N", usd["March_AllBack"]);
            // April: 50 × 7.75 = 387.5. May's 100 USD shows 0 for lack of a rate. Totals are 7800
            // + 387.5 = 8187.5 billed and 8187.5 − 3120 = 5067.5 outstanding.
            Assert.Equal(387.5m, usd["April_Fee"]);
            Assert.Equal(0m, usd["May_Fee"]);
            Assert.Equal(8187.5m, usd["TotalFee"]);
            Assert.Equal(3120m, usd["TotalRealFee"]);
            Assert.Equal(5067.5m, usd["TotalBalance"]);
            DataRow hkd = Cust(info, "'R33HKD");
            // The seed saved this customer's type as 运输业务, while the report's OperationType column
            // reads 陆运业务.
            Assert.Equal("陆运业务", hkd["OperationType"]);
            // March's 500 from 深圳 and April's 300 from 香港 sit on one row, with 500 of 800
            // received.
            Assert.Equal(500m, hkd["March_Fee"]);
            Assert.Equal("Y", hkd["March_AllBack"]);
            Assert.Equal(300m, hkd["April_Fee"]);
            Assert.Equal(800m, hkd["TotalFee"]);
            Assert.Equal(500m, hkd["TotalRealFee"]);
            Assert.Equal(300m, hkd["TotalBalance"]);
            AssertRates(ds);

            // the caller's extra filter
            DataRow hk = dal.SelectAccountReceivableAge_ForExport(Year(" and OperationArea = '香港'")).Tables["T_OutExcelMonth_Info"].Rows.Cast<DataRow>().Single();
            // Only the HKD customer's 香港 bill passes the filter, so March is 0 and the total is
            // its 300.
            Assert.Equal(0m, hk["March_Fee"]);
            Assert.Equal(300m, hk["TotalFee"]);

            // old variant: one row per customer and area, codes as they are
            ds = dal.SelectAccountReceivableAge_ForExport_old(Year());
            info = ds.Tables["T_OutExcelMonth_Info"];
            // There are three rows here: the USD customer plus one row for each HKD area, with
            // codes lacking the leading apostrophe.
            Assert.Equal(3, info.Rows.Count);
            usd = Cust(info, "R33USD");
            Assert.Equal(0m, usd["January_Fee"]);
            Assert.Equal(7800m, usd["March_Fee"]);
            Assert.Equal(8187.5m, usd["TotalFee"]);
            Assert.Equal(500m, info.Select("CustCode = 'R33HKD' and OperationArea = '深圳'").Single()["March_Fee"]);
            Assert.Equal(300m, info.Select("CustCode = 'R33HKD' and OperationArea = '香港'").Single()["April_Fee"]);
            AssertRates(ds);
        }

        // J40: RMB monthly report: no conversion, the two areas merged, no rate row; old variant merged by name
        [Fact]
        public void RmbReceivableReportForAYear()
        {
            // Both variants give one row for the RMB customer with the same figures. The
            // apostrophe is stripped so the same check fits both code forms.
            foreach (DataSet ds in new[] { dal.SelectAccountReceivableAge_RMBForExport(Year()), dal.SelectAccountReceivableAge_RMBForExport_old(Year()) })
            {
                DataRow rmb = ds.Tables["T_OutExcelMonth_Info"].Rows.Cast<DataRow>().Single();
                Assert.Equal("R33RMB", rmb["CustCode"].ToString().TrimStart('\''));
                Assert.Equal("空运业务", rmb["OperationType"]);
                Assert.Equal(0m, rmb["January_Fee"]);
                // March's 800 from 深圳 with 300 received leaves 500, and June's 200 from 广州 is
                // fully received. Totals are 1000, 500 and 500.
                Assert.Equal(800m, rmb["March_Fee"]);
                Assert.Equal(300m, rmb["March_RealFee"]);
                Assert.Equal(500m, rmb["March_Balance"]);
                Assert.Equal("N", rmb["March_AllBack"]);
                Assert.Equal(200m, rmb["June_Fee"]);
                Assert.Equal(0m, rmb["June_Balance"]);
                Assert.Equal(1000m, rmb["TotalFee"]);
                Assert.Equal(500m, rmb["TotalRealFee"]);
                Assert.Equal(500m, rmb["TotalBalance"]);
                Assert.Empty(ds.Tables["T_OutExcelMonth_ExchangeRate"].Rows);
            }
        }

        // J41: HKD overdue report by due month at the billing month's rate, rates and billing months listed; one row per customer
        [Fact]
        public void HkdOverdueReportForAYear()
        {
            // The overdue report places each bill in its due month, the billing date plus
            // EndBillDay credit days, and returns it in T_OutExcelMonth_Info1.
            DataTable info = dal.SelectOverdueAccountReceivableAge_ForExport(Year()).Tables["T_OutExcelMonth_Info1"];
            Assert.Equal(2, info.Rows.Count);
            DataRow usd = Cust(info, "'R33USD");
            // The USD March bill of 10 March plus 30 days falls due on 9 April, and the April bill
            // has no credit, so April holds 7800 + 387.5 = 8187.5 billed, 3120 received and 5067.5
            // outstanding, while March shows 0.
            Assert.Equal(0m, usd["March_Fee"]);
            Assert.Equal(8187.5m, usd["April_Fee"]);
            Assert.Equal(3120m, usd["April_RealFee"]);
            Assert.Equal(5067.5m, usd["April_Balance"]);
            Assert.Equal("N", usd["April_AllBack"]);
            // The rates and billing months of a due month are joined with '/', and sorting makes
            // the check independent of their order.
            Assert.Equal(new[] { "7.75", "7.8" }, usd["April_Rate"].ToString().Split('/').OrderBy(s => s));
            Assert.Equal(new[] { "2033-03", "2033-04" }, usd["April_TheirRange"].ToString().Split('/').OrderBy(s => s));
            // The May bill falls due in May. With no May rate its fee is 0, yet its billing month
            // is still listed.
            Assert.Equal(0m, usd["May_Fee"]);
            Assert.Equal("2033-05", usd["May_TheirRange"]);
            Assert.Equal(8187.5m, usd["TotalFee"]);
            Assert.Equal(5067.5m, usd["TotalBalance"]);
            DataRow hkd = Cust(info, "'R33HKD");
            // With no credit days, the HKD bills fall due in their billing months.
            Assert.Equal(500m, hkd["March_Fee"]);
            Assert.Equal(300m, hkd["April_Fee"]);
            Assert.Equal(800m, hkd["TotalFee"]);
            Assert.Equal(300m, hkd["TotalBalance"]);

            // old variant: by billing month, with the rate row
            DataSet ds = dal.SelectOverdueAccountReceivableAge_ForExport_Old(Year());
            // The old overdue variant groups by billing month and keeps the rate table.
            info = ds.Tables["T_OutExcelMonth_Info"];
            Assert.Equal(2, info.Rows.Count);
            usd = Cust(info, "'R33USD");
            Assert.Equal(0m, usd["January_Fee"]);
            Assert.Equal(7800m, usd["March_Fee"]);
            Assert.Equal(387.5m, usd["April_Fee"]);
            hkd = Cust(info, "'R33HKD");
            Assert.Equal(500m, hkd["March_Fee"]);
            Assert.Equal(800m, hkd["TotalFee"]);
            AssertRates(ds);
        }

        // J42: RMB overdue report by due month (the March bill due in May), areas merged; old variant by billing month
        [Fact]
        public void RmbOverdueReportForAYear()
        {
            // The RMB March bill of 15 March plus 60 days falls due on 14 May, so its 800 billed,
            // 300 received and 500 outstanding show under May, with 2033-03 as the billing month.
            DataRow rmb = dal.SelectOverdueAccountReceivableAge_RMBForExport(Year()).Tables["T_OutExcelMonth_Info1"].Rows.Cast<DataRow>().Single();
            Assert.Equal("'R33RMB", rmb["CustCode"]);
            Assert.Equal(0m, rmb["March_Fee"]);
            Assert.Equal(800m, rmb["May_Fee"]);
            Assert.Equal(300m, rmb["May_RealFee"]);
            Assert.Equal(500m, rmb["May_Balance"]);
            Assert.Equal("N", rmb["May_AllBack"]);
            Assert.Equal("2033-03", rmb["May_TheirRange"]);
            Assert.Equal(200m, rmb["June_Fee"]);
            Assert.Equal(1000m, rmb["TotalFee"]);
            Assert.Equal(500m, rmb["TotalBalance"]);

            // The old variant groups by billing month: 800 in March and 200 in June.
            rmb = dal.SelectOverdueAccountReceivableAge_RMBForExport_Old(Year()).Tables["T_OutExcelMonth_Info"].Rows.Cast<DataRow>().Single();
            Assert.Equal(0m, rmb["January_Fee"]);
            Assert.Equal(800m, rmb["March_Fee"]);
            Assert.Equal(200m, rmb["June_Fee"]);
            Assert.Equal(1000m, rmb["TotalFee"]);
            Assert.Equal(500m, rmb["TotalBalance"]);
        }
    }
}
