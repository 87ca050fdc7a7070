-- 应收款跟踪 (J34–J38, J43): follow-up rows, their collections, and what the export and commission report read.

-- 应收款跟踪: one row per customer/month/business. TermOfPayment (due date) is not stored: it is TheirRange + EndBillDay days.
CREATE TABLE T_Balance_ReceivableInfoFollow (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustCode varchar(50) NULL,
    CustName varchar(200) NULL,
    CustFinanceState varchar(50) NULL,
    TheirRange datetime NULL,
    MonthBalanceType varchar(50) NULL,
    OperationArea varchar(50) NULL,
    SalesMan varchar(50) NULL,
    SalesManCode varchar(50) NULL,
    OperationType varchar(50) NULL,
    OperationTypeCode varchar(50) NULL,
    SendDate datetime NULL,
    ConfirmDate datetime NULL,
    Weight decimal(18,3) NULL,
    AmountReceivable decimal(18,2) NULL,
    CurrencyType varchar(10) NULL,
    InvoiceCode varchar(50) NULL,
    AmountReceivableRMB decimal(18,2) NULL,
    BillingStaff varchar(50) NULL,
    Remark varchar(500) NULL,
    MarketFollowInfo varchar(500) NULL,
    IsCancel char(1) NULL DEFAULT 'N',
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL,
    Sys_Company_Code varchar(50) NULL,
    Operation_Company_Code varchar(50) NULL,
    MakeInvoiceCompany varchar(100) NULL,
    SumMoney decimal(18,2) NULL,
    GatheringDate datetime NULL,
    IsAllback char(1) NULL DEFAULT 'N',
    IsProblemCust char(1) NULL,
    FollowInfo varchar(500) NULL,
    CheckState varchar(50) NULL,
    CommissionDate datetime NULL,
    IsCommission char(1) NULL,
    DeductScale decimal(18,4) NULL,
    FaPiaoTaiTou varchar(200) NULL,
    FaPiaoLeiXing varchar(50) NULL,
    MakeInvoceDate datetime NULL,
    OverdueLevel varchar(50) NULL,
    EndBillDay int NULL,
    HandlingCg decimal(18,2) NULL
)
GO

-- 收款记录: the sums received against a follow-up row (FatherRowID = T_Balance_ReceivableInfoFollow.RowID).
CREATE TABLE T_Balance_ReceivableInfo (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    ReceivedMoney decimal(18,2) NULL,
    CurrencyType varchar(10) NULL,
    GatheringDate datetime NULL,
    IsAllback char(1) NULL DEFAULT 'N',
    Recver varchar(50) NULL,
    Remark varchar(500) NULL,
    HandlCg decimal(18,2) NULL
)
GO

-- 客户: Cust_Code, names, area and regional code that the follow-up views join.
CREATE TABLE T_custExisting (
    Cust_Code varchar(50) NOT NULL PRIMARY KEY,
    Cust_Name varchar(200) NULL,
    Cust_Name_Short varchar(100) NULL,
    Cust_Area varchar(50) NULL,
    CustRegionalCode varchar(50) NULL
)
GO

-- 用户 (业务员 IsSalesMan = 'Y')
CREATE TABLE T_sysUserManage (
    User_Name varchar(50) NOT NULL PRIMARY KEY,
    Employee_Name varchar(50) NULL,
    Employee_Phone varchar(50) NULL,
    IsSalesMan char(1) NULL DEFAULT 'N'
)
GO

-- 客户业务员
CREATE TABLE T_CustBusinessInfo (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Cust_Code varchar(50) NULL,
    Business_Type varchar(50) NULL,
    BusinessUserName varchar(50) NULL,
    Business_Name varchar(50) NULL,
    Business_OperationType varchar(50) NULL
)
GO

-- 用户可见的公司
CREATE TABLE T_sysUserCompanyPower (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    User_Name varchar(50) NOT NULL,
    company_name_ch varchar(100) NOT NULL
)
GO

CREATE VIEW V_Sys_UserCompanyPower
AS
SELECT User_Name, company_name_ch FROM T_sysUserCompanyPower
GO

-- 应收跟踪 with the customer's code and regional code and the currency's name (as T_baseBalanceExchange_Rate names it)
CREATE VIEW V_Balance_ReceivableInfoFollow
AS
SELECT f.RowID, f.CustCode, f.CustCode AS Cust_Code, f.CustName, f.OperationArea, f.OperationType, f.OperationTypeCode, f.SalesMan,
    f.AmountReceivable, f.CurrencyType,
    CASE f.CurrencyType WHEN 'RMB' THEN '人民币' WHEN 'USD' THEN '美元' WHEN 'HKD' THEN '港币' ELSE f.CurrencyType END AS Currency_Type_Name,
    c.CustRegionalCode, f.MakeInvoiceCompany, f.TheirRange, f.IsAllback, f.IsCancel
