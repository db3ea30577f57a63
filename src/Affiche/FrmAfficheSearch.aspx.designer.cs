namespace Affiche
{
    public partial class FrmAfficheSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtDtBegin;
        protected global::System.Web.UI.WebControls.TextBox txtDtEnd;
        protected global::System.Web.UI.WebControls.TextBox txtUseName;
        protected global::System.Web.UI.WebControls.TextBox txtAffichename;
        protected global::System.Web.UI.WebControls.TextBox txtKeyword;
        protected global::System.Web.UI.WebControls.DropDownList ddlSecurity;
        protected global::System.Web.UI.WebControls.ImageButton btnSearch;
        protected global::System.Web.UI.WebControls.GridView gvAffiche;
        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected global::System.Web.UI.HtmlControls.HtmlImage IMG1;
    }
}
