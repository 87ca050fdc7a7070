/*
 * Builds three export tables for monthly receivables from one shared Months list. One table has a
 * decimal rate column for each month. Two customer tables are made by MonthInfo.
 * T_OutExcelMonth_Info1 differs from T_OutExcelMonth_Info only by two extra text columns per
 * month, so its column positions drift from Info's after January.
 */
using System.Data;

namespace MODEL
{
    public class DataSetBlanceOutExcel_HKD_RMB : DataSet
    {
        public DataSetBlanceOutExcel_HKD_RMB()
        {
            // 三张表均由代码逐行生成
            // 汇率行：每月一列（JanuaryRate … DecemberRate）
            TypedDataTable rate = new TypedDataTable("T_OutExcelMonth_ExchangeRate");
            foreach (string month in Months)
            {
                // These twelve decimal columns have no default, so a month that is never assigned
                // reads as DBNull.
                rate.AddColumns(typeof(decimal), month + "Rate");
            }
            Tables.Add(rate);
            Tables.Add(MonthInfo("T_OutExcelMonth_Info", false));
            Tables.Add(MonthInfo("T_OutExcelMonth_Info1", true));
        }

        /// <summary>
        /// As a static field, Months is initialised before the first instance is constructed, so
        /// the constructor's loops see all twelve names in calendar order.
        /// </summary>
        private static readonly string[] Months = { "January", "February", "March", "April", "May", "June",
            "July", "August", "September", "October", "November", "December" };

        /// <summary>
        /// 客户账龄行：CustCode 为文本（导出前代码在前面加单引号）；每月应收/实收先累加后赋值，默认 0；
        /// 九月的收回标志代码写作 September_AllBalance，其余月份为 &lt;月&gt;_AllBack；
        /// Info1 另有每月所用汇率、所属月份（以“/”连接的文本）
        /// </summary>
        private static TypedDataTable MonthInfo(string tableName, bool withRate)
        {
            TypedDataTable table = new TypedDataTable(tableName)
                .AddColumns(typeof(decimal), "RowID")
                .AddColumns("CustCode", "CustName", "OperationType", "OperationArea", "SaleMan");
            foreach (string month in Months)
            {
                // Each month adds four columns in this order: two amounts defaulting to 0, a
                // Balance with no default, and a text flag. For March this gives March_Fee,
                // March_RealFee, March_Balance and March_AllBack.
                table.AddAmounts(month + "_Fee", month + "_RealFee")
                    .AddColumns(typeof(decimal), month + "_Balance")
                    .AddColumns(month == "September" ? "September_AllBalance" : month + "_AllBack");
                if (withRate)
                {
                    table.AddColumns(month + "_Rate", month + "_TheirRange");
                }
            }
            // Totals come after the twelve month groups: 6 + 12 × 4 + 3 = 57 columns for Info, and
            // 6 + 12 × 6 + 3 = 81 for Info1.
            return table.AddColumns(typeof(decimal), "TotalFee", "TotalRealFee", "TotalBalance");
        }

        public TypedDataTable T_OutExcelMonth_ExchangeRate
        {
            get { return Tables["T_OutExcelMonth_ExchangeRate"] as TypedDataTable; }
        }

        public TypedDataTable T_OutExcelMonth_Info
        {
            get { return Tables["T_OutExcelMonth_Info"] as TypedDataTable; }
        }

        public TypedDataTable T_OutExcelMonth_Info1
        {
            get { return Tables["T_OutExcelMonth_Info1"] as TypedDataTable; }
        }
    }
}
