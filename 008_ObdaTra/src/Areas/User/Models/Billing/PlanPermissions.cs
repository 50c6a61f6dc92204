/*
 * Pairs whether a plan feature is allowed with the text shown for it.
 */
namespace ObdaTra.Areas.User.Models.Billing
{
    public class PlanPermissions {
        public bool Allow { get; set; }
        public string Text { get; set; }
    }
}
