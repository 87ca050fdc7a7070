-- 对账单 (J12–J15): account-checking orders with their long-haul (Details), China–HK (ZGDetails) and short-transhipment
-- (DBDetails) lines, keyed by the AccountCode that P_Balance_AccountCheckingOrder_Main_ADD makes.

-- 对账单主表. AccountType 'ShortTran' marks a short-transhipment order; IsAuditing 'Y' = audited.
CREATE TABLE T_Balance_AccountCheckingOrder_Main (
    AccountCode varchar(50) NOT NULL PRIMARY KEY,
    AccountDate datetime NULL,
    AccountType varchar(20) NULL,
    AccountBatch varchar(50) NULL,
    AccountCarNumber varchar(20) NULL,
    AccountCarMaster varchar(50) NULL,
    TransportCompanyCode varchar(10) NULL,
    TransportCompanyName varchar(200) NULL,
    ShortTranCompanyCode varchar(10) NULL,
    ShortTranCompanyName varchar(200) NULL,
    AccountTotalFee decimal(18,2) NULL,
    IsWriteOff char(1) NULL,
    IsAuditing char(1) NULL,
    Auditor varchar(50) NULL,
    AuditingDate datetime NULL,
    Recorder varchar(50) NULL,
    RecordDate datetime NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL,
    Operation_Company_Code varchar(50) NULL,
    Sys_Company_Code varchar(50) NULL,
    OtherDeductFee decimal(18,2) NULL,
    DriverOtherChargesFee decimal(18,2) NULL,
    AccidentLoanFee decimal(18,2) NULL,
    OtherLoanFee decimal(18,2) NULL,
    Remark varchar(500) NULL,
    DeductRemark varchar(500) NULL,
    DCReceivable decimal(18,2) NULL,
    FineFee decimal(18,2) NULL,
    LoanFee decimal(18,2) NULL,
    PrintType varchar(20) NULL,
    OutCarMoney decimal(18,2) NULL
)
GO

-- 对账单明细 (long-haul lines)
CREATE TABLE T_Balance_AccountCheckingOrder_Details (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccountCode varchar(50) NULL,
    AttemperVehicleCode varchar(20) NULL,
    DispatchingCode varchar(20) NULL,
    Company_Name_CH varchar(200) NULL,
    TransportCompanyCode varchar(10) NULL,
    TransportCompanyName varchar(200) NULL,
    ModifyDate datetime NULL,
    CarNumber varchar(20) NULL,
    SecondCarNumber varchar(20) NULL,
    Trans_Model varchar(50) NULL,
    RegTrans_Model varchar(50) NULL,
    BalanceTrans_Model varchar(50) NULL,
    ComputeVehicleDate datetime NULL,
    FinishDate datetime NULL,
    StartPlaceID decimal(18,0) NULL,
    StartPlaceName varchar(50) NULL,
    TransferPlaceID decimal(18,0) NULL,
    TransferPlaceName varchar(50) NULL,
    EndPlaceID decimal(18,0) NULL,
    EndPlaceName varchar(50) NULL,
    SumExpensesWeight decimal(18,3) NULL,
    OperationType varchar(50) NULL,
    ReturnType varchar(50) NULL,
    TransFee decimal(18,2) NULL,
    BlanceTransFee decimal(18,2) NULL,
    PayRemark varchar(300) NULL,
    RegRemark varchar(300) NULL,
    AttemperRemark varchar(300) NULL,
    TotalFee decimal(18,2) NULL,
    ReturnRowID decimal(18,0) NULL,
    Fee_One decimal(18,2) NULL,
    Fee_Two decimal(18,2) NULL,
    Fee_Three decimal(18,2) NULL,
    Fee_Four decimal(18,2) NULL,
    Fee_Five decimal(18,2) NULL,
    Fee_Six decimal(18,2) NULL,
    Fee_Seven decimal(18,2) NULL,
    Fee_Eight decimal(18,2) NULL,
    Fee_Nine decimal(18,2) NULL,
    OtherFee_One decimal(18,2) NULL,
    OtherFee_Two decimal(18,2) NULL,
    OtherFee_Three decimal(18,2) NULL,
    OtherFee_Four decimal(18,2) NULL,
    OutCarMoney decimal(18,2) NULL
)
GO

