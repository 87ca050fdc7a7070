-- 应付 (J44–J48): payable follow-up rows, their payment requests and payment lines, transport payable batches
-- with their payment and request lines, and the view the HKD/RMB payable reports read.

-- 应付跟踪
CREATE TABLE T_Balance_PayableInfoFollow (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustCode varchar(50) NULL,
    CustName varchar(200) NULL,
    CheckState varchar(50) NULL,
    IsCancel char(1) NULL DEFAULT 'N',
    TheirRange datetime NULL,
    OperationType varchar(50) NULL,
    OperationArea varchar(50) NULL,
    BusinessArea nvarchar(50) NULL,
    MonthBalanceType varchar(50) NULL,
    CurrencyType varchar(10) NULL,
    AmountReceivable decimal(18,2) NULL,
    HedgeMoney decimal(18,2) NULL,
    ReceivBillDate datetime NULL,
    ConfirmDate datetime NULL,
    MakeInvoiceDate datetime NULL,
    ReceivInvoiceDate datetime NULL,
    FaPiaoLeiXing varchar(50) NULL,
    InvoiceCode varchar(50) NULL,
    MakeInvoiceCompany varchar(100) NULL,
    PaymentCompany varchar(100) NULL,
    BillingStaff varchar(50) NULL,
    Remark varchar(500) NULL,
    IsProblemCust char(1) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL
)
GO

-- 请款: payment requests under a payable follow-up row (FatherRowID = T_Balance_PayableInfoFollow.RowID)
CREATE TABLE T_Balance_PayableInfo (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    RequestMoneyDate datetime NULL,
    RequestMoney decimal(18,2) NULL,
    Requester varchar(50) NULL,
    PayedMoney decimal(18,2) NULL,
    CurrencyType varchar(10) NULL,
    PayedDate datetime NULL,
    IsAllPay char(1) NULL,
    RequestMoneyIsAuditing char(1) NULL DEFAULT 'N',
    RequestMoneyAuditer varchar(50) NULL,
    RequestMoneyAuditDate datetime NULL,
    CheckState varchar(50) NULL,
    Payer varchar(50) NULL,
    Remark varchar(500) NULL
)
GO

-- 付款: payment lines under a payable follow-up row
CREATE TABLE T_Balance_PayableInfoDetail (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    PayedMoney decimal(18,2) NULL,
    PayedDate datetime NULL,
    CheckState varchar(50) NULL,
    Payer varchar(50) NULL,
    Remark varchar(500) NULL
)
GO

-- 运输应付批次: one row per transport company (or vehicle owner) and month
CREATE TABLE T_Balance_PayableInfoOfTrans (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BillNo nvarchar(50) NULL,
    TheirRange datetime NULL,
    Type varchar(50) NULL,
    TransportCompanyCode varchar(50) NULL,
    TransportCompanyName varchar(200) NULL,
    TranOwner varchar(50) NULL,
    FirstCarNumber varchar(50) NULL,
    MonthBalanceType varchar(50) NULL,
    BillingStaff varchar(50) NULL,
    MakeInvoiceCompany varchar(100) NULL,
    PaymentCompany varchar(100) NULL,
    CurrencyType varchar(10) NULL,
    AmountReceivable decimal(18,2) NULL,
    HedgeMoney decimal(18,2) NULL,
    RequestMoney decimal(18,2) NULL,
    UnRequestMoney decimal(18,2) NULL,
    SumMoney decimal(18,2) NULL,
    UnpaidMoney decimal(18,2) NULL,
    PaymentDate datetime NULL,
    ReceivBillDate datetime NULL,
    ConfirmDate datetime NULL,
    ReceivInvoiceDate datetime NULL,
    MakeInvoiceDate datetime NULL,
    InvoiceCode varchar(50) NULL,
    FaPiaoLeiXing varchar(50) NULL,
    AtemRemark varchar(500) NULL,
    Remark varchar(500) NULL,
    CheckState varchar(50) NULL,
    RecordDate datetime NULL,
    Recorder varchar(50) NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL
)
GO

-- 运输应付付款 (FatherRowID = T_Balance_PayableInfoOfTrans.RowID)
CREATE TABLE T_Balance_PayableInfoOfTransDetail (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    PayedMoney decimal(18,2) NULL,
    PayedDate datetime NULL,
    CheckState varchar(50) NULL,
    Payer varchar(50) NULL,
    Remark varchar(500) NULL
)
GO

