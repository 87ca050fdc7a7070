using System.Data;

namespace MODEL
{
    public class DataSetBlanceOutExcel_HKD_RMB : DataSet
    {
        public DataSetBlanceOutExcel_HKD_RMB()
        {
            Tables.Add(new TypedDataTable("T_OutExcelMonth_ExchangeRate"));
            Tables.Add(new TypedDataTable("T_OutExcelMonth_Info"));
            Tables.Add(new TypedDataTable("T_OutExcelMonth_Info1"));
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
