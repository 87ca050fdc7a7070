using System.Data;

namespace MODEL
{
    public class DataSetBalanceReceivableFollow : DataSet
    {
        public DataSetBalanceReceivableFollow()
        {
            Tables.Add(new TypedDataTable("T_OutExcel"));
            Tables.Add(new TypedDataTable("V_BalanceSaleManDeductInfo"));
        }

        public TypedDataTable T_OutExcel
        {
            get { return Tables["T_OutExcel"] as TypedDataTable; }
        }

        public TypedDataTable V_BalanceSaleManDeductInfo
        {
            get { return Tables["V_BalanceSaleManDeductInfo"] as TypedDataTable; }
        }
    }
}
