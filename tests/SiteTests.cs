// Tests of the jobs through the running site (start.sh), as a browser posts its forms, with the data put into MariaDB.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace Affiche.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor empties AFFICHE and
    /// ACCESSORYINFO before every test. The tests drive the site over HTTP and check the database
    /// and the upload folder directly.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// The test binaries sit four folders below the repository root, so this path reaches the
        /// site's upload folder, where Attach writes and where the tests check that files appear
        /// and vanish.
        /// </summary>
        private static readonly string Upload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/App_Data/Upload/");
        /// <summary>
        /// Redirects are not followed, so the tests can read Location headers and the non-OK status
        /// of a refused page.
        /// </summary>
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8080/Affiche/") };
        /// <summary>
        /// Holds the last HTML page received. Send takes its hidden fields for postbacks, and
        /// Target and Names search it; downloads and redirects leave it unchanged.
        /// </summary>
        private string _page;

        public SiteTests()
        {
            Sql("DELETE FROM AFFICHE; DELETE FROM ACCESSORYINFO");
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row, or null when there is none.
        /// MariaDB returns COUNT(*) as a long, hence the 1L and 0L expectations.
        /// </summary>
        private static object Sql(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=/run/mysqld/mysqld.sock;Protocol=Unix;Database=affiche;User ID=affiche;Password=affiche"))
            {
                connection.Open();
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// The values go by position in AFFICHE's column order and are pasted into the SQL text, so
        /// they must not contain quotes. The search test treats state 0 as a draft.
        /// </summary>
        private static void Add(string id, string name, string date, string security = "公开", int state = 1, int isRound = 1, string userId = "lisi")
        {
            Sql($"INSERT INTO AFFICHE VALUES ('{id}','{name}','org2','财务处','{userId}','李四','{date}','内容{id}','词{id}','{security}',{state},{isRound})");
        }

        /// <summary>
        /// The stored path points into the same folder as Upload, so the site finds the file when
        /// it downloads or deletes it.
        /// </summary>
        private static void Attach(string id, string citationId)
        {
            Directory.CreateDirectory(Upload);
            File.WriteAllText(Upload + id, "bytes of " + id);
            Sql($"INSERT INTO ACCESSORYINFO VALUES ('{id}','{citationId}','{id}.txt','~/App_Data/Upload/{id}')");
        }

        /// <summary>Gets the page, or posts its form back with the hidden fields and the given ones; a field named "file" posts a file note.txt.</summary>
        private HttpResponseMessage Send(string url, params string[] fields)
        {
            HttpResponseMessage response;
            if (fields.Length == 0)
                response = _client.GetAsync(url).Result;
            else
            {
                // Collects ASP.NET's hidden inputs, such as the view state, which are rendered
                // with type, name, id and value in that order, so a post needs an earlier Send of
                // the same page. The fields are name and value pairs that override these.
                Dictionary<string, string> values = Regex.Matches(_page, "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                for (int i = 0; i < fields.Length; i += 2)
                    values[fields[i]] = fields[i + 1];
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> field in values)
                {
                    // Giving the part a file name makes it an upload; an empty value uploads a
                    // file with no content, which FileUploads skips.
                    if (field.Key == "file")
                        form.Add(new StringContent(field.Value), field.Key, "note.txt");
                    else
                        form.Add(new StringContent(field.Value), field.Key);
                }
                response = _client.PostAsync(url, form).Result;
            }
            if (response.StatusCode == HttpStatusCode.OK && response.Content.Headers.ContentType?.MediaType == "text/html")
                _page = response.Content.ReadAsStringAsync().Result;
            return response;
        }

        /// <summary>
        /// Returns the full UniqueID whose last part is control, taken from the first matching
        /// __doPostBack link, or an empty string if there is none. The quote that must follow keeps
        /// LinkButton from matching LinkButton2.
        /// </summary>
        private string Target(string control)
        {
            return Regex.Match(_page, @"__doPostBack\(&#39;([\w$]*\$" + control + ")&#39;").Groups[1].Value;
        }

        private string[] Names(string pattern)
        {
            return Regex.Matches(_page, pattern).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void HomeListsPublishedRollingReadableAnnouncementsNewestFirst()
        {
            // Only a2, a1 and a7 are expected. a4 has state 0, a5 has isRound 0, and a3 and a6
            // carry levels the user is expected not to clear, while a blank level is readable.
            // They come newest first, with a7's name HTML-encoded.
            Add("a1", "旧", "2026-01-01");
            Add("a2", "新", "2026-02-01", "");
            Add("a3", "秘", "2026-03-01", "秘密");
            Add("a4", "稿", "2026-03-01", state: 0);
            Add("a5", "静", "2026-03-01", isRound: 0);
            Add("a6", "绝", "2026-03-01", "绝密");
            Add("a7", "<i>斜", "2025-01-01");
            Send("Default.aspx");
            Assert.Equal(new[] { "新", "旧", "&lt;i&gt;斜" }, Names("new.gif' style='border:0px'/>(.*?)&nbsp;"));
        }

        [Fact]
        public void PublishSavesOnceThenUpdatesWithItsAttachment()
        {
            Send("FrmAffiche.aspx");
            Assert.Contains("value=\"张三\"", _page);
            Assert.Contains("value=\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\"", _page);
            Assert.Contains("<option value=\"秘密\">", _page);
            // Posting with __EVENTTARGET set to the radio button acts as its automatic postback,
            // which is expected to clear the cbIsRound check box.
            Send("FrmAffiche.aspx?AfficheId=", "__EVENTTARGET", "rdbtnFalse", "State", "rdbtnFalse", "cbIsRound", "on");
            Assert.DoesNotContain("name=\"cbIsRound\" checked", _page);
            // An image button click is posted as its name with .x and .y. fields[5] is the title
            // and fields[17] the file content; both are changed below.
            string[] fields = { "txtUserName", "张三", "txtAfficheDT", "2026-12-01", "txtAfficheName", "通知", "ddlSecurity", "内部",
                "txtKeyword", "会议", "txtContent", "明天开会", "State", "rdbtnTrue", "cbIsRound", "on", "file", "hello", "ImageButton1.x", "1", "ImageButton1.y", "1" };
            Send("FrmAffiche.aspx?AfficheId=", fields);
            // The organisation name and the user id are not posted, so the page fills them itself.
            Assert.Equal("通知|办公室|zhangsan|会议|内部|1|1", Sql("SELECT CONCAT_WS('|',AFFICHENAME,ORGANNAME,USERID,KEYWORD,SECURITY,STATE,ISROUND) FROM AFFICHE"));
            Assert.Contains(">note.txt</a>", _page);
            fields[5] = "通知二";
            fields[17] = "";
            // Posting again to the same address updates the saved row instead of adding one, and
            // the empty file part adds no attachment.
            Send("FrmAffiche.aspx?AfficheId=", fields);
            Assert.Equal("通知二|1", Sql("SELECT CONCAT_WS('|',MAX(AFFICHENAME),COUNT(*)) FROM AFFICHE"));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM ACCESSORYINFO"));

            // The download response is not HTML, so _page stays the form and the delete link can
            // be found next.
            HttpResponseMessage download = Send("FrmAffiche.aspx?AfficheId=", "__EVENTTARGET", Target("lbtnFile"), "State", "rdbtnTrue");
            Assert.Equal("hello", download.Content.ReadAsStringAsync().Result);
            Assert.Equal("note.txt", download.Content.Headers.ContentDisposition.FileName);
            string stored = Upload + Sql("SELECT ACCESSORYID FROM ACCESSORYINFO");
            Assert.True(File.Exists(stored));
            Send("FrmAffiche.aspx?AfficheId=", "__EVENTTARGET", Target("lbtnDel"), "State", "rdbtnTrue");
            Assert.DoesNotContain("note.txt", _page);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM ACCESSORYINFO"));
            Assert.False(File.Exists(stored));

            // btnReturn is expected to start a blank form, so the next save inserts a second row.
            Send("FrmAffiche.aspx?AfficheId=", "btnReturn.x", "1", "btnReturn.y", "1", "State", "rdbtnTrue");
            Assert.Contains("name=\"txtAfficheName\" id", _page);
            Send("FrmAffiche.aspx?AfficheId=", fields);
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM AFFICHE"));
        }

        [Fact]
        public void EditFillsTheFormAndUpdatesTheAnnouncement()
        {
            Add("e1", "旧名", "2026-05-01", "内部", 0, 0);
            Add("e2", "密", "2026-05-01", "秘密");
            // A notice above the user's clearance must not open with status 200.
            Assert.NotEqual(HttpStatusCode.OK, Send("FrmAffiche.aspx?AfficheId=e2").StatusCode);
            Attach("f1", "e1");
            Send("FrmAffiche.aspx?AfficheId=e1");
            Assert.Contains("value=\"旧名\"", _page);
            Assert.Contains("value=\"李四\"", _page);
            Assert.Contains("value=\"2026-05-01\"", _page);
            Assert.Contains("<option selected=\"selected\" value=\"内部\">", _page);
            Assert.Contains("value=\"rdbtnFalse\" checked", _page);
            Assert.DoesNotContain("name=\"cbIsRound\" checked", _page);
            Assert.Contains(">f1.txt</a>", _page);
            Send("FrmAffiche.aspx?AfficheId=e1", "txtUserName", "李四", "txtAfficheDT", "2026-05-01", "txtAfficheName", "新名", "ddlSecurity", "秘密",
                "txtKeyword", "词", "txtContent", "改", "State", "rdbtnFalse", "ImageButton1.x", "1", "ImageButton1.y", "1");
            // With e2 excluded, a COUNT(*) of 1 shows that the post updated e1 instead of
            // inserting a row.
            Assert.Equal("新名|秘密|0|0|1", Sql("SELECT CONCAT_WS('|',AFFICHENAME,SECURITY,STATE,ISROUND,COUNT(*)) FROM AFFICHE WHERE AFFICHEID<>'e2'"));
        }

        [Fact]
        public void ExamineShowsTheAnnouncementAndDownloadsItsAttachment()
        {
            Add("v1", "查<i>看", "2026-04-01");
            Add("v2", "密", "2026-04-01", "秘密");
            Assert.NotEqual(HttpStatusCode.OK, Send("FrmAfficheExamine.aspx?Afficheid=v2").StatusCode);
            Attach("f2", "v1");
            Send("FrmAfficheExamine.aspx?Afficheid=v1");
            foreach (string text in new[] { ">2026-04-01<", ">查&lt;i&gt;看<", "内容v1</textarea>", ">词v1<", ">财务处<", ">李四<", ">f2.txt</a>" })
                Assert.Contains(text, _page);
            HttpResponseMessage download = Send("FrmAfficheExamine.aspx?Afficheid=v1", "__EVENTTARGET", Target("lbtnFile"));
            Assert.Equal("bytes of f2", download.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.OK, Send("FrmAfficheExamine.aspx").StatusCode);
            Assert.DoesNotContain("内容v1", _page);
        }

        [Fact]
        public void SearchListsPublishedAndOwnDraftsNewestFirstAndFilters()
        {
            Add("s1", "甲<i>", "2026-01-01");
            Add("s2", "乙", "2026-03-01", state: 0, userId: "zhangsan");
            Add("s3", "丙", "2026-02-01", state: 0);
            Add("s4", "丁", "2026-04-01", "秘密");
            Add("s5", "戊", "2026-02-01", "内部");
            // Captures the link text of each LinkButton postback that has an empty argument, one
            // per listed row.
            const string name = "LinkButton&#39;,&#39;&#39;\\)\">([^<]*)<";
            Send("FrmAfficheSearch.aspx");
            // s2 is the signed-in user's own draft and appears; s3 is another user's draft and s4
            // is above the clearance, so both are left out. The rest come newest first.
            Assert.Equal(new[] { "乙", "戊", "甲&lt;i&gt;" }, Names(name));
            // Both dates and the level must match, so only s5 remains; the end date is expected to
            // be inclusive, since s5 falls on it.
            Send("FrmAfficheSearch.aspx?RULEID=", "txtDtBegin", "2026-01-15", "txtDtEnd", "2026-02-01", "ddlSecurity", "内部", "btnSearch.x", "1", "btnSearch.y", "1");
            Assert.Equal(new[] { "戊" }, Names(name));
            // The keyword, title and user name are expected to match by substring: s1's keyword
            // contains "s1", and the posted name is part of its author's name.
            Send("FrmAfficheSearch.aspx?RULEID=", "txtDtBegin", "", "txtDtEnd", "", "ddlSecurity", "", "txtKeyword", "s1", "txtAffichename", "甲", "txtUseName", "李", "btnSearch.x", "1", "btnSearch.y", "1");
            Assert.Equal(new[] { "甲&lt;i&gt;" }, Names(name));

            for (int i = 10; i < 26; i++)
                Add("p" + i, "页" + i, "2025-12-" + i);
            Send("FrmAfficheSearch.aspx?RULEID=", "txtKeyword", "", "txtAffichename", "", "txtUseName", "", "btnSearch.x", "1", "btnSearch.y", "1");
            // __EVENTARGUMENT 2 picks page 2 through the pager's postback; the last assertion
            // expects no link to a third page.
            Send("FrmAfficheSearch.aspx?RULEID=", "__EVENTTARGET", "AspNetPager1", "__EVENTARGUMENT", "2");
            Assert.Equal(Enumerable.Range(10, 10).Reverse().Select(i => "页" + i), Names(name));
            Assert.DoesNotContain("'AspNetPager1','3'", _page);
        }

        [Fact]
        public void ListOpensEditsAndDeletesAnnouncements()
        {
            Add("d1", "删", "2026-06-01");
            Add("d2", "留", "2026-05-01");
            Attach("f3", "d1");
            Send("FrmAfficheSearch.aspx?RULEID=");
            // The first row is d1, the newest one. LinkButton redirects to view it, LinkButton2
            // redirects to edit it, and LinkButton3 deletes it along with its attachment row and
            // file.
            Assert.EndsWith("/FrmAfficheExamine.aspx?Afficheid=d1", Send("FrmAfficheSearch.aspx?RULEID=", "__EVENTTARGET", Target("LinkButton")).Headers.Location.ToString());
            Assert.EndsWith("/FrmAffiche.aspx?Afficheid=d1", Send("FrmAfficheSearch.aspx?RULEID=", "__EVENTTARGET", Target("LinkButton2")).Headers.Location.ToString());
            Send("FrmAfficheSearch.aspx?RULEID=", "__EVENTTARGET", Target("LinkButton3"));
            Assert.Equal("d2", Sql("SELECT GROUP_CONCAT(AFFICHEID) FROM AFFICHE"));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM ACCESSORYINFO"));
            Assert.False(File.Exists(Upload + "f3"));
            Assert.DoesNotContain(">删<", _page);
            // A non-empty RULEID is expected to list the rows without delete links.
            Send("FrmAfficheSearch.aspx?RULEID=a");
            Assert.Contains(">留<", _page);
            Assert.DoesNotContain("LinkButton3", _page);
        }
    }
}
