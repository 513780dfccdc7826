<%@ Control Language="C#" AutoEventWireup="true" Inherits="FTReportGridUC" %>
<asp:ImageButton ID="btnExport" runat="server" AlternateText="Export to Excel" ToolTip="Export to Excel" OnClick="btnExport_Click" />
<asp:GridView ID="reportGrid" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="10"
    OnPageIndexChanging="reportGrid_PageIndexChanging" OnRowDataBound="reportGrid_RowDataBound" />
