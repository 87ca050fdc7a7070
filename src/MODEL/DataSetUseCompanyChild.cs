/*
 * An empty DataSet type that holds no tables until callers add them.
 */
using System.Data;

namespace MODEL
{
    public class DataSetUseCompanyChild : DataSet
    {
        public DataSetUseCompanyChild()
        {
        }
    }
}
