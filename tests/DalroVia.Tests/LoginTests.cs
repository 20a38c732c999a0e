/*
 * Exercises the login popup and the registration form: field validation, right and wrong
 * passwords, new and duplicate registrations, and the terms link. Sign-in state is checked on
 * screen and through Helper, where UserPersistDBService holds the saved user and IsAuthenticated
 * and UserProfile hold the session.
 */
using DalroVia.Utlity;
using Xunit;
using static DalroVia.Tests.Phone;

namespace DalroVia.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginWithAnEmptyFieldShowsTheErrorLabel()
        {
            Start();
            // Only the email is typed, so the empty password must bring up the popup's error
            // label.
            Do("tap Login or Register", "type Email* asha@example.com", "tap Login");
            Assert.Contains("Please provide valid email and password", Screen);
        }

        [Fact]
        public void RightPasswordClosesThePopupSignsInAndSavesTheUser()
        {
            Start();
            SignIn("asha@example.com", "Asha@2024");
            Assert.StartsWith("== HomePage", Screen);
            Assert.Contains("(C# Advanced)", Screen);
            Assert.DoesNotContain("Login or Register", Screen);
            // A successful login must also persist the user, read back here from the saved-user
            // store.
            Assert.Equal("asha@example.com", Helper.UserPersistDBService.GetAuthUser().EmailId);
        }

        [Fact]
        public void WrongPasswordShowsThePortalsMessage()
        {
            Start();
            SignIn("asha@example.com", "Wrong@2024");
            // The rejection alert must appear, and the session must stay unauthenticated.
            Assert.Contains("ALERT : Invalid email or password [ok]", Screen);
            Assert.False(Helper.IsAuthenticated);
        }

        [Fact]
        public void RegisterShowsEveryInvalidFieldAtOnce()
        {
            Start();
            // Only an invalid email is entered, so every other field is empty and all five
            // messages must be shown together, not just the first failure.
            Do("tap Login or Register", "tap REGISTER NOW", "type Email* not-an-email", "tap Register");
            Assert.Contains("Please provide valid userName", Screen);
            Assert.Contains("Please provide valid email address", Screen);
            Assert.Contains("Password is required", Screen);
            Assert.Contains("Please provide valid mobile number", Screen);
            Assert.Contains("please provide how did you find us", Screen);
        }

        /// <summary>
        /// Each password breaks exactly one rule. For example, Abc1! has lower case, upper case, a
        /// digit and a special character but only 5 characters, so only the length message is
        /// expected.
        /// </summary>
        [Theory]
        [InlineData("ABCDEFGH1!", "Password should contain at least one lower case letter")]
        [InlineData("abcdefgh1!", "Password should contain at least one upper case letter")]
        [InlineData("Abc1!", "Password should not be less than 8 characters or greater than 15 characters")]
        [InlineData("Abcdefgh!", "Password should contain at least one numeric value")]
        [InlineData("Abcdefgh1", "Password should contain at least one special case characters")]
        public void PasswordRulesGiveTheirMessagesInOrder(string password, string message)
        {
            Start();
            Do("tap Login or Register", "tap REGISTER NOW", "type Password* " + password, "tap Register");
            Assert.Contains(message, Screen);
        }

        [Fact]
        public void RegisteringANewUserSignsIn()
        {
            Start();
            // The GUID keeps the email new on every run, because the same portal serves earlier
            // tests and keeps the users they created.
            Do("tap Login or Register", "tap REGISTER NOW", "type UserName* Ravi", "type Email* ravi-" + System.Guid.NewGuid().ToString("N") + "@example.com",
                "type Password* Ravi@2024", "type Mobile* 5550199", "pick How did You find us? Blog", "tap Register");
            Assert.StartsWith("== HomePage", Screen);
            // A new user lands signed in on the home page with no subscriptions yet.
            Assert.Contains("No subscription available", Screen);
            Assert.Equal("Ravi", Helper.UserProfile.UserName);
        }

        [Fact]
        public void TheTermsLinkOpensTheAgreement()
        {
            Start();
            Do("tap Login or Register", "tap REGISTER NOW", "tap I agree to terms and conditions");
            Assert.Contains("OPEN https://www.course-site.example/pdf/PrivacyAgreement.pdf", Screen);
        }

        [Fact]
        public void RegisteringAnExistingEmailIsRefused()
        {
            Start();
            // This email belongs to the account the sign-in tests use, so registration must fail
            // and leave the app signed out.
            Do("tap Login or Register", "tap REGISTER NOW", "type UserName* Asha", "type Email* asha@example.com",
                "type Password* Asha@2024", "type Mobile* 5550100", "pick How did You find us? Blog", "tap Register");
            Assert.Contains("EmailAddress is already exist", Screen);
            Assert.False(Helper.IsAuthenticated);
        }
    }
}
