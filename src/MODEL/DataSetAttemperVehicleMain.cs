using System.Data;

namespace MODEL
{
    public class DataSetAttemperVehicleMain : DataSet
    {
        public DataSetAttemperVehicleMain()
        {
            Tables.Add(new TypedDataTable("T_attemperVehicleMain"));
            Tables.Add(new TypedDataTable("T_AttemBlanceBill"));
            Tables.Add(new TypedDataTable("T_AttemBlanceBillCheck"));
            Tables.Add(new TypedDataTable("T_Balance_CancelAfterCerification_CreditFeeDetails"));
            Tables.Add(new TypedDataTable("T_attemperDriverAnotherCharge"));
            Tables.Add(new TypedDataTable("T_attemperVehicleAdditiveCharge"));
            Tables.Add(new TypedDataTable("T_attemperVehicleUnusual"));
            Tables.Add(new TypedDataTable("T_BalanceCarValueAffirm"));
            Tables.Add(new TypedDataTable("T_BalanceCarValueAffirm_Details"));
            Tables.Add(new TypedDataTable("T_Balance_DeductCalculation"));
            Tables.Add(new TypedDataTable("T_BalanceReimburseCalculation"));
            Tables.Add(new TypedDataTable("T_MeetClearing_Sum"));
            Tables.Add(new TypedDataTable("T_Commission_Sum"));
        }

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

        public TypedDataTable T_MeetClearing_Sum
        {
            get { return Tables["T_MeetClearing_Sum"] as TypedDataTable; }
        }

        public TypedDataTable T_Commission_Sum
        {
            get { return Tables["T_Commission_Sum"] as TypedDataTable; }
        }
    }
}
