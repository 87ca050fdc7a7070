-- JIT 账单、收费对帐单与仓储结算单 (J24–J26)：表与存储过程
-- 单号 = 前缀 + 年月(yyyyMM) + 四位流水号，由 _ADD 过程生成并经 OUTPUT 参数返回

-- JIT运输费用账单主表
CREATE TABLE T_JitBillMain (
    BillNo varchar(20) NOT NULL PRIMARY KEY,
    TheirRange datetime NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    RecordDate datetime NULL,
    IsAuditing char(1) NULL,
    AuditingDate datetime NULL,
    Auditor varchar(20) NULL
)
GO

CREATE PROCEDURE P_JitBillMain_ADD
    @BillNo varchar(20) OUTPUT,
    @TheirRange datetime = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @IsAuditing char(1) = NULL,
    @AuditingDate datetime = NULL,
    @Auditor varchar(20) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'JT' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNo, 4) AS int)), 0) + 1 FROM T_JitBillMain WHERE BillNo LIKE @Prefix + '%'
    SET @BillNo = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_JitBillMain (BillNo, TheirRange, PayMoney, RepMoney, BillMoney, Remark, Recorder, RecordDate, IsAuditing, AuditingDate, Auditor)
    VALUES (@BillNo, @TheirRange, @PayMoney, @RepMoney, @BillMoney, @Remark, @Recorder, @RecordDate, @IsAuditing, @AuditingDate, @Auditor)
END
GO

CREATE PROCEDURE P_JitBillMain_Update
    @BillNo varchar(20),
    @TheirRange datetime = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @IsAuditing char(1) = NULL,
    @AuditingDate datetime = NULL,
    @Auditor varchar(20) = NULL
AS
BEGIN
    UPDATE T_JitBillMain SET TheirRange = @TheirRange, PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney,
        Remark = @Remark, Recorder = @Recorder, RecordDate = @RecordDate, IsAuditing = @IsAuditing,
        AuditingDate = @AuditingDate, Auditor = @Auditor
    WHERE BillNo = @BillNo
END
GO

CREATE PROCEDURE P_JitBillMain_Delete
    @BillNo varchar(20)
AS
BEGIN
    DELETE FROM T_JitBillMain WHERE BillNo = @BillNo
END
GO

-- JIT运输费用账单明细：每日托盘数，按 (BillNo, Date) 区分
CREATE TABLE T_JitBillDetails (
    BillNo varchar(20) NOT NULL,
    [Date] datetime NOT NULL,
    YesterdayPlate int NULL,
    InPlate int NULL,
    OutPlate int NULL,
    RemainPlate int NULL,
    BalancePlate int NULL,
    BalanceMoney decimal(18,2) NULL,
    TheirRange datetime NULL,
    PRIMARY KEY (BillNo, [Date])
)
GO

CREATE PROCEDURE P_JitBillDetails_ADD
    @Date datetime,
    @YesterdayPlate int = NULL,
    @InPlate int = NULL,
    @OutPlate int = NULL,
    @RemainPlate int = NULL,
    @BalancePlate int = NULL,
    @BalanceMoney decimal(18,2) = NULL,
    @BillNo varchar(20),
    @TheirRange datetime = NULL
AS
BEGIN
    INSERT INTO T_JitBillDetails (BillNo, [Date], YesterdayPlate, InPlate, OutPlate, RemainPlate, BalancePlate, BalanceMoney, TheirRange)
    VALUES (@BillNo, @Date, @YesterdayPlate, @InPlate, @OutPlate, @RemainPlate, @BalancePlate, @BalanceMoney, @TheirRange)
END
GO

CREATE PROCEDURE P_JitBillDetails_Update
    @Date datetime,
    @YesterdayPlate int = NULL,
    @InPlate int = NULL,
    @OutPlate int = NULL,
    @RemainPlate int = NULL,
    @BalancePlate int = NULL,
    @BalanceMoney decimal(18,2) = NULL,
    @BillNo varchar(20),
    @TheirRange datetime = NULL
AS
BEGIN
    UPDATE T_JitBillDetails SET YesterdayPlate = @YesterdayPlate, InPlate = @InPlate, OutPlate = @OutPlate, RemainPlate = @RemainPlate,
        BalancePlate = @BalancePlate, BalanceMoney = @BalanceMoney, TheirRange = @TheirRange
    WHERE BillNo = @BillNo AND [Date] = @Date
END
GO

-- 删除按明细行的键：单号与日期
CREATE PROCEDURE P_JitBillDetails_Delete
    @Date datetime,
    @BillNo varchar(20)
AS
BEGIN
    DELETE FROM T_JitBillDetails WHERE BillNo = @BillNo AND [Date] = @Date
END
GO

-- JIT转运费用账单主表
CREATE TABLE T_JitTransBillMain (
    BillNo varchar(20) NOT NULL PRIMARY KEY,
    TheirRange datetime NULL,
    PayMoney decimal(18,2) NULL,
    RepMoney decimal(18,2) NULL,
    BillMoney decimal(18,2) NULL,
    Remark varchar(500) NULL,
    Recorder varchar(20) NULL,
    RecordDate datetime NULL,
    IsAuditing char(1) NULL,
    AuditingDate datetime NULL,
    Auditor varchar(20) NULL
)
GO

CREATE PROCEDURE P_JitTransBillMain_ADD
    @BillNo varchar(20) OUTPUT,
    @TheirRange datetime = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @IsAuditing char(1) = NULL,
    @AuditingDate datetime = NULL,
    @Auditor varchar(20) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'JZ' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNo, 4) AS int)), 0) + 1 FROM T_JitTransBillMain WHERE BillNo LIKE @Prefix + '%'
    SET @BillNo = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_JitTransBillMain (BillNo, TheirRange, PayMoney, RepMoney, BillMoney, Remark, Recorder, RecordDate, IsAuditing, AuditingDate, Auditor)
    VALUES (@BillNo, @TheirRange, @PayMoney, @RepMoney, @BillMoney, @Remark, @Recorder, @RecordDate, @IsAuditing, @AuditingDate, @Auditor)
