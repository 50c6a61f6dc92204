/*
 * Describes one billing plan for display, using strings even for the price. It also carries a
 * featured flag and an allowed-and-text entry for each of five features, such as pages and sending
 * faxes.
 */
using System.ComponentModel.DataAnnotations;

namespace ObdaTra.Areas.User.Models.Billing
{
    public class PricePlan {
        public string PlanId { get; set; }
        public string Name { get; set; }

        public string Symbol { get; set; }
        public string Price { get; set; }
        public string Description { get; set; }
        public string Cycle { get; set; }

        public string Title { get; set; }
        public bool IsFeatured { get; set; }

        public PlanPermissions Pages { get; set; }
        public PlanPermissions SendFaxes { get; set; }
        public PlanPermissions AddressBook { get; set; }
        public PlanPermissions DigitalSignature { get; set; }
        public PlanPermissions SaveDocument { get; set; }
    }
}
