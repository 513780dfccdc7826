<%@ Page Language="C#" AutoEventWireup="true" Inherits="Reports_SmartOrderLog" %>
<%@ Register Src="~/UserControls/FTReportGridUC.ascx" TagName="FTReportGridUC" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <title>Smart Order Log</title>
    <script type="text/javascript">
        // Shows the combined depth of a clicked row in tblDepth. depth holds the levels seen at routing,
        // separated by ';', each 'Exchange,Price,Qty'; they are listed best price first for the order's
        // side: ascending for a Buy, descending for a Sell. An empty depth cell reaches here as '&nbsp;',
        // which holds no level.
        function ParseandFillTable(depth, buySell) {
            var levels = [];
            depth.split(';').forEach(function (level) {
                var fields = level.split(',');
                if (fields.length == 3) levels.push(fields);
            });
            levels.sort(function (a, b) { return buySell == 'Sell' ? b[1] - a[1] : a[1] - b[1]; });
            var tbl = document.getElementById('tblDepth');
            tbl.caption.textContent = 'Combined depth: ' + buySell;
            var body = tbl.tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            levels.forEach(function (fields) {
                var row = body.insertRow(-1);
                fields.forEach(function (value) { row.insertCell(-1).textContent = value; });
            });
            tbl.style.display = '';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Smart Order Log</h2>
        <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
        <uc:FTReportGridUC ID="FTReportGridUC1" runat="server" />
        <table id="tblDepth" border="1" style="display:none">
            <caption></caption>
            <thead><tr><th>Exchange</th><th>Price</th><th>Qty</th></tr></thead>
            <tbody></tbody>
        </table>
    </form>
</body>
</html>
