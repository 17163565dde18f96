using Xamarin.Forms;
using Newtonsoft.Json;

namespace Secretary_Info.Models
{
    public partial class userinfo
    {
        /// <summary>
        /// Holds the signed-in member as read back from the "usr" app property; the side menu reads
        /// only the first element.
        /// </summary>
        [JsonProperty("user")]
        public User[] user { get; set; }
    }

    public partial class User
    {
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("mobile")]
        public string mobile { get; set; }

        [JsonProperty("role")]
        public string role { get; set; }

        /// <summary>
        /// Assigned directly as the profile photo's image source, so it is expected to be a path or
        /// address.
        /// </summary>
        [JsonProperty("profile")]
        public string profile { get; set; }

        [JsonProperty("welfare_fund")]
        public string welfare_fund { get; set; }

        [JsonProperty("address")]
        public string address { get; set; }
    }
}
