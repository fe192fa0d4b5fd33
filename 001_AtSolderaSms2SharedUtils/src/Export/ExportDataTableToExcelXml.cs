/*
 * Writes a DataTable to a file as a single-worksheet SpreadsheetML workbook that Excel can open.
 * StartExport opens the XmlTextWriter and leaves the Workbook, Worksheet and Table elements open.
 * WriteRows appends one Row per data row inside that Table. EndExport adds the optional
 * placeholder and footer rows, closes the three open elements and closes the writer. Export runs
 * this sequence for a whole table; a caller running the steps itself must pass EndExport the same
 * row count and footer it gave StartExport, so the declared row count matches the rows written.
 */
using System;
using System.Xml;
using System.Data;

namespace At.Soldera.Sms2.Shared.Utils.Export
{
    public static class ExportDataTableToExcelXml
    {
        /// <summary>
        /// Writes everything up to and including the optional header row and returns the writer
        /// positioned inside the open Table element; the caller owns the writer and must finish it
        /// with EndExport.
        /// </summary>
        public static XmlTextWriter StartExport(string fileName, int rowcount, int columnCount, string worksheetname, int defaultColumnWidth, string user, string company, string version, string[] header, string dateFormat, string footer = "")
        {
            var writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
            writer.WriteStartElement("Workbook", "urn:schemas-microsoft-com:office:spreadsheet");
            writer.WriteAttributeString("xmlns", "o", null, "urn:schemas-microsoft-com:office:office");
            writer.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");
            writer.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
            writer.WriteAttributeString("xmlns", "html", null, "http://www.w3.org/TR/REC-html40");

            writer.WriteStartElement("DocumentProperties", "urn:schemas-microsoft-com:office:office");
            writer.WriteElementString("Author", user);
            writer.WriteElementString("LastAuthor", user);
            writer.WriteElementString("Created", DateTime.UtcNow.ToString("s") + Convert.ToChar(90));
            writer.WriteElementString("Company", company);
            writer.WriteElementString("Version", version);
            writer.WriteEndElement();

            // Two named styles are defined: Datum applies the caller's dateFormat and is
            // referenced by DateTime cells in WriteRows, and s62 turns on word wrap and is
            // referenced by cells whose text contains a carriage return.
            writer.WriteStartElement("Styles");
            writer.WriteStartElement("Style");
            writer.WriteAttributeString("ss", "ID", null, "Datum");
            writer.WriteStartElement("NumberFormat");
            writer.WriteAttributeString("ss", "Format", null, dateFormat);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("Style");
            writer.WriteAttributeString("ss", "ID", null, "s62");
            writer.WriteStartElement("Alignment");
            writer.WriteAttributeString("ss", "WrapText", null, "1"); // wordwrap
            writer.WriteEndElement();
            writer.WriteEndElement();

            //styles
            writer.WriteEndElement();

            writer.WriteStartElement("Worksheet");
            writer.WriteAttributeString("ss", "Name", null, worksheetname);
            writer.WriteStartElement("Table");
            writer.WriteAttributeString("ss", "ExpandedColumnCount", null, columnCount.ToString());
            // ExpandedRowCount counts every row EndExport may add: an empty table still gets one
            // placeholder row, a non-empty footer adds one, and the final +1 is the header row.
            // For example, rowcount 0 with footer "Total" gives fullrows 2 and a declared count of
            // 3; rowcount 5 without a footer gives 6.
            int fullrows = (rowcount == 0) ? 1 : rowcount;
            if (!String.IsNullOrEmpty(footer)) fullrows = fullrows + 1;
            writer.WriteAttributeString("ss", "ExpandedRowCount", null, (fullrows + 1).ToString());
            writer.WriteAttributeString("x", "FullColumns", null, "1");
            writer.WriteAttributeString("x", "FullRows", null, "1");
            writer.WriteAttributeString("ss", "DefaultColumnWidth", null, defaultColumnWidth.ToString());

            //header
            if (header != null)
            {
                writer.WriteStartElement("Row");
                foreach (string column in header)
                {
                    writer.WriteStartElement("Cell");
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("ss", "Type", null, "String");
                    writer.WriteValue(column);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            return writer;
        }

        /// <summary>
        /// Emits one Row per DataRow with one Cell per column and uses the column's DataType to
        /// pick the cell type; the index i advances with each item, so IsNull(i) and Columns[i]
        /// refer to the same column as s.
        /// </summary>
        public static void WriteRows(XmlTextWriter writer, DataTable table)
        {
            foreach (DataRow x in table.Rows)
            {
                writer.WriteStartElement("Row");
                int i = 0;
                foreach (var s in x.ItemArray)
                {
                    // A null (DBNull) value becomes an empty string here, which the String branch
                    // writes as an empty cell.
                    String cell_value = (!x.IsNull(i)) ? s.ToString() : String.Empty;
                    writer.WriteStartElement("Cell");
                    if (table.Columns[i].DataType == typeof(System.DateTime))
                    {
                        writer.WriteAttributeString("ss", "StyleID", null, "Datum");
                    }
                    // Text containing a carriage return gets the wrapping style, so multi-line
                    // values show on several lines.
                    if (cell_value.Contains("\r"))
                        writer.WriteAttributeString("ss", "StyleID", null, "s62");
                    writer.WriteStartElement("Data");
                    // DateTime and Int32 values are passed to WriteValue as the raw object, so
                    // XmlWriter formats them itself instead of using ToString; every other type,
                    // including other numeric types, is written as a String cell.
                    if (table.Columns[i].DataType == typeof(System.DateTime))
                    {
                        writer.WriteAttributeString("ss", "Type", null, "DateTime");
                        writer.WriteValue((!x.IsNull(i)) ? s : String.Empty);
                    }
                    else if (table.Columns[i].DataType == typeof(System.Int32))
                    {
                        writer.WriteAttributeString("ss", "Type", null, "Number");
                        writer.WriteValue((!x.IsNull(i)) ? s : String.Empty);
                    }
                    else
                    {
                        writer.WriteAttributeString("ss", "Type", null, "String");
                        if (cell_value.Contains("\r"))
                            writer.WriteCData(cell_value);
                        else
                            writer.WriteValue(cell_value);
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    i++;
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Finishes the document begun by StartExport. When rowcount is 0, a single cell with
        /// noResultText stands in for the missing data, and a non-empty footer becomes the last
        /// row. Table, Worksheet and Workbook are then closed in that order before the writer is
        /// flushed and closed.
        /// </summary>
        public static void EndExport(XmlWriter writer, string footer, int rowcount, string noResultText)
        {
            if (rowcount == 0)
            {
                writer.WriteStartElement("Row");
                writer.WriteStartElement("Cell");
                writer.WriteStartElement("Data");
                writer.WriteAttributeString("ss", "Type", null, "String");
                writer.WriteValue(noResultText);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            if (!String.IsNullOrEmpty(footer))
            {
                writer.WriteStartElement("Row");
                writer.WriteStartElement("Cell");
                writer.WriteStartElement("Data");
                writer.WriteAttributeString("ss", "Type", null, "String");
                writer.WriteValue(footer);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
            writer.Close();

        }


        /// <summary>
        /// Exports a whole table in one call, using its TableName as the worksheet name and its row
        /// and column counts for the declared table size.
        /// </summary>
        public static void Export(DataTable table, string fileName, int defaultColumnWidth, string user, string company, string version, string[] header, string noResultText, string dateFormat, string footer = "")
        {
            XmlTextWriter writer = ExportDataTableToExcelXml.StartExport(
                                    fileName,
                                    table.Rows.Count,
                                    table.Columns.Count,
                                    table.TableName,
                                    defaultColumnWidth,
                                    user,
                                    company,
                                    version,
                                    header,
                                    dateFormat,
                                    footer
            );

            try
            {
                ExportDataTableToExcelXml.WriteRows(writer, table);
                ExportDataTableToExcelXml.EndExport(writer, footer, table.Rows.Count, noResultText);
            }
            finally
            {
                // a row that can't be written leaves the file closed, not locked
                writer.Close();
            }
        }

    }
}
