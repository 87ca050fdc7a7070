-- 车主账单（挂靠车辆账单）: bills, check records, credit-fee confirmations, charges, summaries,
-- value confirmations and the lookups the bill jobs read (J5–J11).

CREATE TABLE T_AttemBlanceBill (
    Bill_Code varchar(20) NOT NULL PRIMARY KEY,
    Bill_Year varchar(4) NOT NULL,
    Bill_Month varchar(2) NOT NULL,
    Bill_BalanceCustCode varchar(50) NULL,
    Bill_BalanceCust varchar(200) NULL,
    Bill_Settlement varchar(50) NULL,
    Bill_TransCharge decimal(18,2) NULL,
    Bill_TransAdditiveCharge decimal(18,2) NULL,
    Bill_TransUnusualCharge decimal(18,2) NULL,
    Bill_DriverAnotherCharge decimal(18,2) NULL,
    Bill_DriverLoanCharge decimal(18,2) NULL,
    Bill_ManagerCharge decimal(18,2) NULL,
    Bill_Money decimal(18,2) NULL,
    Bill_Check_Money decimal(18,2) NULL,
    Bill_Currency varchar(20) NULL,
    Bill_Invoic varchar(50) NULL,
    Bill_InvoicDate datetime NULL,
    Bill_Remk varchar(500) NULL,
    WayB_Audit char(1) NULL,
    WayB_AuditingMan varchar(50) NULL,
    WayB_AuditingDate datetime NULL,
    WayB_Check char(1) NULL,
    PrintType varchar(20) NULL,
    OtherItmMoney decimal(18,2) NULL,
    OtherItmRemk varchar(500) NULL,
    Bill_Type char(1) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    SecondCarNumber varchar(20) NULL,
    OilCardMony decimal(18,2) NULL,
    GprsUseMony decimal(18,2) NULL,
    ManageMony decimal(18,2) NULL,
    OtherDeductedFee decimal(18,2) NULL,
    AccidentLendFee decimal(18,2) NULL,
    OtherLendFee decimal(18,2) NULL,
    ReclaimedRemark varchar(500) NULL,
    CommissionsRemark varchar(500) NULL,
    RecAppMoney decimal(18,2) NULL,
    AmerceMoney decimal(18,2) NULL,
    RecMoneyRemark varchar(500) NULL
)
GO

-- 调整账单：B 补退单，C 汇总单
CREATE TABLE T_AttemBlanceBill_ADJ (
    Bill_Code varchar(20) NOT NULL PRIMARY KEY,
    Bill_Year varchar(4) NOT NULL,
    Bill_Month varchar(2) NOT NULL,
    Bill_Type char(1) NULL,
    Bill_BalanceCustCode varchar(50) NULL,
    Bill_BalanceCust varchar(200) NULL,
    Bill_Money decimal(18,2) NULL,
    Bill_Currency varchar(20) NULL,
    Bill_Remk varchar(500) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL
)
GO

-- 账单查询视图（权限部分不读任何表：代码未按权限列过滤）
CREATE VIEW V_AttemBlanceBillPower
AS
SELECT Bill_Code, Bill_Year, Bill_Month, Bill_BalanceCustCode, Bill_BalanceCust, Bill_Settlement,
       Bill_TransCharge, Bill_TransAdditiveCharge, Bill_TransUnusualCharge, Bill_DriverAnotherCharge,
       Bill_DriverLoanCharge, Bill_ManagerCharge, Bill_Money, Bill_Check_Money, Bill_Currency, Bill_Invoic,
       Bill_InvoicDate, Bill_Remk, WayB_Audit, WayB_AuditingMan, WayB_AuditingDate, WayB_Check, PrintType,
       OtherItmMoney, OtherItmRemk, Bill_Type, Recorder, RecordDate, SecondCarNumber, OilCardMony, GprsUseMony,
       ManageMony, OtherDeductedFee, AccidentLendFee, OtherLendFee, ReclaimedRemark, CommissionsRemark,
       RecAppMoney, AmerceMoney, RecMoneyRemark
FROM T_AttemBlanceBill
GO

CREATE TABLE T_AttemBlanceBillCheck (
    Chk_BillCode varchar(20) NOT NULL,
    Chk_ID int NOT NULL,
    Chk_Date datetime NULL,
    Chk_Money decimal(18,2) NULL,
    Chk_Remk varchar(500) NULL,
    Chk_OptCompany_Code varchar(50) NULL,
    Chk_OptCompany_Name varchar(200) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    PRIMARY KEY (Chk_BillCode, Chk_ID)
)
GO

-- 管理费核销确认单（每车每月一张）及其明细
CREATE TABLE T_Balance_CancelAfterCerification_CreditFee (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CarNumber varchar(20) NOT NULL,
    SecondCarNumber varchar(20) NULL,
    TermDate datetime NOT NULL,
    Remark varchar(500) NULL
)
GO

CREATE TABLE T_Balance_CancelAfterCerification_CreditFeeDetails (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FartherRowID decimal(18,0) NOT NULL,
    Subject_Code varchar(50) NULL,
    Subject_Name varchar(100) NULL,
    Price decimal(18,2) NULL,
    Remark varchar(500) NULL,
    BillRate decimal(18,4) NULL,
    BillCurrecy varchar(20) NULL,
    BillCharge decimal(18,2) NULL
)
GO

-- 管理费明细（账单上的扣款项）
CREATE VIEW V_CreditFeeDetails
AS
SELECT d.RowID, d.FartherRowID, h.CarNumber, h.SecondCarNumber, h.TermDate, d.Subject_Code,
       ISNULL(s.Subject_Name, d.Subject_Name) AS Subject_Name, d.Price, d.Remark, d.BillRate, d.BillCurrecy, d.BillCharge