END
GO

CREATE PROCEDURE P_JitTransBillMain_Update
    @BillNo varchar(20),
    @TheirRange datetime = NULL,
    @PayMoney decimal(18,2) = NULL,
    @RepMoney decimal(18,2) = NULL,
    @BillMoney decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @IsAuditing char(1) = NULL,
    @AuditingDate datetime = NULL,
    @Auditor varchar(20) = NULL
AS
BEGIN
    UPDATE T_JitTransBillMain SET TheirRange = @TheirRange, PayMoney = @PayMoney, RepMoney = @RepMoney, BillMoney = @BillMoney,
        Remark = @Remark, Recorder = @Recorder, RecordDate = @RecordDate, IsAuditing = @IsAuditing,
        AuditingDate = @AuditingDate, Auditor = @Auditor
    WHERE BillNo = @BillNo
END
GO

CREATE PROCEDURE P_JitTransBillMain_Delete
    @BillNo varchar(20)
AS
BEGIN
    DELETE FROM T_JitTransBillMain WHERE BillNo = @BillNo
END
GO

-- JIT转运费用账单明细：每日托盘数，按 (BillNo, Date) 区分
CREATE TABLE T_JitTransBillDetails (
    BillNo varchar(20) NOT NULL,
    [Date] datetime NOT NULL,
    YesterdayPlate int NULL,
    InPlate int NULL,
    OutPlate int NULL,
    RemainPlate int NULL,
    BalancePlate int NULL,
    BalanceMoney decimal(18,2) NULL,
    TheirRange datetime NULL,
    PRIMARY KEY (BillNo, [Date])
)
GO

CREATE PROCEDURE P_JitTransBillDetails_ADD
    @Date datetime,
    @YesterdayPlate int = NULL,
    @InPlate int = NULL,
    @OutPlate int = NULL,
    @RemainPlate int = NULL,
    @BalancePlate int = NULL,
    @BalanceMoney decimal(18,2) = NULL,
    @BillNo varchar(20),
    @TheirRange datetime = NULL
AS
BEGIN
    INSERT INTO T_JitTransBillDetails (BillNo, [Date], YesterdayPlate, InPlate, OutPlate, RemainPlate, BalancePlate, BalanceMoney, TheirRange)
    VALUES (@BillNo, @Date, @YesterdayPlate, @InPlate, @OutPlate, @RemainPlate, @BalancePlate, @BalanceMoney, @TheirRange)
END
GO

CREATE PROCEDURE P_JitTransBillDetails_Update
    @Date datetime,
    @YesterdayPlate int = NULL,
    @InPlate int = NULL,
    @OutPlate int = NULL,
    @RemainPlate int = NULL,
    @BalancePlate int = NULL,
    @BalanceMoney decimal(18,2) = NULL,
    @BillNo varchar(20),
    @TheirRange datetime = NULL
AS
BEGIN
    UPDATE T_JitTransBillDetails SET YesterdayPlate = @YesterdayPlate, InPlate = @InPlate, OutPlate = @OutPlate, RemainPlate = @RemainPlate,
        BalancePlate = @BalancePlate, BalanceMoney = @BalanceMoney, TheirRange = @TheirRange
    WHERE BillNo = @BillNo AND [Date] = @Date
END
GO

-- 删除按明细行的键：单号与日期
CREATE PROCEDURE P_JitTransBillDetails_Delete
    @Date datetime,
    @BillNo varchar(20)
AS
BEGIN
    DELETE FROM T_JitTransBillDetails WHERE BillNo = @BillNo AND [Date] = @Date
END
GO

-- 收费对帐单主表
CREATE TABLE T_CostRecAbleBill (
    BillNO varchar(20) NOT NULL PRIMARY KEY,
    TheirRange varchar(20) NULL,
    CustCode varchar(10) NULL,
    CustName varchar(60) NULL,
    ServiceTypeCode varchar(10) NULL,
    ServiceTypeName varchar(20) NULL,
    Remark varchar(1000) NULL,
    Recorder varchar(20) NULL,
    Operation_Company_Code varchar(20) NULL,
    Sys_Company_Code varchar(20) NULL
)
GO

CREATE PROCEDURE P_CostRecAbleBill_ADD
    @BillNO varchar(20) OUTPUT,
    @TheirRange varchar(20) = NULL,
    @CustCode varchar(10) = NULL,
    @CustName varchar(60) = NULL,
    @ServiceTypeCode varchar(10) = NULL,
    @ServiceTypeName varchar(20) = NULL,
    @Remark varchar(1000) = NULL,
    @Recorder varchar(20) = NULL,
    @Operation_Company_Code varchar(20) = NULL,
    @Sys_Company_Code varchar(20) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'DZ' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillNO, 4) AS int)), 0) + 1 FROM T_CostRecAbleBill WHERE BillNO LIKE @Prefix + '%'
    SET @BillNO = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_CostRecAbleBill (BillNO, TheirRange, CustCode, CustName, ServiceTypeCode, ServiceTypeName, Remark, Recorder, Operation_Company_Code, Sys_Company_Code)
    VALUES (@BillNO, @TheirRange, @CustCode, @CustName, @ServiceTypeCode, @ServiceTypeName, @Remark, @Recorder, @Operation_Company_Code, @Sys_Company_Code)
END
GO

