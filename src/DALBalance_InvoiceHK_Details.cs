/*
 * Saves invoice detail lines from a DataTable through three stored procedures, using the inherited
 * DBUpdate. Each line holds a SystemID, consignment date, vehicle model, way, item description and
 * amount. AddCommandParam attaches the parameter set for each operation kind. Insert sends the six
 * data columns without RowID, update sends RowID plus the same six, and delete sends RowID only.
 */
using System;
using System.Data.SqlClient;
using System.Data;
namespace DAL
{
    /// <summary>
    ///应收单明细
    /// </summary>
    public class DALBalance_InvoiceHK_Details : CommonClass
    {
        #region//自定义函数

        SQLHelper DALL = new SQLHelper();
        public bool UpdateBalance_InvoiceHK_Details(System.Data.DataTable dt)
        {
            // Procedure names are paired with the insert, update and delete kinds that
            // AddCommandParam switches on, and the bool comes straight from DBUpdate.
            return DBUpdate(dt, InitSqlSPCommand("P_Balance_InvoiceHK_Details_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_Balance_InvoiceHK_Details_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_Balance_InvoiceHK_Details_Delete", SqlCommandOptEnum.DeleteOpt));
        }
        
        #endregion
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // No parameters are added for any kind other than these three.
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:                    
                    AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }
        /// <summary>
        /// 添加删除命令参数
        /// </summary>
        /// <param name="sqlComandDelete"></param>
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {
            SqlParameterCollection paramCollection = sqlComandDelete.Parameters;
            // Lines are removed by RowID alone, so no other column of a deleted row is sent.
            paramCollection.Add(new SqlParameter("@RowID", DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";
        }

        /// <summary>
        /// 添加新增命令参数
        /// </summary>
        /// <param name="sqlComandInsert"></param>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection paramCollection = sqlComandInsert.Parameters;
            // All six values come from the DataTable columns of the same name. RowID is not sent
            // on insert, so this procedure receives no row key.
            paramCollection.Add(new SqlParameter("@SystemID", DbType.Guid));
            paramCollection["@SystemID"].SourceColumn = "SystemID";

            paramCollection.Add(new SqlParameter("@ConsignDate", DbType.DateTime));
            paramCollection["@ConsignDate"].SourceColumn = "ConsignDate";

            paramCollection.Add(new SqlParameter("@VehicleModel", DbType.AnsiString));
            paramCollection["@VehicleModel"].SourceColumn = "VehicleModel";

            paramCollection.Add(new SqlParameter("@Way", DbType.AnsiString));
            paramCollection["@Way"].SourceColumn = "Way";

            paramCollection.Add(new SqlParameter("@ItemDesc", DbType.AnsiString));
            paramCollection["@ItemDesc"].SourceColumn = "ItemDesc";

            paramCollection.Add(new SqlParameter("@Money", DbType.Decimal));
            paramCollection["@Money"].SourceColumn = "Money";


        }

        /// <summary>
        /// 添加更新命令参数
        /// </summary>
        /// <param name="sqlComandUpdate"></param>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
            SqlParameterCollection paramCollection = sqlComandUpdate.Parameters;
            // RowID comes first here and is absent from insert. The remaining six parameters match
            // insert in name and order, so the two lists must change together.
            paramCollection.Add(new SqlParameter("@RowID", DbType.Decimal));
            paramCollection["@RowID"].SourceColumn = "RowID";

            paramCollection.Add(new SqlParameter("@SystemID", DbType.Guid));
            paramCollection["@SystemID"].SourceColumn = "SystemID";

            paramCollection.Add(new SqlParameter("@ConsignDate", DbType.DateTime));
            paramCollection["@ConsignDate"].SourceColumn = "ConsignDate";

            paramCollection.Add(new SqlParameter("@VehicleModel", DbType.AnsiString));
            paramCollection["@VehicleModel"].SourceColumn = "VehicleModel";

            paramCollection.Add(new SqlParameter("@Way", DbType.AnsiString));
            paramCollection["@Way"].SourceColumn = "Way";

            paramCollection.Add(new SqlParameter("@ItemDesc", DbType.AnsiString));
            paramCollection["@ItemDesc"].SourceColumn = "ItemDesc";

            paramCollection.Add(new SqlParameter("@Money", DbType.Decimal));
            paramCollection["@Money"].SourceColumn = "Money";
        }
    }
}