-- 中港对账明细 (China–HK lines)
CREATE TABLE T_Balance_AccountCheckingOrder_ZGDetails (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccountCode varchar(50) NULL,
    AttemperVehicleCode varchar(20) NULL,
    DispatchingCode varchar(20) NULL,
    Company_Name_CH varchar(200) NULL,
    TransportCompanyCode varchar(10) NULL,
    TransportCompanyName varchar(200) NULL,
    ModifyDate datetime NULL,
    CarNumber varchar(20) NULL,
    SecondCarNumber varchar(20) NULL,
    Trans_Model varchar(50) NULL,
    RegTrans_Model varchar(50) NULL,
    BalanceTrans_Model varchar(50) NULL,
    ComputeVehicleDate datetime NULL,
    FinishDate datetime NULL,
    StartPlaceID decimal(18,0) NULL,
    StartPlaceName varchar(50) NULL,
    TransferPlaceID decimal(18,0) NULL,
    TransferPlaceName varchar(50) NULL,
    EndPlaceID decimal(18,0) NULL,
    EndPlaceName varchar(50) NULL,
    SumExpensesWeight decimal(18,3) NULL,
    OperationType varchar(50) NULL,
    ReturnType varchar(50) NULL,
    TransFee decimal(18,2) NULL,
    BlanceTransFee decimal(18,2) NULL,
    PayRemark varchar(300) NULL,
    RegRemark varchar(300) NULL,
    AttemperRemark varchar(300) NULL,
    TotalFee decimal(18,2) NULL,
    ReturnRowID decimal(18,0) NULL,
    Fee_One decimal(18,2) NULL,
    Fee_Two decimal(18,2) NULL,
    Fee_Three decimal(18,2) NULL,
    Fee_Four decimal(18,2) NULL,
    Fee_Five decimal(18,2) NULL,
    Fee_Six decimal(18,2) NULL,
    Fee_Seven decimal(18,2) NULL,
    Fee_Eight decimal(18,2) NULL,
    OtherFee_One decimal(18,2) NULL,
    OtherFee_Two decimal(18,2) NULL,
    OtherFee_Three decimal(18,2) NULL,
    OtherFee_Four decimal(18,2) NULL,
    OtherFee_Five decimal(18,2) NULL,
    OtherFee_Six decimal(18,2) NULL,
    OtherFee_Seven decimal(18,2) NULL,
    OtherFee_Eight decimal(18,2) NULL,
    OtherFee_Nine decimal(18,2) NULL,
    OtherFee_Ten decimal(18,2) NULL,
    OtherFee_Eleven decimal(18,2) NULL
)
GO

-- 短驳对账明细 (short-transhipment lines); ID is the short-transhipment fee record the line came from
CREATE TABLE T_Balance_AccountCheckingOrder_DBDetails (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccountCode varchar(50) NULL,
    AttemperVehicleCode varchar(20) NULL,
    ID uniqueidentifier NULL,
    AttemperVehicleDate datetime NULL,
    OperationType varchar(50) NULL,
    StartPlaceName varchar(50) NULL,
    DispatchingCode varchar(20) NULL,
    CarNumber varchar(20) NULL,
    Trans_Model varchar(50) NULL,
    BusinessCode varchar(50) NULL,
    HappenTime datetime NULL,
    ShortTranshipUnit varchar(200) NULL,
    ShortTranshipLine varchar(200) NULL,
    ShortTranCarType varchar(50) NULL,
    ShortTranshipCode varchar(50) NULL,
    ShortTranshipFee decimal(18,2) NULL,
    Remark varchar(500) NULL
)
GO

CREATE VIEW V_Balance_AccountCheckingOrder_Main
AS
SELECT * FROM T_Balance_AccountCheckingOrder_Main
GO

CREATE VIEW V_Balance_AccountCheckingOrder_Details
AS
SELECT * FROM T_Balance_AccountCheckingOrder_Details
GO

CREATE VIEW V_Balance_AccountCheckingOrder_ZGDetails
AS
SELECT * FROM T_Balance_AccountCheckingOrder_ZGDetails
GO

-- 新增对账单: makes AccountCode = 'DZ' + yyyyMM + 4-digit running number of that month and returns it.
CREATE PROCEDURE P_Balance_AccountCheckingOrder_Main_ADD
    @AccountCode varchar(50) = NULL OUTPUT,
    @AccountDate datetime = NULL,
    @AccountType varchar(20) = NULL,
    @AccountBatch varchar(50) = NULL,
    @AccountCarNumber varchar(20) = NULL,
    @AccountCarMaster varchar(50) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ShortTranCompanyCode varchar(10) = NULL,
    @ShortTranCompanyName varchar(200) = NULL,
    @AccountTotalFee decimal(18,2) = NULL,
    @IsWriteOff char(1) = NULL,
    @IsAuditing char(1) = NULL,
    @Auditor varchar(50) = NULL,
    @AuditingDate datetime = NULL,
    @Recorder varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @Modifier varchar(50) = NULL,
    @ModifyDate datetime = NULL,
    @Operation_Company_Code varchar(50) = NULL,
    @Sys_Company_Code varchar(50) = NULL,
    @OtherDeductFee decimal(18,2) = NULL,
    @DriverOtherChargesFee decimal(18,2) = NULL,
    @AccidentLoanFee decimal(18,2) = NULL,
    @OtherLoanFee decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @DeductRemark varchar(500) = NULL,
    @DCReceivable decimal(18,2) = NULL,
    @FineFee decimal(18,2) = NULL,
    @LoanFee decimal(18,2) = NULL,
    @PrintType varchar(20) = NULL,
    @OutCarMoney decimal(18,2) = NULL
