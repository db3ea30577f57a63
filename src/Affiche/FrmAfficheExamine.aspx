<%@ Page Language="C#" Inherits="Affiche.FrmAfficheExamine" %>
<html>
<head runat="server"><title>公告</title></head>
<body>
    <form id="form1" runat="server">
        单位 <asp:Label ID="lblOrganName" runat="server" />
        发布人 <asp:Label ID="lblUserName" runat="server" />
        日期 <asp:Label ID="lblAfficheDT" runat="server" /><br />
        名称 <asp:Label ID="lblAfficheName" runat="server" />
        关键字 <asp:Label ID="lblKeyword" runat="server" /><br />
        <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" ReadOnly="true" />
        <div id="fileList" runat="server">
            <asp:GridView ID="gvAccessoryinfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="5"
                OnRowCommand="GridView1_RowCommand" OnPageIndexChanging="gvAccessoryinfo_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="附件">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtnFile" runat="server" CommandName="fud" CommandArgument='<%# Eval("ACCESSORYID") %>' Text='<%# Eval("FILENAME") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </div>
    </form>
</body>
</html>
