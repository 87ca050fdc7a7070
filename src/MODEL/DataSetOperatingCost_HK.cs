/*
 * Declares one table named after the view v_T_attemperVehicleMain_HK, with text columns first,
 * then DateTime columns, then decimal columns. Every text column, including names beginning with
 * Is such as IsHighWay and IsAuditing, is a string rather than a bool. Rates, weights and fees are
 * decimal with no default, so an unset value reads as DBNull. A copied value that cannot convert
 * to its column's declared type makes the assignment throw.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetOperatingCost_HK : DataSet
    {
        public DataSetOperatingCost_HK()
        {
            // 代码逐行生成，从视图 v_T_attemperVehicleMain_HK(_tiaozheng) 逐列复制；Charge/OtherCharge 费用列由代码自行添加
            Tables.Add(new TypedDataTable("v_T_attemperVehicleMain_HK")
                .AddColumns("TrafficCompanyName", "IsCityDisp", "OperationType", "DingCheRemark", "VehicleModel",
                    "DispatchingCode", "FirstDispatchingCode", "AttemperType", "AttemperFirstAttemCode", "TransType",
                    "IsHighWay", "IsGoFreeway", "FirstCarNumber", "SecondCarNumber", "HelpCarNumber",
                    "VehicleManageType", "BalanceCarTpye", "CarTpye", "TransportCompanyCode", "TransportCompanyName",
                    "TranRegCompany_Code", "TranReg_CompanyName", "TranOwner", "GpsisOk", "ContainerNumber", "Driver",
                    "DriverTEL", "FinishType", "PricesType", "SettlementType", "TransAdditiveReason",
                    "TransUnusualReason", "DriverAnotherReason", "DriverLoanReason", "Currency", "AttemCostReason",
                    "DiaoDuRemark", "IsAuditing", "Auditor", "Modifier", "Recorder", "Sys_Company_Code",
                    "Operation_Company_Code", "CheckMan", "BlanceCheck", "BlanceMan", "WayB_AccountFlag",
                    "WayB_AccountMan", "WayB_AccountNo", "beginCityCode", "beginCity", "transferCityCode",
                    "transferCity", "endcityCode", "endcity", "StartAreaCode", "StartPlaceName", "TransferAreaCode",
                    "TransferPlaceName", "EndAreaCode", "EndPlaceName", "BillCurrecy", "LoanFeeAuditor",
                    "LoanFeeAuditor_ren", "titiflag", "PriceAccount", "Vehicle_Kind", "AttemperVehicleCode",
                    "regRecorder")
                .AddColumns(typeof(DateTime), "ComputeVehicleDate", "ArrivedTime", "FinishDate", "AuditingDate",
                    "ModifyDate", "RecordDate", "CheckDate", "BlanceDate", "WayB_AccountDate", "LoanFeeAuditingDate",
                    "DelayedStartDate", "DelayedEndDate")
                .AddColumns(typeof(decimal), "SumGrossWeight", "SumVolume", "SumExpensesWeight", "HelpCharge",
                    "TransCharge", "TransAdditiveCharge", "TransUnusualCharge", "DriverAnotherCharge",
                    "BalaceTransCharge", "LoanSeparateScale", "DriverLoanRate", "BalanceCharge", "Rate",
                    "BalanceChargeRMB", "AttemCost", "BillRate", "Bill_Charge", "OutputValue", "BalanceTransCharge",
                    "TotalFee", "TotalFeeHK", "TotalFeeUSD"));
        }

        /// <summary>
        /// Yields null through the as cast if the table has been removed or replaced with another
        /// table type.
        /// </summary>
        public TypedDataTable v_T_attemperVehicleMain_HK
        {
            get { return Tables["v_T_attemperVehicleMain_HK"] as TypedDataTable; }
        }
    }
}
