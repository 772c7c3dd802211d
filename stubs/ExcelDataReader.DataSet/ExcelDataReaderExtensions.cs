// Stand-in for the ExcelDataReader.DataSet package (served by no package registry): reads every
// sheet of an ExcelDataReader into a DataSet, as FrmExcelPharmaImport calls it.
using System;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>
    /// Settings for AsDataSet; ConfigureDataTable gives the settings of each sheet.
    /// </summary>
    public class ExcelDataSetConfiguration
    {
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    /// <summary>
    /// Settings of one sheet; with UseHeaderRow its first row names the columns.
    /// </summary>
    public class ExcelDataTableConfiguration
    {
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One DataTable a sheet, named after the sheet, in sheet order. Columns are named Column0,
        /// Column1 and so on, or after the header row's cells when UseHeaderRow is set; an empty or
        /// repeated header falls back to that name.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader self, ExcelDataSetConfiguration configuration)
        {
            DataSet dataSet = new DataSet();
            do
            {
                ExcelDataTableConfiguration tableConfiguration = configuration?.ConfigureDataTable?.Invoke(self) ?? new ExcelDataTableConfiguration();
                DataTable table = new DataTable(self.Name);
                bool firstRow = true;
                while (self.Read())
                {
                    if (firstRow)
                    {
                        firstRow = false;
                        for (int i = 0; i < self.FieldCount; i++)
                        {
                            string name = tableConfiguration.UseHeaderRow ? Convert.ToString(self.GetValue(i)) : null;
                            if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                            {
                                name = "Column" + i;
                            }
                            table.Columns.Add(name, typeof(object));
                        }
                        if (tableConfiguration.UseHeaderRow)
                        {
                            continue;
                        }
                    }

                    DataRow row = table.NewRow();
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        row[i] = self.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            }
            while (self.NextResult());

            return dataSet;
        }
    }
}
