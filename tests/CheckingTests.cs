/*
 * Exercises the account checking order business layer against the shared "StandIn" database
 * fixture. Orders are built on an empty read so their tables carry every column, filled with line
 * rows, saved with UpdateAccountCheckingOrder and read back by batch. Save treats a null return as
 * success and a non-null data set as a failed save, and the tests assert on that. Each test uses
 * its own batch labels so its rows don't mix with other tests' rows in the shared tables. The
 * fixture's Query and Execute look at or change rows behind the business layer, for example to
 * make the client's copy stale.
 */
using System;
using System.Data;
using DAL;
using MODEL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>对账单 (J12–J15)</summary>
    [Collection("StandIn")]
    public class CheckingTests
    {
        /// <summary>
        /// Table names inside the data set that SelectAccountCheckingOrder returns: Main holds the
        /// order header and the other three hold its lines of different kinds.
        /// </summary>
        private const string Main = "T_Balance_AccountCheckingOrder_Main";
        private const string Details = "T_Balance_AccountCheckingOrder_Details";
        private const string ZG = "T_Balance_AccountCheckingOrder_ZGDetails";
        private const string DB = "T_Balance_AccountCheckingOrder_DBDetails";
        /// <summary>
        /// Injected by xUnit as the collection fixture, so the same database is shared with every
        /// other test class in the "StandIn" collection.
        /// </summary>
        private readonly StandInFixture fx;
        private readonly BBalanceAccountCheckingOrder bll = new BBalanceAccountCheckingOrder();

        public CheckingTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        // The empty tables of J12 give the client the columns of a new order.
        private DataSet NewOrder(string batch, string type, string car, string shortTranCompany)
        {
            // The condition 1=0 is false for every row, so the read returns the full schema with
            // no rows; IsNotPagination skips paging.
            DataSet ds = bll.SelectAccountCheckingOrder(new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " AND 1=0" });
            DataRow m = ds.Tables[Main].NewRow();
            m["AccountBatch"] = batch;
            m["AccountType"] = type;
            m["AccountCarNumber"] = car;
            m["ShortTranCompanyName"] = shortTranCompany;
            m["AccountDate"] = new DateTime(2015, 6, 30);
            // The save must keep this total unchanged, which J13 asserts after the first read.
            m["AccountTotalFee"] = 1500.50m;
            // New orders start unaudited; J14 then audits and unaudits one.
            m["IsAuditing"] = "N";
            ds.Tables[Main].Rows.Add(m);
            return ds;
        }

        /// <summary>
        /// Adds an Added row to the named table with one column set and returns it, so callers can
        /// set further columns on it.
        /// </summary>
        private static DataRow Line(DataSet ds, string table, string column, object value)
        {
            DataRow r = ds.Tables[table].NewRow();
            r[column] = value;
            ds.Tables[table].Rows.Add(r);
            return r;
        }

        private DataSet Read(string batch)
        {
            // Returns every table for the orders of one batch, ordered by AccountCode, so Rows[0]
            // of Main is that batch's order.
            return bll.SelectAccountCheckingOrder(new SelectPaginationParameter { StrSqlSelectCondition = " AND AccountBatch = '" + batch + "'", StrOrderField = "AccountCode" });
        }

        private DataSet Save(DataSet ds)
        {
            return bll.UpdateAccountCheckingOrder(new RpcParameter { dsData = ds });
        }

        /// <summary>
        /// unitFeeIds is read in triples of unit, fee and line ID; ("A", 80m, id1, "B", 60m, id2)
        /// adds two DB lines. A length that is not a multiple of three makes i + 1 or i + 2 run
        /// past the end and throw.
        /// </summary>
        private DataSet ShortTranOrder(string batch, string company, params object[] unitFeeIds)
        {
            DataSet ds = NewOrder(batch, "ShortTran", "", company);
            for (int i = 0; i < unitFeeIds.Length; i += 3)
            {
                DataRow r = Line(ds, DB, "ShortTranshipUnit", unitFeeIds[i]);
                r["ShortTranshipFee"] = unitFeeIds[i + 1];
                r["ID"] = unitFeeIds[i + 2];
            }
            // The order is saved and then read again, so the caller gets the AccountCode the save
            // assigned.
            Assert.Null(Save(ds));
            return Read(batch);
        }

        [Fact]
        public void J13_SavesOrderAndLines_J12_ReadsThemBack_EditAndDelete()
        {
            DataSet ds = NewOrder("C13", "Car", "粤B13", "");
            // Only this line's car number matches the header, so it is the only Details line
            // expected on the order after the read.
            Line(ds, Details, "CarNumber", "粤B13")["Fee_One"] = 100m;
            Line(ds, Details, "CarNumber", "粤B99")["Fee_One"] = 7m;
            Line(ds, ZG, "CarNumber", "粤B13")["OtherFee_Eleven"] = 20m;

            Assert.Null(Save(ds));
            DataSet read = Read("C13");
            string code = read.Tables[Main].Rows[0]["AccountCode"].ToString();
            // The assigned code is DZ followed by exactly ten digits.
            Assert.Matches("^DZ[0-9]{10}$", code);
            Assert.Equal(1500.50m, read.Tables[Main].Rows[0]["AccountTotalFee"]);
            Assert.Single(read.Tables[Details].Rows);
            Assert.Equal(100m, read.Tables[Details].Rows[0]["Fee_One"]);
            Assert.Equal(20m, read.Tables[ZG].Rows[0]["OtherFee_Eleven"]);
            // 另一辆车的明细不盖本单号
            Assert.Equal(DBNull.Value, fx.Query("SELECT AccountCode FROM T_Balance_AccountCheckingOrder_Details WHERE CarNumber = @p0", "粤B99").Rows[0][0]);

            // The header and a line are changed together, and a single save must write both.
            read.Tables[Main].Rows[0]["AccountTotalFee"] = 1550.50m;
            read.Tables[Details].Rows[0]["Fee_One"] = 150m;
            Assert.Null(Save(read));
            read = Read("C13");
            Assert.Equal(1550.50m, read.Tables[Main].Rows[0]["AccountTotalFee"]);
            Assert.Equal(150m, read.Tables[Details].Rows[0]["Fee_One"]);

            // 明细已被他人删除：主表的修改一并撤回
            DataSet stale = Read("C13");
            stale.Tables[Main].Rows[0]["AccountTotalFee"] = 1600m;
            stale.Tables[Details].Rows[0]["Fee_One"] = 160m;
            fx.Execute("DELETE FROM T_Balance_AccountCheckingOrder_Details WHERE AccountCode = @p0", code);
            // The stale line no longer exists, so the save reports failure by returning data.
            Assert.NotNull(Save(stale));
            Assert.Equal(1550.50m, Read("C13").Tables[Main].Rows[0]["AccountTotalFee"]);

            // Deleting the header must also remove the order's ZG lines, which are checked through
            // their view.
            read.Tables[Main].Rows[0].Delete();
            Assert.Null(Save(read));
            Assert.Empty(Read("C13").Tables[Main].Rows);
            Assert.Equal(0, fx.Query("SELECT COUNT(*) FROM V_Balance_AccountCheckingOrder_ZGDetails WHERE AccountCode = @p0", code).Rows[0][0]);

            // 已删除的明细再保存: 返回数据
            read.Tables[Main].Rows[0].RejectChanges();
            read.Tables[Details].Rows[0]["Fee_One"] = 1m;
            // RejectChanges restores the deleted header row, and the save of a line that is gone
            // reports failure again.
            Assert.NotNull(Save(read));
        }

        [Fact]
        public void J13_ShortTranOrder_StampsLinesOfItsUnit_ElseLinesWithoutUnit()
        {
            // The first line's unit equals the order's company and the second's doesn't, so only
            // the first is stamped with this order.
            DataSet read = ShortTranOrder("S13", "S13运输", "S13运输", 80m, Guid.NewGuid(), "别家运输", 60m, Guid.NewGuid());
            Assert.Single(read.Tables[DB].Rows);
            Assert.Equal(80m, read.Tables[DB].Rows[0]["ShortTranshipFee"]);

            // No line has the company's unit here, so the line with an empty unit is the one the
            // order takes.
            read = ShortTranOrder("S13B", "S13B运输", "", 40m, Guid.NewGuid());
            Assert.Single(read.Tables[DB].Rows);
            Assert.Equal(40m, read.Tables[DB].Rows[0]["ShortTranshipFee"]);
        }

        [Fact]
        public void J14_AuditsAndUnaudits_MissingOrderReturnsTheData()
        {
            Assert.Null(Save(NewOrder("C14", "Car", "粤B14", "")));
            // CheckAccountCheckingOrder takes the typed data set, so the read result is merged
            // into one.
            DataSetAccountCheckingOrder ds = new DataSetAccountCheckingOrder();
            ds.Merge(Read("C14"));
            DataRow row = ds.T_Balance_AccountCheckingOrder_Main.Rows[0];

            row["IsAuditing"] = "Y";
            row["Auditor"] = "张三";
            Assert.Null(bll.CheckAccountCheckingOrder(ds));
            DataRow saved = Read("C14").Tables[Main].Rows[0];
            Assert.Equal("Y", saved["IsAuditing"]);
            Assert.Equal("张三", saved["Auditor"]);
            // Auditing stamps an auditing date, and unauditing at the next step clears it.
            Assert.NotEqual(DBNull.Value, saved["AuditingDate"]);

            row["IsAuditing"] = "N";
            Assert.Null(bll.CheckAccountCheckingOrder(ds));
            saved = Read("C14").Tables[Main].Rows[0];
            Assert.Equal("N", saved["IsAuditing"]);
            Assert.Equal(DBNull.Value, saved["AuditingDate"]);

            row["AccountCode"] = "DZ-NONE";
            row["IsAuditing"] = "Y";
            // For an order code that doesn't exist, the call returns the very instance it was
            // given.
            Assert.Same(ds, bll.CheckAccountCheckingOrder(ds));
        }

        [Fact]
        public void J15_EditsShortTranFee_AndSupplementsLinesOntoAnotherOrder()
        {
            // The line ID is kept so the fee edit below targets the first order's line.
            Guid id = Guid.NewGuid();
            DataSet first = ShortTranOrder("S15A", "S15运输", "S15运输", 80m, id);
            DataSet second = ShortTranOrder("S15B", "S15运输", "S15运输", 30m, Guid.NewGuid());

            DataTable fee = new DataTable("Fee");
            fee.Columns.Add("ID", typeof(Guid));
            fee.Columns.Add("Price", typeof(decimal));
            fee.Columns.Add("Remark", typeof(string));
            // Price becomes the line's ShortTranshipFee and Remark its Remark, matched by ID.
            fee.Rows.Add(id, 95.5m, "加收");
            DataSet feeSet = new DataSet();
            feeSet.Tables.Add(fee);
            Assert.Null(bll.UpdateShortTranFee(new RpcParameter { dsData = feeSet }));
            DataRow line = Read("S15A").Tables[DB].Rows[0];
            Assert.Equal(95.5m, line["ShortTranshipFee"]);
            Assert.Equal("加收", line["Remark"]);

            DataTable codes = new DataTable();
            codes.Columns.Add("AccountCode1");
            codes.Columns.Add("AccountCode2");
            // AccountCode1 is the order the lines leave and AccountCode2 the one they join, so
            // after the call the first order has none and the second has both.
            codes.Rows.Add(first.Tables[Main].Rows[0]["AccountCode"], second.Tables[Main].Rows[0]["AccountCode"]);
            DataSet supplement = new DataSet();
            supplement.Tables.Add(codes);
            bll.SupplementAcountShort(supplement);
            Assert.Empty(Read("S15A").Tables[DB].Rows);
            Assert.Equal(2, Read("S15B").Tables[DB].Rows.Count);

            codes.Rows[0]["AccountCode1"] = "DZ-NONE";
            // Assert.Throws needs the exact Exception type, and the message must be the text for a
            // missing order.
            Exception e = Assert.Throws<Exception>(() => bll.SupplementAcountShort(supplement));
            Assert.Equal("对账单不存在", e.Message);
        }
    }
}
