/*
 * Manages service-supplier records keyed by a Code column. DeleteServerSupplierDetails removes one
 * supplier by code on its own connection and reduces every outcome to a bool.
 * UpdateServerSupplierDetails saves a whole DataTable by handing insert, update and delete
 * procedure commands to the DALL helper's DBAdapterUpdate. Each command is tagged with an
 * operation kind, and AddCommandParam maps that kind to a public builder that binds parameters to
 * row columns through SourceColumn. Insert and update send the same thirteen columns. Delete sends
 * Code alone, the same single argument the direct delete passes to the same procedure.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;

namespace DAL
{
        public class T_ServerSupplier : CommonClass     
        {
              /// <summary>
              /// This is a separate SQLHelper instance held per object. Only
              /// UpdateServerSupplierDetails uses it, calling its DBAdapterUpdate instead of an
              /// inherited update method.
              /// </summary>
              private SQLHelper DALL = new SQLHelper();
                /// <summary>
                /// 删除一个供应商
                /// </summary>
                /// <param name="code">供应商编号</param>
                /// <returns>true：成功，false：失败</returns>
               
                public bool DeleteServerSupplierDetails(string code)
                {
                        // Returns true only when the delete procedure reports at least one
                        // affected row. The connection is created here, opened in the try and
                        // closed in finally on every path.
                        SqlConnection conn = new SqlConnection();
                        SqlCommand objCommand = new SqlCommand();
                        conn.ConnectionString = SQLHelper.SQLConnectionString;
                        objCommand.Connection = conn;
                        SqlDataAdapter sqlDap = new SqlDataAdapter();
                        try
                        {
                                // A new connection starts closed, so this opens it on each call.
                                if (conn != null && conn.State != ConnectionState.Open)
                                {
                                        conn.Open();
                                }
                                objCommand.Parameters.Clear();
                                objCommand.CommandText = "P_ServerSupplier_Delete";     
                                objCommand.CommandType = CommandType.StoredProcedure;
                                // The code is passed by value, with its type inferred from the
                                // string. A null code leaves Value null, and SqlClient then omits
                                // the parameter, so the procedure either uses its own default for
                                // @Code or raises an error, which returns false below.
                                SqlParameter[] aPara = { 
                                                       new SqlParameter("@Code",code)   
                               
                                              };
                                objCommand.Parameters.AddRange(aPara);
                                // ExecuteNonQuery gives the affected-row count, or -1 when the
                                // procedure reports none (for example under SET NOCOUNT ON). Both
                                // 0 and -1 return false.
                                int i = objCommand.ExecuteNonQuery();

                                if (i > 0)
                                {
                                        return true;
                                }
                                else
                                {
                                        return false;
                                }
                        }
                        catch (System.Exception)
                        {

                                // Every exception, including a failed Open, is swallowed and
                                // reported as false, the same result as deleting a code that
                                // matches nothing.
                                return false;
                        }
                        finally
                        {
                                // Runs after either return above, so the connection is closed
                                // before the caller sees the result.
                                if (conn.State != ConnectionState.Closed)
                                {
                                        conn.Close();
                                }
                        }
                }
        
                
                /// <summary>
                /// Saves the inserted, modified and deleted rows of dt in one call. The commands go
                /// in insert, update, delete order, and DBAdapterUpdate's bool is returned as is.
                /// </summary>
                public bool UpdateServerSupplierDetails(DataTable dt)
                {
                     return DALL.DBAdapterUpdate(dt, InitSqlSPCommand("P_ServerSupplier_ADD", SqlCommandOptEnum.InsertOpt),
                       InitSqlSPCommand("P_ServerSupplier_Update", SqlCommandOptEnum.UpdateOpt),
                        InitSqlSPCommand("P_ServerSupplier_Delete", SqlCommandOptEnum.DeleteOpt));
                }
        
         /// <summary>
         /// Maps the operation kind to its parameter builder. The default case leaves a command
         /// with no parameters.
         /// </summary>
         public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
            case SqlCommandOptEnum.InsertOpt:
                AddParameter_Insert(objSqlCommand);
                break;

            case SqlCommandOptEnum.DeleteOpt:
                AddParameter_Delete(objSqlCommand);
                break;

            case SqlCommandOptEnum.UpdateOpt:
                AddParameter_Update(objSqlCommand);            
                break;
            default:
                break;
            }
        }
        
        /// <summary>
        /// Insert parameters cover all thirteen columns, from Code to BlanType, and each takes its
        /// value from the row's column of the same name.
        /// </summary>
        public void AddParameter_Insert(SqlCommand sqlComandInsert)
        {
                SqlParameterCollection paras = sqlComandInsert.Parameters;
            
                                    
                                
                                // Code is the one parameter shared by all three commands, and the
                                // only one delete sends.
                                paras.Add(new SqlParameter("@Code", System.Data.DbType.AnsiString));
                                paras["@Code"].SourceColumn = "Code";

                                
                                paras.Add(new SqlParameter("@Name", System.Data.DbType.AnsiString));
                                paras["@Name"].SourceColumn = "Name";

                                
                                paras.Add(new SqlParameter("@Tel", System.Data.DbType.AnsiString));
                                paras["@Tel"].SourceColumn = "Tel";

                                
                                paras.Add(new SqlParameter("@Address", System.Data.DbType.AnsiString));
                                paras["@Address"].SourceColumn = "Address";

                                
                                paras.Add(new SqlParameter("@BankName", System.Data.DbType.AnsiString));
                                paras["@BankName"].SourceColumn = "BankName";

                                
                                paras.Add(new SqlParameter("@BankNumber", System.Data.DbType.AnsiString));
                                paras["@BankNumber"].SourceColumn = "BankNumber";

                                
                                paras.Add(new SqlParameter("@Licence", System.Data.DbType.AnsiString));
                                paras["@Licence"].SourceColumn = "Licence";

                                
                                // The column is named remk, and both the parameter and
                                // SourceColumn use that exact name, so the table must carry a remk
                                // column.
                                paras.Add(new SqlParameter("@remk", System.Data.DbType.AnsiString));
                                paras["@remk"].SourceColumn = "remk";

                                
                                paras.Add(new SqlParameter("@BusinessArea", System.Data.DbType.AnsiString));
                                paras["@BusinessArea"].SourceColumn = "BusinessArea";

                                
                                paras.Add(new SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
                                paras["@OperationArea"].SourceColumn = "OperationArea";

                                
                                paras.Add(new SqlParameter("@ShortName", System.Data.DbType.AnsiString));
                                paras["@ShortName"].SourceColumn = "ShortName";

                                
                                // IsAuditing is sent on insert and update alike, so its value
                                // comes from the row as the caller set it.
                                paras.Add(new SqlParameter("@IsAuditing", System.Data.DbType.AnsiString));
                                paras["@IsAuditing"].SourceColumn = "IsAuditing";

                                
                                paras.Add(new SqlParameter("@BlanType", System.Data.DbType.AnsiString));
                                paras["@BlanType"].SourceColumn = "BlanType";

        }
        
        
        /// <summary>
        /// Adds the same thirteen names in the same order as AddParameter_Insert. Adding a column
        /// means changing both builders and both procedures together.
        /// </summary>
        public void AddParameter_Update(SqlCommand sqlComandUpdate)
        {
                SqlParameterCollection paras = sqlComandUpdate.Parameters;
                            
                                
                                paras.Add(new SqlParameter("@Code", System.Data.DbType.AnsiString));
                                paras["@Code"].SourceColumn = "Code";

                                
                                paras.Add(new SqlParameter("@Name", System.Data.DbType.AnsiString));
                                paras["@Name"].SourceColumn = "Name";

                                
                                paras.Add(new SqlParameter("@Tel", System.Data.DbType.AnsiString));
                                paras["@Tel"].SourceColumn = "Tel";

                                
                                paras.Add(new SqlParameter("@Address", System.Data.DbType.AnsiString));
                                paras["@Address"].SourceColumn = "Address";

                                
                                paras.Add(new SqlParameter("@BankName", System.Data.DbType.AnsiString));
                                paras["@BankName"].SourceColumn = "BankName";

                                
                                paras.Add(new SqlParameter("@BankNumber", System.Data.DbType.AnsiString));
                                paras["@BankNumber"].SourceColumn = "BankNumber";

                                
                                paras.Add(new SqlParameter("@Licence", System.Data.DbType.AnsiString));
                                paras["@Licence"].SourceColumn = "Licence";

                                
                                paras.Add(new SqlParameter("@remk", System.Data.DbType.AnsiString));
                                paras["@remk"].SourceColumn = "remk";

                                
                                paras.Add(new SqlParameter("@BusinessArea", System.Data.DbType.AnsiString));
                                paras["@BusinessArea"].SourceColumn = "BusinessArea";

                                
                                paras.Add(new SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
                                paras["@OperationArea"].SourceColumn = "OperationArea";

                                
                                paras.Add(new SqlParameter("@ShortName", System.Data.DbType.AnsiString));
                                paras["@ShortName"].SourceColumn = "ShortName";

                                
                                paras.Add(new SqlParameter("@IsAuditing", System.Data.DbType.AnsiString));
                                paras["@IsAuditing"].SourceColumn = "IsAuditing";

                                
                                paras.Add(new SqlParameter("@BlanType", System.Data.DbType.AnsiString));
                                paras["@BlanType"].SourceColumn = "BlanType";

        }      
        
        public void AddParameter_Delete(SqlCommand sqlComandDelete)
        {
                SqlParameterCollection paras = sqlComandDelete.Parameters;
                                paras.Add(new SqlParameter("@Code", System.Data.DbType.AnsiString));
                                paras["@Code"].SourceColumn = "Code";
        }
        
        }
        
}