FROM T_Balance_CancelAfterCerification_CreditFeeDetails d
INNER JOIN T_Balance_CancelAfterCerification_CreditFee h ON d.FartherRowID = h.RowID
LEFT OUTER JOIN T_baseBalanceSubject_Info s ON d.Subject_Code = s.Subject_Code
GO

-- 司机本人其他费用、车辆附加费、异常情况（按派车单）
CREATE TABLE T_attemperDriverAnotherCharge (
    AttemperVehicleCode varchar(20) NOT NULL,
    Seq int NOT NULL,
    ChargeName varchar(100) NULL,
    Charge decimal(18,2) NULL,
    Currency varchar(20) NULL,
    BillRate decimal(18,4) NULL,
    BillCurrecy varchar(20) NULL,
    BillCharge decimal(18,2) NULL,
    Remark varchar(500) NULL,
    PRIMARY KEY (AttemperVehicleCode, Seq)
)
GO

CREATE TABLE T_attemperVehicleAdditiveCharge (
    AttemperVehicleCode varchar(20) NOT NULL,
    Seq int NOT NULL,
    ChargeName varchar(100) NULL,
    Charge decimal(18,2) NULL,
    Currency varchar(20) NULL,
    BillRate decimal(18,4) NULL,
    BillCurrecy varchar(20) NULL,
    Remark varchar(500) NULL,
    PRIMARY KEY (AttemperVehicleCode, Seq)
)
GO

CREATE TABLE T_attemperVehicleUnusual (
    AttemperVehicleCode varchar(20) NOT NULL,
    Seq int NOT NULL,
    UnusualReason varchar(200) NULL,
    Charge decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    PRIMARY KEY (AttemperVehicleCode, Seq)
)
GO

-- 交接费汇总、佣金汇总（AccountCode = 账单号）
CREATE TABLE T_MeetClearing_Sum (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PaymentCompany varchar(200) NULL,
    BillOwner varchar(50) NULL,
    ResponsibleKnotFee varchar(50) NULL,
    CarNum varchar(20) NULL,
    CarType varchar(50) NULL,
    AttributionDate datetime NULL,
    BusinessValue decimal(18,2) NULL,
    YingfaCommission decimal(18,2) NULL,
    Pension decimal(18,2) NULL,
    ShouldTaxValue decimal(18,2) NULL,
    PersonalTax decimal(18,2) NULL,
    OtherValue decimal(18,2) NULL,
    ActualCommission decimal(18,2) NULL,
    MeetReimbursement decimal(18,2) NULL,
    ChargebackValue decimal(18,2) NULL,
    ActualReimbursement decimal(18,2) NULL,
    BillingDate datetime NULL,
    ActualFreightDate datetime NULL,
    ExpectedDate datetime NULL,
    PostsVotesAllValue decimal(18,2) NULL,
    ProvidedPostsNum decimal(18,0) NULL,
    EmptyPostsNum decimal(18,0) NULL,
    BillCheckDate datetime NULL,
    ACSingleDate datetime NULL,
    AccountCode varchar(20) NULL,
    CarKind varchar(50) NULL,
    AdvanceFee decimal(18,2) NULL,
    ChargebackValue_One decimal(18,2) NULL,
    PrintType varchar(20) NULL,
    Remark varchar(500) NULL,
    DeductRemark varchar(500) NULL,
    OtherItmMoney decimal(18,2) NULL,
    OilCardMony decimal(18,2) NULL,
    GprsUseMony decimal(18,2) NULL,
    ManageMony decimal(18,2) NULL
)
GO

CREATE TABLE T_Commission_Sum (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PaymentCompany varchar(200) NULL,
    ResponsibleKnotFee varchar(50) NULL,
    CarNum varchar(20) NULL,
    CarType varchar(50) NULL,
    AttributionDate datetime NULL,
    YingfaCommission decimal(18,2) NULL,
    Pension decimal(18,2) NULL,
    PersonalTax decimal(18,2) NULL,
    ShouldTaxValue decimal(18,2) NULL,
    ActualCommission decimal(18,2) NULL,
    OtherValue decimal(18,2) NULL,
    Notes varchar(500) NULL,
    AccountCode varchar(20) NULL,
    CarKind varchar(50) NULL,
    AccountCarMaster varchar(50) NULL
)
GO

-- 车辆行驶费用核确单及其明细、扣款计算、报销计算（FatherRowID = 核确单 RowID）
CREATE TABLE T_BalanceCarValueAffirm (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ResponsiblePerson varchar(50) NULL,
    FirstCarNumber varchar(20) NULL,
    SecondCarNumber varchar(20) NULL,
    CarType varchar(50) NULL,
    HaveDate datetime NULL,
    PayCalculationNetAmount decimal(18,2) NULL,
    RealPayCalculationNetAmount decimal(18,2) NULL,
    CheckOffFee decimal(18,2) NULL,
    AccountCode varchar(20) NULL
)
GO

CREATE TABLE T_BalanceCarValueAffirm_Details (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    DispatchingCode varchar(20) NULL,
    ComputeVehicleDate datetime NULL,
    TransferPlaceName varchar(100) NULL,
    StartPlaceName varchar(100) NULL,
    EndPlaceName varchar(100) NULL,
    FinishDate datetime NULL,
    ReturnType varchar(50) NULL,
    TransFee decimal(18,2) NULL,
    TollFee decimal(18,2) NULL,
    RealignFee decimal(18,2) NULL,
    NightFee decimal(18,2) NULL,
    OverweightFee decimal(18,2) NULL,
    ShortFee decimal(18,2) NULL,
    OtherFee decimal(18,2) NULL,
    DriverAnotherCharge decimal(18,2) NULL,
    OperationTotalValue decimal(18,2) NULL,
    OtherTransFee decimal(18,2) NULL,
    RideLoanFee decimal(18,2) NULL,
    BalanceTransFee decimal(18,2) NULL
)
GO

