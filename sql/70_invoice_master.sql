-- 香港发票 (J49, J50) 与基础资料 (J52–J56): invoice number ranges and their numbers, HK invoice print info and detail lines,
-- invoice balance subjects, service suppliers, the operation log, cost items per area, customer qualification files.
-- T_custExisting and T_CustBusinessInfo come from 50_receivable.sql.

-- 发票号段: one range of invoice numbers; IType the invoice kind (e.g. 'HK').
CREATE TABLE T_Balance_InvoiceCodeArea (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceStartCode decimal(18,0) NULL,
    InvoiceEndCode decimal(18,0) NULL,
    IType varchar(20) NULL
)
GO

-- 发票号: one row per number of a range; IsUse 'A' = available.
CREATE TABLE T_Balance_InvoiceInfo (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CodeAreaRowID decimal(18,0) NULL,
    InvoiceCode varchar(20) NULL,
    IsUse char(1) NULL,
    IType varchar(20) NULL
)
GO

CREATE PROCEDURE P_Balance_InvoiceCodeArea_ADD
    @RowID decimal(18,0) = NULL OUTPUT,
    @InvoiceStartCode decimal(18,0) = NULL,
    @InvoiceEndCode decimal(18,0) = NULL,
    @IType varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_Balance_InvoiceCodeArea (InvoiceStartCode, InvoiceEndCode, IType)
    VALUES (@InvoiceStartCode, @InvoiceEndCode, @IType)
    SET @RowID = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE P_Balance_InvoiceCodeArea_Update
    @RowID decimal(18,0),
    @InvoiceStartCode decimal(18,0) = NULL,
    @InvoiceEndCode decimal(18,0) = NULL,
    @IType varchar(20) = NULL
AS
BEGIN
    UPDATE T_Balance_InvoiceCodeArea
    SET InvoiceStartCode = @InvoiceStartCode, InvoiceEndCode = @InvoiceEndCode, IType = @IType
    WHERE RowID = @RowID
END
GO

-- A range goes with its numbers.
CREATE PROCEDURE P_Balance_InvoiceCodeArea_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_InvoiceInfo WHERE CodeAreaRowID = @RowID
    DELETE FROM T_Balance_InvoiceCodeArea WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_InvoiceInfo_ADD
    @CodeAreaRowID decimal(18,0) = NULL,
    @InvoiceCode varchar(20) = NULL,
    @IsUse char(1) = NULL,
    @IType varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_Balance_InvoiceInfo (CodeAreaRowID, InvoiceCode, IsUse, IType)
    VALUES (@CodeAreaRowID, @InvoiceCode, @IsUse, @IType)
END
GO

CREATE PROCEDURE P_Balance_InvoiceInfo_Update
    @RowID decimal(18,0),
    @CodeAreaRowID decimal(18,0) = NULL,
    @InvoiceCode varchar(20) = NULL,
    @IsUse char(1) = NULL
AS
BEGIN
    UPDATE T_Balance_InvoiceInfo
    SET CodeAreaRowID = @CodeAreaRowID, InvoiceCode = @InvoiceCode, IsUse = @IsUse
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_InvoiceInfo_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_InvoiceInfo WHERE RowID = @RowID
END
GO

-- 香港发票打印信息: bank details and rates printed on an invoice, keyed by the invoice's SystemID.
CREATE TABLE T_Balance_InvoiceHK_PrintInfo (
    SystemID uniqueidentifier NOT NULL PRIMARY KEY,
    ExchangeRate decimal(18,4) NULL,
    OtherExchangeRate decimal(18,4) NULL,
    BankOfDeposit varchar(200) NULL,
    BankOfDeposit_Eng varchar(200) NULL,
    AccountName varchar(200) NULL,
    AccountName_Eng varchar(200) NULL,
    HKDAccount varchar(50) NULL,
    USDAccount varchar(50) NULL,
    InvoiceCode varchar(20) NULL
)
GO

