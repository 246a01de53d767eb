// Stand-in for the institute's web API server(s). Start: dotnet run --project stubs/A1WebApi
await A1WebApi.Api.Create(args).RunAsync();