CREATE TABLE T_Balance_DeductCalculation (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    MonthOperationValue decimal(18,2) NULL,
    PayDeduct decimal(18,2) NULL,
    BalanceOutSocial decimal(18,2) NULL,
    LeviableIncome decimal(18,2) NULL,
    PersonalIncome decimal(18,2) NULL,
    OtherPayFee decimal(18,2) NULL,
    RealPayDeduct decimal(18,2) NULL
)
GO

CREATE TABLE T_BalanceReimburseCalculation (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    PayCalculationFee decimal(18,2) NULL,
    DriverDisbursementFee decimal(18,2) NULL,
    RideLoanFee decimal(18,2) NULL,
    ConcurFee decimal(18,2) NULL,
    AccidentLoanFee decimal(18,2) NULL,
    OtherLoanFee decimal(18,2) NULL,
    PayCalculationNetAmount decimal(18,2) NULL
)
GO

CREATE VIEW V_BalanceReimburseCalculation
AS
SELECT r.RowID, r.FatherRowID, a.AccountCode, a.FirstCarNumber, a.HaveDate, r.PayCalculationFee,
       r.DriverDisbursementFee, r.RideLoanFee, r.ConcurFee, r.AccidentLoanFee, r.OtherLoanFee, r.PayCalculationNetAmount
FROM T_BalanceReimburseCalculation r
INNER JOIN T_BalanceCarValueAffirm a ON r.FatherRowID = a.RowID
GO

-- 结算类型、表单与结算类型关系、结算类型下的科目（表单 082700 的扣款科目）
CREATE TABLE T_sysBalanceType (
    SysBalanceType varchar(50) NOT NULL PRIMARY KEY,
    SysBalanceTypeName varchar(100) NULL
)
GO

CREATE TABLE T_sysFormAndBalanceTypeRelation (
    Form_Code varchar(6) NOT NULL,
    Form_Name varchar(100) NULL,
    SysBalanceType varchar(50) NOT NULL,
    PRIMARY KEY (Form_Code, SysBalanceType)
)
GO

CREATE TABLE T_baseBalanceSubject_Type (
    SysBalanceType varchar(50) NOT NULL,
    Subject_Id int NOT NULL,
    PRIMARY KEY (SysBalanceType, Subject_Id)
)
GO

-- 个人所得税税率表（级距：LowerLimit < 收入 <= UpperLimit，UpperLimit 为空表示以上）
CREATE TABLE T_basePersonalIncomeTax (
    Grade int NOT NULL PRIMARY KEY,
    LowerLimit decimal(18,2) NOT NULL,
    UpperLimit decimal(18,2) NULL,
    TaxRate decimal(18,4) NOT NULL,
    QuickDeduction decimal(18,2) NOT NULL
)
GO

-- 查找个税
CREATE PROCEDURE P_SelcetPersonalIncomeTax
    @IncomeWithoutTax decimal(18,2)
AS
SELECT TOP 1 Grade, LowerLimit, UpperLimit, TaxRate, QuickDeduction,
       CAST(@IncomeWithoutTax * TaxRate - QuickDeduction AS decimal(18,2)) AS PersonalTax
FROM T_basePersonalIncomeTax
WHERE LowerLimit < @IncomeWithoutTax AND (UpperLimit IS NULL OR UpperLimit >= @IncomeWithoutTax)
ORDER BY LowerLimit DESC
GO

-- 提前付款登记簿：配板日期、起运日期、指定到车日期
CREATE PROCEDURE P_UpdateMeetClearing_Sum_Date
    @RowID varchar(20),
    @BillingDate datetime,
    @ActualFreightDate datetime,
    @ExpectedDate datetime
AS
UPDATE T_MeetClearing_Sum
SET BillingDate = @BillingDate, ActualFreightDate = @ActualFreightDate, ExpectedDate = @ExpectedDate
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_MeetClearing_Sum_ADD
    @PaymentCompany varchar(200), @BillOwner varchar(50), @ResponsibleKnotFee varchar(50), @CarNum varchar(20),
    @CarType varchar(50), @AttributionDate datetime, @BusinessValue decimal(18,2), @YingfaCommission decimal(18,2),
    @Pension decimal(18,2), @ShouldTaxValue decimal(18,2), @PersonalTax decimal(18,2), @OtherValue decimal(18,2),
    @ActualCommission decimal(18,2), @MeetReimbursement decimal(18,2), @ChargebackValue decimal(18,2),
    @ActualReimbursement decimal(18,2), @BillingDate datetime, @ActualFreightDate datetime, @ExpectedDate datetime,
    @PostsVotesAllValue decimal(18,2), @ProvidedPostsNum decimal(18,0), @EmptyPostsNum decimal(18,0),
    @BillCheckDate datetime, @ACSingleDate datetime
AS
INSERT INTO T_MeetClearing_Sum (PaymentCompany, BillOwner, ResponsibleKnotFee, CarNum, CarType, AttributionDate,
    BusinessValue, YingfaCommission, Pension, ShouldTaxValue, PersonalTax, OtherValue, ActualCommission,
    MeetReimbursement, ChargebackValue, ActualReimbursement, BillingDate, ActualFreightDate, ExpectedDate,
    PostsVotesAllValue, ProvidedPostsNum, EmptyPostsNum, BillCheckDate, ACSingleDate)
