<%-- Stand-in for a SharePoint page, not SharePoint itself: it holds one QuickLaunch part. The query
string plays the tool pane: each NAME=VALUE sets the part's property NAME after the part is built. --%>
<%@ Page Language="C#" EnableEventValidation="false" %>
<%@ Import Namespace="System.ComponentModel" %>
<%@ Register Assembly="Lorlevo.QuickLaunch" Namespace="Lorlevo.SPS2003.WebParts" TagPrefix="wp" %>
<script runat="server">
void Page_LoadComplete(object sender, EventArgs e)
{
	foreach (string name in Request.QueryString)
	{
		PropertyDescriptor property = TypeDescriptor.GetProperties(QuickLaunch1)[name];
		property.SetValue(QuickLaunch1, property.Converter.ConvertFromString(Request.QueryString[name]));
	}
}
</script>
<html>
<head><title>QuickLaunch</title></head>
<body>
<form runat="server">
<wp:QuickLaunch id="QuickLaunch1" runat="server" />
</form>
</body>
</html>
