/*
 * On the first request, builds the home page's list of links to published, rotating notices,
 * newest first, skipping those the user may not read, and writes the HTML into Label1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Affiche.BLL;
using System.Data;
using WebRoot;
namespace WebRoot
{
    public partial class Affiche : BasePage
    {
        private global::Affiche.BLL.Affiches affiches = new global::Affiche.BLL.Affiches();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string strContent = "";
                DataTable dtAffiche = affiches.GetAfficheByStateAndIsRound();
                // Sorting the view and copying it with ToTable gives a table whose Rows are in
                // date order; indexing dtAffiche.Rows directly would ignore the sort.
                dtAffiche.DefaultView.Sort = "AfficheDT desc";
                DataTable dtTemp =dtAffiche.DefaultView.ToTable();
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (!IsAbleRead(dtTemp.Rows[i]["security"].ToString()))
                    {
                        continue;
                    }

                    // The limit tests the row index, not the number of links written, so rows 0 to
                    // 8 at most are shown and rows skipped for security still use up slots.
                    if (i > 8)
                    {
                        break;
                    }

                    strContent = strContent + "<a href='" + "FrmAfficheExamine.aspx?Afficheid=" + dtTemp.Rows[i]["AfficheId"] + "' Target='Content' Style='font-size:12px' ><img src='../images/new.gif' style='border:0px'/>" + HttpUtility.HtmlEncode(dtTemp.Rows[i]["AfficheName"].ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + "</a>";

                }
                Label1.Text = strContent;

            }
        }
    }
}
