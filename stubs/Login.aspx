<%-- Stand-in for the product's sign-in service, which is not rebuilt here: it signs in the user code that is
     given, with no password, putting a User into the session where FT.SessionManager reads it, and goes on
     to the Smart Order Log. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.Form["UserCode"] == null) return;
        Session[FT.SessionManager.LoggedinUserKey] = new FT.User
        {
            UserCode = Request.Form["UserCode"],
            UserInfo = new FT.UserInfo { OCTransactionDBConString = System.Configuration.ConfigurationManager.ConnectionStrings["OCTransactionDB"].ConnectionString }
        };
        Response.Redirect("~/Reports/SmartOrderLog.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in (stand-in)</title></head>
<body>
    <form method="post"><label>User code <input name="UserCode" /></label> <input type="submit" value="Sign in" /></form>
</body>
</html>