AS
BEGIN
    DECLARE @Prefix varchar(8)
    DECLARE @Next int
    SET @Prefix = 'DZ' + CAST(YEAR(GETDATE()) AS varchar(4)) + RIGHT('0' + CAST(MONTH(GETDATE()) AS varchar(2)), 2)
    SELECT @Next = ISNULL(MAX(CAST(RIGHT(AccountCode, 4) AS int)), 0) + 1
        FROM T_Balance_AccountCheckingOrder_Main WHERE AccountCode LIKE @Prefix + '%'
    SET @AccountCode = @Prefix + RIGHT('000' + CAST(@Next AS varchar(4)), 4)
    INSERT INTO T_Balance_AccountCheckingOrder_Main (AccountCode, AccountDate, AccountType, AccountBatch, AccountCarNumber, AccountCarMaster, TransportCompanyCode, TransportCompanyName, ShortTranCompanyCode, ShortTranCompanyName, AccountTotalFee, IsWriteOff, IsAuditing, Auditor, AuditingDate, Recorder, RecordDate, Modifier, ModifyDate, Operation_Company_Code, Sys_Company_Code, OtherDeductFee, DriverOtherChargesFee, AccidentLoanFee, OtherLoanFee, Remark, DeductRemark, DCReceivable, FineFee, LoanFee, PrintType, OutCarMoney)
    VALUES (@AccountCode, @AccountDate, @AccountType, @AccountBatch, @AccountCarNumber, @AccountCarMaster, @TransportCompanyCode, @TransportCompanyName, @ShortTranCompanyCode, @ShortTranCompanyName, @AccountTotalFee, @IsWriteOff, @IsAuditing, @Auditor, @AuditingDate, @Recorder, @RecordDate, @Modifier, @ModifyDate, @Operation_Company_Code, @Sys_Company_Code, @OtherDeductFee, @DriverOtherChargesFee, @AccidentLoanFee, @OtherLoanFee, @Remark, @DeductRemark, @DCReceivable, @FineFee, @LoanFee, @PrintType, @OutCarMoney)
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_Main_Update
    @AccountCode varchar(50),
    @AccountDate datetime = NULL,
    @AccountType varchar(20) = NULL,
    @AccountBatch varchar(50) = NULL,
    @AccountCarNumber varchar(20) = NULL,
    @AccountCarMaster varchar(50) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ShortTranCompanyCode varchar(10) = NULL,
    @ShortTranCompanyName varchar(200) = NULL,
    @AccountTotalFee decimal(18,2) = NULL,
    @IsWriteOff char(1) = NULL,
    @IsAuditing char(1) = NULL,
    @Auditor varchar(50) = NULL,
    @AuditingDate datetime = NULL,
    @Recorder varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @Modifier varchar(50) = NULL,
    @ModifyDate datetime = NULL,
    @Operation_Company_Code varchar(50) = NULL,
    @Sys_Company_Code varchar(50) = NULL,
    @OtherDeductFee decimal(18,2) = NULL,
    @DriverOtherChargesFee decimal(18,2) = NULL,
    @AccidentLoanFee decimal(18,2) = NULL,
    @OtherLoanFee decimal(18,2) = NULL,
    @Remark varchar(500) = NULL,
    @DeductRemark varchar(500) = NULL,
    @DCReceivable decimal(18,2) = NULL,
    @FineFee decimal(18,2) = NULL,
    @LoanFee decimal(18,2) = NULL,
    @PrintType varchar(20) = NULL,
    @OutCarMoney decimal(18,2) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_Main SET
        AccountDate = @AccountDate,
        AccountType = @AccountType,
        AccountBatch = @AccountBatch,
        AccountCarNumber = @AccountCarNumber,
        AccountCarMaster = @AccountCarMaster,
        TransportCompanyCode = @TransportCompanyCode,
        TransportCompanyName = @TransportCompanyName,
        ShortTranCompanyCode = @ShortTranCompanyCode,
        ShortTranCompanyName = @ShortTranCompanyName,
        AccountTotalFee = @AccountTotalFee,
        IsWriteOff = @IsWriteOff,
        IsAuditing = @IsAuditing,
        Auditor = @Auditor,
        AuditingDate = @AuditingDate,
        Recorder = @Recorder,
        RecordDate = @RecordDate,
        Modifier = @Modifier,
        ModifyDate = @ModifyDate,
        Operation_Company_Code = @Operation_Company_Code,
        Sys_Company_Code = @Sys_Company_Code,
        OtherDeductFee = @OtherDeductFee,
        DriverOtherChargesFee = @DriverOtherChargesFee,
        AccidentLoanFee = @AccidentLoanFee,
        OtherLoanFee = @OtherLoanFee,
        Remark = @Remark,
        DeductRemark = @DeductRemark,
        DCReceivable = @DCReceivable,
        FineFee = @FineFee,
        LoanFee = @LoanFee,
        PrintType = @PrintType,
        OutCarMoney = @OutCarMoney
    WHERE AccountCode = @AccountCode
