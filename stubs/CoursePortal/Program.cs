// Stand-in for the course portal's web API (a remote server that can't be had here): the paths the
// app's services call, working from data.json and keeping new users, subscriptions and error logs
// while it runs. Start: dotnet run --project stubs/CoursePortal -- --urls http://127.0.0.1:5080
CoursePortal.Portal.Build(args).Run();
