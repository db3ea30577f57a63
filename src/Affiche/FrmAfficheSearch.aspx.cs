/*
 * Lists notices matching the search form, one page at a time. Bind asks Affiches for candidate
 * rows, narrows them in memory to the user's own or published notices, sorts newest first and
 * binds the current page to the grid; the search button, the pager and deletion all call it again.
 * Rows the user may not read are hidden as they are bound, and the grid commands delete, edit or
 * open a notice.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using WebRoot;
using Affiche.BLL;
using SmartFrame.DAL;
using Wuqi.Webdiyer;
namespace Affiche
{
    public partial class FrmAfficheSearch : BasePage
    {
        private Affiche.BLL.Affiches _Affiches = new Affiche.BLL.Affiches();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindDropDownList();
                Bind();
            }
        }
        private void BindDropDownList()
        {
            DataTable dt = GetDict("b469910ed0774023b65672c4ba7190ae");//公告保密性
            ddlSecurity.DataSource = dt;
            ddlSecurity.DataValueField = dt.Columns["DICTNAME"].ToString();
            ddlSecurity.DataTextField = dt.Columns["DICTNAME"].ToString();
            ddlSecurity.DataBind();
            // The blank item, added last and selected by default, means no security filter, since
            // GetAfficheBySearch skips empty values.
            ddlSecurity.Items.Add("");
            ddlSecurity.SelectedIndex = ddlSecurity.Items.Count - 1;

        }
        protected void btnSave_Click(object sender, ImageClickEventArgs e)
        {
            Bind();
        }
        private void Bind()
        {
            DateTime? dtBegin = null, dtEnd = null;
            if (txtDtBegin.Text.Trim() != "") dtBegin = Convert.ToDateTime(txtDtBegin.Text.Trim());
            if (txtDtEnd.Text.Trim() != "") dtEnd = Convert.ToDateTime(txtDtEnd.Text.Trim());

            DataTable dt = _Affiches.GetAfficheBySearch(dtBegin, dtEnd, txtAffichename.Text, txtKeyword.Text, txtUseName.Text,ddlSecurity.SelectedValue);
            // Keeps rows created by the current user in any state, plus every published notice.
            dt.DefaultView.RowFilter = "USERID ='" + Userid + "' or STATE='1'";
            dt.DefaultView.Sort = "AFFICHEDT DESC";
            PagedDataSource ps = new PagedDataSource();
            // RecordCount comes from the filtered view before gvAffiche_RowDataBound hides rows,
            // so hidden rows still count and a page can show fewer rows than PageSize.
            AspNetPager1.RecordCount = dt.DefaultView.Count;

            ps.DataSource = dt.DefaultView;
            ps.AllowPaging = true;
            // AspNetPager numbers pages from 1 and PagedDataSource from 0, so pager page 1 becomes
            // index 0.
            ps.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            ps.PageSize = AspNetPager1.PageSize;
            gvAffiche.DataSource = ps;
            gvAffiche.DataBind();
            if (Request.QueryString["RULEID"] == "a")
            {
                gvAffiche.Columns[6].Visible = false;
                gvAffiche.Columns[7].Visible = false;
            }

        }

        protected void gvAffiche_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Del")
            {
                _Affiches.DelCurrentRow(e.CommandArgument.ToString());
                // The notice row is deleted first, then its attachments by the same id, and the
                // list is rebound.
                DeleteAttachByByCitationId(e.CommandArgument.ToString());
                Bind();
            }
            if (e.CommandName == "Udp")
            {
                Response.Redirect("FrmAffiche.aspx?Afficheid=" + e.CommandArgument.ToString());
            }
            if (e.CommandName == "See")
            {
                Response.Redirect("FrmAfficheExamine.aspx?Afficheid=" + e.CommandArgument.ToString());
            }
        }

        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void gvAffiche_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblSecurity = e.Row.FindControl("lblSecurity") as Label;
                // Besides hiding the row, its three link buttons are disabled.
                if (!IsAbleRead(lblSecurity.Text))
                {
                    e.Row.Visible = false;
                    e.Row.Attributes.Add("onclick", "return alert('你没有此信息操作权限!')");

                    LinkButton l1 = e.Row.FindControl("LinkButton") as LinkButton;
                    LinkButton l2 = e.Row.FindControl("LinkButton2") as LinkButton;
                    LinkButton l3 = e.Row.FindControl("LinkButton3") as LinkButton;
                    l1.Enabled = false;
                    l2.Enabled = false;
                    l3.Enabled = false;
                }
            }

        }

    }
}