CREATE PROCEDURE P_Balance_InvoiceHK_PrintInfo_ADD
    @SystemID uniqueidentifier,
    @ExchangeRate decimal(18,4) = NULL,
    @OtherExchangeRate decimal(18,4) = NULL,
    @BankOfDeposit varchar(200) = NULL,
    @BankOfDeposit_Eng varchar(200) = NULL,
    @AccountName varchar(200) = NULL,
    @AccountName_Eng varchar(200) = NULL,
    @HKDAccount varchar(50) = NULL,
    @USDAccount varchar(50) = NULL,
    @InvoiceCode varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_Balance_InvoiceHK_PrintInfo (SystemID, ExchangeRate, OtherExchangeRate, BankOfDeposit, BankOfDeposit_Eng,
        AccountName, AccountName_Eng, HKDAccount, USDAccount, InvoiceCode)
    VALUES (@SystemID, @ExchangeRate, @OtherExchangeRate, @BankOfDeposit, @BankOfDeposit_Eng,
        @AccountName, @AccountName_Eng, @HKDAccount, @USDAccount, @InvoiceCode)
END
GO

CREATE PROCEDURE P_Balance_InvoiceHK_PrintInfo_Update
    @SystemID uniqueidentifier,
    @ExchangeRate decimal(18,4) = NULL,
    @OtherExchangeRate decimal(18,4) = NULL,
    @BankOfDeposit varchar(200) = NULL,
    @BankOfDeposit_Eng varchar(200) = NULL,
    @AccountName varchar(200) = NULL,
    @AccountName_Eng varchar(200) = NULL,
    @HKDAccount varchar(50) = NULL,
    @USDAccount varchar(50) = NULL,
    @InvoiceCode varchar(20) = NULL
AS
BEGIN
    UPDATE T_Balance_InvoiceHK_PrintInfo
    SET ExchangeRate = @ExchangeRate, OtherExchangeRate = @OtherExchangeRate, BankOfDeposit = @BankOfDeposit,
        BankOfDeposit_Eng = @BankOfDeposit_Eng, AccountName = @AccountName, AccountName_Eng = @AccountName_Eng,
        HKDAccount = @HKDAccount, USDAccount = @USDAccount, InvoiceCode = @InvoiceCode
    WHERE SystemID = @SystemID
END
GO

CREATE PROCEDURE P_Balance_InvoiceHK_PrintInfo_Delete
    @SystemID uniqueidentifier
AS
BEGIN
    DELETE FROM T_Balance_InvoiceHK_PrintInfo WHERE SystemID = @SystemID
END
GO

-- 香港发票明细: the lines of the invoice SystemID.
CREATE TABLE T_Balance_InvoiceHK_Details (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SystemID uniqueidentifier NULL,
    ConsignDate datetime NULL,
    VehicleModel varchar(50) NULL,
    Way varchar(200) NULL,
    ItemDesc varchar(200) NULL,
    Money decimal(18,2) NULL
)
GO

CREATE PROCEDURE P_Balance_InvoiceHK_Details_ADD
    @SystemID uniqueidentifier = NULL,
    @ConsignDate datetime = NULL,
    @VehicleModel varchar(50) = NULL,
    @Way varchar(200) = NULL,
    @ItemDesc varchar(200) = NULL,
    @Money decimal(18,2) = NULL
AS
BEGIN
    INSERT INTO T_Balance_InvoiceHK_Details (SystemID, ConsignDate, VehicleModel, Way, ItemDesc, Money)
    VALUES (@SystemID, @ConsignDate, @VehicleModel, @Way, @ItemDesc, @Money)
END
GO

CREATE PROCEDURE P_Balance_InvoiceHK_Details_Update
    @RowID decimal(18,0),
    @SystemID uniqueidentifier = NULL,
    @ConsignDate datetime = NULL,
    @VehicleModel varchar(50) = NULL,
    @Way varchar(200) = NULL,
    @ItemDesc varchar(200) = NULL,
    @Money decimal(18,2) = NULL
AS
BEGIN
    UPDATE T_Balance_InvoiceHK_Details
    SET SystemID = @SystemID, ConsignDate = @ConsignDate, VehicleModel = @VehicleModel, Way = @Way,
        ItemDesc = @ItemDesc, Money = @Money
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_Balance_InvoiceHK_Details_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_Balance_InvoiceHK_Details WHERE RowID = @RowID
END
GO

-- 发票会计科目: invoice item groups; RowID a Guid made on insert.
CREATE TABLE T_baseInvoiceBalanceSubject_Info (
    RowID uniqueidentifier NOT NULL PRIMARY KEY,
    GroupCode decimal(18,0) NULL,
    GroupName varchar(100) NULL,
    ItemDesc varchar(200) NULL
)
GO

