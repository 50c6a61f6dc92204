/*
 * Carries a listing request's paging, filter and sort settings in nested Request and Sort classes.
 * Filter defaults to an empty string rather than null, and sort holds one field and direction per
 * column.
 */
using System.Collections.Generic;

namespace ObdaTra.Areas.User.Models
{
    /// <summary>  Listing Models </summary>
    public class PaginationModel
    {
        public class Request
        {
            public string filter { get; set; } = "";
            public int take { get; set; }
            public int skip { get; set; }
            public int page { get; set; }
            public List<Sort> sort { get; set; }
        }

        public class Sort
        {
            public string field { get; set; }
            public string dir { get; set; }
        }
    }
}
