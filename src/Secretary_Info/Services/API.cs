namespace Secretary_Info.Services
{
    public static class API
    {
        /// <summary>
        /// The address of the association's web service; every page appends the script's name.
        /// </summary>
        public static string BaseUrl { get; set; } = "http://localhost:5080/";
    }
}
