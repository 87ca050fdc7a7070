/*
 * Wraps one V_BaseRecAndCostItemAddr table with no declared columns. Its layout comes from
 * whatever data is merged or loaded into it.
 */
using System.Data;

namespace MODEL
{
    public class DataSetbaseRecAndCostItem : DataSet
    {
        public DataSetbaseRecAndCostItem()
        {
            Tables.Add(new TypedDataTable("V_BaseRecAndCostItemAddr"));
        }

        public TypedDataTable V_BaseRecAndCostItemAddr
        {
            get { return Tables["V_BaseRecAndCostItemAddr"] as TypedDataTable; }
        }
    }
}