CREATE PROCEDURE P_CostRecAbleBill_Delete
    @BillNO varchar(20)
AS
BEGIN
    DELETE FROM T_CostRecAbleBill WHERE BillNO = @BillNO
END
GO

-- 收费对帐单明细：每行一条运输记录（V_ReceivableTransportInformation 的行），BillNO 为对帐单号
CREATE TABLE T_CostRecAbleBillDetail (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ComputeVehicleDate datetime NULL,
    FinishDate datetime NULL,
    CN_AttemperVehicleCode varchar(20) NULL,
    CN_DispatchingCode varchar(20) NULL,
    CN_FirstCarNumber varchar(20) NULL,
    CN_CarTpye varchar(20) NULL,
    CN_TransportCompanyName varchar(200) NULL,
    CN_BalanceCarTpye varchar(20) NULL,
    CN_TransportCompanyCode varchar(10) NULL,
    HK_AttemperVehicleCode varchar(20) NULL,
    HK_FirstCarNumber varchar(20) NULL,
    HK_CarTpye varchar(20) NULL,
    HK_TransportCompanyCode varchar(10) NULL,
    HK_BalanceCarTpye varchar(20) NULL,
    HK_TransportCompanyName varchar(200) NULL,
    CN_beginCityCode varchar(50) NULL,
    CN_beginCity varchar(50) NULL,
    CN_transferCityCode varchar(50) NULL,
    CN_transferCity varchar(50) NULL,
    CN_endcityCode varchar(50) NULL,
    CN_BussinType varchar(50) NULL,
    CN_endcity varchar(50) NULL,
    HK_beginCityCode varchar(50) NULL,
    HK_beginCity varchar(50) NULL,
    HK_transferCityCode varchar(50) NULL,
    HK_transferCity varchar(50) NULL,
    HK_endcityCode varchar(50) NULL,
    HK_endcity varchar(50) NULL,
    HK_BussinType varchar(50) NULL,
    beginCityCode varchar(50) NULL,
    beginCity varchar(50) NULL,
    transferCity varchar(50) NULL,
    endcityCode varchar(50) NULL,
    endcity varchar(50) NULL,
    transferCityCode varchar(50) NULL,
    DispatchingType varchar(50) NULL,
    ReAuditor varchar(20) NULL,
    ReAuditingDate datetime NULL,
    FatherDispatchingCode varchar(20) NULL,
    DispatchingCode varchar(20) NULL,
    OrderCode varchar(20) NULL,
    BusinessCode varchar(20) NULL,
    ChildCode int NULL,
    Unit varchar(10) NULL,
    Funit varchar(10) NULL,
    CN_Trans decimal(18,2) NULL,
    HK_Trans decimal(18,2) NULL,
    F_OilAddCharge decimal(18,2) NULL,
    F_TransCharge decimal(18,2) NULL,
    PriceMode varchar(20) NULL,
    PriceCurrency varchar(20) NULL,
    Un_Trans decimal(18,2) NULL,
    HK_RouterBork decimal(18,2) NULL,
    CN_PushTruck decimal(18,2) NULL,
    HK_PushDay decimal(18,2) NULL,
    HK_PushNight decimal(18,2) NULL,
    CN_Wait decimal(18,2) NULL,
    HK_Wait decimal(18,2) NULL,
    CN_Safety decimal(18,2) NULL,
    CN_MutDP decimal(18,2) NULL,
    HK_MutDP decimal(18,2) NULL,
    HK_Bork decimal(18,2) NULL,
    HK_Rocase decimal(18,2) NULL,
    HK_Manifest decimal(18,2) NULL,
    HK_ManifestDel decimal(18,2) NULL,
    HK_InStock decimal(18,2) NULL,
    HK_OutStock decimal(18,2) NULL,
    CN_OtheChareRmk varchar(200) NULL,
    HK_OtheChareRmk varchar(200) NULL,
    CN_Remk varchar(300) NULL,
    HK_Remk varchar(300) NULL,
    CSIsAuditing varchar(1) NULL,
    HK_ReiCurrency varchar(50) NULL,
    HK_RouterBorkCharge decimal(18,2) NULL,
    CN_HighWayCharge decimal(18,2) NULL,
    HK_PushDayCharge decimal(18,2) NULL,
    CN_PushTruckCharge decimal(18,2) NULL,
    CN_LoadGoodsCharge decimal(18,2) NULL,
    CN_UnLoadGoodsCharge decimal(18,2) NULL,
    HK_PushNightCharge decimal(18,2) NULL,
    CN_WaitCharge decimal(18,2) NULL,
    HK_WaitCharge decimal(18,2) NULL,
    CN_SafetyAddCharge decimal(18,2) NULL,
    CN_SafetyRate decimal(18,4) NULL,
    CN_SafetyCharge decimal(18,2) NULL,
    CN_MutDPCharge decimal(18,2) NULL,
    HK_MutDPCharge decimal(18,2) NULL,
    HK_BorkCharge decimal(18,2) NULL,
    HK_RuleCharge decimal(18,2) NULL,
    HK_RocaseCharge decimal(18,2) NULL,
    HK_ManifestCharge decimal(18,2) NULL,
    HK_ManifestDelCharge decimal(18,2) NULL,
    HK_InStockCharge decimal(18,2) NULL,
    HK_OutStockCharge decimal(18,2) NULL,
    CN_OtherCharge decimal(18,2) NULL,
    HK_OtherCharge decimal(18,2) NULL,
    HK_LoadGoodsCharge decimal(18,2) NULL,
    HK_UnLoadGoodsCharge decimal(18,2) NULL,
    BussinType varchar(20) NULL,
    OrderDate datetime NULL,
    TradeTermsName varchar(50) NULL,
    InVoiceNO varchar(max) NULL,
    ShipperCode varchar(50) NULL,
    ShipperName varchar(100) NULL,
    ConsigneeCode varchar(50) NULL,
    ConsigneeName varchar(100) NULL,
    GoodsValue decimal(18,2) NULL,
    ValueCurrency varchar(50) NULL,
    GrossWeight decimal(18,3) NULL,
    Volume decimal(18,3) NULL,
    VolumeOfTimber decimal(18,3) NULL,
    Plate decimal(18,2) NULL,
    Carton decimal(18,2) NULL,
    Piece decimal(18,2) NULL,
    ExpensesWeight decimal(18,3) NULL,
    UseCompanyCode varchar(20) NULL,
    Seq int NULL,
    BalanceCustName varchar(50) NULL,
    BalanceCustCode varchar(20) NULL,
    Blancer varchar(150) NULL,
    MarketingRemark varchar(max) NULL,
    CN_HighWay decimal(18,2) NULL,
    IsAuditing varchar(2) NULL,
    Auditor varchar(20) NULL,
    AuditingDate datetime NULL,
    CN_LoadGoods decimal(18,2) NULL,
    CN_UnLoadGoods decimal(18,2) NULL,
    HK_LoadGoods decimal(18,2) NULL,
    HK_UnLoadGoods decimal(18,2) NULL,
    Remark varchar(max) NULL,
    HK_DispatchingCode varchar(20) NULL,
    daybal varchar(2) NULL,
    DCheRemark varchar(4000) NULL,
    TheirRange datetime NULL,
    BlbeginCity varchar(20) NULL,
    BltransferCity varchar(20) NULL,
    Blendcity varchar(20) NULL,
    SlbeginCity varchar(20) NULL,
    SltransferCity varchar(20) NULL,
    Slendcity varchar(20) NULL,
    S_TransCharge decimal(18,2) NULL,
    S_OilAddCharge decimal(18,2) NULL,
    CN_ShortTrans varchar(500) NULL,
    RecorderInfo varchar(85) NULL,
    Main_Business_Man varchar(50) NULL,
    BillNO varchar(20) NULL
)
GO

