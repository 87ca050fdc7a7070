/*
 * Extends DataTable with chainable column helpers and row enumeration for the DataSet classes
 * here. AddColumns and AddAmounts add columns in argument order and return the same table, so
 * calls chain inside a constructor. GetEnumerator lets a foreach run straight over the table's
 * rows.
 */
using System;
using System.Collections;
using System.Data;

namespace MODEL
{
    /// <summary>
    /// 强类型数据集的表：表名即数据集上的属性名，可直接 foreach 其行
    /// 由 Merge 查询结果填充或由调用方传入的表不声明列（Merge 自行添加，类型不同则 Merge 抛错）；由代码逐行生成的表声明其读写的全部列
    /// </summary>
    public class TypedDataTable : DataTable, IEnumerable
    {
        public TypedDataTable()
        {
        }

        public TypedDataTable(string tableName)
            : base(tableName)
        {
        }

        /// <summary>
        /// 添加文本列（string），返回本表以便连写
        /// </summary>
        internal TypedDataTable AddColumns(params string[] columnNames)
        {
            return AddColumns(typeof(string), columnNames);
        }

        /// <summary>
        /// 添加指定类型的列，返回本表以便连写
        /// </summary>
        internal TypedDataTable AddColumns(Type dataType, params string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                // A name already in the table makes Columns.Add throw, so each column name can be
                // added only once per table.
                Columns.Add(columnName, dataType);
            }
            return this;
        }

        /// <summary>
        /// 添加金额列（decimal，默认值 0）：代码在赋值前先取值累加的列
        /// </summary>
        internal TypedDataTable AddAmounts(params string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                // With this default, NewRow fills the column with 0, so adding to a fresh row
                // works without a DBNull check.
                Columns.Add(columnName, typeof(decimal)).DefaultValue = 0m;
            }
            return this;
        }

        public IEnumerator GetEnumerator()
        {
            // Rows are yielded as object, so a foreach needs a DataRow loop variable to cast each
            // item.
            return Rows.GetEnumerator();
        }
    }
}
