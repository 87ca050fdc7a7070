/*
 * Covers short-haul transport settlement bills in DALBalanceToExcelOperationCost_NEW. Waybills are
 * inserted directly with SQL, gathered onto a bill through SaveBill, and then listed, audited,
 * moved to another bill, re-priced or detached. A waybill counts as a candidate while its
 * Bill_Code is N, and saving a bill stamps the chosen waybills with the new bill's code. The save
 * and audit calls return null on success and a DataSet otherwise, and the tests assert on that.
 */
using System;
using System.Data;
using DAL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>短途结算 (J16–J19)</summary>
    [Collection("StandIn")]
    public class ShortTests
    {
        /// <summary>
        /// These are the names of the bill table and the waybill table inside the DataSets the DAL
        /// returns.
        /// </summary>
        private const string Bill = "T_ShortAttemBlanceBill";
        private const string Waybills = "V_ShortTransShipInfo";
        private readonly StandInFixture fx;
        private readonly DALBalanceToExcelOperationCost_NEW dal = new DALBalanceToExcelOperationCost_NEW();

        public ShortTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        private void Waybill(string billCode, string unit, decimal charge)
        {
            // Parameters are bound by name, so @p3 receives "N", the Bill_Code that the candidate
            // filter looks for.
            fx.Execute("INSERT INTO T_ShortTransShipMain (BillCode, Bill_Code, ShortTranshipUnit, TransCharge) VALUES (@p0, @p3, @p1, @p2)", billCode, unit, charge, "N");
        }

        private DataSet Bills(string unit)
        {
            // Returns the bills of one balance unit, with their waybills in the Waybills table.
            return dal.Select_ShortAttemBlanceBill(new SelectPaginationParameter { StrSqlSelectCondition = " AND Bill_BalanceCust = '" + unit + "'" });
        }

        // The empty table of J16 gives the client the columns of a new bill.
        private DataSet SaveBill(string unit, decimal charge, string billCodes)
        {
            // billCodes is a comma-separated list of quoted waybill codes, handed to the save in
            // ExtendedProperties["BillCodes"].
            DataSet ds = dal.Select_ShortAttemBlanceBill(new SelectPaginationParameter { StrSqlSelectCondition = " AND 1=0" });
            DataRow r = ds.Tables[Bill].NewRow();
            r["Bill_Year"] = "2015";
            r["Bill_Month"] = "06";
            r["Bill_BalanceCust"] = unit;
            r["Bill_TransCharge"] = charge;
            r["RecAppMony"] = 20m;
            r["OtherDeductedFee"] = 5m;
            r["AmerceMony"] = 10m;
            r["WayB_Audit"] = "N";
            ds.Tables[Bill].Rows.Add(r);
            ds.ExtendedProperties["BillCodes"] = billCodes;
            return dal.UpdateShortAttemBlanceBill(new RpcParameter { dsData = ds });
        }

        private string BillCodeOf(string unit)
        {
            return Bills(unit).Tables[Bill].Rows[0]["Bill_Code"].ToString();
        }

        private static DataSet OneRow(params object[] namesAndValues)
        {
            DataTable t = new DataTable();
            for (int i = 0; i < namesAndValues.Length; i += 2)
                t.Columns.Add((string)namesAndValues[i], namesAndValues[i + 1].GetType());
            DataRow r = t.NewRow();
            for (int i = 0; i < namesAndValues.Length; i += 2)
                r[i / 2] = namesAndValues[i + 1];
            t.Rows.Add(r);
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            return ds;
        }

        [Fact]
        public void J17_SavesBillOverTwoWaybills_J16_ListsCandidateAndBill()
        {
            Waybill("S17-1", "S17运输", 100m);
            Waybill("S17-2", "S17运输", 200m);
            Waybill("S17-3", "S17运输", 50m);
            SelectPaginationParameter candidates = new SelectPaginationParameter { StrSqlSelectCondition = " AND Bill_Code = 'N' AND ShortTranshipUnit = 'S17运输'" };
            Assert.Equal(3, dal.SelectBalanceToExcelOperationCostScatter_short_NEW(candidates).Tables[Waybills].Rows.Count);

            // This saves a 300 bill over S17-1 and S17-2; the second code carries an N prefix and
            // is still matched.
            Assert.Null(SaveBill("S17运输", 300m, "'S17-1', N'S17-2'"));

            DataTable left = dal.SelectBalanceToExcelOperationCostScatter_short_NEW(candidates).Tables[Waybills];
            Assert.Single(left.Rows);
            Assert.Equal("S17-3", left.Rows[0]["BillCode"]);
            DataSet bills = Bills("S17运输");
            string code = bills.Tables[Bill].Rows[0]["Bill_Code"].ToString();
            Assert.Matches("^DT[0-9]{10}$", code);
            // 265 is the 300 charge less 20, 5 and 10.
            Assert.Equal(265m, bills.Tables[Bill].Rows[0]["Bill_Money"]);
            Assert.Equal(2, bills.Tables[Waybills].Select("Bill_Code = '" + code + "'").Length);

            // 删除账单: 运单回到候选
            bills.Tables[Bill].Rows[0].Delete();
            // Saving the DataSet with its bill row deleted removes the bill.
            Assert.Null(dal.UpdateShortAttemBlanceBill(new RpcParameter { dsData = bills }));
            Assert.Equal(3, dal.SelectBalanceToExcelOperationCostScatter_short_NEW(candidates).Tables[Waybills].Rows.Count);

            // 未闭合的引号: 运单不盖单号, 返回数据
            Assert.NotNull(SaveBill("S17运输", 50m, "'S17-3"));
            // After that save all three waybills are still candidates.
            Assert.Equal(3, dal.SelectBalanceToExcelOperationCostScatter_short_NEW(candidates).Tables[Waybills].Rows.Count);
        }

        [Fact]
        public void J18_AuditsBill_AndSupplementsWaybillsOntoAnotherBill()
        {
            Waybill("S18-1", "S18运输", 100m);
            Waybill("S18-2", "S18乙", 200m);
            Assert.Null(SaveBill("S18运输", 100m, "'S18-1'"));
            Assert.Null(SaveBill("S18乙", 200m, "'S18-2'"));
            string first = BillCodeOf("S18运输");
            string second = BillCodeOf("S18乙");

            DateTime when = new DateTime(2015, 7, 2, 9, 30, 0);
            // The one-row DataSet names the bill by Bill_Code and carries the audit flag, date and
            // auditor to store.
            Assert.Null(dal.CheckShortAttemBlanceBill(OneRow("WayB_Audit", "Y", "WayB_AuditingDate", when, "WayB_AuditingMan", "李四", "Bill_Code", first)));
            DataRow audited = Bills("S18运输").Tables[Bill].Rows[0];
            Assert.Equal("Y", audited["WayB_Audit"]);
            Assert.Equal("李四", audited["WayB_AuditingMan"]);
            Assert.Equal(when, audited["WayB_AuditingDate"]);

            // The waybills of the first bill move onto the second, whose charge becomes 100 + 200
            // = 300, leaving the first bill with none.
            dal.SupplementShortAttemBlanceBill(OneRow("Bill_Code1", first, "Bill_Code2", second));
            DataSet target = Bills("S18乙");
            Assert.Equal(300m, target.Tables[Bill].Rows[0]["Bill_TransCharge"]);
            Assert.Equal(2, target.Tables[Waybills].Rows.Count);
            Assert.Empty(Bills("S18运输").Tables[Waybills].Rows);

            // An unknown source bill raises a plain Exception with this message.
            Exception e = Assert.Throws<Exception>(() => dal.SupplementShortAttemBlanceBill(OneRow("Bill_Code1", "DT-NONE", "Bill_Code2", second)));
            Assert.Equal("短途对账单不存在", e.Message);
        }

        [Fact]
        public void J19_SetsWaybillCharge_AndDetachesWaybillFromBill()
        {
            Waybill("S19-1", "S19运输", 100m);
            Waybill("S19-2", "S19运输", 200m);
            // The charge and remark are set by waybill code, and an unknown code returns false.
            Assert.True(dal.UpdateShortTransCharge("S19-1", 350m, "加收"));
            DataRow w = fx.Query("SELECT TransCharge, Remk FROM V_ShortTransShipInfo WHERE BillCode = @p0", "S19-1").Rows[0];
            Assert.Equal(350m, w["TransCharge"]);
            Assert.Equal("加收", w["Remk"]);
            Assert.False(dal.UpdateShortTransCharge("S19-NONE", 1m, "x"));

            // 550 is S19-1's new 350 plus S19-2's 200.
            Assert.Null(SaveBill("S19运输", 550m, "'S19-1','S19-2'"));
            string code = BillCodeOf("S19运输");
            // After S19-1 is detached, only S19-2 stays on the bill, and the bill's charge reads
            // 200.
            Assert.True(dal.UpdateShortTransDetails("S19-1", code, 200m));
            DataSet bills = Bills("S19运输");
            Assert.Equal(200m, bills.Tables[Bill].Rows[0]["Bill_TransCharge"]);
            Assert.Single(bills.Tables[Waybills].Rows);
            Assert.Equal("S19-2", bills.Tables[Waybills].Rows[0]["BillCode"]);
        }
    }
}
