// Stand-in for Wuqi.Webdiyer.AspNetPager, the third-party pager control that no registry serves here:
// it renders the page numbers as postback links and raises PageChanged when one is picked.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public int RecordCount
        {
            get { return (int?)ViewState["RecordCount"] ?? 0; }
            set { ViewState["RecordCount"] = value; }
        }

        public int PageSize
        {
            get { return (int?)ViewState["PageSize"] ?? 10; }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>The current page, counted from 1.</summary>
        public int CurrentPageIndex
        {
            get { return (int?)ViewState["CurrentPageIndex"] ?? 1; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            CurrentPageIndex = int.Parse(eventArgument);
            PageChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 1; i <= (RecordCount + PageSize - 1) / PageSize; i++)
            {
                if (i == CurrentPageIndex)
                    writer.Write(" " + i + " ");
                else
                    writer.Write(" <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) + "\">" + i + "</a> ");
            }
        }
    }
}
