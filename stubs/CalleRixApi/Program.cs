// Stand-in for the CalleRix server (and AccuWeather): host, bearer check, and the helpers every area uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CalleRix.Helpers;
using CalleRix.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CalleRixApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = ApiServer.Build(args, Console.Out);
            app.Run();
        }
    }

    public static class ApiServer
    {
        /// <summary>
        /// Paths answered without a bearer token (sign-up, sign-in, pickers used before sign-in, the pages a
        /// browser opens, files, and the AccuWeather stand-in). Every other call answers 401 without a valid token.
        /// </summary>
        static readonly string[] AnonymousPrefixes =
        {
            "/token", "/api/account/login", "/api/account/register", "/api/account/otpvefiy", "/api/account/sendotp",
            "/api/account/forgotpassword", "/api/account/setpassword", "/api/account/getlangauge", "/configuration/",
            "/pagesetting/", "/uploadfiles", "/uploads/", "/images/", "/locations/", "/forecasts/", "/payment/",
            "/invoice/", "/base/"
        };

        /// <summary>
        /// Builds the server. args take --urls (default http://127.0.0.1:5080) and --seed (default seed.json beside
        /// the program); log receives the server's log, where the OTPs and SMS texts appear.
        /// </summary>
        public static WebApplication Build(string[] args, TextWriter log)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");

            var store = Store.Load(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), log);
            var app = builder.Build();

            app.Lifetime.ApplicationStarted.Register(() =>
            {
                foreach (var address in app.Urls)
                {
                    store.Log($"CalleRix API stand-in listening on {address.TrimEnd('/')}/");
                }
            });

            // The core asks for "/api/Account/GetProfile" after a base URL that ends in "/": fold the double slash.
            app.Use(async (ctx, next) =>
            {
                if (ctx.Request.Path.HasValue && ctx.Request.Path.Value.Contains("//"))
                {
                    ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value, "/{2,}", "/"));
                }
                await next();
            });

            app.Use(async (ctx, next) =>
            {
                var path = ctx.Request.Path.Value?.ToLowerInvariant() ?? "/";
                var header = ctx.Request.Headers.Authorization.ToString();
                string userId = null;
                if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                {
                    lock (store.Gate)
                    {
                        store.Tokens.TryGetValue(header.Substring(7).Trim(), out userId);
                    }
                }
                ctx.Items["userId"] = userId;
                if (userId == null && path != "/" && !AnonymousPrefixes.Any(p => path.StartsWith(p)))
                {
                    ctx.Response.StatusCode = 401;
                    ctx.Response.ContentType = "application/json";
                    await ctx.Response.WriteAsync("{\"Message\":\"Authorization has been denied for this request.\"}");
                    return;
                }
                try
                {
                    await next();
                }
                catch (Exception ex)
                {
                    store.Log($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} failed: {ex}");
                    if (!ctx.Response.HasStarted)
                    {
                        ctx.Response.StatusCode = 500;
                    }
                }
            });
            app.UseRouting();

            var api = new Api(app, store);
            AccountEndpoints.Map(api);
            ConfigurationEndpoints.Map(api);
            ShopEndpoints.Map(api);
            ContentEndpoints.Map(api);
            DealerEndpoints.Map(api);
            MediaEndpoints.Map(api);
            WeatherEndpoints.Map(api);
            PaymentEndpoints.Map(api);
            app.MapGet("/", () => Results.Text("CalleRix API stand-in"));
            return app;
        }
    }

    /// <summary>
    /// One request: its query (read as the core writes it, unencoded), body, signed-in user and the state.
    /// </summary>
    public class Call
    {
        public HttpContext Http { get; set; }

        public Store S { get; set; }

        public string Body { get; set; }

        public UserRecord User { get; set; }

        public string UserId => User?.User.UserId;

        public string BaseUrl => $"{Http.Request.Scheme}://{Http.Request.Host}/";

        public string Q(string name)
        {
            var value = Http.Request.Query[name].FirstOrDefault();
            return value == null || value == "null" ? null : value;
        }

        public int Int(string name, int defaultValue = 0)
        {
            return int.TryParse(Q(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public double Double(string name)
        {
            var text = Q(name)?.Replace(',', '.');
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        public bool Bool(string name)
        {
            return bool.TryParse(Q(name), out var value) && value;
        }

        /// <summary>
        /// A local date or time as the core writes it (yyyy-MM-ddTHH:mm:ss, yyyy/MM/dd, yyyy-MM-dd or MM-dd-yyyy).
        /// </summary>
        public DateTime? Date(string name)
        {
            return Store.ParseDate(Q(name), DateTimeStyles.AssumeLocal);
        }

        /// <summary>
        /// BaseService's since: the UTC time of the previous call.
        /// </summary>
        public DateTime? Since => Store.ParseDate(Q("since"), DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

        public T Json<T>()
        {
            return string.IsNullOrWhiteSpace(Body) ? default(T) : JsonConvert.DeserializeObject<T>(Body);
        }
    }

    /// <summary>
    /// Route helpers: each handler runs under the state's lock and returns a body to send as JSON, or an IResult.
    /// </summary>
    public class Api
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new ModelResolver(), NullValueHandling = NullValueHandling.Ignore };

        readonly WebApplication app;

        public Store S { get; }

        public Api(WebApplication app, Store store)
        {
            this.app = app;
            S = store;
        }

        public void Get(string pattern, Func<Call, object> handler) => Map(pattern, "GET", handler);

        public void Post(string pattern, Func<Call, object> handler) => Map(pattern, "POST", handler);

        public void Put(string pattern, Func<Call, object> handler) => Map(pattern, "PUT", handler);

        public void Delete(string pattern, Func<Call, object> handler) => Map(pattern, "DELETE", handler);

        void Map(string pattern, string verb, Func<Call, object> handler)
        {
            app.MapMethods(pattern, new[] { verb }, async (HttpContext ctx) =>
            {
                string body = null;
                if (ctx.Request.HasFormContentType)
                {
                    await ctx.Request.ReadFormAsync();
                }
                else
                {
                    using (var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8))
                    {
                        body = await reader.ReadToEndAsync();
                    }
                }
                var call = new Call { Http = ctx, S = S, Body = body };
                object reply;
                lock (S.Gate)
                {
                    call.User = S.UserById(ctx.Items["userId"] as string);
                    reply = handler(call);
                }
                return reply as IResult ?? Json(reply);
            });
        }

        public static IResult Json(object value, int status = 200)
        {
            return Results.Content(JsonConvert.SerializeObject(value, Settings), "application/json", Encoding.UTF8, status);
        }

        public static ServiceResult<object> Ok(object result)
        {
            return new ServiceResult<object> { Status = StatusType.Success, Result = result };
        }

        public static ServiceResult<object> Fail(string message, object result = null)
        {
            return new ServiceResult<object> { Status = StatusType.Failed, ErrorMessage = message, Result = result };
        }

        /// <summary>
        /// A list answer as BaseService expects: with since, only the rows changed from then on and the ids
        /// removed since (DeletedIds, rows of the service's own table); with earlierThan, the rows dated before it;
        /// then offset and limit. Lists that the app replaces whole in its cache (modified null) ignore since.
        /// </summary>
        public static ServiceResult<object> Page<T>(Call c, IEnumerable<T> rows, Func<T, DateTime> modified, Func<T, DateTime> date, Func<T, object> shape, string kind = null)
        {
            var since = modified == null ? null : c.Since;
            if (since != null)
            {
                rows = rows.Where(r => modified(r) >= since.Value);
            }
            var earlierThan = c.Q("earlierThan") == null ? null : c.Date("earlierThan");
            if (earlierThan != null && date != null)
            {
                rows = rows.Where(r => date(r) < earlierThan.Value);
            }
            var page = rows.Skip(Math.Max(0, c.Int("offset"))).Take(c.Int("limit", 30)).Select(shape).ToList();
            return new ServiceResult<object>
            {
                Status = StatusType.Success,
                Result = page,
                DeletedIds = since != null && kind != null ? c.S.DeletedSince(kind, c.UserId, since.Value) : null
            };
        }

        /// <summary>
        /// Writes the core's models as the real server did: stored properties only, not the computed ones
        /// (LocaleName, ImageUrl, ...) that the app derives itself.
        /// </summary>
        class ModelResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is PropertyInfo info && !info.CanWrite && info.DeclaringType.Assembly == typeof(User).Assembly)
                {
                    property.ShouldSerialize = _ => false;
                }
                return property;
            }
        }
    }
}
