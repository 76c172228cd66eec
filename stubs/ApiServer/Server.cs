// Stand-in for the classifieds listing API that 002_Https calls (http(s)://api.*.example/api/...):
// Kestrel on 127.0.0.1, answering as the HTTP proxy for any of those hosts. Every reply is computed
// from the request over the data set in Data.cs, in the shapes 005_SyteNia's ULJsonParser reads.
// The same endpoints are also served over TLS on a free port, with a certificate made at start
// (Certificate, self-signed for the *.example hosts, printed when run on its own); a CONNECT to the
// proxy address, which an https request through the proxy sends first, is tunnelled to them.
// Start: dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:5080
// The query parameter delay=<ms> holds any reply back that long (for tests that cancel a request);
// cut=1 sends the start of a reply and then ends the connection (for tests of a failed read).
using System.Buffers;
using System.IO.Pipelines;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Connections;

namespace ApiServer;

public static class Server
{
    const string Ok = "000000", NoData = "100001", NameTaken = "200106", Reported = "200117";
    static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly List<Dictionary<string, string>> Feedback = [], Reports = [], Statistics = [];
    static readonly object Lock = new();

    /// <summary>The TLS endpoint's certificate; the stub's clients trust this one alone.</summary>
    public static readonly X509Certificate2 Certificate = MakeCertificate();

    public static void Main(string[] args)
    {
        Console.WriteLine(Certificate.ExportCertificatePem());
        Build(args, false).Run();
    }

