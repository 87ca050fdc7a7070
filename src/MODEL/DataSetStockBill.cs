/*
 * Declares a stock billing header table and its detail table, both with fixed columns so their
 * rows can be built in code. The two tables share BillCode and several position, customer and
 * audit columns. No key or relation links them, so matching details to a header rests only on
 * equal BillCode text.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetStockBill : DataSet
    {
        public DataSetStockBill()
        {
            // 结算单主表与明细：UpdateStockBalanceBill 逐列绑定参数，并给明细写入 BillCode
            Tables.Add(new TypedDataTable("T_StockBillMain")
                .AddColumns("BillCode", "Position_Code", "Position_Name", "BalanceCustomerCode", "BalanceCustomerName",
                            "Recorder", "WayB_Audit", "WayB_AuditingMan")
                .AddColumns(typeof(DateTime), "TheirRange", "StartDate", "EndDate", "RecordDate", "WayB_AuditingDate")
                .AddColumns(typeof(int), "FreeDays"));
            // FreeDays and StockDays are int, and the piece, weight, volume, carton and pallet
            // columns are decimal. Unlike the header, this table has no TheirRange column.
            Tables.Add(new TypedDataTable("T_StockBillDetails")
                .AddColumns("BillCode", "Type", "OrderCode", "InWaybBill", "OutWaybBill", "ShipperCode", "ShipperCompany",
                            "ConsigneeCode", "ConsigneeCompany", "InvoiceNo", "Position_Code", "Position_Name",
                            "BalanceCustomerCode", "BalanceCustomerName", "WayB_Audit", "WayB_AuditingMan", "BlanceRang", "Recorder")
                .AddColumns(typeof(DateTime), "InStockDate", "RentDate", "OutStockDate", "StartDate", "EndDate", "WayB_AuditingDate")
                .AddColumns(typeof(int), "StockDays", "FreeDays")
                .AddColumns(typeof(decimal), "Piece", "GrossWeight", "Volume", "ExpensesWeight", "Carton", "Plt"));
        }

        public TypedDataTable T_StockBillMain
        {
            get { return Tables["T_StockBillMain"] as TypedDataTable; }
        }

        public TypedDataTable T_StockBillDetails
        {
            get { return Tables["T_StockBillDetails"] as TypedDataTable; }
        }
    }
}
