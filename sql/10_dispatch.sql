-- 调度单 (dispatch records) and the dispatch's payment applications: tables, views, procedures (issues 4, 11)

CREATE TABLE T_attemperVehicleMain (
    AttemperVehicleCode varchar(20) NOT NULL PRIMARY KEY,
    AttemperVehicleDate datetime NULL,
    DispatchingCode varchar(50) NULL,
    FirstDispatchingCode varchar(50) NULL,
    AttemperType varchar(20) NULL,
    AttemperFirstAttemCode varchar(20) NULL,
    OperationType varchar(20) NULL,
    TransType varchar(20) NULL,
    Trans_Model varchar(20) NULL,
    RegTrans_Model varchar(20) NULL,
    IsCityDisp char(1) NULL,
    IsHighWay char(1) NULL,
    IsGoFreeway char(1) NULL,
    DingCheRemark varchar(500) NULL,
    VehicleModel varchar(50) NULL,
    Vehicle_Kind varchar(20) NULL,
    FirstCarNumber varchar(20) NULL,
    SecondCarNumber varchar(20) NULL,
    HelpCarNumber varchar(20) NULL,
    HelpCharge decimal(18,2) NULL,
    VehicleManageType varchar(20) NULL,
    BalanceCarTpye varchar(20) NULL,
    CarTpye varchar(20) NULL,
    TransportCompanyCode varchar(10) NULL,
    TransportCompanyName varchar(100) NULL,
    TrafficCompanyName varchar(100) NULL,
    TranRegCompany_Code varchar(10) NULL,
    TranReg_CompanyName varchar(100) NULL,
    TranOwner varchar(50) NULL,
    GpsisOk char(1) NULL,
    ContainerNumber varchar(50) NULL,
    Driver varchar(50) NULL,
    DriverTEL varchar(50) NULL,
    SumGrossWeight decimal(18,2) NULL,
    SumVolume decimal(18,2) NULL,
    SumExpensesWeight decimal(18,2) NULL,
    ComputeVehicleDate datetime NULL,
    ArrivedTime datetime NULL,
    FinishDate datetime NULL,
    FinishType varchar(20) NULL,
    DelayedStartDate datetime NULL,
    DelayedEndDate datetime NULL,
    PricesType varchar(20) NULL,
    PriceAccount varchar(50) NULL,
    SettlementType varchar(20) NULL,
    TransCharge decimal(18,2) NULL,
    TransAdditiveCharge decimal(18,2) NULL,
    TransAdditiveReason varchar(200) NULL,
    TransUnusualCharge decimal(18,2) NULL,
    TransUnusualReason varchar(200) NULL,
    DriverAnotherCharge decimal(18,2) NULL,
    DriverAnotherReason varchar(200) NULL,
    BalaceTransCharge decimal(18,2) NULL,
    BalanceTransCharge decimal(18,2) NULL,
    BalanceCharge decimal(18,2) NULL,
    Currency varchar(20) NULL,
    AttemCost decimal(18,2) NULL,
    AttemCostReason varchar(200) NULL,
    DiaoDuRemark varchar(500) NULL,
    DriverLoanRate decimal(18,4) NULL,
    DriverLoanReason varchar(200) NULL,
    OutputValue decimal(18,2) NULL,
    LoanSeparateScale decimal(18,4) NULL,
    LoanFeeAuditor char(1) NULL,
    LoanFeeAuditingDate datetime NULL,
    LoanFeeDate datetime NULL,
    LoanFeeAuditor_ren varchar(50) NULL,
    IsAuditing char(1) NULL,
    Auditor varchar(50) NULL,
    AuditingDate datetime NULL,
    CheckMan varchar(50) NULL,
    CheckDate datetime NULL,
    BlanceCheck char(1) NULL,
    BlanceMan varchar(50) NULL,
    BlanceDate datetime NULL,
    WayB_AccountFlag char(1) NULL,
    WayB_AccountDate datetime NULL,
    WayB_AccountMan varchar(50) NULL,
    WayB_AccountNo varchar(20) NULL,
    Ref_BillCode varchar(20) NULL,
    BillCurrecy varchar(20) NULL,
    BillCharge decimal(18,2) NULL,
    BillRate decimal(18,4) NULL,
    beginCityCode varchar(50) NULL,
    beginCity varchar(50) NULL,
    transferCityCode varchar(50) NULL,
    transferCity varchar(50) NULL,
    endcityCode varchar(50) NULL,
    endcity varchar(50) NULL,
    StartAreaCode varchar(50) NULL,
    StartPlaceName varchar(100) NULL,
    TransferAreaCode varchar(50) NULL,
    TransferPlaceName varchar(100) NULL,
    EndAreaCode varchar(50) NULL,
    EndPlaceName varchar(100) NULL,
    titiflag char(1) NULL,
    regRecorder varchar(50) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL,
    Sys_Company_Code varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL
)
GO

