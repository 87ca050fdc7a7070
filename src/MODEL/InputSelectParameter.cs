/*
 * Carries a single SQL condition string, which is null until it is set.
 */
namespace MODEL.PublicControl
{
    /// <summary>
    /// 查询条件参数
    /// </summary>
    public class InputSelectParameter
    {
        public string StrSqlSelectCondition { get; set; }
    }
}
