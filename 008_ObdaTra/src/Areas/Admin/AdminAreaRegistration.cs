using System.Web.Mvc;

namespace ObdaTra.Areas.Admin {
    /// <summary>
    /// The admin area registration
    /// </summary>
    public class AdminAreaRegistration : AreaRegistration {
        /// <summary>
        /// Gets the name of the area to register.
        /// </summary>
        /// <returns>The name of the area to register.</returns>
        public override string AreaName {
            // Must match the RouteArea("Admin") value used by the area's controllers, or their
            // views and links resolve against the wrong area.
            get {
                return "Admin";
            }
        }

        /// <summary>
        /// Registers an area in an ASP.NET MVC application using the specified area's context information.
        /// </summary>
        /// <param name="context">Encapsulates the information that is required in order to register the area.</param>
        public override void RegisterArea(AreaRegistrationContext context) {
        }
    }
}
