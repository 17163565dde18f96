using System.Collections.Generic;
using Newtonsoft.Json;

namespace Secretary_Info.Models
{
    /// <summary>
    /// The web service's reply to a login or an update: error is true when it refused.
    /// </summary>
    public class rmsg
    {
        [JsonProperty("error")]
        public bool error { get; set; }
    }

    public class comitteL
    {
        [JsonProperty("comitte")]
        public List<comitte> comitte { get; set; }
    }

    public class comitte
    {
        [JsonProperty("sl_id")]
        public string sl_id { get; set; }

        [JsonProperty("name_service_id")]
        public string name_service_id { get; set; }

        [JsonProperty("designation_with_posting")]
        public string designation_with_posting { get; set; }

        [JsonProperty("curret_post")]
        public string curret_post { get; set; }
    }

    public class ruleL
    {
        [JsonProperty("rule")]
        public List<rule> rule { get; set; }
    }

    public class rule
    {
        [JsonProperty("details")]
        public string details { get; set; }
    }

    /// <summary>
    /// A request that names one record: {"id":…}.
    /// </summary>
    public class IdRequest<T>
    {
        public IdRequest(T id)
        {
            this.id = id;
        }

        public T id { get; set; }
    }

    /// <summary>
    /// A request that sets one value of one record: {"id":…,"value":…}.
    /// </summary>
    public class IdValueRequest<T1, T2>
    {
        public IdValueRequest(T1 id, T2 value)
        {
            this.id = id;
            this.value = value;
        }

        public T1 id { get; set; }

        public T2 value { get; set; }
    }

    public class Item
    {
        public string Text { get; set; }

        public string Description { get; set; }
    }
}
