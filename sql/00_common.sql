-- Shared helpers of the library: paging (SQLHelper.SelectPagination, CommonClass.Page/Pagedivide),
-- the city of an area (CommonClass.Selectcity), and exchange rates (T_ExchangeRate).

-- One page of SELECT @SelectField FROM @TableName WHERE 1=1 @strWhere, ordered by @OrderField.
-- @strWhere comes as SQLHelper makes it: empty or starting with AND.
CREATE PROCEDURE P_SelectPagination
    @TableName nvarchar(4000),
    @PageSize int = 10,
    @PageIndex int = 1,
    @OrderType int = 0,                 -- 0 ascending, anything else descending
    @OrderField nvarchar(4000) = NULL,
    @SelectField nvarchar(4000) = NULL,
    @strWhere nvarchar(max) = '',
    @SelectType int = 0                 -- 0: neither condition nor statement holds GO (the only kind sent)
AS
    DECLARE @sql nvarchar(max), @Skip int
    IF @PageIndex < 1 SET @PageIndex = 1
    SET @Skip = (@PageIndex - 1) * @PageSize
    SET @sql = 'SELECT ' + ISNULL(NULLIF(@SelectField, ''), '*') + ' FROM ' + @TableName + ' WHERE 1=1 ' + ISNULL(@strWhere, '')
        + ' ORDER BY ' + ISNULL(NULLIF(@OrderField, ''), '(SELECT NULL)') + CASE WHEN @OrderType = 0 THEN ' ASC' ELSE ' DESC' END
        + ' OFFSET @Skip ROWS FETCH NEXT @PageSize ROWS ONLY'
    EXEC sp_executesql @sql, N'@Skip int, @PageSize int', @Skip = @Skip, @PageSize = @PageSize
GO

-- One page of @TableName (where @sqlwhere, a plain condition, holds) ordered by @OrderColumns;
-- @totalnum gets the number of rows, @pagenum the number of pages.
CREATE PROCEDURE p_pagee
    @pagenum int = 0 OUTPUT,
    @totalnum int = 0 OUTPUT,
    @PageNo int = 1,
    @pageSize int = 20,
    @TableName nvarchar(4000),
    @sqlwhere nvarchar(max) = NULL,
    @OrderColumns nvarchar(4000) = NULL
AS
    DECLARE @sql nvarchar(max), @where nvarchar(max), @Skip int
    SET @where = ISNULL(' WHERE ' + NULLIF(@sqlwhere, ''), '')
    SET @sql = 'SELECT @total = COUNT(*) FROM ' + @TableName + @where
    EXEC sp_executesql @sql, N'@total int OUTPUT', @total = @totalnum OUTPUT
    SET @pagenum = (@totalnum + @pageSize - 1) / @pageSize
    IF @PageNo < 1 SET @PageNo = 1
    SET @Skip = (@PageNo - 1) * @pageSize
    SET @sql = 'SELECT * FROM ' + @TableName + @where + ' ORDER BY ' + ISNULL(NULLIF(@OrderColumns, ''), '(SELECT NULL)')
        + ' OFFSET @Skip ROWS FETCH NEXT @pageSize ROWS ONLY'
    EXEC sp_executesql @sql, N'@Skip int, @pageSize int', @Skip = @Skip, @pageSize = @pageSize
GO

-- Areas and the city each belongs to.
CREATE TABLE T_baseAttem_Area (
    RowID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Area_Name nvarchar(50) NOT NULL UNIQUE,
    City_Name nvarchar(50) NOT NULL
)
GO

CREATE PROCEDURE P_baseAttem_Area_SlectCityName
    @Area_Name nvarchar(50),
    @rst varchar(100) OUTPUT
AS
    SELECT @rst = City_Name FROM T_baseAttem_Area WHERE Area_Name = @Area_Name
GO

-- Monthly exchange rates: one Contract_Currency in Balance_Currency for the month Rate_Date ('yyyy-MM').
-- RowID is a uniqueidentifier: T_ExchangeRate binds it as a Guid on update and delete.
CREATE TABLE T_baseBalanceExchange_Rate (
    RowID uniqueidentifier NOT NULL PRIMARY KEY DEFAULT (NEWID()),
    Contract_Currency varchar(20) NOT NULL,
    Balance_Currency varchar(20) NOT NULL,
    Exchange_Rate float NOT NULL,
    Rate_Date varchar(7) NOT NULL,
    Operation_Company_Code uniqueidentifier NULL,
    Sys_Company_Code varchar(50) NULL,
    Recorder varchar(50) NULL,
    Modifier varchar(50) NULL,
    RecordDate datetime NULL,
    ModifyDate datetime NULL,
    Rate_Day date NULL,
    Exchange_RateDay float NULL
)
GO

-- @RowID comes from the new row, which has none yet: the key is made here.
CREATE PROCEDURE P_baseBalanceExchange_Rate_ADD
    @RowID decimal(18,0),
    @Contract_Currency varchar(20),
    @Balance_Currency varchar(20),
    @Exchange_Rate float,
    @Rate_Date varchar(7),
    @Operation_Company_Code uniqueidentifier,
    @Sys_Company_Code varchar(50),
    @Recorder varchar(50),
    @Modifier varchar(50),
    @RecordDate datetime,
    @ModifyDate datetime,
    @Rate_Day date,
    @Exchange_RateDay float
AS
    INSERT INTO T_baseBalanceExchange_Rate (RowID, Contract_Currency, Balance_Currency, Exchange_Rate, Rate_Date,
        Operation_Company_Code, Sys_Company_Code, Recorder, Modifier, RecordDate, ModifyDate, Rate_Day, Exchange_RateDay)
    VALUES (NEWID(), @Contract_Currency, @Balance_Currency, @Exchange_Rate, @Rate_Date,
        @Operation_Company_Code, @Sys_Company_Code, @Recorder, @Modifier, ISNULL(@RecordDate, GETDATE()), @ModifyDate, @Rate_Day, @Exchange_RateDay)
GO

CREATE PROCEDURE P_baseBalanceExchange_Rate_Update
    @RowID uniqueidentifier,
    @Contract_Currency varchar(20),
    @Balance_Currency varchar(20),
    @Exchange_Rate float,
    @Rate_Date varchar(7),
    @Operation_Company_Code uniqueidentifier,
    @Sys_Company_Code varchar(50),
    @Modifier varchar(50),
    @Recorder varchar(50),
    @RecordDate datetime,
    @ModifyDate datetime
AS
    UPDATE T_baseBalanceExchange_Rate
    SET Contract_Currency = @Contract_Currency, Balance_Currency = @Balance_Currency, Exchange_Rate = @Exchange_Rate,
        Rate_Date = @Rate_Date, Operation_Company_Code = @Operation_Company_Code, Sys_Company_Code = @Sys_Company_Code,
        Modifier = @Modifier, Recorder = @Recorder, RecordDate = @RecordDate, ModifyDate = ISNULL(@ModifyDate, GETDATE())
    WHERE RowID = @RowID
GO

CREATE PROCEDURE P_baseBalanceExchange_Rate_Delete
    @RowID uniqueidentifier
AS
    DELETE FROM T_baseBalanceExchange_Rate WHERE RowID = @RowID
GO