CREATE PROCEDURE P_CostRecAbleBillDetail_Traffic_ADD
    @ComputeVehicleDate datetime = NULL,
    @FinishDate datetime = NULL,
    @CN_AttemperVehicleCode varchar(20) = NULL,
    @CN_DispatchingCode varchar(20) = NULL,
    @CN_FirstCarNumber varchar(20) = NULL,
    @CN_CarTpye varchar(20) = NULL,
    @CN_TransportCompanyName varchar(200) = NULL,
    @CN_BalanceCarTpye varchar(20) = NULL,
    @CN_TransportCompanyCode varchar(10) = NULL,
    @HK_AttemperVehicleCode varchar(20) = NULL,
    @HK_FirstCarNumber varchar(20) = NULL,
    @HK_CarTpye varchar(20) = NULL,
    @HK_TransportCompanyCode varchar(10) = NULL,
    @HK_BalanceCarTpye varchar(20) = NULL,
    @HK_TransportCompanyName varchar(200) = NULL,
    @CN_beginCityCode varchar(50) = NULL,
    @CN_beginCity varchar(50) = NULL,
    @CN_transferCityCode varchar(50) = NULL,
    @CN_transferCity varchar(50) = NULL,
    @CN_endcityCode varchar(50) = NULL,
    @CN_BussinType varchar(50) = NULL,
    @CN_endcity varchar(50) = NULL,
    @HK_beginCityCode varchar(50) = NULL,
    @HK_beginCity varchar(50) = NULL,
    @HK_transferCityCode varchar(50) = NULL,
    @HK_transferCity varchar(50) = NULL,
    @HK_endcityCode varchar(50) = NULL,
    @HK_endcity varchar(50) = NULL,
    @HK_BussinType varchar(50) = NULL,
    @beginCityCode varchar(50) = NULL,
    @beginCity varchar(50) = NULL,
    @transferCity varchar(50) = NULL,
    @endcityCode varchar(50) = NULL,
    @endcity varchar(50) = NULL,
    @transferCityCode varchar(50) = NULL,
    @DispatchingType varchar(50) = NULL,
    @ReAuditor varchar(20) = NULL,
    @ReAuditingDate datetime = NULL,
    @FatherDispatchingCode varchar(20) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @OrderCode varchar(20) = NULL,
    @BusinessCode varchar(20) = NULL,
    @ChildCode int = NULL,
    @Unit varchar(10) = NULL,
    @Funit varchar(10) = NULL,
    @CN_Trans decimal(18,2) = NULL,
    @HK_Trans decimal(18,2) = NULL,
    @F_OilAddCharge decimal(18,2) = NULL,
    @F_TransCharge decimal(18,2) = NULL,
    @PriceMode varchar(20) = NULL,
    @PriceCurrency varchar(20) = NULL,
    @Un_Trans decimal(18,2) = NULL,
    @HK_RouterBork decimal(18,2) = NULL,
    @CN_PushTruck decimal(18,2) = NULL,
    @HK_PushDay decimal(18,2) = NULL,
    @HK_PushNight decimal(18,2) = NULL,
    @CN_Wait decimal(18,2) = NULL,
    @HK_Wait decimal(18,2) = NULL,
    @CN_Safety decimal(18,2) = NULL,
    @CN_MutDP decimal(18,2) = NULL,
    @HK_MutDP decimal(18,2) = NULL,
    @HK_Bork decimal(18,2) = NULL,
    @HK_Rocase decimal(18,2) = NULL,
    @HK_Manifest decimal(18,2) = NULL,
    @HK_ManifestDel decimal(18,2) = NULL,
    @HK_InStock decimal(18,2) = NULL,
    @HK_OutStock decimal(18,2) = NULL,
    @CN_OtheChareRmk varchar(200) = NULL,
    @HK_OtheChareRmk varchar(200) = NULL,
    @CN_Remk varchar(300) = NULL,
    @HK_Remk varchar(300) = NULL,
    @CSIsAuditing varchar(1) = NULL,
    @HK_ReiCurrency varchar(50) = NULL,
    @HK_RouterBorkCharge decimal(18,2) = NULL,
    @CN_HighWayCharge decimal(18,2) = NULL,
    @HK_PushDayCharge decimal(18,2) = NULL,
    @CN_PushTruckCharge decimal(18,2) = NULL,
    @CN_LoadGoodsCharge decimal(18,2) = NULL,
    @CN_UnLoadGoodsCharge decimal(18,2) = NULL,
    @HK_PushNightCharge decimal(18,2) = NULL,
    @CN_WaitCharge decimal(18,2) = NULL,
    @HK_WaitCharge decimal(18,2) = NULL,
    @CN_SafetyAddCharge decimal(18,2) = NULL,
    @CN_SafetyRate decimal(18,4) = NULL,
    @CN_SafetyCharge decimal(18,2) = NULL,
    @CN_MutDPCharge decimal(18,2) = NULL,
    @HK_MutDPCharge decimal(18,2) = NULL,
    @HK_BorkCharge decimal(18,2) = NULL,
    @HK_RuleCharge decimal(18,2) = NULL,
    @HK_RocaseCharge decimal(18,2) = NULL,
    @HK_ManifestCharge decimal(18,2) = NULL,
    @HK_ManifestDelCharge decimal(18,2) = NULL,
    @HK_InStockCharge decimal(18,2) = NULL,
    @HK_OutStockCharge decimal(18,2) = NULL,
    @CN_OtherCharge decimal(18,2) = NULL,
    @HK_OtherCharge decimal(18,2) = NULL,
    @HK_LoadGoodsCharge decimal(18,2) = NULL,
    @HK_UnLoadGoodsCharge decimal(18,2) = NULL,
    @BussinType varchar(20) = NULL,
    @OrderDate datetime = NULL,
    @TradeTermsName varchar(50) = NULL,
    @InVoiceNO varchar(max) = NULL,
    @ShipperCode varchar(50) = NULL,
    @ShipperName varchar(100) = NULL,
    @ConsigneeCode varchar(50) = NULL,
    @ConsigneeName varchar(100) = NULL,
    @GoodsValue decimal(18,2) = NULL,
    @ValueCurrency varchar(50) = NULL,
    @GrossWeight decimal(18,3) = NULL,
    @Volume decimal(18,3) = NULL,
    @VolumeOfTimber decimal(18,3) = NULL,
    @Plate decimal(18,2) = NULL,
    @Carton decimal(18,2) = NULL,
    @Piece decimal(18,2) = NULL,
    @ExpensesWeight decimal(18,3) = NULL,
    @UseCompanyCode varchar(20) = NULL,
    @Seq int = NULL,
    @BalanceCustName varchar(50) = NULL,
    @BalanceCustCode varchar(20) = NULL,
    @Blancer varchar(150) = NULL,
    @MarketingRemark varchar(max) = NULL,
    @CN_HighWay decimal(18,2) = NULL,
    @IsAuditing varchar(2) = NULL,
    @Auditor varchar(20) = NULL,
    @AuditingDate datetime = NULL,
    @CN_LoadGoods decimal(18,2) = NULL,
    @CN_UnLoadGoods decimal(18,2) = NULL,
    @HK_LoadGoods decimal(18,2) = NULL,
    @HK_UnLoadGoods decimal(18,2) = NULL,
    @Remark varchar(max) = NULL,
    @HK_DispatchingCode varchar(20) = NULL,
    @daybal varchar(2) = NULL,
    @DCheRemark varchar(4000) = NULL,
    @TheirRange datetime = NULL,
    @BlbeginCity varchar(20) = NULL,
    @BltransferCity varchar(20) = NULL,
    @Blendcity varchar(20) = NULL,
    @SlbeginCity varchar(20) = NULL,
    @SltransferCity varchar(20) = NULL,
    @Slendcity varchar(20) = NULL,
    @S_TransCharge decimal(18,2) = NULL,
    @S_OilAddCharge decimal(18,2) = NULL,
    @CN_ShortTrans varchar(500) = NULL,
    @RecorderInfo varchar(85) = NULL,
    @Main_Business_Man varchar(50) = NULL,
    @BillNO varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_CostRecAbleBillDetail (
        ComputeVehicleDate, FinishDate, CN_AttemperVehicleCode, CN_DispatchingCode, CN_FirstCarNumber, CN_CarTpye, CN_TransportCompanyName, CN_BalanceCarTpye,
        CN_TransportCompanyCode, HK_AttemperVehicleCode, HK_FirstCarNumber, HK_CarTpye, HK_TransportCompanyCode, HK_BalanceCarTpye, HK_TransportCompanyName, CN_beginCityCode,
        CN_beginCity, CN_transferCityCode, CN_transferCity, CN_endcityCode, CN_BussinType, CN_endcity, HK_beginCityCode, HK_beginCity,
        HK_transferCityCode, HK_transferCity, HK_endcityCode, HK_endcity, HK_BussinType, beginCityCode, beginCity, transferCity,
        endcityCode, endcity, transferCityCode, DispatchingType, ReAuditor, ReAuditingDate, FatherDispatchingCode, DispatchingCode,
        OrderCode, BusinessCode, ChildCode, Unit, Funit, CN_Trans, HK_Trans, F_OilAddCharge,
        F_TransCharge, PriceMode, PriceCurrency, Un_Trans, HK_RouterBork, CN_PushTruck, HK_PushDay, HK_PushNight,
        CN_Wait, HK_Wait, CN_Safety, CN_MutDP, HK_MutDP, HK_Bork, HK_Rocase, HK_Manifest,
        HK_ManifestDel, HK_InStock, HK_OutStock, CN_OtheChareRmk, HK_OtheChareRmk, CN_Remk, HK_Remk, CSIsAuditing,
        HK_ReiCurrency, HK_RouterBorkCharge, CN_HighWayCharge, HK_PushDayCharge, CN_PushTruckCharge, CN_LoadGoodsCharge, CN_UnLoadGoodsCharge, HK_PushNightCharge,
        CN_WaitCharge, HK_WaitCharge, CN_SafetyAddCharge, CN_SafetyRate, CN_SafetyCharge, CN_MutDPCharge, HK_MutDPCharge, HK_BorkCharge,
        HK_RuleCharge, HK_RocaseCharge, HK_ManifestCharge, HK_ManifestDelCharge, HK_InStockCharge, HK_OutStockCharge, CN_OtherCharge, HK_OtherCharge,
        HK_LoadGoodsCharge, HK_UnLoadGoodsCharge, BussinType, OrderDate, TradeTermsName, InVoiceNO, ShipperCode, ShipperName,
        ConsigneeCode, ConsigneeName, GoodsValue, ValueCurrency, GrossWeight, Volume, VolumeOfTimber, Plate,
        Carton, Piece, ExpensesWeight, UseCompanyCode, Seq, BalanceCustName, BalanceCustCode, Blancer,
        MarketingRemark, CN_HighWay, IsAuditing, Auditor, AuditingDate, CN_LoadGoods, CN_UnLoadGoods, HK_LoadGoods,
        HK_UnLoadGoods, Remark, HK_DispatchingCode, daybal, DCheRemark, TheirRange, BlbeginCity, BltransferCity,
        Blendcity, SlbeginCity, SltransferCity, Slendcity, S_TransCharge, S_OilAddCharge, CN_ShortTrans, RecorderInfo,
        Main_Business_Man, BillNO
    )
    VALUES (
        @ComputeVehicleDate, @FinishDate, @CN_AttemperVehicleCode, @CN_DispatchingCode, @CN_FirstCarNumber, @CN_CarTpye, @CN_TransportCompanyName, @CN_BalanceCarTpye,
        @CN_TransportCompanyCode, @HK_AttemperVehicleCode, @HK_FirstCarNumber, @HK_CarTpye, @HK_TransportCompanyCode, @HK_BalanceCarTpye, @HK_TransportCompanyName, @CN_beginCityCode,
        @CN_beginCity, @CN_transferCityCode, @CN_transferCity, @CN_endcityCode, @CN_BussinType, @CN_endcity, @HK_beginCityCode, @HK_beginCity,
        @HK_transferCityCode, @HK_transferCity, @HK_endcityCode, @HK_endcity, @HK_BussinType, @beginCityCode, @beginCity, @transferCity,
        @endcityCode, @endcity, @transferCityCode, @DispatchingType, @ReAuditor, @ReAuditingDate, @FatherDispatchingCode, @DispatchingCode,
        @OrderCode, @BusinessCode, @ChildCode, @Unit, @Funit, @CN_Trans, @HK_Trans, @F_OilAddCharge,
        @F_TransCharge, @PriceMode, @PriceCurrency, @Un_Trans, @HK_RouterBork, @CN_PushTruck, @HK_PushDay, @HK_PushNight,
        @CN_Wait, @HK_Wait, @CN_Safety, @CN_MutDP, @HK_MutDP, @HK_Bork, @HK_Rocase, @HK_Manifest,
        @HK_ManifestDel, @HK_InStock, @HK_OutStock, @CN_OtheChareRmk, @HK_OtheChareRmk, @CN_Remk, @HK_Remk, @CSIsAuditing,
        @HK_ReiCurrency, @HK_RouterBorkCharge, @CN_HighWayCharge, @HK_PushDayCharge, @CN_PushTruckCharge, @CN_LoadGoodsCharge, @CN_UnLoadGoodsCharge, @HK_PushNightCharge,
        @CN_WaitCharge, @HK_WaitCharge, @CN_SafetyAddCharge, @CN_SafetyRate, @CN_SafetyCharge, @CN_MutDPCharge, @HK_MutDPCharge, @HK_BorkCharge,
        @HK_RuleCharge, @HK_RocaseCharge, @HK_ManifestCharge, @HK_ManifestDelCharge, @HK_InStockCharge, @HK_OutStockCharge, @CN_OtherCharge, @HK_OtherCharge,
        @HK_LoadGoodsCharge, @HK_UnLoadGoodsCharge, @BussinType, @OrderDate, @TradeTermsName, @InVoiceNO, @ShipperCode, @ShipperName,
        @ConsigneeCode, @ConsigneeName, @GoodsValue, @ValueCurrency, @GrossWeight, @Volume, @VolumeOfTimber, @Plate,
        @Carton, @Piece, @ExpensesWeight, @UseCompanyCode, @Seq, @BalanceCustName, @BalanceCustCode, @Blancer,
        @MarketingRemark, @CN_HighWay, @IsAuditing, @Auditor, @AuditingDate, @CN_LoadGoods, @CN_UnLoadGoods, @HK_LoadGoods,
        @HK_UnLoadGoods, @Remark, @HK_DispatchingCode, @daybal, @DCheRemark, @TheirRange, @BlbeginCity, @BltransferCity,
        @Blendcity, @SlbeginCity, @SltransferCity, @Slendcity, @S_TransCharge, @S_OilAddCharge, @CN_ShortTrans, @RecorderInfo,
        @Main_Business_Man, @BillNO
    )
