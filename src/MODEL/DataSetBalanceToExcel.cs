/*
 * Declares the column layouts of five export tables, each named after a database view. The first
 * four begin with a Guid ID followed by text columns, then DateTime columns, plus decimal columns
 * in the two Scatter tables. Scatter_short is the Scatter layout without the ten text columns from
 * InOrOutStock to ChildCode and without ApplyNoteCount, LianDanCount and Volume.
 * V_Balance_ToExcel_OperationEveryday has no property and is reached through Tables by name.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetBalanceToExcel : DataSet
    {
        /// <summary>
        /// Columns take the order in which they are added here, so code that walks Columns by index
        /// sees text columns before date and decimal ones.
        /// </summary>
        public DataSetBalanceToExcel()
        {
            // 以下四张运作成本表由代码逐行生成，从同名视图逐列复制；Charge/OtherCharge 费用列由代码自行添加
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_All_HKS_ct")
                .AddColumns(typeof(Guid), "ID")
                .AddColumns("CN_DispatchingCode", "HK_DispatchingCode", "KindName", "ExpenseAccount",
                    "Operation_Company_Code", "ApplyCode", "Remark", "SuppName", "Recorder", "IsAuditing",
                    "OperationType", "HK_TransportCompanyName", "HK_TransportCompanyCode", "HK_BalanceCarTpye",
                    "HK_CarTpye", "HK_FirstCarNumber", "CN_TransportCompanyName", "CN_TransportCompanyCode",
                    "CN_BalanceCarTpye", "DispatchingCode", "CN_CarTpye", "CN_FirstCarNumber", "HappenSite",
                    "SecondCarNumber")
                .AddColumns(typeof(DateTime), "RecordDate", "HappenTime", "ComputeVehicleDate"));
            // TotalMoney、SysTemTotal 由代码自行添加，此处不声明
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_All_ct")
                .AddColumns(typeof(Guid), "ID")
                .AddColumns("CN_DispatchingCode", "HK_DispatchingCode", "KindName", "ExpenseAccount",
                    "Operation_Company_Code", "ApplyCode", "Remark", "SuppCode", "SuppName", "Recorder", "IsAuditing",
                    "OperationType", "HK_TransportCompanyName", "HK_TransportCompanyCode", "HK_BalanceCarTpye",
                    "HK_CarTpye", "HK_FirstCarNumber", "CN_TransportCompanyName", "CN_TransportCompanyCode",
                    "CN_BalanceCarTpye", "DispatchingCode", "CN_CarTpye", "CN_FirstCarNumber", "HappenSite",
                    "SecondCarNumber", "BillNO")
                .AddColumns(typeof(DateTime), "RecordDate", "HappenTime", "ComputeVehicleDate", "TheirRange"));
            // Piece, GrossWeight and the other decimal columns have no default, so a row where
            // they are never assigned keeps DBNull rather than 0.
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_Scatter")
                .AddColumns(typeof(Guid), "ID")
                .AddColumns("AttemperVehicleCode", "OperationType", "StartPlaceName", "IsCreateShortTranAccount",
                    "FirstCarNumber", "Trans_Model", "RegTrans_Model", "BusinessCode", "ShipperName", "ConsigneeName",
                    "ShipperCode", "ConsigneeCode", "ApplyCheckCode", "CancelAfterVerificationCode", "CustomsBroker",
                    "ApplyCode", "ShortTranshipUnit", "ShortTranshipCode", "ShortTranshipLine", "CompaniedWithWaybill",
                    "Remark", "DispatchingCode", "Company_Name_CH", "ShortTranCarType", "IsCheckCZ_P",
                    "IsCreateShortTranAccountRemark", "Recorder", "CurrencyType", "TransFirstBalanceCustomerName",
                    "Use_Company_Code", "SuppName", "Auditor", "InOrOutStock", "StockName", "TradeModel", "CiqModel",
                    "CiqType", "StartWarehouseType", "EndWarehouseType", "In_Position_Name", "Out_Position_Name",
                    "ChildCode")
                .AddColumns(typeof(DateTime), "AttemperVehicleDate", "CancelDate", "HappenTime", "RecordDate",
                    "ComputeVehicleDate", "AuditingDate")
                .AddColumns(typeof(decimal), "Piece", "GrossWeight", "ApplyNoteCount", "LianDanCount", "Volume"));
            // Any Scatter column name missing from this narrower layout throws when used as a row
            // index on this table.
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationCost_Scatter_short")
                .AddColumns(typeof(Guid), "ID")
                .AddColumns("AttemperVehicleCode", "OperationType", "StartPlaceName", "IsCreateShortTranAccount",
                    "FirstCarNumber", "Trans_Model", "RegTrans_Model", "BusinessCode", "ShipperName", "ConsigneeName",
                    "ShipperCode", "ConsigneeCode", "ApplyCheckCode", "CancelAfterVerificationCode", "CustomsBroker",
                    "ApplyCode", "ShortTranshipUnit", "ShortTranshipCode", "ShortTranshipLine", "CompaniedWithWaybill",
                    "Remark", "DispatchingCode", "Company_Name_CH", "ShortTranCarType", "IsCheckCZ_P",
                    "IsCreateShortTranAccountRemark", "Recorder", "CurrencyType", "TransFirstBalanceCustomerName",
                    "Use_Company_Code", "SuppName", "Auditor")
                .AddColumns(typeof(DateTime), "AttemperVehicleDate", "CancelDate", "HappenTime", "RecordDate",
                    "ComputeVehicleDate", "AuditingDate")
                .AddColumns(typeof(decimal), "Piece", "GrossWeight"));
            // 以 MissingSchemaAction.Ignore 合并：只保留此处声明的列，类型须与视图返回的一致
            Tables.Add(new TypedDataTable("V_Balance_ToExcel_OperationEveryday")
                .AddColumns("FirstBeginPlace", "StartPlaceName", "FirstTransferPlace", "TransferPlaceName",
                    "FirstEndPlace", "EndPlaceName", "Company_Name_CH", "TranshipDispatchingCode", "OperationType",
                    "TranshipOperationType", "TranshipEndPlaceName", "KindName", "TranshipFirstCarNumber",
                    "FirstCarNumber", "TranshipSecondCarNumber", "SecondCarNumber", "TranshipTrans_Model",
                    "Trans_Model", "BalanceType1", "BalanceType2", "DispatchingCode", "TranshipTransportCompanyName",
                    "TransportCompanyName")
                .AddColumns(typeof(DateTime), "RegDate", "ModifyDate", "TranshipAuditingDate", "OperationDate",
                    "TranshipComputeVehicleDate", "ComputeVehicleDate"));
        }

        /// <summary>
        /// This layout differs from All_ct only by lacking the SuppCode and BillNO text columns and
        /// the TheirRange date column.
        /// </summary>
        public TypedDataTable V_Balance_ToExcel_OperationCost_All_HKS_ct
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_All_HKS_ct"] as TypedDataTable; }
        }

        /// <summary>
        /// Unlike the HKS table, this one carries TheirRange as DateTime, so a value assigned to it
        /// must convert to a date.
        /// </summary>
        public TypedDataTable V_Balance_ToExcel_OperationCost_All_ct
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_All_ct"] as TypedDataTable; }
        }

        /// <summary>
        /// Returns null through the as cast if the table was removed or replaced with another table
        /// type.
        /// </summary>
        public TypedDataTable V_Balance_ToExcel_OperationCost_Scatter
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_Scatter"] as TypedDataTable; }
        }

        public TypedDataTable V_Balance_ToExcel_OperationCost_Scatter_short
        {
            get { return Tables["V_Balance_ToExcel_OperationCost_Scatter_short"] as TypedDataTable; }
        }
    }
}
