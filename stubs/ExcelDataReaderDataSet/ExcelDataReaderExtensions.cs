// Stand-in for ExcelDataReader.DataSet's AsDataSet extension (namespace ExcelDataReader): reads every sheet of an
// IExcelDataReader into a DataSet, one DataTable per sheet named after it, every row as read (empty cells DBNull).
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            DataSet dataSet = new DataSet();
            do
            {
                DataTable table = new DataTable(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add("Column" + i, typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(table);
            }
            while (reader.NextResult());
            return dataSet;
        }
    }
}
