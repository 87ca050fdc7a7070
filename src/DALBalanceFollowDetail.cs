/*
 * Saves receivable follow-up rows by giving DBUpdate three stored procedure commands: add, update
 * and delete. The parameter sets for these commands come from AddCommandParam. The same file also
 * holds PageClass, a serializable holder for paging and query settings: page number, page size,
 * totals, filter text, table name and sort columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace DAL
{
    public class DALBalanceFollowDetail : CommonClass
    {
        //更新收款跟进
        public bool UpdateReceivableInfoFollowDetail(DataTable dt)
        {
            // Each command is built by InitSqlSPCommand with its operation kind. The DataTable and
            // the three commands then go to DBUpdate, and its bool is returned unchanged.
            return this.DBUpdate(dt, InitSqlSPCommand("P_Balance_ReceivableInfo_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_Balance_ReceivableInfo_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_Balance_ReceivableInfo_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Maps each operation kind to its parameter builder. A value outside the three cases adds
        /// no parameters.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    this.AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    this.AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    this.AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
            // SourceColumn binds each parameter to the DataRow column of the same name, so a data
            // adapter can read the value from each row it processes. Insert has no @RowID, and
            // FatherRowID links the new row to its parent.
            SqlParameterCollection param = sqlComandInsert.Parameters;

            param.Add(new SqlParameter("@FatherRowID", DbType.Decimal));
            param["@FatherRowID"].SourceColumn = "FatherRowID";

            param.Add(new SqlParameter("@ReceivedMoney", DbType.Decimal));
            param["@ReceivedMoney"].SourceColumn = "ReceivedMoney";

            param.Add(new SqlParameter("@CurrencyType", DbType.AnsiString));
            param["@CurrencyType"].SourceColumn = "CurrencyType";

            param.Add(new SqlParameter("@GatheringDate", DbType.DateTime));
            param["@GatheringDate"].SourceColumn = "GatheringDate";

            param.Add(new SqlParameter("@IsAllback", DbType.AnsiString));
            param["@IsAllback"].SourceColumn = "IsAllback";

            param.Add(new SqlParameter("@Recver", DbType.AnsiString));
            param["@Recver"].SourceColumn = "Recver";

            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";

            param.Add(new SqlParameter("@HandlCg", DbType.AnsiString));
            param["@HandlCg"].SourceColumn = "HandlCg";
        }

        /// <summary>
        /// 修改
        /// </summary>
        public void AddParameter_Update(SqlCommand sqlCommandUpdate)
        {
            // Update takes the same columns as insert plus @RowID, which picks the row to change.
            SqlParameterCollection param = sqlCommandUpdate.Parameters;

            param.Add(new SqlParameter("@RowID", DbType.Decimal));
            param["@RowID"].SourceColumn = "RowID";

            param.Add(new SqlParameter("@FatherRowID", DbType.Decimal));
            param["@FatherRowID"].SourceColumn = "FatherRowID";

            param.Add(new SqlParameter("@ReceivedMoney", DbType.Decimal));
            param["@ReceivedMoney"].SourceColumn = "ReceivedMoney";

            param.Add(new SqlParameter("@CurrencyType", DbType.AnsiString));
            param["@CurrencyType"].SourceColumn = "CurrencyType";

            param.Add(new SqlParameter("@GatheringDate", DbType.DateTime));
            param["@GatheringDate"].SourceColumn = "GatheringDate";

            param.Add(new SqlParameter("@IsAllback", DbType.AnsiString));
            param["@IsAllback"].SourceColumn = "IsAllback";

            param.Add(new SqlParameter("@Recver", DbType.AnsiString));
            param["@Recver"].SourceColumn = "Recver";

            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";

            param.Add(new SqlParameter("@HandlCg", DbType.AnsiString));
            param["@HandlCg"].SourceColumn = "HandlCg";
        }

        /// <summary>
		/// 删除
		/// </summary>
		public void AddParameter_Delete(SqlCommand command)
        {
            // Delete needs only @RowID.
            SqlParameterCollection param = command.Parameters;
            param.Add(new SqlParameter("@RowID", DbType.Decimal));
            param["@RowID"].SourceColumn = "RowID";
        }
    }

    #region 结算单
    /// <summary>
    /// 分页实体
    /// </summary>
    [Serializable]
    public class PageClass
    {
        /// <summary>
        /// A new instance starts on page 1 with 20 rows per page.
        /// </summary>
        public int _PageNo = 1;		//页码
        public int _pageSize = 20;		//页码大小

        /// <summary>
        /// The total page and row counts are plain fields. Nothing in this class computes them from
        /// each other, so callers must set both.
        /// </summary>
        public int _pagenum;		//总页数
        public int _totalnum;		//总条数
        /// <summary>
        /// Filter text. This class does not check or escape it.
        /// </summary>
        public string _sqlwhere;		//查询条件

        public string _TableName;
        public string _OrderColumns; //排序列 字段名

        /// <summary>
        /// Every property reads and writes one public field directly. Setting the field or the
        /// property changes the same value.
        /// </summary>
        public int pagenum
        {
            get
            {
                return _pagenum;
            }
            set
            {
                _pagenum = value;
            }
        }

        public int totalnum
        {
            get
            {
                return _totalnum;
            }
            set
            {
                _totalnum = value;
            }
        }

        public string sqlwhere
        {
            get
            {
                return _sqlwhere;
            }
            set
            {
                _sqlwhere = value;
            }
        }

        public int PageNo
        {
            get
            {
                return _PageNo;
            }
            set
            {
                _PageNo = value;
            }
        }

        public int pageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }

        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        public string OrderColumns
        {
            get { return _OrderColumns; }
            set { _OrderColumns = value; }
        }
    }
    #endregion
}
