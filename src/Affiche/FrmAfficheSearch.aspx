<%@ Page Language="C#" Inherits="Affiche.FrmAfficheSearch" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head runat="server"><title>公告查询</title></head>
<body>
    <form id="form1" runat="server">
        <img id="IMG1" runat="server" src="../images/blank.gif" alt="" />
        日期 <asp:TextBox ID="txtDtBegin" runat="server" /> 至 <asp:TextBox ID="txtDtEnd" runat="server" />
        发布人 <asp:TextBox ID="txtUseName" runat="server" />
        名称 <asp:TextBox ID="txtAffichename" runat="server" />
        关键字 <asp:TextBox ID="txtKeyword" runat="server" />
        保密性 <asp:DropDownList ID="ddlSecurity" runat="server" />
        <asp:ImageButton ID="btnSearch" runat="server" ImageUrl="~/images/search.gif" AlternateText="查询" OnClick="btnSave_Click" />
        <asp:GridView ID="gvAffiche" runat="server" AutoGenerateColumns="false" OnRowCommand="gvAffiche_RowCommand" OnRowDataBound="gvAffiche_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="名称">
                    <ItemTemplate><asp:LinkButton ID="LinkButton" runat="server" CommandName="See" CommandArgument='<%# Eval("AFFICHEID") %>' Text='<%# HttpUtility.HtmlEncode(Eval("AFFICHENAME")) %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="AFFICHEDT" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="ORGANNAME" HeaderText="单位" />
                <asp:BoundField DataField="USERNAME" HeaderText="发布人" />
                <asp:BoundField DataField="KEYWORD" HeaderText="关键字" />
                <asp:TemplateField HeaderText="保密性">
                    <ItemTemplate><asp:Label ID="lblSecurity" runat="server" Text='<%# Eval("SECURITY") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="修改">
                    <ItemTemplate><asp:LinkButton ID="LinkButton2" runat="server" CommandName="Udp" CommandArgument='<%# Eval("AFFICHEID") %>' Text="修改" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="删除">
                    <ItemTemplate><asp:LinkButton ID="LinkButton3" runat="server" CommandName="Del" CommandArgument='<%# Eval("AFFICHEID") %>' Text="删除" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
    </form>
</body>
</html>
