namespace Affiche
{
    public partial class FrmAffiche
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtOrganName;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.TextBox txtAfficheDT;
        protected global::System.Web.UI.WebControls.TextBox txtAfficheName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.DropDownList ddlSecurity;
        protected global::System.Web.UI.WebControls.TextBox txtKeyword;
        protected global::System.Web.UI.WebControls.TextBox txtContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl fileList;
        protected global::System.Web.UI.WebControls.GridView gvAccessoryinfo;
        protected global::System.Web.UI.WebControls.RadioButton rdbtnTrue;
        protected global::System.Web.UI.WebControls.RadioButton rdbtnFalse;
        protected global::System.Web.UI.WebControls.CheckBox cbIsRound;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.ImageButton btnReturn;
    }
}