END
GO

-- 删除对账单: the caller deletes only the main row, so its lines go with it.
CREATE PROCEDURE P_Balance_AccountCheckingOrder_Main_Delete
    @AccountCode varchar(50)
AS
BEGIN
    DELETE FROM T_Balance_AccountCheckingOrder_Details WHERE AccountCode = @AccountCode
    DELETE FROM T_Balance_AccountCheckingOrder_ZGDetails WHERE AccountCode = @AccountCode
    DELETE FROM T_Balance_AccountCheckingOrder_DBDetails WHERE AccountCode = @AccountCode
    DELETE FROM T_Balance_AccountCheckingOrder_Main WHERE AccountCode = @AccountCode
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_Details_ADD
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @Company_Name_CH varchar(200) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ModifyDate datetime = NULL,
    @CarNumber varchar(20) = NULL,
    @SecondCarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @RegTrans_Model varchar(50) = NULL,
    @BalanceTrans_Model varchar(50) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @FinishDate datetime = NULL,
    @StartPlaceID decimal(18,0) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @TransferPlaceID decimal(18,0) = NULL,
    @TransferPlaceName varchar(50) = NULL,
    @EndPlaceID decimal(18,0) = NULL,
    @EndPlaceName varchar(50) = NULL,
    @SumExpensesWeight decimal(18,3) = NULL,
    @OperationType varchar(50) = NULL,
    @ReturnType varchar(50) = NULL,
    @TransFee decimal(18,2) = NULL,
    @BlanceTransFee decimal(18,2) = NULL,
    @PayRemark varchar(300) = NULL,
    @RegRemark varchar(300) = NULL,
    @AttemperRemark varchar(300) = NULL,
    @TotalFee decimal(18,2) = NULL,
    @ReturnRowID decimal(18,0) = NULL,
    @Fee_One decimal(18,2) = NULL,
    @Fee_Two decimal(18,2) = NULL,
    @Fee_Three decimal(18,2) = NULL,
    @Fee_Four decimal(18,2) = NULL,
    @Fee_Five decimal(18,2) = NULL,
    @Fee_Six decimal(18,2) = NULL,
    @Fee_Seven decimal(18,2) = NULL,
    @Fee_Eight decimal(18,2) = NULL,
    @Fee_Nine decimal(18,2) = NULL,
    @OtherFee_One decimal(18,2) = NULL,
    @OtherFee_Two decimal(18,2) = NULL,
    @OtherFee_Three decimal(18,2) = NULL,
    @OtherFee_Four decimal(18,2) = NULL,
    @OutCarMoney decimal(18,2) = NULL
