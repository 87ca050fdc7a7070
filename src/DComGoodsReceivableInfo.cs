/*
 * Loads one page of pickup-fee receivable rows and adds each waybill's value-added charge total to
 * them. Pagedivide supplies the rows. Then the stored procedure P_GetTotalAddValueCharge is called
 * once per waybill code with that row's currency, and its output total is written onto every row
 * carrying that code.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using MODEL.PublicControl;
namespace DAL
{
    public class DComGoodsReceivableInfo : CommonClass
    {
        /// <summary>
        /// 获商家提货费应收相关信息
        /// </summary>
        /// <returns></returns>
        public DataSet SelectGoodsReceivableInfo(PageClass para)
        {
            DataSet ds = new DataSet();
            ds.Merge(Pagedivide(para));
            SqlCommand cmd = new SqlCommand("P_GetTotalAddValueCharge");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = db.GetSqlConnection();
            try
            {
                SqlParameterCollection sc = cmd.Parameters;
                sc.Add("@WayBMainCode", SqlDbType.VarChar, 50);
                sc.Add("@CurrencyType", SqlDbType.VarChar, 20);
                sc.Add("@TotalCharge", SqlDbType.Decimal, 18);
                sc["@TotalCharge"].Precision = 18;
                sc["@TotalCharge"].Scale = 2;
                sc["@TotalCharge"].Direction = ParameterDirection.Output;
                string key = string.Empty;
                // Only a code equal to the one just handled is skipped, so the rows are expected
                // to be grouped by WayB_Code. A code that shows up again later runs the procedure
                // a second time and adds its total to TotalCharge again.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (key == row["WayB_Code"].ToString())
                    {
                        continue;
                    }
                    sc["@WayBMainCode"].Value = key = row["WayB_Code"].ToString();
                    sc["@CurrencyType"].Value = row["WayB_Currency"];

                    if (cmd.Connection.State != ConnectionState.Open)
                        cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    foreach (DataRow rr in ds.Tables[0].Select(string.Format("WayB_Code='{0}'", key)))
                    {
                        rr["AddValueTotalCharge"] = sc["@TotalCharge"].Value;
                        // With TotalCharge 100 and an output of 25, the row gets
                        // AddValueTotalCharge 25 and TotalCharge 125.
                        rr["TotalCharge"] = Convert.ToDecimal(rr["TotalCharge"]) +
                            Convert.ToDecimal(sc["@TotalCharge"].Value);
                    }
                }
            }
            finally
            {
                cmd.Connection.Close();
            }
            // Clears the Modified state that the added totals left on the rows, so a later save of
            // this DataSet does not treat them as edits.
            ds.AcceptChanges();
            return ds;
        }
        SQLHelper db = new SQLHelper();
    }
}
