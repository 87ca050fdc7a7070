/*
 * Builds two exchange-rate rows for the current month in a table shaped like
 * T_baseBalanceExchange_Rate and saves them with T_ExchangeRate.UpdateExchangeRateDetails. It then
 * reads the month's rows back through CommonClass.SelectPagination and prints them. The save must
 * run before the paged read, and the read filters on the same month text and recorder that AddRate
 * writes.
 */
using System;
using System.Data;
using DAL;
using MODEL.PublicControl;

namespace Example
{
    /// <summary>
    /// Saves two exchange rates through the library and reads them back through its paging.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string month = DateTime.Today.ToString("yyyy-MM");

            CommonClass common = new CommonClass();
            // The always-false WHERE 1=0 returns no rows, so the table carries only the column
            // layout that AddRate fills.
            DataTable rates = common.ExecuteDataSet("SELECT * FROM T_baseBalanceExchange_Rate WHERE 1=0", "T_baseBalanceExchange_Rate").Tables[0];
            AddRate(rates, "美元", "港币", 7.8, month);
            AddRate(rates, "港币", "人民币", 0.86, month);
            new T_ExchangeRate().UpdateExchangeRateDetails(rates);

            SelectPaginationParameter parameter = new SelectPaginationParameter();
            parameter.StrTableName = "T_baseBalanceExchange_Rate";
            parameter.StrOrderField = "Exchange_Rate";
            parameter.StrSqlSelectCondition = "WHERE Rate_Date = '" + month + "' AND Recorder = 'example'";
            DataSet ds = common.SelectPagination(parameter);

            Console.WriteLine("Rates of " + month + " (" + ds.ExtendedProperties["SelectRowCount"] + " in all):");
            foreach (DataRow row in ds.Tables["T_baseBalanceExchange_Rate"].Rows)
                Console.WriteLine("  " + row["Contract_Currency"] + " -> " + row["Balance_Currency"] + ": " + row["Exchange_Rate"]);
        }

        /// <summary>
        /// Appends one row in the Added state; every column name set here must exist in the table's
        /// schema, or the row indexer throws.
        /// </summary>
        private static void AddRate(DataTable rates, string from, string to, double rate, string month)
        {
            DataRow row = rates.NewRow();
            row["Contract_Currency"] = from;
            row["Balance_Currency"] = to;
            row["Exchange_Rate"] = rate;
            row["Rate_Date"] = month;
            row["Recorder"] = "example";
            row["RecordDate"] = DateTime.Now;
            rates.Rows.Add(row);
        }
    }
}
