-- 调度单 (dispatch records) and the dispatch's payment applications: tables, views, procedures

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
    Company_Name_CH varchar(100) NULL,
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
    KindName varchar(50) NULL,
    ExpenseAccount varchar(50) NULL,
    HappenTime datetime NULL,
    HappenSite varchar(100) NULL,
    SuppCode varchar(20) NULL,
    SuppName varchar(100) NULL,
    CurrencyType varchar(20) NULL,
    TotalMoney decimal(18,2) NULL,
    TheirRange varchar(20) NULL,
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

-- 配载订单 (the orders carried on a dispatch); ID keys the order's fee lines in T_OrderPayMoneyDetails
CREATE TABLE T_attemperVehicleOrder (
    ID uniqueidentifier NOT NULL PRIMARY KEY DEFAULT NEWID(),
    AttemperVehicleCode varchar(20) NOT NULL,
    OrderCode varchar(20) NULL,
    BusinessCode varchar(20) NULL,
    Piece int NULL,
    GrossWeight decimal(18,2) NULL,
    Volume decimal(18,2) NULL,
    ShipperCode varchar(20) NULL,
    ShipperName varchar(100) NULL,
    ConsigneeCode varchar(20) NULL,
    ConsigneeName varchar(100) NULL,
    ApplyCheckCode varchar(50) NULL,
    CancelAfterVerificationCode varchar(50) NULL,
    CancelDate datetime NULL,
    CustomsBroker varchar(100) NULL,
    TransFirstBalanceCustomerName varchar(100) NULL,
    Use_Company_Code varchar(20) NULL,
    InOrOutStock varchar(20) NULL,
    StockName varchar(100) NULL,
    TradeModel varchar(50) NULL,
    CiqModel varchar(50) NULL,
    CiqType varchar(50) NULL,
    StartWarehouseType varchar(50) NULL,
    EndWarehouseType varchar(50) NULL,
    In_Position_Name varchar(100) NULL,
    Out_Position_Name varchar(100) NULL,
    ApplyNoteCount int NULL,
    LianDanCount int NULL,
    ChildCode varchar(50) NULL
)
GO

-- 订单费用明细 (fee lines of an order)
CREATE TABLE T_OrderPayMoneyDetails (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ID uniqueidentifier NOT NULL,
    SubjectCode varchar(20) NULL,
    Price decimal(18,2) NULL
)
GO

-- 应收应付结算项目 (receivable/cost items) and the vehicle ones
CREATE TABLE T_baseReceivableAndCostBalanceItemOK (
    ItmCode varchar(20) NOT NULL PRIMARY KEY,
    ItmName varchar(100) NULL,
    ItmSource char(1) NULL,
    Rank int NULL
)
GO

CREATE TABLE T_baseReceivableAndCostBalanceItemVehicle (
    ItmCode varchar(20) NOT NULL PRIMARY KEY,
    ItmName varchar(100) NULL,
    ItmSource char(1) NULL,
    Rank int NULL
)
GO

-- 调度费用项目 (dispatch fee items per truck type)
CREATE TABLE T_baseAttemBalanceItem (
    ItemCode varchar(20) NOT NULL PRIMARY KEY,
    ItemName varchar(100) NULL,
    ItmTruckType varchar(50) NULL
)
GO

-- 调整: the HK dispatches carried on an adjustment bill
CREATE VIEW v_T_attemperVehicleMain_HK_tiaozheng
AS
SELECT * FROM v_T_attemperVehicleMain_HK WHERE Ref_BillCode IS NOT NULL
GO

-- 调度费用: the fee lines of each dispatch's payment applications
CREATE VIEW V_OperationCostMoney
AS
SELECT p.AttemperVehicleCode, p.ID, d.SubjectCode AS FreeCode, d.Price AS FreeMoney, p.CurrencyType AS Currency
FROM T_attemperPayMoneyDetails d
INNER JOIN T_attemperPayMoneyMain p ON p.ID = d.ID
GO