-- 计划/配车 (planned vehicle of a dispatching); isloan = 外调车 (outsourced vehicle), loanfee = 外调费
CREATE TABLE T_attemperPlantVehicleMain (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DispatchingCode varchar(50) NULL,
    AttemperVehicleCode varchar(20) NULL,
    CarNumber varchar(20) NULL,
    isloan bit NULL,
    loanfee decimal(18,2) NULL
)
GO

-- 调度费用申请 (payment application of a dispatch)
CREATE TABLE T_attemperPayMoneyMain (
    ID uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(),
    ApplyCode varchar(20) NULL,
    AttemperVehicleCode varchar(20) NULL,
    HK_AttemperVehicleCode varchar(20) NULL,
    KindName varchar(50) NULL,
    ExpenseAccount varchar(50) NULL,
    HappenTime datetime NULL,
    HappenSite varchar(100) NULL,
    SuppCode varchar(20) NULL,
    SuppName varchar(100) NULL,
    CurrencyType varchar(20) NULL,
    TotalMoney decimal(18,2) NULL,
    TheirRange varchar(7) NULL,
    BillNO varchar(20) NULL,
    IsCreateShortTranAccount char(1) NULL,
    IsCreateShortTranAccountRemark varchar(200) NULL,
    ShortTranshipUnit varchar(100) NULL,
    ShortTranshipCode varchar(20) NULL,
    ShortTranshipLine varchar(100) NULL,
    ShortTranCarType varchar(20) NULL,
    IsCheckCZ_P char(1) NULL,
    CompaniedWithWaybill varchar(50) NULL,
    Remark varchar(500) NULL,
    IsAuditing char(1) NULL,
    Auditor varchar(50) NULL,
    AuditingDate datetime NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL
)
GO

-- 费用申请明细 (cost lines of a payment application)
CREATE TABLE T_attemperPayMoneyDetails (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ID uniqueidentifier NOT NULL,
    SubjectCode varchar(20) NULL,
    Subject_Id int NULL,
    Price decimal(18,2) NULL,
    Remark varchar(500) NULL
)
GO

-- 结算科目 (accounting subjects / fee items)
CREATE TABLE T_baseBalanceSubject_Info (
    Subject_Id int NOT NULL PRIMARY KEY,
    Subject_Code varchar(20) NOT NULL,
    Subject_Name varchar(100) NULL,
    Subject_Type varchar(20) NULL,
    Rank int NULL,
    Currency_Type_Name varchar(20) NULL,
    ToExcel char(1) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL
)
GO

-- No RowID or TermDate here: DALBlanceBill joins the credit-fee header and reads those unqualified
CREATE VIEW v_T_attemperVehicleMain
AS
SELECT m.* FROM T_attemperVehicleMain m
GO

-- Rate: the month's rate of the dispatch currency to RMB; TotalFee* start at 0 (the report adds V_OperationCostMoney)
CREATE VIEW v_T_attemperVehicleMain_HK
AS
SELECT m.*,
    m.BillCharge AS Bill_Charge,
    CASE WHEN m.Currency = '人民币' THEN CAST(1 AS float)
         ELSE (SELECT TOP 1 r.Exchange_Rate FROM T_baseBalanceExchange_Rate r
               WHERE r.Contract_Currency = m.Currency AND r.Balance_Currency = '人民币'
                 AND r.Rate_Date = CONVERT(varchar(7), m.ComputeVehicleDate, 120)) END AS Rate,
    CAST(m.BalanceCharge * CASE WHEN m.Currency = '人民币' THEN CAST(1 AS float)
         ELSE (SELECT TOP 1 r.Exchange_Rate FROM T_baseBalanceExchange_Rate r
               WHERE r.Contract_Currency = m.Currency AND r.Balance_Currency = '人民币'
                 AND r.Rate_Date = CONVERT(varchar(7), m.ComputeVehicleDate, 120)) END AS decimal(18,2)) AS BalanceChargeRMB,
    CAST(0 AS decimal(18,2)) AS TotalFee,
    CAST(0 AS decimal(18,2)) AS TotalFeeHK,
    CAST(0 AS decimal(18,2)) AS TotalFeeUSD
