-- 短途结算 (J16–J19): short-haul waybills and the supplier bills (T_ShortAttemBlanceBill) they are put on.

-- 短途运单. Bill_Code is the bill the waybill is on, 'N' while it is on none; TransCharge/Remk are its charge and remark.
CREATE TABLE T_ShortTransShipMain (
    BillCode varchar(50) NOT NULL PRIMARY KEY,
    Bill_Code varchar(20) NOT NULL DEFAULT 'N',
    ShipDate datetime NULL,
    ShortTranshipUnit varchar(200) NULL,
    TransCharge decimal(18,2) NULL,
    Remk varchar(500) NULL
)
GO

-- 短途对账单. Bill_Code = 'DT' + yyyyMM + 4-digit running number, made by P_ShortAttemBlanceBill_ADD.
CREATE TABLE T_ShortAttemBlanceBill (
    Bill_Code varchar(20) NOT NULL PRIMARY KEY,
    Bill_Year varchar(4) NULL,
    Bill_Month varchar(2) NULL,
    Bill_Index varchar(10) NULL,
    Bill_BalanceCustCode varchar(50) NULL,
    Bill_BalanceCust varchar(200) NULL,
    Bill_TransCharge decimal(18,2) NULL,
    RecAppMony decimal(18,2) NULL,
    OtherDeductedFee decimal(18,2) NULL,
    AmerceMony decimal(18,2) NULL,
    Bill_Money decimal(18,2) NULL,
    Bill_Currency varchar(20) NULL,
    Bill_Remk varchar(500) NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    WayB_Audit char(1) NULL,
    WayB_AuditingMan varchar(50) NULL,
    WayB_AuditingDate datetime NULL
)
GO

-- 短途运单信息: the waybills with the bill they are on.
CREATE VIEW V_ShortTransShipInfo
AS
SELECT BillCode, Bill_Code, ShipDate, ShortTranshipUnit, TransCharge, Remk
FROM T_ShortTransShipMain
GO

-- 短途应付: the payable side of the waybills, read as candidates for a bill (Bill_Code = 'N').
CREATE VIEW V_ShortTransShipMain_YF
AS
SELECT BillCode, Bill_Code, ShipDate, ShortTranshipUnit, TransCharge, Remk
FROM T_ShortTransShipMain
GO

CREATE PROCEDURE P_ShortAttemBlanceBill_ADD
    @Bill_Code varchar(20) = NULL OUTPUT,
    @Bill_Year varchar(4) = NULL,
    @Bill_Month varchar(2) = NULL,
    @Bill_Index varchar(10) = NULL,
    @Bill_BalanceCustCode varchar(50) = NULL,
    @Bill_BalanceCust varchar(200) = NULL,
    @Bill_TransCharge decimal(18,2) = NULL,
    @RecAppMony decimal(18,2) = NULL,
    @OtherDeductedFee decimal(18,2) = NULL,
    @AmerceMony decimal(18,2) = NULL,
    @Bill_Money decimal(18,2) = NULL,
    @Bill_Currency varchar(20) = NULL,
    @Bill_Remk varchar(500) = NULL,
    @Recorder varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(50) = NULL,
    @WayB_AuditingDate datetime = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8)
    DECLARE @Next int
    SET @Prefix = 'DT' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @Next = ISNULL(MAX(CAST(RIGHT(Bill_Code, 4) AS int)), 0) + 1
        FROM T_ShortAttemBlanceBill WHERE Bill_Code LIKE @Prefix + '%'
    SET @Bill_Code = @Prefix + RIGHT('000' + CAST(@Next AS varchar(4)), 4)
    INSERT INTO T_ShortAttemBlanceBill (Bill_Code, Bill_Year, Bill_Month, Bill_Index, Bill_BalanceCustCode, Bill_BalanceCust,
        Bill_TransCharge, RecAppMony, OtherDeductedFee, AmerceMony, Bill_Money, Bill_Currency, Bill_Remk, Recorder, RecordDate,
        WayB_Audit, WayB_AuditingMan, WayB_AuditingDate)
    VALUES (@Bill_Code, @Bill_Year, @Bill_Month, @Bill_Index, @Bill_BalanceCustCode, @Bill_BalanceCust,
        @Bill_TransCharge, @RecAppMony, @OtherDeductedFee, @AmerceMony, @Bill_Money, @Bill_Currency, @Bill_Remk, @Recorder, @RecordDate,
        @WayB_Audit, @WayB_AuditingMan, @WayB_AuditingDate)
