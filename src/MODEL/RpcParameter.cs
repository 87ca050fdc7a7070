/*
 * Wraps one DataSet for a remote call; dsData is null until it is set.
 */
using System.Data;

namespace MODEL.PublicControl
{
    /// <summary>
    /// 远程调用的数据参数
    /// </summary>
    public class RpcParameter
    {
        public DataSet dsData { get; set; }
    }
}
