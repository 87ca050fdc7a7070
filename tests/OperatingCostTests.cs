/*
 * Seeds dispatch, pay-money and lookup rows through the fixture, then calls the operating-cost DAL
 * queries and checks the DataSet tables they return. The Dispatch and Pay helpers build each
 * test's data. Every dispatch gets a DispatchingCode of D plus its code, a car number, company and
 * balance type derived the same way, and a BalanceTransCharge of 1000. Each test uses its own code
 * prefix (J27 to J33) and filters every query on it, so rows with other prefixes are not counted.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using MODEL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// 运作成本: per-subject pivots, scatter/short-haul, everyday, HK report, freight per order, lookups, deal audit (J27–J33)
    /// </summary>
    [Collection("StandIn")]
    public class OperatingCostTests
    {
        /// <summary>
        /// Fixture shared through the xUnit collection; it runs the seeding SQL and the read-back
        /// queries.
        /// </summary>
        private readonly StandInFixture fx;

        public OperatingCostTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Inserts one vehicle dispatch, and the given date fills the compute, dispatch, modify and
        /// auditing dates alike. A non-null first code makes this row a follow-on leg of that
        /// dispatch, which is how the transfer and HK legs below are chained. Derived values follow
        /// the code: J27-BH gets DispatchingCode DJ27-BH and FirstCarNumber CARJ27-BH, which
        /// assertions read back.
        /// </summary>
        private void Dispatch(string code, string first, string operationType, string kind, DateTime date, string start, string end)
        {
            fx.Execute("INSERT INTO T_attemperVehicleMain (AttemperVehicleCode, DispatchingCode, AttemperFirstAttemCode, OperationType, Vehicle_Kind, ComputeVehicleDate, AttemperVehicleDate, StartPlaceName, EndPlaceName, FirstCarNumber, TransportCompanyName, BalanceCarTpye, ModifyDate, AuditingDate, BalanceTransCharge, Currency) VALUES (@p0, @p7, @p1, @p2, @p3, @p4, @p4, @p5, @p6, @p8, @p9, @p10, @p4, @p4, @p11, @p12)",
                code, first, operationType, kind, date, start, end, "D" + code, "CAR" + code, "TC" + code, "BT" + code, 1000m, "港币");
        }

        /// <summary>
        /// Inserts a pay-money header for a dispatch plus one detail line per subject/price pair,
        /// and returns the header ID so tests can update it afterwards. The array must hold whole
        /// pairs, since an odd length throws IndexOutOfRangeException at i + 1. A null total leaves
        /// TotalMoney empty, and the tests expect the views to fall back to the detail sum.
        /// HappenSite and SuppCode are the same for every header.
        /// </summary>
        private Guid Pay(string dispatch, string applyCode, string currency, decimal? total, params object[] subjectsAndPrices)
        {
            Guid id = Guid.NewGuid();
            fx.Execute("INSERT INTO T_attemperPayMoneyMain (ID, AttemperVehicleCode, ApplyCode, CurrencyType, TotalMoney, HappenSite, SuppCode) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                id, dispatch, applyCode, currency, total, "盐田", "S1");
            for (int i = 0; i < subjectsAndPrices.Length; i += 2)
                fx.Execute("INSERT INTO T_attemperPayMoneyDetails (ID, SubjectCode, Price) VALUES (@p0, @p1, @p2)", id, subjectsAndPrices[i], subjectsAndPrices[i + 1]);
            return id;
        }

        /// <summary>
        /// Wraps a condition fragment; the fragments here all begin with AND, as the queries add
        /// them after conditions of their own.
        /// </summary>
        private static SelectPaginationParameter Where(string condition)
        {
            return new SelectPaginationParameter { StrSqlSelectCondition = condition };
        }

        [Fact]
        public void OperationCostAll_PivotsChargesPerSubject()
        {
            DateTime d = new DateTime(2015, 6, 1);
            // J27-BH is a follow-on leg of J27-B, so J27-B's row carries HK_DispatchingCode
            // DJ27-BH and is the only one the HKS query keeps.
            Dispatch("J27-A", null, "专线业务", "厢车", d, "深圳", "东莞");
            Dispatch("J27-B", null, "专线业务", "厢车", d, "深圳", "落马洲");
            Dispatch("J27-BH", "J27-B", "专线业务", "港车", d, "落马洲", "葵涌");
            Dispatch("J27-C", null, "专线业务", "厢车", d, "深圳", "惠州");
            // J27-1 repeats S01, so the pivot must add its lines: ChargeS01 = 100 + 25 = 125, plus
            // 50 in S02, giving a system total of 175; with no TotalMoney given, TotalMoney also
            // reads 175.
            Guid a1 = Pay("J27-A", "J27-1", "人民币", null, "S01", 100m, "S02", 50m, "S01", 25m);
            // TheirRange is stored as a year-month string and expected back as the first day of
            // that month.
            fx.Execute("UPDATE T_attemperPayMoneyMain SET TheirRange = @p1 WHERE ID = @p0", a1, "2015-06");
            // J27-2 has a header total of 300 against 80 of details, so the view must keep 300 as
            // TotalMoney and report 80 as SysTemTotal, with 0 for its absent S01.
            Pay("J27-B", "J27-2", "人民币", 300m, "S02", 80m);
            // J27-3 has no detail lines, so the pivot drops it and only two rows come back.
            Pay("J27-C", "J27-3", "人民币", null);

            DataTable all = new DALBalanceToExcelOperationCost().SelectBalanceToExcelOperationCostAll(Where(" AND ApplyCode LIKE 'J27%'")).Tables["V_Balance_ToExcel_OperationCost_All_ct"];
            Assert.Equal(2, all.Rows.Count);
            DataRow a = all.Select("ApplyCode = 'J27-1'")[0], b = all.Select("ApplyCode = 'J27-2'")[0];
            Assert.Equal(125m, a["ChargeS01"]);
            Assert.Equal(50m, a["ChargeS02"]);
            Assert.Equal(175m, a["SysTemTotal"]);
            Assert.Equal(175m, a["TotalMoney"]);
            Assert.Equal(new DateTime(2015, 6, 1), a["TheirRange"]);
            Assert.Equal(0m, b["ChargeS01"]);
            Assert.Equal(80m, b["SysTemTotal"]);
            Assert.Equal(300m, b["TotalMoney"]);
            Assert.Equal("DJ27-BH", b["HK_DispatchingCode"]);

            // The HKS variant keeps only the application whose dispatch has an HK follow-on leg,
            // here J27-2 with its 80 in S02.
            DataTable hks = new DALBalanceToExcelOperationCost().SelectBalanceToExcelOperationCostAll_Hks(Where(" AND ApplyCode LIKE 'J27%'")).Tables["V_Balance_ToExcel_OperationCost_All_HKS_ct"];
            Assert.Single(hks.Rows);
            Assert.Equal(80m, hks.Rows[0]["ChargeS02"]);
        }

        [Fact]
        public void OperationCostScatter_KeepsEveryRow()
        {
            Dispatch("J28-A", null, "专线业务", "厢车", new DateTime(2015, 6, 1), "深圳", "东莞");
            // J28-B gets no order and no payment, yet the scatter view still returns it, with 0
            // for ChargeS07.
            Dispatch("J28-B", null, "专线业务", "厢车", new DateTime(2015, 6, 2), "深圳", "东莞");
            // This order row supplies BusinessCode B28 to J28-A's scatter row.
            fx.Execute("INSERT INTO T_attemperVehicleOrder (AttemperVehicleCode, OrderCode, BusinessCode, Piece, GrossWeight) VALUES (@p0, @p1, @p2, @p3, @p4)", "J28-A", "J28-O1", "B28", 12, 340.5m);
            Guid id = Pay("J28-A", "J28-1", "人民币", null, "S07", 60m);
            // Only a header with a ShortTranshipCode qualifies for the short-haul query, so it
            // returns this one row.
            fx.Execute("UPDATE T_attemperPayMoneyMain SET ShortTranshipCode = @p1 WHERE ID = @p0", id, "ST28");

            DALBalanceToExcelOperationCost dal = new DALBalanceToExcelOperationCost();
            DataTable scatter = dal.SelectBalanceToExcelOperationCostScatter(Where(" AND AttemperVehicleCode LIKE 'J28%'")).Tables["V_Balance_ToExcel_OperationCost_Scatter"];
            Assert.Equal(2, scatter.Rows.Count);
            // Rows are read by index, relying on J28-A, the earlier dispatch, coming first;
            // StartPlaceName is expected from the pay header's HappenSite, not from the dispatch's
            // start place.
            Assert.Equal("B28", scatter.Rows[0]["BusinessCode"]);
            Assert.Equal("盐田", scatter.Rows[0]["StartPlaceName"]);
            Assert.Equal(60m, scatter.Rows[0]["ChargeS07"]);
            Assert.Equal(0m, scatter.Rows[1]["ChargeS07"]);

            DataTable shortHaul = dal.SelectBalanceToExcelOperationCostScatter_short(Where(" AND AttemperVehicleCode LIKE 'J28%'")).Tables["V_Balance_ToExcel_OperationCost_Scatter_short"];
            Assert.Single(shortHaul.Rows);
            Assert.Equal("ST28", shortHaul.Rows[0]["ShortTranshipCode"]);
            Assert.Equal(60m, shortHaul.Rows[0]["ChargeS07"]);
        }

        [Fact]
        public void OperationEveryday_SwapsTransferAndHkLegs()
        {
            // Five dispatches collapse to three rows: the transfer and HK follow-on legs are
            // merged into the row of the leg they continue.
            DateTime d1 = new DateTime(2015, 6, 1), d2 = new DateTime(2015, 6, 3);
            Dispatch("J29-P", null, "专线业务", "厢车", d1, "深圳", "东莞");
            // J29-T is a transfer (结转业务) whose follow-on J29-TN carries the goods on from 落马洲 to
            // 葵涌 on d2.
            Dispatch("J29-T", null, "结转业务", "厢车", d1, "深圳", "落马洲");
            Dispatch("J29-TN", "J29-T", "专线业务", "厢车", d2, "落马洲", "葵涌");
            Dispatch("J29-H", null, "专线业务", "中港车", d1, "深圳", "皇岗");
            Dispatch("J29-HN", "J29-H", "专线业务", "港车", d2, "皇岗", "香港机场");

            DataTable t = new DALBalanceToExcelOperationCost().SelectOperationEveryday(Where(" AND DispatchingCode LIKE 'DJ29%'")).Tables["V_Balance_ToExcel_OperationEveryday"];
            Assert.Equal(3, t.Rows.Count);
            DataRow plain = t.Select("DispatchingCode = 'DJ29-P'")[0];
            Assert.Equal("深圳", plain["FirstBeginPlace"]);
            Assert.Equal(d1, plain["RegDate"]);
            DataRow transfer = t.Select("DispatchingCode = 'DJ29-T'")[0];
            // The transfer row takes OperationType and RegDate (d2) from its follow-on leg, the
            // transfer place from its own end and the end place from the follow-on's end.
            Assert.Equal("专线业务", transfer["OperationType"]);
            Assert.Equal("落马洲", transfer["FirstTransferPlace"]);
            Assert.Equal("葵涌", transfer["FirstEndPlace"]);
            Assert.Equal(d2, transfer["RegDate"]);
            // The HK pair is keyed by the follow-on DJ29-HN instead: car, company and balance type
            // come from J29-HN, the first leg's code lands in TranshipDispatchingCode, and
            // OperationDate keeps the first leg's d1.
            DataRow hk = t.Select("DispatchingCode = 'DJ29-HN'")[0];
            Assert.Equal("DJ29-H", hk["TranshipDispatchingCode"]);
            Assert.Equal("CARJ29-HN", hk["FirstCarNumber"]);
            Assert.Equal("TCJ29-HN", hk["TransportCompanyName"]);
            Assert.Equal("BTJ29-HN", hk["BalanceType1"]);
            Assert.Equal(d1, hk["OperationDate"]);

            // The base condition 1=0 matches nothing, so both rows must come from the Union1 and
            // Union2 extended properties, each adding its own filtered branch.
            SelectPaginationParameter union = Where(" AND 1=0");
            union.ExtendedProperties["Union1"] = " AND DispatchingCode = 'DJ29-P'";
            union.ExtendedProperties["Union2"] = " AND DispatchingCode = 'DJ29-T'";
            Assert.Equal(2, new DALBalanceToExcelOperationCost().SelectOperationEveryday(union).Tables["V_Balance_ToExcel_OperationEveryday"].Rows.Count);
        }

        [Fact]
        public void OperationCostScatterHK_AddsSurchargesAndCurrencyTotals()
        {
            // Every dispatch starts at 1000; the expected charges trace the surcharges: J30-AIR
            // from the airport is 1000 + 150 = 1150, J30-PIER to the pier 1000 + 50, J30-X15 stays
            // 1000 while J30-X16 adds 50, and J30-XAIR gets 1000 + 150 + 50.
            Dispatch("J30-AIR", null, "专线业务", "港车", new DateTime(2015, 6, 1), "香港机场", "葵涌");
            Dispatch("J30-PIER", null, "专线业务", "港车", new DateTime(2015, 6, 1), "葵涌", "香港码头");
            Dispatch("J30-X15", null, "专线业务", "港车", new DateTime(2015, 12, 31), "落马洲", "葵涌");
            Dispatch("J30-X16", null, "专线业务", "港车", new DateTime(2016, 1, 5), "落马洲", "葵涌");
            Dispatch("J30-XAIR", null, "专线业务", "港车", new DateTime(2016, 1, 5), "落马洲", "香港机场");
            // StartAreaCode XKY is what separates X15, X16 and XAIR from the other two, and the 50
            // added to X16 but not X15 depends only on the dispatch date.
            fx.Execute("UPDATE T_attemperVehicleMain SET StartAreaCode = @p0 WHERE AttemperVehicleCode IN (@p1, @p2, @p3)", "XKY", "J30-X15", "J30-X16", "J30-XAIR");
            // Only J30-AIR carries a Ref_BillCode, which makes it the single row of the adjustment
            // query below.
            fx.Execute("UPDATE T_attemperVehicleMain SET Ref_BillCode = @p0 WHERE AttemperVehicleCode = @p1", "ADJ30", "J30-AIR");
            // J30-AIR has an RMB and an HKD header: ChargeF1 sums both (100 + 30 = 130), TotalFee
            // sums only the RMB lines (100 + 40 = 140) and TotalFeeHK the HKD one (30).
            Pay("J30-AIR", "J30-1", "人民币", null, "F1", 100m, "F2", 40m);
            Pay("J30-AIR", "J30-2", "港币", null, "F1", 30m);
            // The USD line lands in J30-PIER's TotalFeeUSD.
            Pay("J30-PIER", "J30-3", "美元", null, "F2", 7m);

            DALNationalCarOperatingCost_HK dal = new DALNationalCarOperatingCost_HK();
            DataTable t = dal.SelectBalanceOperationCostScatterHK(Where(" AND AttemperVehicleCode LIKE 'J30-%'")).Tables["v_T_attemperVehicleMain_HK"];
            Assert.Equal(5, t.Rows.Count);
            // Rows are read by position, so the assertions rely on the order AIR, PIER, X15, X16,
            // XAIR.
            DataRow air = t.Rows[0], pier = t.Rows[1], x15 = t.Rows[2], x16 = t.Rows[3], xair = t.Rows[4];
            Assert.Equal(1150m, air["BalanceTransCharge"]);
            Assert.Equal(1050m, pier["BalanceTransCharge"]);
            Assert.Equal(1000m, x15["BalanceTransCharge"]);
            Assert.Equal(1050m, x16["BalanceTransCharge"]);
            // from 2016 the XKY surcharge comes on top of the airport one
            Assert.Equal(1200m, xair["BalanceTransCharge"]);
            Assert.Equal(130m, air["ChargeF1"]);
            Assert.Equal(140m, air["TotalFee"]);
            Assert.Equal(30m, air["TotalFeeHK"]);
            Assert.Equal(7m, pier["TotalFeeUSD"]);

            // The adjustment variant keeps the surcharged 1150 and J30-AIR's 40 in F2.
            DataTable adj = dal.SelectBalanceOperationCostScatterHK_tiaozheng(Where(" AND AttemperVehicleCode LIKE 'J30-%'")).Tables["v_T_attemperVehicleMain_HK"];
            Assert.Single(adj.Rows);
            Assert.Equal(1150m, adj.Rows[0]["BalanceTransCharge"]);
            Assert.Equal(40m, adj.Rows[0]["ChargeF2"]);
        }

        [Fact]
        public void SelectOrderPayMoney_FoldsSubjects251And249()
        {
            Dispatch("J31-A", null, "专线业务", "厢车", new DateTime(2015, 6, 1), "深圳", "东莞");
            Guid id = Guid.NewGuid();
            fx.Execute("INSERT INTO T_attemperVehicleOrder (ID, AttemperVehicleCode, OrderCode) VALUES (@p0, @p1, @p2)", id, "J31-A", "J31-O1");
            // Subject 251 is folded into 105 and 249 into 90: Charge105 = 10 + 5 = 15 and Charge90
            // = 7 + 3 = 10, and no Charge251 column is produced.
            object[] lines = { "105", 10m, "251", 5m, "90", 7m, "249", 3m };
            for (int i = 0; i < lines.Length; i += 2)
                fx.Execute("INSERT INTO T_OrderPayMoneyDetails (ID, SubjectCode, Price) VALUES (@p0, @p1, @p2)", id, lines[i], lines[i + 1]);

            DALSelectOrderPayMoney dal = new DALSelectOrderPayMoney();
            DataTable t = dal.SelectOrderPayMoney(Where(" AND OrderCode = 'J31-O1'")).Tables["V_OrderAndPayMoney"];
            Assert.Single(t.Rows);
            Assert.Equal(15m, t.Rows[0]["Charge105"]);
            Assert.Equal(10m, t.Rows[0]["Charge90"]);
            Assert.False(t.Columns.Contains("Charge251"));
            // The detail query returns the raw lines unfolded, all four of them.
            Assert.Equal(4, dal.SelectAttemperPayMoneyDetails(Where(" AND ID = '" + id + "'")).T_OrderPayMoneyDetails.Rows.Count);
            // a condition the view cannot run is reported, not answered with an empty settlement
            Assert.Throws<System.Data.SqlClient.SqlException>(() => dal.SelectOrderPayMoney(Where(" AND NoSuchColumn = 1")));
        }

        [Fact]
        public void SubjectLookups_ReadTheirItems()
        {
            fx.Execute("INSERT INTO T_baseReceivableAndCostBalanceItemVehicle (ItmCode, ItmName, Rank) VALUES (@p0, @p1, @p2)", "J32V", "车辆费", 1);
            // Of these three items the BalanceItemNew queries leave out J32X, the one with source
            // X.
            fx.Execute("INSERT INTO T_baseReceivableAndCostBalanceItemOK (ItmCode, ItmName, ItmSource, Rank) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                "J32T", "运费", "T", 1, "J32B", "仓租", "B", 5, "J32X", "其他", "X", 9);
            fx.Execute("INSERT INTO T_baseAttemBalanceItem (ItemCode, ItemName, ItmTruckType) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", "J32H1", "过桥费", "港车", "J32H2", "油费", "国内车");
            fx.Execute("INSERT INTO T_baseBalanceSubject_Info (Subject_Id, Subject_Code, Subject_Name, Rank, ToExcel) VALUES (@p0, @p1, @p2, @p3, @p4), (@p5, @p6, @p7, @p8, @p9)",
                3201, "J32S1", "运费", 1, "Y", 3202, "J32S2", "杂费", 2, "N");
            fx.Execute("INSERT INTO T_sysBalanceType (SysBalanceType) VALUES (@p0)", "J32BT");
            fx.Execute("INSERT INTO T_sysFormAndBalanceTypeRelation (Form_Code, Form_Name, SysBalanceType) VALUES (@p0, @p1, @p2)", "J32F", "运费结算", "J32BT");
            fx.Execute("INSERT INTO T_baseBalanceSubject_Type (SysBalanceType, Subject_Id) VALUES (@p0, @p1), (@p0, @p2)", "J32BT", 3201, 3202);

            DALBalanceToExcelOperationCost dal = new DALBalanceToExcelOperationCost();
            // SelectBaseBalanceSubject runs StrSqlSelectCondition as a whole statement, not as a
            // fragment.
            Assert.Equal("车辆费", dal.SelectBaseBalanceSubject(new InputSelectParameter { StrSqlSelectCondition = "select * from T_baseReceivableAndCostBalanceItemVehicle where ItmCode = 'J32V'" })
                .Tables["T_baseReceivableAndCostBalanceItemVehicle"].Rows[0]["ItmName"]);
            InputSelectParameter j32 = new InputSelectParameter { StrSqlSelectCondition = " AND ItmCode LIKE 'J32%'" };
            // The old and the _NEW DAL must return the same two items, J32B before J32T even
            // though J32B has the higher Rank.
            foreach (DataSet items in new[] { dal.SelectBaseBalanceSubjectBalanceItemNew(j32), new DALBalanceToExcelOperationCost_NEW().SelectBaseBalanceSubjectBalanceItemNew(j32) })
            {
                DataTable t = items.Tables["T_baseReceivableAndCostBalanceItemOK"];
                Assert.Equal(new object[] { "J32B", "J32T" }, new[] { t.Rows[0]["ItmCode"], t.Rows[1]["ItmCode"] });
                Assert.Equal(2, t.Rows.Count);
            }
            // The HK lookup keeps only the 港车 item and drops the 国内车 one.
            DataTable hk = new DALNationalCarOperatingCost_HK().SelectBaseBalanceSubjectBalanceItemNewHK(new InputSelectParameter { StrSqlSelectCondition = " AND ItemCode LIKE 'J32%'" }).Tables["T_baseAttemBalanceItem"];
            Assert.Equal("J32H1", Assert.Single(hk.Rows.Cast<DataRow>())["ItemCode"]);
            // Subjects are reached through the form's balance type and its subject type rows; of
            // the two linked subjects only J32S1, flagged ToExcel Y, is expected.
            DataTable subjects = new DALSelectOrderPayMoney().SelectBaseBalanceSubjectAll(Where(" AND Form_Code = 'J32F'")).Tables["T_baseBalanceSubject_Info"];
            Assert.Equal("J32S1", Assert.Single(subjects.Rows.Cast<DataRow>())["Subject_Code"]);
        }

        [Fact]
        public void IsAuditing_AuditsTheDeal()
        {
            Dispatch("J33-A", null, "专线业务", "厢车", new DateTime(2015, 6, 1), "深圳", "东莞");
            Guid id = Pay("J33-A", "J33-1", "人民币", null);
            // IsAuditing writes the flag, the auditor and a date on the matching header and
            // returns true; for an ID with no header it returns false.
            Assert.True(new DALBalanceToExcelOperationCost().IsAuditing(id.ToString(), "Y", "赵六"));
            DataTable t = fx.Query("SELECT IsAuditing, Auditor, AuditingDate FROM T_attemperPayMoneyMain WHERE ID = @p0", id);
            Assert.Equal("Y", t.Rows[0]["IsAuditing"]);
            Assert.Equal("赵六", t.Rows[0]["Auditor"]);
            Assert.IsType<DateTime>(t.Rows[0]["AuditingDate"]);
            Assert.False(new DALBalanceToExcelOperationCost().IsAuditing(Guid.NewGuid().ToString(), "Y", "赵六"));
        }
    }
}
