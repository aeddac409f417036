/*
 * Renders a template file to a string. Literal tags are replaced first by positional values from
 * two '|'-separated lists. Then each list block is expanded by running its SQL and repeating the
 * block body once per selected row, with {field} placeholders filled from HTML-encoded column
 * values. Finally {pager} becomes page links. Get_html renders without paging, Get_page renders
 * one page with links, and Make_page writes the unpaged result to a file.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace guandongren
{
    /// <summary>
    /// 模板解析：[标签] 替换为传入的值；&lt;list sql="..." size="N"&gt;...&lt;/list&gt; 按行输出，{字段} 为该行的值；{pager} 为分页链接
    /// </summary>
    public class MakeHtml
    {
        public string Get_html(string path)
        {
            return Get_html(path, "", "");
        }

        public string Get_html(string path, string tags, string values)
        {
            return Parse(path, tags, values, 0, null);
        }

        public string Get_page(string path, string x, int page, string url)
        {
            return Get_page(path, "", "", x, page, url);
        }

        /// <summary>
        /// 分页显示：有 size 的列表只显示第 page 页，{pager} 为 url + 页码 的链接
        /// </summary>
        public string Get_page(string path, string tags, string values, string x, int page, string url)
        {
            // Pages below 1 become 1, so this path always pages. Page 0 is kept for unpaged
            // rendering.
            return Parse(path, tags, values, Math.Max(page, 1), url);
        }

        public void Make_page(string template, string file)
        {
            Make_page(template, file, "", "");
        }

        /// <summary>
        /// 生成静态页面
        /// </summary>
        public void Make_page(string template, string file, string tags, string values)
        {
            // Creates any missing folders of the target path before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, Get_html(template, tags, values), new UTF8Encoding(false));
        }

        private string Parse(string path, string tags, string values, int page, string url)
        {
            string html = File.ReadAllText(path, Encoding.UTF8);
            // For tags "[t]|[n]" with values "A", [t] becomes "A" and [n] becomes empty, because a
            // missing value maps to "". Empty tag entries are skipped.
            string[] tag = tags.Split('|');
            string[] value = values.Split('|');
            for (int i = 0; i < tag.Length; i++)
            {
                if (tag[i] != "")
                    html = html.Replace(tag[i], i < value.Length ? value[i] : "");
            }
            int pages = 0;
            // Singleline lets a list body span lines. The lazy body ends at the first closing tag,
            // and IgnoreCase also accepts <LIST>.
            html = Regex.Replace(html, "<list\\s+sql=\"([^\"]*)\"(?:\\s+size=\"(\\d+)\")?\\s*>(.*?)</list>", delegate(Match m)
            {
                int size = m.Groups[2].Success ? Convert.ToInt32(m.Groups[2].Value) : 0;
                // Page 2 with size 10 gives first = 10, so rows 10 through 19 are output. Without
                // paging or size, first is 0 and every row is output.
                int first = (page > 0 && size > 0) ? (page - 1) * size : 0;
                int row = 0;
                StringBuilder sb = new StringBuilder();
                // Each list block runs its own query and connection, which close in the finally
                // block.
                OleDbDataReader dr = MakehtmlSQL.ExecuteReader(m.Groups[1].Value);
                try
                {
                    while (dr.Read())
                    {
                        // Rows outside the page are still read so that row holds the total count
                        // for the pager.
                        if (row >= first && (page == 0 || size == 0 || row < first + size))
                        {
                            OleDbDataReader r = dr;
                            sb.Append(Regex.Replace(m.Groups[3].Value, "\\{(\\w+)\\}", delegate(Match f)
                            {
                                for (int i = 0; i < r.FieldCount; i++)
                                    if (string.Equals(r.GetName(i), f.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                                        return HttpUtility.HtmlEncode(r[i].ToString());
                                return f.Value;
                            }));
                        }
                        row++;
                    }
                }
                finally
                {
                    dr.Close();
                }
                // Only the first sized list sets the page count. For example, 25 rows with size 10
                // gives (25 + 9) / 10 = 3.
                if (size > 0 && pages == 0)
                    pages = (row + size - 1) / size;
                return sb.ToString();
            }, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            StringBuilder pager = new StringBuilder();
            // When url is null, as in Get_html, no links are built and {pager} is simply removed.
            for (int n = 1; url != null && n <= pages; n++)
                pager.Append("<a href=\"" + url + n + "\">" + n + "</a> ");
            return html.Replace("{pager}", pager.ToString());
        }
    }
}
