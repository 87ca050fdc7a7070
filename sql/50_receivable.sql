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
