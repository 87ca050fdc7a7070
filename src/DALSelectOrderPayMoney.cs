/*
 * Builds freight settlement data sets through query helpers inherited from CommonClass.
 * SelectBaseBalanceSubjectAll lists the balance subjects marked for export. SelectOrderPayMoney
 * loads one page of orders, then calls SelectAttemperPayMoneyDetails to fetch those orders' fee
 * detail rows. It then adds the detail prices to decimal "Charge" columns on each order row, one
 * column per subject code.
 */
using System;
using System.Data;
using System.Data.Common;

using MODEL;

namespace DAL
{
    // 运费结算 合计
    public class DALSelectOrderPayMoney : CommonClass
    {
        /// <summary>
        /// 查询账目科目类型
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBaseBalanceSubjectAll(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                // DISTINCT removes repeated subject rows when one subject is reached through
                // several form or balance-type relations.
                string strSelect = @"SELECT DISTINCT 
                      dbo.T_baseBalanceSubject_Info.Subject_Code, dbo.T_baseBalanceSubject_Info.Subject_Name, dbo.T_baseBalanceSubject_Info.Subject_Id, 
                      dbo.T_baseBalanceSubject_Info.Subject_Type, dbo.T_baseBalanceSubject_Info.Rank, dbo.T_baseBalanceSubject_Info.Currency_Type_Name, 
                      dbo.T_baseBalanceSubject_Info.ToExcel, dbo.T_baseBalanceSubject_Info.Operation_Company_Code, 
                      dbo.T_baseBalanceSubject_Info.Sys_Company_Code, dbo.T_sysFormAndBalanceTypeRelation.Form_Code, 
                      dbo.T_sysFormAndBalanceTypeRelation.Form_Name
FROM         dbo.T_sysBalanceType INNER JOIN
                      dbo.T_sysFormAndBalanceTypeRelation ON 
                      dbo.T_sysBalanceType.SysBalanceType = dbo.T_sysFormAndBalanceTypeRelation.SysBalanceType INNER JOIN
                      dbo.T_baseBalanceSubject_Type ON dbo.T_sysBalanceType.SysBalanceType = dbo.T_baseBalanceSubject_Type.SysBalanceType INNER JOIN
                      dbo.T_baseBalanceSubject_Info ON dbo.T_baseBalanceSubject_Type.Subject_Id = dbo.T_baseBalanceSubject_Info.Subject_Id
WHERE     (dbo.T_baseBalanceSubject_Info.ToExcel = 'Y') ";
                if (parameter != null)
                {
                    // The caller's condition is appended as raw SQL after the WHERE clause, so it
                    // must begin with a connector such as AND.
                    strSelect = strSelect + parameter.StrSqlSelectCondition;
                }
                ds.Merge(this.ExecuteDataSet(strSelect, "T_baseBalanceSubject_Info"));
            }
            catch (Exception)
            { throw; }
            return ds;
        }

