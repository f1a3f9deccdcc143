// Stand-in for the two outside servers: the callout server (api/HttpCalloutSample) and the
// products server (Home/products_mongo, its list kept in products.json).
var app = WebApplication.Create(args);
int calls = 0;
app.MapGet("/api/HttpCalloutSample", () => $"call {Interlocked.Increment(ref calls)};");
app.MapGet("/Home/products_mongo", () => Results.Text(
    File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "products.json")), "application/json"));
app.Run();
