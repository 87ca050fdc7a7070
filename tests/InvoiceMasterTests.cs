/*
 * Tests several data access classes that save invoice code ranges, HK invoice print info and
 * detail lines, invoice subjects, suppliers, log entries, cost items per area and customer
 * qualification files. Most tests build an untyped DataTable with Table, add, change or delete
 * rows in it, and pass it to an Update method that returns true on success. Row state carries the
 * intent, so one table is added, then edited, then deleted in turn, and each save sends the next
 * set of changes. The results are checked with raw SQL through the shared fixture. Some tests make
 * a row stale by deleting it behind a table they still hold, then expect the save to fail.
 */
using System;
using System.Data;
using System.Linq;
using MODEL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    [Collection("StandIn")]
    public class InvoiceMasterTests
    {
        /// <summary>
        /// The shared "StandIn" database fixture, used for direct queries and seed or delete
        /// statements.
        /// </summary>
        private readonly StandInFixture fx;

        public InvoiceMasterTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Each tuple is a column name and type. Column order fixes the order of values that
        /// Rows.Add takes in the tests.
        /// </summary>
        private static DataTable Table(string name, params (string, Type)[] columns)
        {
            DataTable dt = new DataTable(name);
            foreach ((string column, Type type) in columns)
                dt.Columns.Add(column, type);
            return dt;
        }

        /// <summary>
        /// RowID is left null, so the save must fill it in the row; the test later casts it to
        /// decimal.
        /// </summary>
        private static DataRow Range(DataTable dt, decimal start, decimal end, string type)
        {
            DataRow row = dt.NewRow();
            row["InvoiceStartCode"] = start;
            row["InvoiceEndCode"] = end;
            row["IType"] = type;
            dt.Rows.Add(row);
            return row;
        }

        private static DataTable RangeTable()
        {
            // RowID comes first so that Rows.Add(rowId, start, end, type) lines up with the
            // columns.
            return Table("T_Balance_InvoiceCodeArea", ("RowID", typeof(decimal)), ("InvoiceStartCode", typeof(decimal)),
                ("InvoiceEndCode", typeof(decimal)), ("IType", typeof(string)));
        }

        // J49: an added range gets its RowID and one available number per code; a deleted range goes with its numbers
        [Fact]
        public void InvoiceRangeMakesNumbersThenIsDeleted()
        {
            DALBalanceInvoiceHK_InvoiceCodeAdd dal = new DALBalanceInvoiceHK_InvoiceCodeAdd();
            DataTable dt = RangeTable();
            DataRow row = Range(dt, 49000001m, 49000005m, "HK");
            // After the save the row holds its assigned RowID. If it were still DBNull, the cast
            // on the next line would throw.
            Assert.True(dal.UpdateT_Balance_InvoiceCodeArea(dt));
            decimal rowId = (decimal)row["RowID"];

            // One number per code from start to end inclusive: 49000001 to 49000005 gives five
            // rows, stored as text, each with IsUse "A" and the range's IType.
            DataTable numbers = fx.Query("select InvoiceCode, IsUse, IType from T_Balance_InvoiceInfo where CodeAreaRowID = @p0 order by InvoiceCode", rowId);
            Assert.Equal(new[] { "49000001", "49000002", "49000003", "49000004", "49000005" },
                numbers.Rows.Cast<DataRow>().Select(r => (string)r["InvoiceCode"]));
            Assert.All(numbers.Rows.Cast<DataRow>(), r => Assert.Equal("A|HK", r["IsUse"] + "|" + r["IType"]));

            row.Delete();
            // Deleting the range must also remove every number made from it, which the two queries
            // check.
            Assert.True(dal.UpdateT_Balance_InvoiceCodeArea(dt));
            Assert.Equal(0, fx.Query("select RowID from T_Balance_InvoiceCodeArea where RowID = @p0", rowId).Rows.Count);
            Assert.Equal(0, fx.Query("select RowID from T_Balance_InvoiceInfo where CodeAreaRowID = @p0", rowId).Rows.Count);

            // the range is gone: deleting it again reports false
            DataRow gone = dt.Rows.Add(rowId, 49000001m, 49000005m, "HK");
            // AcceptChanges makes the rebuilt row Unchanged, so Delete marks it Deleted. Deleting
            // an Added row would just remove it and leave nothing to send.
            gone.AcceptChanges();
            gone.Delete();
            // The range no longer exists in the database, so nothing is deleted and the save
            // reports false.
            Assert.False(dal.UpdateT_Balance_InvoiceCodeArea(dt));

            // numbers past Int32 cannot be made, and the range saved before them is undone
            DataTable big = RangeTable();
            Range(big, 3000000001m, 3000000002m, "HK");
            Assert.False(dal.UpdateT_Balance_InvoiceCodeArea(big));
            // Only the start code is queried, because a failed save leaves no RowID to look up.
            Assert.Equal(0, fx.Query("select RowID from T_Balance_InvoiceCodeArea where InvoiceStartCode = @p0", 3000000001m).Rows.Count);
        }

        // J49: a changed range reaches P_Balance_InvoiceCodeArea_Update with its values and RowID
        [Fact]
        public void ChangedInvoiceRangeIsSaved()
        {
            DALBalanceInvoiceHK_InvoiceCodeAdd dal = new DALBalanceInvoiceHK_InvoiceCodeAdd();
            DataTable dt = RangeTable();
            DataRow row = Range(dt, 49100001m, 49100002m, "HK");
            // The first save inserts the range and gives the row its RowID. The second sends the
            // changed end and type, and the query below finds the row by that RowID.
            Assert.True(dal.UpdateInvoiceCodeAddDetails(dt));
            row["InvoiceEndCode"] = 49100009m;
            row["IType"] = "MO";
            Assert.True(dal.UpdateInvoiceCodeAddDetails(dt));

            DataRow back = fx.Query("select InvoiceStartCode, InvoiceEndCode, IType from T_Balance_InvoiceCodeArea where RowID = @p0", row["RowID"]).Rows[0];
            Assert.Equal(49100001m, back["InvoiceStartCode"]);
            Assert.Equal(49100009m, back["InvoiceEndCode"]);
            Assert.Equal("MO", back["IType"]);
        }

        // J50: print info saved, changed and deleted by SystemID; detail lines added, changed and deleted by RowID
        [Fact]
        public void HKInvoicePrintInfoAndDetailLines()
        {
            // SystemID ties the print info row to its detail lines and is the key for changing and
            // deleting the print info.
            Guid systemId = Guid.NewGuid();
            DataTable print = Table("T_Balance_InvoiceHK_PrintInfo", ("SystemID", typeof(Guid)), ("ExchangeRate", typeof(decimal)),
                ("OtherExchangeRate", typeof(decimal)), ("BankOfDeposit", typeof(string)), ("BankOfDeposit_Eng", typeof(string)),
                ("AccountName", typeof(string)), ("AccountName_Eng", typeof(string)), ("HKDAccount", typeof(string)),
                ("USDAccount", typeof(string)), ("InvoiceCode", typeof(string)));
            DataRow p = print.NewRow();
            p["SystemID"] = systemId;
            p["ExchangeRate"] = 0.8765m;
            p["BankOfDeposit"] = "汇丰银行";
            p["HKDAccount"] = "HK-50";
            p["InvoiceCode"] = "50000001";
            print.Rows.Add(p);
            DALBalanceInvoiceHK_Print printDal = new DALBalanceInvoiceHK_Print();
            Assert.True(printDal.UpdateBalanceInvoiceHK_Print(print));
            p["ExchangeRate"] = 0.9m;
            // The second save changes only the rate, and the query checks that the other saved
            // columns are still there.
            Assert.True(printDal.UpdateBalanceInvoiceHK_Print(print));
            DataRow saved = fx.Query("select ExchangeRate, BankOfDeposit, InvoiceCode from T_Balance_InvoiceHK_PrintInfo where SystemID = @p0", systemId).Rows[0];
            Assert.Equal(0.9m, saved["ExchangeRate"]);
            Assert.Equal("汇丰银行|50000001", saved["BankOfDeposit"] + "|" + saved["InvoiceCode"]);

            DataTable lines = Table("T_Balance_InvoiceHK_Details", ("RowID", typeof(decimal)), ("SystemID", typeof(Guid)),
                ("ConsignDate", typeof(DateTime)), ("VehicleModel", typeof(string)), ("Way", typeof(string)),
                ("ItemDesc", typeof(string)), ("Money", typeof(decimal)));
            // RowID is DBNull so the database assigns it. The two amounts, 1200.50 and 300, sum to
            // the 1500.50 checked below.
            lines.Rows.Add(DBNull.Value, systemId, new DateTime(2041, 3, 2), "40尺", "深圳-香港", "运费", 1200.50m);
            lines.Rows.Add(DBNull.Value, systemId, new DateTime(2041, 3, 3), "20尺", "香港-深圳", "过境费", 300m);
            DALBalance_InvoiceHK_Details detailDal = new DALBalance_InvoiceHK_Details();
            Assert.True(detailDal.UpdateBalance_InvoiceHK_Details(lines));

            // Rows read back carry their database RowID, so the changed first line and the deleted
            // second line can be matched by it.
            DataTable back = fx.Query("select * from T_Balance_InvoiceHK_Details where SystemID = @p0 order by ConsignDate", systemId);
            Assert.Equal(1500.50m, back.Rows.Cast<DataRow>().Sum(r => (decimal)r["Money"]));
            back.Rows[0]["Money"] = 1000m;
            back.Rows[1].Delete();
            // The update changes the first line and removes the second, leaving one line with the
            // new amount.
            Assert.True(detailDal.UpdateBalance_InvoiceHK_Details(back));
            DataTable after = fx.Query("select ItemDesc, Money from T_Balance_InvoiceHK_Details where SystemID = @p0", systemId);
            Assert.Single(after.Rows);
            Assert.Equal("运费", after.Rows[0]["ItemDesc"]);
            Assert.Equal(1000m, after.Rows[0]["Money"]);

            p.Delete();
            // The print info is deleted by SystemID through the same update method.
            Assert.True(printDal.UpdateBalanceInvoiceHK_Print(print));
            Assert.Empty(fx.Query("select SystemID from T_Balance_InvoiceHK_PrintInfo where SystemID = @p0", systemId).Rows);
        }

        // J52: a subject gets a Guid RowID on insert, and is changed and deleted by it
        [Fact]
        public void InvoiceSubjectKeyedByGuid()
        {
            T_BalanceSubject_Info dal = new T_BalanceSubject_Info();
            DataTable dt = Table("T_baseInvoiceBalanceSubject_Info", ("RowId", typeof(Guid)), ("GroupCode", typeof(decimal)),
                ("GroupName", typeof(string)), ("ItemDesc", typeof(string)));
            // RowId is DBNull on insert; the database supplies the Guid key.
            dt.Rows.Add(DBNull.Value, 52m, "J52 运输组", "运费");
            Assert.True(dal.UpdateBalanceSubject_InfoDetails(dt));

            // The new Guid is not known to the test, so the row is found by its group name. The
            // edit and delete below then go by that RowID.
            DataTable back = fx.Query("select RowID, GroupCode, GroupName, ItemDesc from T_baseInvoiceBalanceSubject_Info where GroupName = @p0", "J52 运输组");
            back.Rows[0]["ItemDesc"] = "过境费";
            Assert.True(dal.UpdateBalanceSubject_InfoDetails(back));
            Assert.Equal("过境费", fx.Query("select ItemDesc from T_baseInvoiceBalanceSubject_Info where RowID = @p0", back.Rows[0]["RowID"]).Rows[0][0]);

            back.Rows[0].Delete();
            Assert.True(dal.UpdateBalanceSubject_InfoDetails(back));
            Assert.Empty(fx.Query("select RowID from T_baseInvoiceBalanceSubject_Info where GroupName = @p0", "J52 运输组").Rows);
        }

        // J53: suppliers saved and changed through the table, deleted through the table (by Code) and by code
        [Fact]
        public void SupplierDeletedThroughTableAndByCode()
        {
            T_ServerSupplier dal = new T_ServerSupplier();
            // All thirteen columns are strings, made by pairing each name with typeof(string).
            DataTable dt = Table("T_ServerSupplier", new[] { "Code", "Name", "Tel", "Address", "BankName", "BankNumber", "Licence", "remk",
                "BusinessArea", "OperationArea", "ShortName", "IsAuditing", "BlanType" }.Select(c => (c, typeof(string))).ToArray());
            DataRow first = dt.Rows.Add("J53-1", "一号供应商", "0755-1", "深圳", "招商银行", "6225", "L1", "", "报关", "深圳", "一号", "N", "月结");
            dt.Rows.Add("J53-2", "二号供应商", "0755-2", "香港", "汇丰银行", "8888", "L2", "", "运输", "香港", "二号", "N", "月结");
            Assert.True(dal.UpdateServerSupplierDetails(dt));
            first["IsAuditing"] = "Y";
            // Only the first supplier is changed; both rows go through the same update call.
            Assert.True(dal.UpdateServerSupplierDetails(dt));
            Assert.Equal("Y", fx.Query("select IsAuditing from T_ServerSupplier where Code = @p0", "J53-1").Rows[0][0]);

            first.Delete();
            // The deleted row is matched by Code, so only that supplier goes and the second
            // remains.
            Assert.True(dal.UpdateServerSupplierDetails(dt));
            Assert.Empty(fx.Query("select Code from T_ServerSupplier where Code = @p0", "J53-1").Rows);

            Assert.True(dal.DeleteServerSupplierDetails("J53-2"));
            Assert.Empty(fx.Query("select Code from T_ServerSupplier where Code = @p0", "J53-2").Rows);
            // Deleting by an unknown code removes nothing and returns false.
            Assert.False(dal.DeleteServerSupplierDetails("J53-NONE"));
        }

        // J54: the operation log and the user log both write through P_sysOperateLog_ADD
        [Fact]
        public void OperationAndUserLogWritten()
        {
            T_sysOperateLog dal = new T_sysOperateLog();
            DataTable dt = Table("T_sysOperateLog", ("Log_Content", typeof(string)), ("Operate_User", typeof(string)),
                ("Operate_Date", typeof(DateTime)), ("Sys_Company_Code", typeof(string)), ("Operation_Company_Code", typeof(string)));
            dt.Rows.Add("删除供应商 J53-1", "J54user", new DateTime(2041, 4, 5, 10, 30, 0), "SYS", "OP");
            Assert.True(dal.InsertsysOperateLog_ADD(dt));
            dt.Rows.Add("登录", "J54user", new DateTime(2041, 4, 5, 11, 0, 0), "SYS", "OP");
            // The table still holds the first row, yet the check below expects exactly two rows
            // for this user. The second call must therefore not write the first row again.
            Assert.True(dal.InsertUserLog(dt));

            DataTable back = fx.Query("select Log_Content, Operate_Date from T_sysOperateLog where Operate_User = @p0 order by Operate_Date", "J54user");
            Assert.Equal(new[] { "删除供应商 J53-1", "登录" }, back.Rows.Cast<DataRow>().Select(r => (string)r["Log_Content"]));
            // The operate date is stored and read back to the second.
            Assert.Equal(new DateTime(2041, 4, 5, 10, 30, 0), back.Rows[0]["Operate_Date"]);
        }

        // J55: cost items saved per area and read back by area and sequence; a save of a row that is gone fails
        [Fact]
        public void CostItemsPerAreaSavedAndReadBack()
        {
            DALBaseRecAndCostItemAddr dal = new DALBaseRecAndCostItemAddr();
            // The condition names a test-only area code, so the area starts with no rows.
            SelectPaginationParameter area = new SelectPaginationParameter { StrSqlSelectCondition = " AND Area_Code = 'J55A'" };
            DataSetbaseRecAndCostItem ds = dal.SelectBaseRecAndCostItemAddr(area);
            DataTable dt = ds.V_BaseRecAndCostItemAddr;
            Assert.Empty(dt.Rows);
            // The rows are added out of sequence, with Seq 2 before Seq 1. The read-back order, A
            // before B, shows the read sorts by Seq.
            foreach ((string item, int seq) in new[] { ("J55-B", 2), ("J55-A", 1) })
            {
                DataRow r = dt.NewRow();
                r["CostItemCode"] = item;
                r["Area_Code"] = "J55A";
                r["Area_Name"] = "深圳";
                r["ItemCode"] = item;
                r["ItmName"] = "运费" + seq;
                r["Unit"] = "车";
                r["Seq"] = seq;
                dt.Rows.Add(r);
            }
            Assert.True(dal.EditBaseRecAndCostItemAddr(ds));

            DataTable back = dal.SelectBaseRecAndCostItemAddr(area).V_BaseRecAndCostItemAddr;
            Assert.Equal(new[] { "J55-A", "J55-B" }, back.Rows.Cast<DataRow>().Select(r => (string)r["CostItemCode"]));
            // A fresh read gives J55-A at Rows[0] and J55-B at Rows[1]. One is changed and the
            // other deleted in a single edit.
            DataSetbaseRecAndCostItem edit = dal.SelectBaseRecAndCostItemAddr(area);
            edit.V_BaseRecAndCostItemAddr.Rows[0]["Unit"] = "吨";
            edit.V_BaseRecAndCostItemAddr.Rows[1].Delete();
            Assert.True(dal.EditBaseRecAndCostItemAddr(edit));
            back = dal.SelectBaseRecAndCostItemAddr(area).V_BaseRecAndCostItemAddr;
            Assert.Single(back.Rows);
            Assert.Equal("J55-A|吨", back.Rows[0]["CostItemCode"] + "|" + back.Rows[0]["Unit"]);

            DataSetbaseRecAndCostItem stale = dal.SelectBaseRecAndCostItemAddr(area);
            // The stored rows are removed behind the held data set, so changing Seq updates no
            // rows and raises a concurrency violation.
            fx.Execute("delete from T_baseRecAndCostItemAddr where Area_Code = @p0", "J55A");
            stale.V_BaseRecAndCostItemAddr.Rows[0]["Seq"] = 9;
            // Assert.Throws needs the exact Exception type, not a subtype.
            Exception e = Assert.Throws<Exception>(() => dal.EditBaseRecAndCostItemAddr(stale));
            Assert.StartsWith("Concurrency violation", e.Message);
        }

        // J56: a qualification file saved, read back paged and unpaged with the customer and issuing company,
        // changed, and a save of a file that is gone fails; the visit list and the issuing companies read
        [Fact]
        public void CustomerFilesSavedAndReadBack()
        {
            // Seeds the customer, the issuing company and the business contact that the reads
            // below join to.
            fx.Execute("insert into T_custExisting (Cust_Code, Cust_Name) values (@p0, @p1)", "J56C", "J56 客户");
            fx.Execute("insert into T_sysUseCompany_Child (ChildCompanyCode, ChildCompanyName) values (@p0, @p1)", "J56K", "J56 开票公司");
            fx.Execute("insert into T_CustBusinessInfo (Cust_Code, Business_Name) values (@p0, @p1)", "J56C", "张三");
            DALClientCustAptitudesFiles dal = new DALClientCustAptitudesFiles();

            Assert.Contains(dal.SelectUseCompanyChild().Tables["T_sysUseCompany_Child"].Rows.Cast<DataRow>(),
                r => (string)r["ChildCompanyName"] == "J56 开票公司");
            SelectPaginationParameter visits = new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " AND Cust_Code = 'J56C'" };
            // The visit list gives the seeded Business_Name under the column Main_Business_Man.
            Assert.Equal("张三", dal.SelectBusinessDeal_Visit(visits).Tables["T_custExisting"].Rows[0]["Main_Business_Man"]);

            InputSelectParameter cond = new InputSelectParameter { StrSqlSelectCondition = " AND CustCode = 'J56C'" };
            // The info read returns an empty V_CustAptitudesFiles table with its columns, so a new
            // file row can be added to it.
            DataSet ds = dal.SelectCustAptitudesFilesInfo(cond);
            DataRow file = ds.Tables["V_CustAptitudesFiles"].NewRow();
            file["CustCode"] = "J56C";
            file["ChildCompanyCode"] = "J56K";
            file["InvoiceType"] = "增值税专用发票";
            file["IsSign"] = "N";
            file["TaxReg"] = new DateTime(2041, 1, 31);
            file["InvoiceTax"] = "0.06";
            ds.Tables["V_CustAptitudesFiles"].Rows.Add(file);
            // A null return means the save succeeded, as with the checking order saves.
            Assert.Null(dal.UpdateCustAptitudesFiles(ds));

            // The paged read takes its condition without a leading AND, unlike the unpaged reads
            // that start with " AND".
            SelectPaginationParameter paged = new SelectPaginationParameter { StrSqlSelectCondition = "CustCode = 'J56C'", StrOrderField = "RowID" };
            // The paged result table is T_CustAptitudesFiles and already joins the customer name
            // and the issuing company's name.
            DataRow page = dal.SelectCustAptitudesFiles(paged).Tables["T_CustAptitudesFiles"].Rows[0];
            Assert.Equal("J56 客户|J56 开票公司|增值税专用发票", page["Cust_Name"] + "|" + page["ChildCompanyName"] + "|" + page["InvoiceType"]);
            Assert.Equal(new DateTime(2041, 1, 31), page["TaxReg"]);

            SelectPaginationParameter all = new SelectPaginationParameter { IsNotPagination = true, StrSqlSelectCondition = " AND CustCode = 'J56C'" };
            DataSet edit = dal.SelectCustAptitudesFiles(all);
            edit.Tables["V_CustAptitudesFiles"].Rows[0]["IsSign"] = "Y";
            Assert.Null(dal.UpdateCustAptitudesFiles(edit));
            Assert.Equal("Y", dal.SelectCustAptitudesFilesInfo(cond).Tables["V_CustAptitudesFiles"].Rows[0]["IsSign"]);

            fx.Execute("delete from T_CustAptitudesFiles where CustCode = @p0", "J56C");
            // AcceptChanges makes the saved state the baseline, so the next edit is sent as an
            // update of a row that has been deleted.
            edit.AcceptChanges();
            edit.Tables["V_CustAptitudesFiles"].Rows[0]["Remrk"] = "补件";
            Exception gone = Assert.Throws<Exception>(() => dal.UpdateCustAptitudesFiles(edit));
            Assert.StartsWith("Concurrency violation", gone.Message);
        }
    }
}
