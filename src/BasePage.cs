/*
 * Gives the site's pages what they share: the signed-in user from session, a login check, a read
 * check that ranks a notice's security level against the user's clearance, dictionary and
 * empty-schema lookups, saving a DataSet, and attachments. Each lookup goes through the private
 * Select, an equality filter on one column with a string parameter. An attachment is both a file
 * in the upload folder named by its ACCESSORYID and an ACCESSORYINFO row whose FILEPATH points to
 * it. FileUploads writes the files at once, but its rows reach the database only when the caller
 * passes them to Save.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SmartFrame.DAL;
namespace WebRoot
{
    /// <summary>
    /// 页面基类：登录用户、数据字典、保存数据集与附件
    /// </summary>
    public class BasePage : Page
    {
        private const string SecurityDictTypeId = "b469910ed0774023b65672c4ba7190ae";//公告保密性，由低到高
        private SmartFrame.DAL.DatabaseFacade _facade = new SmartFrame.DAL.DatabaseFacade();
        /// <summary>
        /// Security names in dictionary order, so a name's index is its rank; loaded on the first
        /// IsAbleRead call and kept for this page instance.
        /// </summary>
        private List<string> _securityLevels;

        protected string Userid { get { return Session["Userid"] as string; } }
        protected string UserName { get { return Session["UserName"] as string; } }
        protected string OrgId { get { return Session["OrgId"] as string; } }
        protected string OrgShortName { get { return Session["OrgShortName"] as string; } }

        protected void IsCanRead()
        {
            if (string.IsNullOrEmpty(Userid))
                throw new HttpException(403, "请先登录。");
        }

        /// <summary>
        /// A blank level, after trimming, is always readable; otherwise the level must be in the
        /// dictionary and rank no higher than the session's Clearance. With levels A, B, C and
        /// clearance B: A gives 0 ≤ 1, so true; C gives 2 &gt; 1, so false; an unknown name gives
        /// -1, so false. A missing or unknown clearance has index -1, so every non-blank level is
        /// refused. security must not be null, because Trim is called on it.
        /// </summary>
        protected bool IsAbleRead(string security)
        {
            if (_securityLevels == null)
                _securityLevels = GetDict(SecurityDictTypeId).Rows.Cast<DataRow>().Select(r => r["DICTNAME"].ToString()).ToList();
            security = security.Trim();
            int level = _securityLevels.IndexOf(security);
            return security == "" || level >= 0 && level <= _securityLevels.IndexOf(Session["Clearance"] as string);
        }

        /// <summary>
        /// Sorting through DefaultView and copying with ToTable puts the rows physically in DICTID
        /// order, which IsAbleRead relies on for ranks.
        /// </summary>
        protected DataTable GetDict(string dictTypeId)
        {
            DataTable dt = Select("DICT", "DICTTYPEID", dictTypeId);
            dt.DefaultView.Sort = "DICTID";
            return dt.DefaultView.ToTable();
        }

        protected DataTable GetTableSchema(string table)
        {
            return Select(table, "1", "0");//1 = '0' 不成立：只取列
        }

        protected void Save(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                _facade.Update(table);
            }
        }

        /// <summary>
        /// Empty parts, such as an unused file input, are skipped. Each file is stored under a new
        /// GUID with no extension, so UploadFolder must end in a slash. The row values go by
        /// position in ACCESSORYINFO's column order: id, citation id, the file name without any
        /// client path, and the stored path.
        /// </summary>
        protected DataTable FileUploads(HttpFileCollection files, string citationId)
        {
            DataTable table = GetTableSchema("ACCESSORYINFO");
            string folder = ConfigurationManager.AppSettings["UploadFolder"];
            Directory.CreateDirectory(Server.MapPath(folder));
            for (int i = 0; i < files.Count; i++)
            {
                if (files[i].ContentLength == 0)
                {
                    continue;
                }
                string id = Guid.NewGuid().ToString("N");
                string path = folder + id;
                files[i].SaveAs(Server.MapPath(path));
                table.Rows.Add(id, citationId, Path.GetFileName(files[i].FileName), path);
            }
            return table;
        }

        protected DataTable GetAttachByCitationId(string citationId)
        {
            return Select("ACCESSORYINFO", "CITATIONID", citationId);
        }

        protected void DeleteAttachByaccessoryId(string accessoryId)
        {
            DeleteAttach("ACCESSORYID", accessoryId);
        }

        protected void DeleteAttachByByCitationId(string citationId)
        {
            DeleteAttach("CITATIONID", citationId);
        }

        /// <summary>
        /// Rows[0] throws when no attachment has this id. The name is URL-encoded so non-ASCII
        /// names survive the header, and Response.End keeps page markup from following the file
        /// bytes.
        /// </summary>
        protected void DownLoad(string accessoryId)
        {
            DataRow dr = Select("ACCESSORYINFO", "ACCESSORYID", accessoryId).Rows[0];
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlPathEncode(dr["FILENAME"].ToString()));
            Response.WriteFile(Server.MapPath(dr["FILEPATH"].ToString()));
            Response.End();
        }

        protected void GridViews_PageIndexChanging(object dataSource, GridView gridView, GridViewPageEventArgs e)
        {
            gridView.PageIndex = e.NewPageIndex;
            gridView.DataSource = dataSource;
            gridView.DataBind();
        }

        /// <summary>
        /// The files are deleted first, then one DELETE removes all matching rows; if deleting a
        /// file throws, the rows stay.
        /// </summary>
        private void DeleteAttach(string column, string id)
        {
            foreach (DataRow dr in Select("ACCESSORYINFO", column, id).Rows)
            {
                File.Delete(Server.MapPath(dr["FILEPATH"].ToString()));
            }
            _facade.ExecuteNonQuery(DbCommandBuilderFactory.GetDeleteDbCommandBuilder("ACCESSORYINFO", Condition(column, id)));
        }

        private DataTable Select(string table, string column, string value)
        {
            return _facade.GetDataTable(DbCommandBuilderFactory.GetSelectDbCommandBuilder(null, table, Condition(column, value)), table);
        }

        private static List<SmartDbParameter> Condition(string column, string value)
        {
            return new List<SmartDbParameter> { new SmartDbParameter(column, DbType.String, value) };
        }
    }
}
