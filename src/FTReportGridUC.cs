using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The report grid user control (UserControls/FTReportGridUC.ascx): shows a report's table in a paged grid,
/// with a button that exports it to Excel. The page that holds it handles its events.
/// </summary>
public partial class FTReportGridUC : UserControl
{
    protected GridView reportGrid;

    public event EventHandler<GridViewPageEventArgs> gvPageEvent;
    public event EventHandler<GridViewRowEventArgs> gvRowEvent;
    public event EventHandler<ImageClickEventArgs> gvExportEvent;
    public event EventHandler<EventArgs> gvEmailEvent;

    /// <summary>
    /// Set by the page while it binds the grid for export.
    /// </summary>
    public bool ExcelClick { get; set; }

    public bool GridPaging
    {
        get { return reportGrid.AllowPaging; }
        set { reportGrid.AllowPaging = value; }
    }

    public Unit BorderWidth
    {
        get { return reportGrid.BorderWidth; }
        set { reportGrid.BorderWidth = value; }
    }

    public GridView ReportGrid
    {
        get { return reportGrid; }
    }

    public void BindReportGrid(DataTable dtbl)
    {
        reportGrid.DataSource = dtbl;
        reportGrid.DataBind();
    }

    public void ReportGridPageChange(DataTable dtbl, int newPageIndex)
    {
        reportGrid.PageIndex = newPageIndex;
        BindReportGrid(dtbl);
    }

    /// <summary>
    /// Sends the rendered grid as an Excel download named name + ".xls", and ends the request. The page's own
    /// output after it is suppressed, since Response.End does not always stop the page under Mono.
    /// </summary>
    public void ExportReportGrid(StringWriter objSW, DataTable dtbl, string name)
    {
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + name + ".xls");
        Response.Write(objSW.ToString());
        Response.Flush();
        Response.SuppressContent = true;
        Context.ApplicationInstance.CompleteRequest();
    }

    protected void reportGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvPageEvent?.Invoke(this, e);
    }

    protected void reportGrid_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvRowEvent?.Invoke(this, e);
    }

    protected void btnExport_Click(object sender, ImageClickEventArgs e)
    {
        gvExportEvent?.Invoke(this, e);
    }
}
