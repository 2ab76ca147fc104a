// Stand-in for the ReportViewer (Microsoft.Reporting.WinForms), a report renderer that is not on
// this system. LocalReport lays out the report's name, parameters and data rows as one plain
// table and renders it as PDF, Word (RTF), Excel (SpreadsheetML) or HTML; the viewer shows the
// same table as text.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public DataTable Value { get; private set; }
    }

    public sealed class Warning
    {
    }

    /// <summary>
    /// No report definition is used here: there is no ReportPath or embedded report, and every data
    /// source is laid out the same way whatever its name. The library lays data out by the RDLC
    /// definition and matches sources to its datasets by name.
    /// </summary>
    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public LocalReport()
        {
            this.DataSources = new List<ReportDataSource>();
            this.DisplayName = "";
        }

        public string DisplayName { get; set; }

        public IList<ReportDataSource> DataSources { get; private set; }

        /// <summary>
        /// Any parameter name is accepted and replaces an earlier one of the same name, whereas the
        /// library's LocalReport throws for a name that the report definition does not declare.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter p in values)
            {
                this.parameters.RemoveAll(x => x.Name == p.Name);
                this.parameters.Add(p);
            }
        }

        /// <summary>The report as lines of text: its name, its parameters, then each data table.</summary>
        private List<string[]> Lines()
        {
            List<string[]> lines = new List<string[]> { new[] { this.DisplayName } };
            foreach (ReportParameter p in this.parameters)
            {
                lines.Add(new[] { p.Name + ": " + p.Value });
            }
            foreach (ReportDataSource ds in this.DataSources)
            {
                List<string> header = new List<string>();
                foreach (DataColumn c in ds.Value.Columns)
                {
                    header.Add(c.ColumnName);
                }
                lines.Add(header.ToArray());
                foreach (DataRow r in ds.Value.Rows)
                {
                    lines.Add(Array.ConvertAll(r.ItemArray, v => Convert.ToString(v)));
                }
            }
            return lines;
        }

        /// <summary>The report as text, each table column padded to its widest value.</summary>
        public string ToText()
        {
            List<string[]> lines = this.Lines();
            Dictionary<int, int> widths = new Dictionary<int, int>();
            foreach (string[] line in lines.FindAll(l => l.Length > 1))
            {
                for (int i = 0; i < line.Length; i++)
                {
                    widths[i] = Math.Max(widths.ContainsKey(i) ? widths[i] : 0, line[i].Length);
                }
            }
            StringBuilder sb = new StringBuilder();
            foreach (string[] line in lines)
            {
                for (int i = 0; i < line.Length; i++)
                {
                    sb.Append(line.Length > 1 ? line[i].PadRight(widths[i] + 2) : line[i]);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// deviceInfo is ignored and warnings are always empty. Word comes out as RTF and Excel as
        /// SpreadsheetML XML instead of the library's binary .doc and .xls, and any format not
        /// matched is rendered as HTML rather than rejected as in the library.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            encoding = "utf-8";
            streams = new string[0];
            warnings = new Warning[0];
            StringBuilder sb = new StringBuilder();
            switch (format.ToUpperInvariant())
            {
                case "PDF":
                    mimeType = "application/pdf";
                    fileNameExtension = "pdf";
                    return this.RenderPdf();
                case "WORD":
                    mimeType = "application/msword";
                    fileNameExtension = "doc";
                    sb.Append(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs18 ");
                    foreach (string[] line in this.Lines())
                    {
                        sb.Append(RtfEscape(string.Join("\t", line)) + @"\par ");
                    }
                    sb.Append("}");
                    break;
                case "EXCEL":
                    mimeType = "application/vnd.ms-excel";
                    fileNameExtension = "xls";
                    sb.Append("<?xml version=\"1.0\"?><Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"><Worksheet ss:Name=\"Report\"><Table>");
                    foreach (string[] line in this.Lines())
                    {
                        sb.Append("<Row>");
                        foreach (string cell in line)
                        {
                            sb.Append("<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(cell) + "</Data></Cell>");
                        }
                        sb.Append("</Row>");
                    }
                    sb.Append("</Table></Worksheet></Workbook>");
                    break;
                default:
                    mimeType = "text/html";
                    fileNameExtension = "html";
                    sb.Append("<html><body><table>");
                    foreach (string[] line in this.Lines())
                    {
                        sb.Append("<tr><td>" + string.Join("</td><td>", Array.ConvertAll(line, SecurityElement.Escape)) + "</td></tr>");
                    }
                    sb.Append("</table></body></html>");
                    break;
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        private static string RtfEscape(string s)
        {
            return s.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}").Replace("\t", @"\tab ");
        }

        /// <summary>A PDF of landscape letter pages, 45 lines of text each.</summary>
        private byte[] RenderPdf()
        {
            List<string[]> lines = this.Lines();
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>" };
            List<string> kids = new List<string>();
            for (int start = 0; start < lines.Count || start == 0; start += 45)
            {
                StringBuilder content = new StringBuilder("BT /F1 8 Tf 36 570 Td 11 TL ");
                for (int i = start; i < Math.Min(start + 45, lines.Count); i++)
                {
                    string text = string.Join("  ", lines[i]).Replace(@"\", @"\\").Replace("(", @"\(").Replace(")", @"\)");
                    content.Append("(" + text + ") Tj T* ");
                }
                content.Append("ET");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 792 612] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10") + " 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly TextBox text = new TextBox();

        public ReportViewer()
        {
            this.LocalReport = new LocalReport();
            this.text.Multiline = true;
            this.text.ReadOnly = true;
            this.text.ScrollBars = ScrollBars.Both;
            this.text.WordWrap = false;
            this.text.Dock = DockStyle.Fill;
            this.text.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.Controls.Add(this.text);
        }

        public LocalReport LocalReport { get; private set; }

        /// <summary>
        /// The text is rendered at once, on the calling thread, into a plain text box, whereas the
        /// library's viewer processes the report in the background and shows rendered pages.
        /// </summary>
        public void RefreshReport()
        {
            this.text.Text = this.LocalReport.ToText();
            this.text.Select(0, 0);
        }
    }
}