END
GO

-- 仓储结算单主表
CREATE TABLE T_StockBillMain (
    BillCode varchar(50) NOT NULL PRIMARY KEY,
    TheirRange datetime NULL,
    Position_Code varchar(20) NULL,
    Position_Name varchar(100) NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    BalanceCustomerCode varchar(20) NULL,
    BalanceCustomerName varchar(100) NULL,
    FreeDays int NULL,
    Recorder varchar(20) NULL,
    RecordDate datetime NULL,
    WayB_Audit char(1) NULL,
    WayB_AuditingMan varchar(20) NULL,
    WayB_AuditingDate datetime NULL
)
GO

CREATE PROCEDURE P_StockBillMain_ADD
    @BillCode varchar(50) OUTPUT,
    @TheirRange datetime = NULL,
    @Position_Code varchar(20) = NULL,
    @Position_Name varchar(100) = NULL,
    @StartDate datetime = NULL,
    @EndDate datetime = NULL,
    @BalanceCustomerCode varchar(20) = NULL,
    @BalanceCustomerName varchar(100) = NULL,
    @FreeDays int = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(20) = NULL,
    @WayB_AuditingDate datetime = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8), @No int
    SET @Prefix = 'CC' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @No = ISNULL(MAX(CAST(RIGHT(BillCode, 4) AS int)), 0) + 1 FROM T_StockBillMain WHERE BillCode LIKE @Prefix + '%'
    SET @BillCode = @Prefix + RIGHT('000' + CAST(@No AS varchar(4)), 4)
    INSERT INTO T_StockBillMain (
        BillCode, TheirRange, Position_Code, Position_Name, StartDate, EndDate,
        BalanceCustomerCode, BalanceCustomerName, FreeDays, Recorder, RecordDate, WayB_Audit,
        WayB_AuditingMan, WayB_AuditingDate
    )
    VALUES (
        @BillCode, @TheirRange, @Position_Code, @Position_Name, @StartDate, @EndDate,
        @BalanceCustomerCode, @BalanceCustomerName, @FreeDays, @Recorder, @RecordDate, @WayB_Audit,
        @WayB_AuditingMan, @WayB_AuditingDate
    )
