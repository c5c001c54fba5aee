// Stand-in for the update server softwares.zaldaro.example, which can't be had here.
// Answers only update.php, as ClassUpdate.CheckForUpdatesAsync asks it:
// GET /update.php?ID=N gives [VERSION]v[/VERSION], v being the version given at start for N
// (arguments such as 6=1.2.0.0), and 404 for an ID that it was not given.
// Start: dotnet run --project stubs/UpdateServer -- 6=1.2.0.0 --urls https://127.0.0.1:443, with the certificate
// given as --Kestrel:Certificates:Default:Path=cert.pem --Kestrel:Certificates:Default:KeyPath=key.pem (see README).

var versions = new Dictionary<string, string>();
foreach (string argument in args)
{
    string[] parties = argument.Split('=', 2);
    if (parties.Length == 2 && !argument.StartsWith('-'))
        versions[parties[0]] = parties[1];
}

var app = WebApplication.CreateBuilder(args).Build();

app.MapGet("/update.php", (string ID) =>
    versions.TryGetValue(ID, out string? version)
        ? Results.Text("[VERSION]" + version + "[/VERSION]")
        : Results.NotFound());

app.Run();