-- 运作成本: payment applications with their mainland dispatch (CN_) and its onward HK dispatch (HK_)
CREATE VIEW V_Balance_ToExcel_OperationCost_All_ct
AS
SELECT p.ID, cn.DispatchingCode AS CN_DispatchingCode, hk.DispatchingCode AS HK_DispatchingCode, p.KindName, p.ExpenseAccount,
    p.Operation_Company_Code, p.ApplyCode, p.RecordDate, p.Remark, p.HappenTime, p.SuppCode, p.SuppName, p.Recorder, p.IsAuditing,
    cn.ComputeVehicleDate, cn.OperationType,
    hk.TransportCompanyName AS HK_TransportCompanyName, hk.TransportCompanyCode AS HK_TransportCompanyCode,
    hk.BalanceCarTpye AS HK_BalanceCarTpye, hk.CarTpye AS HK_CarTpye, hk.FirstCarNumber AS HK_FirstCarNumber,
    cn.TransportCompanyName AS CN_TransportCompanyName, cn.TransportCompanyCode AS CN_TransportCompanyCode,
    cn.BalanceCarTpye AS CN_BalanceCarTpye, cn.DispatchingCode, cn.CarTpye AS CN_CarTpye, cn.FirstCarNumber AS CN_FirstCarNumber,
    p.HappenSite, cn.SecondCarNumber, p.TheirRange, p.BillNO, p.TotalMoney
FROM T_attemperPayMoneyMain p
INNER JOIN T_attemperVehicleMain cn ON cn.AttemperVehicleCode = p.AttemperVehicleCode
LEFT OUTER JOIN T_attemperVehicleMain hk ON hk.AttemperFirstAttemCode = cn.AttemperVehicleCode
GO

-- 港空式: the ones that go on to Hong Kong
CREATE VIEW V_Balance_ToExcel_OperationCost_All_HKS_ct
AS
SELECT * FROM V_Balance_ToExcel_OperationCost_All_ct WHERE HK_DispatchingCode IS NOT NULL
GO

-- 零散运作: every dispatch with its orders and payment applications
CREATE VIEW V_Balance_ToExcel_OperationCost_Scatter
AS
SELECT p.ID, v.AttemperVehicleDate, v.AttemperVehicleCode, v.OperationType, p.HappenSite, p.IsCreateShortTranAccount,
    v.FirstCarNumber, v.Trans_Model, v.RegTrans_Model, o.BusinessCode, o.Piece, o.GrossWeight, o.ShipperName, o.ConsigneeName,
    o.ShipperCode, o.ConsigneeCode, o.ApplyCheckCode, o.CancelAfterVerificationCode, o.CancelDate, o.CustomsBroker, p.ApplyCode,
    p.ShortTranshipUnit, p.ShortTranshipCode, p.ShortTranshipLine, p.CompaniedWithWaybill, p.Remark, p.HappenTime, p.RecordDate,
    v.DispatchingCode, v.Company_Name_CH, p.ShortTranCarType, p.IsCheckCZ_P, v.ComputeVehicleDate, p.IsCreateShortTranAccountRemark,
    p.Recorder, p.CurrencyType, o.TransFirstBalanceCustomerName, o.Use_Company_Code, p.SuppName, p.Auditor, p.AuditingDate,
    o.InOrOutStock, o.StockName, o.TradeModel, o.CiqModel, o.CiqType, o.StartWarehouseType, o.EndWarehouseType,
    o.In_Position_Name, o.Out_Position_Name, o.ApplyNoteCount, o.LianDanCount, o.ChildCode, o.Volume
FROM T_attemperVehicleMain v
LEFT OUTER JOIN T_attemperVehicleOrder o ON o.AttemperVehicleCode = v.AttemperVehicleCode
LEFT OUTER JOIN T_attemperPayMoneyMain p ON p.AttemperVehicleCode = v.AttemperVehicleCode
GO

