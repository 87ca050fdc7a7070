-- 应收账龄 (J39–J42): the follow-up rows as the monthly and overdue receivable reports read them, one row per follow-up
-- with the sum of its collections.

CREATE VIEW V_Balance_ReceivableInfo_ToExcel_HKD_RMB
AS
SELECT f.RowID, f.CustCode, f.CustName, f.OperationType, f.OperationArea, f.SalesMan, f.CurrencyType, f.AmountReceivable,
    ISNULL(r.ReceivedMoney, 0) AS ReceivedMoney, f.IsAllback, f.TheirRange
FROM T_Balance_ReceivableInfoFollow f
LEFT JOIN (SELECT FatherRowID, SUM(ReceivedMoney) AS ReceivedMoney FROM T_Balance_ReceivableInfo GROUP BY FatherRowID) r
    ON r.FatherRowID = f.RowID
GO

-- 逾期应收: the same rows with their due date (TermOfPayment), the billing month plus the customer's credit days
CREATE VIEW V_Balance_ReceivableInfo_Overdue_ToExcel_HKD_RMB
AS
SELECT f.RowID, f.CustCode, f.CustName, f.OperationType, f.OperationArea, f.SalesMan, f.CurrencyType, f.AmountReceivable,
    ISNULL(r.ReceivedMoney, 0) AS ReceivedMoney, f.IsAllback, f.TheirRange,
    DATEADD(day, ISNULL(f.EndBillDay, 0), f.TheirRange) AS TermOfPayment
FROM T_Balance_ReceivableInfoFollow f
LEFT JOIN (SELECT FatherRowID, SUM(ReceivedMoney) AS ReceivedMoney FROM T_Balance_ReceivableInfo GROUP BY FatherRowID) r
    ON r.FatherRowID = f.RowID
GO
