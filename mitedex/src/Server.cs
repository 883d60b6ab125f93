/*
 * Maps the currently selected server choice to the base address that requests use. SelectedServer
 * is a shared static setting, so setting it once changes Connection for every later caller.
 */
namespace mitedex
{
    public static class Server
    {
        private const string productionserver = "https://www.vendor.example/Disciplinary/";
        private const string neasaserver = "https://www.vendor.example/Tenant/Disciplinary/";
        private const string localserver = "http://localhost/Disciplinary/";
        private const string developmentserver = "http://192.168.1.120/Disciplinary/";
        /// <summary>
        /// Starts as None, so Connection gives an empty string until a server is chosen.
        /// </summary>
        private static BeltaroServer selectedServer = BeltaroServer.None;

        public static BeltaroServer SelectedServer { get { return selectedServer; } set { selectedServer = value; } }
        public static string Connection
        {
            get
            {
                string connection = "";
                // Each enum value maps to one constant: BeltaroServer.BeltaroServer gives
                // productionserver and FentelioServer gives neasaserver, while None and any
                // unlisted value leave the empty string.
                switch (selectedServer)
                {
                    case(BeltaroServer.DevelopmentServer):
                        connection =  developmentserver;
                        break;
 
                    case(BeltaroServer.LocalServer):
                        connection = localserver;
                        break;                  

                    case(BeltaroServer.BeltaroServer):
                        connection =  productionserver;
                        break;                  

                    case(BeltaroServer.FentelioServer):
                        connection =  neasaserver;
                        break;
                    
                    case(BeltaroServer.None):
                        break;
                    
                }
                return connection;
            }
        }
    }
}
