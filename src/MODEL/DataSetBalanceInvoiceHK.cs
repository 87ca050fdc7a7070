/*
 * Holds one row-built invoice table in which InvoiceCode, IsUse and IType are all text and
 * CodeAreaRowID is decimal, so leading zeros in an invoice code are kept.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetBalanceInvoiceHK : DataSet
    {
        public DataSetBalanceInvoiceHK()
        {
            // 代码逐行生成（发票号段内每个号一行），InvoiceCode 以文本保存
            Tables.Add(new TypedDataTable("T_Balance_InvoiceInfo")
                .AddColumns("InvoiceCode", "IsUse", "IType")
                .AddColumns(typeof(decimal), "CodeAreaRowID"));
        }

        public TypedDataTable T_Balance_InvoiceInfo
        {
            get { return Tables["T_Balance_InvoiceInfo"] as TypedDataTable; }
        }
    }
}
