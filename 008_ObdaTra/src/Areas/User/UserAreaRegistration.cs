using System.Web.Mvc;

namespace ObdaTra.Areas.User
{
    /// <summary>
    /// User Area
    /// </summary>
    public class UserAreaRegistration : AreaRegistration 
    {
        /// <summary>
        /// Name of the Area
        /// </summary>
        public override string AreaName => "User";

        /// <summary>
        /// Register's all the routes related to the Area
        /// </summary>
        /// <param name="context"></param>
        public override void RegisterArea(AreaRegistrationContext context) {
        }
    }
}
