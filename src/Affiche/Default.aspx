<%@ Page Language="C#" Inherits="WebRoot.Affiche" %>
<html>
<head id="Head1" runat="server"><title>公告</title></head>
<body>
    <form id="form1" runat="server">
        <marquee><asp:Label ID="Label1" runat="server" /></marquee>
    </form>
</body>
</html>
