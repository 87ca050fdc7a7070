/*
 * Holds the tables for a vehicle dispatch record and its bills, checks, car-value affirmations,
 * deductions, reimbursements and summaries, with a property per table except T_MeetClearing_Sum
 * and T_Commission_Sum. T_attemperVehicleMain and four charge and credit-fee tables start empty of
 * columns. The remaining tables get fixed text, int, decimal and DateTime columns in the
 * constructor. Tables are added in a fixed order, so index positions in Tables follow that order.
 */
using System;
using System.Data;

namespace MODEL
{
    public class DataSetAttemperVehicleMain : DataSet
    {
        public DataSetAttemperVehicleMain()
        {
            Tables.Add(new TypedDataTable("T_attemperVehicleMain"));
            // 声明了列的表由调用方逐行生成（新增账单、审核记录、汇总、核确单）：列即保存过程绑定的列，类型与库表的列相同（Merge 时不冲突）；
            // 只由 Merge 查询结果填充的表不声明列
            Tables.Add(new TypedDataTable("T_AttemBlanceBill")
                .AddColumns("Bill_Code", "Bill_Year", "Bill_Month", "Bill_BalanceCustCode", "Bill_BalanceCust", "Bill_Settlement",
                    "Bill_Currency", "Bill_Invoic", "Bill_Remk", "WayB_Audit", "WayB_AuditingMan", "WayB_Check", "PrintType",
                    "OtherItmRemk", "Bill_Type", "Recorder", "SecondCarNumber", "ReclaimedRemark", "CommissionsRemark", "RecMoneyRemark")
                .AddColumns(typeof(decimal), "Bill_TransCharge", "Bill_TransAdditiveCharge", "Bill_TransUnusualCharge",
                    "Bill_DriverAnotherCharge", "Bill_DriverLoanCharge", "Bill_ManagerCharge", "Bill_Money", "Bill_Check_Money",
                    "OtherItmMoney", "OilCardMony", "GprsUseMony", "ManageMony", "OtherDeductedFee", "AccidentLendFee", "OtherLendFee",
                    "RecAppMoney", "AmerceMoney")
                .AddColumns(typeof(DateTime), "Bill_InvoicDate", "WayB_AuditingDate", "RecordDate"));
            // Chk_ID is int and Chk_Money is decimal, both without defaults, so a new row leaves
            // them DBNull until they are assigned.
            Tables.Add(new TypedDataTable("T_AttemBlanceBillCheck")
                .AddColumns("Chk_BillCode", "Chk_Remk", "Chk_OptCompany_Code", "Chk_OptCompany_Name", "Recorder")
                .AddColumns(typeof(int), "Chk_ID")
                .AddColumns(typeof(decimal), "Chk_Money")
                .AddColumns(typeof(DateTime), "Chk_Date", "RecordDate"));
            // These four tables start with no columns, so each takes its columns from the first
            // data merged into it.
            Tables.Add(new TypedDataTable("T_Balance_CancelAfterCerification_CreditFeeDetails"));
            Tables.Add(new TypedDataTable("T_attemperDriverAnotherCharge"));
            Tables.Add(new TypedDataTable("T_attemperVehicleAdditiveCharge"));
            Tables.Add(new TypedDataTable("T_attemperVehicleUnusual"));
            // No key, relation or constraint is declared on any table, so duplicate RowID values,
            // or FatherRowID values that match no RowID, are accepted.
            Tables.Add(new TypedDataTable("T_BalanceCarValueAffirm")
                .AddColumns("ResponsiblePerson", "FirstCarNumber", "SecondCarNumber", "CarType", "AccountCode")
                .AddColumns(typeof(decimal), "RowID", "PayCalculationNetAmount", "RealPayCalculationNetAmount", "CheckOffFee")
                .AddColumns(typeof(DateTime), "HaveDate"));
            // Plain AddColumns sets no default, so a fee column that is never assigned reads as
            // DBNull rather than 0 and needs a DBNull check before arithmetic.
            Tables.Add(new TypedDataTable("T_BalanceCarValueAffirm_Details")
                .AddColumns("DispatchingCode", "TransferPlaceName", "StartPlaceName", "EndPlaceName", "ReturnType")
                .AddColumns(typeof(decimal), "FatherRowID", "TransFee", "TollFee", "RealignFee", "NightFee", "OverweightFee",
                    "ShortFee", "OtherFee", "DriverAnotherCharge", "OperationTotalValue", "OtherTransFee", "RideLoanFee", "BalanceTransFee")
                .AddColumns(typeof(DateTime), "ComputeVehicleDate", "FinishDate"));
            // All eight columns here are decimal, and the four-column text-free layout continues
            // in the reimbursement table below.
            Tables.Add(new TypedDataTable("T_Balance_DeductCalculation")
                .AddColumns(typeof(decimal), "FatherRowID", "MonthOperationValue", "PayDeduct", "BalanceOutSocial",
                    "LeviableIncome", "PersonalIncome", "OtherPayFee", "RealPayDeduct"));
            Tables.Add(new TypedDataTable("T_BalanceReimburseCalculation")
                .AddColumns(typeof(decimal), "FatherRowID", "PayCalculationFee", "DriverDisbursementFee", "RideLoanFee",
                    "ConcurFee", "AccidentLoanFee", "OtherLoanFee", "PayCalculationNetAmount"));
            // Shares its name with the only table in DataSet_MeetClearing_Sum but declares more
            // columns, such as AccountCode, CarKind, Remark, DeductRemark and the amounts from
            // AdvanceFee to ManageMony, so the two layouts are not interchangeable.
            Tables.Add(new TypedDataTable("T_MeetClearing_Sum")
                .AddColumns("PaymentCompany", "BillOwner", "ResponsibleKnotFee", "CarNum", "CarType", "AccountCode", "CarKind",
                    "PrintType", "Remark", "DeductRemark")
                .AddColumns(typeof(decimal), "RowID", "BusinessValue", "YingfaCommission", "Pension", "ShouldTaxValue",
                    "PersonalTax", "OtherValue", "ActualCommission", "MeetReimbursement", "ChargebackValue", "ActualReimbursement",
                    "PostsVotesAllValue", "ProvidedPostsNum", "EmptyPostsNum", "AdvanceFee", "ChargebackValue_One", "OtherItmMoney",
                    "OilCardMony", "GprsUseMony", "ManageMony")
                .AddColumns(typeof(DateTime), "AttributionDate", "BillingDate", "ActualFreightDate", "ExpectedDate",
                    "BillCheckDate", "ACSingleDate"));
            // Has no property on this class, like T_MeetClearing_Sum, so it is reached as
            // Tables["T_Commission_Sum"].
            Tables.Add(new TypedDataTable("T_Commission_Sum")
                .AddColumns("PaymentCompany", "ResponsibleKnotFee", "CarNum", "CarType", "Notes", "AccountCode", "CarKind",
                    "AccountCarMaster")
                .AddColumns(typeof(decimal), "RowID", "YingfaCommission", "Pension", "PersonalTax", "ShouldTaxValue",
                    "ActualCommission", "OtherValue")
                .AddColumns(typeof(DateTime), "AttributionDate"));
        }

