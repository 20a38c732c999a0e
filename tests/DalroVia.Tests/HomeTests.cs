/*
 * Checks the home page on launch: categories and banners, restoring a saved sign-in, logout, the
 * no-network and portal-down alerts, and that Helper.Errorlog delivers an entry to the portal. A
 * restart after sign-in is simulated by calling Start again with keepSavedUser, which leaves the
 * stored user in place.
 */
using System.Net.Http;
using System.Threading;
using DalroVia.Models;
using DalroVia.Utlity;
using Xunit;
using static DalroVia.Tests.Phone;

namespace DalroVia.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsBannersAndTheCatalogue()
        {
            Start();
            Assert.Contains("(Programming)", Screen);
            Assert.Contains("(Design)", Screen);
            Assert.Contains("[Login or Register]", Screen);
            Assert.Contains("carousel of 2 banners", Screen);
        }

        [Fact]
        public void ASavedUserIsSignedInAtStart()
        {
            Start();
            SignIn("asha@example.com", "Asha@2024");
            // Start clears Helper.UserProfile but keeps the stored user here, so a signed-in home
            // page can only come from that stored user.
            Start(keepSavedUser: true);
            Assert.Contains("(C# Advanced)", Screen);
            Assert.DoesNotContain("Login or Register", Screen);
        }

        [Fact]
        public void LogoutForgetsTheSavedUser()
        {
            Start();
            SignIn("asha@example.com", "Asha@2024");
            Do("tap menu.png", "tap Logout");
            Assert.Contains("[Login or Register]", Screen);
            // Logout must both delete the persisted user and clear the authenticated flag.
            Assert.Null(Helper.UserPersistDBService.GetAuthUser());
            Assert.False(Helper.IsAuthenticated);
        }

        [Fact]
        public void WithoutNetworkTheAppSaysSo()
        {
            Start();
            // The network goes off before the tap, so the alert must appear while the home page
            // stays current.
            Do("network off", "tap Programming");
            Assert.Contains("ALERT Internet Issue: Please check your internet [Ok]", Screen);
            Assert.Contains("== HomePage", Screen);
        }

        [Fact]
        public void WithThePortalDownHomeSaysTryAgainAndStopsLoading()
        {
            Start(portalUp: false);
            Assert.Contains("ALERT Error: Error occured please try again [OK]", Screen);
            Assert.DoesNotContain("busy", Screen);
        }

        [Fact]
        public void ACaughtErrorReachesThePortal()
        {
            Start();
            var message = "test failure " + System.Guid.NewGuid();
            Helper.Errorlog(new ErrorLogModel { ExceptionMessage = message, StackTrace = "at test" });
            var client = new HttpClient();
            // The entry may reach the portal after Errorlog returns, so the log is polled up to 50
            // times at 100 ms, about five seconds, before the final check. The GUID makes the
            // message unique to this run.
            for (int i = 0; i < 50 && !client.GetStringAsync(PortalUrl + "/api/ErrorAPI").Result.Contains(message); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(message, client.GetStringAsync(PortalUrl + "/api/ErrorAPI").Result);
        }
    }
}