CREATE PROCEDURE P_baseInvoiceBalanceSubject_Info_ADD
    @GroupCode decimal(18,0) = NULL,
    @GroupName varchar(100) = NULL,
    @ItemDesc varchar(200) = NULL
AS
BEGIN
    INSERT INTO T_baseInvoiceBalanceSubject_Info (RowID, GroupCode, GroupName, ItemDesc)
    VALUES (NEWID(), @GroupCode, @GroupName, @ItemDesc)
END
GO

CREATE PROCEDURE P_baseInvoiceBalanceSubject_Info_Update
    @RowID uniqueidentifier,
    @GroupCode decimal(18,0) = NULL,
    @GroupName varchar(100) = NULL,
    @ItemDesc varchar(200) = NULL
AS
BEGIN
    UPDATE T_baseInvoiceBalanceSubject_Info
    SET GroupCode = @GroupCode, GroupName = @GroupName, ItemDesc = @ItemDesc
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_baseInvoiceBalanceSubject_Info_Delete
    @RowID uniqueidentifier
AS
BEGIN
    DELETE FROM T_baseInvoiceBalanceSubject_Info WHERE RowID = @RowID
END
GO

-- 服务供应商, keyed by Code; IsAuditing 'Y' = audited.
CREATE TABLE T_ServerSupplier (
    Code varchar(50) NOT NULL PRIMARY KEY,
    Name varchar(200) NULL,
    Tel varchar(50) NULL,
    Address varchar(200) NULL,
    BankName varchar(100) NULL,
    BankNumber varchar(50) NULL,
    Licence varchar(100) NULL,
    remk varchar(500) NULL,
    BusinessArea varchar(200) NULL,
    OperationArea varchar(50) NULL,
    ShortName varchar(100) NULL,
    IsAuditing char(1) NULL,
    BlanType varchar(50) NULL
)
GO

CREATE PROCEDURE P_ServerSupplier_ADD
    @Code varchar(50),
    @Name varchar(200) = NULL,
    @Tel varchar(50) = NULL,
    @Address varchar(200) = NULL,
    @BankName varchar(100) = NULL,
    @BankNumber varchar(50) = NULL,
    @Licence varchar(100) = NULL,
    @remk varchar(500) = NULL,
    @BusinessArea varchar(200) = NULL,
    @OperationArea varchar(50) = NULL,
    @ShortName varchar(100) = NULL,
    @IsAuditing char(1) = NULL,
    @BlanType varchar(50) = NULL
AS
BEGIN
    INSERT INTO T_ServerSupplier (Code, Name, Tel, Address, BankName, BankNumber, Licence, remk, BusinessArea,
        OperationArea, ShortName, IsAuditing, BlanType)
    VALUES (@Code, @Name, @Tel, @Address, @BankName, @BankNumber, @Licence, @remk, @BusinessArea,
        @OperationArea, @ShortName, @IsAuditing, @BlanType)
END
GO

CREATE PROCEDURE P_ServerSupplier_Update
    @Code varchar(50),
    @Name varchar(200) = NULL,
    @Tel varchar(50) = NULL,
    @Address varchar(200) = NULL,
    @BankName varchar(100) = NULL,
    @BankNumber varchar(50) = NULL,
    @Licence varchar(100) = NULL,
    @remk varchar(500) = NULL,
    @BusinessArea varchar(200) = NULL,
    @OperationArea varchar(50) = NULL,
    @ShortName varchar(100) = NULL,
    @IsAuditing char(1) = NULL,
    @BlanType varchar(50) = NULL
AS
BEGIN
    UPDATE T_ServerSupplier
    SET Name = @Name, Tel = @Tel, Address = @Address, BankName = @BankName, BankNumber = @BankNumber,
        Licence = @Licence, remk = @remk, BusinessArea = @BusinessArea, OperationArea = @OperationArea,
        ShortName = @ShortName, IsAuditing = @IsAuditing, BlanType = @BlanType
    WHERE Code = @Code
END
GO

CREATE PROCEDURE P_ServerSupplier_Delete
    @Code varchar(50)
AS
BEGIN
    DELETE FROM T_ServerSupplier WHERE Code = @Code
END
GO

-- 操作日志
CREATE TABLE T_sysOperateLog (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Log_Content varchar(2000) NULL,
    Operate_User varchar(50) NULL,
    Operate_Date datetime NULL,
    Sys_Company_Code varchar(50) NULL,
    Operation_Company_Code varchar(50) NULL
)
GO