END
GO

CREATE PROCEDURE P_StockBillMain_Update
    @BillCode varchar(50),
    @TheirRange datetime = NULL,
    @Position_Code varchar(20) = NULL,
    @Position_Name varchar(100) = NULL,
    @StartDate datetime = NULL,
    @EndDate datetime = NULL,
    @BalanceCustomerCode varchar(20) = NULL,
    @BalanceCustomerName varchar(100) = NULL,
    @FreeDays int = NULL,
    @Recorder varchar(20) = NULL,
    @RecordDate datetime = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(20) = NULL,
    @WayB_AuditingDate datetime = NULL
AS
BEGIN
    UPDATE T_StockBillMain SET
        TheirRange = @TheirRange, Position_Code = @Position_Code, Position_Name = @Position_Name, StartDate = @StartDate, EndDate = @EndDate, BalanceCustomerCode = @BalanceCustomerCode,
        BalanceCustomerName = @BalanceCustomerName, FreeDays = @FreeDays, Recorder = @Recorder, RecordDate = @RecordDate, WayB_Audit = @WayB_Audit, WayB_AuditingMan = @WayB_AuditingMan,
        WayB_AuditingDate = @WayB_AuditingDate
    WHERE BillCode = @BillCode
END
GO

CREATE PROCEDURE P_StockBillMain_Delete
    @BillCode varchar(50)
