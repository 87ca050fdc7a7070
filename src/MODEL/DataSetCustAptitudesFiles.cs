/*
 * Wraps one V_CustAptitudesFiles table with no declared columns, so its columns come from the data
 * merged or loaded into it.
 */
using System.Data;

namespace MODEL
{
    public class DataSetCustAptitudesFiles : DataSet
    {
        public DataSetCustAptitudesFiles()
        {
            Tables.Add(new TypedDataTable("V_CustAptitudesFiles"));
        }

        public TypedDataTable V_CustAptitudesFiles
        {
            get { return Tables["V_CustAptitudesFiles"] as TypedDataTable; }
        }
    }
}
