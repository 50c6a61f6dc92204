/*
 * Groups the monthly and annually billed price plans for display, plus a Modal flag the view can
 * read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ObdaTra.Areas.User.Models.Billing
{
    public class Model { 
        public IEnumerable<PricePlan> Monthly { get; set; }
        public IEnumerable<PricePlan> Annually { get; set; }

        public bool Modal { get; set; }
    }
}
