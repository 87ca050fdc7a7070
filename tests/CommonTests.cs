using System;
using System.Data;
using System.Data.SqlClient;
using DAL;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>J51 exchange rates and J57 the shared paging and query helpers.</summary>
    [Collection("StandIn")]
    public class CommonTests
    {
        private readonly StandInFixture fx;

        public CommonTests(StandInFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// WHERE 1=0 returns no rows but still brings back the table's columns, so AddRate can fill
        /// new rows that line up with T_baseBalanceExchange_Rate and are saved as inserts.
        /// </summary>
        private static DataTable EmptyRates(CommonClass common)
        {
            return common.ExecuteDataSet("SELECT * FROM T_baseBalanceExchange_Rate WHERE 1=0", "T_baseBalanceExchange_Rate").Tables[0];
        }

        private static void AddRate(DataTable rates, string from, string to, double rate, string month, string recorder)
        {
            DataRow row = rates.NewRow();
            row["Contract_Currency"] = from;
            row["Balance_Currency"] = to;
            row["Exchange_Rate"] = rate;
            row["Rate_Date"] = month;
            row["Recorder"] = recorder;
            rates.Rows.Add(row);
        }

        [Fact]
        public void ExchangeRatesAreInsertedUpdatedAndDeleted()
        {
            CommonClass common = new CommonClass();
            DataTable rates = EmptyRates(common);
            AddRate(rates, "美元", "港币", 7.8, "2031-01", "J51");
            AddRate(rates, "港币", "人民币", 0.86, "2031-01", "J51");
            // Both rows are in the Added state, so the test expects UpdateExchangeRateDetails to
            // insert them and report true.
            Assert.True(new T_ExchangeRate().UpdateExchangeRateDetails(rates));

            string read = "SELECT * FROM T_baseBalanceExchange_Rate WHERE Recorder = 'J51' ORDER BY Exchange_Rate";
            DataTable saved = common.ExecuteDataSet(read, "T_baseBalanceExchange_Rate").Tables[0];
            Assert.Equal(2, saved.Rows.Count);
            // The read is ordered by Exchange_Rate, so row 0 is the 0.86 rate and row 1 the 7.8
            // rate.
            Assert.Equal(0.86, (double)saved.Rows[0]["Exchange_Rate"]);

            // The same read-back table is passed in with one row Modified and one Deleted, so one
            // call has to both update and delete according to row state; only the row whose rate
            // was 0.86 should remain.
            saved.Rows[0]["Exchange_Rate"] = 0.9;
            saved.Rows[1].Delete();
            Assert.True(new T_ExchangeRate().UpdateExchangeRateDetails(saved));

            DataTable after = common.ExecuteDataSet(read, "T_baseBalanceExchange_Rate").Tables[0];
            Assert.Single(after.Rows);
            Assert.Equal(0.9, (double)after.Rows[0]["Exchange_Rate"]);
            Assert.Equal("港币", after.Rows[0]["Contract_Currency"]);
        }

        [Fact]
        public void SelectPaginationReturnsThePageAndTheTotal()
        {
            CommonClass common = new CommonClass();
            DataTable rates = EmptyRates(common);
            // Five rates, 1 to 5, in months 2032-01 to 2032-05, all tagged J57.
            for (int i = 1; i <= 5; i++)
                AddRate(rates, "美元", "港币", i, "2032-0" + i, "J57");
            new T_ExchangeRate().UpdateExchangeRateDetails(rates);

            SelectPaginationParameter p = new SelectPaginationParameter();
            p.StrTableName = "T_baseBalanceExchange_Rate";
            p.StrDsTablename = "Rates";
            p.StrOrderField = "Exchange_Rate";
            p.IntOrderType = 1;
            p.IntPageSize = 2;
            p.IntPageIndex = 9;
            p.StrSqlSelectCondition = "WHERE Recorder = 'J57'";
            DataSet ds = common.SelectPagination(p);

            // a page past the last one comes back as the last page: the lowest rate when ordered downwards
            Assert.Equal(3, p.IntPageIndex);
            // The total is read from the DataSet's ExtendedProperties and is expected as the
            // string "5", not a number.
            Assert.Equal("5", ds.ExtendedProperties["SelectRowCount"]);
            Assert.Single(ds.Tables["Rates"].Rows);
            Assert.Equal(1.0, (double)ds.Tables["Rates"].Rows[0]["Exchange_Rate"]);

            // Here the condition starts with AND rather than WHERE; no row matches, and an empty
            // page is expected rather than an error.
            p.StrSqlSelectCondition = "AND Recorder = 'nobody'";
            Assert.Empty(common.SelectPagination(p).Tables["Rates"].Rows);

            // the paging by SQL text also hands the page back under the caller's table name
            p.IntPageIndex = 1;
            p.StrSqlSelectCondition = " AND Recorder = 'J57'";
            Assert.Equal(2, new SQLHelper().SelectPagination_By_Sql(p).Tables["Rates"].Rows.Count);

            // With both table names null, SelectPagination is expected to throw a plain Exception
            // carrying exactly this message.
            p.StrTableName = null;
            p.StrDsTablename = null;
            Assert.Equal("表名不能为空", Assert.Throws<Exception>(() => common.SelectPagination(p)).Message);
        }

        [Fact]
        public void PageAndPagedivideCountPagesAndRows()
        {
            CommonClass common = new CommonClass();
            // excsql is expected to return the number of rows inserted: one for each of the three
            // SELECTs in the UNION ALL.
            Assert.Equal(3, common.excsql("INSERT INTO T_baseAttem_Area (Area_Name, City_Name) SELECT N'福田', N'深圳' UNION ALL SELECT N'南山', N'深圳' UNION ALL SELECT N'沙田', N'香港'", CommandType.Text));

            int pagenum, totalnum;
            // Three areas at two per page give pagenum 2 and totalnum 3; the page returned holds a
            // single row, as the last page would.
            DataSet page = common.Page(out pagenum, out totalnum, 2, 2, "T_baseAttem_Area", "Area_Name");
            Assert.Equal(2, pagenum);
            Assert.Equal(3, totalnum);
            Assert.Single(page.Tables["T_baseAttem_Area"].Rows);

            PageClass pageclass = new PageClass();
            pageclass.TableName = "T_baseAttem_Area";
            pageclass.sqlwhere = "City_Name = N'深圳'";
            pageclass.OrderColumns = "Area_Name";
            pageclass.pageSize = 1;
            DataSet divided = common.Pagedivide(pageclass);
            // Only the two 深圳 areas match sqlwhere, so a page size of 1 gives 2 rows over 2 pages.
            Assert.Equal(2, pageclass.totalnum);
            Assert.Equal(2, pageclass.pagenum);
            Assert.Single(divided.Tables["T_baseAttem_Area"].Rows);

            Assert.Equal("香港", common.Selectcity("沙田"));

            // inside a caller's transaction a command joins it and goes with its rollback
            using (SqlConnection conn = new SqlConnection(SQLHelper.SQLConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                // The command is built with no connection or transaction, so the insert relies on
                // DALJitBill to run it on conn within tran.
                SqlCommand insert = new SqlCommand("INSERT INTO T_baseAttem_Area (Area_Name, City_Name) VALUES (@Area, @City)");
                insert.Parameters.AddWithValue("@Area", "屯门");
                insert.Parameters.AddWithValue("@City", "香港");
                new DALJitBill(false, tran, conn).ExecuteNonQuery(insert);
                tran.Rollback();
            }
            Assert.Empty(fx.Query("SELECT Area_Name FROM T_baseAttem_Area WHERE Area_Name = @p0", "屯门").Rows);
        }

        [Fact]
        public void DBAdapterUpdateRefusesANullTable()
        {
            // Passing only nulls must fail with ArgumentNullException before anything touches the
            // database.
            Assert.Throws<ArgumentNullException>(() => new SQLHelper().DBAdapterUpdate(null, null, null, null));
        }
    }
}