-- 运输应付请款 (FatherRowID = T_Balance_PayableInfoOfTrans.RowID)
CREATE TABLE T_Balance_PayableInfoOfTransRequestDetail (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FatherRowID decimal(18,0) NOT NULL,
    PayedMoney decimal(18,2) NULL,
    RequestMoneyDate datetime NULL,
    Requester varchar(50) NULL,
    RequestMoney decimal(18,2) NULL,
    RequestMoneyIsAuditing char(1) NULL,
    RequestMoneyAuditer varchar(50) NULL,
    RequestMoneyAuditDate datetime NULL,
    Remark varchar(500) NULL
)
GO

-- 运输应付账龄: one row per batch, the company as the customer, what was paid against it, and whether it is paid in full
CREATE VIEW V_Balance_PayableInfoOfTrans_ToExcel_HKD_RMB
AS
SELECT t.RowID, t.TransportCompanyCode AS CustCode, t.TransportCompanyName AS CustName, t.CurrencyType, t.AmountReceivable,
    ISNULL(p.PayedMoney, 0) AS ReceivedMoney,
    CASE WHEN ISNULL(p.PayedMoney, 0) >= ISNULL(t.AmountReceivable, 0) THEN 'Y' ELSE 'N' END AS IsAllback,
    t.TheirRange
FROM T_Balance_PayableInfoOfTrans t
LEFT JOIN (SELECT FatherRowID, SUM(PayedMoney) AS PayedMoney FROM T_Balance_PayableInfoOfTransDetail GROUP BY FatherRowID) p
    ON p.FatherRowID = t.RowID
GO

CREATE PROCEDURE P_Balance_PayableInfoFollow_ADD_zentadex
    @RowID decimal(18,0) OUTPUT,
    @CustCode varchar(50), @CustName varchar(200), @CheckState varchar(50), @IsCancel char(1), @TheirRange datetime,
    @OperationType varchar(50), @OperationArea varchar(50), @BusinessArea nvarchar(50), @MonthBalanceType varchar(50),
    @CurrencyType varchar(10), @AmountReceivable decimal(18,2), @HedgeMoney decimal(18,2), @ReceivBillDate datetime,
    @ConfirmDate datetime, @MakeInvoiceDate datetime, @ReceivInvoiceDate datetime, @FaPiaoLeiXing varchar(50),
    @InvoiceCode varchar(50), @MakeInvoiceCompany varchar(100), @PaymentCompany varchar(100), @BillingStaff varchar(50),
    @Remark varchar(500), @IsProblemCust char(1), @Recorder varchar(50), @RecordDate datetime, @Modifier varchar(50),
    @ModifyDate datetime
AS
INSERT INTO T_Balance_PayableInfoFollow (CustCode, CustName, CheckState, IsCancel, TheirRange, OperationType, OperationArea,
    BusinessArea, MonthBalanceType, CurrencyType, AmountReceivable, HedgeMoney, ReceivBillDate, ConfirmDate, MakeInvoiceDate,
    ReceivInvoiceDate, FaPiaoLeiXing, InvoiceCode, MakeInvoiceCompany, PaymentCompany, BillingStaff, Remark, IsProblemCust,
    Recorder, RecordDate, Modifier, ModifyDate)
VALUES (@CustCode, @CustName, @CheckState, @IsCancel, @TheirRange, @OperationType, @OperationArea,
    @BusinessArea, @MonthBalanceType, @CurrencyType, @AmountReceivable, @HedgeMoney, @ReceivBillDate, @ConfirmDate, @MakeInvoiceDate,
    @ReceivInvoiceDate, @FaPiaoLeiXing, @InvoiceCode, @MakeInvoiceCompany, @PaymentCompany, @BillingStaff, @Remark, @IsProblemCust,
    @Recorder, @RecordDate, @Modifier, @ModifyDate)
SET @RowID = SCOPE_IDENTITY()
GO

CREATE PROCEDURE P_Balance_PayableInfoFollow_Update_zentadex
    @RowID decimal(18,0),
    @CustCode varchar(50), @CustName varchar(200), @CheckState varchar(50), @IsCancel char(1), @TheirRange datetime,
    @OperationType varchar(50), @OperationArea varchar(50), @BusinessArea nvarchar(50), @MonthBalanceType varchar(50),
    @CurrencyType varchar(10), @AmountReceivable decimal(18,2), @HedgeMoney decimal(18,2), @ReceivBillDate datetime,
    @ConfirmDate datetime, @MakeInvoiceDate datetime, @ReceivInvoiceDate datetime, @FaPiaoLeiXing varchar(50),
    @InvoiceCode varchar(50), @MakeInvoiceCompany varchar(100), @PaymentCompany varchar(100), @BillingStaff varchar(50),
    @Remark varchar(500), @IsProblemCust char(1), @Recorder varchar(50), @RecordDate datetime, @Modifier varchar(50),
    @ModifyDate datetime