END
GO

CREATE PROCEDURE P_ShortAttemBlanceBill_Update
    @Bill_Code varchar(20),
    @Bill_Year varchar(4) = NULL,
    @Bill_Month varchar(2) = NULL,
    @Bill_Index varchar(10) = NULL,
    @Bill_BalanceCustCode varchar(50) = NULL,
    @Bill_BalanceCust varchar(200) = NULL,
    @Bill_TransCharge decimal(18,2) = NULL,
    @RecAppMony decimal(18,2) = NULL,
    @OtherDeductedFee decimal(18,2) = NULL,
    @AmerceMony decimal(18,2) = NULL,
    @Bill_Money decimal(18,2) = NULL,
    @Bill_Currency varchar(20) = NULL,
    @Bill_Remk varchar(500) = NULL,
    @Recorder varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(50) = NULL,
    @WayB_AuditingDate datetime = NULL
AS
BEGIN
    UPDATE T_ShortAttemBlanceBill SET
        Bill_Year = @Bill_Year,
        Bill_Month = @Bill_Month,
        Bill_Index = @Bill_Index,
        Bill_BalanceCustCode = @Bill_BalanceCustCode,
        Bill_BalanceCust = @Bill_BalanceCust,
        Bill_TransCharge = @Bill_TransCharge,
        RecAppMony = @RecAppMony,
        OtherDeductedFee = @OtherDeductedFee,
        AmerceMony = @AmerceMony,
        Bill_Money = @Bill_Money,
        Bill_Currency = @Bill_Currency,
        Bill_Remk = @Bill_Remk,
        Recorder = @Recorder,
        RecordDate = @RecordDate,
        WayB_Audit = @WayB_Audit,
        WayB_AuditingMan = @WayB_AuditingMan,
        WayB_AuditingDate = @WayB_AuditingDate
    WHERE Bill_Code = @Bill_Code
END
GO

-- 删除短途对账单: its waybills go back to 'N' (on no bill).
CREATE PROCEDURE P_ShortAttemBlanceBill_Delete
    @Bill_Code varchar(20)
AS
BEGIN
    UPDATE T_ShortTransShipMain SET Bill_Code = 'N' WHERE Bill_Code = @Bill_Code
    DELETE FROM T_ShortAttemBlanceBill WHERE Bill_Code = @Bill_Code
END
GO

-- 更新结算付款费用: the charge and remark of one waybill; the row count tells whether it exists.
CREATE PROCEDURE P_ShortTranFee_Update
    @BillCode varchar(50) = NULL,
    @Charge decimal(18,2) = NULL,
    @Remk varchar(500) = NULL
AS
BEGIN
    UPDATE T_ShortTransShipMain SET TransCharge = @Charge, Remk = @Remk WHERE BillCode = @BillCode
END
GO

-- 补录单据: the waybills of bill @Bill_Code1 are put on bill @Bill_Code2, whose charge is summed again from its waybills.
CREATE PROCEDURE P_supplementShortAttemBlanceBill
    @Bill_Code1 varchar(20),
    @Bill_Code2 varchar(20)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM T_ShortAttemBlanceBill WHERE Bill_Code = @Bill_Code1)
        OR NOT EXISTS (SELECT 1 FROM T_ShortAttemBlanceBill WHERE Bill_Code = @Bill_Code2)
    BEGIN
        RAISERROR (N'短途对账单不存在', 16, 1)
        RETURN
    END
    UPDATE T_ShortTransShipMain SET Bill_Code = @Bill_Code2 WHERE Bill_Code = @Bill_Code1
    UPDATE T_ShortAttemBlanceBill
        SET Bill_TransCharge = (SELECT ISNULL(SUM(TransCharge), 0) FROM T_ShortTransShipMain WHERE Bill_Code = @Bill_Code2)
    WHERE Bill_Code = @Bill_Code2
END
GO
