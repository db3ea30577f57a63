// Stand-in for the larger site's sign-in, which is not here: it signs each new session in as the user
// that Web.config's appSettings name (Userid, UserName, OrgId, OrgShortName and Clearance, a security level).
using System.Configuration;
using System.Web;
using System.Web.SessionState;

namespace SignIn
{
    public class SignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.PostAcquireRequestState += (sender, e) =>
            {
                HttpSessionState session = application.Context.Session;
                if (session != null && session["Userid"] == null)
                    foreach (string key in new[] { "Userid", "UserName", "OrgId", "OrgShortName", "Clearance" })
                        session[key] = ConfigurationManager.AppSettings[key];
            };
        }

        public void Dispose() { }
    }
}
