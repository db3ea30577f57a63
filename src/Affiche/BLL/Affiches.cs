/*
 * Builds parameterized SELECT and DELETE commands against the notice table through
 * DbCommandBuilderFactory and runs them on the one DatabaseFacade each instance holds, returning
 * results as DataTables. Each page creates its own instance. Every method turns any failure into
 * an ApplicationException. The search and delete methods first write the exception to the logger
 * and keep it as the inner exception, while the two lookups only append its message to their own
 * text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SmartFrame.Common.Log;
using SmartFrame.DAL;
namespace Affiche.BLL
{
    public class Affiches
    {
        private SmartFrame.DAL.DatabaseFacade _facade = new SmartFrame.DAL.DatabaseFacade();
        private ILogger _logger = LoggerFactory.GetInstance();

        /// <summary>
        /// Returns just the four listed columns of notices whose STATE and ISROUND are both 1; the
        /// home page needs SECURITY for its access check and AFFICHEDT for sorting.
        /// </summary>
        public DataTable GetAfficheByStateAndIsRound()
        {
            List<SmartDbParameter> conditionParameterList = new List<SmartDbParameter>();
            conditionParameterList.Add(new SmartDbParameter("STATE", System.Data.DbType.Int32, 1));
            conditionParameterList.Add(new SmartDbParameter("ISROUND", System.Data.DbType.Int32, 1));
            List<string> columns = new List<string>();
            columns.Add("AFFICHEID");
            columns.Add("AFFICHENAME");
            columns.Add("AFFICHEDT");
            columns.Add("SECURITY");
            try
            {
                IDbCommandBuilder dbCommandBuilder = DbCommandBuilderFactory.GetSelectDbCommandBuilder(columns, "Affiche", conditionParameterList);
                return _facade.GetDataTable(dbCommandBuilder, "Affiche");
            }
            catch (Exception e)
            {
                throw new ApplicationException("获取公告信息时出现异常。" + e.Message);
            }
        }
        /// <summary>
        /// The null column list is used here because the view and edit pages read Content, Keyword,
        /// OrganName and UserName from the result. Callers index Rows[0], so they expect the id to
        /// match a row.
        /// </summary>
        public DataTable GetAfficheByAfficheId(string afficheId)
        {
            List<SmartDbParameter> conditionParameterList = new List<SmartDbParameter>();
            conditionParameterList.Add(new SmartDbParameter("AFFICHEID", System.Data.DbType.String, afficheId));
            try
            {
                IDbCommandBuilder dbCommandBuilder = DbCommandBuilderFactory.GetSelectDbCommandBuilder(null, "AFFICHE", conditionParameterList);
                return _facade.GetDataTable(dbCommandBuilder, "AFFICHE");
            }
            catch (Exception e)
            {
                throw new ApplicationException("获取公告信息时出现异常。" + e.Message);
            }
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataTable GetAfficheBySearch(DateTime? dtBegin, DateTime? dtEnd, string affichename,string keyWord,string userName,string security)
        {
            try
            {
                List<SmartDbParameter> listCondition = new List<SmartDbParameter>();
                // Each filter is added only when its input is given; with every input null or
                // empty, only the fixed condition further down remains.
                if (dtBegin.HasValue)
                {
                    // The two date bounds name AFFICHEDT as the column apart from their parameter
                    // names, so the same column can take both a GreaterEqual and a LessEqual
                    // condition at once.
                    listCondition.Add(new SmartDbParameter("dtBegin", "AFFICHEDT", System.Data.DbType.Date, dtBegin, CompareType.GreaterEqual));
                }
                if (dtEnd.HasValue)
                {
                    listCondition.Add(new SmartDbParameter("dtEnd", "AFFICHEDT", System.Data.DbType.Date, dtEnd, CompareType.LessEqual));
                }
                if (!string.IsNullOrEmpty(affichename))
                {
                    listCondition.Add(new SmartDbParameter("Affichename", System.Data.DbType.String, affichename, CompareType.FuzzyMatch));
                }
                if (!string.IsNullOrEmpty(keyWord))
                {
                    listCondition.Add(new SmartDbParameter("keyWord", System.Data.DbType.String, keyWord, CompareType.FuzzyMatch));
                }
                if (!string.IsNullOrEmpty(userName))
                {
                    listCondition.Add(new SmartDbParameter("userName", System.Data.DbType.String, userName, CompareType.FuzzyMatch));
                }
                // The search page's blank dropdown item arrives here as an empty string, which
                // leaves security unfiltered.
                if (!string.IsNullOrEmpty(security))
                {
                    listCondition.Add(new SmartDbParameter("security", System.Data.DbType.StringFixedLength, security));
                }
                listCondition.Add(new SmartDbParameter("1", System.Data.DbType.String,"1" ));
                IDbCommandBuilder dbCommandBuilder = DbCommandBuilderFactory.GetSelectDbCommandBuilder(null, "AFFICHE", listCondition);
                return _facade.GetDataTable(dbCommandBuilder, "AFFICHE");
            }
            catch (Exception e)
            {
                _logger.WriteException(e);
                throw new ApplicationException("在获取规章制度信息时出现异常！", e);
            }
        }

        /// <summary>
        /// Removes only the notice rows matching the id; the search page deletes the notice's
        /// attachments separately, right after this call.
        /// </summary>
        public void DelCurrentRow(string afficheId)
        {
            try
            {
                List<SmartDbParameter> conditionParameterList = new List<SmartDbParameter>();
                conditionParameterList.Add(new SmartDbParameter("afficheId", System.Data.DbType.String, afficheId));
                IDbCommandBuilder dbCommandBuilder = DbCommandBuilderFactory.GetDeleteDbCommandBuilder("AFFICHE", conditionParameterList);
                _facade.ExecuteNonQuery(dbCommandBuilder);
            }
            catch (Exception e)
            {
                _logger.WriteException(e);
                throw new ApplicationException("在获取部门信息时出现异常！", e);
            }
        }

    }
}
