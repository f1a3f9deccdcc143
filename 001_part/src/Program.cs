// Answers the root path by running six outgoing GET requests and returning their joined bodies as
// plain text.
var builder = WebApplication.CreateBuilder(args);

var app = builder.Build();

HttpClient httpClient = new() { BaseAddress = new(app.Configuration["CalloutBaseAddress"]!) };
Func<Task<string>> fetchCallouts = async () =>
{
    // Each await finishes before the next request begins, so calls never overlap.
    return (await httpClient.GetStringAsync("api/HttpCalloutSample")) +
       (await httpClient.GetStringAsync("api/HttpCalloutSample")) +
       (await httpClient.GetStringAsync("api/HttpCalloutSample")) +
       (await httpClient.GetStringAsync("api/HttpCalloutSample")) +
       (await httpClient.GetStringAsync("api/HttpCalloutSample")) +
       (await httpClient.GetStringAsync("api/HttpCalloutSample"));
};
app.MapGet(pattern:"/", async () =>
{
    return Results.Text(await fetchCallouts());
});

app.Run();
