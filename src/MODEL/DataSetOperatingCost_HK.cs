using System.Data;

namespace MODEL
{
    public class DataSetOperatingCost_HK : DataSet
    {
        public DataSetOperatingCost_HK()
        {
            Tables.Add(new TypedDataTable("v_T_attemperVehicleMain_HK"));
        }

        public TypedDataTable v_T_attemperVehicleMain_HK
        {
            get { return Tables["v_T_attemperVehicleMain_HK"] as TypedDataTable; }
        }
    }
}
