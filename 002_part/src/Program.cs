using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

// One client is shared by every request to /callapi, so connections are reused instead of a new
// socket pool per call.
HttpClient httpClient = new HttpClient();

app.MapGet("/", () => "Welcome! Visit /callapi to trigger Task.Run async HTTP call.");

app.MapGet("/callapi", async () =>
{
    Func<Task<string>> action = async () =>
    {
        // The thread id here often differs from the one logged after the await.
        Console.WriteLine($"Task started on thread: {Environment.CurrentManagedThreadId}");

        string url = app.Configuration["ProductsUrl"] ?? "http://products.example:5140/Home/products_mongo";

        try
        {
            HttpResponseMessage response = await httpClient.GetAsync(url);
            // A non-success status throws here and is answered through the error path below.
            response.EnsureSuccessStatusCode();
            string content = await response.Content.ReadAsStringAsync();

            Console.WriteLine($"Response received on thread: {Environment.CurrentManagedThreadId}");
            return content;
        }
        catch (Exception ex)
        {
            // Failures come back as plain text with a 200 status and still labelled
            // application/json, so callers must check for the "Error: " prefix.
            return "Error: " + ex.Message;
        }
    };

    // Run the async action inside Task.Run and await it here
    Task<string> task = Task.Run(action);
    string result = await task;

    // Return the result as an IResult
    return Results.Text(result, "application/json");
});

app.Run();