VALUES (@PaymentCompany, @BillOwner, @ResponsibleKnotFee, @CarNum, @CarType, @AttributionDate,
    @BusinessValue, @YingfaCommission, @Pension, @ShouldTaxValue, @PersonalTax, @OtherValue, @ActualCommission,
    @MeetReimbursement, @ChargebackValue, @ActualReimbursement, @BillingDate, @ActualFreightDate, @ExpectedDate,
    @PostsVotesAllValue, @ProvidedPostsNum, @EmptyPostsNum, @BillCheckDate, @ACSingleDate)
GO

CREATE PROCEDURE P_MeetClearing_Sum_Update
    @PaymentCompany varchar(200), @RowID decimal(18,0), @BillOwner varchar(50), @ResponsibleKnotFee varchar(50),
    @CarNum varchar(20), @CarType varchar(50), @AttributionDate datetime, @BusinessValue decimal(18,2),
    @YingfaCommission decimal(18,2), @Pension decimal(18,2), @ShouldTaxValue decimal(18,2), @PersonalTax decimal(18,2),
    @OtherValue decimal(18,2), @ActualCommission decimal(18,2), @MeetReimbursement decimal(18,2),
    @ChargebackValue decimal(18,2), @ActualReimbursement decimal(18,2), @BillingDate datetime,
    @ActualFreightDate datetime, @ExpectedDate datetime, @PostsVotesAllValue decimal(18,2),
    @ProvidedPostsNum decimal(18,0), @EmptyPostsNum decimal(18,0), @BillCheckDate datetime, @ACSingleDate datetime
AS
UPDATE T_MeetClearing_Sum
SET PaymentCompany = @PaymentCompany, BillOwner = @BillOwner, ResponsibleKnotFee = @ResponsibleKnotFee,
    CarNum = @CarNum, CarType = @CarType, AttributionDate = @AttributionDate, BusinessValue = @BusinessValue,
    YingfaCommission = @YingfaCommission, Pension = @Pension, ShouldTaxValue = @ShouldTaxValue,
    PersonalTax = @PersonalTax, OtherValue = @OtherValue, ActualCommission = @ActualCommission,
    MeetReimbursement = @MeetReimbursement, ChargebackValue = @ChargebackValue,
    ActualReimbursement = @ActualReimbursement, BillingDate = @BillingDate, ActualFreightDate = @ActualFreightDate,
    ExpectedDate = @ExpectedDate, PostsVotesAllValue = @PostsVotesAllValue, ProvidedPostsNum = @ProvidedPostsNum,
    EmptyPostsNum = @EmptyPostsNum, BillCheckDate = @BillCheckDate, ACSingleDate = @ACSingleDate
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_MeetClearing_Sum_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_MeetClearing_Sum WHERE RowID = @RowID
GO

-- 账单：账单号 = ZD + 年 + 月 + 4 位流水号
CREATE PROCEDURE P_AttemBlanceBill_ADD
    @Bill_Code varchar(20) OUTPUT,
    @Bill_Year varchar(4), @Bill_Month varchar(2), @Bill_BalanceCustCode varchar(50), @Bill_BalanceCust varchar(200),
    @Bill_Settlement varchar(50), @Bill_TransCharge decimal(18,2), @Bill_TransAdditiveCharge decimal(18,2),
    @Bill_TransUnusualCharge decimal(18,2), @Bill_DriverAnotherCharge decimal(18,2),
    @Bill_DriverLoanCharge decimal(18,2), @Bill_ManagerCharge decimal(18,2), @Bill_Money decimal(18,2),
    @Bill_Check_Money decimal(18,2), @Bill_Currency varchar(20), @Bill_Invoic varchar(50), @Bill_InvoicDate datetime,
    @Bill_Remk varchar(500), @WayB_Audit char(1), @WayB_AuditingMan varchar(50), @WayB_AuditingDate datetime,
    @WayB_Check char(1), @PrintType varchar(20), @OtherItmMoney decimal(18,2), @OtherItmRemk varchar(500),
    @Bill_Type char(1), @Recorder varchar(50), @RecordDate datetime, @SecondCarNumber varchar(20),
    @OilCardMony decimal(18,2), @GprsUseMony decimal(18,2), @ManageMony decimal(18,2)
AS
DECLARE @Prefix varchar(10)
DECLARE @Last varchar(20)
SET @Prefix = 'ZD' + @Bill_Year + RIGHT('0' + @Bill_Month, 2)
SELECT @Last = MAX(Bill_Code) FROM T_AttemBlanceBill WHERE Bill_Code LIKE @Prefix + '%'
SET @Bill_Code = @Prefix + RIGHT('0000' + CAST(ISNULL(CAST(RIGHT(@Last, 4) AS int), 0) + 1 AS varchar(10)), 4)
INSERT INTO T_AttemBlanceBill (Bill_Code, Bill_Year, Bill_Month, Bill_BalanceCustCode, Bill_BalanceCust,
    Bill_Settlement, Bill_TransCharge, Bill_TransAdditiveCharge, Bill_TransUnusualCharge, Bill_DriverAnotherCharge,
    Bill_DriverLoanCharge, Bill_ManagerCharge, Bill_Money, Bill_Check_Money, Bill_Currency, Bill_Invoic,
    Bill_InvoicDate, Bill_Remk, WayB_Audit, WayB_AuditingMan, WayB_AuditingDate, WayB_Check, PrintType,
    OtherItmMoney, OtherItmRemk, Bill_Type, Recorder, RecordDate, SecondCarNumber, OilCardMony, GprsUseMony, ManageMony)
