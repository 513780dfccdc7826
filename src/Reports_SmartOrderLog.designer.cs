public partial class Reports_SmartOrderLog
{
    /// <summary>
    /// The report grid, declared in Reports/SmartOrderLog.aspx.
    /// </summary>
    protected global::FTReportGridUC FTReportGridUC1;
}
