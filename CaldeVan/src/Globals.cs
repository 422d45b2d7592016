namespace CaldeVan
{
    /// <summary>
    /// Base address every server command is posted to. The setting LORLATOR_API, read once,
    /// points it at another server.
    /// </summary>
    public static class Globals
    {
        static string s_API = System.Environment.GetEnvironmentVariable("LORLATOR_API") ?? "https://app-desktop.lorlator.example/";



        public static string API
        {
            get
            {
                return s_API;
            }
        }
    }
}
