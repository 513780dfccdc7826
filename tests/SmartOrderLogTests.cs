/*
 * Seeds sor_log rows for two user codes, then drives the smart order log report over HTTP the way
 * a browser would, covering the first view, paging, refresh, Excel export and the signed-out error
 * path. Each test signs in through the stub with its own cookie-holding client, so session state
 * is never shared between tests. PostBack replays the hidden fields of the last page shown. Rows
 * counts data rows by their title attribute, so header and pager rows are left out.
 */
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

// Drives the site that start.sh runs, over HTTP as a browser would, against its PostgreSQL database.
public class SmartOrderLogTests
{
    const string Site = "http://127.0.0.1:8080/";
    const string Report = Site + "Reports/SmartOrderLog.aspx";
    const string RowTag = "<tr title=\"Click here to view combined depth\"";

    // TESTA has 25 rows (NSEToken 1001 to 1025, Sell on odd tokens), more than one page; TESTB has 3 (2001 to 2003).
    static SmartOrderLogTests()
    {
        // The delete runs first so that the seed can be repeated on every run; each TESTA depth
        // string embeds i, so for i = 1 the depth is 'NSE,101.50,1;BSE,101.55,150' and every row
        // can be told apart.
        Sql(@"DELETE FROM sor_log WHERE ""UserCode"" IN ('TESTA', 'TESTB');
            INSERT INTO sor_log (""UserCode"", ""NSEToken"", ""NSE Order Qty"", ""BuySell"", ""Order Quantity"", ""SOR Log Depth"")
            SELECT 'TESTA', 1000 + i, i, CASE WHEN i % 2 = 0 THEN 'Buy' ELSE 'Sell' END, i, 'NSE,101.50,' || i || ';BSE,101.55,150'
            FROM generate_series(1, 25) i;
            INSERT INTO sor_log (""UserCode"", ""NSEToken"", ""BuySell"", ""SOR Log Depth"")
            SELECT 'TESTB', 2000 + i, 'Buy', 'NSE,99.00,1' FROM generate_series(1, 3) i;");
    }

    static void Sql(string sql)
    {
        using var con = new NpgsqlConnection("Host=127.0.0.1;Database=smartorderlog;Username=smartorderlog;Password=smartorderlog");
        con.Open();
        new NpgsqlCommand(sql, con).ExecuteNonQuery();
    }

    static (HttpClient, string) SignIn(string userCode)
    {
        var client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        var signIn = client.PostAsync(Site + "stubs/Login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["UserCode"] = userCode })).Result;
        // Sign-in has to end on the report, so the URI of the last request after redirects is
        // checked, and that response body is returned for later postbacks.
        Assert.Equal(Report, signIn.RequestMessage!.RequestUri!.ToString());
        return (client, signIn.Content.ReadAsStringAsync().Result);
    }

    // Posts the report back as its form does, with the hidden fields of the page last shown and the given fields.
    static HttpResponseMessage PostBack(HttpClient client, string page, params string[] fields)
    {
        // The pattern expects name, then id, then value on each hidden input; the values are
        // HTML-decoded so that the view state is posted back just as the server wrote it.
        var form = Regex.Matches(page, "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // The extra fields come in name, value pairs and override any hidden field with the same
        // name.
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        var response = client.PostAsync(Report, new FormUrlEncodedContent(form)).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return response;
    }

    static int Rows(string page) => Regex.Matches(page, RowTag).Count;

    [Fact]
    public void ViewShowsOnlyTheUsersRowsAlignedWithTheDepthHiddenForTheClick()
    {
        var (_, page) = SignIn("TESTA");
        // Only the first page of TESTA's 25 rows is shown; token 1001 carries an NSE order
        // quantity of 1.
        Assert.Equal(10, Rows(page));
        Assert.Contains("<td align=\"right\">1001</td><td align=\"right\">1</td>", page);
        Assert.DoesNotContain(">2001<", page);
        Assert.Contains("<th scope=\"col\" style=\"display:none;\">SOR Log Depth</th>", page);
        Assert.Contains("<td style=\"display:none;\">NSE,101.50,1;BSE,101.55,150</td>", page);
        // Token 1001 is odd, so its row passes 'Sell' along with its own depth string; the next
        // check expects 'Buy' for 1002.
        Assert.Contains(RowTag + " onclick=\"javascript:ParseandFillTable(&#39;NSE,101.50,1;BSE,101.55,150&#39;,&#39;Sell&#39;)\" style=\"cursor:pointer;\">", page);
        Assert.Contains("ParseandFillTable(&#39;NSE,101.50,2;BSE,101.55,150&#39;,&#39;Buy&#39;)", page);
    }

    [Fact]
    public void PageChangeShowsTheNextPage()
    {
        var (client, page) = SignIn("TESTA");
        // The argument "Page$2" asks for the second page, so tokens 1011 to 1020 are expected.
        page = PostBack(client, page, "__EVENTTARGET", "FTReportGridUC1$reportGrid", "__EVENTARGUMENT", "Page$2").Content.ReadAsStringAsync().Result;
        Assert.Equal(10, Rows(page));
        Assert.Contains(">1011<", page);
        Assert.DoesNotContain(">1010<", page);
    }

    [Fact]
    public void RefreshShowsARowAddedAfterTheFirstLoad()
    {
        var (client, page) = SignIn("TESTB");
        Assert.Equal(3, Rows(page));
        // The row is added after the first load, so it only appears if the refresh queries the
        // database again; it is deleted before the asserts run, so a failing check does not leave
        // it behind.
        Sql(@"INSERT INTO sor_log (""UserCode"", ""NSEToken"", ""BuySell"", ""SOR Log Depth"") VALUES ('TESTB', 2999, 'Sell', '')");
        page = PostBack(client, page, "btnRefresh", "Refresh").Content.ReadAsStringAsync().Result;
        Sql(@"DELETE FROM sor_log WHERE ""NSEToken"" = 2999");
        Assert.Equal(4, Rows(page));
        Assert.Contains(">2999<", page);
    }

    [Fact]
    public void ExportSendsEveryRowWithABorderAndWithoutTheDepth()
    {
        var (client, page) = SignIn("TESTA");
        // An image button click is posted as its .x and .y coordinates.
        var export = PostBack(client, page, "FTReportGridUC1$btnExport.x", "1", "FTReportGridUC1$btnExport.y", "1");
        Assert.Equal("attachment; filename=SmartOrderLog.xls", export.Content.Headers.GetValues("Content-Disposition").Single());
        string xls = export.Content.ReadAsStringAsync().Result;
        // The export is bound without paging, so all 25 rows are present.
        Assert.Equal(25, Rows(xls));
        Assert.Contains(">1025<", xls);
        Assert.Contains("border-width:1px", xls);
        Assert.DoesNotContain("SOR Log Depth", xls);
        Assert.DoesNotContain(">NSE,101.50", xls);
        Assert.DoesNotContain("<form", xls);
    }

    [Fact]
    public void NotSignedInShowsAnEmptyGridAndLogsTheError()
    {
        // ErrorLog only appends, so counting the lines first lets the check below read only the
        // entries written by this request.
        string log = Path.Combine(AppContext.BaseDirectory, "../../../../App_Data/ErrorLog.txt");
        int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
        var response = new HttpClient().GetAsync(Report).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        string page = response.Content.ReadAsStringAsync().Result;
        Assert.Contains("id=\"btnRefresh\"", page);
        Assert.Equal(0, Rows(page));
        // Each log line holds the tab-separated page and method, which identifies the failed bind.
        Assert.Contains(File.ReadAllLines(log).Skip(before), l => l.Contains("\tSmartOrderLog.aspx\tBindSORLogBook\t"));
    }
}