CREATE PROCEDURE P_sysOperateLog_ADD
    @Log_Content varchar(2000) = NULL,
    @Operate_User varchar(50) = NULL,
    @Operate_Date datetime = NULL,
    @Sys_Company_Code varchar(50) = NULL,
    @Operation_Company_Code varchar(50) = NULL
AS
BEGIN
    INSERT INTO T_sysOperateLog (Log_Content, Operate_User, Operate_Date, Sys_Company_Code, Operation_Company_Code)
    VALUES (@Log_Content, @Operate_User, @Operate_Date, @Sys_Company_Code, @Operation_Company_Code)
END
GO

-- 费用基数和系数: a charge item's base/coefficient per area, in the order Seq.
CREATE TABLE T_baseRecAndCostItemAddr (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CostItemCode varchar(50) NULL,
    Area_Code varchar(50) NULL,
    Area_Name varchar(50) NULL,
    ItemCode varchar(50) NULL,
    ItmName varchar(100) NULL,
    Remrk varchar(500) NULL,
    Unit varchar(20) NULL,
    Seq int NULL
)
GO

CREATE VIEW V_BaseRecAndCostItemAddr
AS
SELECT RowID, CostItemCode, Area_Code, Area_Name, ItemCode, ItmName, Remrk, Unit, Seq FROM T_baseRecAndCostItemAddr
GO

CREATE PROCEDURE P_baseRecAndCostItemAddr_ADD
    @CostItemCode varchar(50) = NULL,
    @Area_Code varchar(50) = NULL,
    @Area_Name varchar(50) = NULL,
    @ItemCode varchar(50) = NULL,
    @ItmName varchar(100) = NULL,
    @Remrk varchar(500) = NULL,
    @Unit varchar(20) = NULL,
    @Seq int = NULL
AS
BEGIN
    INSERT INTO T_baseRecAndCostItemAddr (CostItemCode, Area_Code, Area_Name, ItemCode, ItmName, Remrk, Unit, Seq)
    VALUES (@CostItemCode, @Area_Code, @Area_Name, @ItemCode, @ItmName, @Remrk, @Unit, @Seq)
END
GO

CREATE PROCEDURE P_baseRecAndCostItemAddr_Update
    @RowID decimal(18,0),
    @CostItemCode varchar(50) = NULL,
    @Area_Code varchar(50) = NULL,
    @Area_Name varchar(50) = NULL,
    @ItemCode varchar(50) = NULL,
    @ItmName varchar(100) = NULL,
    @Remrk varchar(500) = NULL,
    @Unit varchar(20) = NULL,
    @Seq int = NULL
AS
BEGIN
    UPDATE T_baseRecAndCostItemAddr
    SET CostItemCode = @CostItemCode, Area_Code = @Area_Code, Area_Name = @Area_Name, ItemCode = @ItemCode,
        ItmName = @ItmName, Remrk = @Remrk, Unit = @Unit, Seq = @Seq
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_baseRecAndCostItemAddr_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_baseRecAndCostItemAddr WHERE RowID = @RowID
END
GO

-- 子公司 (开票公司): the companies that issue a customer's invoices.
CREATE TABLE T_sysUseCompany_Child (
    ChildCompanyCode varchar(50) NOT NULL PRIMARY KEY,
    ChildCompanyName varchar(200) NULL,
    Sys_Company_Code varchar(50) NULL
)
GO

