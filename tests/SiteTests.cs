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
    public class SiteTests
    {
        private static readonly string Upload = AppDomain.CurrentDomain.BaseDirectory + "../../../../src/App_Data/Upload/";
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8080/Affiche/") };
        private string _page;

        public SiteTests()
        {
            Sql("DELETE FROM AFFICHE; DELETE FROM ACCESSORYINFO");
        }

        private static object Sql(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=/run/mysqld/mysqld.sock;Protocol=Unix;Database=affiche;User ID=affiche;Password=affiche"))
            {
                connection.Open();
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }

        private static void Add(string id, string name, string date, string security = "公开", int state = 1, int isRound = 1, string userId = "lisi")
        {
            Sql($"INSERT INTO AFFICHE VALUES ('{id}','{name}','org2','财务处','{userId}','李四','{date}','内容{id}','词{id}','{security}',{state},{isRound})");
        }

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
                Dictionary<string, string> values = Regex.Matches(_page, "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                for (int i = 0; i < fields.Length; i += 2)
                    values[fields[i]] = fields[i + 1];
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> field in values)
                {
                    if (field.Key == "file")
                        form.Add(new StringContent(field.Value), field.Key, "note.txt");
                    else
                        form.Add(new StringContent(field.Value), field.Key);
                }
                response = _client.PostAsync(url, form).Result;
            }
            if (response.Content.Headers.ContentType?.MediaType == "text/html")
                _page = response.Content.ReadAsStringAsync().Result;
            return response;
        }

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
            Add("a1", "旧", "2026-01-01");
            Add("a2", "新", "2026-02-01", "");
            Add("a3", "秘", "2026-03-01", "秘密");
            Add("a4", "稿", "2026-03-01", state: 0);
            Add("a5", "静", "2026-03-01", isRound: 0);
            Send("Default.aspx");
            Assert.Equal(new[] { "新", "旧" }, Names("new.gif' style='border:0px'/>([^&]*)&"));
        }
    }
}
