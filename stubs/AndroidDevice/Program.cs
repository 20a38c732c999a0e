// Stand-in for the phone: see TextDevice.cs. Start the portal first, then:
//   dotnet run --project stubs/AndroidDevice
// Settings (environment): PORTAL_URL (default http://127.0.0.1:5080), DOCUMENTS_URL (default
// PORTAL_URL/documents/), GOOGLE_ACCOUNT and FACEBOOK_ACCOUNT ("Given Family <email>"), DOWNLOADS_DIR.
using System;
using DalroVia.Utlity;

namespace AndroidDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Helper.ApiUrl = Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:5080";
            Helper.DocumentsUrl = Environment.GetEnvironmentVariable("DOCUMENTS_URL") ?? Helper.ApiUrl + "/documents/";
            var device = new TextDevice();
            device.Launch(typeof(DalroVia.Droid.MainActivity).Assembly);
            Console.Write(device.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (!device.Run(line))
                {
                    Console.WriteLine("commands: tap TEXT, type PLACEHOLDER TEXT, pick TITLE ITEM, choose BUTTON, back, fullscreen, network off|on, quit");
                }
                Console.Write(device.Screen());
            }
        }
    }
}