AS
BEGIN
    DELETE FROM T_StockBillMain WHERE BillCode = @BillCode
END
GO

-- 仓储结算单明细：BillCode 为所属结算单号
CREATE TABLE T_StockBillDetails (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BillCode varchar(50) NULL,
    Type varchar(20) NULL,
    OrderCode varchar(20) NULL,
    InWaybBill varchar(50) NULL,
    OutWaybBill varchar(50) NULL,
    ShipperCode varchar(20) NULL,
    ShipperCompany varchar(100) NULL,
    ConsigneeCode varchar(20) NULL,
    ConsigneeCompany varchar(100) NULL,
    Piece decimal(18,0) NULL,
    GrossWeight decimal(18,3) NULL,
    Volume decimal(18,3) NULL,
    InStockDate datetime NULL,
    RentDate datetime NULL,
    OutStockDate datetime NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    StockDays int NULL,
    ExpensesWeight decimal(18,3) NULL,
    InvoiceNo varchar(50) NULL,
    Position_Code varchar(20) NULL,
    Position_Name varchar(100) NULL,
    BalanceCustomerCode varchar(20) NULL,
    BalanceCustomerName varchar(100) NULL,
    WayB_Audit char(1) NULL,
    WayB_AuditingMan varchar(20) NULL,
    WayB_AuditingDate datetime NULL,
    FreeDays int NULL,
    BlanceRang varchar(50) NULL,
    Carton decimal(18,0) NULL,
    Plt decimal(18,0) NULL,
    Recorder varchar(20) NULL
)
GO