-- 短途运作: the short-haul (短驳) payment applications of the same join
CREATE VIEW V_Balance_ToExcel_OperationCost_Scatter_short
AS
SELECT ID, AttemperVehicleDate, AttemperVehicleCode, OperationType, HappenSite, IsCreateShortTranAccount, FirstCarNumber,
    Trans_Model, RegTrans_Model, BusinessCode, Piece, GrossWeight, ShipperName, ConsigneeName, ShipperCode, ConsigneeCode,
    ApplyCheckCode, CancelAfterVerificationCode, CancelDate, CustomsBroker, ApplyCode, ShortTranshipUnit, ShortTranshipCode,
    ShortTranshipLine, CompaniedWithWaybill, Remark, HappenTime, RecordDate, DispatchingCode, Company_Name_CH, ShortTranCarType,
    IsCheckCZ_P, ComputeVehicleDate, IsCreateShortTranAccountRemark, Recorder, CurrencyType, TransFirstBalanceCustomerName,
    Use_Company_Code, SuppName, Auditor, AuditingDate
FROM V_Balance_ToExcel_OperationCost_Scatter
WHERE ShortTranshipCode IS NOT NULL
GO

-- 每日运作: each first dispatch with its onward (Tranship) dispatch; the First* places are filled in by the report
CREATE VIEW V_Balance_ToExcel_OperationEveryday
AS
SELECT d.AttemperVehicleCode, d.OperationType, CAST(NULL AS varchar(100)) AS FirstBeginPlace,
    CAST(NULL AS varchar(100)) AS FirstTransferPlace, CAST(NULL AS varchar(100)) AS FirstEndPlace,
    d.StartPlaceName, d.TransferPlaceName, d.EndPlaceName, d.ModifyDate, d.Company_Name_CH, d.Vehicle_Kind AS KindName,
    d.DispatchingCode, d.FirstCarNumber, d.SecondCarNumber, d.Trans_Model, d.BalanceCarTpye AS BalanceType1,
    d.TransportCompanyName, d.ComputeVehicleDate, d.Operation_Company_Code,
    t.DispatchingCode AS TranshipDispatchingCode, t.AuditingDate AS TranshipAuditingDate, t.OperationType AS TranshipOperationType,
    t.EndPlaceName AS TranshipEndPlaceName, t.FirstCarNumber AS TranshipFirstCarNumber, t.SecondCarNumber AS TranshipSecondCarNumber,
    t.Trans_Model AS TranshipTrans_Model, t.BalanceCarTpye AS BalanceType2, t.TransportCompanyName AS TranshipTransportCompanyName,
    t.ComputeVehicleDate AS TranshipComputeVehicleDate
FROM T_attemperVehicleMain d
LEFT OUTER JOIN T_attemperVehicleMain t ON t.AttemperFirstAttemCode = d.AttemperVehicleCode
WHERE d.AttemperFirstAttemCode IS NULL
GO

-- 运费结算: the orders with the dispatch that carries them
CREATE VIEW V_OrderAndPayMoney
AS
SELECT o.ID, o.OrderCode, o.BusinessCode, o.ShipperName, o.ConsigneeName, o.Piece, o.GrossWeight, o.Volume,
    v.AttemperVehicleCode, v.DispatchingCode, v.FirstCarNumber, v.ComputeVehicleDate, v.TransportCompanyName,
    v.Operation_Company_Code
FROM T_attemperVehicleOrder o
INNER JOIN T_attemperVehicleMain v ON v.AttemperVehicleCode = o.AttemperVehicleCode
GO

-- 调度费用申请审核: AuditingDate is cleared when the audit is taken back
CREATE PROCEDURE P_attemperDeal_Check
    @ID uniqueidentifier,
    @IsAuditing char(1) = NULL,
    @Auditor varchar(50) = NULL
AS
BEGIN
    UPDATE T_attemperPayMoneyMain
    SET IsAuditing = @IsAuditing, Auditor = @Auditor,
        AuditingDate = CASE WHEN @IsAuditing = 'Y' THEN GETDATE() ELSE NULL END
    WHERE ID = @ID
END
GO