VALUES (@Bill_Code, @Bill_Year, @Bill_Month, @Bill_BalanceCustCode, @Bill_BalanceCust,
    @Bill_Settlement, @Bill_TransCharge, @Bill_TransAdditiveCharge, @Bill_TransUnusualCharge, @Bill_DriverAnotherCharge,
    @Bill_DriverLoanCharge, @Bill_ManagerCharge, @Bill_Money, @Bill_Check_Money, @Bill_Currency, @Bill_Invoic,
    @Bill_InvoicDate, @Bill_Remk, @WayB_Audit, @WayB_AuditingMan, @WayB_AuditingDate, @WayB_Check, @PrintType,
    @OtherItmMoney, @OtherItmRemk, @Bill_Type, @Recorder, @RecordDate, @SecondCarNumber, @OilCardMony, @GprsUseMony, @ManageMony)
GO

CREATE PROCEDURE P_AttemBlanceBill_Update
    @Bill_Code varchar(20), @Bill_Year varchar(4), @Bill_Month varchar(2), @Bill_BalanceCustCode varchar(50),
    @Bill_BalanceCust varchar(200), @Bill_Settlement varchar(50), @Bill_TransCharge decimal(18,2),
    @Bill_TransAdditiveCharge decimal(18,2), @Bill_TransUnusualCharge decimal(18,2),
    @Bill_DriverAnotherCharge decimal(18,2), @Bill_DriverLoanCharge decimal(18,2), @Bill_ManagerCharge decimal(18,2),
    @Bill_Money decimal(18,2), @Bill_Check_Money decimal(18,2), @Bill_Currency varchar(20), @Bill_Invoic varchar(50),
    @Bill_InvoicDate datetime, @Bill_Remk varchar(500), @WayB_Audit char(1), @WayB_AuditingMan varchar(50),
    @WayB_AuditingDate datetime, @WayB_Check char(1), @OtherDeductedFee decimal(18,2), @AccidentLendFee decimal(18,2),
    @OtherLendFee decimal(18,2), @ReclaimedRemark varchar(500), @CommissionsRemark varchar(500),
    @RecAppMoney decimal(18,2), @AmerceMoney decimal(18,2), @RecMoneyRemark varchar(500), @OtherItmMoney decimal(18,2),
    @OtherItmRemk varchar(500), @Recorder varchar(50), @RecordDate datetime, @SecondCarNumber varchar(20),
    @OilCardMony decimal(18,2), @GprsUseMony decimal(18,2), @ManageMony decimal(18,2)
AS
UPDATE T_AttemBlanceBill
SET Bill_Year = @Bill_Year, Bill_Month = @Bill_Month, Bill_BalanceCustCode = @Bill_BalanceCustCode,
    Bill_BalanceCust = @Bill_BalanceCust, Bill_Settlement = @Bill_Settlement, Bill_TransCharge = @Bill_TransCharge,
    Bill_TransAdditiveCharge = @Bill_TransAdditiveCharge, Bill_TransUnusualCharge = @Bill_TransUnusualCharge,
    Bill_DriverAnotherCharge = @Bill_DriverAnotherCharge, Bill_DriverLoanCharge = @Bill_DriverLoanCharge,
    Bill_ManagerCharge = @Bill_ManagerCharge, Bill_Money = @Bill_Money, Bill_Check_Money = @Bill_Check_Money,
    Bill_Currency = @Bill_Currency, Bill_Invoic = @Bill_Invoic, Bill_InvoicDate = @Bill_InvoicDate,
    Bill_Remk = @Bill_Remk, WayB_Audit = @WayB_Audit, WayB_AuditingMan = @WayB_AuditingMan,
    WayB_AuditingDate = @WayB_AuditingDate, WayB_Check = @WayB_Check, OtherDeductedFee = @OtherDeductedFee,
    AccidentLendFee = @AccidentLendFee, OtherLendFee = @OtherLendFee, ReclaimedRemark = @ReclaimedRemark,
    CommissionsRemark = @CommissionsRemark, RecAppMoney = @RecAppMoney, AmerceMoney = @AmerceMoney,
    RecMoneyRemark = @RecMoneyRemark, OtherItmMoney = @OtherItmMoney, OtherItmRemk = @OtherItmRemk,
    Recorder = @Recorder, RecordDate = @RecordDate, SecondCarNumber = @SecondCarNumber,
    OilCardMony = @OilCardMony, GprsUseMony = @GprsUseMony, ManageMony = @ManageMony
WHERE Bill_Code = @Bill_Code
GO

CREATE PROCEDURE P_AttemBlanceBill_Delete
    @Bill_Code varchar(20)
AS
DELETE FROM T_AttemBlanceBill WHERE Bill_Code = @Bill_Code
GO

CREATE PROCEDURE P_AttemBlanceBillCheck_ADD
    @Chk_BillCode varchar(20), @Chk_ID int, @Chk_Date datetime, @Chk_Money decimal(18,2), @Chk_Remk varchar(500),
    @Chk_OptCompany_Code varchar(50), @Chk_OptCompany_Name varchar(200), @Recorder varchar(50), @RecordDate datetime
AS
INSERT INTO T_AttemBlanceBillCheck (Chk_BillCode, Chk_ID, Chk_Date, Chk_Money, Chk_Remk, Chk_OptCompany_Code,
    Chk_OptCompany_Name, Recorder, RecordDate)