AS
UPDATE T_Balance_PayableInfoFollow SET CustCode = @CustCode, CustName = @CustName, CheckState = @CheckState, IsCancel = @IsCancel,
    TheirRange = @TheirRange, OperationType = @OperationType, OperationArea = @OperationArea, BusinessArea = @BusinessArea,
    MonthBalanceType = @MonthBalanceType, CurrencyType = @CurrencyType, AmountReceivable = @AmountReceivable,
    HedgeMoney = @HedgeMoney, ReceivBillDate = @ReceivBillDate, ConfirmDate = @ConfirmDate, MakeInvoiceDate = @MakeInvoiceDate,
    ReceivInvoiceDate = @ReceivInvoiceDate, FaPiaoLeiXing = @FaPiaoLeiXing, InvoiceCode = @InvoiceCode,
    MakeInvoiceCompany = @MakeInvoiceCompany, PaymentCompany = @PaymentCompany, BillingStaff = @BillingStaff, Remark = @Remark,
    IsProblemCust = @IsProblemCust, Recorder = @Recorder, RecordDate = @RecordDate, Modifier = @Modifier, ModifyDate = @ModifyDate
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_PayableInfoFollow_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_PayableInfoFollow WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_PayableInfo_ADD
    @FatherRowID decimal(18,0), @RequestMoneyDate datetime, @RequestMoney decimal(18,2), @Requester varchar(50), @Remark varchar(500)
AS
INSERT INTO T_Balance_PayableInfo (FatherRowID, RequestMoneyDate, RequestMoney, Requester, Remark)
VALUES (@FatherRowID, @RequestMoneyDate, @RequestMoney, @Requester, @Remark)
GO

CREATE PROCEDURE P_Balance_PayableInfo_Update
    @RowID decimal(18,0), @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @CurrencyType varchar(10), @PayedDate datetime,
    @IsAllPay char(1), @RequestMoneyDate datetime, @Requester varchar(50), @RequestMoney decimal(18,2),
    @RequestMoneyIsAuditing char(1), @RequestMoneyAuditer varchar(50), @RequestMoneyAuditDate datetime, @CheckState varchar(50),
    @Payer varchar(50), @Remark varchar(500)
AS
UPDATE T_Balance_PayableInfo SET FatherRowID = @FatherRowID, PayedMoney = @PayedMoney, CurrencyType = @CurrencyType,
    PayedDate = @PayedDate, IsAllPay = @IsAllPay, RequestMoneyDate = @RequestMoneyDate, Requester = @Requester,
    RequestMoney = @RequestMoney, RequestMoneyIsAuditing = @RequestMoneyIsAuditing, RequestMoneyAuditer = @RequestMoneyAuditer,
    RequestMoneyAuditDate = @RequestMoneyAuditDate, CheckState = @CheckState, Payer = @Payer, Remark = @Remark
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_PayableInfo_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_PayableInfo WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_PayableInfoDetail_ADD
    @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @PayedDate datetime, @CheckState varchar(50), @Payer varchar(50),
    @Remark varchar(500)
AS
INSERT INTO T_Balance_PayableInfoDetail (FatherRowID, PayedMoney, PayedDate, CheckState, Payer, Remark)
VALUES (@FatherRowID, @PayedMoney, @PayedDate, @CheckState, @Payer, @Remark)
GO

CREATE PROCEDURE P_Balance_PayableInfoDetail_Update
    @RowID decimal(18,0), @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @PayedDate datetime, @CheckState varchar(50),
    @Payer varchar(50), @Remark varchar(500)
AS
UPDATE T_Balance_PayableInfoDetail SET FatherRowID = @FatherRowID, PayedMoney = @PayedMoney, PayedDate = @PayedDate,
    CheckState = @CheckState, Payer = @Payer, Remark = @Remark
WHERE RowID = @RowID
GO

CREATE PROCEDURE P_Balance_PayableInfoDetail_Delete
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_PayableInfoDetail WHERE RowID = @RowID
GO