        /// <summary>
        /// 运费结算
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectOrderPayMoney(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSetOrderAndPayMoney ds = new DataSetOrderAndPayMoney();
            try
            {
                if (parameter != null)
                {
                    // This overwrites the table name on the caller's own parameter object, so any
                    // table name the caller set is replaced by this view.
                    parameter.StrTableName = "V_OrderAndPayMoney";//分页视图
                    ds.Merge(this.SelectPagination(parameter));
                }

                // A null parameter or an empty page returns the typed set without querying the
                // details.
                if (ds.V_OrderAndPayMoney == null || ds.V_OrderAndPayMoney.Rows.Count < 1)
                    return ds;

                MODEL.PublicControl.SelectPaginationParameter p1 = new MODEL.PublicControl.SelectPaginationParameter();
                // A fresh GUID opens the IN list so every ID can be added with a leading comma;
                // IDs A and B give " AND ID IN ('<guid>','A','B')".
                p1.StrSqlSelectCondition = " AND ID IN ('" + Guid.NewGuid().ToString() + "'";
                foreach (System.Data.DataRow dr in ds.V_OrderAndPayMoney.Rows)
                {
                    // Single quotes inside an ID are doubled so the value stays one SQL string
                    // literal.
                    p1.StrSqlSelectCondition += ",'" + dr["ID"].ToString().Replace("'", "''") + "'";
                }
                p1.StrSqlSelectCondition += ")";
                // Only the detail table is merged, so ds then holds the order view plus
                // T_OrderPayMoneyDetails.
                ds.Merge(this.SelectAttemperPayMoneyDetails(p1).T_OrderPayMoneyDetails);                
                //遍历费用明细中数据 主单相同科目费用累加
                foreach (System.Data.DataRow dr in ds.V_OrderAndPayMoney.Rows)
                {
                    // Order rows with no OrderCode keep no charge totals.
                    if (string.IsNullOrEmpty(dr["OrderCode"].ToString()))
                        continue;
                    foreach (System.Data.DataRow dr1 in ds.Tables["T_OrderPayMoneyDetails"].Rows)
                    {
                        string strCharge;
                        // Each order row scans every detail row and keeps only those with the same
                        // ID, so the cost grows with page size times detail count.
                        if (dr["ID"].ToString() != dr1["ID"].ToString())
                            continue;

                        // The column name comes from the subject code, for example SubjectCode 12
                        // gives Charge12.
                        strCharge = "Charge" + dr1["SubjectCode"].ToString();
                        // Subject 251 is added into the Charge105 column, and subject 249 below it
                        // into Charge90, so each pair shares one total.
                        if (strCharge == "Charge251")
                            strCharge = "Charge105";
                        if (strCharge == "Charge249")
                            strCharge = "Charge90";
                        if (!ds.V_OrderAndPayMoney.Columns.Contains(strCharge))
                        {
                            System.Data.DataColumn mydatacol1;
                            mydatacol1 = new System.Data.DataColumn(strCharge, typeof(System.Decimal));
                            mydatacol1.DefaultValue = 0;
                            ds.V_OrderAndPayMoney.Columns.Add(mydatacol1);
                            // The first detail for a new subject sets this row's value directly.
                            // Rows that never get this subject keep the column default of 0.
                            dr[mydatacol1] = dr1["Price"];
                        }
                        else
                        {
                            decimal d1 = new decimal(0), d2 = new decimal(0);
                            // Empty or DBNull values count as zero, so an existing 30 plus a price
                            // of 20 stores 50.
                            if (dr[strCharge] != null && dr[strCharge].ToString() != "")
                            {
                                d1 = System.Convert.ToDecimal(dr[strCharge].ToString());
                            }
                            if (dr1["Price"] != null && dr1["Price"].ToString() != "")
                            {
                                d2 = System.Convert.ToDecimal(dr1["Price"].ToString());
                            }
                            dr[strCharge] = d1 + d2;
                        }
                    }

                }

            }
            catch (Exception)
            { throw; }
            return ds;
        }

        /// <summary>
        /// 加载配载单费用明细中类型数据
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSetOrderPayMoney SelectAttemperPayMoneyDetails(MODEL.PublicControl.SelectPaginationParameter parameter)
        {
            DataSetOrderPayMoney ds = new DataSetOrderPayMoney();
            try
            {
                // "where 1=1" lets the appended condition always start with AND, and a null
                // parameter returns every detail row.
                string strSelect = @"select * from T_OrderPayMoneyDetails where 1=1 ";
                if (parameter != null)
                {
                    strSelect = strSelect + parameter.StrSqlSelectCondition;
                }
                // The result is merged under the name T_OrderPayMoneyDetails, which
                // SelectOrderPayMoney reads back by that name.
                ds.Merge(this.ExecuteDataSet(strSelect, "T_OrderPayMoneyDetails"));

            }
            catch (Exception)
            { throw; }
            return ds;
        }
    }
}
