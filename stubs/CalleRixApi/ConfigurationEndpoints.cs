// Stand-in for the CalleRix server: configuration lists (countries to villages, return types, advertisements).
using System;
using System.Linq;

namespace CalleRixApi
{
    /// <summary>
    /// Serves the place lists, narrowed to a parent id when one is nonzero, and unexpired
    /// advertisements in index order, all through Api.Page.
    /// </summary>
    public static class ConfigurationEndpoints
    {
        public static void Map(Api api)
        {
            var s = api.S;
            var seeded = DateTime.UtcNow;

            api.Get("/Configuration/Country", c => Api.Page(c, s.Countries, x => seeded, null, x => x));

            api.Get("/Configuration/State", c => Api.Page(c, s.States.Where(x => c.Int("CountryId") == 0 || x.CountryId == c.Int("CountryId")), x => seeded, null, x => x));

            api.Get("/Configuration/District", c => Api.Page(c, s.Districts.Where(x => c.Int("StateId") == 0 || x.StateId == c.Int("StateId")), x => seeded, null, x => x));

            api.Get("/Configuration/Taluka", c => Api.Page(c, s.Talukas.Where(x => c.Int("DistrictId") == 0 || x.DistrictId == c.Int("DistrictId")), x => seeded, null, x => x));

            api.Get("/Configuration/Village", c => Api.Page(c, s.Villages.Where(x => c.Int("TalukaId") == 0 || x.TalukaId == c.Int("TalukaId")), x => seeded, null, x => x));

            api.Get("/Configuration/OrderReturnType", c => Api.Page(c, s.ReturnTypes, x => seeded, null, x => x));

            api.Get("/Configuration/Advertisement", c => Api.Page(c, s.Advertisements.Where(x => x.ExpiryDate >= s.Now).OrderBy(x => x.Index), x => seeded, null, x => x));
        }
    }
}
