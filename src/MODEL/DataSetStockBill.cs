using System.Data;

namespace MODEL
{
    public class DataSetStockBill : DataSet
    {
        public DataSetStockBill()
        {
            Tables.Add(new TypedDataTable("T_StockBillMain"));
            Tables.Add(new TypedDataTable("T_StockBillDetails"));
        }

        public TypedDataTable T_StockBillMain
        {
            get { return Tables["T_StockBillMain"] as TypedDataTable; }
        }

        public TypedDataTable T_StockBillDetails
        {
            get { return Tables["T_StockBillDetails"] as TypedDataTable; }
        }
    }
}
