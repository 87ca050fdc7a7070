/*
 * Groups six named tables for one account-checking order in a DataSet, each reached by a property
 * that looks the table up by name. Five tables start without columns, so their layout comes from
 * whatever is merged or loaded into them. T_BalanceCheckOffDetails declares FeeName and Remark as
 * text, and FatherRowID and CheckOffFee as decimal.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetAccountCheckingOrder : DataSet
    {
        public DataSetAccountCheckingOrder()
        {
            Tables.Add(new TypedDataTable("T_Balance_AccountCheckingOrder_Main"));
            Tables.Add(new TypedDataTable("T_Balance_AccountCheckingOrder_Details"));
            Tables.Add(new TypedDataTable("T_Balance_AccountCheckingOrder_ZGDetails"));
            Tables.Add(new TypedDataTable("T_Balance_AccountCheckingOrder_DBDetails"));
            Tables.Add(new TypedDataTable("T_BalanceCarValueAffirm"));
            // 代码逐行生成（NewRow + Rows.Add）
            Tables.Add(new TypedDataTable("T_BalanceCheckOffDetails")
                .AddColumns("FeeName", "Remark")
                .AddColumns(typeof(decimal), "FatherRowID", "CheckOffFee"));
        }

        /// <summary>
        /// The as cast makes each property return null if the named table has been removed or
        /// replaced by a table that is not a TypedDataTable.
        /// </summary>
        public TypedDataTable T_Balance_AccountCheckingOrder_Main
        {
            get { return Tables["T_Balance_AccountCheckingOrder_Main"] as TypedDataTable; }
        }

        public TypedDataTable T_Balance_AccountCheckingOrder_Details
        {
            get { return Tables["T_Balance_AccountCheckingOrder_Details"] as TypedDataTable; }
        }

        public TypedDataTable T_Balance_AccountCheckingOrder_ZGDetails
        {
            get { return Tables["T_Balance_AccountCheckingOrder_ZGDetails"] as TypedDataTable; }
        }

        public TypedDataTable T_Balance_AccountCheckingOrder_DBDetails
        {
            get { return Tables["T_Balance_AccountCheckingOrder_DBDetails"] as TypedDataTable; }
        }

        public TypedDataTable T_BalanceCarValueAffirm
        {
            get { return Tables["T_BalanceCarValueAffirm"] as TypedDataTable; }
        }

        public TypedDataTable T_BalanceCheckOffDetails
        {
            get { return Tables["T_BalanceCheckOffDetails"] as TypedDataTable; }
        }
    }
}