AS
BEGIN
    INSERT INTO T_Balance_AccountCheckingOrder_Details (AccountCode, AttemperVehicleCode, DispatchingCode, Company_Name_CH, TransportCompanyCode, TransportCompanyName, ModifyDate, CarNumber, SecondCarNumber, Trans_Model, RegTrans_Model, BalanceTrans_Model, ComputeVehicleDate, FinishDate, StartPlaceID, StartPlaceName, TransferPlaceID, TransferPlaceName, EndPlaceID, EndPlaceName, SumExpensesWeight, OperationType, ReturnType, TransFee, BlanceTransFee, PayRemark, RegRemark, AttemperRemark, TotalFee, ReturnRowID, Fee_One, Fee_Two, Fee_Three, Fee_Four, Fee_Five, Fee_Six, Fee_Seven, Fee_Eight, Fee_Nine, OtherFee_One, OtherFee_Two, OtherFee_Three, OtherFee_Four, OutCarMoney)
    VALUES (@AccountCode, @AttemperVehicleCode, @DispatchingCode, @Company_Name_CH, @TransportCompanyCode, @TransportCompanyName, @ModifyDate, @CarNumber, @SecondCarNumber, @Trans_Model, @RegTrans_Model, @BalanceTrans_Model, @ComputeVehicleDate, @FinishDate, @StartPlaceID, @StartPlaceName, @TransferPlaceID, @TransferPlaceName, @EndPlaceID, @EndPlaceName, @SumExpensesWeight, @OperationType, @ReturnType, @TransFee, @BlanceTransFee, @PayRemark, @RegRemark, @AttemperRemark, @TotalFee, @ReturnRowID, @Fee_One, @Fee_Two, @Fee_Three, @Fee_Four, @Fee_Five, @Fee_Six, @Fee_Seven, @Fee_Eight, @Fee_Nine, @OtherFee_One, @OtherFee_Two, @OtherFee_Three, @OtherFee_Four, @OutCarMoney)
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_Details_Update
    @RowID decimal(18,0),
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @Company_Name_CH varchar(200) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ModifyDate datetime = NULL,
    @CarNumber varchar(20) = NULL,
    @SecondCarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @RegTrans_Model varchar(50) = NULL,
    @BalanceTrans_Model varchar(50) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @FinishDate datetime = NULL,
    @StartPlaceID decimal(18,0) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @TransferPlaceID decimal(18,0) = NULL,
    @TransferPlaceName varchar(50) = NULL,
    @EndPlaceID decimal(18,0) = NULL,
    @EndPlaceName varchar(50) = NULL,
    @SumExpensesWeight decimal(18,3) = NULL,
    @OperationType varchar(50) = NULL,
    @ReturnType varchar(50) = NULL,
    @TransFee decimal(18,2) = NULL,
    @BlanceTransFee decimal(18,2) = NULL,
    @PayRemark varchar(300) = NULL,
    @RegRemark varchar(300) = NULL,
    @AttemperRemark varchar(300) = NULL,
    @TotalFee decimal(18,2) = NULL,
    @ReturnRowID decimal(18,0) = NULL,
    @Fee_One decimal(18,2) = NULL,
    @Fee_Two decimal(18,2) = NULL,
    @Fee_Three decimal(18,2) = NULL,
    @Fee_Four decimal(18,2) = NULL,
    @Fee_Five decimal(18,2) = NULL,
    @Fee_Six decimal(18,2) = NULL,
    @Fee_Seven decimal(18,2) = NULL,
    @Fee_Eight decimal(18,2) = NULL,
    @Fee_Nine decimal(18,2) = NULL,
    @OtherFee_One decimal(18,2) = NULL,
    @OtherFee_Two decimal(18,2) = NULL,
    @OtherFee_Three decimal(18,2) = NULL,
    @OtherFee_Four decimal(18,2) = NULL,
    @OutCarMoney decimal(18,2) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_Details SET
        AccountCode = @AccountCode,
        AttemperVehicleCode = @AttemperVehicleCode,
        DispatchingCode = @DispatchingCode,
        Company_Name_CH = @Company_Name_CH,
        TransportCompanyCode = @TransportCompanyCode,
        TransportCompanyName = @TransportCompanyName,
        ModifyDate = @ModifyDate,
        CarNumber = @CarNumber,
        SecondCarNumber = @SecondCarNumber,
        Trans_Model = @Trans_Model,
        RegTrans_Model = @RegTrans_Model,
        BalanceTrans_Model = @BalanceTrans_Model,
        ComputeVehicleDate = @ComputeVehicleDate,
        FinishDate = @FinishDate,
        StartPlaceID = @StartPlaceID,
        StartPlaceName = @StartPlaceName,
        TransferPlaceID = @TransferPlaceID,
        TransferPlaceName = @TransferPlaceName,
        EndPlaceID = @EndPlaceID,
        EndPlaceName = @EndPlaceName,
        SumExpensesWeight = @SumExpensesWeight,
        OperationType = @OperationType,
        ReturnType = @ReturnType,
        TransFee = @TransFee,
        BlanceTransFee = @BlanceTransFee,
        PayRemark = @PayRemark,
        RegRemark = @RegRemark,
        AttemperRemark = @AttemperRemark,
        TotalFee = @TotalFee,
        ReturnRowID = @ReturnRowID,
        Fee_One = @Fee_One,
        Fee_Two = @Fee_Two,
        Fee_Three = @Fee_Three,
        Fee_Four = @Fee_Four,
        Fee_Five = @Fee_Five,
        Fee_Six = @Fee_Six,
        Fee_Seven = @Fee_Seven,
        Fee_Eight = @Fee_Eight,
        Fee_Nine = @Fee_Nine,
        OtherFee_One = @OtherFee_One,
        OtherFee_Two = @OtherFee_Two,
        OtherFee_Three = @OtherFee_Three,
        OtherFee_Four = @OtherFee_Four,
        OutCarMoney = @OutCarMoney
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_Details_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_AccountCheckingOrder_Details WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_ZGDetails_ADD
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @Company_Name_CH varchar(200) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ModifyDate datetime = NULL,
    @CarNumber varchar(20) = NULL,
    @SecondCarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @RegTrans_Model varchar(50) = NULL,
    @BalanceTrans_Model varchar(50) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @FinishDate datetime = NULL,
    @StartPlaceID decimal(18,0) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @TransferPlaceID decimal(18,0) = NULL,
    @TransferPlaceName varchar(50) = NULL,
    @EndPlaceID decimal(18,0) = NULL,
    @EndPlaceName varchar(50) = NULL,
    @SumExpensesWeight decimal(18,3) = NULL,
    @OperationType varchar(50) = NULL,
    @ReturnType varchar(50) = NULL,
    @TransFee decimal(18,2) = NULL,
    @BlanceTransFee decimal(18,2) = NULL,
    @PayRemark varchar(300) = NULL,
    @RegRemark varchar(300) = NULL,
    @AttemperRemark varchar(300) = NULL,
    @TotalFee decimal(18,2) = NULL,
    @ReturnRowID decimal(18,0) = NULL,
    @Fee_One decimal(18,2) = NULL,
    @Fee_Two decimal(18,2) = NULL,
    @Fee_Three decimal(18,2) = NULL,
    @Fee_Four decimal(18,2) = NULL,
    @Fee_Five decimal(18,2) = NULL,
    @Fee_Six decimal(18,2) = NULL,
    @Fee_Seven decimal(18,2) = NULL,
    @Fee_Eight decimal(18,2) = NULL,
    @OtherFee_One decimal(18,2) = NULL,
    @OtherFee_Two decimal(18,2) = NULL,
    @OtherFee_Three decimal(18,2) = NULL,
    @OtherFee_Four decimal(18,2) = NULL,
    @OtherFee_Five decimal(18,2) = NULL,
    @OtherFee_Six decimal(18,2) = NULL,
    @OtherFee_Seven decimal(18,2) = NULL,
    @OtherFee_Eight decimal(18,2) = NULL,
    @OtherFee_Nine decimal(18,2) = NULL,
    @OtherFee_Ten decimal(18,2) = NULL,
    @OtherFee_Eleven decimal(18,2) = NULL
