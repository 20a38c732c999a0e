/*
 * Covers a course's module page: the module list, the intro video, and expanding a module into
 * videos, materials and interview questions, each gated by sign-in or subscription.
 * OpenAdvancedCourse is the shared setup. Some tests also read the ModulePageViewModel bound to
 * the device's current page to check the video address.
 */
using System.IO;
using DalroVia.ViewModels;
using Xunit;
using static DalroVia.Tests.Phone;

namespace DalroVia.Tests
{
    public class ModuleTests
    {
        /// <summary>
        /// When subscribed is true, this signs in the existing account that the tests treat as
        /// subscribed to C# Advanced. When it is false, it creates a fresh portal user with no
        /// subscriptions, so the same page is seen without access.
        /// </summary>
        static void OpenAdvancedCourse(bool subscribed)
        {
            Start();
            if (subscribed)
            {
                SignIn("asha@example.com", "Asha@2024");
            }
            else
            {
                SignInNewUser();
            }
            Do("tap Programming", "tap C# Advanced");
        }

        [Fact]
        public void TheModulePageLoadsModulesAndTheIntroAddress()
        {
            Start();
            // Signed out, the intro tap must raise the login alert. VideoSource must still hold
            // the intro file path with a token query of word characters.
            Do("tap Programming", "tap C# Advanced", "tap Introvideoimage.png");
            Assert.Contains("(Generics)", Screen);
            Assert.Contains("(LINQ)", Screen);
            Assert.Contains("ALERT Login Required: Please login to access the content [OK]", Screen);
            var vm = (ModulePageViewModel)Phone.Device.CurrentPage.BindingContext;
            Assert.Matches(@"/media/csharp-advanced-intro\.mp4\?token=\w+$", vm.VideoSource);
        }

        [Fact]
        public void TheIntroVideoPlaysWhenSignedIn()
        {
            OpenAdvancedCourse(subscribed: false);
            Do("tap Introvideoimage.png");
            Assert.Contains("video Playing csharp-advanced-intro.mp4", Screen);
        }

        [Fact]
        public void ExpandingAModuleShowsItsVideosMaterialsAndQuestions()
        {
            OpenAdvancedCourse(subscribed: false);
            // Module contents stay hidden until the module is tapped, so the video title must be
            // absent before the tap.
            Assert.DoesNotContain("Why generics", Screen);
            Do("tap Generics");
            // A video row shows its title, then its duration on the next line.
            Assert.Contains("(Why generics)\n (12 min)", Screen);
            Assert.Contains("(Generics Notes)", Screen);
            Assert.Contains("(Interview Questions)", Screen);
        }

        [Fact]
        public void ADemoVideoPlaysAndAPaidOneNeedsASubscription()
        {
            OpenAdvancedCourse(subscribed: false);
            // Why generics plays without a subscription, while Generic constraints in the same
            // module asks for one.
            Do("tap Generics", "tap Why generics");
            Assert.Contains("video Playing generics-why.mp4", Screen);
            Assert.Matches(@"/media/generics-why\.mp4\?token=\w+$", ((ModulePageViewModel)Phone.Device.CurrentPage.BindingContext).VideoSource);
            Do("tap Generic constraints");
            Assert.Contains("ALERT Subscription Required:", Screen);
        }

        [Fact]
        public void ASubscriberPlaysAPaidVideo()
        {
            OpenAdvancedCourse(subscribed: true);
            Do("tap Generics", "tap Generic constraints");
            Assert.Contains("video Playing generics-constraints.mp4", Screen);
        }

        [Fact]
        public void MaterialsNeedASubscription()
        {
            OpenAdvancedCourse(subscribed: false);
            Do("tap Generics", "tap Exercises");
            Assert.Contains("ALERT Subscription Required:", Screen);
        }

        [Fact]
        public void AMaterialDownloadsAndNotifies()
        {
            OpenAdvancedCourse(subscribed: true);
            Do("tap Generics", "tap Exercises");
            Assert.Contains("NOTIFICATION File Downloded Sucessfully: Please check the file in the download folder", Screen);
            // The file lands in the Downloads folder that Phone points under its temp folder,
            // named after the material title.
            Assert.StartsWith("Exercises", File.ReadAllText(Path.Combine(Folder, "Downloads", "Exercises.txt")));
        }

        [Fact]
        public void APdfMaterialAsksAndOpensTheMaterialPage()
        {
            OpenAdvancedCourse(subscribed: true);
            Do("tap Generics", "tap Generics Notes");
            // A PDF material first offers a choice. View opens a page whose web view wraps the
            // escaped portal document address in the Google Docs viewer.
            Assert.Contains("ACTION SHEET Generics Notes: [View] [Download] [Cancel]", Screen);
            Do("choose View");
            Assert.StartsWith("== Generics Notes", Screen);
            Assert.Contains("web https://docs.google.com/gview?embedded=true&url=" + System.Uri.EscapeDataString(PortalUrl + "/documents/CSharp/Basics/Generics%20Notes.pdf") + "\n", Screen);
        }

        [Fact]
        public void WithThePortalDownAVideoAndTheModulePageStopLoading()
        {
            OpenAdvancedCourse(subscribed: true);
            Do("tap Generics");
            // The portal stops after the module is expanded, so the video request and the later
            // page reload both fail. Neither may leave a busy indicator, and the course page must
            // still open.
            StopPortal();
            Do("tap Why generics");
            Assert.DoesNotContain("busy", Screen);
            Do("back", "tap C# Advanced");
            Assert.StartsWith("== C# Advanced", Screen);
            Assert.DoesNotContain("busy", Screen);
        }

        [Fact]
        public void InterviewQuestionsPageThroughWithAnswersForSubscribers()
        {
            OpenAdvancedCourse(subscribed: true);
            Do("tap Generics", "tap Interview Questions");
            Assert.Contains("Question No: 1 of 2", Screen);
            Assert.Contains("(a) Type safety)\n (b) Faster disks)", Screen);
            // With two questions, question 2 shows 100% and question 1 shows 0%, so the bar starts
            // empty rather than at 50%.
            Do("tap next.png");
            Assert.Contains("Question No: 2 of 2", Screen);
            Assert.Contains("progress 100%", Screen);
            Do("tap View Answer");
            Assert.Contains("Answer:-\na) where", Screen);
            Do("tap back.png");
            Assert.Contains("Question No: 1 of 2", Screen);
            Assert.Contains("progress 0%", Screen);
        }

        [Fact]
        public void AnswersNeedASubscription()
        {
            OpenAdvancedCourse(subscribed: false);
            Do("tap Generics", "tap Interview Questions", "tap View Answer");
            Assert.Contains("ALERT Subscription Required:", Screen);
            Assert.DoesNotContain("Answer:-", Screen);
        }

        [Fact]
        public void AnswersNeedALogin()
        {
            Start();
            // No one is signed in, so the answer tap must hit the login check before any
            // subscription check.
            Do("tap Programming", "tap C# Advanced", "tap Generics", "tap Interview Questions", "tap View Answer");
            Assert.Contains("ALERT Login Required: Please login to view answer  [OK]", Screen);
        }

        [Fact]
        public void AModuleWithoutQuestionsSaysSo()
        {
            OpenAdvancedCourse(subscribed: true);
            // LINQ has no interview questions in the portal's data, so its page must show the
            // empty message.
            Do("tap LINQ", "tap Interview Questions");
            Assert.Contains("No Interview questions for this  module", Screen);
        }
    }
}