CREATE PROCEDURE rp_InT_Balance_PayableInfoOfTrans
    @BillNo nvarchar(50), @TheirRange datetime, @Type varchar(50), @TransportCompanyCode varchar(50),
    @TransportCompanyName varchar(200), @TranOwner varchar(50), @FirstCarNumber varchar(50), @MonthBalanceType varchar(50),
    @BillingStaff varchar(50), @MakeInvoiceCompany varchar(100), @PaymentCompany varchar(100), @CurrencyType varchar(10),
    @AmountReceivable decimal(18,2), @HedgeMoney decimal(18,2), @RequestMoney decimal(18,2), @UnRequestMoney decimal(18,2),
    @SumMoney decimal(18,2), @UnpaidMoney decimal(18,2), @PaymentDate datetime, @ReceivBillDate datetime, @ConfirmDate datetime,
    @ReceivInvoiceDate datetime, @MakeInvoiceDate datetime, @InvoiceCode varchar(50), @FaPiaoLeiXing varchar(50),
    @AtemRemark varchar(500), @Remark varchar(500), @CheckState varchar(50), @RecordDate datetime, @Recorder varchar(50),
    @Modifier varchar(50), @ModifyDate datetime
AS
INSERT INTO T_Balance_PayableInfoOfTrans (BillNo, TheirRange, Type, TransportCompanyCode, TransportCompanyName, TranOwner,
    FirstCarNumber, MonthBalanceType, BillingStaff, MakeInvoiceCompany, PaymentCompany, CurrencyType, AmountReceivable,
    HedgeMoney, RequestMoney, UnRequestMoney, SumMoney, UnpaidMoney, PaymentDate, ReceivBillDate, ConfirmDate,
    ReceivInvoiceDate, MakeInvoiceDate, InvoiceCode, FaPiaoLeiXing, AtemRemark, Remark, CheckState, RecordDate, Recorder,
    Modifier, ModifyDate)
VALUES (@BillNo, @TheirRange, @Type, @TransportCompanyCode, @TransportCompanyName, @TranOwner,
    @FirstCarNumber, @MonthBalanceType, @BillingStaff, @MakeInvoiceCompany, @PaymentCompany, @CurrencyType, @AmountReceivable,
    @HedgeMoney, @RequestMoney, @UnRequestMoney, @SumMoney, @UnpaidMoney, @PaymentDate, @ReceivBillDate, @ConfirmDate,
    @ReceivInvoiceDate, @MakeInvoiceDate, @InvoiceCode, @FaPiaoLeiXing, @AtemRemark, @Remark, @CheckState, @RecordDate, @Recorder,
    @Modifier, @ModifyDate)
GO

CREATE PROCEDURE rp_upT_Balance_PayableInfoOfTrans
    @RowID decimal(18,0),
    @BillNo nvarchar(50), @TheirRange datetime, @Type varchar(50), @TransportCompanyCode varchar(50),
    @TransportCompanyName varchar(200), @TranOwner varchar(50), @FirstCarNumber varchar(50), @MonthBalanceType varchar(50),
    @BillingStaff varchar(50), @MakeInvoiceCompany varchar(100), @PaymentCompany varchar(100), @CurrencyType varchar(10),
    @AmountReceivable decimal(18,2), @HedgeMoney decimal(18,2), @RequestMoney decimal(18,2), @UnRequestMoney decimal(18,2),
    @SumMoney decimal(18,2), @UnpaidMoney decimal(18,2), @PaymentDate datetime, @ReceivBillDate datetime, @ConfirmDate datetime,
    @ReceivInvoiceDate datetime, @MakeInvoiceDate datetime, @InvoiceCode varchar(50), @FaPiaoLeiXing varchar(50),
    @AtemRemark varchar(500), @Remark varchar(500), @CheckState varchar(50), @RecordDate datetime, @Recorder varchar(50),
    @Modifier varchar(50), @ModifyDate datetime
AS
UPDATE T_Balance_PayableInfoOfTrans SET BillNo = @BillNo, TheirRange = @TheirRange, Type = @Type,
    TransportCompanyCode = @TransportCompanyCode, TransportCompanyName = @TransportCompanyName, TranOwner = @TranOwner,
    FirstCarNumber = @FirstCarNumber, MonthBalanceType = @MonthBalanceType, BillingStaff = @BillingStaff,
    MakeInvoiceCompany = @MakeInvoiceCompany, PaymentCompany = @PaymentCompany, CurrencyType = @CurrencyType,
    AmountReceivable = @AmountReceivable, HedgeMoney = @HedgeMoney, RequestMoney = @RequestMoney,
    UnRequestMoney = @UnRequestMoney, SumMoney = @SumMoney, UnpaidMoney = @UnpaidMoney, PaymentDate = @PaymentDate,
    ReceivBillDate = @ReceivBillDate, ConfirmDate = @ConfirmDate, ReceivInvoiceDate = @ReceivInvoiceDate,
    MakeInvoiceDate = @MakeInvoiceDate, InvoiceCode = @InvoiceCode, FaPiaoLeiXing = @FaPiaoLeiXing, AtemRemark = @AtemRemark,
    Remark = @Remark, CheckState = @CheckState, RecordDate = @RecordDate, Recorder = @Recorder, Modifier = @Modifier,
    ModifyDate = @ModifyDate