FROM T_Balance_ReceivableInfoFollow f
LEFT JOIN T_custExisting c ON c.Cust_Code = f.CustCode
GO

-- 应收跟踪导出的月度留底 (the columns of T_OutExcel)
CREATE TABLE T_Balance_ReceivableInfoFollow_OutExcelCompare (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustRegionalCode varchar(50) NULL,
    Cust_Code varchar(50) NULL,
    CustName varchar(200) NULL,
    OperationArea varchar(50) NULL,
    TheirRange datetime NULL,
    MakeInvoiceCompany varchar(100) NULL,
    ZG_In_Operate decimal(18,2) NULL,
    ZG_Out_Operate decimal(18,2) NULL,
    CJ_Operate decimal(18,2) NULL,
    PH_Operate decimal(18,2) NULL,
    ZG_Operate decimal(18,2) NULL,
    MT_Operate decimal(18,2) NULL,
    XGWareHouse_Operate decimal(18,2) NULL,
    FGWareHouse_Operate decimal(18,2) NULL,
    NBWareHouse_Operate decimal(18,2) NULL,
    TJWareHouse_Operate decimal(18,2) NULL,
    HY_Operate decimal(18,2) NULL,
    KY_Operate decimal(18,2) NULL,
    Other_Operate decimal(18,2) NULL,
    AD_Operate decimal(18,2) NULL,
    BCard_Operate decimal(18,2) NULL,
    TeCard_Operate decimal(18,2) NULL,
    Total decimal(18,2) NULL
)
GO

CREATE PROCEDURE P_Balance_ReceivableInfoFollow_ADD
    @RowID decimal(18,0) OUTPUT,
    @CustCode varchar(50), @CustName varchar(200), @CustFinanceState varchar(50), @TheirRange datetime,
    @MonthBalanceType varchar(50), @OperationArea varchar(50), @SalesMan varchar(50), @SalesManCode varchar(50),
    @OperationType varchar(50), @OperationTypeCode varchar(50), @SendDate datetime, @ConfirmDate datetime,
    @Weight decimal(18,3), @AmountReceivable decimal(18,2), @CurrencyType varchar(10), @InvoiceCode varchar(50),
    @AmountReceivableRMB decimal(18,2), @BillingStaff varchar(50), @Remark varchar(500), @MarketFollowInfo varchar(500),
    @IsCancel char(1), @Recorder varchar(50), @RecordDate datetime, @Modifier varchar(50), @ModifyDate datetime,
    @Sys_Company_Code varchar(50), @Operation_Company_Code varchar(50), @MakeInvoiceCompany varchar(100),
    @SumMoney decimal(18,2), @GatheringDate datetime, @IsAllback char(1), @IsProblemCust char(1),
    @FollowInfo varchar(500), @CheckState varchar(50), @CommissionDate datetime, @IsCommission char(1),
    @DeductScale decimal(18,4), @FaPiaoTaiTou varchar(200), @FaPiaoLeiXing varchar(50), @MakeInvoceDate datetime,
    @OverdueLevel varchar(50), @EndBillDay int, @HandlingCg decimal(18,2)
AS
INSERT INTO T_Balance_ReceivableInfoFollow (CustCode, CustName, CustFinanceState, TheirRange, MonthBalanceType, OperationArea,
    SalesMan, SalesManCode, OperationType, OperationTypeCode, SendDate, ConfirmDate, Weight, AmountReceivable, CurrencyType,
    InvoiceCode, AmountReceivableRMB, BillingStaff, Remark, MarketFollowInfo, IsCancel, Recorder, RecordDate, Modifier,
    ModifyDate, Sys_Company_Code, Operation_Company_Code, MakeInvoiceCompany, SumMoney, GatheringDate, IsAllback,
    IsProblemCust, FollowInfo, CheckState, CommissionDate, IsCommission, DeductScale, FaPiaoTaiTou, FaPiaoLeiXing,
    MakeInvoceDate, OverdueLevel, EndBillDay, HandlingCg)
VALUES (@CustCode, @CustName, @CustFinanceState, @TheirRange, @MonthBalanceType, @OperationArea,
    @SalesMan, @SalesManCode, @OperationType, @OperationTypeCode, @SendDate, @ConfirmDate, @Weight, @AmountReceivable, @CurrencyType,
    @InvoiceCode, @AmountReceivableRMB, @BillingStaff, @Remark, @MarketFollowInfo, @IsCancel, @Recorder, @RecordDate, @Modifier,
    @ModifyDate, @Sys_Company_Code, @Operation_Company_Code, @MakeInvoiceCompany, @SumMoney, @GatheringDate, @IsAllback,
    @IsProblemCust, @FollowInfo, @CheckState, @CommissionDate, @IsCommission, @DeductScale, @FaPiaoTaiTou, @FaPiaoLeiXing,
    @MakeInvoceDate, @OverdueLevel, @EndBillDay, @HandlingCg)