FROM T_attemperVehicleMain m
GO

-- 外调车/外调费 (outsourced vehicles of the dispatches and their fees)
CREATE VIEW V_transVehicle_Out_Money
AS
SELECT m.AttemperVehicleCode, m.DispatchingCode, m.FirstCarNumber, m.TransportCompanyCode, m.TransportCompanyName,
    m.ComputeVehicleDate, m.Currency, m.BalanceCharge, p.loanfee AS LoanFee, m.LoanSeparateScale,
    m.LoanFeeAuditor, m.LoanFeeAuditingDate, m.LoanFeeDate, m.LoanFeeAuditor_ren,
    m.Operation_Company_Code, m.Sys_Company_Code
FROM T_attemperVehicleMain m
INNER JOIN T_attemperPlantVehicleMain p ON p.AttemperVehicleCode = m.AttemperVehicleCode
WHERE p.isloan = 1
GO

-- 汽运月重货价 (monthly road-freight price per carrier, vehicle kind, currency, transport/dispatch type, car type and route);
-- PriceMonth 'yyyy-MM' is the month the price is valid from
CREATE TABLE T_baseTruckMonthPrice (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TrackCompanyCode varchar(10) NULL,
    QuoteType varchar(20) NULL,
    QuoteCcyCode varchar(20) NULL,
    TransType varchar(20) NULL,
    AttemperType varchar(20) NULL,
    CarType varchar(20) NULL,
    BeginCityCode varchar(50) NULL,
    EndCityCode varchar(50) NULL,
    BeginAddrCode varchar(50) NULL,
    EndAddrCode varchar(50) NULL,
    RouterAddrCode varchar(50) NULL,
    PriceMonth varchar(7) NOT NULL,
    Price decimal(18,2) NOT NULL
)
GO