AS
BEGIN
    INSERT INTO T_Balance_AccountCheckingOrder_ZGDetails (AccountCode, AttemperVehicleCode, DispatchingCode, Company_Name_CH, TransportCompanyCode, TransportCompanyName, ModifyDate, CarNumber, SecondCarNumber, Trans_Model, RegTrans_Model, BalanceTrans_Model, ComputeVehicleDate, FinishDate, StartPlaceID, StartPlaceName, TransferPlaceID, TransferPlaceName, EndPlaceID, EndPlaceName, SumExpensesWeight, OperationType, ReturnType, TransFee, BlanceTransFee, PayRemark, RegRemark, AttemperRemark, TotalFee, ReturnRowID, Fee_One, Fee_Two, Fee_Three, Fee_Four, Fee_Five, Fee_Six, Fee_Seven, Fee_Eight, OtherFee_One, OtherFee_Two, OtherFee_Three, OtherFee_Four, OtherFee_Five, OtherFee_Six, OtherFee_Seven, OtherFee_Eight, OtherFee_Nine, OtherFee_Ten, OtherFee_Eleven)
    VALUES (@AccountCode, @AttemperVehicleCode, @DispatchingCode, @Company_Name_CH, @TransportCompanyCode, @TransportCompanyName, @ModifyDate, @CarNumber, @SecondCarNumber, @Trans_Model, @RegTrans_Model, @BalanceTrans_Model, @ComputeVehicleDate, @FinishDate, @StartPlaceID, @StartPlaceName, @TransferPlaceID, @TransferPlaceName, @EndPlaceID, @EndPlaceName, @SumExpensesWeight, @OperationType, @ReturnType, @TransFee, @BlanceTransFee, @PayRemark, @RegRemark, @AttemperRemark, @TotalFee, @ReturnRowID, @Fee_One, @Fee_Two, @Fee_Three, @Fee_Four, @Fee_Five, @Fee_Six, @Fee_Seven, @Fee_Eight, @OtherFee_One, @OtherFee_Two, @OtherFee_Three, @OtherFee_Four, @OtherFee_Five, @OtherFee_Six, @OtherFee_Seven, @OtherFee_Eight, @OtherFee_Nine, @OtherFee_Ten, @OtherFee_Eleven)
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_ZGDetails_Update
    @RowID decimal(18,0),
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @Company_Name_CH varchar(200) = NULL,
    @TransportCompanyCode varchar(10) = NULL,
    @TransportCompanyName varchar(200) = NULL,
    @ModifyDate datetime = NULL,
    @CarNumber varchar(20) = NULL,
    @SecondCarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @RegTrans_Model varchar(50) = NULL,
    @BalanceTrans_Model varchar(50) = NULL,
    @ComputeVehicleDate datetime = NULL,
    @FinishDate datetime = NULL,
    @StartPlaceID decimal(18,0) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @TransferPlaceID decimal(18,0) = NULL,
    @TransferPlaceName varchar(50) = NULL,
    @EndPlaceID decimal(18,0) = NULL,
    @EndPlaceName varchar(50) = NULL,
    @SumExpensesWeight decimal(18,3) = NULL,
    @OperationType varchar(50) = NULL,
    @ReturnType varchar(50) = NULL,
    @TransFee decimal(18,2) = NULL,
    @BlanceTransFee decimal(18,2) = NULL,
    @PayRemark varchar(300) = NULL,
    @RegRemark varchar(300) = NULL,
    @AttemperRemark varchar(300) = NULL,
    @TotalFee decimal(18,2) = NULL,
    @ReturnRowID decimal(18,0) = NULL,
    @Fee_One decimal(18,2) = NULL,
    @Fee_Two decimal(18,2) = NULL,
    @Fee_Three decimal(18,2) = NULL,
    @Fee_Four decimal(18,2) = NULL,
    @Fee_Five decimal(18,2) = NULL,
    @Fee_Six decimal(18,2) = NULL,
    @Fee_Seven decimal(18,2) = NULL,
    @Fee_Eight decimal(18,2) = NULL,
    @OtherFee_One decimal(18,2) = NULL,
    @OtherFee_Two decimal(18,2) = NULL,
    @OtherFee_Three decimal(18,2) = NULL,
    @OtherFee_Four decimal(18,2) = NULL,
    @OtherFee_Five decimal(18,2) = NULL,
    @OtherFee_Six decimal(18,2) = NULL,
    @OtherFee_Seven decimal(18,2) = NULL,
    @OtherFee_Eight decimal(18,2) = NULL,
    @OtherFee_Nine decimal(18,2) = NULL,
    @OtherFee_Ten decimal(18,2) = NULL,
    @OtherFee_Eleven decimal(18,2) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_ZGDetails SET
        AccountCode = @AccountCode,
        AttemperVehicleCode = @AttemperVehicleCode,
        DispatchingCode = @DispatchingCode,
        Company_Name_CH = @Company_Name_CH,
        TransportCompanyCode = @TransportCompanyCode,
        TransportCompanyName = @TransportCompanyName,
        ModifyDate = @ModifyDate,
        CarNumber = @CarNumber,
        SecondCarNumber = @SecondCarNumber,
        Trans_Model = @Trans_Model,
        RegTrans_Model = @RegTrans_Model,
        BalanceTrans_Model = @BalanceTrans_Model,
        ComputeVehicleDate = @ComputeVehicleDate,
        FinishDate = @FinishDate,
        StartPlaceID = @StartPlaceID,
        StartPlaceName = @StartPlaceName,
        TransferPlaceID = @TransferPlaceID,
        TransferPlaceName = @TransferPlaceName,
        EndPlaceID = @EndPlaceID,
        EndPlaceName = @EndPlaceName,
        SumExpensesWeight = @SumExpensesWeight,
        OperationType = @OperationType,
        ReturnType = @ReturnType,
        TransFee = @TransFee,
        BlanceTransFee = @BlanceTransFee,
        PayRemark = @PayRemark,
        RegRemark = @RegRemark,
        AttemperRemark = @AttemperRemark,
        TotalFee = @TotalFee,
        ReturnRowID = @ReturnRowID,
        Fee_One = @Fee_One,
        Fee_Two = @Fee_Two,
        Fee_Three = @Fee_Three,
        Fee_Four = @Fee_Four,
        Fee_Five = @Fee_Five,
        Fee_Six = @Fee_Six,
        Fee_Seven = @Fee_Seven,
        Fee_Eight = @Fee_Eight,
        OtherFee_One = @OtherFee_One,
        OtherFee_Two = @OtherFee_Two,
        OtherFee_Three = @OtherFee_Three,
        OtherFee_Four = @OtherFee_Four,
        OtherFee_Five = @OtherFee_Five,
        OtherFee_Six = @OtherFee_Six,
        OtherFee_Seven = @OtherFee_Seven,
        OtherFee_Eight = @OtherFee_Eight,
        OtherFee_Nine = @OtherFee_Nine,
        OtherFee_Ten = @OtherFee_Ten,
        OtherFee_Eleven = @OtherFee_Eleven
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_ZGDetails_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_AccountCheckingOrder_ZGDetails WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_DBDetails_ADD
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @ID uniqueidentifier = NULL,
    @AttemperVehicleDate datetime = NULL,
    @OperationType varchar(50) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @CarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @BusinessCode varchar(50) = NULL,
    @HappenTime datetime = NULL,
    @ShortTranshipUnit varchar(200) = NULL,
    @ShortTranshipLine varchar(200) = NULL,
    @ShortTranCarType varchar(50) = NULL,
    @ShortTranshipCode varchar(50) = NULL,
    @ShortTranshipFee decimal(18,2) = NULL,
    @Remark varchar(500) = NULL
