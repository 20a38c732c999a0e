/*
 * These tests drive the app through a simulated phone and check both the screen text and the
 * signed-in state in Helper.UserProfile and Helper.IsAuthenticated. Each test calls Start, then
 * feeds text commands to Do, such as "tap <label>", "fullscreen" or "back", and reads the
 * resulting Screen text. The Google and Facebook tests go through SignInWith, which puts the
 * account in the GOOGLE_ACCOUNT or FACEBOOK_ACCOUNT environment variable only while the app starts
 * and the login buttons are tapped. The other tests sign in with email and password or stay signed
 * out, and check the player's full-screen mode, the menu, the offer address and the demo videos
 * page.
 */
using System;
using DalroVia.Utlity;
using Xunit;
using static DalroVia.Tests.Phone;

namespace DalroVia.Tests
{
    public class AndroidTests
    {
        /// <summary>
        /// The variable is set before Start and removed in the finally block, so it is cleared even
        /// when a step throws and a later test does not inherit the account; a null account leaves
        /// the variable unset. With portalUp false, the portal is stopped after the app starts and
        /// before the login taps.
        /// </summary>
        static void SignInWith(string provider, string account, bool portalUp = true)
        {
            Environment.SetEnvironmentVariable(provider == "Google" ? "GOOGLE_ACCOUNT" : "FACEBOOK_ACCOUNT", account);
            try
            {
                Start();
                if (!portalUp)
                {
                    StopPortal();
                }
                Do("tap Login or Register", "tap Login With " + provider);
            }
            finally
            {
                // Only the variable chosen by provider is cleared, which is the same one set
                // above.
                Environment.SetEnvironmentVariable(provider == "Google" ? "GOOGLE_ACCOUNT" : "FACEBOOK_ACCOUNT", null);
            }
        }

        [Theory]
        [InlineData("Google")]
        [InlineData("Facebook")]
        public void SocialSignInOfAKnownEmailSignsIn(string provider)
        {
            // The account is written as "Name <email>"; this email belongs to an existing user, so
            // signing in should not register anyone.
            SignInWith(provider, "Asha Rao <asha@example.com>");
            Assert.StartsWith("== HomePage", Screen);
            Assert.Contains("(C# Advanced)", Screen);
            // The known email must resolve to the profile whose PKUserProfileId is 1.
            Assert.Equal(1, Helper.UserProfile.PKUserProfileId);
        }

        [Theory]
        [InlineData("Google")]
        [InlineData("Facebook")]
        public void SocialSignInOfANewEmailRegistersWithTheGivenName(string provider)
        {
            // The "N" format gives 32 hex digits with no dashes, so the address differs on every
            // run and the sign-in always takes the registration path.
            var email = $"jane-{Guid.NewGuid():N}@example.com";
            SignInWith(provider, $"Jane Doe <{email}>");
            Assert.StartsWith("== HomePage", Screen);
            Assert.Contains("No subscription available", Screen);
            // The user name must be the given name alone ("Jane" from "Jane Doe"), not the full
            // name.
            Assert.Equal("Jane", Helper.UserProfile.UserName);
            Assert.Equal(email, Helper.UserProfile.EmailId);
            // Registration records the provider, for example "Logged in with Google mobile".
            Assert.Equal("Logged in with " + provider + " mobile", Helper.UserProfile.Howdidyoufindus);
        }

        [Theory]
        [InlineData("Google")]
        [InlineData("Facebook")]
        public void NoAccountCancelsTheSignIn(string provider)
        {
            // With no account the login is cancelled, so the home page still offers the login
            // button and nobody is authenticated.
            SignInWith(provider, null);
            Assert.StartsWith("== HomePage", Screen);
            Assert.Contains("[Login or Register]", Screen);
            Assert.False(Helper.IsAuthenticated);
        }

        [Fact]
        public void SocialSignInWithThePortalDownSaysTryAgain()
        {
            SignInWith("Google", "Asha Rao <asha@example.com>", portalUp: false);
            // The alert line must come directly before the home page header, so the failed sign-in
            // leaves the user on the home page and not signed in.
            Assert.Contains("ALERT : Error occured,please try again [Cancel]\n== HomePage", Screen);
            Assert.False(Helper.IsAuthenticated);
        }

        [Fact]
        public void FullScreenHidesTheModulesAndBackLocksPortrait()
        {
            Start();
            SignIn("asha@example.com", "Asha@2024");
            Do("tap C# Advanced", "tap Introvideoimage.png", "fullscreen");
            Assert.DoesNotContain("Modules", Screen);
            // Full screen must also hide the navigation bar of the page currently shown, not only
            // the module list.
            Assert.False(Xamarin.Forms.NavigationPage.GetHasNavigationBar(Phone.Device.CurrentPage));
            Do("back");
            // Going back from full screen must return the orientation to portrait and land on the
            // home page.
            Assert.Contains("ORIENTATION Portrait", Screen);
            Assert.Contains("== HomePage", Screen);
        }

        [Fact]
        public void TheMenuOpensTheOfferPageAndShowsLoginWhenSignedOut()
        {
            Start();
            Do("tap menu.png");
            Assert.StartsWith("== Master", Screen);
            Assert.Contains("(Login)", Screen);
            Do("tap Offer Page");
            // The offer page opens an external address instead of pushing a page, so the screen
            // shows an OPEN line.
            Assert.Contains("OPEN https://www.courses.example/Pricing", Screen);
            Do("tap Home");
            Assert.StartsWith("== Home", Screen);
        }

        [Fact]
        public void TheDemoVideosPagePlaysThePickedVideo()
        {
            Start();
            Do("tap menu.png", "tap Demo Videos", "tap VfE_html5");
            Assert.StartsWith("== Demo Videos", Screen);
            // The picked video's file name must appear with the player in the Playing state.
            Assert.Contains("video Playing VfE_html5.mp4", Screen);
            Do("tap menu", "tap Home");
            Assert.StartsWith("== Home", Screen);
        }
    }
}
