namespace Affiche
{
    public partial class FrmAfficheExamine
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblOrganName;
        protected global::System.Web.UI.WebControls.Label lblUserName;
        protected global::System.Web.UI.WebControls.Label lblAfficheDT;
        protected global::System.Web.UI.WebControls.Label lblAfficheName;
        protected global::System.Web.UI.WebControls.Label lblKeyword;
        protected global::System.Web.UI.WebControls.TextBox txtContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl fileList;
        protected global::System.Web.UI.WebControls.GridView gvAccessoryinfo;
    }
}
