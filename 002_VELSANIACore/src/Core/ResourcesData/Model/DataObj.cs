/*
 * Maps paging figures to and from JSON under lowercase names: the item count of this page, the
 * total item count, the current page number and the number of pages.
 */
using VELSANIA.Core.ResourcesData.Controller;
using Newtonsoft.Json;

namespace VELSANIA.Core.ResourcesData.Model
{
    public class PageData
    {
        [JsonProperty("count")]
        public int DataCount { get; set; }

        [JsonProperty("total")]
        public int TotalDataCount { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pagecount")]
        public int PageCount { get; set; }
    }
}
