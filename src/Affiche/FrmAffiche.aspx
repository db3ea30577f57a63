<%@ Page Language="C#" Inherits="Affiche.FrmAffiche" %>
<html>
<head runat="server"><title>公告</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        单位 <asp:TextBox ID="txtOrganName" runat="server" ReadOnly="true" />
        发布人 <asp:TextBox ID="txtUserName" runat="server" />
        日期 <asp:TextBox ID="txtAfficheDT" runat="server" /><br />
        名称 <asp:TextBox ID="txtAfficheName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtAfficheName" ErrorMessage="请填写名称" /><br />
        保密性 <asp:DropDownList ID="ddlSecurity" runat="server" />
        关键字 <asp:TextBox ID="txtKeyword" runat="server" /><br />
        内容 <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" /><br />
        附件 <div id="fileList" runat="server"><input type="file" name="file" /></div>
        <asp:GridView ID="gvAccessoryinfo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="5"
            OnRowCommand="gvAccessoryinfo_RowCommand" OnPageIndexChanging="gvAccessoryinfo_PageIndexChanging">
            <Columns>
                <asp:TemplateField HeaderText="附件">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnFile" runat="server" CommandName="fud" CommandArgument='<%# Eval("ACCESSORYID") %>' Text='<%# Eval("FILENAME") %>' CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ACCESSORYID") %>' Text="删除" CausesValidation="false" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:RadioButton ID="rdbtnTrue" runat="server" GroupName="State" Text="发布" Checked="true" />
        <asp:RadioButton ID="rdbtnFalse" runat="server" GroupName="State" Text="草稿" AutoPostBack="true" OnCheckedChanged="rdbtnFalse_CheckedChanged" />
        <asp:CheckBox ID="cbIsRound" runat="server" Text="滚动" /><br />
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/images/save.gif" AlternateText="保存" OnClick="ImageButton1_Click" />
        <asp:ImageButton ID="btnReturn" runat="server" ImageUrl="~/images/return.gif" AlternateText="返回" CausesValidation="false" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