-- 港车 (HK vehicles') monthly road-freight prices, same layout
CREATE TABLE T_baseTruckMonthPrice_HK (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TrackCompanyCode varchar(10) NULL,
    QuoteType varchar(20) NULL,
    QuoteCcyCode varchar(20) NULL,
    TransType varchar(20) NULL,
    AttemperType varchar(20) NULL,
    CarType varchar(20) NULL,
    BeginCityCode varchar(50) NULL,
    EndCityCode varchar(50) NULL,
    BeginAddrCode varchar(50) NULL,
    EndAddrCode varchar(50) NULL,
    RouterAddrCode varchar(50) NULL,
    PriceMonth varchar(7) NOT NULL,
    Price decimal(18,2) NOT NULL
)
GO

-- 根据始发、配载、到达、中转、运输类型、车厢类型车型，获取汽运月重货价: the latest price valid in the month of
-- @ComputeVehicleDate becomes the dispatch's freight; no matching price leaves the dispatch as it is
CREATE PROCEDURE P_Fee_Update_Link
    @AttemperVehicleCode varchar(20) = NULL,
    @TransType varchar(20) = NULL,
    @TrackCompanyCode varchar(10) = NULL,
    @QuoteType varchar(20) = NULL,
    @QuoteCcyCode varchar(20) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @BeginCityCode varchar(50) = NULL,
    @EndCityCode varchar(50) = NULL,
    @BeginAddrCode varchar(50) = NULL,
    @EndAddrCode varchar(50) = NULL,
    @RouterAddrCode varchar(50) = NULL,
    @CarType varchar(20) = NULL,
    @AttemperType varchar(20) = NULL
AS
BEGIN
    DECLARE @Price decimal(18,2)
    SELECT TOP 1 @Price = Price FROM T_baseTruckMonthPrice
    WHERE ISNULL(TrackCompanyCode, '') = ISNULL(@TrackCompanyCode, '') AND ISNULL(QuoteType, '') = ISNULL(@QuoteType, '')
      AND ISNULL(QuoteCcyCode, '') = ISNULL(@QuoteCcyCode, '') AND ISNULL(TransType, '') = ISNULL(@TransType, '')
      AND ISNULL(AttemperType, '') = ISNULL(@AttemperType, '') AND ISNULL(CarType, '') = ISNULL(@CarType, '')
      AND ISNULL(BeginCityCode, '') = ISNULL(@BeginCityCode, '') AND ISNULL(EndCityCode, '') = ISNULL(@EndCityCode, '')
      AND ISNULL(BeginAddrCode, '') = ISNULL(@BeginAddrCode, '') AND ISNULL(EndAddrCode, '') = ISNULL(@EndAddrCode, '')
      AND ISNULL(RouterAddrCode, '') = ISNULL(@RouterAddrCode, '')
      AND PriceMonth <= CONVERT(varchar(7), @ComputeVehicleDate, 120)
    ORDER BY PriceMonth DESC
    IF @Price IS NOT NULL
        UPDATE T_attemperVehicleMain SET TransCharge = @Price WHERE AttemperVehicleCode = @AttemperVehicleCode
END
GO

-- the same for HK vehicles, from their own price table
CREATE PROCEDURE P_Fee_Update_Link_HK
    @AttemperVehicleCode varchar(20) = NULL,
    @TransType varchar(20) = NULL,
    @TrackCompanyCode varchar(10) = NULL,
    @QuoteType varchar(20) = NULL,
    @QuoteCcyCode varchar(20) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @BeginCityCode varchar(50) = NULL,
    @EndCityCode varchar(50) = NULL,
    @BeginAddrCode varchar(50) = NULL,
    @EndAddrCode varchar(50) = NULL,
    @RouterAddrCode varchar(50) = NULL,
    @CarType varchar(20) = NULL,
    @AttemperType varchar(20) = NULL
AS
BEGIN
    DECLARE @Price decimal(18,2)
    SELECT TOP 1 @Price = Price FROM T_baseTruckMonthPrice_HK
    WHERE ISNULL(TrackCompanyCode, '') = ISNULL(@TrackCompanyCode, '') AND ISNULL(QuoteType, '') = ISNULL(@QuoteType, '')
      AND ISNULL(QuoteCcyCode, '') = ISNULL(@QuoteCcyCode, '') AND ISNULL(TransType, '') = ISNULL(@TransType, '')
      AND ISNULL(AttemperType, '') = ISNULL(@AttemperType, '') AND ISNULL(CarType, '') = ISNULL(@CarType, '')
      AND ISNULL(BeginCityCode, '') = ISNULL(@BeginCityCode, '') AND ISNULL(EndCityCode, '') = ISNULL(@EndCityCode, '')
      AND ISNULL(BeginAddrCode, '') = ISNULL(@BeginAddrCode, '') AND ISNULL(EndAddrCode, '') = ISNULL(@EndAddrCode, '')
      AND ISNULL(RouterAddrCode, '') = ISNULL(@RouterAddrCode, '')
      AND PriceMonth <= CONVERT(varchar(7), @ComputeVehicleDate, 120)
    ORDER BY PriceMonth DESC
    IF @Price IS NOT NULL
        UPDATE T_attemperVehicleMain SET TransCharge = @Price WHERE AttemperVehicleCode = @AttemperVehicleCode
END
GO

-- 调度单结算审核: BlanceDate is the audit date, cleared when the audit is taken back
CREATE PROCEDURE P_subAttemperVehicleMain_Audit
    @AttemperVehicleCode varchar(20),
    @BlanceCheck char(1) = NULL,
    @BlanceMan varchar(50) = NULL
AS
BEGIN
    UPDATE T_attemperVehicleMain
    SET BlanceCheck = @BlanceCheck, BlanceMan = @BlanceMan,
        BlanceDate = CASE WHEN @BlanceCheck = 'Y' THEN GETDATE() ELSE NULL END
    WHERE AttemperVehicleCode = @AttemperVehicleCode
END
GO

-- 外调费审核/反审核: the audit columns and the loan separate scale of the dispatch
CREATE PROCEDURE P_TransVehicle_Out_Money_Auditing
    @AttemperVehicleCode varchar(20),
    @LoanFeeAuditor char(1) = NULL,
    @LoanFeeAuditingDate datetime = NULL,
    @LoanFeeDate datetime = NULL,
    @LoanFeeAuditor_ren varchar(50) = NULL,
    @LoanSeparateScale decimal(18,4) = 0.96
AS
BEGIN
    UPDATE T_attemperVehicleMain
    SET LoanFeeAuditor = @LoanFeeAuditor, LoanFeeAuditingDate = @LoanFeeAuditingDate, LoanFeeDate = @LoanFeeDate,
        LoanFeeAuditor_ren = @LoanFeeAuditor_ren, LoanSeparateScale = @LoanSeparateScale
    WHERE AttemperVehicleCode = @AttemperVehicleCode
END
GO