AS
BEGIN
    INSERT INTO T_Balance_AccountCheckingOrder_DBDetails (AccountCode, AttemperVehicleCode, ID, AttemperVehicleDate, OperationType, StartPlaceName, DispatchingCode, CarNumber, Trans_Model, BusinessCode, HappenTime, ShortTranshipUnit, ShortTranshipLine, ShortTranCarType, ShortTranshipCode, ShortTranshipFee, Remark)
    VALUES (@AccountCode, @AttemperVehicleCode, @ID, @AttemperVehicleDate, @OperationType, @StartPlaceName, @DispatchingCode, @CarNumber, @Trans_Model, @BusinessCode, @HappenTime, @ShortTranshipUnit, @ShortTranshipLine, @ShortTranCarType, @ShortTranshipCode, @ShortTranshipFee, @Remark)
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_DBDetails_Update
    @RowID decimal(18,0),
    @AccountCode varchar(50) = NULL,
    @AttemperVehicleCode varchar(20) = NULL,
    @AttemperVehicleDate datetime = NULL,
    @OperationType varchar(50) = NULL,
    @StartPlaceName varchar(50) = NULL,
    @DispatchingCode varchar(20) = NULL,
    @CarNumber varchar(20) = NULL,
    @Trans_Model varchar(50) = NULL,
    @BusinessCode varchar(50) = NULL,
    @HappenTime datetime = NULL,
    @ShortTranshipUnit varchar(200) = NULL,
    @ShortTranshipLine varchar(200) = NULL,
    @ShortTranCarType varchar(50) = NULL,
    @ShortTranshipCode varchar(50) = NULL,
    @ShortTranshipFee decimal(18,2) = NULL,
    @Remark varchar(500) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_DBDetails SET
        AccountCode = @AccountCode,
        AttemperVehicleCode = @AttemperVehicleCode,
        AttemperVehicleDate = @AttemperVehicleDate,
        OperationType = @OperationType,
        StartPlaceName = @StartPlaceName,
        DispatchingCode = @DispatchingCode,
        CarNumber = @CarNumber,
        Trans_Model = @Trans_Model,
        BusinessCode = @BusinessCode,
        HappenTime = @HappenTime,
        ShortTranshipUnit = @ShortTranshipUnit,
        ShortTranshipLine = @ShortTranshipLine,
        ShortTranCarType = @ShortTranCarType,
        ShortTranshipCode = @ShortTranshipCode,
        ShortTranshipFee = @ShortTranshipFee,
        Remark = @Remark
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_AccountCheckingOrder_DBDetails_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_AccountCheckingOrder_DBDetails WHERE RowID = @RowID
END
GO

