using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    ///账户负责人关系维护表
    /// </summary>
    public class DALUserManagerRelation : CommonClass
    {       
    }
}
