// Stand-in for AccuWeather: the geoposition search and the 5-day daily forecast, computed from the place asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace CalleRixApi
{
    public static class WeatherEndpoints
    {
        /// <summary>
        /// AccuWeather icon numbers (day, night) with their phrase in English, Hindi and Gujarati.
        /// </summary>
        static readonly (int Day, int Night, string En, string Hi, string Gu)[] Skies =
        {
            (1, 33, "Sunny", "धूप", "તડકો"),
            (2, 34, "Mostly sunny", "अधिकतर धूप", "મોટે ભાગે તડકો"),
            (3, 35, "Partly sunny", "आंशिक धूप", "આંશિક તડકો"),
            (4, 36, "Intermittent clouds", "रुक-रुक कर बादल", "વચ્ચે વચ્ચે વાદળો"),
            (6, 38, "Mostly cloudy", "अधिकतर बादल", "મોટે ભાગે વાદળછાયું"),
            (12, 12, "Showers", "बौछारें", "ઝાપટાં")
        };

        public static void Map(Api api)
        {
            var s = api.S;

            // AccuWeather rejects calls that have no apikey query value; neither route here reads
            // apikey, so any key, or none, is accepted.
            api.Get("/locations/v1/cities/geoposition/search", c =>
            {
                var parts = (c.Q("q") ?? "").Split(',');
                if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                    || Math.Abs(lat) > 90 || Math.Abs(lon) > 180)
                {
                    return Api.Json(new { Code = "400", Message = "Invalid value for q: give latitude,longitude." }, 400);
                }
                // AccuWeather answers with its own location key, but here the key packs the point
                // rounded to 0.01°, so every valid point, even at sea, gets one: 23.02,72.57 gives
                // 11302*100000+25257 = 1130225257.
                var key = (int)Math.Round((lat + 90) * 100) * 100000 + (int)Math.Round((lon + 180) * 100);
                var name = Nearest(s, lat, lon) ?? string.Format(CultureInfo.InvariantCulture, "{0:0.00}, {1:0.00}", lat, lon);
                // Country is always India here, whatever the point.
                return new
                {
                    Version = 1, Key = key.ToString(CultureInfo.InvariantCulture), Type = "City", Rank = 55, LocalizedName = name, EnglishName = name,
                    Country = new { ID = "IN", LocalizedName = "India", EnglishName = "India" },
                    GeoPosition = new { Latitude = lat, Longitude = lon }
                };
            });

            api.Get("/forecasts/v1/daily/5day/{key}", c =>
            {
                if (!int.TryParse(c.Http.Request.RouteValues["key"] as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var key) || key < 0 || key % 100000 > 36000 || key / 100000 > 18000)
                {
                    return Api.Json(new { Code = "400", Message = "Invalid location key." }, 400);
                }
                var lat = key / 100000 / 100.0 - 90;
                // AccuWeather returns Celsius for metric=true and supports many languages; here
                // metric is ignored, so values stay in °F, and only hi and gu are translated, with
                // any other language giving English.
                var language = c.Q("language") ?? "en";
                var days = Enumerable.Range(0, 5).Select(i => Day(key, lat, s.Now.Date.AddDays(i), language)).ToList();
                return new
                {
                    Headline = new { EffectiveDate = days[0].Date, EffectiveEpochDate = days[0].EpochDate, Severity = 7, Text = days[0].Day.IconPhrase, Category = "" },
                    DailyForecasts = days
                };
            });
        }

        /// <summary>
        /// One day's forecast: warmer nearer the tropic and in summer, with a day-to-day swing taken from the key and
        /// the date (no randomness: the same place and day always give the same answer). Temperatures in °F.
        /// </summary>
        static Forecast Day(int key, double lat, DateTime date, string language)
        {
            var dayNumber = (int)(date - new DateTime(2000, 1, 1)).TotalDays;
            var season = Math.Sin(2 * Math.PI * (date.DayOfYear - 80) / 365.0) * (lat >= 0 ? 1 : -1);
            var maxC = 36 - 0.45 * Math.Abs(lat - 20) + 4 * season + ((key % 7 + dayNumber * 3) % 7 - 3);
            var minC = maxC - 9 - (key + dayNumber) % 4;
            var sky = Skies[(key % 5 + dayNumber) % Skies.Length];
            var phrase = language == "hi" ? sky.Hi : language == "gu" ? sky.Gu : sky.En;
            var at = new DateTimeOffset(date.AddHours(7));
            return new Forecast
            {
                Date = at,
                EpochDate = (int)at.ToUnixTimeSeconds(),
                Temperature = new Temperatures { Minimum = new Reading { Value = Math.Round(minC * 9 / 5 + 32) }, Maximum = new Reading { Value = Math.Round(maxC * 9 / 5 + 32) } },
                Day = new Sky { Icon = sky.Day, IconPhrase = phrase },
                Night = new Sky { Icon = sky.Night, IconPhrase = phrase }
            };
        }

        /// <summary>
        /// The name of the nearest village or taluka within 30 km.
        /// </summary>
        static string Nearest(Store s, double lat, double lon)
        {
            var places = s.Villages.Select(v => (v.Name, v.Lat, v.Long)).Concat(s.Talukas.Select(t => (t.Name, t.Lat, t.Long)));
            var nearest = places.Select(p => (p.Name, Km: Km(lat, lon, double.Parse(p.Lat, CultureInfo.InvariantCulture), double.Parse(p.Long, CultureInfo.InvariantCulture))))
                .OrderBy(p => p.Km).FirstOrDefault();
            return nearest.Name != null && nearest.Km <= 30 ? Store.En(nearest.Name) : null;
        }

        static double Km(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        class Forecast
        {
            public DateTimeOffset Date { get; set; }
            public int EpochDate { get; set; }
            public Temperatures Temperature { get; set; }
            public Sky Day { get; set; }
            public Sky Night { get; set; }
            public List<string> Sources { get; set; } = new List<string> { "CalleRix stand-in" };
        }

        class Temperatures
        {
            public Reading Minimum { get; set; }
            public Reading Maximum { get; set; }
        }

        class Reading
        {
            public double Value { get; set; }
            public string Unit { get; set; } = "F";
            public int UnitType { get; set; } = 18;
        }

        class Sky
        {
            public int Icon { get; set; }
            public string IconPhrase { get; set; }
        }
    }
}
