/*
 * Declares an empty data-access class; its constructor does nothing.
 */
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// 调车费、空驶费数据访问类
	/// </summary>
	public class DALOperationCost
	{
		public DALOperationCost()
		{
			
		}
	}
}
