/*
 * Turns the items bound to a WPF DataGrid into tab-separated text and writes that text to a file
 * the user picks. ExportDataGrid takes the binding path of each text column and resolves it on
 * every item through GetProperty, which follows dotted paths by recursion. Each value is quoted
 * with FormatCsvField, and every row ends with CRLF. ExportDataGridSaveAs builds the whole text
 * before it shows the save dialog, then writes it as UTF-16. An exception anywhere in that
 * sequence is shown in a message box instead of propagating.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Controls;
using System.Linq;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;

namespace SELDELIA.Util
{
    class ExportDataUtil
    {
        /// <summary>
        /// Looks up propertyName on the runtime type by reflection. Only when no property has the
        /// full name and the name contains a dot is it split into a first segment and a remainder,
        /// which are resolved one after the other. A missing single-segment property, a null value
        /// or a TargetException each give an empty string, so callers can call ToString on the
        /// result.
        /// </summary>
        public static Object GetProperty(Object obj, String propertyName)
        {
            var propertyInfo = obj.GetType().GetProperty(propertyName);
            if (propertyInfo == null && propertyName.Split('.').Count() > 1)
            {
                var entityModel = GetProperty(obj, propertyName.Split('.')[0]);
                var index = propertyName.IndexOf('.');
                // Takes everything after the first dot. For "A.B.C", index is 1 and Substring(2,
                // 3) gives "B.C", which the recursive call splits again.
                var leftPropertyName = propertyName.Substring(index + 1, propertyName.Length - index - 1);
                return GetProperty(entityModel, leftPropertyName);
            }
            if (propertyInfo == null)
                return "";
            object tempVal = null;
            try
            {
                tempVal = propertyInfo.GetValue(obj, null);
            }
            catch (System.Reflection.TargetException)
            {
                return "";
            }
            return tempVal == null ? "" : tempVal;
        }

        public static void ExportDataGridSaveAs(bool withHeaders, DataGrid grid, string[] headers)
        {
            try
            {
                // The text is built before the dialog opens, so a failure here shows the message
                // box and no dialog appears.
                string exportData = ExportDataGrid(true, grid, headers, true);
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "csv";
                saveFileDialog.Filter = "CSV Files (*.csv)|*.csv|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;

                bool? userClickedOK = saveFileDialog.ShowDialog();
                // Process save file dialog box results 
                if (userClickedOK == true)
                {
                    // Save document 
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        using (StreamWriter writer = new StreamWriter(stream, Encoding.Unicode))
                        {
                            writer.Write(exportData);
                            writer.Close();
                        }
                        stream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, UDPUtil.Key("fail"));
            }
        }

        public static string ExportDataGrid(bool withHeaders, System.Windows.Controls.DataGrid grid, String[] headerArr, bool dataBind)
        {
            // No Items Found - Nothing to Export
            StringBuilder dataToExport = new StringBuilder();
            // Only an ItemsSource that implements IList is exported. Any other source, or none,
            // yields an empty string, and that empty text is what the save path then writes.
            IList gridRecords = grid.ItemsSource as IList;
            if (gridRecords == null)
                return "";
            List<string> headerList = new List<string>();
            List<string> columnsList = new List<string>();

            // The header row comes from headerArr passed through UDPUtil.Key, not from the grid's
            // column headers. The caller must keep its order and count in step with the text
            // columns.
            foreach (string item in headerArr)
            {
                headerList.Add(UDPUtil.Key(item));
            }

            // Columns to Export
            foreach (var column in grid.Columns)
            {
                // Only DataGridTextColumn columns contribute, in grid order, and each is read by
                // its binding's Path string.
                if (column is DataGridTextColumn)
                {
                    DataGridTextColumn textColumn = column as DataGridTextColumn;
                    if (textColumn != null)
                        columnsList.Add((textColumn.Binding as System.Windows.Data.Binding).Path.Path);
                }
            }

            // Write Column Headers
            dataToExport.Append(string.Join("\t", headerList.ToArray())).Append("\r\n");

            // Write each Record
            foreach (object gridRecord in gridRecords)
            {
                List<string> dataRowList = new List<string>();
                // Columns
                foreach (string column in columnsList)
                {
                    String tempValue = GetProperty(gridRecord, column).ToString();

                    if (tempValue != null)
                    {
                        dataRowList.Add(FormatCsvField(tempValue));
                    }
                    else
                    {
                        dataRowList.Add("\t");
                    }
                }

                dataToExport.Append(string.Join("\t", dataRowList.ToArray())).Append("\r\n");
            }
            return dataToExport.ToString();
        }

        /// <summary>
        /// Wraps the value in double quotes, doubles any quote inside it and drops CR and LF, so a
        /// record stays on one line. For example, a"b followed by a newline and c becomes "a""bc".
        /// </summary>
        public static string FormatCsvField(string data)
        {
            return string.Format(@"""{0}""", data.Replace(@"""", @"""""").Replace("\n", "").Replace("\r", ""));
        }
    }
}