WHERE RowID = @RowID
GO

CREATE PROCEDURE delete_T_Balance_PayableInfoOfTrans
    @RowID decimal(18,0)
AS
DELETE FROM T_Balance_PayableInfoOfTrans WHERE RowID = @RowID
GO

CREATE PROCEDURE rp_InT_Balance_PayableInfoOfTransDetail
    @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @PayedDate datetime, @CheckState varchar(50), @Payer varchar(50),
    @Remark varchar(500)
AS
INSERT INTO T_Balance_PayableInfoOfTransDetail (FatherRowID, PayedMoney, PayedDate, CheckState, Payer, Remark)
VALUES (@FatherRowID, @PayedMoney, @PayedDate, @CheckState, @Payer, @Remark)
GO

CREATE PROCEDURE rp_upT_Balance_PayableInfoOfTransDetail
    @RowID decimal(18,0), @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @PayedDate datetime, @CheckState varchar(50),
    @Payer varchar(50), @Remark varchar(500)
AS
UPDATE T_Balance_PayableInfoOfTransDetail SET FatherRowID = @FatherRowID, PayedMoney = @PayedMoney, PayedDate = @PayedDate,
    CheckState = @CheckState, Payer = @Payer, Remark = @Remark
WHERE RowID = @RowID
GO

-- the library sends the whole row; only RowID picks the line
CREATE PROCEDURE delete_T_Balance_PayableInfoOfTransDetail
    @RowID decimal(18,0), @FatherRowID decimal(18,0) = NULL, @PayedMoney decimal(18,2) = NULL, @PayedDate datetime = NULL,
    @CheckState varchar(50) = NULL, @Payer varchar(50) = NULL, @Remark varchar(500) = NULL
AS
DELETE FROM T_Balance_PayableInfoOfTransDetail WHERE RowID = @RowID
GO

CREATE PROCEDURE rp_InT_Balance_PayableInfoOfTransRequestDetail
    @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @RequestMoneyDate datetime, @Requester varchar(50),
    @RequestMoney decimal(18,2), @RequestMoneyIsAuditing char(1), @RequestMoneyAuditer varchar(50),
    @RequestMoneyAuditDate datetime, @Remark varchar(500)
AS
INSERT INTO T_Balance_PayableInfoOfTransRequestDetail (FatherRowID, PayedMoney, RequestMoneyDate, Requester, RequestMoney,
    RequestMoneyIsAuditing, RequestMoneyAuditer, RequestMoneyAuditDate, Remark)
VALUES (@FatherRowID, @PayedMoney, @RequestMoneyDate, @Requester, @RequestMoney,
    @RequestMoneyIsAuditing, @RequestMoneyAuditer, @RequestMoneyAuditDate, @Remark)
GO

CREATE PROCEDURE rp_upT_Balance_PayableInfoOfTransRequestDetail
    @RowID decimal(18,0), @FatherRowID decimal(18,0), @PayedMoney decimal(18,2), @RequestMoneyDate datetime,
    @Requester varchar(50), @RequestMoney decimal(18,2), @RequestMoneyIsAuditing char(1), @RequestMoneyAuditer varchar(50),
    @RequestMoneyAuditDate datetime, @Remark varchar(500)
AS
UPDATE T_Balance_PayableInfoOfTransRequestDetail SET FatherRowID = @FatherRowID, PayedMoney = @PayedMoney,
    RequestMoneyDate = @RequestMoneyDate, Requester = @Requester, RequestMoney = @RequestMoney,
    RequestMoneyIsAuditing = @RequestMoneyIsAuditing, RequestMoneyAuditer = @RequestMoneyAuditer,
    RequestMoneyAuditDate = @RequestMoneyAuditDate, Remark = @Remark
WHERE RowID = @RowID
GO

-- the library sends the whole row; only RowID picks the line
CREATE PROCEDURE delete_T_Balance_PayableInfoOfTransRequestDetail
    @RowID decimal(18,0), @FatherRowID decimal(18,0) = NULL, @PayedMoney decimal(18,2) = NULL, @RequestMoneyDate datetime = NULL,
    @Requester varchar(50) = NULL, @RequestMoney decimal(18,2) = NULL, @RequestMoneyIsAuditing char(1) = NULL,
    @RequestMoneyAuditer varchar(50) = NULL, @RequestMoneyAuditDate datetime = NULL, @Remark varchar(500) = NULL
AS
DELETE FROM T_Balance_PayableInfoOfTransRequestDetail WHERE RowID = @RowID
GO
