// Stand-in for the course portal's web API: see Program.cs.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CoursePortal
{
    public static class Portal
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var gate = new object();
            JsonArray Table(string name) => data[name].AsArray();
            JsonNode Find(string table, string key, int id) => Table(table).FirstOrDefault(r => (int)r[key] == id);
            JsonNode UserByEmail(string email) => Table("Users").FirstOrDefault(u => string.Equals((string)u["EmailId"], email, StringComparison.OrdinalIgnoreCase));
            JsonNode Subscription(int userId, int courseId) => Table("Subscriptions").FirstOrDefault(s => (int)s["UserId"] == userId && (int)s["CourseId"] == courseId);
            string Address(HttpRequest request, string path) => $"{request.Scheme}://{request.Host}/{path}";
            JsonNode Course(JsonNode course, int userId, HttpRequest request)
            {
                var result = course.DeepClone();
                var subscription = Subscription(userId, (int)course["PKCourseId"]);
                result["IsSubscribed"] = subscription != null;
                result["ExpiryDate"] = subscription?["ExpiryDate"]?.DeepClone();
                result["CourseImageUrl"] = Address(request, "images/" + (string)course["CourseImageUrl"]);
                return result;
            }
            string Token() => Guid.NewGuid().ToString("N");

            app.MapGet("/api/MobileBannersAPI", (HttpRequest request) =>
                Table("Banners").Select(b => new { Banner = Address(request, "images/" + (string)b["Banner"]) }));

            var courses = app.MapGroup("/api/CoursesAPI");
            courses.MapGet("/Categories", (HttpRequest request) => Table("Categories").Select(c =>
            {
                var category = c.DeepClone();
                category["CategoryImageUrl"] = Address(request, "images/" + (string)c["CategoryImageUrl"]);
                return category;
            }));
            courses.MapGet("/Courses/{categoryId:int}/{userId:int}", (int categoryId, int userId, HttpRequest request) =>
            {
                lock (gate)
                {
                    return Table("Courses").Where(c => (int)c["FKCourseCategoryId"] == categoryId).Select(c => Course(c, userId, request)).ToList();
                }
            });
            courses.MapGet("/SubscribedCourses/{userId:int}", (int userId, HttpRequest request) =>
            {
                lock (gate)
                {
                    return Table("Courses").Where(c => Subscription(userId, (int)c["PKCourseId"]) != null).Select(c => Course(c, userId, request)).ToList();
                }
            });
            courses.MapPost("/SubscribeCourse/{userId:int}/{courseId:int}", (int userId, int courseId) =>
            {
                lock (gate)
                {
                    if (Find("Users", "PKUserProfileId", userId) == null || Find("Courses", "PKCourseId", courseId) == null)
                    {
                        return Results.NotFound("Unknown user or course");
                    }
                    if (Subscription(userId, courseId) == null)
                    {
                        Table("Subscriptions").Add(new JsonObject { ["UserId"] = userId, ["CourseId"] = courseId, ["ExpiryDate"] = DateTime.UtcNow.Date.AddYears(1) });
                    }
                    return Results.Ok(true);
                }
            });

            var users = app.MapGroup("/api/UsersAPI");
            users.MapGet("/Authenticate", (string email, string password) =>
            {
                lock (gate)
                {
                    var user = UserByEmail(email);
                    string plain;
                    try
                    {
                        plain = Encoding.UTF8.GetString(Convert.FromBase64String(password));
                    }
                    catch (FormatException)
                    {
                        return Results.BadRequest("Invalid password");
                    }
                    if (user == null || (string)user["Password"] != plain)
                    {
                        return Results.Text("Invalid email or password", statusCode: 401);
                    }
                    return Results.Text(string.Join("^", new[] { "PKUserProfileId", "UserName", "RoleName", "ContactNumber", "EmailId", "PhotoId" }.Select(k => user[k]?.ToString() ?? "")));
                }
            });
            users.MapGet("/EmailExist", (string email) =>
            {
                lock (gate)
                {
                    return UserByEmail(email) != null;
                }
            });
            users.MapGet("/ByEmail", (string email) =>
            {
                lock (gate)
                {
                    var user = UserByEmail(email);
                    return user == null ? Results.NotFound() : Results.Json(user);
                }
            });
            users.MapPost("/", (JsonObject user) =>
            {
                lock (gate)
                {
                    var email = (string)user["EmailId"];
                    if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty((string)user["Password"]))
                    {
                        return Results.BadRequest("Email and password are required");
                    }
                    if (UserByEmail(email) != null)
                    {
                        return Results.Conflict("EmailAddress is already exist");
                    }
                    user["PKUserProfileId"] = Table("Users").Max(u => (int)u["PKUserProfileId"]) + 1;
                    user["RoleName"] = "Student";
                    Table("Users").Add(user);
                    return Results.Json(user);
                }
            });

            var modules = app.MapGroup("/api/ModulesAPI");
            modules.MapGet("/{courseId:int}", (int courseId) => Table("Modules").Where(m => (int)m["FKCourseId"] == courseId));
            modules.MapGet("/IntroductionVideo", (string video, HttpRequest request) => Results.Json(Address(request, $"media/{Uri.EscapeDataString(video)}?token={Token()}")));
            modules.MapGet("/Video/{videoId:int}", (int videoId, HttpRequest request) =>
            {
                var video = Table("Modules").SelectMany(m => m["TrainingVideos"].AsArray()).FirstOrDefault(v => (int)v["PKVideoId"] == videoId);
                if (video == null)
                {
                    return Results.NotFound();
                }
                var result = video.DeepClone();
                result["VideoUrl2"] = Address(request, $"media/{Uri.EscapeDataString((string)video["VideoUrl"])}?token={Token()}");
                return Results.Json(result);
            });

            app.MapGet("/api/UserExamQuestionsAPI/{moduleId:int}", (int moduleId) =>
                Table("InterviewQuestions").Where(q => (int)q["FKModuleId"] == moduleId));

            var errors = new List<JsonObject>();
            app.MapPost("/api/ErrorAPI", (JsonObject error) =>
            {
                lock (errors)
                {
                    errors.Add(error);
                }
                Console.WriteLine("ERROR LOG " + error.ToJsonString());
                return Results.Ok();
            });
            app.MapGet("/api/ErrorAPI", () =>
            {
                lock (errors)
                {
                    return errors.ToList();
                }
            });

            app.MapGet("/documents/{**path}", (string path) =>
            {
                var root = Path.Combine(AppContext.BaseDirectory, "documents");
                var file = Path.GetFullPath(Path.Combine(root, path));
                if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    return Results.NotFound();
                }
                return Results.File(file, file.EndsWith(".pdf") ? "application/pdf" : "application/octet-stream");
            });
            return app;
        }
    }
}