-- 对账单审核/反审核: stamps the audit date on audit and clears it on un-audit.
CREATE PROCEDURE P_Balance_AccountCheckingOrder_Auditing
    @AccountCode varchar(50),
    @IsAuditing char(1),
    @Auditor varchar(50) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_Main SET
        IsAuditing = @IsAuditing,
        Auditor = @Auditor,
        AuditingDate = CASE WHEN @IsAuditing = 'Y' THEN GETDATE() ELSE NULL END
    WHERE AccountCode = @AccountCode
END
GO

-- 修改短驳费: sets the fee and remark of the short-transhipment line with that ID.
CREATE PROCEDURE P_Balance_UpdateShortTranFee
    @ID uniqueidentifier,
    @Price decimal(18,2) = NULL,
    @Remark varchar(500) = NULL
AS
BEGIN
    UPDATE T_Balance_AccountCheckingOrder_DBDetails SET
        ShortTranshipFee = @Price,
        Remark = @Remark
    WHERE ID = @ID
END
GO

-- 补录短驳: the short-transhipment lines of order @AccountCode1 are entered on order @AccountCode2.
CREATE PROCEDURE P_supplementAcountShort
    @AccountCode1 varchar(50),
    @AccountCode2 varchar(50)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM T_Balance_AccountCheckingOrder_Main WHERE AccountCode = @AccountCode1)
        OR NOT EXISTS (SELECT 1 FROM T_Balance_AccountCheckingOrder_Main WHERE AccountCode = @AccountCode2)
    BEGIN
        RAISERROR (N'对账单不存在', 16, 1)
        RETURN
    END
    UPDATE T_Balance_AccountCheckingOrder_DBDetails SET AccountCode = @AccountCode2 WHERE AccountCode = @AccountCode1
END
GO
