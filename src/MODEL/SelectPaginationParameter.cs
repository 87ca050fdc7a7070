/*
 * Bundles the settings of a paged query. By default StrSelectField is "*", IntPageIndex is 1,
 * IntPageSize is 20 and IntOrderType is 0.
 */
using System.Collections;

namespace MODEL.PublicControl
{
    /// <summary>
    /// 分页查询参数
    /// </summary>
    public class SelectPaginationParameter
    {
        public string StrSqlSelectCondition { get; set; }
        public string StrTableName { get; set; }
        public string StrDsTablename { get; set; }
        public string StrSelectField { get; set; } = "*";
        public string StrOrderField { get; set; }
        public int IntOrderType { get; set; }
        public int IntPageIndex { get; set; } = 1;
        public int IntPageSize { get; set; } = 20;
        public bool IsNotPagination { get; set; }
        /// <summary>
        /// Each instance starts with its own empty Hashtable, so entries added on one parameter
        /// object never appear on another.
        /// </summary>
        public Hashtable ExtendedProperties { get; set; } = new Hashtable();
    }
}
