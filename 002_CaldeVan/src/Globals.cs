namespace CaldeVan
{
    /// <summary>
    /// Base address every server command is posted to.
    /// </summary>
    public static class Globals
    {
        static string s_API = "https://app-desktop.lorlator.example/";



        public static string API
        {
            get
            {
                return s_API;
            }
        }
    }
}
