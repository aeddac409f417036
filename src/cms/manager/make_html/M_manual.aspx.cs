/*
 * Builds static HTML pages for g_makehtml entries whose ids arrive as a comma-separated form
 * field. Make expands each id into the entry plus the ids in its m_classid column and sends each
 * loaded row to Makehtml_one for a single file or to MakeHtml for one file per row of an m_table
 * query. Each written file resets g_config.c_task to 0, and all output goes through
 * HttpContext.Current, so a live request is needed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guandongren;
using System.Web.SessionState;
public partial class cms_manager_make_html_M_manual : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
       
        string idstr = Request.Form["id"];
        if (!string.IsNullOrEmpty(idstr))
        {
            Make(idstr);
        }
        else
        {
            System.Web.HttpContext.Current.Response.Write("没有选择任何项！");

        }
    }
    public static void Make( string idstr)
    {
        
        if (idstr == "" || idstr == null)
        {
            System.Web.HttpContext.Current.Response.Write("没有选择任何项！");
            return;
        }

        
        // Any exception, including a malformed m_makeUrl in MakeHtml, ends the whole loop and
        // reports "生成失败" instead of going on with later ids.
        try
        {
            string[] idarr = idstr.Split(',');
            for (int i = 0; i < idarr.Length; i++)
            {
                int mid;
                if (!int.TryParse(idarr[i], out mid))
                    continue;
                // Example: form id "3,x,8" skips "x"; if entry 3 has m_classid "5,7", catidlist
                // becomes "3,5,7" and entries 3, 5 and 7 are built in that order.
                System.Data.DataTable idt= MakehtmlSQL.GetList("select m_classid from g_makehtml where m_id=" + mid).Tables[0];
                if(idt.Rows.Count>0)
                {
                    string catidlist="";
                    // A database NULL arrives as DBNull, whose ToString is empty, so it takes the
                    // IsNullOrEmpty branch, like an m_classid of 0.
                    if(idt.Rows[0][0]!=null)
                    {
                        if (string.IsNullOrEmpty(idt.Rows[0][0].ToString())||idt.Rows[0][0].ToString()=="0")
                        {
                            catidlist = idarr[i];
                        }
                        else
                        {
                            catidlist = idarr[i] + "," + idt.Rows[0][0];
                        }
                    }
                    else
                    {
                        catidlist = idarr[i];
                    }
                     string[] idlist = catidlist.Split(',');
                            for (int l = 0; l < idlist.Length; l++)
                            {
                                int lid;
                                if (!int.TryParse(idlist[l], out lid))
                                    continue;
                                System.Data.DataTable d1 = MakehtmlSQL.GetList("select * from g_makehtml where m_id=" + lid).Tables[0];

                                if (d1.Rows.Count > 0)
                                {
                                    // An empty m_table marks a single-page entry that needs no
                                    // data query; otherwise m_where, m_param and m_makeUrl drive
                                    // one file per result row.
                                    if (string.IsNullOrEmpty(d1.Rows[0]["m_table"].ToString()))
                                    {
                                        Makehtml_one(d1.Rows[0]["m_template"].ToString(),d1.Rows[0]["m_makeUrl"].ToString());
                                    }
                                    else
                                    {
                                        MakeHtml(d1.Rows[0]["m_table"].ToString(), d1.Rows[0]["m_where"].ToString(), d1.Rows[0]["m_template"].ToString(), d1.Rows[0]["m_makeUrl"].ToString(),d1.Rows[0]["m_param"].ToString());
                                    }

                                }
                            }
                }
            }
        }
        catch
        {
            System.Web.HttpContext.Current.Response.Write("生成失败");
        }
        System.Web.HttpContext.Current.Response.Write("ok");
    }
    public static void Makehtml_one(string m_template, string m_makeUrl)
    {

        Main make_htm = new Main();

        string tpl = System.Web.HttpContext.Current.Server.MapPath("~/" + m_template);

        string makeFile = System.Web.HttpContext.Current.Server.MapPath("~/" + m_makeUrl);

        make_htm.Make_page(tpl, makeFile);

        guandongren.MakehtmlSQL.ExecuteSql("update g_config set c_task=0");
    }
    public static void MakeHtml(string table, string where, string m_template, string m_makeUrl,string  m_param)
    {
        Main make_htm = new Main();
        // where is appended after the table name as it stands, so it must be empty or carry its
        // own WHERE or ORDER BY clause.
        System.Data.DataTable t = MakehtmlSQL.GetList("select * from " + table + " " + where).Tables[0];

        for (int l = 0; l < t.Rows.Count; l++)
        {
            string tpl = System.Web.HttpContext.Current.Server.MapPath("~/" + m_template);
            // "news/@.html" names files by the row's first column and "news/@n_id.html" by column
            // n_id, so n_id 12 gives news/12.html; without '@', or a '.' after it, these calls
            // throw.
            int startindex = m_makeUrl.IndexOf('@');
            int endindex = m_makeUrl.IndexOf('.', startindex);
            string filemkey=m_makeUrl.Substring(startindex, endindex - startindex);
            string fileMKeyConst = filemkey;
            
            string replaceStr = "";
            string idValue = "";
            if (filemkey == "@")
            {
                replaceStr = t.Rows[l][0].ToString();
            }
            else
            {
                filemkey=m_makeUrl.Substring(startindex+1, endindex - startindex-1);
                replaceStr = t.Rows[l][filemkey].ToString();
            }

            // The value for "[id]" in the template is m_param when set, giving every row the same
            // value; otherwise it is the row's first column.
            if (string.IsNullOrEmpty(m_param))
            {
                idValue = t.Rows[l][0].ToString();
            }
            else
            {
                idValue = m_param;
            }


            string makeFileTpl = m_makeUrl.Replace(fileMKeyConst, replaceStr);
            string makeFile = System.Web.HttpContext.Current.Server.MapPath("~/" + makeFileTpl);
            make_htm.Make_page(tpl, makeFile, "[id]", idValue);

            guandongren.MakehtmlSQL.ExecuteSql("update g_config set c_task=0");
        }

    }
}
