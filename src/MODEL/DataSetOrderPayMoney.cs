/*
 * Wraps a single T_OrderPayMoneyDetails table with no declared columns, exposed by property. Its
 * columns come from what is merged or loaded into it.
 */
using System.Data;

namespace MODEL
{
    public class DataSetOrderPayMoney : DataSet
    {
        public DataSetOrderPayMoney()
        {
            Tables.Add(new TypedDataTable("T_OrderPayMoneyDetails"));
        }

        public TypedDataTable T_OrderPayMoneyDetails
        {
            get { return Tables["T_OrderPayMoneyDetails"] as TypedDataTable; }
        }
    }
}
