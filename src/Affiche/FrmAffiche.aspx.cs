/*
 * Creates or edits one notice together with its uploaded attachments. The notice is held as a
 * one-row DataSet in ViewState["Affiche"] with its id in ViewState["id"]: SetPage fills both from
 * the database when the page opens with an AfficheId, and GetPage creates them on the first save
 * of a new notice. Each save copies the form into that row, adds any posted files, passes the
 * DataSet to the base page's Save and rebinds the attachment grid by id. ClearPage drops the
 * stored DataSet so the next save starts a new notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using WebRoot;
using Affiche.BLL;
using SmartFrame.DAL;
namespace Affiche
{
    public partial class FrmAffiche : BasePage
    {
        private Affiche.BLL.Affiches _affiche = new Affiche.BLL.Affiches();
        private DataSet afficheTable = new DataSet();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                IsCanRead();
                txtUserName.Text = UserName;
                txtAfficheDT.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtOrganName.Text = OrgShortName;
                // A blank or whitespace-only AfficheId counts as absent, so the form stays in
                // create mode with the defaults above.
                if ((Request.QueryString["AfficheId"] ?? "").Trim() != "")
                {
                    SetPage(Request.QueryString["AfficheId"].ToString());
                    
                    btnReturn.Visible = false;
                }
                 BindDdl();
            }
        }
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            #region 保存基本信息
            Save();
            #endregion
        }
        /// <summary>
        /// GetPage must run first: it sets afficheTable to the stored DataSet and makes sure
        /// ViewState["id"] is set, which BindGv reads.
        /// </summary>
        private void Save()
        {
            GetPage();
            Save(afficheTable);
            BindGv();
        }

        private void BindDdl()
        {
            DataTable dt = GetDict("b469910ed0774023b65672c4ba7190ae");//公告保密性
            ddlSecurity.DataSource = dt;
            ddlSecurity.DataValueField = dt.Columns["DICTNAME"].ToString();
            ddlSecurity.DataTextField = dt.Columns["DICTNAME"].ToString();
            ddlSecurity.DataBind();

        }
        private void GetPage()
        {
            DataRow dr = null;
            // No stored DataSet means a new notice: a fresh GUID in "N" format (32 hex digits, no
            // hyphens) becomes its id. The DataSet goes into ViewState before its row is filled;
            // it is the same object, so the assignments below still reach the stored one.
            if (ViewState["Affiche"] == null)
            {
                ViewState["id"] = System.Guid.NewGuid().ToString("N");
                afficheTable.Tables.Add(this.GetTableSchema("Affiche"));
                ViewState["Affiche"] = afficheTable;

                dr = afficheTable.Tables["Affiche"].NewRow();
                dr["AfficheId"] = ViewState["id"];
                afficheTable.Tables["Affiche"].Rows.Add(dr);
            }
            else
            {
                // Later saves reuse the stored DataSet, so Rows[0] keeps the same AfficheId and
                // repeated saves address one notice.
                afficheTable = ViewState["Affiche"] as DataSet;
            }
            afficheTable.Tables["Affiche"].Rows[0]["AfficheName"] = txtAfficheName.Text;
            afficheTable.Tables["Affiche"].Rows[0]["OrganName"] = OrgShortName;
            afficheTable.Tables["Affiche"].Rows[0]["ORGANID"] = OrgId;
            afficheTable.Tables["Affiche"].Rows[0]["UserName"] = txtUserName.Text;
            afficheTable.Tables["Affiche"].Rows[0]["UserId"] =Userid;
            afficheTable.Tables["Affiche"].Rows[0]["Content"] = txtContent.Text;
            afficheTable.Tables["Affiche"].Rows[0]["keyword"] = txtKeyword.Text;
            afficheTable.Tables["Affiche"].Rows[0]["SECURITY"] = ddlSecurity.SelectedValue;
            // An empty date leaves the column as it was; text Convert.ToDateTime cannot parse
            // throws a FormatException.
            if (txtAfficheDT.Text != "")
                afficheTable.Tables["Affiche"].Rows[0]["AfficheDT"] = Convert.ToDateTime(txtAfficheDT.Text);
            // State and IsRound are stored as 1 or 0; the home page lists only notices with both
            // set to 1.
            if (rdbtnTrue.Checked)
                afficheTable.Tables["Affiche"].Rows[0]["State"] = 1;
            else
                afficheTable.Tables["Affiche"].Rows[0]["State"] = 0;
            if (cbIsRound.Checked)
                afficheTable.Tables["Affiche"].Rows[0]["IsRound"] = 1;
            else
                afficheTable.Tables["Affiche"].Rows[0]["IsRound"] = 0;
            #region 文件上传
            System.Web.HttpFileCollection Files = System.Web.HttpContext.Current.Request.Files;
            // With no posted files the method ends here, and any ACCESSORYINFO table already in
            // the DataSet stays in place.
            if (Files.Count <= 0)
            {
                return;
            }
            DataTable fileTable = FileUploads(Files, afficheTable.Tables["Affiche"].Rows[0]["AfficheId"].ToString());

            // A DataSet cannot hold two tables with the same name, so an earlier ACCESSORYINFO
            // table is removed before the new upload table is added.
            if (afficheTable.Tables["ACCESSORYINFO"] == null)
            {
                afficheTable.Tables.Add(fileTable);
            }
            else
            {
                afficheTable.Tables.Remove(afficheTable.Tables["ACCESSORYINFO"]);
                afficheTable.Tables.Add(fileTable);
            }
            #endregion
        }

        /// <summary>
        /// ViewState["id"] is left as is; the next GetPage replaces it along with the new DataSet.
        /// </summary>
        private void ClearPage()
        {
            ViewState["Affiche"] = null;

            txtAfficheName.Text = string.Empty;
            txtContent.Text = string.Empty;
            txtKeyword.Text = string.Empty;

            ViewState["ACCESSORYINFO"] = null;
            gvAccessoryinfo.DataSource = null;
            gvAccessoryinfo.DataBind();
        }

        private void SetPage(string afficheId)
        {
            // The table comes back named "AFFICHE" and is looked up as "Affiche"; DataSet table
            // lookup falls back to a case-insensitive match, so both names reach it. Rows[0]
            // assumes the id exists.
            afficheTable.Tables.Add(_affiche.GetAfficheByAfficheId(afficheId));
            // The access check runs before the record is stored or shown, so an unreadable notice
            // raises HTTP 403 with no fields filled.
            if (!IsAbleRead(afficheTable.Tables["Affiche"].Rows[0]["SECURITY"].ToString())) throw new HttpException(403, "你没有此信息操作权限!");
            ViewState["Affiche"] = afficheTable;
            ViewState["id"] = afficheTable.Tables["Affiche"].Rows[0]["AFFICHEID"].ToString();
            txtOrganName.Text = afficheTable.Tables["Affiche"].Rows[0]["OrganName"].ToString();
            txtUserName.Text = afficheTable.Tables["Affiche"].Rows[0]["UserName"].ToString();
            txtAfficheDT.Text = Convert.ToDateTime(afficheTable.Tables["Affiche"].Rows[0]["AfficheDT"]).ToString("yyyy-MM-dd");
            txtAfficheName.Text = afficheTable.Tables["Affiche"].Rows[0]["AfficheName"].ToString();
            txtContent.Text = afficheTable.Tables["Affiche"].Rows[0]["Content"].ToString();
            txtKeyword.Text = afficheTable.Tables["Affiche"].Rows[0]["keyword"].ToString();
            ddlSecurity.Text = afficheTable.Tables["Affiche"].Rows[0]["SECURITY"].ToString().Trim();
            // Only State 0 and IsRound 1 change the controls; other values leave them as the
            // markup set them.
            if (0 == Convert.ToInt32(afficheTable.Tables["Affiche"].Rows[0]["State"]))
                rdbtnFalse.Checked=true;
            if (Convert.ToInt32(afficheTable.Tables["Affiche"].Rows[0]["IsRound"]) == 1)
                cbIsRound.Checked = true;
            BindGv();
        }
        private void BindGv()
        {
            // Needs ViewState["id"], set by SetPage or GetPage; the attachment list is kept in
            // ViewState so grid paging can rebind without a new query.
            ViewState["ACCESSORYINFO"] = GetAttachByCitationId(ViewState["id"].ToString());
            gvAccessoryinfo.DataSource = ViewState["ACCESSORYINFO"];
            gvAccessoryinfo.DataBind();
        }

        protected void gvAccessoryinfo_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // "Del" removes one attachment by its id and rebinds; "fud" downloads it.
            if (e.CommandName == "Del")
            {
                DeleteAttachByaccessoryId(e.CommandArgument.ToString());
                BindGv();
            }
            if (e.CommandName == "fud")
            {
                DownLoad(e.CommandArgument.ToString());

            }
        }

        protected void gvAccessoryinfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViews_PageIndexChanging(ViewState["ACCESSORYINFO"], gvAccessoryinfo, e);
        }
        protected void btnReturn_Click(object sender, ImageClickEventArgs e)
        {
            ClearPage();
        }

        /// <summary>
        /// Switching to unpublished also unchecks rotation, matching the home page's need for both
        /// flags to be 1.
        /// </summary>
        protected void rdbtnFalse_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbtnFalse.Checked)
            {
                cbIsRound.Checked = false;
            }

        }
    }
}
