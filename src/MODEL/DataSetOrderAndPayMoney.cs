/*
 * Holds two tables with no declared columns, V_OrderAndPayMoney and T_OrderPayMoneyDetails. Only
 * the first has a property; the second is reached through Tables by name.
 */
using System.Data;

namespace MODEL
{
    public class DataSetOrderAndPayMoney : DataSet
    {
        public DataSetOrderAndPayMoney()
        {
            Tables.Add(new TypedDataTable("V_OrderAndPayMoney"));
            Tables.Add(new TypedDataTable("T_OrderPayMoneyDetails"));
        }

        public TypedDataTable V_OrderAndPayMoney
        {
            get { return Tables["V_OrderAndPayMoney"] as TypedDataTable; }
        }
    }
}