        /// <summary>
        /// Returns null through the as cast if the table was removed or swapped for a plain
        /// DataTable.
        /// </summary>
        public TypedDataTable T_attemperVehicleMain
        {
            get { return Tables["T_attemperVehicleMain"] as TypedDataTable; }
        }

        public TypedDataTable T_AttemBlanceBill
        {
            get { return Tables["T_AttemBlanceBill"] as TypedDataTable; }
        }

        public TypedDataTable T_AttemBlanceBillCheck
        {
            get { return Tables["T_AttemBlanceBillCheck"] as TypedDataTable; }
        }

        public TypedDataTable T_Balance_CancelAfterCerification_CreditFeeDetails
        {
            get { return Tables["T_Balance_CancelAfterCerification_CreditFeeDetails"] as TypedDataTable; }
        }

        public TypedDataTable T_attemperDriverAnotherCharge
        {
            get { return Tables["T_attemperDriverAnotherCharge"] as TypedDataTable; }
        }

        public TypedDataTable T_attemperVehicleAdditiveCharge
        {
            get { return Tables["T_attemperVehicleAdditiveCharge"] as TypedDataTable; }
        }

        public TypedDataTable T_attemperVehicleUnusual
        {
            get { return Tables["T_attemperVehicleUnusual"] as TypedDataTable; }
        }

        public TypedDataTable T_BalanceCarValueAffirm
        {
            get { return Tables["T_BalanceCarValueAffirm"] as TypedDataTable; }
        }

        public TypedDataTable T_BalanceCarValueAffirm_Details
        {
            get { return Tables["T_BalanceCarValueAffirm_Details"] as TypedDataTable; }
        }

        public TypedDataTable T_Balance_DeductCalculation
        {
            get { return Tables["T_Balance_DeductCalculation"] as TypedDataTable; }
        }

        public TypedDataTable T_BalanceReimburseCalculation
        {
            get { return Tables["T_BalanceReimburseCalculation"] as TypedDataTable; }
        }
    }
}
