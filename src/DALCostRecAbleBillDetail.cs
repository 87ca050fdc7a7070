/*
 * Passes a DataTable to the inherited DBUpdate with an insert command for
 * P_CostRecAbleBillDetail_Traffic_ADD, plus update and delete commands that have empty procedure
 * names. AddCommandParam is the hook that fills a command's parameters by operation type, and only
 * its insert branch adds any, through AddParameter_Insert. That method declares the procedure's
 * parameters in one array and binds each to the DataTable column with the same name minus the @
 * sign. Insert row values are therefore drawn from columns named after those parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Derives from CommonClass and overrides AddCommandParam. The constructors only forward to the
    /// base, so connection and transaction state is held by CommonClass, not here.
    /// </summary>
    public class DALCostRecAbleBillDetail:CommonClass
    {
        public DALCostRecAbleBillDetail()
        {
        }

        /// <summary>
        /// Hands the flag, transaction and connection unchanged to the CommonClass constructor, so
        /// the insert can run on a caller-supplied connection and transaction. The parameterless
        /// overload relies on the base default constructor instead.
        /// </summary>
        public DALCostRecAbleBillDetail(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        #region 插入的方法

        #region 调度详情中的提货子单详情的添加
        /// <summary>
        /// 调度详情中的提货子单详情的添加
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>true or false</returns>
        public bool UpdateCostRecAbleBillDetail_ADD(DataTable dt)
        {
            // Only the insert command names a stored procedure. The update and delete commands get
            // empty names and, per AddCommandParam, no parameters. The bool from DBUpdate is
            // returned unchanged, with no extra checks here.
            return  this.DBUpdate(dt, InitSqlSPCommand("P_CostRecAbleBillDetail_Traffic_ADD", SqlCommandOptEnum.InsertOpt),
                InitSqlSPCommand("", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("", SqlCommandOptEnum.DeleteOpt));
        }
        #endregion

        #endregion

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand</param>
        /// <param name="optType">SqlCommandOptEnum</param>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Chooses the parameter set from the operation type, which is the same
            // SqlCommandOptEnum value this class passes to InitSqlSPCommand for each of the three
            // commands.
            switch (optType)
            {
                
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                // Update and delete add no parameters, which fits the empty procedure names
                // UpdateCostRecAbleBillDetail_ADD gives those commands. A new case for either
                // would also need a procedure name there.
                case SqlCommandOptEnum.UpdateOpt:
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    break;

            }
        }
        /// <summary>
        /// Builds the full insert parameter list and binds it to the DataTable. Each name has two
        /// jobs. It must match a parameter of P_CostRecAbleBillDetail_Traffic_ADD, and, with the @
        /// removed, it must match a DataTable column. Renaming either side without the other breaks
        /// the mapping for that field.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objPCollection = objSqlCommand.Parameters;

            // The third constructor argument is the parameter Size, not precision or scale, so the
            // Decimal entries with 5 or 9 only set Size. For VarChar it limits the string length
            // sent, and -1 (on @InVoiceNO, @MarketingRemark and @Remark) means varchar(max).
            // @ChildCode and @Seq are Int, and the date fields are DateTime. The list mixes CN_
            // and HK_ prefixed twins of many fields with unprefixed ones such as @beginCity and
            // @endcity. Each is a separate parameter and column.
            SqlParameter[] SqlParam = new SqlParameter[]{ 
				new SqlParameter("@ComputeVehicleDate", SqlDbType.DateTime),
				new SqlParameter("@FinishDate", SqlDbType.DateTime),
				new SqlParameter("@CN_AttemperVehicleCode", SqlDbType.VarChar, 20),
				new SqlParameter("@CN_DispatchingCode", SqlDbType.VarChar,20),
				new SqlParameter("@CN_FirstCarNumber", SqlDbType.VarChar,20),
                new SqlParameter("@CN_CarTpye", SqlDbType.VarChar,20),
                new SqlParameter("@CN_TransportCompanyName", SqlDbType.VarChar,200),
                new SqlParameter("@CN_BalanceCarTpye", SqlDbType.VarChar, 20),
                new SqlParameter("@CN_TransportCompanyCode", SqlDbType.VarChar, 10), 
				new SqlParameter("@HK_AttemperVehicleCode",SqlDbType.VarChar, 20),
				new SqlParameter("@HK_FirstCarNumber",SqlDbType.VarChar, 20),
				new SqlParameter("@HK_CarTpye",SqlDbType.VarChar, 20),
				new SqlParameter("@HK_TransportCompanyCode", SqlDbType.VarChar, 10), 
                new SqlParameter("@HK_BalanceCarTpye",SqlDbType.VarChar, 20),
                new SqlParameter("@HK_TransportCompanyName", SqlDbType.VarChar, 200), 
				new SqlParameter("@CN_beginCityCode", SqlDbType.VarChar, 50),
				new SqlParameter("@CN_beginCity", SqlDbType.VarChar, 50),
				new SqlParameter("@CN_transferCityCode", SqlDbType.VarChar, 50),
				new SqlParameter("@CN_transferCity", SqlDbType.VarChar, 50), 
                new SqlParameter("@CN_endcityCode", SqlDbType.VarChar, 50),
                new SqlParameter("@CN_BussinType", SqlDbType.VarChar, 50),
                new SqlParameter("@CN_endcity", SqlDbType.VarChar, 50),
				new SqlParameter("@HK_beginCityCode", SqlDbType.VarChar, 50),
				new SqlParameter("@HK_beginCity", SqlDbType.VarChar, 50),
				new SqlParameter("@HK_transferCityCode", SqlDbType.VarChar, 50),
				new SqlParameter("@HK_transferCity", SqlDbType.VarChar, 50), 
                new SqlParameter("@HK_endcityCode", SqlDbType.VarChar, 50),
                new SqlParameter("@HK_endcity", SqlDbType.VarChar, 50),
				new SqlParameter("@HK_BussinType", SqlDbType.VarChar, 50),
				new SqlParameter("@beginCityCode", SqlDbType.VarChar, 50),				
                new SqlParameter("@beginCity", SqlDbType.VarChar, 50),
                new SqlParameter("@transferCity", SqlDbType.VarChar, 50), 
                new SqlParameter("@endcityCode", SqlDbType.VarChar, 50),
                new SqlParameter("@endcity", SqlDbType.VarChar, 50),
                new SqlParameter("@transferCityCode", SqlDbType.VarChar, 50),
				new SqlParameter("@DispatchingType", SqlDbType.VarChar,50),
				new SqlParameter("@ReAuditor",SqlDbType.VarChar, 20),
				new SqlParameter("@ReAuditingDate",SqlDbType.DateTime),
				new SqlParameter("@FatherDispatchingCode",SqlDbType.VarChar, 20),
                new SqlParameter("@DispatchingCode", SqlDbType.VarChar, 20),
                new SqlParameter("@OrderCode", SqlDbType.VarChar, 20), 
				new SqlParameter("@BusinessCode", SqlDbType.VarChar, 20),
				new SqlParameter("@ChildCode", SqlDbType.Int, 4),
				new SqlParameter("@Unit", SqlDbType.VarChar, 10),
				new SqlParameter("@Funit", SqlDbType.VarChar, 10), 
				new SqlParameter("@CN_Trans", SqlDbType.Decimal, 5),
                new SqlParameter("@HK_Trans", SqlDbType.Decimal, 5),
                new SqlParameter("@F_OilAddCharge", SqlDbType.Decimal, 5),
                new SqlParameter("@F_TransCharge",SqlDbType.Decimal,5),
				new SqlParameter("@PriceMode",SqlDbType.VarChar, 20),
				new SqlParameter("@PriceCurrency",SqlDbType.VarChar, 20),
				new SqlParameter("@Un_Trans", SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_RouterBork", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_PushTruck", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_PushDay", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_PushNight", SqlDbType.Decimal, 5), 
				new SqlParameter("@CN_Wait", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_Wait", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_Safety", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_MutDP", SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_MutDP",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_Bork",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_Rocase", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_Manifest", SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_ManifestDel", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_InStock", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_OutStock",SqlDbType.Decimal, 5),
				new SqlParameter("@CN_OtheChareRmk",SqlDbType.VarChar, 200), 
				new SqlParameter("@HK_OtheChareRmk", SqlDbType.VarChar, 200),
				new SqlParameter("@CN_Remk",SqlDbType.VarChar, 300),
				new SqlParameter("@HK_Remk",SqlDbType.VarChar, 300), 
				new SqlParameter("@CSIsAuditing", SqlDbType.VarChar, 1),
				new SqlParameter("@HK_ReiCurrency",SqlDbType.VarChar, 50),
				new SqlParameter("@HK_RouterBorkCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_HighWayCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_PushDayCharge", SqlDbType.Decimal, 5), 
				new SqlParameter("@CN_PushTruckCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_LoadGoodsCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_UnLoadGoodsCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_PushNightCharge", SqlDbType.Decimal, 5), 
				new SqlParameter("@CN_WaitCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_WaitCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@CN_SafetyAddCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_SafetyRate", SqlDbType.Decimal, 5), 
				new SqlParameter("@CN_SafetyCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_MutDPCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_MutDPCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_BorkCharge",SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_RuleCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_RocaseCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_ManifestCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_ManifestDelCharge", SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_InStockCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_OutStockCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@CN_OtherCharge",SqlDbType.Decimal, 5), 
				new SqlParameter("@HK_OtherCharge", SqlDbType.Decimal, 5),
                new SqlParameter("@HK_LoadGoodsCharge", SqlDbType.Decimal, 5),
                new SqlParameter("@HK_UnLoadGoodsCharge", SqlDbType.Decimal, 5),
				new SqlParameter("@BussinType", SqlDbType.VarChar, 20),
				new SqlParameter("@OrderDate",SqlDbType.DateTime),
				new SqlParameter("@TradeTermsName", SqlDbType.VarChar, 50), 
				new SqlParameter("@InVoiceNO", SqlDbType.VarChar, -1),
				new SqlParameter("@ShipperCode",SqlDbType.VarChar, 50),
				new SqlParameter("@ShipperName",SqlDbType.VarChar, 100),
				new SqlParameter("@ConsigneeCode", SqlDbType.VarChar, 50), 
				new SqlParameter("@ConsigneeName",SqlDbType.VarChar, 100),
				new SqlParameter("@GoodsValue",SqlDbType.Decimal, 9),
				new SqlParameter("@ValueCurrency",SqlDbType.VarChar, 50),
				new SqlParameter("@GrossWeight",SqlDbType.Decimal, 9), 
				new SqlParameter("@Volume",SqlDbType.Decimal, 9),
				new SqlParameter("@VolumeOfTimber",SqlDbType.Decimal, 9),
				new SqlParameter("@Plate",SqlDbType.Decimal, 9),
				new SqlParameter("@Carton", SqlDbType.Decimal, 9), 
				new SqlParameter("@Piece",SqlDbType.Decimal, 9),
				new SqlParameter("@ExpensesWeight",SqlDbType.Decimal, 9),
				new SqlParameter("@UseCompanyCode",SqlDbType.VarChar, 20), 
				new SqlParameter("@Seq",SqlDbType.Int, 4),
				new SqlParameter("@BalanceCustName",SqlDbType.VarChar, 50),
				new SqlParameter("@BalanceCustCode",SqlDbType.VarChar, 20),
				new SqlParameter("@Blancer",SqlDbType.VarChar, 150),
				new SqlParameter("@MarketingRemark",SqlDbType.VarChar, -1), 
				new SqlParameter("@CN_HighWay",SqlDbType.Decimal, 5),
                new SqlParameter("@IsAuditing",SqlDbType.VarChar, 2),
                new SqlParameter("@Auditor", SqlDbType.VarChar, 20),
                new SqlParameter("@AuditingDate",SqlDbType.DateTime),
				new SqlParameter("@CN_LoadGoods", SqlDbType.Decimal, 5),
				new SqlParameter("@CN_UnLoadGoods",SqlDbType.Decimal, 5),
				new SqlParameter("@HK_LoadGoods", SqlDbType.Decimal, 5),
				new SqlParameter("@HK_UnLoadGoods",SqlDbType.Decimal, 5),
				new SqlParameter("@Remark", SqlDbType.VarChar, -1), 
				new SqlParameter("@HK_DispatchingCode",SqlDbType.VarChar, 20),
				new SqlParameter("@daybal",SqlDbType.VarChar, 2),
				new SqlParameter("@DCheRemark",SqlDbType.VarChar, 4000),
				new SqlParameter("@TheirRange", SqlDbType.DateTime), 
				new SqlParameter("@BlbeginCity", SqlDbType.VarChar, 20),
				new SqlParameter("@BltransferCity",SqlDbType.VarChar, 20),
				new SqlParameter("@Blendcity",SqlDbType.VarChar, 20),
				new SqlParameter("@SlbeginCity",SqlDbType.VarChar, 20), 
				new SqlParameter("@SltransferCity",SqlDbType.VarChar, 20),
				new SqlParameter("@Slendcity",SqlDbType.VarChar, 20),
				new SqlParameter("@S_TransCharge",SqlDbType.Decimal, 5),
				new SqlParameter("@S_OilAddCharge",SqlDbType.Decimal, 5), 
				new SqlParameter("@CN_ShortTrans",SqlDbType.VarChar, 500),
				new SqlParameter("@RecorderInfo",SqlDbType.VarChar, 85),
				new SqlParameter("@Main_Business_Man",SqlDbType.VarChar, 50),
				new SqlParameter("@BillNO",SqlDbType.VarChar, 20)
			};
            #region 添加参数
            // All parameters are added in one call before the loop, so each can then be found in
            // the collection by its name.
            objPCollection.AddRange(SqlParam);
            // Every parameter in the array gets a SourceColumn. None of them carries a fixed
            // Value, so all insert values come from the row being written.
            foreach (var par in SqlParam)
            {
                string pName = par.ParameterName.ToString();
                // Removing the @ gives the column name. For example, @CN_Trans binds to column
                // CN_Trans, @ChildCode to ChildCode, and @BillNO to BillNO. Replace removes every
                // @, but each name here has only the leading one. SourceColumn is what a
                // DataAdapter update reads to take each row's value for the parameter.
                objPCollection[pName].SourceColumn = pName.Replace("@", "");
            }
            #endregion
        }
        /// <summary>
        /// Empty, in line with the update and delete branches of AddCommandParam, which add nothing
        /// for those commands.
        /// </summary>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
        }
        /// <summary>
        /// Empty for the same reason as the update builder. The delete command built in
        /// UpdateCostRecAbleBillDetail_ADD has no procedure name either.
        /// </summary>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
        }
    }
}
