/*
 * Saves rows of a DataTable holding PayedMoney, PayedDate, CheckState, Payer and Remark columns
 * through three stored procedures, using UpdatePayableInfoOfTransDetail and the inherited
 * DBUpdate. AddCommandParam picks one of three private builders per operation, and each builder
 * binds its parameters by SourceColumn to the same-named table column. Unlike the bill classes,
 * the builders set no CommandText or CommandType, so the procedure names come only from the calls
 * to InitSqlSPCommand. The class has only its implicit constructor and takes no outside
 * transaction or connection.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using MODEL;

namespace DAL
{
    public class DALT_Balance_PayableInfoOfTransDetail:CommonClass
    {
        /// <summary>
        /// Fills the command for the requested operation. An optType outside the three cases leaves
        /// it without parameters.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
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
        public bool UpdatePayableInfoOfTransDetail(DataTable dt)
        {           
            // Passes the insert, update and delete procedure names with their operation types to
            // InitSqlSPCommand and returns DBUpdate's result for the whole table. The delete
            // procedure's name does not share the rp_ prefix of the other two.
            return DBUpdate(dt, this.InitSqlSPCommand("rp_InT_Balance_PayableInfoOfTransDetail", SqlCommandOptEnum.InsertOpt), this.InitSqlSPCommand("rp_upT_Balance_PayableInfoOfTransDetail", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("delete_T_Balance_PayableInfoOfTransDetail", SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        /// Adds parameters only. The command keeps whatever name and type it was created with.
        /// </summary>
        private void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            SqlParameterCollection dbParams = sqlComandInsert.Parameters;
            // Insert sends six inputs starting with FatherRowID and no RowID. RowID appears only
            // in the update and delete builders.
            dbParams.Add(new SqlParameter("@FatherRowID", DbType.Decimal));
            dbParams["@FatherRowID"].SourceColumn = "FatherRowID";
            dbParams.Add(new SqlParameter("@PayedMoney", DbType.Decimal));
            dbParams["@PayedMoney"].SourceColumn = "PayedMoney";
            dbParams.Add(new SqlParameter("@PayedDate", DbType.DateTime));
            dbParams["@PayedDate"].SourceColumn = "PayedDate";
            dbParams.Add(new SqlParameter("@CheckState", DbType.AnsiString));
            dbParams["@CheckState"].SourceColumn = "CheckState";
            dbParams.Add(new SqlParameter("@Payer", DbType.AnsiString));
            dbParams["@Payer"].SourceColumn = "Payer";
            dbParams.Add(new SqlParameter("@Remark", DbType.AnsiString));
            dbParams["@Remark"].SourceColumn = "Remark";
        }
        private void AddParameter_Delete(SqlCommand sqlCommandDelete)
        {
            SqlParameterCollection dbParams = sqlCommandDelete.Parameters;
            // Delete sends RowID together with every other column, the same seven parameters in
            // the same order as update.
            dbParams.Add(new SqlParameter("@RowID", DbType.Decimal));
            dbParams["@RowID"].SourceColumn = "RowID";
            dbParams.Add(new SqlParameter("@FatherRowID", DbType.Decimal));
            dbParams["@FatherRowID"].SourceColumn = "FatherRowID";
            dbParams.Add(new SqlParameter("@PayedMoney", DbType.Decimal));
            dbParams["@PayedMoney"].SourceColumn = "PayedMoney";
            dbParams.Add(new SqlParameter("@PayedDate", DbType.DateTime));
            dbParams["@PayedDate"].SourceColumn = "PayedDate";
            dbParams.Add(new SqlParameter("@CheckState", DbType.AnsiString));
            dbParams["@CheckState"].SourceColumn = "CheckState";
            dbParams.Add(new SqlParameter("@Payer", DbType.AnsiString));
            dbParams["@Payer"].SourceColumn = "Payer";
            dbParams.Add(new SqlParameter("@Remark", DbType.AnsiString));
            dbParams["@Remark"].SourceColumn = "Remark";
        }
        private void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            SqlParameterCollection dbParams = sqlCommandUpdate.Parameters;
            // Update sends RowID first, then the six columns that insert sends, each taken from
            // the column of the same name.
            dbParams.Add(new SqlParameter("@RowID", DbType.Decimal));
            dbParams["@RowID"].SourceColumn = "RowID";
            dbParams.Add(new SqlParameter("@FatherRowID", DbType.Decimal));
            dbParams["@FatherRowID"].SourceColumn = "FatherRowID";
            dbParams.Add(new SqlParameter("@PayedMoney", DbType.Decimal));
            dbParams["@PayedMoney"].SourceColumn = "PayedMoney";
            dbParams.Add(new SqlParameter("@PayedDate", DbType.DateTime));
            dbParams["@PayedDate"].SourceColumn = "PayedDate";
            dbParams.Add(new SqlParameter("@CheckState", DbType.AnsiString));
            dbParams["@CheckState"].SourceColumn = "CheckState";
            dbParams.Add(new SqlParameter("@Payer", DbType.AnsiString));
            dbParams["@Payer"].SourceColumn = "Payer";
            dbParams.Add(new SqlParameter("@Remark", DbType.AnsiString));
            dbParams["@Remark"].SourceColumn = "Remark";

        }
    }
}
