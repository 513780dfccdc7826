using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using FT;
using FT.TradingBL;
using FT.GenericBL;

/// <summary>
/// Displays Smart Order Routing Log details in a grid.
/// Option to export the grid data to Excel and View Combined Depth are provided.
/// </summary>
public partial class Reports_SmartOrderLog : FT.BasePage
{
    private int iSORIDdx = -1;
    private int iNSETokendx = -1;
    private int iNSEOrdQtydx = -1;
    private int iNSEOrdPricedx = -1;
    private int iNSELUTdx = -1;
    private int iNSEOrderNodx = -1;
    private int iBSETokendx = -1;
    private int iBSEOrdQtydx = -1;
    private int iBSEOrdPricedx = -1;
    private int iBSELUTdx = -1;
    private int iBSEOrderNodx = -1;
    private int iOrderEntryTimedx = -1;
    private int iBuySelldx = -1;
    private int iOrderQtydx = -1;
    private int iOrderPricedx = -1;
    private int iCombinedQtydx = -1;
    private int iCombinedWAPdx = -1;
    private int iPrefExchdx = -1;
    private int iSORLogDepthdx = -1;
    private User objUser;

    /// <summary>
    /// Sets the event handlers for FTReportGridUC (report grid user control) and
    /// calls BindReportGrid() of FTReportGridUC which gets data and displays it in the grid control.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The handlers are attached on every request, postbacks included, because event wiring is
        // not kept between requests and the grid's events fire during postbacks.
        this.FTReportGridUC1.gvPageEvent += new EventHandler<GridViewPageEventArgs>(FTReportGridUC1_gvPageEvent);
        this.FTReportGridUC1.gvRowEvent += new EventHandler<GridViewRowEventArgs>(FTReportGridUC1_gvRowEvent);
        this.FTReportGridUC1.gvExportEvent += new EventHandler<ImageClickEventArgs>(this.FTReportGridUC1_gvExportEvent);
        this.FTReportGridUC1.gvEmailEvent += new EventHandler<EventArgs>(FTReportGridUC1_gvEmailEvent);
        // The user is read on every request because BindSORLogBook, reached from every handler,
        // needs the connection string and user code.
        objUser = FT.SessionManager.GetLoggedinUser;
        // Binding only on first load keeps the grid's view-state data on postbacks. Paging, export
        // and refresh rebind for themselves.
        if (!Page.IsPostBack)
        // if postbacked when a button or grid is selected, then the following are set again on page load. So check Postback is added
        {
            FTReportGridUC1.BindReportGrid(BindSORLogBook());
        }
    }

    /// <summary>
    /// This function is called on page change on grid to show next set of records. Calls ReportGridPageChange()
    /// by sending the new pagenumber as argument.
    /// </summary>
    private void FTReportGridUC1_gvPageEvent(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // The log is fetched again for the new page instead of being taken from a cached
            // table.
            FTReportGridUC1.ReportGridPageChange(BindSORLogBook(), e.NewPageIndex);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("SmartOrderLog.aspx", "FTReportGridUC1_gvPageEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Handles the RowEvent of FTReportGridUC. Attached in Page_Load()
    /// Used here to call the ParseandFillTable procedure to generate the SOR Log Depth control.
    /// Also sets the required alignment for the grid values. 
    /// </summary>
    private void FTReportGridUC1_gvRowEvent(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                if (e.Row.Cells[i].Text == "SORID")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    // Header text is matched exactly, including spaces and case, so renaming a
                    // column in the data source leaves its index at -1.
                    iSORIDdx = i;
                }
                else if (e.Row.Cells[i].Text == "NSEToken")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iNSETokendx = i;
                }
                else if (e.Row.Cells[i].Text == "NSE Order Qty")
                {
                    iNSEOrdQtydx = i;
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                }
                else if (e.Row.Cells[i].Text == "NSE Order Price")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iNSEOrdPricedx = i;
                }
                else if (e.Row.Cells[i].Text == "NSE LUT")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iNSELUTdx = i;
                }
                else if (e.Row.Cells[i].Text == "NSE Client OrderNo")
                {
                    iNSEOrderNodx = i;
                }
                else if (e.Row.Cells[i].Text == "BSEToken")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iBSETokendx = i;
                }
                else if (e.Row.Cells[i].Text == "BSE Order Qty")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iBSEOrdQtydx = i;
                }
                else if (e.Row.Cells[i].Text == "BSE Order Price")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iBSEOrdPricedx = i;
                }
                else if (e.Row.Cells[i].Text == "BSE LUT")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iBSELUTdx = i;
                }
                else if (e.Row.Cells[i].Text == "BSE Client OrderNo")
                {
                    iBSEOrderNodx = i;
                }
                else if (e.Row.Cells[i].Text == "Order Entry Time")
                {
                    iOrderEntryTimedx = i;
                }
                else if (e.Row.Cells[i].Text == "BuySell")
                {
                    iBuySelldx = i;
                }
                else if (e.Row.Cells[i].Text == "Order Quantity")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iOrderQtydx = i;
                }
                else if (e.Row.Cells[i].Text == "Order Price")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iOrderPricedx = i;
                }
                else if (e.Row.Cells[i].Text == "Combined Qty")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iCombinedQtydx = i;
                }
                else if (e.Row.Cells[i].Text == "Combined WAP")
                {
                    e.Row.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                    iCombinedWAPdx = i;
                }
                else if (e.Row.Cells[i].Text == "Preferred Exchange")
                {
                    iPrefExchdx = i;
                }
                else if (e.Row.Cells[i].Text == "SOR Log Depth")
                {
                    iSORLogDepthdx = i;
                }
            }
            // Every column index is set only when the header row is handled, so data and footer
            // rows rely on the header having been processed first in the same binding. If the "SOR
            // Log Depth" header text is absent, the index stays -1 and this indexer throws.
            if (!FTReportGridUC1.ExcelClick)
            { e.Row.Cells[iSORLogDepthdx].Style.Add("display", "none"); }
            else
            { e.Row.Cells[iSORLogDepthdx].Visible = false; }
        }

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The header's alignment settings cover only the header cell, so each data cell is
            // right-aligned again, using the indexes captured from the header.
            e.Row.Cells[iSORIDdx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iNSETokendx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iNSEOrdQtydx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iNSEOrdPricedx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iNSELUTdx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iBSETokendx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iBSEOrdQtydx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iBSEOrdPricedx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iBSELUTdx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iOrderQtydx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iOrderPricedx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iCombinedQtydx].HorizontalAlign = HorizontalAlign.Right;
            e.Row.Cells[iCombinedWAPdx].HorizontalAlign = HorizontalAlign.Right;

            e.Row.ToolTip = "Click here to view combined depth";
            e.Row.Style.Add("cursor", "pointer");
            // The click passes the raw depth cell text and the buy/sell text to ParseandFillTable
            // as single-quoted JavaScript string literals, so a quote in either value would end
            // the literal early.
            e.Row.Attributes.Add("onclick", "javascript:ParseandFillTable('" + e.Row.Cells[iSORLogDepthdx].Text.Trim() + "','" + e.Row.Cells[iBuySelldx].Text.Trim() + "')");
            // In the browser the depth cell is only hidden with CSS, so its text stays in the row
            // for the click handler to read. On export it is made invisible, so it is not rendered
            // into the output at all.
            if (!FTReportGridUC1.ExcelClick)
            { e.Row.Cells[iSORLogDepthdx].Style.Add("display", "none"); }
            else
            { e.Row.Cells[iSORLogDepthdx].Visible = false; }
        }
        // The footer also hides the depth column so that all rows keep the same number of visible
        // cells.
        if (e.Row.RowType == DataControlRowType.Footer)
        {
            if (!FTReportGridUC1.ExcelClick)
            { e.Row.Cells[iSORLogDepthdx].Style.Add("display", "none"); }
            else
            { e.Row.Cells[iSORLogDepthdx].Visible = false; }
        }
    }

    /// <summary>
    /// Used for exporting the grid contents into Excel.
    /// Sets the ReportGrid controls parameters such as GridPaging, ExcelClick, BorderWidth
    /// Calls BindSORLogBook() to get the report data
    /// Calls RenderControl() to add the controls to the HTML writer (System.IO.StringWriter)
    /// Calls the ExportReportGrid() of FTReportGridUC to start the export process.
    /// </summary>
    private void FTReportGridUC1_gvExportEvent(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Paging is switched off so that the rendered grid holds every record, not just the
            // current page. ExcelClick also changes how the row handler hides the depth column.
            FTReportGridUC1.GridPaging = false;
            FTReportGridUC1.ExcelClick = true;
            FTReportGridUC1.BorderWidth = 1;
            DataTable dtbl = BindSORLogBook();
            FTReportGridUC1.BindReportGrid(dtbl);
            StringWriter objSW = new StringWriter();
            HtmlTextWriter objHtmlTextWriter = new HtmlTextWriter(objSW);
            // The grid is rendered to a string before paging is switched back on. The export is
            // then built from that string and the table.
            FTReportGridUC1.ReportGrid.RenderControl(objHtmlTextWriter);
            // Paging is turned back on here, or in the catch when a step before it throws.
            FTReportGridUC1.GridPaging = true;
            FTReportGridUC1.ExportReportGrid(objSW, dtbl, "SmartOrderLog");
        }
        catch (Exception ex)
        {
            FTReportGridUC1.GridPaging = true;
            ErrorLog.WriteLog("SmartOrderLog.aspx", "FTReportGridUC1_gvExportEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// No use.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
        //required to avoid the run time error "Control 'ctl00_mainContent_FTReportGridUC1_reportGrid' of type 'GridView' must be placed inside a form tag with runat=server."
    }

    private void FTReportGridUC1_gvEmailEvent(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Gets the smart order routing log book of the logged in user.
    /// </summary>
    private DataTable BindSORLogBook()
    {
        DataTable dsSORLogBook = null;
        try
        {
            // If this call throws, the error is logged and null is returned, so callers receive
            // null rather than an exception.
            dsSORLogBook = Reports.GetSORLogBook(objUser.UserInfo.OCTransactionDBConString, objUser.UserCode);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("SmartOrderLog.aspx", "BindSORLogBook", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return dsSORLogBook;
    }

    /// <summary>
    /// Calls the BindReportGrid() to bind the data and display the grid.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        FTReportGridUC1.BindReportGrid(BindSORLogBook());
    }
}
