using System.Collections;
using System.Data;

namespace MODEL
{
    /// <summary>
    /// 强类型数据集的表：表名即数据集上的属性名，可直接 foreach 其行
    /// </summary>
    public class TypedDataTable : DataTable, IEnumerable
    {
        public TypedDataTable()
        {
        }

        public TypedDataTable(string tableName)
            : base(tableName)
        {
        }

        public IEnumerator GetEnumerator()
        {
            return Rows.GetEnumerator();
        }
    }
}
