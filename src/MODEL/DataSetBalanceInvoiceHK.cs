using System.Data;

namespace MODEL
{
    public class DataSetBalanceInvoiceHK : DataSet
    {
        public DataSetBalanceInvoiceHK()
        {
            Tables.Add(new TypedDataTable("T_Balance_InvoiceInfo"));
        }

        public TypedDataTable T_Balance_InvoiceInfo
        {
            get { return Tables["T_Balance_InvoiceInfo"] as TypedDataTable; }
        }
    }
}
