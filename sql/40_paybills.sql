-- 营运成本应付账单与费用返还单 (J20–J23)：账单表、来源表及其存储过程
-- 账单号 = 前缀 + 年月(yyyyMM) + 四位流水号，由 _ADD 过程生成并经 @BillNO 返回

-- 账单应付单（运输费用账单）
CREATE TABLE T_OperateCostPayAbleBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    SuppName varchar(100) NULL,
    SuppCode varchar(20) NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    Modifier varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL,
    BillType varchar(10) NULL
)
GO

CREATE PROCEDURE P_OperateCostPayAbleBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL,
    @BillType varchar(10) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'YF' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_OperateCostPayAbleBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_OperateCostPayAbleBill (BillNO, TheirRange, SuppName, SuppCode, PayMoney, RepMoney, BillMoney, Currency, Remark, Recorder, Operation_Company_Code, Sys_Company_Code, BillType)
    VALUES (@BillNO, @TheirRange, @SuppName, @SuppCode, @PayMoney, @RepMoney, @BillMoney, @Currency, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code, @BillType)
END
GO

CREATE PROCEDURE P_OperateCostPayAbleBill_Update
    @BillNO varchar(20),
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Modifier varchar(20) = NULL
AS
BEGIN
    UPDATE T_OperateCostPayAbleBill SET TheirRange = @TheirRange, SuppName = @SuppName, SuppCode = @SuppCode,
        PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney, Currency = @Currency,
        Remark = @Remark, Modifier = @Modifier
    WHERE BillNO = @BillNO
END
GO

CREATE PROCEDURE P_OperateCostPayAbleBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_OperateCostPayAbleBill WHERE BillNO = @BillNO
END
GO

-- 账单其他应付单（其它代付款账单）
CREATE TABLE T_OperateCostOtherPayAbleBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    SuppName varchar(100) NULL,
    SuppCode varchar(20) NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    Modifier varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL,
    BillType varchar(10) NULL
)
GO

CREATE PROCEDURE P_OperateCostOtherPayAbleBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL,
    @BillType varchar(10) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'QF' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_OperateCostOtherPayAbleBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_OperateCostOtherPayAbleBill (BillNO, TheirRange, SuppName, SuppCode, PayMoney, RepMoney, BillMoney, Currency, Remark, Recorder, Operation_Company_Code, Sys_Company_Code, BillType)
    VALUES (@BillNO, @TheirRange, @SuppName, @SuppCode, @PayMoney, @RepMoney, @BillMoney, @Currency, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code, @BillType)
END
GO

CREATE PROCEDURE P_OperateCostOtherPayAbleBill_Update
    @BillNO varchar(20),
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Modifier varchar(20) = NULL
AS
BEGIN
    UPDATE T_OperateCostOtherPayAbleBill SET TheirRange = @TheirRange, SuppName = @SuppName, SuppCode = @SuppCode,
        PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney, Currency = @Currency,
        Remark = @Remark, Modifier = @Modifier
    WHERE BillNO = @BillNO
END
GO

CREATE PROCEDURE P_OperateCostOtherPayAbleBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_OperateCostOtherPayAbleBill WHERE BillNO = @BillNO
END
GO

-- 总账月报应付单汇总（营运其它成本暂付清单）
CREATE TABLE T_SumOperateCostPayAbleBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    SuppName varchar(100) NULL,
    SuppCode varchar(20) NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    Modifier varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL,
    BillType varchar(10) NULL,
    IsAuditing char(1) NULL,
    AuditingDate datetime NULL,
    Auditor varchar(20) NULL
)
GO

CREATE PROCEDURE P_SumOperateCostPayAbleBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL,
    @BillType varchar(10) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'ZF' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_SumOperateCostPayAbleBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_SumOperateCostPayAbleBill (BillNO, TheirRange, SuppName, SuppCode, PayMoney, RepMoney, BillMoney, Currency, Remark, Recorder, Operation_Company_Code, Sys_Company_Code, BillType)
    VALUES (@BillNO, @TheirRange, @SuppName, @SuppCode, @PayMoney, @RepMoney, @BillMoney, @Currency, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code, @BillType)
END
GO

CREATE PROCEDURE P_SumOperateCostPayAbleBill_Update
    @BillNO varchar(20),
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Modifier varchar(20) = NULL
AS
BEGIN
    UPDATE T_SumOperateCostPayAbleBill SET TheirRange = @TheirRange, SuppName = @SuppName, SuppCode = @SuppCode,
        PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney, Currency = @Currency,
        Remark = @Remark, Modifier = @Modifier
    WHERE BillNO = @BillNO
END
GO

CREATE PROCEDURE P_SumOperateCostPayAbleBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_SumOperateCostPayAbleBill WHERE BillNO = @BillNO
END
GO

