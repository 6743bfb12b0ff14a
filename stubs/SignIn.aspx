<%-- Stand-in for the trading site's sign-in, which is not part of this project. No password:
     SignIn.aspx?UserCode=X&ManagerVersion=Y puts a User with the connection strings of Web.config
     into the session and goes on to the start page. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        FT.User objUser = new FT.User();
        objUser.UserCode = Request.QueryString["UserCode"];
        objUser.ManagerVersion = Request.QueryString["ManagerVersion"] ?? "";
        objUser.UserInfo = new FT.UserInfo();
        objUser.UserInfo.OCProfileDBConString = ConfigurationManager.ConnectionStrings["OCProfileDBConString"].ConnectionString;
        objUser.UserInfo.OCTransactionDBConString = ConfigurationManager.ConnectionStrings["OCTransactionDBConString"].ConnectionString;
        Session[FT.SessionManager.C_S_LOGGEDIN_USER] = objUser;
        Response.Redirect("~/Default.aspx");
    }
</script>