VALUES (@Chk_BillCode, @Chk_ID, @Chk_Date, @Chk_Money, @Chk_Remk, @Chk_OptCompany_Code,
    @Chk_OptCompany_Name, @Recorder, @RecordDate)
GO

CREATE PROCEDURE P_AttemBlanceBillCheck_Update
    @Chk_BillCode varchar(20), @Chk_ID int, @Chk_Date datetime, @Chk_Money decimal(18,2), @Chk_Remk varchar(500),
    @Chk_OptCompany_Code varchar(50), @Chk_OptCompany_Name varchar(200), @Recorder varchar(50), @RecordDate datetime
AS
UPDATE T_AttemBlanceBillCheck
SET Chk_Date = @Chk_Date, Chk_Money = @Chk_Money, Chk_Remk = @Chk_Remk, Chk_OptCompany_Code = @Chk_OptCompany_Code,
    Chk_OptCompany_Name = @Chk_OptCompany_Name, Recorder = @Recorder, RecordDate = @RecordDate
WHERE Chk_BillCode = @Chk_BillCode AND Chk_ID = @Chk_ID
GO

CREATE PROCEDURE P_AttemBlanceBillCheck_Delete
    @Chk_BillCode varchar(20), @Chk_ID int
AS
DELETE FROM T_AttemBlanceBillCheck WHERE Chk_BillCode = @Chk_BillCode AND Chk_ID = @Chk_ID
GO

-- 账单保存时回写派车单、管理费明细、司机费用、附加费
CREATE PROCEDURE P_subAttemperVehicleMain_Update
    @AttemperVehicleCode varchar(20), @WayB_AccountFlag char(1), @WayB_AccountDate datetime,
    @WayB_AccountMan varchar(50), @WayB_AccountNo varchar(20), @BillCurrecy varchar(20), @BillCharge decimal(18,2),
    @DriverLoanRate decimal(18,4), @OutputValue decimal(18,2), @BillRate decimal(18,4)
AS
UPDATE T_attemperVehicleMain
SET WayB_AccountFlag = @WayB_AccountFlag, WayB_AccountDate = @WayB_AccountDate, WayB_AccountMan = @WayB_AccountMan,
    WayB_AccountNo = @WayB_AccountNo, BillCurrecy = @BillCurrecy, BillCharge = @BillCharge,
    DriverLoanRate = @DriverLoanRate, OutputValue = @OutputValue, BillRate = @BillRate
WHERE AttemperVehicleCode = @AttemperVehicleCode
GO

CREATE PROCEDURE P_SubBalance_CancelAfterCerification_CreditFeeDetails_Update
    @RowID decimal(18,0), @BillRate decimal(18,4), @BillCurrecy varchar(20), @BillCharge decimal(18,2)
AS
UPDATE T_Balance_CancelAfterCerification_CreditFeeDetails
SET BillRate = @BillRate, BillCurrecy = @BillCurrecy, BillCharge = @BillCharge
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_subAttemperDriverAnotherCharge_Update
    @AttemperVehicleCode varchar(20), @Seq int, @BillRate decimal(18,4), @BillCurrecy varchar(20), @BillCharge decimal(18,2)
AS
UPDATE T_attemperDriverAnotherCharge
SET BillRate = @BillRate, BillCurrecy = @BillCurrecy, BillCharge = @BillCharge
WHERE AttemperVehicleCode = @AttemperVehicleCode AND Seq = @Seq
GO

CREATE PROCEDURE P_subAttemperVehicleAdditiveCharge_Update
    @AttemperVehicleCode varchar(20), @Seq int, @BillRate decimal(18,4), @BillCurrecy varchar(20)
AS
UPDATE T_attemperVehicleAdditiveCharge
SET BillRate = @BillRate, BillCurrecy = @BillCurrecy
WHERE AttemperVehicleCode = @AttemperVehicleCode AND Seq = @Seq
GO

CREATE PROCEDURE P_subMeetClearing_Sum_ADD
    @PaymentCompany varchar(200), @BillOwner varchar(50), @ResponsibleKnotFee varchar(50), @CarNum varchar(20),
    @CarType varchar(50), @AttributionDate datetime, @BusinessValue decimal(18,2), @YingfaCommission decimal(18,2),
    @Pension decimal(18,2), @ShouldTaxValue decimal(18,2), @PersonalTax decimal(18,2), @OtherValue decimal(18,2),
    @ActualCommission decimal(18,2), @MeetReimbursement decimal(18,2), @ChargebackValue decimal(18,2),
    @ActualReimbursement decimal(18,2), @BillingDate datetime, @ActualFreightDate datetime, @ExpectedDate datetime,
    @PostsVotesAllValue decimal(18,2), @ProvidedPostsNum decimal(18,0), @EmptyPostsNum decimal(18,0),
    @BillCheckDate datetime, @ACSingleDate datetime, @AccountCode varchar(20), @CarKind varchar(50),
    @AdvanceFee decimal(18,2), @ChargebackValue_One decimal(18,2), @PrintType varchar(20), @Remark varchar(500),
    @DeductRemark varchar(500), @OtherItmMoney decimal(18,2), @OilCardMony decimal(18,2), @GprsUseMony decimal(18,2),
    @ManageMony decimal(18,2)
AS
INSERT INTO T_MeetClearing_Sum (PaymentCompany, BillOwner, ResponsibleKnotFee, CarNum, CarType, AttributionDate,
    BusinessValue, YingfaCommission, Pension, ShouldTaxValue, PersonalTax, OtherValue, ActualCommission,
    MeetReimbursement, ChargebackValue, ActualReimbursement, BillingDate, ActualFreightDate, ExpectedDate,
    PostsVotesAllValue, ProvidedPostsNum, EmptyPostsNum, BillCheckDate, ACSingleDate, AccountCode, CarKind,
    AdvanceFee, ChargebackValue_One, PrintType, Remark, DeductRemark, OtherItmMoney, OilCardMony, GprsUseMony, ManageMony)