    /// <summary>Builds and starts the server on url (port 0 takes a free one); its address is then first in Urls, the TLS one second.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0")
    {
        var app = Build(["--urls", url], true);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static WebApplication Build(string[] args, bool quiet)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        if (quiet) builder.Logging.ClearProviders();
        builder.WebHost.UseKestrelHttpsConfiguration().UseUrls((builder.Configuration["urls"] ?? "http://localhost:5000") + ";https://127.0.0.1:0");
        WebApplication app = null;
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.ConfigureHttpsDefaults(h => h.ServerCertificate = Certificate);
            k.ConfigureEndpointDefaults(l => l.Use(next => conn => Tunnel(conn, next, app)));
        });
        app = builder.Build();
        app.Use(async (ctx, next) =>
        {
            if (int.TryParse(ctx.Request.Query["delay"], out int ms)) await Task.Delay(ms, ctx.RequestAborted);
            if (ctx.Request.Query["cut"] == "1")
            {
                ctx.Response.ContentLength = 1000;
                await ctx.Response.WriteAsync("{\"infocode\"");
                return;
            }
            await next();
        });

        app.MapGet("/api/info/load/cate,{cate};city,{city}/1", (string cate, string city) => Json(new
        {
            infocode = Ok, infotext = "", time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            result = new { cate = cate == Data.CateVersion ? "1" : Data.CateVersion, city = city == Data.CityVersion ? "1" : Data.CityVersion },
        }));
        app.MapGet("/api/info/cate/{v}/{product}/{city}", () => Group(Data.Categories));
        app.MapGet("/api/info/city/1", () => Group(Data.Cities));
        app.MapGet("/api/info/keyword2/{product}/{n}", () => Group(Data.HotKeys));
        app.MapGet("/api/info/city/1/{ver}/{dir}", (string dir) => Data.Cities.FirstOrDefault(c => c[4] == dir) is { } city
            ? Json(new { infocode = Ok, infotext = "", result = new { ver = Data.AreaVersion, area = new[] { AreasOf(city[0]).ToArray() } } })
            : Error(NoData, "没有该城市"));
        app.MapGet("/api/info/infolisttemplate/{place}/{sub}/{page:int}/{size:int}", (string place, string sub, int page, int size, HttpRequest req) =>
        {
            var posts = Data.Posts.Where(p => p.Sub == sub && Place(p).Contains(place) && Matches(p, req.Query));
            return Json(new { infocode = Ok, result = new
            {
                p = Pic(req), accesstime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), l = Page(posts, page, size, req),
            } });
        });
        app.MapGet("/api/info/infoview/{city}/{sub}/{id}", (string city, string sub, string id) =>
            Data.Posts.FirstOrDefault(p => p.Id == id && Place(p)[0] == city && (sub == "isall" || sub == p.Sub)) is { } post
                ? Json(new { infocode = Ok, infotext = "", result = Detail(post) }) : Error(NoData, "信息不存在"));
        app.MapGet("/api/info/infocount2/{city}", (string city, HttpRequest req) =>
        {
            string key = req.Query["key"], cid = req.Query["cid"];
            var found = Data.Posts.Where(p => Place(p)[0] == city
                && (p.Title + p.Content + Category(p.Sub)[3] + Place(p)[3] + Place(p)[4]).Contains(key ?? "")).ToList();
            // cid narrows the hits to that category and what lies under it; its own row alone is
            // marked current (state "1")
            var list = found.Where(p => string.IsNullOrEmpty(cid) || Category(p.Sub)[0] == cid || Category(p.Sub)[1] == cid).ToList();
            int.TryParse(req.Query["page"], out int page);
            int.TryParse(req.Query["showsize"], out int size);
            return Json(new
            {
                infocode = Ok, infotext = "",
                result = new
                {
                    keyword = key,
                    cate = list.GroupBy(p => Category(p.Sub)).Select(g => new[] { g.Key[0], g.Key[3], g.Key[2], $"{g.Count()}", g.Key[0] == cid ? "1" : "0" }),
                    dislocal = found.Select(p => Place(p).Skip(3).Prepend(City(p)[5]).ToArray()).DistinctBy(string.Concat),
                    list = new { infocode = Ok, infotext = "", result = new { p = Pic(req), l = Page(list, Math.Max(page, 1), size > 0 ? size : 20, req) } },
                },
            });
        });
        app.MapGet("/api/map/zb/{lon}/{lat}", (double lon, double lat) =>
        {
            var buss = Data.Areas.Where(a => a.Lon != 0).MinBy(a => Meters(a.Lon, a.Lat, lon, lat));
            var district = Data.Areas.First(a => a.Id == buss.Pid);
            var city = Data.Cities.First(c => c[0] == district.Pid);
            return Json(new { infocode = Ok, infotext = "", result = new { city = new[] { city[0], city[4], city[5] },
                area = new[] { district.Id, district.Dir, district.Name }, buss = new[] { buss.Id, buss.Dir, buss.Name } } });
        });
        app.MapGet("/api/info/screening2/{v}/{ver}/{cateId}", (string cateId) =>
            Data.Categories.FirstOrDefault(c => c[0] == cateId && c[1] != "0") is { } sub
                ? Group([[sub[0], sub[2], WebUtility.UrlEncode(FilterXml(Data.Categories.First(c => c[0] == sub[1])[2])), Data.FilterVersion]])
                : Error(NoData, "没有筛选数据"));

        app.MapPost("/api/user/login", async (HttpRequest req) =>
        {
            var f = await req.ReadFormAsync();
            string[] user;
            lock (Lock) user = Data.Users.FirstOrDefault(u => u[0] == f["name"] && u[1] == f["pwd"]);
            return Json(new
            {
                infocode = Ok, infotext = user == null ? "用户名或密码错误" : "",
                result = new { result = user == null ? "0" : "1", userid = user?[2] ?? "" },
            });
        });
        app.MapPost("/api/user/reg", async (HttpRequest req) =>
        {
            var f = await req.ReadFormAsync();
            string name = f["name"], pwd = f["pwd"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd) || pwd != f["pwd2"]) return Error(NoData, "注册信息不完整");
            lock (Lock)
            {
                if (Data.Users.Any(u => u[0] == name)) return Json(new { infocode = NameTaken, infotext = new { name = "用户名已被注册" } });
                string id = $"{10001 + Data.Users.Count}";
                Data.Users.Add([name, pwd, id]);
                return Json(new { infocode = Ok, infotext = "注册成功", result = new { userid = id, message = new { result = "1" } } });
            }
        });
        app.MapPost("/api/user/leaveword", async (HttpRequest req) => Json(Store(Feedback, await req.ReadFormAsync())));
        app.MapPost("/api/info/vote", async (HttpRequest req) =>
        {
            var f = await req.ReadFormAsync();
            lock (Lock)
            {
                if (Reports.Any(r => r["userID"] == f["userID"] && r["infoID"] == f["infoID"])) return Error(Reported, "您已经举报过了");
                Store(Reports, f);
            }
            return Json(new { infocode = Ok, infotext = "", result = new { stat = "true" } });
        });
        app.MapPost("/api/app/addanalysis", async (HttpRequest req) => { Store(Statistics, await req.ReadFormAsync()); return Results.Text("1"); });
        return app;
    }

    // A CONNECT is answered "200 Connection established" and its bytes are piped to the TLS endpoint;
    // any other first request (an absolute-form http one, or a TLS hello) is left to Kestrel as it came.
    static async Task Tunnel(ConnectionContext conn, ConnectionDelegate next, WebApplication app)
    {
        var input = conn.Transport.Input;
        while (true)
        {
            var read = await input.ReadAsync();
            string head = Encoding.Latin1.GetString(read.Buffer.ToArray());
            if (read.IsCompleted || !head.StartsWith("CONNECT ", StringComparison.Ordinal) && !"CONNECT ".StartsWith(head, StringComparison.Ordinal))
            {
                input.AdvanceTo(read.Buffer.Start);
                await next(conn);
                return;
            }
            if (head.Contains("\r\n\r\n"))
            {
                input.AdvanceTo(read.Buffer.GetPosition(head.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4));
                break;
            }
            input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
        }
        await conn.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
        using var tls = new TcpClient();
        await tls.ConnectAsync(IPAddress.Loopback, new Uri(app.Urls.First(u => u.StartsWith("https:", StringComparison.Ordinal))).Port);
        var stream = tls.GetStream();
        await Task.WhenAny(input.CopyToAsync(stream), stream.CopyToAsync(conn.Transport.Output));
    }

    static X509Certificate2 MakeCertificate()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=api.example", key, HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        foreach (string host in new[] { "", "classifieds.", "wap.classifieds.", "mobile.", "listings.", "wap.listings.", "citylife." })
            names.AddDnsName("*." + host + "example");
        request.CertificateExtensions.Add(names.Build());
        using var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        // loaded again from its export, since SslStream on Windows takes no ephemeral key
        return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
    }

    static IResult Json(object reply) => Results.Text(JsonSerializer.Serialize(reply, Opts), "application/json; charset=utf-8", Encoding.UTF8);

    static IResult Error(string code, string text) => Json(new { infocode = code, infotext = text });

    // the group layout: "result" holds one group of positional rows
    static IResult Group(string[][] rows) => Json(new { infocode = Ok, infotext = "", result = new[] { rows } });

    static object Store(List<Dictionary<string, string>> store, IFormCollection form)
    {
        lock (Lock) store.Add(form.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()));
        return new { infocode = Ok, infotext = "", result = "1" };
    }

    static string[] Category(string dir) => Data.Categories.First(c => c[2] == dir);

    static string[] City(Post p) => Data.Cities.First(c => c[4] == Place(p)[0]);

    // city dir, district dir, business area dir, district name, business area name
    static string[] Place(Post p)
    {
        var buss = Data.Areas.First(a => a.Dir == p.Buss);
        var district = Data.Areas.First(a => a.Id == buss.Pid);
        return [Data.Cities.First(c => c[0] == district.Pid)[4], district.Dir, buss.Dir, district.Name, buss.Name];
    }

    // each district of the city, followed by its business areas: id, dirName, pid, name, proid, hot
    static IEnumerable<string[]> AreasOf(string cityId) => Data.Areas.Where(d => d.Pid == cityId)
        .SelectMany(d => Data.Areas.Where(b => b.Pid == d.Id).Prepend(d)).Select(a => new[] { a.Id, a.Dir, a.Pid, a.Name, a.Proid, a.Hot });

    static (double Lon, double Lat) Position(Post p)
    {
        var buss = Data.Areas.First(a => a.Dir == p.Buss);
        return (buss.Lon + int.Parse(p.Id) % 7 * 0.002, buss.Lat + int.Parse(p.Id) % 5 * 0.002);
    }

    static double Meters(double lon1, double lat1, double lon2, double lat2)
    {
        double r = Math.PI / 180, a = Math.Pow(Math.Sin((lat2 - lat1) * r / 2), 2)
            + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin((lon2 - lon1) * r / 2), 2);
        return 12742000 * Math.Asin(Math.Sqrt(a));
    }

    static string Pic(HttpRequest req) => req.Query["pic"] == "1" ? "1" : "0";

    // key= matches title or content; lotid/latid/range keep posts within range metres; any other
    // field matches a post's filter value, "a_b" as the range a <= value < b
    static bool Matches(Post p, IQueryCollection query)
    {
        var fields = p.Fields.Split('&').Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]);
        foreach (var (name, values) in query)
        {
            string v = values.ToString();
            if (v == "" || name is "pic" or "timstamp" or "tsp" or "delay" or "lotid" or "latid") continue;
            if (name == "key") { if (!(p.Title + p.Content).Contains(v)) return false; continue; }
            if (name == "range")
            {
                var (lon, lat) = Position(p);
                if (Meters(lon, lat, double.Parse(query["lotid"]), double.Parse(query["latid"])) > double.Parse(v)) return false;
                continue;
            }
            if (!fields.TryGetValue(name, out string own)) return false;
            string[] range = v.Split('_');
            if (range.Length == 2 ? !(double.Parse(own) >= (range[0] == "" ? double.MinValue : double.Parse(range[0]))
                    && double.Parse(own) < (range[1] == "" ? double.MaxValue : double.Parse(range[1]))) : own != v)
                return false;
        }
        return true;
    }

    // one page of list rows, newest first; their keys in the order the search parser reads them
    static object[] Page(IEnumerable<Post> posts, int page, int size, HttpRequest req)
    {
        bool located = double.TryParse(req.Query["lotid"], out double lon) & double.TryParse(req.Query["latid"], out double lat);
        return posts.OrderByDescending(p => p.Date).ThenBy(p => p.Id).Skip((page - 1) * size).Take(size).Select(p => (object)new
        {
            d = located ? $"{Meters(Position(p).Lon, Position(p).Lat, lon, lat):F0}米" : "",
            t = p.Title, z1 = $"{p.Date[5..]} {Place(p)[4]}",
            p = p.Pics > 0 && Pic(req) == "1" ? $"http://pic.example/tiny/{p.Id}_1.jpg" : "",
            sortid = "0", z2 = $"{p.Price[1]}{p.Price[2]}", z3 = p.Other, i = p.Id,
        }).ToArray();
    }

    static Dictionary<string, object> Detail(Post p)
    {
        var place = Place(p);
        var owner = Data.Users.First(u => u[0] == p.Owner);
        var (lon, lat) = Position(p);
        var detail = new Dictionary<string, object>
        {
            ["t"] = p.Title, ["c"] = p.Content, ["m"] = Convert.ToHexString(Encoding.UTF8.GetBytes(p.Phone)).ToLowerInvariant(),
            ["im"] = "", ["r"] = p.Person, ["a"] = $"{lon:F4}#{lat:F4}", ["v"] = $"{int.Parse(p.Id) % 97 + 10}", ["z"] = p.Date,
            ["cate"] = p.Sub, ["catename"] = Category(p.Sub)[3], ["url"] = $"http://m.classifieds.example/{place[0]}/{p.Sub}/{p.Id}x.shtml",
            ["sinacode"] = "", ["waring"] = "交易前请核实对方身份，谨防诈骗。", ["z2"] = p.Price,
            ["z3"] = $"区域#{place[3]}-{place[4]}|地址#{place[4]}附近", ["x"] = new[] { $"类别#{Category(p.Sub)[3]}", $"说明#{p.Other}" },
            ["user"] = new { username = owner[0], isonline = "1", usernickname = owner[0], userid = owner[2] },
        };
        if (p.Pics > 0) detail["p"] = Enumerable.Range(1, p.Pics).Select(n => $"http://pic.example/small/{p.Id}_{n}.jpg").ToArray();
        if (p.Fields.Contains("agent=1"))
        {
            detail["cb"] = $"公司#{place[4]}置业|门店#{place[4]}店";
            detail["ci"] = $"{place[4]}置业&nbsp;成立于2005年<br/>专业服务本区";
        }
        return detail;
    }

    // the filter form of a top-level category: ComboBox/RadioBox controls, each option a <field>
    static string FilterXml(string parentDir) => "<filter>" + string.Concat(Data.Filters[parentDir].Select(c =>
        $"<{c[0]} title=\"{c[2]}\" field=\"{c[1]}\" frontOrder=\"1\"><datatext>"
        + string.Concat(c.Skip(3).Select(o => o.Split(':'))
            .Select(o => $"<field name=\"{o[0]}\" value=\"{o[1]}\" key=\"{c[1]}\" default=\"false\"/>"))
        + $"</datatext></{c[0]}>")) + "</filter>";
}