-- 三期费用返还单
CREATE TABLE T_SumOperateCostRerecoverBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    SuppName varchar(100) NULL,
    SuppCode varchar(20) NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    Modifier varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL
)
GO

CREATE PROCEDURE P_SumOperateCostRerecoverBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'SF' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_SumOperateCostRerecoverBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_SumOperateCostRerecoverBill (BillNO, TheirRange, SuppName, SuppCode, PayMoney, RepMoney, BillMoney, Currency, Remark, Recorder, Operation_Company_Code, Sys_Company_Code)
    VALUES (@BillNO, @TheirRange, @SuppName, @SuppCode, @PayMoney, @RepMoney, @BillMoney, @Currency, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code)
END
GO

CREATE PROCEDURE P_SumOperateCostRerecoverBill_Update
    @BillNO varchar(20),
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Modifier varchar(20) = NULL
AS
BEGIN
    UPDATE T_SumOperateCostRerecoverBill SET TheirRange = @TheirRange, SuppName = @SuppName, SuppCode = @SuppCode,
        PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney, Currency = @Currency,
        Remark = @Remark, Modifier = @Modifier
    WHERE BillNO = @BillNO
END
GO

CREATE PROCEDURE P_SumOperateCostRerecoverBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_SumOperateCostRerecoverBill WHERE BillNO = @BillNO
END
GO

-- 自主营业务费用返还单
CREATE TABLE T_OperateCostRerecoverBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    SuppName varchar(100) NULL,
    SuppCode varchar(20) NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Currency varchar(20) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    Modifier varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL
)
GO

CREATE PROCEDURE P_OperateCostRerecoverBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'FH' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_OperateCostRerecoverBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_OperateCostRerecoverBill (BillNO, TheirRange, SuppName, SuppCode, PayMoney, RepMoney, BillMoney, Currency, Remark, Recorder, Operation_Company_Code, Sys_Company_Code)
    VALUES (@BillNO, @TheirRange, @SuppName, @SuppCode, @PayMoney, @RepMoney, @BillMoney, @Currency, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code)
END
GO

CREATE PROCEDURE P_OperateCostRerecoverBill_Update
    @BillNO varchar(20),
    @TheirRange varchar(20) = NULL,
    @SuppName varchar(100) = NULL,
    @SuppCode varchar(20) = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Currency varchar(20) = NULL,
    @Remark varchar(500) = NULL,
    @Modifier varchar(20) = NULL
AS
BEGIN
    UPDATE T_OperateCostRerecoverBill SET TheirRange = @TheirRange, SuppName = @SuppName, SuppCode = @SuppCode,
        PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney, Currency = @Currency,
        Remark = @Remark, Modifier = @Modifier
    WHERE BillNO = @BillNO
END
GO

CREATE PROCEDURE P_OperateCostRerecoverBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_OperateCostRerecoverBill WHERE BillNO = @BillNO
END
GO

-- 运输费用应付明细（BillNO 为所属账单号）
CREATE TABLE T_OperateCostPayAbleInfo (
    BillCode varchar(20) NOT NULL,
    SuppCode varchar(20) NOT NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, SuppCode)
)
GO

-- 运输费用应付汇总明细
CREATE TABLE T_OperateCostPayAbleInfoCollect (
    BillCode varchar(20) NOT NULL,
    SuppCode varchar(20) NOT NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, SuppCode)
)
GO

-- 其它代付款明细
CREATE TABLE T_OperateCostOtherPayAbleInfo (
    BillCode varchar(20) NOT NULL,
    SuppCode varchar(20) NOT NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, SuppCode)
)
GO

-- 总账月报应付明细
CREATE TABLE T_SumOperateCostPayAbleInfo (
    BillCode varchar(20) NOT NULL,
    SuppCode varchar(20) NOT NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, SuppCode)
)
GO

-- 总账月报应付汇总明细
CREATE TABLE T_SumOperateCostPayAbleInfoCollect (
    BillCode varchar(20) NOT NULL,
    SuppCode varchar(20) NOT NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, SuppCode)
)
GO

-- 三期费用明细（BillNO 为三期费用返还单号）
CREATE TABLE T_OperateCostCharge (
    BillCode varchar(20) NOT NULL,
    ItmCode varchar(20) NOT NULL,
    SuppCode varchar(20) NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, ItmCode)
)
GO

-- 自主营业务费用明细（BillNO 为自主营业务费用返还单号）
CREATE TABLE T_OperateCostCharge_2015 (
    BillCode varchar(20) NOT NULL,
    ItmCode varchar(20) NOT NULL,
    SuppCode varchar(20) NULL,
    BillNO varchar(20) NULL,
    PRIMARY KEY (BillCode, ItmCode)
)
GO
