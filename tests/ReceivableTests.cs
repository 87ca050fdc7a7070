/*
 * Seeds follow-up, exchange-rate, user, customer and waybill rows through fx.Execute, then calls
 * the receivable DAL classes and checks their tables. Follow-up rows and their collection rows are
 * saved through DataTable updates and read back by RowID or FatherRowID. Lookup queries return
 * companies and salesmen, the Excel export converts amounts with the monthly rate table and adds
 * subtotal rows, and the commission report builds one 合计 row per salesman. A paged waybill query
 * must add each waybill's value-added charges.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    [Collection("StandIn")]
    public class ReceivableTests
    {
        private readonly StandInFixture fx;

        public ReceivableTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        private void Rate(string currency, decimal rate, string month)
        {
            fx.Execute("insert into T_baseBalanceExchange_Rate (Contract_Currency, Balance_Currency, Exchange_Rate, Rate_Date) values (@p0, @p3, @p1, @p2)",
                currency, rate, month, "人民币");
        }

        /// <summary>
        /// The customer code is also used as the name, TheirRange is the fifteenth of the given
        /// month, and the returned RowID is the highest one for that customer, which is the row
        /// just inserted.
        /// </summary>
        private decimal Follow(string cust, string area, string type, string currency, decimal amount, string month, string company = "公司甲")
        {
            fx.Execute("insert into T_Balance_ReceivableInfoFollow (CustCode, CustName, OperationArea, OperationType, CurrencyType, AmountReceivable, TheirRange, MakeInvoiceCompany) " +
                "values (@p0, @p0, @p1, @p2, @p3, @p4, @p5, @p6)", cust, area, type, currency, amount, DateTime.Parse(month + "-15"), company);
            return Convert.ToDecimal(fx.Query("select max(RowID) from T_Balance_ReceivableInfoFollow where CustCode = @p0", cust).Rows[0][0]);
        }

        // J34 + J35: a follow-up row inserted, edited and deleted through UpdateReceivableInfoFollow, read back by RowID
        [Fact]
        public void FollowUpSaveReadsBack()
        {
            DALBalanceFollow dal = new DALBalanceFollow();
            // RowID -1 matches no row, so this yields an empty table with the follow-up schema for
            // the new row.
            DataTable dt = dal.SeleBalanceFollowInfoByRowID(-1).Tables["T_Balance_ReceivableInfoFollow"];
            DataRow row = dt.NewRow();
            row["CustCode"] = "RV35C";
            row["CustName"] = "RV35 客户";
            row["TheirRange"] = new DateTime(2041, 5, 1);
            row["OperationType"] = "海运业务";
            row["AmountReceivable"] = 1234.56m;
            row["CurrencyType"] = "USD";
            row["IsAllback"] = "N";
            row["EndBillDay"] = 30;
            dt.Rows.Add(row);
            Assert.True(dal.UpdateReceivableInfoFollow(dt));
            // The insert writes the generated RowID back into the in-memory row; without that,
            // this would not read a positive id.
            int rowId = Convert.ToInt32(row["RowID"]);
            Assert.True(rowId > 0);

            DataTable back = dal.SeleBalanceFollowInfoByRowID(rowId).Tables["T_Balance_ReceivableInfoFollow"];
            Assert.Equal(1234.56m, back.Rows[0]["AmountReceivable"]);
            Assert.Equal("RV35 客户", back.Rows[0]["CustName"]);
            Assert.Equal(30, back.Rows[0]["EndBillDay"]);

            back.Rows[0]["AmountReceivable"] = 99.5m;
            back.Rows[0]["IsAllback"] = "Y";
            Assert.True(dal.UpdateReceivableInfoFollow(back));
            DataRow edited = dal.SeleBalanceFollowInfoByRowID(rowId).Tables[0].Rows[0];
            Assert.Equal(99.5m, edited["AmountReceivable"]);
            Assert.Equal("Y", edited["IsAllback"]);

            // Deleting the read-back row and saving again must remove it, so the lookup by RowID
            // then returns nothing.
            back.Rows[0].Delete();
            Assert.True(dal.UpdateReceivableInfoFollow(back));
            Assert.Empty(dal.SeleBalanceFollowInfoByRowID(rowId).Tables[0].Rows);

            // a save of the row that is gone fails
            DataRow gone = back.NewRow();
            // The copy keeps the deleted row's RowID, and AcceptChanges followed by an edit makes
            // it a Modified row, so the save issues an update that matches no stored row.
            gone.ItemArray = edited.ItemArray;
            back.Rows.Add(gone);
            gone.AcceptChanges();
            gone["Remark"] = "x";
            Exception ex = Assert.ThrowsAny<Exception>(() => dal.UpdateReceivableInfoFollow(back));
            // The 0 comes from ADO.NET's concurrency check, which reports how many records the
            // update affected.
            Assert.Contains("affected 0", ex.Message);
        }

        // J34 + J36: collection rows of a follow-up inserted, edited and deleted, read back by FatherRowID
        [Fact]
        public void CollectionSaveReadsBack()
        {
            // A father follow-up of 500 RMB, whose RowID links the collection rows below.
            decimal father = Follow("RV36C", "深圳", "海运业务", "RMB", 500m, "2041-05");
            DALBalanceFollow dal = new DALBalanceFollow();
            DALBalanceFollowDetail detail = new DALBalanceFollowDetail();
            // With no collection rows yet, this gives an empty table with the collection schema.
            DataTable dt = dal.SeleBalance_ReceivableInfo((int)father).Tables["T_Balance_ReceivableInfo"];
            foreach (decimal money in new[] { 200m, 120.25m })
            {
                DataRow r = dt.NewRow();
                r["FatherRowID"] = father;
                r["ReceivedMoney"] = money;
                r["CurrencyType"] = "RMB";
                r["GatheringDate"] = new DateTime(2041, 6, 3);
                r["IsAllback"] = "N";
                // HandlCg is set as text here but is expected back as the decimal 1.5.
                r["HandlCg"] = "1.5";
                dt.Rows.Add(r);
            }
            Assert.True(detail.UpdateReceivableInfoFollowDetail(dt));

            DataTable back = dal.SeleBalance_ReceivableInfo((int)father).Tables[0];
            // The two saved amounts add up to 200 + 120.25 = 320.25.
            Assert.Equal(320.25m, back.AsEnumerable().Sum(r => r.Field<decimal>("ReceivedMoney")));
            Assert.Equal(1.5m, back.Rows[0]["HandlCg"]);

            // Row lookups go by amount because the generated ids are not known; one row is edited
            // and the other deleted in the same save.
            DataRow keep = back.Select("ReceivedMoney = 200")[0];
            keep["ReceivedMoney"] = 380m;
            keep["IsAllback"] = "Y";
            back.Select("ReceivedMoney = 120.25")[0].Delete();
            Assert.True(detail.UpdateReceivableInfoFollowDetail(back));

            DataTable after = dal.SeleBalance_ReceivableInfo((int)father).Tables[0];
            Assert.Single(after.Rows);
            Assert.Equal(380m, after.Rows[0]["ReceivedMoney"]);
            Assert.Equal("Y", after.Rows[0]["IsAllback"]);
        }

        // J34: lookups of companies, salesmen (only users marked as salesmen) and salesman names
        [Fact]
        public void LookupsReadCompaniesAndSalesmen()
        {
            // 公司甲 is granted twice, yet two companies are expected, so the lookup must drop the
            // duplicate.
            fx.Execute("insert into T_sysUserCompanyPower (User_Name, company_name_ch) values (@p0, @p1), (@p0, @p2), (@p0, @p1)", "rv34u", "公司甲", "公司乙");
            fx.Execute("insert into T_sysUserManage (User_Name, Employee_Name, Employee_Phone, IsSalesMan) values (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7)",
                "rv34s", "业务甲", "123", "Y", "rv34n", "文员乙", "456", "N");
            fx.Execute("insert into T_custExisting (Cust_Code, Cust_Name, Cust_Area) values (@p0, @p1, @p2)", "RV34C", "RV34 客户", "深圳");
            // Each user serves the customer for a different business type; rv34s is marked as a
            // salesman and rv34n is not.
            fx.Execute("insert into T_CustBusinessInfo (Cust_Code, Business_Type, BusinessUserName, Business_Name) values (@p0, @p1, @p2, @p3), (@p0, @p4, @p5, @p6)",
                "RV34C", "海运", "rv34s", "业务甲", "空运", "rv34n", "文员乙");
            DALBalanceFollow dal = new DALBalanceFollow();

            DataTable companies = dal.SeleCompanyPower("rv34u").Tables[0];
            Assert.Equal(new[] { "公司乙", "公司甲" }, companies.AsEnumerable().Select(r => r.Field<string>("company_name_ch")).OrderBy(s => s));

            // The filter text is passed through as written; only the salesman rv34s comes back,
            // with the customer's Cust_Area as OperationArea and that user's phone.
            DataTable level = dal.SelectLatentCustSaleManLevel(" AND dbo.T_custExisting.Cust_Code='RV34C'").Tables["V_LatentCustSaleManLevel"];
            Assert.Single(level.Rows);
            Assert.Equal("rv34s", level.Rows[0]["BusinessUserName"]);
            Assert.Equal("深圳", level.Rows[0]["OperationArea"]);
            Assert.Equal("123", level.Rows[0]["Employee_Phone"]);

            // Both users come back here, rv34n's 文员乙 first because the filter sorts by User_Name.
            DataTable men = dal.SelectSaleMan(" and User_Name like 'rv34%' order by User_Name").Tables["V_LatentCustSaleManLevel"];
            Assert.Equal(new[] { "文员乙", "业务甲" }, men.AsEnumerable().Select(r => r.Field<string>("Business_Name")));
        }

        // J37: RMB and USD rows of three customers in two areas merged per customer into business-type columns, area subtotals, total;
        // an area with customers of two regions gets one subtotal
        [Fact]
        public void FollowUpExportConvertsMergesAndTotals()
        {
            // The month's rate of 6.5 is stored under 美元 and is expected to convert the USD rows,
            // e.g. 10 USD to 65.
            Rate("美元", 6.5m, "2041-06");
            fx.Execute("insert into T_custExisting (Cust_Code, Cust_Name, CustRegionalCode) values (@p0, @p0, @p1), (@p2, @p2, @p3), (@p4, @p4, @p5)", "RV37A", "R1", "RV37B", "R2", "RV37C", "R3");
            Follow("RV37A", "深圳", "海运业务", "RMB", 100m, "2041-06");
            Follow("RV37A", "深圳", "空运业务", "USD", 10m, "2041-06");
            Follow("RV37A", "深圳", "海运业务", "RMB", 50m, "2041-06");
            // This 往来业务 amount of 999 appears in no total below: RV37A's total is only 150 sea
            // plus 65 air = 215.
            Follow("RV37A", "深圳", "往来业务", "RMB", 999m, "2041-06");
            // No HKD rate is seeded, so this 200 keeps its own value.
            Follow("RV37B", "香港", "中港整车", "HKD", 200m, "2041-06");
            Follow("RV37B", "香港", "快递业务", "USD", 2m, "2041-06");
            Follow("RV37C", "深圳", "海运业务", "RMB", 10m, "2041-06");

            SelectPaginationParameter p = new SelectPaginationParameter();
            // The condition text is appended to the export query, and ExtendedProperties[0] gives
            // the month whose rates are used.
            p.StrSqlSelectCondition = " AND TheirRange >= '2041-06-01' AND TheirRange < '2041-07-01' AND Cust_Code LIKE 'RV37%'";
            p.ExtendedProperties[0] = "2041-06";
            DataSet ds = new DALBalanceFollow().SelectBalanceReceivableFollowInfoToOutExcel(p);

            Assert.Equal(65m, ds.Tables["T_Balance_ReceivableInfoFollow"].Select("OperationType = '空运业务'")[0]["AmountReceivable"]);
            DataRow[] rows = ds.Tables["T_OutExcel"].Select();
            // Both 深圳 customers are listed before one 小计 row although their regions differ, then
            // 香港's customer, its 小计 row and the 总计 row.
            Assert.Equal(new[] { "RV37A", "RV37C", "小计：", "RV37B", "小计：", "总计：" }, rows.Select(r => r["CustName"].ToString()));
            Assert.Equal(150m, rows[0]["HY_Operate"]);
            Assert.Equal(65m, rows[0]["KY_Operate"]);
            Assert.Equal(215m, rows[0]["Total"]);
            // The 深圳 subtotal is 215 for RV37A plus 10 for RV37C = 225.
            Assert.Equal(225m, rows[2]["Total"]);
            Assert.Equal("深圳", rows[2]["OperationArea"]);
            Assert.Equal(200m, rows[3]["ZG_Operate"]);   // no HKD rate for the month: left unconverted
            Assert.Equal(13m, rows[3]["Other_Operate"]);
            // The 香港 subtotal is the unconverted 200 plus 2 USD × 6.5 = 13, giving 213; the grand
            // total is 225 + 213 = 438, and the sea total is 150 + 10 = 160.
            Assert.Equal(213m, rows[4]["Total"]);
            Assert.Equal(438m, Convert.ToDecimal(rows[5]["Total"]));
            Assert.Equal(160m, Convert.ToDecimal(rows[5]["HY_Operate"]));
            Assert.NotNull(ds.Tables["T_Balance_ReceivableInfoFollow_OutExcelCompare"]);
        }

        // J38: commission rows of two salesmen in RMB, a 合计 row per salesman with only its own commission, a missing rate
        [Fact]
        public void SalesmanCommissionPerSalesman()
        {
            Rate("美元", 6.5m, "2041-07");
            // The coefficient of 0.5 applies to every seeded row, since each uses operation type
            // code RV38T.
            fx.Execute("insert into T_baseSevicetypeCinCoefficient (OperationTypeCode, OperationType, SevicetypeCinCoefficient) values (@p0, @p1, @p2)", "RV38T", "海运业务", 0.5m);
            // Every row shares area RV38A, type RV38T and the tenth of July; arguments bind in
            // order, so the currency is @p2 and the weight is @p5.
            void Add(string cust, string salesMan, string currency, decimal amount, decimal deductScale, decimal? weight) =>
                fx.Execute("insert into T_Balance_ReceivableInfoFollow (CustCode, SalesMan, OperationArea, OperationTypeCode, CurrencyType, AmountReceivable, DeductScale, Weight, TheirRange) " +
                    "values (@p0, @p1, @p6, @p7, @p2, @p3, @p4, @p5, @p8)", cust, salesMan, currency, amount, deductScale, weight, "RV38A", "RV38T", new DateTime(2041, 7, 10));
            Add("RV38C1", "RV38S1", "RMB", 1000m, 0.1m, 10m);
            Add("RV38C2", "RV38S1", "USD", 100m, 0.1m, 5m);
            // No HKD rate exists for July, and this row has no weight.
            Add("RV38C3", "RV38S2", "HKD", 200m, 0.2m, null);
            Add("RV38C4", "RV38S2", "RMB", 300m, 0.2m, 1m);

            SelectPaginationParameter p = new SelectPaginationParameter();
            p.ExtendedProperties["Month"] = "2041-07";
            // With SalesMan empty, both salesmen of area RV38A appear: two rows and a 合计 row each,
            // six in all.
            p.ExtendedProperties["SalesMan"] = "";
            p.ExtendedProperties["OperationArea"] = "RV38A";
            DataRow[] rows = new DALBalanceFollow().SelectSelaManDeductInfo(p).Tables["V_BalanceSaleManDeductInfo"].Select();

            Assert.Equal(6, rows.Length);
            // 100 USD × 6.5 = 650, and its commission is 650 × 0.1 × 0.5 = 32.5.
            Assert.Equal(650m, Convert.ToDecimal(rows[1]["AmountReceivable"]));
            Assert.Equal(32.5m, Convert.ToDecimal(rows[1]["cinSum"]));
            // The 0.5 coefficient is shown as 50.
            Assert.Equal(50m, Convert.ToDecimal(rows[0]["SevicetypeCinCoefficient"]));
            Assert.Equal("合计", rows[2]["SaleManType"]);
            // The first 合计 sums weights 10 + 5, amounts 1000 + 650 = 1650, deductions 165, and
            // commissions 50 + 32.5 = 82.5, and each of the salesman's rows carries 1650 as
            // TotalFee.
            Assert.Equal(15m, Convert.ToDecimal(rows[2]["Weight"]));
            Assert.Equal(1650m, Convert.ToDecimal(rows[2]["AmountReceivable"]));
            Assert.Equal(165m, Convert.ToDecimal(rows[2]["AmountReceivable_DeductScale"]));
            Assert.Equal(82.5m, Convert.ToDecimal(rows[2]["cinSum"]));
            Assert.Equal(1650m, Convert.ToDecimal(rows[0]["TotalFee"]));

            // The unconverted HKD row shows the text 未找到汇率 instead of an amount, and the second 合计
            // counts only the 300 RMB row: commission 300 × 0.2 × 0.5 = 30.
            Assert.Equal("未找到汇率", rows[3]["AmountReceivable"]);
            Assert.Equal("合计", rows[5]["SaleManType"]);
            Assert.Equal(300m, Convert.ToDecimal(rows[5]["AmountReceivable"]));
            Assert.Equal(30m, Convert.ToDecimal(rows[5]["cinSum"]));
            Assert.Equal(300m, Convert.ToDecimal(rows[3]["TotalFee"]));
        }

        // J43: a page of two waybills; each row gets its waybill's value-added charges in the waybill's currency
        [Fact]
        public void PickUpFeePageAddsValueAddedCharges()
        {
            // Both waybills bind @p2, so both are in HKD; W2 gets a pick-up fee of 50 and has no
            // value-added charges.
            fx.Execute("insert into T_GoodsWayBill (WayB_Code, WayB_Date, WayB_Currency, PickUpFee) values (@p0, @p1, @p2, @p3), (@p4, @p5, @p2, @p6)",
                "RV43W1", new DateTime(2041, 8, 1), "HKD", 88.00m, "RV43W2", new DateTime(2041, 8, 2), 50m);
            // W1 has two HKD charges and one USD charge.
            fx.Execute("insert into T_GoodsWayBillAddValueCharge (WayB_Code, ChargeName, CurrencyType, Charge) values (@p0, @p1, @p2, @p3), (@p0, @p4, @p2, @p5), (@p0, @p6, @p7, @p8)",
                "RV43W1", "仓储", "HKD", 12.50m, "装卸", 30.25m, "报关", "USD", 99m);
            PageClass page = new PageClass();
            page.TableName = "V_GoodsReceivableInfo";
            page.sqlwhere = " WayB_Code like 'RV43%'";
            page.OrderColumns = "WayB_Code";
            DataRow[] rows = new DComGoodsReceivableInfo().SelectGoodsReceivableInfo(page).Tables[0].Select();

            // Four rows with a single W2 row means W1 appears three times.
            Assert.Equal(4, rows.Length);
            foreach (DataRow r in rows.Where(r => (string)r["WayB_Code"] == "RV43W1"))
            {
                // Only the HKD charges count, 12.50 + 30.25 = 42.75, and the total adds the 88
                // pick-up fee to give 130.75.
                Assert.Equal(42.75m, Convert.ToDecimal(r["AddValueTotalCharge"]));
                Assert.Equal(130.75m, Convert.ToDecimal(r["TotalCharge"]));
            }
            DataRow w2 = rows.Single(r => (string)r["WayB_Code"] == "RV43W2");
            // A waybill without charges gets 0, so its total is just its pick-up fee.
            Assert.Equal(0m, Convert.ToDecimal(w2["AddValueTotalCharge"]));
            Assert.Equal(50m, Convert.ToDecimal(w2["TotalCharge"]));
        }
    }
}