-- 客户资质文件; IsSign 'Y' = signed; TaxReg, License the dates of the tax registration and the licence.
CREATE TABLE T_CustAptitudesFiles (
    RowID decimal(18,0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustCode varchar(50) NULL,
    InvoiceType varchar(50) NULL,
    ChildCompanyCode varchar(50) NULL,
    IsSign char(1) NULL,
    InfoGatherTab varchar(50) NULL,
    TaxReg datetime NULL,
    License datetime NULL,
    TaxTitle varchar(200) NULL,
    Remrk varchar(500) NULL,
    Operation_Company_Code varchar(50) NULL,
    Sys_Company_Code varchar(50) NULL,
    RecordDate datetime NULL,
    Recorder varchar(50) NULL,
    Modifier varchar(50) NULL,
    ModifyDate datetime NULL,
    InvoiceTax varchar(20) NULL
)
GO

CREATE PROCEDURE P_CustAptitudesFiles_ADD
    @CustCode varchar(50) = NULL,
    @InvoiceType varchar(50) = NULL,
    @ChildCompanyCode varchar(50) = NULL,
    @IsSign char(1) = NULL,
    @InfoGatherTab varchar(50) = NULL,
    @TaxReg datetime = NULL,
    @License datetime = NULL,
    @TaxTitle varchar(200) = NULL,
    @Remrk varchar(500) = NULL,
    @Operation_Company_Code varchar(50) = NULL,
    @Sys_Company_Code varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @Recorder varchar(50) = NULL,
    @Modifier varchar(50) = NULL,
    @ModifyDate datetime = NULL,
    @InvoiceTax varchar(20) = NULL
AS
BEGIN
    INSERT INTO T_CustAptitudesFiles (CustCode, InvoiceType, ChildCompanyCode, IsSign, InfoGatherTab, TaxReg, License, TaxTitle, Remrk,
        Operation_Company_Code, Sys_Company_Code, RecordDate, Recorder, Modifier, ModifyDate, InvoiceTax)
    VALUES (@CustCode, @InvoiceType, @ChildCompanyCode, @IsSign, @InfoGatherTab, @TaxReg, @License, @TaxTitle,
        @Remrk, @Operation_Company_Code, @Sys_Company_Code, @RecordDate, @Recorder, @Modifier, @ModifyDate,
        @InvoiceTax)
END
GO

CREATE PROCEDURE P_CustAptitudesFiles_Update
    @RowID decimal(18,0),
    @CustCode varchar(50) = NULL,
    @InvoiceType varchar(50) = NULL,
    @ChildCompanyCode varchar(50) = NULL,
    @IsSign char(1) = NULL,
    @InfoGatherTab varchar(50) = NULL,
    @TaxReg datetime = NULL,
    @License datetime = NULL,
    @TaxTitle varchar(200) = NULL,
    @Remrk varchar(500) = NULL,
    @Operation_Company_Code varchar(50) = NULL,
    @Sys_Company_Code varchar(50) = NULL,
    @RecordDate datetime = NULL,
    @Recorder varchar(50) = NULL,
    @Modifier varchar(50) = NULL,
    @ModifyDate datetime = NULL,
    @InvoiceTax varchar(20) = NULL
AS
BEGIN
    UPDATE T_CustAptitudesFiles
    SET CustCode = @CustCode, InvoiceType = @InvoiceType, ChildCompanyCode = @ChildCompanyCode,
        IsSign = @IsSign, InfoGatherTab = @InfoGatherTab, TaxReg = @TaxReg, License = @License,
        TaxTitle = @TaxTitle, Remrk = @Remrk, Operation_Company_Code = @Operation_Company_Code,
        Sys_Company_Code = @Sys_Company_Code, RecordDate = @RecordDate, Recorder = @Recorder,
        Modifier = @Modifier, ModifyDate = @ModifyDate, InvoiceTax = @InvoiceTax
    WHERE RowID = @RowID
END
GO

CREATE PROCEDURE P_CustAptitudesFiles_Delete
    @RowID decimal(18,0)
AS
BEGIN
    DELETE FROM T_CustAptitudesFiles WHERE RowID = @RowID
END
GO

CREATE VIEW V_CustAptitudesFiles
AS
SELECT a.RowID, a.CustCode, c.Cust_Name, c.Cust_Name_Short, a.InvoiceType, a.ChildCompanyCode, s.ChildCompanyName, a.IsSign,
    a.InfoGatherTab, a.TaxReg, a.License, a.TaxTitle, a.Remrk, a.Operation_Company_Code, a.Sys_Company_Code, a.RecordDate,
    a.Recorder, a.Modifier, a.ModifyDate, a.InvoiceTax
FROM T_CustAptitudesFiles a
LEFT JOIN T_custExisting c ON c.Cust_Code = a.CustCode
LEFT JOIN T_sysUseCompany_Child s ON s.ChildCompanyCode = a.ChildCompanyCode
GO

-- 客户与其业务员 (拜访/主营业务): one row per customer and business man.
CREATE VIEW V_Cust_VisitCust_BalanceCust
AS
SELECT c.Cust_Code, c.Cust_Name, c.Cust_Name_Short, c.Cust_Area, c.CustRegionalCode, b.Business_Type,
    b.BusinessUserName, b.Business_Name AS Main_Business_Man
FROM T_custExisting c
LEFT JOIN T_CustBusinessInfo b ON b.Cust_Code = c.Cust_Code
GO
