<%@ Page Language="C#" %>
<%@ Register TagPrefix="quadalia" Namespace="Quadalia.DotNetLibrary.WebControlLibrary" Assembly="Quadalia.DotNetLibrary.WebControlLibrary" %>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        Thumbnail.SourceImagePath = Request.QueryString["image"];
    }
</script>
<html>
<body>
    <form runat="server">
        <quadalia:ThumbnailImage ID="Thumbnail" runat="server" ThumbnailWidth="120" ThumbnailHeight="90" />
        <quadalia:CheckBox ID="Approved" runat="server" Text="Approved" />
        <asp:Label ID="Greeting" runat="server" Text="Made with the Quadalia .NET Library" />
    </form>
</body>
</html>
