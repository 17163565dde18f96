/*
 * Maps member records from JSON with Newtonsoft.Json. userinfo wraps a "user" array of users, and
 * each property is bound by JsonProperty to the key of the same name. MasterContentPage restores a
 * saved userinfo this way and reads the first entry's profile and name. The static user_list
 * belongs to the type rather than to any one instance, so all code reading it sees the same list.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Secretary_Info.Models
{
    public partial class userinfo
    {
        /// <summary>
        /// Maps the JSON "user" array. The menu page reads only index 0 of it.
        /// </summary>
        [JsonProperty("user")]
        public List<users> user { get; set; }

        /// <summary>
        /// Every member, filled by SplashPage from allUser.php; the directory and its search read it.
        /// </summary>
        public static List<users> user_list { get; set; }
    }

    public partial class users
    {
        /// <summary>
        /// This is the only integer field. A value that cannot convert to an int makes
        /// deserialization of the whole object fail.
        /// </summary>
        [JsonProperty("service_id")]
        public int service_id { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("mobile")]
        public string mobile { get; set; }

        [JsonProperty("role")]
        public string role { get; set; }

        [JsonProperty("profile")]
        public string profile { get; set; }

        [JsonProperty("welfare_fund")]
        public string welfare_fund { get; set; }

        [JsonProperty("address")]
        public string address { get; set; }

        [JsonProperty("designation")]
        public string designation { get; set; }

        [JsonProperty("post_name")]
        public string post_name { get; set; }

        [JsonProperty("paddress")]
        public string paddress { get; set; }

        /// <summary>
        /// Stored as received text. No date parsing happens here, which also applies to dow.
        /// </summary>
        [JsonProperty("dob")]
        public string dob { get; set; }

        [JsonProperty("sp_name")]
        public string sp_name { get; set; }

        [JsonProperty("child_name")]
        public string child_name { get; set; }

        [JsonProperty("dow")]
        public string dow { get; set; }

        [JsonProperty("blood_group")]
        public string blood_group { get; set; }

        [JsonProperty("mobile_number")]
        public string mobile_number { get; set; }

        [JsonProperty("family")]
        public string family { get; set; }
    }
}