SET @RowID = SCOPE_IDENTITY()
GO

CREATE PROCEDURE P_Balance_ReceivableInfoFollow_Update
    @RowID decimal(18,0),
    @CustCode varchar(50), @CustName varchar(200), @CustFinanceState varchar(50), @TheirRange datetime,
    @MonthBalanceType varchar(50), @OperationArea varchar(50), @SalesMan varchar(50), @SalesManCode varchar(50),
    @OperationType varchar(50), @OperationTypeCode varchar(50), @SendDate datetime, @ConfirmDate datetime,
    @Weight decimal(18,3), @AmountReceivable decimal(18,2), @CurrencyType varchar(10), @InvoiceCode varchar(50),
    @AmountReceivableRMB decimal(18,2), @BillingStaff varchar(50), @Remark varchar(500), @MarketFollowInfo varchar(500),
    @IsCancel char(1), @Recorder varchar(50), @RecordDate datetime, @Modifier varchar(50), @ModifyDate datetime,
    @Sys_Company_Code varchar(50), @Operation_Company_Code varchar(50), @MakeInvoiceCompany varchar(100),
    @SumMoney decimal(18,2), @GatheringDate datetime, @IsAllback char(1), @IsProblemCust char(1),
    @FollowInfo varchar(500), @CheckState varchar(50), @FaPiaoTaiTou varchar(200), @FaPiaoLeiXing varchar(50),
    @CommissionDate datetime, @IsCommission char(1), @DeductScale decimal(18,4), @MakeInvoceDate datetime,
    @OverdueLevel varchar(50), @EndBillDay int, @HandlingCg decimal(18,2)
AS
UPDATE T_Balance_ReceivableInfoFollow SET CustCode = @CustCode, CustName = @CustName, CustFinanceState = @CustFinanceState,
    TheirRange = @TheirRange, MonthBalanceType = @MonthBalanceType, OperationArea = @OperationArea, SalesMan = @SalesMan,
    SalesManCode = @SalesManCode, OperationType = @OperationType, OperationTypeCode = @OperationTypeCode, SendDate = @SendDate,
    ConfirmDate = @ConfirmDate, Weight = @Weight, AmountReceivable = @AmountReceivable, CurrencyType = @CurrencyType,
    InvoiceCode = @InvoiceCode, AmountReceivableRMB = @AmountReceivableRMB, BillingStaff = @BillingStaff, Remark = @Remark,
    MarketFollowInfo = @MarketFollowInfo, IsCancel = @IsCancel, Recorder = @Recorder, RecordDate = @RecordDate,
    Modifier = @Modifier, ModifyDate = @ModifyDate, Sys_Company_Code = @Sys_Company_Code,
    Operation_Company_Code = @Operation_Company_Code, MakeInvoiceCompany = @MakeInvoiceCompany, SumMoney = @SumMoney,
    GatheringDate = @GatheringDate, IsAllback = @IsAllback, IsProblemCust = @IsProblemCust, FollowInfo = @FollowInfo,
    CheckState = @CheckState, FaPiaoTaiTou = @FaPiaoTaiTou, FaPiaoLeiXing = @FaPiaoLeiXing, CommissionDate = @CommissionDate,
    IsCommission = @IsCommission, DeductScale = @DeductScale, MakeInvoceDate = @MakeInvoceDate, OverdueLevel = @OverdueLevel,
    EndBillDay = @EndBillDay, HandlingCg = @HandlingCg
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_ReceivableInfoFollow_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_ReceivableInfoFollow WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_ReceivableInfo_ADD
    @FatherRowID decimal(18,0), @ReceivedMoney decimal(18,2), @CurrencyType varchar(10), @GatheringDate datetime,
    @IsAllback char(1), @Recver varchar(50), @Remark varchar(500), @HandlCg decimal(18,2)
AS
INSERT INTO T_Balance_ReceivableInfo (FatherRowID, ReceivedMoney, CurrencyType, GatheringDate, IsAllback, Recver, Remark, HandlCg)
VALUES (@FatherRowID, @ReceivedMoney, @CurrencyType, @GatheringDate, @IsAllback, @Recver, @Remark, @HandlCg)
GO

