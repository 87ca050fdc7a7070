/*
 * Holds two report tables whose rows are built in code. In T_OutExcel, AddAmounts gives each
 * business amount and Total a default of 0, so a new row can be added to at once, while its text
 * columns start as DBNull. V_BalanceSaleManDeductInfo keeps its two receivable columns as text, so
 * they may hold a number or a message. Its weight, count, scale and fee columns are decimal with
 * no default.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetBalanceReceivableFollow : DataSet
    {
        public DataSetBalanceReceivableFollow()
        {
            // 代码逐行生成；各业务金额与合计先累加后赋值，默认 0；TheirRange 由代码自行添加，此处不声明
            Tables.Add(new TypedDataTable("T_OutExcel")
                .AddColumns("CustName", "CustRegionalCode", "OperationArea", "MakeInvoiceCompany", "Cust_Code")
                .AddAmounts("ZG_In_Operate", "ZG_Out_Operate", "CJ_Operate", "PH_Operate", "ZG_Operate", "MT_Operate",
                    "XGWareHouse_Operate", "FGWareHouse_Operate", "NBWareHouse_Operate", "TJWareHouse_Operate",
                    "Other_Operate", "HY_Operate", "KY_Operate", "AD_Operate", "BCard_Operate", "TeCard_Operate",
                    "Total"));
            // 代码逐行生成；AmountReceivable、AmountReceivable_DeductScale 为文本（未找到汇率时写入“未找到汇率”）
            Tables.Add(new TypedDataTable("V_BalanceSaleManDeductInfo")
                .AddColumns("OperationArea", "SalesMan", "SaleManType", "TempSalesMan", "AmountReceivable",
                    "AmountReceivable_DeductScale", "Cust_Code", "Cust_Name", "OperationType", "OperationTypeCode",
                    "CurrencyType", "Cust_Name_Short")
                .AddColumns(typeof(DateTime), "SendDate", "TheirRange")
                .AddColumns(typeof(decimal), "Weight", "cinSum", "DeductScale", "SevicetypeCinCoefficient", "TotalFee"));
        }

        public TypedDataTable T_OutExcel
        {
            get { return Tables["T_OutExcel"] as TypedDataTable; }
        }

        /// <summary>
        /// Reading AmountReceivable as a number needs a parse check first, since the column may
        /// hold non-numeric text.
        /// </summary>
        public TypedDataTable V_BalanceSaleManDeductInfo
        {
            get { return Tables["V_BalanceSaleManDeductInfo"] as TypedDataTable; }
        }
    }
}
