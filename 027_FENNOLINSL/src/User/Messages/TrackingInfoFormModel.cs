/*
 * Holds three pre-rendered HTML fragments, a label, a control display and a control action, for
 * tracking-info forms.
 */
namespace FENNOLIN.SL.User.Messages
{
    using System.Web;
    using System.Web.Mvc;

    public class TrackingInfoFormModel
    {

        public MvcHtmlString Label { get; set; }
        public MvcHtmlString ControlDisplay { get; set; }
        public MvcHtmlString ControlAction { get; set; }
    }
}
