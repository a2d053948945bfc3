// Stand-in of the game's web service (the .php addresses the scripts call): keeps accounts in memory.
// Routes match by path only, so requests sent through an HTTP proxy setting (absolute-form targets for
// scores.example or game.example) land here too. Answers are text/plain, fields joined by the two characters "/t".
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8085;
WebApplication server = GameServerApp.Start(port);
Console.WriteLine($"GameServer listening on http://127.0.0.1:{port}");
server.WaitForShutdown();

public class Account
{
    public string Name, Password, Email, Mailing;
    public int HighScore, Gold;
    public bool[] Purchases = new bool[5];
    public DateTime? LastPlay;
}

/// <summary>The accounts of one server instance; every access goes through its lock.</summary>
public class AccountStore
{
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.Ordinal);
    public readonly object Gate = new object();

    public Account Find(string name)
    {
        lock (Gate) return name != null && accounts.TryGetValue(name, out Account a) ? a : null;
    }

    /// <summary>Adds the account; answers "" on success, else what is taken ("name", "email" or "name email").</summary>
    public string Add(Account account)
    {
        lock (Gate)
        {
            bool nameTaken = accounts.ContainsKey(account.Name);
            bool emailTaken = accounts.Values.Any(a => string.Equals(a.Email, account.Email, StringComparison.OrdinalIgnoreCase));
            if (nameTaken || emailTaken)
                return string.Join(" ", new[] { nameTaken ? "name" : null, emailTaken ? "email" : null }.Where(s => s != null));
            accounts.Add(account.Name, account);
            return "";
        }
    }

    public List<Account> All()
    {
        lock (Gate) return accounts.Values.ToList();
    }
}

public static class GameServerApp
{
    const string Sep = "/t";
    /// <summary>The key the scripts sign score and gold updates with.</summary>
    const string SecretKey = "YOUR_SECRET_KEY";

    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
        {
            Args = Array.Empty<string>(),
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton<AccountStore>();
        WebApplication app = builder.Build();
        app.Urls.Clear();
        app.Urls.Add($"http://127.0.0.1:{port}");
        AccountStore store = app.Services.GetRequiredService<AccountStore>();

        app.MapPost("/evocore/adduser.php", async (HttpContext ctx) =>
        {
            IFormCollection form = await ctx.Request.ReadFormAsync();
            var account = new Account { Name = form["name"].ToString(), Password = form["password"].ToString(), Email = form["email"].ToString(), Mailing = form["mailing"].ToString() };
            if (account.Name == "" || account.Password == "" || account.Email == "")
                return Text("Missing field", 400);
            string taken = store.Add(account);
            return taken == "" ? Text("Registration Successful") : Text("Taken: " + taken);
        });

        app.MapPost("/evocore/clientAuth.php", async (HttpContext ctx) =>
        {
            Account a = store.Find(Q(ctx, "name"));
            string password = ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync())["password"].ToString() : "";
            lock (store.Gate)
                return a == null || a.Password != password
                    ? Text("Incorrect Username or Password")
                    : Text(string.Join(Sep, "Verified", a.Name, a.HighScore, a.Gold));
        });

        app.MapGet("/evocore/updateplay.php", (HttpContext ctx) => WithAccount(store, ctx, a =>
        {
            a.LastPlay = DateTime.UtcNow;
            return Text($"Updated {a.Name} {a.LastPlay.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}");
        }));

        app.MapGet("/evocore/leaderboard.php", () => Text(string.Join(Sep, store.All()
            .Select(a => (a.Name, a.HighScore)).ToList()
            .OrderByDescending(e => e.HighScore).ThenBy(e => e.Name, StringComparer.Ordinal)
            .SelectMany(e => new[] { e.Name, e.HighScore.ToString(CultureInfo.InvariantCulture) }))));

        app.MapGet("/evocore/checkPurchase.php", (HttpContext ctx) =>
        {
            Account a = store.Find(Q(ctx, "name"));
            lock (store.Gate)
                return Text(string.Join(Sep, (a?.Purchases ?? new bool[5]).Select(p => p ? "True" : "False")));
        });

        app.MapGet("/evocore/purchaseCheckout.php", (HttpContext ctx) => WithInt(ctx, "gold", gold => WithAccount(store, ctx, a =>
        {
            a.Gold = gold;
            for (int i = 0; i < 5; i++)
            {
                string flag = Q(ctx, "purchase" + (i + 1));
                if (flag != "") a.Purchases[i] = string.Equals(flag, "True", StringComparison.OrdinalIgnoreCase);
            }
            return Text("Purchase Successful");
        })));

        app.MapGet("/evocore/checkscore.php", (HttpContext ctx) =>
        {
            Account a = store.Find(Q(ctx, "name"));
            lock (store.Gate) return Text((a?.HighScore ?? 0).ToString(CultureInfo.InvariantCulture));
        });

        app.MapGet("/evocore/updateScore.php", (HttpContext ctx) => WithSignedInt(ctx, "highscore", score =>
            WithAccount(store, ctx, a => { a.HighScore = score; return Text("Score Updated"); })));

        app.MapGet("/evocore/goldUpdate.php", (HttpContext ctx) => WithSignedInt(ctx, "gold", gold =>
            WithAccount(store, ctx, a => { a.Gold = gold; return Text("Gold Updated"); })));

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static string Q(HttpContext ctx, string key) => ctx.Request.Query[key].ToString();

    static IResult Text(string body, int status = 200) => Results.Text(body, "text/plain; charset=utf-8", statusCode: status);

    static IResult WithInt(HttpContext ctx, string key, Func<int, IResult> then) =>
        int.TryParse(Q(ctx, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value)
            ? then(value) : Text($"Bad {key}", 400);

    /// <summary>WithInt for a request whose hash is the MD5 (lower-case hex) of name, value and the key.</summary>
    static IResult WithSignedInt(HttpContext ctx, string key, Func<int, IResult> then) =>
        Q(ctx, "hash") == Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(Q(ctx, "name") + Q(ctx, key) + SecretKey)))
            ? WithInt(ctx, key, then) : Text("Bad hash", 403);

    static IResult WithAccount(AccountStore store, HttpContext ctx, Func<Account, IResult> then)
    {
        Account a = store.Find(Q(ctx, "name"));
        if (a == null) return Text("Unknown user", 404);
        lock (store.Gate) return then(a);
    }
}
