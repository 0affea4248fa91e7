using System;

namespace Static
{
    /// <summary>
    /// Addresses of the game service calls. Each is a path on BaseURL, which points at this
    /// machine unless the environment variable GAME_SERVICE_URL names another address. Paths with
    /// {0} are formatted by the caller.
    /// </summary>
    public static class Static_ServiceVariable
    {
        public static string BaseURL { get; set; } = WithSlash(Environment.GetEnvironmentVariable("GAME_SERVICE_URL") ?? "http://127.0.0.1:5080/");

        static string WithSlash(string url)
        {
            return url.EndsWith("/") ? url : url + "/";
        }

        // {0}: the running AppVersionID.
        public static string ServiceURL_UpdateCheck => BaseURL + "api/app/updatecheck/{0}";
        public static string ServiceURL_SettKeyValList => BaseURL + "api/settings/common";
        public static string ServiceURL_RetailerLogin => BaseURL + "api/retailer/login";
        // {0}: the running AppVersionID.
        public static string ServiceURL_RetailerVersionIDUpdate => BaseURL + "api/retailer/version/{0}";
        public static string ServiceURL_RetailerLogout => BaseURL + "api/retailer/logout";
        public static string ServiceURL_RetailerGameList => BaseURL + "api/retailer/games";
        // {0}: True on the scene's first load.
        public static string ServiceURL_GetGameDetails => BaseURL + "api/game/details/{0}";
        public static string ServiceURL_TicketPost => BaseURL + "api/ticket/post";
        public static string ServiceURL_TicketPostAdvance => BaseURL + "api/ticket/postadvance";
        public static string ServiceURL_ManualSpin => BaseURL + "api/ticket/manualspin";
        // {0}: the retailer's ShowJackpot (True/False).
        public static string ServiceURL_GetPreResult => BaseURL + "api/result/pre/{0}";
        public static string ServiceURL_GetResult => BaseURL + "api/result/current";
        // {0}: the day, yyyy-MM-dd.
        public static string ServiceURL_ResultList => BaseURL + "api/result/list/{0}";
        public static string ServiceURL_TicketList => BaseURL + "api/ticket/list";
        // {0}: the ticket id.
        public static string ServiceURL_TicketDetails => BaseURL + "api/ticket/details/{0}";
        public static string ServiceURL_TicketClaim => BaseURL + "api/ticket/claim/{0}";
        public static string ServiceURL_TicketCancel => BaseURL + "api/ticket/cancel/{0}";
        public static string ServiceURL_AdvanceDrawList => BaseURL + "api/game/advance";
        // {0}, {1}: the first and the last day, yyyy-MM-dd.
        public static string ServiceURL_RetailerSaleReport => BaseURL + "api/retailer/salereport/{0}/{1}";

        // Seconds.
        public const int ServiceRequestTimeout = 30;
        public const string ServiceRequestContentHeader = "Content-Type";
        public const string ServiceRequestContentType = "application/json";
        // Identifies this client to the service; sent in every request body.
        public const string AccessCode = "RT-CLIENT-01";
        // Public key (hex) an HTTPS service certificate must carry; none is pinned, so no
        // certificate is accepted (the local service is plain HTTP).
        public const string CetfiticatePublicKey = "";
    }
}
