/*
 * Converts ADO.NET DataSet results into serializable report tables and renders them as JSON, XML,
 * HTML or CSV. ReportData holds a list of DataTable objects; each copies a System.Data.DataTable
 * into DataColumn headers and DataRow rows of DataItem string values, turning byte arrays, latin1
 * text and dates into strings along the way. Optional DataSourceMapping entries give columns
 * display names and descriptions. ServerData and ServerResponse wrap a ReportData together with a
 * state string for JSON read back from a server.
 */
using DoNet.Common.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// Envelope for a server reply; the report itself is found at respons.result, next to the state
    /// string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerData
    {
        [DataMember]
        public ServerResponse respons
        { get; set; }

        public static ServerData FromJSON(string source)
        {
            return JSon.JsonToModel<ServerData>(source);
        }
    }


    [Serializable]
    [DataContract]
    public class ServerResponse
    {

        [DataMember]
        public string state
        { get; set; }

        [DataMember]
        public ReportData result
        { get; set; }
    }


    [Serializable]
    [DataContract]
    public class ReportData
    {

        /// <summary>
        /// Starts with an empty table list so rendering and adding tables work on a new instance.
        /// </summary>
        public ReportData()
        {
            Tables = new List<DataTable>();
        }

        /// <summary>
        /// Copies every table of the DataSet in order, passing the same mappings to each table, and
        /// relies on the DataTable default encoding of utf-8.
        /// </summary>
        public ReportData(System.Data.DataSet ds,
            IEnumerable<DataSourceMapping> mappings = null)
        {
            Tables = new List<DataTable>();
            foreach (System.Data.DataTable dt in ds.Tables)
            {
                Tables.Add(new DataTable(dt, mappings));
            }
        }

        /// <summary>
        /// Same as the constructor above but with an explicit encoding, which decides how
        /// byte-array values are decoded and whether latin1 names and text are converted.
        /// </summary>
        public ReportData(System.Data.DataSet ds,
            string encoding,
            IEnumerable<DataSourceMapping> mappings = null)
        {
            Tables = new List<DataTable>();
            foreach (System.Data.DataTable dt in ds.Tables)
            {
                Tables.Add(new DataTable(dt, mappings,encoding));
            }
        }



        [DataMember]
        public List<DataTable> Tables
        { get; set; }

        [DataMember]
        public string Message
        { get; set; }

        /// <summary>
        /// True as soon as any table has at least one row; a null or empty Tables list, or tables
        /// whose Rows are all null or empty, give false. Example: tables with 0 and 3 rows give
        /// true on the second table.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (Tables != null && Tables.Count > 0)
                {
                    foreach (var table in Tables)
                    {
                        if (table.Rows != null && table.Rows.Count() > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }


        public string ToJson()
        {
            return JSon.ModelToJson(this, typeof(DataTable), typeof(DataColumn),
                 typeof(DataRow), typeof(DataSourceMapping), typeof(DataItem));
        }

        public static ReportData FromJSON(string source)
        {
            return JSon.JsonToModel<ReportData>(source);
        }


        /// <summary>
        /// ToString returns the XML form through FormatterHelper and FromString reads that form
        /// back, while ToJson and FromJSON are the matching JSON pair.
        /// </summary>
        public override string ToString()
        {
            return FormatterHelper.XMLSerObjectToString(this);
        }

        public static ReportData FromString(string source)
        {
            return FormatterHelper.XMLDerObjectFromString<ReportData>(source);
        }

        /// <summary>
        /// The header cells use class "th" from this style block. Message is appended HTML-encoded
        /// after the tables.
        /// </summary>
        public string ToHtml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<style type=\"text/css\">.th{font-weight: 700; text-align: center; vertical-align: middle; border: .5pt solid #000000;background: #9999FF;}");
            sb.Append("td{ border: .5pt solid #000000;text-align: left;}");
            sb.Append("</style>");
            // Each table becomes its own table element, written one after another under the single
            // style block.
            foreach (var table in Tables)
            {
                sb.Append(table.ToHtml());
            }

            if (!string.IsNullOrWhiteSpace(Message))
            {
                sb.Append(HttpUtility.HtmlEncode(Message));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each table's CSV already ends with a line break and two more are added, so consecutive
        /// tables are separated by two blank lines.
        /// </summary>
        public string ToCSV()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var table in Tables)
            {
                sb.Append(table.ToCSV());
                sb.Append("\r\n\r\n");
            }

            return sb.ToString();
        }
    }


    [Serializable]
    [DataContract]
    public class DataTable
    {

        /// <summary>
        /// Leaves Columns, Rows and Mappings null, and ToHtml and ToCSV iterate them directly, so
        /// they must be set before rendering.
        /// </summary>
        public DataTable()
        {
        }

        public DataTable(System.Data.DataTable dt, 
            IEnumerable<DataSourceMapping> mappings = null,
            string encoding = "utf-8")
        {
            // Delegates all copying to FromTable with the given mappings and encoding.
            FromTable(dt, mappings, encoding);
        }

        [DataMember]
        public string Name
        { get; set; }

        /// <summary>
        /// FromTable leaves DataCount, PageIndex, RequestParam, the three timing values and Status
        /// at their defaults.
        /// </summary>
        [DataMember]
        public int DataCount
        { get; set; }

        [DataMember]
        public int PageIndex
        { get; set; }

        [DataMember]
        public string RequestParam
        { get; set; }

        [DataMember]
        public double SearchTime
        { get; set; }

        [DataMember]
        public double RequestTime
        { get; set; }

        [DataMember]
        public double LogicTime
        { get; set; }

        /// <summary>
        /// Default numbering applies, None 0 and Top 1, so a table built by FromTable has Status
        /// None.
        /// </summary>
        public enum DataStatus
        {
            None,
            Top
        }

        [DataMember]
        public DataStatus Status
        { get; set; }

        [DataMember]
        public DataColumn[] Columns
        { get; set; }

        [DataMember]
        public DataSourceMapping[] Mappings
        { get; set; }

        [DataMember]
        public DataRow[] Rows
        { get; set; }

        /// <summary>
        /// A null dt leaves the object untouched. Columns are built before rows because each
        /// DataRow takes its column's Name and DataType by position; Mappings is copied to an array
        /// only when given and otherwise stays null.
        /// </summary>
        public void FromTable(System.Data.DataTable dt,
            IEnumerable<DataSourceMapping> mappings = null,
            string encoding = "utf-8")
        {
            if (dt != null)
            {
                this.Name = dt.TableName;

                this.Columns = new DataColumn[dt.Columns.Count];

                for (int i = 0; i < this.Columns.Length; i++)
                {
                    // Every column is given the full mapping list and resolves its own display
                    // name; Index then records its position in the table.
                    this.Columns[i] = new DataColumn(dt.Columns[i],encoding, mappings);
                    this.Columns[i].Index = i;
                }

                this.Rows = new DataRow[dt.Rows.Count];

                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    Rows[j] = new DataRow(dt.Rows[j], this.Columns,encoding);
                }

                if (mappings != null)
                {
                    this.Mappings = mappings.ToArray();
                }
            }

        }

        /// <summary>
        /// Header cells come from DataColumn.ToHtml in column order inside the first tr, which sits
        /// outside tbody, followed by one tr per row inside tbody.
        /// </summary>
        public string ToHtml()
        {
            StringBuilder sb = new StringBuilder("<table><tr>");
            foreach (DataColumn dc in Columns)
            {
                sb.Append(dc.ToHtml());
            }
            sb.Append("</tr>");
            sb.Append("<tbody>");
            foreach (DataRow dr in Rows)
            {
                sb.Append(dr.ToHtml());
            }
            sb.Append("</tbody></table>");
            return sb.ToString();
        }


        public string ToCSV()
        {
            StringBuilder sb = new StringBuilder("");
         
            foreach(DataColumn dc in Columns)
            {
                // The header prefers DisplayName over Name; a value with a newline or comma is
                // wrapped in quotes with inner quotes doubled, and a blank value becomes a single
                // space. Example: a display name Name, Age is written as "Name, Age" with the
                // quotes. A value holding only a quote is written unquoted.
                var value = dc.DisplayName ?? dc.Name;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (value.IndexOf('\n') >= 0 || value.IndexOf(',') >= 0)
                    {
                        sb.Append("\"" + value.Replace("\"", "\"\"") + "\"");
                    }
                    else
                    {
                        sb.Append(value);
                    }
                }
                else
                {
                    sb.Append(' ');
                }

                sb.Append(',');
            }
            string columns = sb.ToString();
            // Every field is non-empty and any field containing a comma is quoted, so TrimEnd
            // removes only the final separator.
            sb = new StringBuilder(columns.TrimEnd(new char[] { ','})); 

            sb.Append("\r\n");

           // Row lines come from DataRow.ToCSV with the same quoting, and every line, including
           // the last, ends with \r\n.
           foreach(var row in Rows)
           {
               sb.Append(row.ToCSV());
               sb.Append("\r\n");
           }

            return sb.ToString();
        }

    }

    [Serializable]
    [DataContract]
    public class DataColumn
    {
        /// <summary>
        /// Backs OldName; while it is blank, OldName returns Name instead.
        /// </summary>
        private string oldName = "";

        public DataColumn()
        {
        }

        public DataColumn(System.Data.DataColumn dc, string encoding,IEnumerable<DataSourceMapping> mappings = null)
        {
            FromColumn(dc, encoding, mappings);
        }

        [DataMember]
        public string Name
        { get; set; }

        /// <summary>
        /// Example: with oldName unset and Name user_id, OldName returns user_id; after OldName is
        /// set to uid it returns uid. FromColumn never sets it.
        /// </summary>
        [DataMember]
        public string OldName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(oldName))
                {
                    return oldName;
                }
                else
                {
                    return Name;
                }
            }
            set
            {
                this.oldName = value;
            }
        }

        [DataMember]
        public string DisplayName
        { get; set; }

        [DataMember]
        public string DataType
        { get; set; }

        [DataMember]
        public int Index
        { get; set; }

        [DataMember]
        public string Description
        { get; set; }


        /// <summary>
        /// DataType is the full .NET type name of the source column; byte-array columns are
        /// reported as System.String because FromRow decodes their bytes into text.
        /// </summary>
        private void FromColumn(System.Data.DataColumn dc, string encoding, IEnumerable<DataSourceMapping> mappings = null)
        {
            this.DataType = dc.DataType.FullName;

            if (this.DataType.Equals("System.Byte[]", StringComparison.OrdinalIgnoreCase))
            {
                this.DataType = "System.String";
            }

            // For latin1 the name is converted with StringHelper.TurnEncodingFromLatin1 toward the
            // default encoding's BodyName; any other encoding keeps the column name unchanged.
            if ("latin1".Equals(encoding, StringComparison.OrdinalIgnoreCase))
                this.Name = DoNet.Common.Text.StringHelper.TurnEncodingFromLatin1(dc.ColumnName, Encoding.Default.BodyName);
            else
                this.Name = dc.ColumnName;

            // A whole-name match, either exact or with underscores removed, replaces any partial
            // result and ends the search. Otherwise each underscore-separated part
            // is translated by its own mapping or kept as is. For example, with mappings user to
            // "User" and id to "ID", user_id with no full match gives "User_ID".
            if (mappings != null)
            {
                var nameArray = this.Name.Split(new char[] { '_' });
                string trimmedName = this.Name.Replace("_", "");
                bool isWhole = false;
                foreach (var p in nameArray)
                {
                    // Blank parts, such as those produced by doubled, leading or trailing
                    // underscores, are skipped, and once isWhole is set all remaining parts are
                    // skipped.
                    if (!isWhole && !string.IsNullOrWhiteSpace(p))
                    {
                        bool ischanged = false;
                        foreach (var dsm in mappings)
                        {
                            if (!string.IsNullOrWhiteSpace(dsm.Name))
                            {
                                if (trimmedName.Equals(dsm.Name.Trim(), StringComparison.OrdinalIgnoreCase) ||
                                    this.Name.Equals(dsm.Name.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    this.DisplayName = dsm.DisplayName;
                                    this.Description = dsm.Description;
                                    ischanged = true;
                                    isWhole = true;
                                    break;
                                }
                                else if (p.Equals(dsm.Name.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    this.DisplayName += dsm.DisplayName + "_";
                                    // Matched part descriptions are joined with no separator,
                                    // while display name parts each get a trailing underscore that
                                    // the final trim removes.
                                    this.Description += dsm.Description;
                                    ischanged = true;
                                    break;
                                }
                            }
                        }
                        if (!ischanged)
                        {
                            this.DisplayName += p + '_';
                        }
                    }
                }
                // If nothing was appended, for example when every part is blank, the display name
                // falls back to Name; otherwise leading and trailing underscores are trimmed. With
                // no mappings at all, DisplayName stays null.
                if (string.IsNullOrWhiteSpace(this.DisplayName))
                {
                    this.DisplayName = Name;
                }
                else
                {
                    this.DisplayName = this.DisplayName.Trim(new char[] { '_' });
                }
            }
        }

        /// <summary>
        /// Header cell using class th from the style block written by ReportData.ToHtml, with
        /// DisplayName preferred over Name and the text HTML-encoded.
        /// </summary>
        public string ToHtml()
        {
             var value=this.DisplayName??this.Name;
             return "<td class=\"th\">" + HttpUtility.HtmlEncode(value) + "</td>";
        }
    }

    [Serializable]
    [DataContract]
    public class DataItem
    {
        [DataMember]
        public string ColumnName
        { get; set; }

        [DataMember]
        public string Value
        { get; set; }


        /// <summary>
        /// Case-insensitive match on ColumnName that returns at the first hit and false for an
        /// empty sequence; key must be non-null because Equals is called on it.
        /// </summary>
        public static bool Contain(IEnumerable<DataItem> items, string key)
        {
            foreach (DataItem item in items)
            {
                if (key.Equals(item.ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null Value is encoded to nothing, giving an empty cell.
        /// </summary>
        public string ToHtml()
        {
            return "<td>" + HttpUtility.HtmlEncode(Value) + "</td>";
        }
    }

    [Serializable]
    [DataContract]
    public class DataRow
    {
        public DataRow()
        {
        }

        public DataRow(System.Data.DataRow dr, DataColumn[] columns,string encoding)
        {
            this.FromRow(dr, columns, encoding);
        }

        [DataMember]
        public List<DataItem> ItemArray
        { get; set; }

        /// <summary>
        /// Pairs each value with the column at the same position, so columns must have at least as
        /// many entries as the row has values. Null or DBNull values leave Value null.
        /// </summary>
        private void FromRow(System.Data.DataRow dr, DataColumn[] columns, string encoding = "utf-8")
        {
            this.ItemArray = new List<DataItem>();
            for (var i = 0; i < dr.ItemArray.Length; i++)
            {
                var value = dr.ItemArray[i];
                var column = columns[i];


                var item = new DataItem
                {
                      ColumnName = column.Name
                };

                // The item is added before its value is set, so null values still take their place
                // and item positions stay aligned with Columns.
                ItemArray.Add(item);
                if (value != null && value != DBNull.Value)
                {
                    if (value.GetType().FullName.Equals("System.Byte[]", StringComparison.OrdinalIgnoreCase))
                    {
                        // The runtime type is checked before the column type, so a byte array is
                        // always decoded with Encoding.GetEncoding of the given encoding name,
                        // whatever the column's DataType says.
                        item.Value = Encoding.GetEncoding(encoding).GetString((byte[])value);
                    }
                    else if ("latin1".Equals(encoding, StringComparison.OrdinalIgnoreCase) && "System.String".Equals(column.DataType, StringComparison.OrdinalIgnoreCase))
                    {
                        item.Value = DoNet.Common.Text.StringHelper.TurnEncodingFromLatin1(value.ToString(), Encoding.Default.BodyName);
                    }
                    else if ("System.DateTime".Equals(column.DataType, StringComparison.OrdinalIgnoreCase))
                    {
                        // The cast relies on the value really being a DateTime whenever the column
                        // type says so; the pattern gives a four-digit year and a 24-hour clock.
                        item.Value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        item.Value = value.ToString();
                    }
                }
            }

        }


        /// <summary>
        /// Positional access straight into ItemArray, with List bounds checking.
        /// </summary>
        public DataItem this[int index]
        {
            get
            {
                return ItemArray[index];
            }
            set
            {
                this.ItemArray[index] = value;
            }
        }

        /// <summary>
        /// Case-insensitive lookup returning the first item with that column name, or null. The
        /// setter copies only Value into an existing item and ignores unknown names, so item names
        /// and positions never change through it.
        /// </summary>
        public DataItem this[string columnName]
        {
            get
            {
                foreach (DataItem item in ItemArray)
                {
                    if (columnName.Equals(item.ColumnName, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
                return null;
            }
            set
            {
                DataItem item = this[columnName];
                if (item != null)
                {
                    item.Value = value.Value;
                }
            }
        }

        public string ToHtml()
        {
            StringBuilder sb = new StringBuilder("<tr>");
            foreach (var it in ItemArray)
            {
                sb.Append(it.ToHtml());
            }
            sb.Append("</tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same quoting as the header: fields with a newline or comma are quoted with
        /// inner quotes doubled, and blank or null values become a space. Example: values a, null
        /// and b,c give a, ,"b,c" after TrimEnd drops the final comma.
        /// </summary>
        public string ToCSV()
        {
            StringBuilder sb = new StringBuilder();
            foreach(var it in ItemArray)
            {
                if (!string.IsNullOrWhiteSpace(it.Value))
                {
                    if (it.Value.IndexOf('\n') >= 0 || it.Value.IndexOf(',') >= 0)
                    {
                        sb.Append("\"" + it.Value.Replace("\"", "\"\"") + "\"");
                    }
                    else
                    {
                        sb.Append(it.Value);
                    }
                }
                else
                {
                    sb.Append(' ');
                }


                sb.Append(',');
            }

            return sb.ToString().TrimEnd(new char[] { ',' });
        }
    }
}
