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
                if (Request.QueryString["Afficheid"].ToString()!="")
                {
                    Bind();
                }
            }

        }

        private void Bind()
        {
            string ruleid = Request.QueryString["Afficheid"].ToString();
            DataTable dt = _Affiches.GetAfficheByAfficheId(ruleid);
            DataRow dr = dt.Rows[0];
            lblAfficheDT.Text = Convert.ToDateTime(dr["AfficheDT"]).ToString("yyyy-MM-dd");
            lblAfficheName.Text = dr["AfficheName"].ToString();
            txtContent.Text = dr["Content"].ToString();
            lblKeyword.Text = dr["Keyword"].ToString();
            lblOrganName.Text = dr["OrganName"].ToString();
            lblUserName.Text = dr["UserName"].ToString();

            ViewState["ACCESSORYINFO"] = GetAttachByCitationId(ruleid);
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
