/*
 * Feeds a view pager with one page per daily forecast, passing that day's forecast and a shared
 * city name to each page's fragment. Count is 0 until SetWeatherItems supplies the list, so the
 * pager starts empty.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using CalleRix.Droid.Fragments.Dashboard;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardWeatherForecastPagerAdapter : FragmentStatePagerAdapter
    {
        private List<DailyForecast> _lstdailyForecast;
        private string weathercity;
        public DashboardWeatherForecastPagerAdapter(FragmentManager fm) : base(fm)
        {

        }

        public override int Count
        {
            get
            {
                if (_lstdailyForecast != null)
                    return _lstdailyForecast.Count;


                return 0;
            }
        }

        public override Fragment GetItem(int position)
        {
            return DashboardWeatherForecastFragment.NewInstance(_lstdailyForecast[position], weathercity);
        }

        /// <summary>
        /// Sets the list and the city together before notifying, so every page built after the
        /// refresh gets the same city. A null list brings the pager back to zero pages.
        /// </summary>
        public void SetWeatherItems(List<DailyForecast> lstdailyForecast, string _weathercity)
        {
            try
            {
                _lstdailyForecast = lstdailyForecast;
                weathercity = _weathercity;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardWeatherForecastPagerAdapter.cs", "SetWeatherItems", 41);
            }
        }
    }
}