CREATE PROCEDURE P_Balance_ReceivableInfo_Update
    @RowID decimal(18,0), @FatherRowID decimal(18,0), @ReceivedMoney decimal(18,2), @CurrencyType varchar(10),
    @GatheringDate datetime, @IsAllback char(1), @Recver varchar(50), @Remark varchar(500), @HandlCg decimal(18,2)
AS
UPDATE T_Balance_ReceivableInfo SET FatherRowID = @FatherRowID, ReceivedMoney = @ReceivedMoney, CurrencyType = @CurrencyType,
    GatheringDate = @GatheringDate, IsAllback = @IsAllback, Recver = @Recver, Remark = @Remark, HandlCg = @HandlCg
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_ReceivableInfo_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_ReceivableInfo WHERE RowID = @RowID
GO

-- 服务类型提成系数 (per OperationTypeCode)
CREATE TABLE T_baseSevicetypeCinCoefficient (
    OperationTypeCode varchar(50) NOT NULL PRIMARY KEY,
    OperationType varchar(50) NULL,
    SevicetypeCinCoefficient decimal(18,4) NOT NULL
)
GO

-- 业务员提成: the follow-ups of @Month ('yyyy-MM', by TheirRange), by salesman and area when given, in original currency
CREATE PROCEDURE P_BalanceSaleManDeductInfo
    @Month varchar(7) = '',
    @SalesMan varchar(50) = '',
    @OperationArea varchar(50) = ''
AS
SELECT f.SalesMan, f.OperationArea, f.CustCode AS Cust_Code, c.Cust_Name_Short, f.SendDate, f.OperationType, f.OperationTypeCode,
    f.Weight, ISNULL(f.DeductScale, 0) AS DeductScale, ISNULL(s.SevicetypeCinCoefficient, 0) AS SevicetypeCinCoefficient,
    CAST(ISNULL(f.AmountReceivable, 0) * ISNULL(f.DeductScale, 0) * ISNULL(s.SevicetypeCinCoefficient, 0) AS decimal(18,2)) AS cinSum,
    CASE f.CurrencyType WHEN 'RMB' THEN '人民币' WHEN 'USD' THEN '美元' WHEN 'HKD' THEN '港币' ELSE f.CurrencyType END AS Currency_Type_Name,
    f.TheirRange, ISNULL(f.AmountReceivable, 0) AS AmountReceivable,
    CAST(ISNULL(f.AmountReceivable, 0) * ISNULL(f.DeductScale, 0) AS decimal(18,2)) AS AmountReceivable_DeductScale,
    f.CurrencyType
FROM T_Balance_ReceivableInfoFollow f
LEFT JOIN T_custExisting c ON c.Cust_Code = f.CustCode
LEFT JOIN T_baseSevicetypeCinCoefficient s ON s.OperationTypeCode = f.OperationTypeCode
WHERE CONVERT(varchar(7), f.TheirRange, 120) = @Month
    AND (@SalesMan = '' OR f.SalesMan = @SalesMan)
    AND (@OperationArea = '' OR f.OperationArea = @OperationArea)
ORDER BY f.SalesMan, f.CustCode, f.SendDate
GO

-- 商家提货运单 and its value-added charges (J43)
CREATE TABLE T_GoodsWayBill (
    WayB_Code varchar(50) NOT NULL PRIMARY KEY,
    WayB_Date datetime NULL,
    Cust_Code varchar(50) NULL,
    WayB_Currency varchar(20) NULL,
    PickUpFee decimal(18,2) NULL
)
GO

CREATE TABLE T_GoodsWayBillAddValueCharge (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WayB_Code varchar(50) NOT NULL,
    ChargeName varchar(50) NULL,
    CurrencyType varchar(20) NULL,
    Charge decimal(18,2) NULL
)
GO

-- one row per waybill and value-added charge; TotalCharge starts as the pick-up fee, AddValueTotalCharge is filled by the library
CREATE VIEW V_GoodsReceivableInfo
AS
SELECT w.WayB_Code, w.WayB_Date, w.Cust_Code, w.WayB_Currency, a.ChargeName, a.CurrencyType, a.Charge,
    CAST(0 AS decimal(18,2)) AS AddValueTotalCharge, ISNULL(w.PickUpFee, 0) AS TotalCharge
FROM T_GoodsWayBill w
LEFT JOIN T_GoodsWayBillAddValueCharge a ON a.WayB_Code = w.WayB_Code
GO

CREATE PROCEDURE P_GetTotalAddValueCharge
    @WayBMainCode varchar(50),
    @CurrencyType varchar(20) = NULL,
    @TotalCharge decimal(18,2) OUTPUT
AS
SELECT @TotalCharge = ISNULL(SUM(Charge), 0) FROM T_GoodsWayBillAddValueCharge
WHERE WayB_Code = @WayBMainCode AND CurrencyType = @CurrencyType
GO