CREATE PROCEDURE P_StockBillDetails_ADD
    @BillCode varchar(50) = NULL,
    @Type varchar(20) = NULL,
    @OrderCode varchar(20) = NULL,
    @InWaybBill varchar(50) = NULL,
    @OutWaybBill varchar(50) = NULL,
    @ShipperCode varchar(20) = NULL,
    @ShipperCompany varchar(100) = NULL,
    @ConsigneeCode varchar(20) = NULL,
    @ConsigneeCompany varchar(100) = NULL,
    @Piece decimal(18,0) = NULL,
    @GrossWeight decimal(18,3) = NULL,
    @Volume decimal(18,3) = NULL,
    @InStockDate datetime = NULL,
    @RentDate datetime = NULL,
    @OutStockDate datetime = NULL,
    @StartDate datetime = NULL,
    @EndDate datetime = NULL,
    @StockDays int = NULL,
    @ExpensesWeight decimal(18,3) = NULL,
    @InvoiceNo varchar(50) = NULL,
    @Position_Code varchar(20) = NULL,
    @Position_Name varchar(100) = NULL,
    @BalanceCustomerCode varchar(20) = NULL,
    @BalanceCustomerName varchar(100) = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(20) = NULL,
    @WayB_AuditingDate datetime = NULL,
    @FreeDays int = NULL,
    @BlanceRang varchar(50) = NULL,
    @Carton decimal(18,0) = NULL,
    @Plt decimal(18,0) = NULL,
    @Recorder varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_StockBillDetails (
        BillCode, Type, OrderCode, InWaybBill, OutWaybBill, ShipperCode,
        ShipperCompany, ConsigneeCode, ConsigneeCompany, Piece, GrossWeight, Volume,
        InStockDate, RentDate, OutStockDate, StartDate, EndDate, StockDays,
        ExpensesWeight, InvoiceNo, Position_Code, Position_Name, BalanceCustomerCode, BalanceCustomerName,
        WayB_Audit, WayB_AuditingMan, WayB_AuditingDate, FreeDays, BlanceRang, Carton,
        Plt, Recorder
    )
    VALUES (
        @BillCode, @Type, @OrderCode, @InWaybBill, @OutWaybBill, @ShipperCode,
        @ShipperCompany, @ConsigneeCode, @ConsigneeCompany, @Piece, @GrossWeight, @Volume,
        @InStockDate, @RentDate, @OutStockDate, @StartDate, @EndDate, @StockDays,
        @ExpensesWeight, @InvoiceNo, @Position_Code, @Position_Name, @BalanceCustomerCode, @BalanceCustomerName,
        @WayB_Audit, @WayB_AuditingMan, @WayB_AuditingDate, @FreeDays, @BlanceRang, @Carton,
        @Plt, @Recorder
    )
END
GO

-- 更新不传行号：以结算单号与订单号找到明细行
CREATE PROCEDURE P_StockBillDetails_Update
    @BillCode varchar(50) = NULL,
    @Type varchar(20) = NULL,
    @OrderCode varchar(20) = NULL,
    @InWaybBill varchar(50) = NULL,
    @OutWaybBill varchar(50) = NULL,
    @ShipperCode varchar(20) = NULL,
    @ShipperCompany varchar(100) = NULL,
    @ConsigneeCode varchar(20) = NULL,
    @ConsigneeCompany varchar(100) = NULL,
    @Piece decimal(18,0) = NULL,
    @GrossWeight decimal(18,3) = NULL,
    @Volume decimal(18,3) = NULL,
    @InStockDate datetime = NULL,
    @RentDate datetime = NULL,
    @OutStockDate datetime = NULL,
    @StartDate datetime = NULL,
    @EndDate datetime = NULL,
    @StockDays int = NULL,
    @ExpensesWeight decimal(18,3) = NULL,
    @InvoiceNo varchar(50) = NULL,
    @Position_Code varchar(20) = NULL,
    @Position_Name varchar(100) = NULL,
    @BalanceCustomerCode varchar(20) = NULL,
    @BalanceCustomerName varchar(100) = NULL,
    @WayB_Audit char(1) = NULL,
    @WayB_AuditingMan varchar(20) = NULL,
    @WayB_AuditingDate datetime = NULL,
    @FreeDays int = NULL,
    @BlanceRang varchar(50) = NULL,
    @Carton decimal(18,0) = NULL,
    @Plt decimal(18,0) = NULL,
    @Recorder varchar(20) = NULL
AS
BEGIN
    UPDATE T_StockBillDetails SET
        Type = @Type, InWaybBill = @InWaybBill, OutWaybBill = @OutWaybBill, ShipperCode = @ShipperCode, ShipperCompany = @ShipperCompany, ConsigneeCode = @ConsigneeCode,
        ConsigneeCompany = @ConsigneeCompany, Piece = @Piece, GrossWeight = @GrossWeight, Volume = @Volume, InStockDate = @InStockDate, RentDate = @RentDate,
        OutStockDate = @OutStockDate, StartDate = @StartDate, EndDate = @EndDate, StockDays = @StockDays, ExpensesWeight = @ExpensesWeight, InvoiceNo = @InvoiceNo,
        Position_Code = @Position_Code, Position_Name = @Position_Name, BalanceCustomerCode = @BalanceCustomerCode, BalanceCustomerName = @BalanceCustomerName, WayB_Audit = @WayB_Audit, WayB_AuditingMan = @WayB_AuditingMan,
        WayB_AuditingDate = @WayB_AuditingDate, FreeDays = @FreeDays, BlanceRang = @BlanceRang, Carton = @Carton, Plt = @Plt, Recorder = @Recorder
    WHERE BillCode = @BillCode AND OrderCode = @OrderCode
END
GO

-- 删除与更新一样，以结算单号与订单号找到明细行
CREATE PROCEDURE P_StockBillDetails_Delete
    @BillCode varchar(50),
    @OrderCode varchar(20)
AS
BEGIN
    DELETE FROM T_StockBillDetails WHERE BillCode = @BillCode AND OrderCode = @OrderCode
END
GO
