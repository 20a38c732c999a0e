/*
 * Checks a category's course list, its empty state, and the Subscribe button when signed out,
 * signed in and with the portal down. Each test relaunches the app signed out with Start, sends
 * commands through Do, and reads the Screen text the last command left.
 */
using Xunit;
using static DalroVia.Tests.Phone;

namespace DalroVia.Tests
{
    public class CourseTests
    {
        [Fact]
        public void ACategorySplitsFreeAndPaidCourses()
        {
            Start();
            Do("tap Programming");
            Assert.StartsWith("== Programming", Screen);
            var free = Screen.IndexOf("Free Courses");
            var paid = Screen.IndexOf("Paid Courses");
            // InRange is inclusive and works on IndexOf positions, so this places the free course
            // between the Free Courses and Paid Courses headings.
            Assert.InRange(Screen.IndexOf("C# Basics\n[Subscribe]"), free, paid);
            // The paid course, its price and its View button must come after the Paid Courses
            // heading.
            Assert.True(Screen.IndexOf("(C# Advanced)\n(Price: 499)\n[View]") > paid);
        }

        [Fact]
        public void AnEmptyCategorySaysNoCoursesFound()
        {
            Start();
            Do("tap Design");
            Assert.Contains("No Courses Found", Screen);
            Assert.DoesNotContain("Paid Courses", Screen);
        }

        [Fact]
        public void SubscribingNeedsALogin()
        {
            Start();
            Do("tap Programming", "tap Subscribe");
            Assert.Contains("ALERT Login Required: Please login to subscribed the free courses [Ok]", Screen);
        }

        [Fact]
        public void SubscribingAFreeCourseAddsItToMyCoursesOnce()
        {
            Start();
            SignInNewUser();
            Do("tap Programming", "tap Subscribe");
            Assert.Contains("ALERT Subscribed: You are successfully subscribed to this course [Ok]", Screen);
            // A second Subscribe on the same course must be refused, not added again.
            Do("tap Subscribe");
            Assert.Contains("ALERT Alert: You already subscribed to this course [Ok]", Screen);
            Do("back");
            Assert.Contains("(C# Basics)", Screen);
            Assert.DoesNotContain("No subscription available", Screen);
        }

        [Fact]
        public void WithThePortalDownSubscribingAndOpeningACategorySayTryAgainAndStopLoading()
        {
            Start();
            SignInNewUser();
            Do("tap Programming");
            // The portal stops only after the category page has loaded, so the subscribe request
            // is the one that fails. It stays down until the next Start, so reopening the category
            // must fail the same way.
            StopPortal();
            Do("tap Subscribe");
            Assert.Contains("ALERT Error: Please try again [OK]", Screen);
            Assert.DoesNotContain("busy", Screen);
            Do("back", "tap Programming");
            Assert.Contains("ALERT Error: Please try again [OK]", Screen);
            Assert.DoesNotContain("busy", Screen);
        }
    }
}
