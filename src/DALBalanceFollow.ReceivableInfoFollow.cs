/*
 * Reads and writes receivable follow-up data for a partial data-access class built on CommonClass.
 * Each query method builds its SQL text by string concatenation, runs it through ExecuteDataSet
 * and merges the result into a new DataSet, so callers get a fresh DataSet from every call. Two of
 * the queries append a SQL fragment from the caller exactly as given, so the caller supplies that
 * filter text. Writes go through UpdateReceivableInfoFollow, which passes a DataTable and three
 * stored-procedure commands to DBUpdate. The AddCommandParam override routes each command's
 * operation type to the matching parameter builder, and those builders take parameter values from
 * same-named DataTable columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
	/// <summary>
	/// 1.跟踪应收款记录
	/// </summary>
	public partial class DALBalanceFollow : CommonClass
	{
		#region 查询语句-----------------------------

		/// <summary>
		/// 查询公司表by操作人
		/// </summary>
		/// <param name="use_name"></param>
		/// <returns></returns>
		public DataSet SeleCompanyPower(String use_name)
		{
			DataSet ds=new DataSet();
			// Doubling each single quote keeps the name inside the quoted SQL literal, e.g. a'b
			// becomes a''b. A null name stays null, and C# concatenation turns it into an empty
			// literal, giving User_Name=''.
			String safeName=use_name==null?null:use_name.Replace("'","''");
			// The "1=1" lets any added condition start with "and". The distinct returns each
			// company name once, even when the user reaches the same company through several rows
			// of the view.
			String sqlstr="select  distinct company_name_ch from V_Sys_UserCompanyPower where 1=1 and User_Name='"+safeName+"'";
			// Merge copies the tables returned by ExecuteDataSet into ds, so the caller gets ds
			// rather than the object ExecuteDataSet produced.
			ds.Merge(ExecuteDataSet(sqlstr,"V_Sys_UserCompanyPower"));
			return ds;
		}
		/// <summary>
		/// 查询应收款基本信息by父键
		/// </summary>
		/// <param name="fatherRowID"></param>
		/// <returns></returns>
		public DataSet SeleBalance_ReceivableInfo(int fatherRowID)
		{
			DataSet ds=new DataSet();
			// fatherRowID is an int, so it is concatenated as a plain number without quotes. For
			// example, 42 gives "... and FatherRowID = 42", and every receivable row with that
			// parent key is returned.
			String sqlstr="select * from T_Balance_ReceivableInfo where 1=1 "+
				" and FatherRowID = "+fatherRowID;
			ds.Merge(ExecuteDataSet(sqlstr,"T_Balance_ReceivableInfo"));
			return ds;
		}		
		
		/// <summary>
		/// 查询应收款跟踪信息bykey
		/// </summary>
		/// <param name="rowID"></param>
		/// <returns></returns>
		public DataSet SeleBalanceFollowInfoByRowID(int rowID)
		{
			DataSet ds=new DataSet();
			// This uses the same numeric concatenation as the parent-key query. Because RowID is
			// the record's key, the result holds that one follow-up row, or no rows if the key
			// does not exist.
			String sqlstr = "select * from T_Balance_ReceivableInfoFollow where 1=1 "+
				" and RowID = "+rowID;
			ds.Merge(ExecuteDataSet(sqlstr,"T_Balance_ReceivableInfoFollow"));
			return ds;
		}
		/// <summary>
		/// 查询准客户业务员和级别信息
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public DataSet SelectLatentCustSaleManLevel(string parameter)
		{
			DataSet ds=new DataSet();
			// The LEFT OUTER JOINs keep business rows that have no matching user or customer, but
			// the WHERE test on T_sysUserManage.IsSalesMan then drops rows with no matching user,
			// because their IsSalesMan is NULL. Cust_Area comes back renamed as OperationArea.
			// parameter is placed between that WHERE test and ORDER BY, so it must be empty or
			// begin with a conjunction such as " and ...". A null parameter adds nothing, and rows
			// come back newest RowID first.
			string sqlstr=
				"SELECT dbo.T_custExisting.Cust_Code, dbo.T_CustBusinessInfo.Business_Type, dbo.T_CustBusinessInfo.RowID, \r\n                      dbo.T_CustBusinessInfo.BusinessUserName, dbo.T_CustBusinessInfo.Business_Name, dbo.T_CustBusinessInfo.Business_OperationType, \r\n                      dbo.T_sysUserManage.Employee_Phone, dbo.T_custExisting.Cust_Area AS OperationArea\r\nFROM dbo.T_CustBusinessInfo LEFT OUTER JOIN\r\n                      dbo.T_sysUserManage ON dbo.T_CustBusinessInfo.BusinessUserName = dbo.T_sysUserManage.User_Name LEFT OUTER JOIN\r\n                      dbo.T_custExisting ON dbo.T_CustBusinessInfo.Cust_Code = dbo.T_custExisting.Cust_Code\r\nWHERE (dbo.T_sysUserManage.IsSalesMan = 'Y')"
				+parameter+" ORDER BY [T_CustBusinessInfo].[RowID] DESC ";
			// The result table is named V_LatentCustSaleManLevel, which is also the name
			// SelectSaleMan uses for its result.
			ds.Merge(ExecuteDataSet(sqlstr,"V_LatentCustSaleManLevel"));
			return ds;
		}
		/// <summary>
		/// 查询业务员姓名和编码(减少视图访问时的查询次数)
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public DataSet SelectSaleMan(string param)
		{
			DataSet ds=new DataSet();
			// Employee_Name and User_Name are aliased to Business_Name and BusinessUserName, the
			// same column names SelectLatentCustSaleManLevel returns, so code reading either
			// result can use one set of names.
			string sql="select Employee_Name as Business_Name,User_Name as BusinessUserName from T_sysUserManage where 1=1 ";
			// A null param leaves the query returning every row of T_sysUserManage. Any other
			// value is appended after "where 1=1", so it has to be empty or begin with " and".
			if (param!=null)
			{
				sql+=param;
			}
			// The table is stored under V_LatentCustSaleManLevel even though only T_sysUserManage
			// is queried, which matches the table name used by SelectLatentCustSaleManLevel.
			ds.Merge(ExecuteDataSet(sql,"V_LatentCustSaleManLevel"));
			return ds;
		}

		#endregion

		#region 修改应收款跟踪信息―――――――――――――――――――――――――――

		/// <summary>
		/// Sends the pending changes in dt to the database through DBUpdate and returns DBUpdate's
		/// bool result. Each command names a stored procedure and carries the operation type that
		/// AddCommandParam switches on.
		/// </summary>
		public bool UpdateReceivableInfoFollow(DataTable dt)
		{
			// The insert, update and delete commands are all built before DBUpdate is called.
			// Their operation types must match the cases in AddCommandParam for each command to
			// get its own parameter set.
			return DBUpdate(dt, 
				InitSqlSPCommand("P_Balance_ReceivableInfoFollow_ADD", SqlCommandOptEnum.InsertOpt), 
				InitSqlSPCommand("P_Balance_ReceivableInfoFollow_Update", SqlCommandOptEnum.UpdateOpt), 
				InitSqlSPCommand("P_Balance_ReceivableInfoFollow_Delete", SqlCommandOptEnum.DeleteOpt));
		}

		/// <summary>
		/// Fills a command's parameter collection according to its operation type. Any value other
		/// than the three cases below adds no parameters, so that command runs with none.
		/// </summary>
		public override void AddCommandParam(SqlCommand objSqlCommand,SqlCommandOptEnum optType)
		{
			switch(optType)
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
		public void AddParameter_Insert(System.Data.SqlClient.SqlCommand sqlComandInsert)
		{
			
			// parms is the command's own parameter collection, so each Add below changes the
			// command directly. Each parameter's SourceColumn names the DataTable column that
			// supplies its value, so dt must contain every column named here, spelled exactly as
			// written, for example MakeInvoceDate and HandlingCg.
			SqlParameterCollection parms = sqlComandInsert.Parameters;
			// This constructor overload takes SqlDbType.Decimal and a size of 50 for the key
			// parameter.
			parms.Add(new SqlParameter("@RowID",SqlDbType.Decimal,50));
			parms["@RowID"].SourceColumn = "RowID"; 
			// RowID is an output parameter, so the key the insert procedure returns can be written
			// back through SourceColumn into the RowID column of the inserted row.
			parms["@RowID"].Direction = ParameterDirection.Output;

			// The remaining insert parameters follow one pattern: add the parameter, then point
			// its SourceColumn at the column of the same name.
			parms.Add(new SqlParameter("@CustCode",DbType.AnsiString));
			parms["@CustCode"].SourceColumn = "CustCode"; 
				
			parms.Add(new SqlParameter("@CustName",DbType.AnsiString));
			parms["@CustName"].SourceColumn = "CustName"; 
				
			parms.Add(new SqlParameter("@CustFinanceState",DbType.AnsiString));
			parms["@CustFinanceState"].SourceColumn = "CustFinanceState"; 
				
			parms.Add(new SqlParameter("@TheirRange",DbType.DateTime));
			parms["@TheirRange"].SourceColumn = "TheirRange"; 
				
			parms.Add(new SqlParameter("@MonthBalanceType",DbType.AnsiString));
			parms["@MonthBalanceType"].SourceColumn = "MonthBalanceType"; 
				
			parms.Add(new SqlParameter("@OperationArea",DbType.AnsiString));
			parms["@OperationArea"].SourceColumn = "OperationArea"; 
				
			parms.Add(new SqlParameter("@SalesMan",DbType.AnsiString));
			parms["@SalesMan"].SourceColumn = "SalesMan"; 
				
			parms.Add(new SqlParameter("@SalesManCode",DbType.AnsiString));
			parms["@SalesManCode"].SourceColumn = "SalesManCode"; 
				
			parms.Add(new SqlParameter("@OperationType",DbType.AnsiString));
			parms["@OperationType"].SourceColumn = "OperationType"; 
				
			parms.Add(new SqlParameter("@OperationTypeCode",DbType.AnsiString));
			parms["@OperationTypeCode"].SourceColumn = "OperationTypeCode"; 
				
			parms.Add(new SqlParameter("@SendDate",DbType.DateTime));
			parms["@SendDate"].SourceColumn = "SendDate"; 
				
			parms.Add(new SqlParameter("@ConfirmDate",DbType.DateTime));
			parms["@ConfirmDate"].SourceColumn = "ConfirmDate"; 
				
			parms.Add(new SqlParameter("@Weight",DbType.Decimal));
			parms["@Weight"].SourceColumn = "Weight"; 
				
			parms.Add(new SqlParameter("@AmountReceivable",DbType.Decimal));
			parms["@AmountReceivable"].SourceColumn = "AmountReceivable"; 
				
			parms.Add(new SqlParameter("@CurrencyType",DbType.AnsiString));
			parms["@CurrencyType"].SourceColumn = "CurrencyType"; 
				
			parms.Add(new SqlParameter("@InvoiceCode",DbType.AnsiString));
			parms["@InvoiceCode"].SourceColumn = "InvoiceCode"; 
				
			parms.Add(new SqlParameter("@AmountReceivableRMB",DbType.Decimal));
			parms["@AmountReceivableRMB"].SourceColumn = "AmountReceivableRMB"; 
				
			parms.Add(new SqlParameter("@BillingStaff",DbType.AnsiString));
			parms["@BillingStaff"].SourceColumn = "BillingStaff"; 
				
			parms.Add(new SqlParameter("@Remark",DbType.AnsiString));
			parms["@Remark"].SourceColumn = "Remark"; 
				
			parms.Add(new SqlParameter("@MarketFollowInfo",DbType.AnsiString));
			parms["@MarketFollowInfo"].SourceColumn = "MarketFollowInfo"; 
				
			parms.Add(new SqlParameter("@IsCancel",DbType.AnsiString));
			parms["@IsCancel"].SourceColumn = "IsCancel"; 
				
			parms.Add(new SqlParameter("@Recorder",DbType.AnsiString));
			parms["@Recorder"].SourceColumn = "Recorder"; 
				
			parms.Add(new SqlParameter("@RecordDate",DbType.DateTime));
			parms["@RecordDate"].SourceColumn = "RecordDate"; 
				
			parms.Add(new SqlParameter("@Modifier",DbType.AnsiString));
			parms["@Modifier"].SourceColumn = "Modifier"; 
				
			parms.Add(new SqlParameter("@ModifyDate",DbType.DateTime));
			parms["@ModifyDate"].SourceColumn = "ModifyDate"; 
				
			parms.Add(new SqlParameter("@Sys_Company_Code",DbType.AnsiString));
			parms["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code"; 
				
			parms.Add(new SqlParameter("@Operation_Company_Code",DbType.AnsiString));
			parms["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code"; 
				
			parms.Add(new SqlParameter("@MakeInvoiceCompany",DbType.AnsiString));
			parms["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany"; 
				
			parms.Add(new SqlParameter("@SumMoney",DbType.Decimal));
			parms["@SumMoney"].SourceColumn = "SumMoney"; 
				
			parms.Add(new SqlParameter("@GatheringDate",DbType.AnsiString));
			parms["@GatheringDate"].SourceColumn = "GatheringDate"; 
				
			parms.Add(new SqlParameter("@IsAllback",DbType.AnsiString));
			parms["@IsAllback"].SourceColumn = "IsAllback"; 
				
			parms.Add(new SqlParameter("@IsProblemCust",DbType.AnsiString));
			parms["@IsProblemCust"].SourceColumn = "IsProblemCust"; 
	
			parms.Add(new SqlParameter("@FollowInfo",DbType.AnsiString));
			parms["@FollowInfo"].SourceColumn = "FollowInfo"; 

			parms.Add(new SqlParameter("@CheckState",DbType.AnsiString));
			parms["@CheckState"].SourceColumn = "CheckState"; 

			parms.Add(new SqlParameter("@CommissionDate",DbType.DateTime));
			parms["@CommissionDate"].SourceColumn = "CommissionDate"; 

			parms.Add(new SqlParameter("@IsCommission",DbType.AnsiString));
			parms["@IsCommission"].SourceColumn = "IsCommission"; 
            
			parms.Add(new SqlParameter("@DeductScale",DbType.Decimal));
			parms["@DeductScale"].SourceColumn = "DeductScale"; 

			parms.Add(new SqlParameter("@FaPiaoTaiTou",DbType.AnsiString));
			parms["@FaPiaoTaiTou"].SourceColumn = "FaPiaoTaiTou"; 

			parms.Add(new SqlParameter("@FaPiaoLeiXing",DbType.AnsiString));
			parms["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing"; 

			parms.Add(new SqlParameter("@MakeInvoceDate",DbType.DateTime));
			parms["@MakeInvoceDate"].SourceColumn = "MakeInvoceDate"; 

			parms.Add(new SqlParameter("@OverdueLevel",DbType.AnsiString));
			parms["@OverdueLevel"].SourceColumn = "OverdueLevel"; 

			parms.Add(new SqlParameter("@EndBillDay",DbType.Int32));
			parms["@EndBillDay"].SourceColumn = "EndBillDay"; 

			parms.Add(new SqlParameter("@HandlingCg",DbType.Decimal));
			parms["@HandlingCg"].SourceColumn = "HandlingCg"; 

		}
		public void AddParameter_Update(System.Data.SqlClient.SqlCommand sqlCommandUpdate)
		{
			
			SqlParameterCollection parms = sqlCommandUpdate.Parameters;
			// RowID keeps the default input direction, so no value is read back from the update
			// procedure.
			parms.Add(new SqlParameter("@RowID",DbType.Decimal));
			parms["@RowID"].SourceColumn = "RowID"; 
					
			parms.Add(new SqlParameter("@CustCode",DbType.AnsiString));
			parms["@CustCode"].SourceColumn = "CustCode"; 
				
			parms.Add(new SqlParameter("@CustName",DbType.AnsiString));
			parms["@CustName"].SourceColumn = "CustName"; 
				
			parms.Add(new SqlParameter("@CustFinanceState",DbType.AnsiString));
			parms["@CustFinanceState"].SourceColumn = "CustFinanceState"; 
				
			parms.Add(new SqlParameter("@TheirRange",DbType.DateTime));
			parms["@TheirRange"].SourceColumn = "TheirRange"; 
				
			parms.Add(new SqlParameter("@MonthBalanceType",DbType.AnsiString));
			parms["@MonthBalanceType"].SourceColumn = "MonthBalanceType"; 
				
			parms.Add(new SqlParameter("@OperationArea",DbType.AnsiString));
			parms["@OperationArea"].SourceColumn = "OperationArea"; 
				
			parms.Add(new SqlParameter("@SalesMan",DbType.AnsiString));
			parms["@SalesMan"].SourceColumn = "SalesMan"; 
				
			parms.Add(new SqlParameter("@SalesManCode",DbType.AnsiString));
			parms["@SalesManCode"].SourceColumn = "SalesManCode"; 
				
			parms.Add(new SqlParameter("@OperationType",DbType.AnsiString));
			parms["@OperationType"].SourceColumn = "OperationType"; 
				
			parms.Add(new SqlParameter("@OperationTypeCode",DbType.AnsiString));
			parms["@OperationTypeCode"].SourceColumn = "OperationTypeCode"; 
				
			parms.Add(new SqlParameter("@SendDate",DbType.DateTime));
			parms["@SendDate"].SourceColumn = "SendDate"; 
				
			parms.Add(new SqlParameter("@ConfirmDate",DbType.DateTime));
			parms["@ConfirmDate"].SourceColumn = "ConfirmDate"; 
				
			parms.Add(new SqlParameter("@Weight",DbType.Decimal));
			parms["@Weight"].SourceColumn = "Weight"; 
				
			parms.Add(new SqlParameter("@AmountReceivable",DbType.Decimal));
			parms["@AmountReceivable"].SourceColumn = "AmountReceivable"; 
				
			parms.Add(new SqlParameter("@CurrencyType",DbType.AnsiString));
			parms["@CurrencyType"].SourceColumn = "CurrencyType"; 
				
			parms.Add(new SqlParameter("@InvoiceCode",DbType.AnsiString));
			parms["@InvoiceCode"].SourceColumn = "InvoiceCode"; 
				
			parms.Add(new SqlParameter("@AmountReceivableRMB",DbType.Decimal));
			parms["@AmountReceivableRMB"].SourceColumn = "AmountReceivableRMB"; 
				
			parms.Add(new SqlParameter("@BillingStaff",DbType.AnsiString));
			parms["@BillingStaff"].SourceColumn = "BillingStaff"; 
				
			parms.Add(new SqlParameter("@Remark",DbType.AnsiString));
			parms["@Remark"].SourceColumn = "Remark"; 
				
			parms.Add(new SqlParameter("@MarketFollowInfo",DbType.AnsiString));
			parms["@MarketFollowInfo"].SourceColumn = "MarketFollowInfo"; 
				
			parms.Add(new SqlParameter("@IsCancel",DbType.AnsiString));
			parms["@IsCancel"].SourceColumn = "IsCancel"; 
				
			parms.Add(new SqlParameter("@Recorder",DbType.AnsiString));
			parms["@Recorder"].SourceColumn = "Recorder"; 
				
			parms.Add(new SqlParameter("@RecordDate",DbType.DateTime));
			parms["@RecordDate"].SourceColumn = "RecordDate"; 
				
			parms.Add(new SqlParameter("@Modifier",DbType.AnsiString));
			parms["@Modifier"].SourceColumn = "Modifier"; 
				
			parms.Add(new SqlParameter("@ModifyDate",DbType.DateTime));
			parms["@ModifyDate"].SourceColumn = "ModifyDate"; 
				
			parms.Add(new SqlParameter("@Sys_Company_Code",DbType.AnsiString));
			parms["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code"; 
				
			parms.Add(new SqlParameter("@Operation_Company_Code",DbType.AnsiString));
			parms["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code"; 
				
			parms.Add(new SqlParameter("@MakeInvoiceCompany",DbType.AnsiString));
			parms["@MakeInvoiceCompany"].SourceColumn = "MakeInvoiceCompany"; 
				
			parms.Add(new SqlParameter("@SumMoney",DbType.Decimal));
			parms["@SumMoney"].SourceColumn = "SumMoney"; 
				
			parms.Add(new SqlParameter("@GatheringDate",DbType.AnsiString));
			parms["@GatheringDate"].SourceColumn = "GatheringDate"; 
				
			parms.Add(new SqlParameter("@IsAllback",DbType.AnsiString));
			parms["@IsAllback"].SourceColumn = "IsAllback"; 
				
			parms.Add(new SqlParameter("@IsProblemCust",DbType.AnsiString));
			parms["@IsProblemCust"].SourceColumn = "IsProblemCust"; 
			
			parms.Add(new SqlParameter("@FollowInfo",DbType.AnsiString));
			parms["@FollowInfo"].SourceColumn = "FollowInfo"; 

			parms.Add(new SqlParameter("@CheckState",DbType.AnsiString));
			parms["@CheckState"].SourceColumn = "CheckState"; 
				
			// SqlClient passes stored-procedure parameters by name, so the order here can differ
			// from the insert builder without harm; for example, FaPiaoTaiTou comes before
			// CommissionDate here but after it in the insert.
			parms.Add(new SqlParameter("@FaPiaoTaiTou",DbType.AnsiString));
			parms["@FaPiaoTaiTou"].SourceColumn = "FaPiaoTaiTou"; 
				
			parms.Add(new SqlParameter("@FaPiaoLeiXing",DbType.AnsiString));
			parms["@FaPiaoLeiXing"].SourceColumn = "FaPiaoLeiXing"; 
			
			parms.Add(new SqlParameter("@CommissionDate",DbType.DateTime));
			parms["@CommissionDate"].SourceColumn = "CommissionDate"; 

			parms.Add(new SqlParameter("@IsCommission",DbType.AnsiString));
			parms["@IsCommission"].SourceColumn = "IsCommission"; 
            
			parms.Add(new SqlParameter("@DeductScale",DbType.Decimal));
			parms["@DeductScale"].SourceColumn = "DeductScale"; 

			parms.Add(new SqlParameter("@MakeInvoceDate",DbType.DateTime));
			parms["@MakeInvoceDate"].SourceColumn = "MakeInvoceDate"; 


			parms.Add(new SqlParameter("@OverdueLevel",DbType.AnsiString));
			parms["@OverdueLevel"].SourceColumn = "OverdueLevel"; 

			parms.Add(new SqlParameter("@EndBillDay",DbType.Int32));
			parms["@EndBillDay"].SourceColumn = "EndBillDay"; 

			parms.Add(new SqlParameter("@HandlingCg",DbType.Decimal));
			parms["@HandlingCg"].SourceColumn = "HandlingCg"; 
		}
		public void AddParameter_Delete(System.Data.SqlClient.SqlCommand command)
		{
			SqlParameterCollection parms = command.Parameters;
			parms.Add(new SqlParameter("@RowID",DbType.Decimal));
			parms["@RowID"].SourceColumn = "RowID"; 
		}
		#endregion ---------------------------------------
	}
	
}
