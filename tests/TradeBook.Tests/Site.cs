/*
 * Gives the tests access to the served site, its Postgres databases and its App_Data logs. Tests
 * seed a user's assigned columns and trades straight into the databases, sign in with a
 * cookie-keeping HttpClient, fetch pages or post image-button clicks, and read the grid back from
 * the HTML. Log checks take a file's Length before an action and its Tail after it. The assembly
 * attribute runs the tests one at a time, because they share these databases and files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TradeBook.Tests
{
    /// <summary>
    /// The served site (test.sh serves it at TRADEBOOK_URL), its databases and its log files.
    /// </summary>
    public static class Site
    {
        /// <summary>
        /// Defaults to port 8080 on the loopback address when TRADEBOOK_URL is unset.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("TRADEBOOK_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string Root = FindRoot();
        /// <summary>
        /// The file that ErrorLog.WriteLog appends to under the site root.
        /// </summary>
        public static string ErrorLogPath { get { return Path.Combine(Root, "App_Data", "ErrorLog.txt"); } }
        public static string SmtpLogPath { get { return Path.Combine(Root, "App_Data", "smtp.log"); } }

        public static string ConnectionString(string strName)
        {
            // Web.config is read on each call; First throws InvalidOperationException when no add
            // element carries that name.
            return XDocument.Load(Path.Combine(Root, "Web.config")).Descendants("add")
                .First(x => (string)x.Attribute("name") == strName).Attribute("connectionString").Value;
        }

        /// <summary>
        /// Gives the user the assigned columns (none where null) and the trades in place of any
        /// before; a trade is the values of the columns that TradeColumns names.
        /// </summary>
        public static void SeedUser(string strUserCode, string strAssignedColumns, params object[][] arrTrades)
        {
            // Deleting first makes each seed replace the user's rows, so a theory can reseed the
            // same user for every case.
            Execute("OCProfileDBConString", "DELETE FROM user_assigned_columns WHERE user_code = @u", strUserCode);
            // With null the user has no row, and GetTradeBook's third table then has no row
            // either.
            if (strAssignedColumns != null)
            {
                Execute("OCProfileDBConString", "INSERT INTO user_assigned_columns VALUES (@u, @p0)", strUserCode, strAssignedColumns);
            }
            Execute("OCTransactionDBConString", "DELETE FROM trades WHERE user_code = @u", strUserCode);
            foreach (object[] arrValues in arrTrades)
            {
                // An object[] passed to Execute's params is used as the array itself, so its
                // values bind as @p0 to @p18, one for each of the nineteen columns in TradeColumns
                // order.
                Execute("OCTransactionDBConString", "INSERT INTO trades (user_code, " + TradeColumns + ") VALUES (@u, "
                    + string.Join(", ", arrValues.Select((v, i) => "@p" + i)) + ")", strUserCode, arrValues);
            }
        }

        public const string TradeColumns = "segment_id, token, exch_order_no, gw_order_no, trade_no, symbol, scrip_group, series, expiry, strike, option_type, buy_sell, product, order_type, quantity, price, trade_time, po_code, sor_order_no";

        private static void Execute(string strConnection, string strSql, string strUserCode, params object[] arrValues)
        {
            using (NpgsqlConnection objConnection = new NpgsqlConnection(ConnectionString(strConnection)))
            using (NpgsqlCommand objCommand = new NpgsqlCommand(strSql, objConnection))
            {
                objConnection.Open();
                objCommand.Parameters.AddWithValue("u", strUserCode);
                for (int i = 0; i < arrValues.Length; i++)
                {
                    objCommand.Parameters.AddWithValue("p" + i, arrValues[i]);
                }
                objCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A browser session signed in through the sign-in stand-in.
        /// </summary>
        public static HttpClient SignIn(string strUserCode, string strManagerVersion, string strUserAgent = "Mozilla/5.0 (X11; Linux x86_64)")
        {
            // The cookie container keeps the session cookie, so later requests on this client
            // share the session that sign-in set up.
            HttpClient objClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Url) };
            objClient.DefaultRequestHeaders.UserAgent.ParseAdd(strUserAgent);
            Get(objClient, "stubs/SignIn.aspx?UserCode=" + strUserCode + "&ManagerVersion=" + Uri.EscapeDataString(strManagerVersion));
            return objClient;
        }

        public static string Get(HttpClient objClient, string strPath)
        {
            HttpResponseMessage objResponse = objClient.GetAsync(strPath).Result;
            Assert.Equal(HttpStatusCode.OK, objResponse.StatusCode);
            return objResponse.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Opens the page and clicks the image button as a browser does, with the given fields.
        /// </summary>
        public static HttpResponseMessage Click(HttpClient objClient, string strPath, string strButton, Dictionary<string, string> dictFields = null)
        {
            // Collects the hidden fields, such as the view state, and decodes their HTML-encoded
            // values. An input matches only when it writes type before name and value after them.
            Dictionary<string, string> dictForm = Regex.Matches(Get(objClient, strPath), "<input type=\"hidden\" name=\"([^\"]+)\"[^>]* value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // A browser posts an image button's click as the button name with .x and .y
            // coordinates, which is how ASP.NET finds the clicked button.
            dictForm[strButton + ".x"] = "3";
            dictForm[strButton + ".y"] = "3";
            foreach (KeyValuePair<string, string> kvField in dictFields ?? new Dictionary<string, string>())
            {
                dictForm[kvField.Key] = kvField.Value;
            }
            string strBody = string.Join("&", dictForm.Select(kv => WebUtility.UrlEncode(kv.Key) + "=" + WebUtility.UrlEncode(kv.Value)));
            return objClient.PostAsync(strPath, new StringContent(strBody, Encoding.ASCII, "application/x-www-form-urlencoded")).Result;
        }

        /// <summary>
        /// The grid's rows, header first, each a list of cells (attributes, text).
        /// </summary>
        public static List<List<Tuple<string, string>>> Grid(string strHtml)
        {
            // Matches the rows of every table in the HTML, lazily and across lines; each th or td
            // yields its attribute text and inner HTML.
            return Regex.Matches(strHtml, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(r => Regex.Matches(r.Groups[1].Value, "<t[hd]([^>]*)>(.*?)</t[hd]>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => Tuple.Create(c.Groups[1].Value, c.Groups[2].Value)).ToList())
                .ToList();
        }

        /// <summary>
        /// What a file has gained since it was that long.
        /// </summary>
        public static string Tail(string strPath, long lngFrom)
        {
            if (!File.Exists(strPath))
            {
                // A missing file has gained nothing, matching Length's 0.
                return "";
            }
            // FileShare.ReadWrite lets the file be read while the site may still have it open for
            // writing.
            using (FileStream objStream = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                objStream.Seek(lngFrom, SeekOrigin.Begin);
                return new StreamReader(objStream).ReadToEnd();
            }
        }

        public static long Length(string strPath)
        {
            return File.Exists(strPath) ? new FileInfo(strPath).Length : 0;
        }

        private static string FindRoot()
        {
            string strDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(strDir, "Web.config")))
            {
                // BaseDirectory ends in a separator, and GetDirectoryName("/a/bin/") gives
                // "/a/bin", so trimming is what moves the walk up to "/a".
                strDir = Path.GetDirectoryName(strDir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return strDir;
        }
    }
}
