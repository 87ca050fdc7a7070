/*
 * Saves changes in a DataTable of commission summary rows to SQL Server through three stored
 * procedures, one each for insert, update and delete. UpdateCommission_Sum builds the three
 * commands with InitSqlSPCommand and hands them, with the table, to DBUpdate from CommonClass.
 * AddCommandParam overrides a CommonClass member and picks each command's parameter set by its
 * operation kind. Insert binds fifteen row columns, update binds those fifteen plus RowID, and
 * delete binds RowID alone. Every parameter is tied through SourceColumn to the DataTable column
 * of the same name, so rows supply values by column name rather than by position.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;

namespace DAL
{
    /// <summary>
    /// DCommission_Sum
    /// </summary>
    public class DCommission_Sum : CommonClass
    {
        /// <summary>
        /// Leaves all setup to the parameterless CommonClass constructor.
        /// </summary>
        public DCommission_Sum()
        {
        }

        /// <summary>
        /// Hands the flag, transaction and connection to the CommonClass constructor unchanged. The
        /// class keeps no state of its own in either form.
        /// </summary>
        public DCommission_Sum(bool IsAutonomy, SqlTransaction trans, SqlConnection conn)
            : base(IsAutonomy, trans, conn)
        {
        }

        #region 公共方法
        /// <summary>
        /// Returns the result of DBUpdate unchanged. The commands go in insert, update, delete
        /// order, and each pairs a procedure name with the matching SqlCommandOptEnum value.
        /// AddCommandParam's switch uses that value to pick parameters, so swapping names or enum
        /// values here would pair a procedure with the wrong parameter set.
        /// </summary>
        public bool UpdateCommission_Sum(DataTable dt)
        {
            return this.DBUpdate(dt,
                   this.InitSqlSPCommand("P_subCommission_Sum_ADD", SqlCommandOptEnum.InsertOpt),
                   this.InitSqlSPCommand("P_subCommission_Sum_Update", SqlCommandOptEnum.UpdateOpt),
                   this.InitSqlSPCommand("P_subCommission_Sum_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        /// <summary>
        /// Chooses the parameter builder from optType. An optType outside the three handled values
        /// matches no case, and the command is left with no parameters added.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        /// <summary>
        /// Binds the fifteen values an inserted row supplies; unlike update and delete, RowID is
        /// not among them. Each pair adds a parameter, looks it up again by name and sets its
        /// SourceColumn. The string in Add and the string in the indexer must therefore match, or
        /// the lookup throws IndexOutOfRangeException.
        /// </summary>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            parameterCol["@PaymentCompany"].SourceColumn = "PaymentCompany";
            parameterCol.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            parameterCol["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            parameterCol.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            parameterCol["@CarNum"].SourceColumn = "CarNum";
            parameterCol.Add(new SqlParameter("@CarType", DbType.AnsiString));
            parameterCol["@CarType"].SourceColumn = "CarType";
            parameterCol.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            parameterCol["@AttributionDate"].SourceColumn = "AttributionDate";
            parameterCol.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            parameterCol["@YingfaCommission"].SourceColumn = "YingfaCommission";
            parameterCol.Add(new SqlParameter("@Pension", DbType.Decimal));
            parameterCol["@Pension"].SourceColumn = "Pension";
            parameterCol.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            parameterCol["@PersonalTax"].SourceColumn = "PersonalTax";
            parameterCol.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            parameterCol["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            parameterCol.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            parameterCol["@ActualCommission"].SourceColumn = "ActualCommission";
            parameterCol.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            parameterCol["@OtherValue"].SourceColumn = "OtherValue";
            parameterCol.Add(new SqlParameter("@Notes", DbType.AnsiString));
            parameterCol["@Notes"].SourceColumn = "Notes";
            parameterCol.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            parameterCol["@AccountCode"].SourceColumn = "AccountCode";
            parameterCol.Add(new SqlParameter("@CarKind", DbType.AnsiString));
            parameterCol["@CarKind"].SourceColumn = "CarKind";
            parameterCol.Add(new SqlParameter("@AccountCarMaster", DbType.AnsiString));
            parameterCol["@AccountCarMaster"].SourceColumn = "AccountCarMaster";
        }

        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameterCol["@RowID"].SourceColumn = "RowID";
            parameterCol.Add(new SqlParameter("@PaymentCompany", DbType.AnsiString));
            parameterCol["@PaymentCompany"].SourceColumn = "PaymentCompany";
            parameterCol.Add(new SqlParameter("@ResponsibleKnotFee", DbType.AnsiString));
            parameterCol["@ResponsibleKnotFee"].SourceColumn = "ResponsibleKnotFee";
            parameterCol.Add(new SqlParameter("@CarNum", DbType.AnsiString));
            parameterCol["@CarNum"].SourceColumn = "CarNum";
            parameterCol.Add(new SqlParameter("@CarType", DbType.AnsiString));
            parameterCol["@CarType"].SourceColumn = "CarType";
            parameterCol.Add(new SqlParameter("@AttributionDate", DbType.DateTime));
            parameterCol["@AttributionDate"].SourceColumn = "AttributionDate";
            parameterCol.Add(new SqlParameter("@YingfaCommission", DbType.Decimal));
            parameterCol["@YingfaCommission"].SourceColumn = "YingfaCommission";
            parameterCol.Add(new SqlParameter("@Pension", DbType.Decimal));
            parameterCol["@Pension"].SourceColumn = "Pension";
            parameterCol.Add(new SqlParameter("@PersonalTax", DbType.Decimal));
            parameterCol["@PersonalTax"].SourceColumn = "PersonalTax";
            parameterCol.Add(new SqlParameter("@ShouldTaxValue", DbType.Decimal));
            parameterCol["@ShouldTaxValue"].SourceColumn = "ShouldTaxValue";
            parameterCol.Add(new SqlParameter("@ActualCommission", DbType.Decimal));
            parameterCol["@ActualCommission"].SourceColumn = "ActualCommission";
            parameterCol.Add(new SqlParameter("@OtherValue", DbType.Decimal));
            parameterCol["@OtherValue"].SourceColumn = "OtherValue";
            parameterCol.Add(new SqlParameter("@Notes", DbType.AnsiString));
            parameterCol["@Notes"].SourceColumn = "Notes";
            parameterCol.Add(new SqlParameter("@AccountCode", DbType.AnsiString));
            parameterCol["@AccountCode"].SourceColumn = "AccountCode";
            parameterCol.Add(new SqlParameter("@CarKind", DbType.AnsiString));
            parameterCol["@CarKind"].SourceColumn = "CarKind";
            parameterCol.Add(new SqlParameter("@AccountCarMaster", DbType.AnsiString));
            parameterCol["@AccountCarMaster"].SourceColumn = "AccountCarMaster";
        }

        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection parameterCol = objSqlCommand.Parameters;
            parameterCol.Add(new SqlParameter("@RowID", DbType.Decimal));
            parameterCol["@RowID"].SourceColumn = "RowID";
        }

        #endregion
    }
}
