/*
 * Saves plain and transport JIT bills, a receivable cost statement and a stock bill through the
 * BLL and DAL save methods, then reads the stored rows back with fx.Query. Each test builds its
 * rows in memory as Added rows with no number, so the save must assign the number and carry it
 * into the detail rows. The same in-memory rows are then edited or deleted and saved again through
 * the direct DAL update methods. Other cases put a failing detail row next to a valid header and
 * check that no header row is left afterwards.
 */
using System;
using System.Data;
using System.Linq;
using MODEL;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// J24–J26: JIT bills with their daily pallets, the receivable cost statement and the stock bill.
    /// </summary>
    [Collection("StandIn")]
    public class JitStockBillTests
    {
        private readonly StandInFixture fx;

        public JitStockBillTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Gives the year-month part that generated bill numbers are expected to contain, read from
        /// the clock when each assertion runs.
        /// </summary>
        private static string Month()
        {
            return DateTime.Now.ToString("yyyyMM");
        }

        // A JIT bill of one header and one detail row per day of June; the header's range is the month.
        private static DataSet JitSet(bool trans, int year, params int[] days)
        {
            // Columns are added in the exact order the positional Rows.Add calls below rely on, so
            // reordering a column shifts every value.
            DataSet ds = new DataSet();
            DataTable main = ds.Tables.Add(trans ? "T_JitTransBillMain" : "T_JitBillMain");
            foreach (string c in new[] { "BillNo", "Remark", "Recorder", "IsAuditing", "Auditor" })
                main.Columns.Add(c);
            foreach (string c in new[] { "TheirRange", "RecordDate", "AuditingDate" })
                main.Columns.Add(c, typeof(DateTime));
            foreach (string c in new[] { "PayMoney", "RepMoney", "BillMoney" })
                main.Columns.Add(c, typeof(decimal));
            // BillNo is left null so the save has to assign it, Remark is "JIT" plus the year so
            // the header can be found without its number, and TheirRange is the first of June of
            // that year.
            main.Rows.Add(null, "JIT" + year, "rec", "N", null, new DateTime(year, 6, 1), DateTime.Today, null, 75m, 0m, 75m);
            DataTable det = ds.Tables.Add(trans ? "T_JitTransBillDetails" : "T_JitBillDetails");
            det.Columns.Add("Date", typeof(DateTime));
            foreach (string c in new[] { "YesterdayPlate", "InPlate", "OutPlate", "RemainPlate", "BalancePlate" })
                det.Columns.Add(c, typeof(int));
            det.Columns.Add("BalanceMoney", typeof(decimal));
            det.Columns.Add("BillNo");
            det.Columns.Add("TheirRange", typeof(DateTime));
            // Each day gets YesterdayPlate = remain, 5 in, 3 out, Remain and BalancePlate = remain
            // + 2, and BalanceMoney = (remain + 2) * 2.5; days 1, 2, 3 give remain 10, 12, 14 and
            // money 30, 35, 40. BillNo and TheirRange stay null for the save to fill.
            int remain = 10;
            foreach (int day in days)
            {
                det.Rows.Add(new DateTime(year, 6, day), remain, 5, 3, remain + 2, remain + 2, (remain + 2) * 2.5m);
                remain += 2;
            }
            return ds;
        }

        // J24: BillNo and the header's TheirRange reach every day; then the direct saves edit the header, edit a day, delete a day
        // (another bill's row for that day stays).
        [Theory]
        [InlineData(false, 2011)]
        [InlineData(true, 2012)]
        public void JitBillDetailsCarryNumberAndRange(bool trans, int year)
        {
            string mainTable = trans ? "T_JitTransBillMain" : "T_JitBillMain";
            string detTable = trans ? "T_JitTransBillDetails" : "T_JitBillDetails";
            // Three days, so the third stored detail should carry BalanceMoney 40 by the trace in
            // JitSet.
            DataSet ds = JitSet(trans, year, 1, 2, 3);

            string billNo = trans ? new BLLJitBill().UpdateJitTransBill(ds) : new BLLJitBill().UpdateJitBill(ds);

            // Transport bills get the JZ prefix and plain ones JT, followed by the year-month and
            // four digits.
            Assert.Matches("^" + (trans ? "JZ" : "JT") + Month() + "[0-9]{4}$", billNo);
            DataTable back = fx.Query("SELECT [Date], TheirRange, RemainPlate, BalanceMoney FROM " + detTable + " WHERE BillNo = @p0 ORDER BY [Date]", billNo);
            Assert.Equal(3, back.Rows.Count);
            // No detail row set TheirRange, so each stored value must be copied from the header's
            // first of June.
            Assert.All(back.Rows.Cast<DataRow>(), r => Assert.Equal(new DateTime(year, 6, 1), r["TheirRange"]));
            Assert.Equal(new DateTime(year, 6, 3), back.Rows[2]["Date"]);
            Assert.Equal(40m, back.Rows[2]["BalanceMoney"]);

            // A second bill with a single row dated the third of June, the same day that is
            // deleted below, so the delete can be checked to touch only the first bill's row.
            string otherNo = trans ? new BLLJitBill().UpdateJitTransBill(JitSet(trans, year, 3)) : new BLLJitBill().UpdateJitBill(JitSet(trans, year, 3));
            // These edits reuse the rows the BLL save just stored; the header already holds its
            // assigned BillNo, which the direct updates need to find the stored rows.
            ds.Tables[mainTable].Rows[0]["IsAuditing"] = "Y";
            ds.Tables[mainTable].Rows[0]["Auditor"] = "aud";
            DataTable det = ds.Tables[detTable];
            det.Rows[0]["InPlate"] = 9;
            det.Rows[2].Delete();
            // Header is updated before the details, and each direct save reports success as true.
            Assert.True(trans ? new DALJitTransBill().UpdateJitBill(ds.Tables[mainTable]) : new DALJitBill().UpdateJitBill(ds.Tables[mainTable]));
            Assert.True(trans ? new DALJitTransBillDetails().UpdateJitDetails(det) : new DALJitBillDetails().UpdateJitDetails(det));

            Assert.Equal("aud", fx.Query("SELECT Auditor FROM " + mainTable + " WHERE BillNo = @p0", billNo).Rows[0][0]);
            back = fx.Query("SELECT InPlate FROM " + detTable + " WHERE BillNo = @p0 ORDER BY [Date]", billNo);
            // The third day was deleted, leaving two rows, and the first day now shows the edited
            // InPlate of 9.
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal(9, back.Rows[0]["InPlate"]);
            Assert.Single(fx.Query("SELECT [Date] FROM " + detTable + " WHERE BillNo = @p0", otherNo).Rows);
        }

        // J24: a day saved twice breaks the detail insert inside the shared transaction, and the header goes with it.
        [Fact]
        public void JitDetailFailureLeavesNoHeader()
        {
            // Two detail rows for the same day, so the second detail insert fails.
            DataSet ds = JitSet(false, 2013, 4, 4);

            // Throws requires exactly System.Exception, and its message names the detail table.
            Exception e = Assert.Throws<Exception>(() => new BLLJitBill().UpdateJitBill(ds));
            Assert.Contains("T_JitBillDetails", e.Message);

            // The number was written into the header row before the failure, so it is readable
            // here although nothing was kept.
            string billNo = ds.Tables["T_JitBillMain"].Rows[0]["BillNo"].ToString();
            Assert.StartsWith("JT" + Month(), billNo);
            // Searching by Remark as well catches a header stored under any number.
            Assert.Equal(0, fx.Query("SELECT BillNo FROM T_JitBillMain WHERE BillNo = @p0 OR Remark = @p1", billNo, "JIT2013").Rows.Count);
        }

        /// <summary>
        /// Every column is text, including TheirRange as "2015-06"; BillNO is null and the row is
        /// Added, which is what lets insertCostRecAbleBill number it.
        /// </summary>
        private static DataTable CostBill(DataSet ds)
        {
            DataTable bill = ds.Tables.Add("T_CostRecAbleBill");
            foreach (string c in new[] { "BillNO", "TheirRange", "CustCode", "CustName", "ServiceTypeCode", "ServiceTypeName", "Remark", "Recorder", "Operation_Company_Code", "Sys_Company_Code" })
                bill.Columns.Add(c);
            bill.Rows.Add(null, "2015-06", "J25C", "客户J25", "ST1", "运输", "六月", "rec", "OC1", "SC1");
            return bill;
        }

        // The lines arrive as rows of the receivable transport view, which has the detail table's columns.
        private DataTable TransportLines(DataSet ds)
        {
            // WHERE 1 = 0 returns no rows but the full column set of the detail table; renaming it
            // gives the table name the insert reads its lines from.
            DataTable lines = fx.Query("SELECT * FROM T_CostRecAbleBillDetail WHERE 1 = 0");
            lines.TableName = "V_ReceivableTransportInformation";
            ds.Tables.Add(lines);
            return lines;
        }

        // J25: the statement gets its number, each transport line is saved with it; the header can then be deleted.
        [Fact]
        public void CostStatementSavesItsTransportLines()
        {
            DataSet ds = new DataSet();
            DataTable bill = CostBill(ds);
            DataTable lines = TransportLines(ds);
            lines.Rows.Add(lines.NewRow());
            lines.Rows.Add(lines.NewRow());
            for (int i = 0; i < 2; i++)
            {
                lines.Rows[i]["CN_DispatchingCode"] = "J25D" + i;
                lines.Rows[i]["ComputeVehicleDate"] = new DateTime(2015, 6, 10 + i);
                lines.Rows[i]["CN_Trans"] = 1200.5m + i;
                lines.Rows[i]["CN_CarTpye"] = "5T";
                lines.Rows[i]["ChildCode"] = i + 1;
                lines.Rows[i]["Remark"] = "六月第" + (i + 1) + "趟";
            }

            // Called on the DAL directly; it returns the new statement number.
            string billNo = new DALCostRecAbleBill().insertCostRecAbleBill(ds);

            Assert.Matches("^DZ" + Month() + "[0-9]{4}$", billNo);
            Assert.Equal("J25C", fx.Query("SELECT CustCode FROM T_CostRecAbleBill WHERE BillNO = @p0", billNo).Rows[0][0]);
            // Ordering by dispatching code makes the second row J25D1, which should carry CN_Trans
            // 1200.5 + 1 = 1201.5, ChildCode 2 and the eleventh of June.
            DataTable back = fx.Query("SELECT CN_DispatchingCode, CN_Trans, ChildCode, ComputeVehicleDate, Remark FROM T_CostRecAbleBillDetail WHERE BillNO = @p0 ORDER BY CN_DispatchingCode", billNo);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("J25D1", back.Rows[1]["CN_DispatchingCode"]);
            Assert.Equal(1201.5m, back.Rows[1]["CN_Trans"]);
            Assert.Equal(2, back.Rows[1]["ChildCode"]);
            Assert.Equal(new DateTime(2015, 6, 11), back.Rows[1]["ComputeVehicleDate"]);
            Assert.Equal("六月第2趟", back.Rows[1]["Remark"]);

            // The header row still holds its Added values from the insert, so deleting it and
            // saving removes the stored header by its number.
            bill.Rows[0].Delete();
            Assert.True(new DALCostRecAbleBill().UpdateCostRecAbleBill_ADD(bill));
            Assert.Equal(0, fx.Query("SELECT BillNO FROM T_CostRecAbleBill WHERE BillNO = @p0", billNo).Rows.Count);
        }

        // J25: a header that is not new gets no number, and the statement is refused.
        [Fact]
        public void CostStatementWithoutNumberIsRefused()
        {
            DataSet ds = new DataSet();
            // AcceptChanges turns the header into an Unchanged row, which the insert does not
            // number, so it stops with the message checked below.
            CostBill(ds).AcceptChanges();

            Exception e = Assert.ThrowsAny<Exception>(() => new DALCostRecAbleBill().insertCostRecAbleBill(ds));

            Assert.Equal("保存失败，未取得对帐单号。", e.Message);
        }

        // J25: a line removed from the list stops the save, and the numbered header goes with it.
        [Fact]
        public void CostStatementWithARemovedLineLeavesNoHeader()
        {
            DataSet ds = new DataSet();
            // No number is ever known for this header, so a unique CustCode is the only way to
            // look for it afterwards.
            CostBill(ds).Rows[0]["CustCode"] = "J25R";
            DataTable lines = TransportLines(ds);
            lines.Rows.Add(lines.NewRow());
            // Accepting and then deleting leaves a Deleted row; reading a field of such a row in
            // ADO.NET throws DeletedRowInaccessibleException, which is the error expected from the
            // insert.
            lines.AcceptChanges();
            lines.Rows[0].Delete();

            Assert.Throws<DeletedRowInaccessibleException>(() => new DALCostRecAbleBill().insertCostRecAbleBill(ds));

            Assert.Equal(0, fx.Query("SELECT BillNO FROM T_CostRecAbleBill WHERE CustCode = @p0", "J25R").Rows.Count);
        }

        // J26: the stock bill's code reaches both details; then a detail edit, a header edit, and a detail delete that leaves the other detail.
        [Fact]
        public void StockBillWithTwoDetails()
        {
            // The typed DataSet supplies the T_StockBillMain and T_StockBillDetails tables with
            // their schemas.
            DataSetStockBill ds = new DataSetStockBill();
            DataRow main = ds.T_StockBillMain.NewRow();
            main["TheirRange"] = new DateTime(2015, 6, 1); main["Position_Code"] = "P1"; main["Position_Name"] = "一号仓";
            main["StartDate"] = new DateTime(2015, 6, 1); main["EndDate"] = new DateTime(2015, 6, 30);
            main["BalanceCustomerCode"] = "J26C"; main["FreeDays"] = 5; main["Recorder"] = "rec"; main["WayB_Audit"] = "N";
            ds.T_StockBillMain.Rows.Add(main);
            foreach (string order in new[] { "J26O1", "J26O2" })
            {
                DataRow d = ds.T_StockBillDetails.NewRow();
                d["Type"] = "入库"; d["OrderCode"] = order; d["Piece"] = 10m; d["GrossWeight"] = 123.456m; d["StockDays"] = 12;
                d["InStockDate"] = new DateTime(2015, 6, 3); d["BalanceCustomerCode"] = "J26C"; d["Recorder"] = "rec";
                ds.T_StockBillDetails.Rows.Add(d);
            }

            // UpdateStockBalanceBill returns null when the save succeeds; on failure it hands back
            // the DataSet, as the last case shows.
            Assert.Null(new DALStockBillMain().UpdateStockBalanceBill(ds));

            // The save wrote the CC number into the in-memory header row.
            string billCode = main["BillCode"].ToString();
            Assert.Matches("^CC" + Month() + "[0-9]{4}$", billCode);
            DataTable back = fx.Query("SELECT OrderCode, GrossWeight, StockDays FROM T_StockBillDetails WHERE BillCode = @p0 ORDER BY OrderCode", billCode);
            Assert.Equal(2, back.Rows.Count);
            // A GrossWeight of 123.456 must come back with all three decimals.
            Assert.Equal(123.456m, back.Rows[1]["GrossWeight"]);

            // Row 1 is order J26O2, so after the save the stored StockDays ordered by OrderCode
            // read 12 then 20.
            ds.T_StockBillDetails.Rows[1]["StockDays"] = 20;
            Assert.True(new DALStockBillDetails().UpdateUpdateStockBillDetail(ds.T_StockBillDetails));
            main["WayB_Audit"] = "Y";
            Assert.True(new DALStockBillMain().UpdateStockBillMain(ds.T_StockBillMain));
            back = fx.Query("SELECT StockDays FROM T_StockBillDetails WHERE BillCode = @p0 ORDER BY OrderCode", billCode);
            Assert.Equal(new object[] { 12, 20 }, new[] { back.Rows[0][0], back.Rows[1][0] });
            Assert.Equal("Y", fx.Query("SELECT WayB_Audit FROM T_StockBillMain WHERE BillCode = @p0", billCode).Rows[0][0]);

            // Deleting J26O1 and saving again must leave only J26O2 under the bill.
            ds.T_StockBillDetails.Rows[0].Delete();
            Assert.True(new DALStockBillDetails().UpdateUpdateStockBillDetail(ds.T_StockBillDetails));
            back = fx.Query("SELECT OrderCode FROM T_StockBillDetails WHERE BillCode = @p0", billCode);
            Assert.Equal("J26O2", ((DataRow)Assert.Single(back.Rows))[0]);

            // a detail removed from the list stops the save, and the new bill goes with it
            DataSetStockBill removed = new DataSetStockBill();
            DataRow other = removed.T_StockBillMain.NewRow();
            other["BalanceCustomerCode"] = "J26R";
            removed.T_StockBillMain.Rows.Add(other);
            DataRow gone = removed.T_StockBillDetails.NewRow();
            gone["OrderCode"] = "J26O3";
            removed.T_StockBillDetails.Rows.Add(gone);
            // Accepting before deleting makes the detail a Deleted row rather than a discarded
            // Added one, which makes the save fail.
            gone.AcceptChanges();
            gone.Delete();
            // Assert.Same checks that the failed save returned the very DataSet it was given.
            Assert.Same(removed, new DALStockBillMain().UpdateStockBalanceBill(removed));
            Assert.Equal(0, fx.Query("SELECT BillCode FROM T_StockBillMain WHERE BalanceCustomerCode = @p0", "J26R").Rows.Count);
        }
    }
}
