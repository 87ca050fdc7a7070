/*
 * Wraps one V_transVehicle_Out_Money table with no declared columns. Its layout comes from
 * whatever data is merged or loaded into it.
 */
using System.Data;

namespace MODEL
{
    public class DataSetTransVehicleOutMoney : DataSet
    {
        public DataSetTransVehicleOutMoney()
        {
            Tables.Add(new TypedDataTable("V_transVehicle_Out_Money"));
        }

        public TypedDataTable V_transVehicle_Out_Money
        {
            get { return Tables["V_transVehicle_Out_Money"] as TypedDataTable; }
        }
    }
}