VALUES (@PaymentCompany, @BillOwner, @ResponsibleKnotFee, @CarNum, @CarType, @AttributionDate,
    @BusinessValue, @YingfaCommission, @Pension, @ShouldTaxValue, @PersonalTax, @OtherValue, @ActualCommission,
    @MeetReimbursement, @ChargebackValue, @ActualReimbursement, @BillingDate, @ActualFreightDate, @ExpectedDate,
    @PostsVotesAllValue, @ProvidedPostsNum, @EmptyPostsNum, @BillCheckDate, @ACSingleDate, @AccountCode, @CarKind,
    @AdvanceFee, @ChargebackValue_One, @PrintType, @Remark, @DeductRemark, @OtherItmMoney, @OilCardMony, @GprsUseMony, @ManageMony)
GO

CREATE PROCEDURE P_subMeetClearing_Sum_Update
    @PaymentCompany varchar(200), @RowID decimal(18,0), @BillOwner varchar(50), @ResponsibleKnotFee varchar(50),
    @CarNum varchar(20), @CarType varchar(50), @AttributionDate datetime, @BusinessValue decimal(18,2),
    @YingfaCommission decimal(18,2), @Pension decimal(18,2), @ShouldTaxValue decimal(18,2), @PersonalTax decimal(18,2),
    @OtherValue decimal(18,2), @ActualCommission decimal(18,2), @MeetReimbursement decimal(18,2),
    @ChargebackValue decimal(18,2), @ActualReimbursement decimal(18,2), @BillingDate datetime,
    @ActualFreightDate datetime, @ExpectedDate datetime, @PostsVotesAllValue decimal(18,2),
    @ProvidedPostsNum decimal(18,0), @EmptyPostsNum decimal(18,0), @BillCheckDate datetime, @ACSingleDate datetime,
    @AccountCode varchar(20), @CarKind varchar(50), @AdvanceFee decimal(18,2), @ChargebackValue_One decimal(18,2),
    @PrintType varchar(20), @Remark varchar(500), @DeductRemark varchar(500), @OtherItmMoney decimal(18,2),
    @OilCardMony decimal(18,2), @GprsUseMony decimal(18,2), @ManageMony decimal(18,2)
AS
UPDATE T_MeetClearing_Sum
SET PaymentCompany = @PaymentCompany, BillOwner = @BillOwner, ResponsibleKnotFee = @ResponsibleKnotFee,
    CarNum = @CarNum, CarType = @CarType, AttributionDate = @AttributionDate, BusinessValue = @BusinessValue,
    YingfaCommission = @YingfaCommission, Pension = @Pension, ShouldTaxValue = @ShouldTaxValue,
    PersonalTax = @PersonalTax, OtherValue = @OtherValue, ActualCommission = @ActualCommission,
    MeetReimbursement = @MeetReimbursement, ChargebackValue = @ChargebackValue,
    ActualReimbursement = @ActualReimbursement, BillingDate = @BillingDate, ActualFreightDate = @ActualFreightDate,
    ExpectedDate = @ExpectedDate, PostsVotesAllValue = @PostsVotesAllValue, ProvidedPostsNum = @ProvidedPostsNum,
    EmptyPostsNum = @EmptyPostsNum, BillCheckDate = @BillCheckDate, ACSingleDate = @ACSingleDate,
    AccountCode = @AccountCode, CarKind = @CarKind, AdvanceFee = @AdvanceFee, ChargebackValue_One = @ChargebackValue_One,
    PrintType = @PrintType, Remark = @Remark, DeductRemark = @DeductRemark, OtherItmMoney = @OtherItmMoney,
    OilCardMony = @OilCardMony, GprsUseMony = @GprsUseMony, ManageMony = @ManageMony
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_subMeetClearing_Sum_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_MeetClearing_Sum WHERE RowID = @RowID
GO

CREATE PROCEDURE P_subCommission_Sum_ADD
    @PaymentCompany varchar(200), @ResponsibleKnotFee varchar(50), @CarNum varchar(20), @CarType varchar(50),
    @AttributionDate datetime, @YingfaCommission decimal(18,2), @Pension decimal(18,2), @PersonalTax decimal(18,2),
    @ShouldTaxValue decimal(18,2), @ActualCommission decimal(18,2), @OtherValue decimal(18,2), @Notes varchar(500),
    @AccountCode varchar(20), @CarKind varchar(50), @AccountCarMaster varchar(50)
AS
INSERT INTO T_Commission_Sum (PaymentCompany, ResponsibleKnotFee, CarNum, CarType, AttributionDate, YingfaCommission,
    Pension, PersonalTax, ShouldTaxValue, ActualCommission, OtherValue, Notes, AccountCode, CarKind, AccountCarMaster)
VALUES (@PaymentCompany, @ResponsibleKnotFee, @CarNum, @CarType, @AttributionDate, @YingfaCommission,
    @Pension, @PersonalTax, @ShouldTaxValue, @ActualCommission, @OtherValue, @Notes, @AccountCode, @CarKind, @AccountCarMaster)
GO

