using System.Data;

namespace MODEL
{
    public class DataSetBalanceToExcel : DataSet
    {
        public DataSetBalanceToExcel()
        {
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_All_HKS_ct"));
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_All_ct"));
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_Scatter"));
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_Scatter_short"));
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationEveryday"));
        }

        public TypedDataTable V_Balance_ToExcel_OperationCost_All_HKS_ct
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_All_HKS_ct"] as TypedDataTable; }
        }

        public TypedDataTable V_Balance_ToExcel_OperationCost_All_ct
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_All_ct"] as TypedDataTable; }
        }

        public TypedDataTable V_Balance_ToExcel_OperationCost_Scatter
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_Scatter"] as TypedDataTable; }
        }

        public TypedDataTable V_Balance_ToExcel_OperationCost_Scatter_short
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_Scatter_short"] as TypedDataTable; }
        }

        public TypedDataTable V_Balance_ToExcel_OperationEveryday
        {
            get { return Tables["V_Balance_ToExcel_OperationEveryday"] as TypedDataTable; }
        }
    }
}
