/*
 * Wraps a single T_ShortAttemBlanceBill table with no declared columns, so its layout comes from
 * whatever data is merged or loaded into it.
 */
using System.Data;

namespace MODEL
{
    public class DataSetBalanceToExcel_NEW : DataSet
    {
        public DataSetBalanceToExcel_NEW()
        {
            Tables.Add(new TypedDataTable("T_ShortAttemBlanceBill"));
        }

        public TypedDataTable T_ShortAttemBlanceBill
        {
            get { return Tables["T_ShortAttemBlanceBill"] as TypedDataTable; }
        }
    }
}
