/*
 * Declares one T_MeetClearing_Sum table with five text columns, fourteen decimal amounts and six
 * DateTime columns. Plain AddColumns sets no default, so an amount that is never assigned reads as
 * DBNull rather than 0. This layout is narrower than the table of the same name in
 * DataSetAttemperVehicleMain.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSet_MeetClearing_Sum : DataSet
    {
        public DataSet_MeetClearing_Sum()
        {
            // 由调用方逐行生成，声明保存过程绑定的全部列
            Tables.Add(new TypedDataTable("T_MeetClearing_Sum")
                .AddColumns("PaymentCompany", "BillOwner", "ResponsibleKnotFee", "CarNum", "CarType")
                .AddColumns(typeof(decimal), "RowID", "BusinessValue", "YingfaCommission", "Pension", "ShouldTaxValue",
                    "PersonalTax", "OtherValue", "ActualCommission", "MeetReimbursement", "ChargebackValue", "ActualReimbursement",
                    "PostsVotesAllValue", "ProvidedPostsNum", "EmptyPostsNum")
                .AddColumns(typeof(DateTime), "AttributionDate", "BillingDate", "ActualFreightDate", "ExpectedDate",
                    "BillCheckDate", "ACSingleDate"));
        }

        public TypedDataTable T_MeetClearing_Sum
        {
            get { return Tables["T_MeetClearing_Sum"] as TypedDataTable; }
        }
    }
}
