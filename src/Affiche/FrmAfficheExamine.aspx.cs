/*
 * Shows one notice read-only with its attachments once the user's access to its security level is
 * checked. On first load it runs only when the query string carries an Afficheid, and the grid's
 * download and paging events work from the attachment list kept in ViewState.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Affiche.BLL;
using System.Data;
using WebRoot;

namespace Affiche
{
    public partial class FrmAfficheExamine : BasePage
    {
        private Affiche.BLL.Affiches _Affiches = new Affiche.BLL.Affiches();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if ((Request.QueryString["Afficheid"] ?? "")!="")
                {
                    Bind();
                }
            }

        }

        private void Bind()
        {
            string afficheId = Request.QueryString["Afficheid"].ToString();
            DataTable dt = _Affiches.GetAfficheByAfficheId(afficheId);
            // Assumes the id matches a row; the security check comes before any field is filled.
            DataRow dr = dt.Rows[0];
            if (!IsAbleRead(dr["Security"].ToString())) throw new HttpException(403, "你没有此信息操作权限!");
            lblAfficheDT.Text = Convert.ToDateTime(dr["AfficheDT"]).ToString("yyyy-MM-dd");
            // Labels write their text straight into the HTML, so the stored strings are encoded
            // first.
            lblAfficheName.Text = HttpUtility.HtmlEncode(dr["AfficheName"].ToString());
            txtContent.Text = dr["Content"].ToString();
            lblKeyword.Text = HttpUtility.HtmlEncode(dr["Keyword"].ToString());
            lblOrganName.Text = HttpUtility.HtmlEncode(dr["OrganName"].ToString());
            lblUserName.Text = HttpUtility.HtmlEncode(dr["UserName"].ToString());

            ViewState["ACCESSORYINFO"] = GetAttachByCitationId(afficheId);
            gvAccessoryinfo.DataSource = ViewState["ACCESSORYINFO"];
            gvAccessoryinfo.DataBind();
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "fud")
            {
                DownLoad(e.CommandArgument.ToString());

            }
        }

        protected void gvAccessoryinfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViews_PageIndexChanging(ViewState["ACCESSORYINFO"], gvAccessoryinfo, e);

        }
    }
}
