using System;
using System.Data;
using MODEL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// 调度单: query, freight re-price, settlement audit, outsourced-vehicle fees (J1–J4)
    /// </summary>
    [Collection("StandIn")]
    public class DispatchTests
    {
        private readonly StandInFixture fx;

        public DispatchTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        private void Dispatch(string code, string company, string kind, DateTime date, decimal transCharge)
        {
            fx.Execute("INSERT INTO T_attemperVehicleMain (AttemperVehicleCode, DispatchingCode, TransType, TransportCompanyCode, Vehicle_Kind, Currency, ComputeVehicleDate, beginCityCode, endcityCode, StartAreaCode, EndAreaCode, BalanceCarTpye, AttemperType, TransCharge, BalanceTransCharge) VALUES (@p0, @p0, @p5, @p1, @p2, @p6, @p3, @p7, @p8, @p9, @p10, @p11, @p12, @p4, @p13)",
                code, company, kind, date, transCharge, "公路", "人民币", "SZ", "HK", "FT", "KC", "10吨", "直送", 1000m);
        }

        /// <summary>
        /// IsNotPagination returns every match of the condition in one table, with no page limit.
        /// </summary>
        private DataSetAttemperVehicleMain Read(string condition)
        {
            return new BAttemperVehicleMain().SelectAttemperVehicleMain(new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = condition });
        }

        /// <summary>
        /// Reads the stored value directly, so a check does not depend on the DAL's own read of the
        /// row it just wrote.
        /// </summary>
        private object Column(string code, string column)
        {
            return fx.Query("SELECT " + column + " FROM T_attemperVehicleMain WHERE AttemperVehicleCode = @p0", code).Rows[0][0];
        }

        [Fact]
        public void SelectAttemperVehicleMain_PagesOrReadsTheDispatches()
        {
            for (int i = 1; i <= 3; i++)
                Dispatch("J1-00" + i, "C1", "厢车", new DateTime(2015, 6, i), 100);

            // Page 2 at 2 rows per page over the three J1 dispatches leaves one row, while
            // SelectRowCount still reports all 3 as a string.
            DataSetAttemperVehicleMain paged = new BAttemperVehicleMain().SelectAttemperVehicleMain(
                new SelectPaginationParameter { StrSqlSelectCondition = " AND AttemperVehicleCode LIKE 'J1-%'", StrOrderField = "AttemperVehicleCode", IntPageSize = 2, IntPageIndex = 2 });
            Assert.Single(paged.T_attemperVehicleMain.Rows);
            Assert.Equal("3", paged.ExtendedProperties["SelectRowCount"]);

            Assert.Equal(3, Read(" AND AttemperVehicleCode LIKE 'J1-%'").T_attemperVehicleMain.Rows.Count);
            // A null parameter is expected to act as "no condition" and return rows rather than
            // throw.
            Assert.NotEmpty(new BAttemperVehicleMain().SelectAttemperVehicleMain(null).T_attemperVehicleMain.Rows);
        }

        [Fact]
        public void UpdateFeeInfo_StoresTheMonthlyPriceOfTheRoute()
        {
            Dispatch("J2-001", "C2", "厢车", new DateTime(2015, 6, 15), 300);
            // Company C2X begins with C2 but has no prices of its own, which shows whether the
            // price lookup matches the company exactly.
            Dispatch("J2-002", "C2X", "厢车", new DateTime(2015, 6, 15), 300);
            Dispatch("J2-HK1", "C2", "港车", new DateTime(2015, 6, 15), 300);
            void Price(string table, string quoteType, string month, decimal price) =>
                fx.Execute("INSERT INTO " + table + " (TrackCompanyCode, QuoteType, QuoteCcyCode, TransType, AttemperType, CarType, BeginCityCode, EndCityCode, BeginAddrCode, EndAddrCode, RouterAddrCode, PriceMonth, Price) VALUES (@p3, @p0, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, NULL, @p1, @p2)",
                    quoteType, month, price, "C2", "人民币", "公路", "直送", "10吨", "SZ", "HK", "FT", "KC");
            // Prices for C2 in January, May and July. The 999 港车 price sits in the main table, and
            // the 800 one only in the _HK table.
            Price("T_baseTruckMonthPrice", "厢车", "2015-01", 1000m);
            Price("T_baseTruckMonthPrice", "厢车", "2015-05", 1200m);
            Price("T_baseTruckMonthPrice", "厢车", "2015-07", 1500m);
            Price("T_baseTruckMonthPrice", "港车", "2015-01", 999m);
            Price("T_baseTruckMonthPrice_HK", "港车", "2015-06", 800m);

            new BAttemperVehicleMain().UpdateFeeInfo(Read(" AND AttemperVehicleCode IN ('J2-001','J2-002')"));
            DataSetAttemperVehicleMain ds = Read(" AND AttemperVehicleCode IN ('J2-001','J2-002') ORDER BY AttemperVehicleCode");
            // The June dispatch is expected to take the May price of 1200: the latest month not
            // after June, rather than January's 1000 or July's 1500.
            Assert.Equal(1200m, ds.T_attemperVehicleMain.Rows[0]["TransCharge"]);
            // J2-002 of company C2X finds no price, so it keeps the 300 it was inserted with.
            Assert.Equal(300m, ds.T_attemperVehicleMain.Rows[1]["TransCharge"]);

            DALNationalCarOperatingCost_HK hk = new DALNationalCarOperatingCost_HK();
            hk.UpdateFeeInfoHK((DataSetOperatingCost_HK)hk.SelectBalanceOperationCostScatterHK(new SelectPaginationParameter { StrSqlSelectCondition = " AND AttemperVehicleCode = 'J2-HK1'" }));
            // The HK repricing is expected to take 800 from T_baseTruckMonthPrice_HK, not the 999
            // 港车 price in the main table.
            Assert.Equal(800m, Column("J2-HK1", "TransCharge"));
        }

        [Fact]
        public void UpdateAttemperVehicleMain_AuditsTheSettlement()
        {
            Dispatch("J3-001", "C3", "厢车", new DateTime(2015, 6, 1), 100);
            DataSetAttemperVehicleMain ds = Read(" AND AttemperVehicleCode = 'J3-001'");
            ds.T_attemperVehicleMain.Rows[0]["BlanceCheck"] = "Y";
            ds.T_attemperVehicleMain.Rows[0]["BlanceMan"] = "李四";
            new BAttemperVehicleMain().UpdateAttemperVehicleMain(ds);
            Assert.Equal("Y", Column("J3-001", "BlanceCheck"));
            Assert.Equal("李四", Column("J3-001", "BlanceMan"));
            // BlanceDate was not set on the row, yet it is expected to be filled in when the audit
            // is saved.
            Assert.IsType<DateTime>(Column("J3-001", "BlanceDate"));

            // HK report: the audit is taken back
            DALNationalCarOperatingCost_HK hk = new DALNationalCarOperatingCost_HK();
            DataSetOperatingCost_HK hkds = (DataSetOperatingCost_HK)hk.SelectBalanceOperationCostScatterHK(new SelectPaginationParameter { StrSqlSelectCondition = " AND AttemperVehicleCode = 'J3-001'" });
            hkds.v_T_attemperVehicleMain_HK.Rows[0]["BlanceCheck"] = "N";
            hk.UpdateAttemperVehicleMainHK(hkds);
            Assert.Equal("N", Column("J3-001", "BlanceCheck"));
            // Taking the audit back is expected to clear BlanceDate to NULL, not just flip
            // BlanceCheck.
            Assert.Equal(DBNull.Value, Column("J3-001", "BlanceDate"));

            // a dispatch that is not there
            ds.T_attemperVehicleMain.Rows[0]["AttemperVehicleCode"] = "J3-NONE";
            // Assert.Throws matches the exact type, so when the changed key updates no row, the
            // error must surface as a plain Exception whose message begins with the DataAdapter's
            // concurrency wording.
            Exception gone = Assert.Throws<Exception>(() => new BAttemperVehicleMain().UpdateAttemperVehicleMain(ds));
            Assert.StartsWith("Concurrency violation", gone.Message);
            hkds.v_T_attemperVehicleMain_HK.Rows[0]["AttemperVehicleCode"] = "J3-NONE";
            // The HK path only has to fail with some error other than InvalidOperationException.
            Exception e = Assert.ThrowsAny<Exception>(() => hk.UpdateAttemperVehicleMainHK(hkds));
            Assert.IsNotType<InvalidOperationException>(e);
        }

        [Fact]
        public void TransVehicleOutMoney_AuditUnauditAndClear()
        {
            Dispatch("J4-001", "C4", "厢车", new DateTime(2015, 6, 1), 100);
            fx.Execute("INSERT INTO T_attemperPlantVehicleMain (DispatchingCode, AttemperVehicleCode, CarNumber, isloan, loanfee) VALUES (@p0, @p0, @p1, @p2, @p3)", "J4-001", "粤B1", true, 450m);
            // J4-0010 contains J4-001 as a substring and serves as a control row for the
            // CheckTrans clearing below.
            fx.Execute("INSERT INTO T_attemperPlantVehicleMain (DispatchingCode, AttemperVehicleCode, CarNumber, isloan, loanfee) VALUES (@p0, @p0, @p1, @p2, @p3)", "J4-0010", "粤B2", true, 300m);
            DAlTransVehicleOutMoney dal = new DAlTransVehicleOutMoney();
            SelectPaginationParameter p = new SelectPaginationParameter { StrSqlSelectCondition = " AND AttemperVehicleCode = 'J4-001'" };
            Assert.Equal(450m, dal.SelectTransVehicle_Out_Money(p).Tables["V_transVehicle_Out_Money"].Rows[0]["LoanFee"]);

            p.IsNotPagination = true;
            DataSetTransVehicleOutMoney ds = new DataSetTransVehicleOutMoney();
            ds.Merge(dal.SelectTransVehicle_Out_Money(p));
            DataRow row = ds.V_transVehicle_Out_Money.Rows[0];
            row["LoanFeeAuditor"] = "Y";
            row["LoanFeeAuditingDate"] = new DateTime(2015, 7, 2);
            row["LoanFeeDate"] = new DateTime(2015, 6, 30);
            row["LoanFeeAuditor_ren"] = "王五";
            // The loan split scale reaches CheckTransVehicle_Out_Money only through the DataSet's
            // ExtendedProperties and is expected to be stored as LoanSeparateScale.
            ds.ExtendedProperties["loanSeparateScale"] = 0.9m;
            dal.CheckTransVehicle_Out_Money(ds);
            Assert.Equal("Y", Column("J4-001", "LoanFeeAuditor"));
            Assert.Equal("王五", Column("J4-001", "LoanFeeAuditor_ren"));
            Assert.Equal(new DateTime(2015, 6, 30), Column("J4-001", "LoanFeeDate"));
            Assert.Equal(0.9m, Column("J4-001", "LoanSeparateScale"));

            ds.AcceptChanges();
            row["LoanFeeAuditor"] = "N";
            dal.CheckTransVehicle_Out_Money(ds);
            Assert.Equal("N", Column("J4-001", "LoanFeeAuditor"));
            // After unauditing, the stored scale is expected to be 0.96, even though
            // ExtendedProperties still holds 0.9.
            Assert.Equal(0.96m, Column("J4-001", "LoanSeparateScale"));

            // nothing changed, and a dispatch that is not there
            ds.AcceptChanges();
            // After AcceptChanges no row is changed, and saving is expected to fail with an error
            // whose message begins with EX0_HT0024.
            Exception e = Assert.ThrowsAny<Exception>(() => dal.CheckTransVehicle_Out_Money(ds));
            Assert.StartsWith("EX0_HT0024", e.Message);
            row["AttemperVehicleCode"] = "J4-NONE";
            // Unlike the BAttemperVehicleMain path, a key that matches no row here is expected to
            // raise DBConcurrencyException itself.
            Assert.Throws<DBConcurrencyException>(() => dal.CheckTransVehicle_Out_Money(ds));

            dal.CheckTrans("J4-001");
            DataTable plant = fx.Query("SELECT isloan, loanfee FROM T_attemperPlantVehicleMain WHERE DispatchingCode = @p0", "J4-001");
            Assert.Equal(false, plant.Rows[0]["isloan"]);
            Assert.Equal(DBNull.Value, plant.Rows[0]["loanfee"]);
            // a dispatch whose code merely contains the cleared one keeps its mark and fee
            plant = fx.Query("SELECT isloan, loanfee FROM T_attemperPlantVehicleMain WHERE DispatchingCode = @p0", "J4-0010");
            Assert.Equal(true, plant.Rows[0]["isloan"]);
            Assert.Equal(300m, plant.Rows[0]["loanfee"]);
            // Once the loan is cleared, the same non-paged query for J4-001 is expected to find
            // nothing in V_transVehicle_Out_Money.
            Assert.Empty(dal.SelectTransVehicle_Out_Money(p).Tables["V_transVehicle_Out_Money"].Rows);
        }
    }
}