CREATE PROCEDURE P_subCommission_Sum_Update
    @RowID decimal(18,0), @PaymentCompany varchar(200), @ResponsibleKnotFee varchar(50), @CarNum varchar(20),
    @CarType varchar(50), @AttributionDate datetime, @YingfaCommission decimal(18,2), @Pension decimal(18,2),
    @PersonalTax decimal(18,2), @ShouldTaxValue decimal(18,2), @ActualCommission decimal(18,2),
    @OtherValue decimal(18,2), @Notes varchar(500), @AccountCode varchar(20), @CarKind varchar(50),
    @AccountCarMaster varchar(50)
AS
UPDATE T_Commission_Sum
SET PaymentCompany = @PaymentCompany, ResponsibleKnotFee = @ResponsibleKnotFee, CarNum = @CarNum, CarType = @CarType,
    AttributionDate = @AttributionDate, YingfaCommission = @YingfaCommission, Pension = @Pension,
    PersonalTax = @PersonalTax, ShouldTaxValue = @ShouldTaxValue, ActualCommission = @ActualCommission,
    OtherValue = @OtherValue, Notes = @Notes, AccountCode = @AccountCode, CarKind = @CarKind,
    AccountCarMaster = @AccountCarMaster
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_subCommission_Sum_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Commission_Sum WHERE RowID = @RowID
GO

CREATE PROCEDURE p_T_BalanceCarValueAffirm
    @RowID decimal(18,0) OUTPUT,
    @ResponsiblePerson varchar(50), @FirstCarNumber varchar(20), @SecondCarNumber varchar(20), @CarType varchar(50),
    @HaveDate datetime, @PayCalculationNetAmount decimal(18,2), @RealPayCalculationNetAmount decimal(18,2),
    @CheckOffFee decimal(18,2), @AccountCode varchar(20)
AS
INSERT INTO T_BalanceCarValueAffirm (ResponsiblePerson, FirstCarNumber, SecondCarNumber, CarType, HaveDate,
    PayCalculationNetAmount, RealPayCalculationNetAmount, CheckOffFee, AccountCode)
VALUES (@ResponsiblePerson, @FirstCarNumber, @SecondCarNumber, @CarType, @HaveDate,
    @PayCalculationNetAmount, @RealPayCalculationNetAmount, @CheckOffFee, @AccountCode)
SET @RowID = SCOPE_IDENTITY()
GO

CREATE PROCEDURE p_T_BalanceCarValueAffirm_Details
    @FatherRowID decimal(18,0), @DispatchingCode varchar(20), @ComputeVehicleDate datetime,
    @TransferPlaceName varchar(100), @StartPlaceName varchar(100), @EndPlaceName varchar(100), @FinishDate datetime,
    @ReturnType varchar(50), @TransFee decimal(18,2), @TollFee decimal(18,2), @RealignFee decimal(18,2),
    @NightFee decimal(18,2), @OverweightFee decimal(18,2), @ShortFee decimal(18,2), @OtherFee decimal(18,2),
    @DriverAnotherCharge decimal(18,2), @OperationTotalValue decimal(18,2), @OtherTransFee decimal(18,2),
    @RideLoanFee decimal(18,2), @BalanceTransFee decimal(18,2)
AS
INSERT INTO T_BalanceCarValueAffirm_Details (FatherRowID, DispatchingCode, ComputeVehicleDate, TransferPlaceName,
    StartPlaceName, EndPlaceName, FinishDate, ReturnType, TransFee, TollFee, RealignFee, NightFee, OverweightFee,
    ShortFee, OtherFee, DriverAnotherCharge, OperationTotalValue, OtherTransFee, RideLoanFee, BalanceTransFee)
VALUES (@FatherRowID, @DispatchingCode, @ComputeVehicleDate, @TransferPlaceName,
    @StartPlaceName, @EndPlaceName, @FinishDate, @ReturnType, @TransFee, @TollFee, @RealignFee, @NightFee, @OverweightFee,
    @ShortFee, @OtherFee, @DriverAnotherCharge, @OperationTotalValue, @OtherTransFee, @RideLoanFee, @BalanceTransFee)
GO

CREATE PROCEDURE p_T_Balance_DeductCalculation
    @FatherRowID decimal(18,0), @MonthOperationValue decimal(18,2), @PayDeduct decimal(18,2),
    @BalanceOutSocial decimal(18,2), @LeviableIncome decimal(18,2), @PersonalIncome decimal(18,2),
    @OtherPayFee decimal(18,2), @RealPayDeduct decimal(18,2)
AS
INSERT INTO T_Balance_DeductCalculation (FatherRowID, MonthOperationValue, PayDeduct, BalanceOutSocial,
    LeviableIncome, PersonalIncome, OtherPayFee, RealPayDeduct)
VALUES (@FatherRowID, @MonthOperationValue, @PayDeduct, @BalanceOutSocial,
    @LeviableIncome, @PersonalIncome, @OtherPayFee, @RealPayDeduct)
GO

CREATE PROCEDURE p_T_BalanceReimburseCalculation
    @FatherRowID decimal(18,0), @PayCalculationFee decimal(18,2), @DriverDisbursementFee decimal(18,2),
    @RideLoanFee decimal(18,2), @ConcurFee decimal(18,2), @AccidentLoanFee decimal(18,2),
    @OtherLoanFee decimal(18,2), @PayCalculationNetAmount decimal(18,2)
AS
INSERT INTO T_BalanceReimburseCalculation (FatherRowID, PayCalculationFee, DriverDisbursementFee, RideLoanFee,
    ConcurFee, AccidentLoanFee, OtherLoanFee, PayCalculationNetAmount)
VALUES (@FatherRowID, @PayCalculationFee, @DriverDisbursementFee, @RideLoanFee,
    @ConcurFee, @AccidentLoanFee, @OtherLoanFee, @PayCalculationNetAmount)
GO
