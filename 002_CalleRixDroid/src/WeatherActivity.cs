/*
 * Shows a weather screen with the passed city name, today's forecast in a header and the following
 * days in a list. OnCreate looks up the views, sets texts and fonts, creates a DashboardViewModel
 * and calls BindData. BindData reads WeatherItems.DailyForecasts, fills the header from the first
 * entry, then removes that entry and hands the rest to WeatherDeatilAdapter. Any exception,
 * including one from an empty or missing forecast list, is caught and logged, leaving the screen
 * partly filled.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.ViewModels;

namespace CalleRix.Droid
{

    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/AppTheme")]
    public class WeatherActivity : BaseActivity
    {
        ImageView imgWeather, imgLocaion;
        TextView txtTitleToolbar, txtnextdayWeatherDetail;
        TextView txtWeatherCityName;
        TextView txtTempratureValue, txtTempreatureUnit, txtTempratureValueMin, txtTempreatureUnitMin, txtPhraseValue, txtWeatherCityValue;
        RecyclerView recWeatherDetail;
        WeatherDeatilAdapter weatherDeatilAdapter;
        List<CalleRix.Models.DailyForecast> _lstdailyForecast = new List<CalleRix.Models.DailyForecast>();
        public CalleRix.ViewModels.DashboardViewModel _dashboardViewModel;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.WeatherDetailFragment);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                // SetUpActionBar must follow SetContentView because the toolbar is looked up in
                // the inflated layout. It also installs the back arrow that OnOptionsItemSelected
                // handles.
                SetUpActionBar(toolbar);

                txtnextdayWeatherDetail = FindViewById<TextView>(Resource.Id.txtnextdayWeatherDetail);
                txtWeatherCityName = FindViewById<TextView>(Resource.Id.txtWeatherCityName);
                txtTempratureValue = FindViewById<TextView>(Resource.Id.txtTempratureValue);
                txtTempreatureUnit = FindViewById<TextView>(Resource.Id.txtTempreatureUnit);
                txtTempratureValueMin = FindViewById<TextView>(Resource.Id.txtTempratureValueMin);
                txtTempreatureUnitMin = FindViewById<TextView>(Resource.Id.txtTempreatureUnitMin);
                txtPhraseValue = FindViewById<TextView>(Resource.Id.txtPhraseValue);
                txtWeatherCityValue = FindViewById<TextView>(Resource.Id.txtWeatherCityValue);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);
                imgWeather = FindViewById<ImageView>(Resource.Id.imgWeather);
                imgLocaion = FindViewById<ImageView>(Resource.Id.imgLocaion);
                recWeatherDetail = FindViewById<RecyclerView>(Resource.Id.recWeatherDetail);
                recWeatherDetail.SetLayoutManager(new LinearLayoutManager(this));
                // ContextCompat.GetColor returns a packed ARGB int, which the Color constructor
                // turns back into a Color for the tint.
                imgLocaion.SetColorFilter(new Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.light)));


                txtnextdayWeatherDetail.Text = LocalizeStrings.LocalizationResources.NextFewDaysforcast;
                txtTitleToolbar.Text = LocalizeStrings.LocalizationResources.Weatherinformation;


                txtWeatherCityValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtTitleToolbar.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtnextdayWeatherDetail.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtWeatherCityName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                // The city comes only from the 'city' extra, so if the starter passed none the
                // header name stays empty.
                var city = this.Intent.GetStringExtra("city");
                txtWeatherCityName.Text = city;
                _dashboardViewModel = new DashboardViewModel();
                BindData();

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// The toolbar's home arrow is routed here too, so both paths finish the activity and then
        /// call ExitAnim.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Helper.Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // Android.Resource.Id.Home is the id the action bar gives its up button, which
                    // SetUpActionBar enabled.
                    case Android.Resource.Id.Home:
                        this.OnBackPressed();
                        return true;

                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }
        void BindData()
        {
            try
            {
                // Index 0 of this list is treated as the current day. An empty or null list throws
                // here or just below, and the catch only logs it.
                _lstdailyForecast = _dashboardViewModel.WeatherItems.DailyForecasts;

                // Converts Fahrenheit to Celsius, then truncates toward zero to two decimals. A
                // maximum of 70 gives 21.111..., which times 100 is 2111.1, truncated to 2111, so
                // 21.11 is shown. A negative result such as -5.678 becomes -5.67, not -5.68.
                double maxCelsius = (_lstdailyForecast[0].Temperature.Maximum.Value - 32) * 5 / 9; //float temp in celcius
                var convert1DP = Math.Truncate(maxCelsius * 100) / 100;

                double minCelsius = (_lstdailyForecast[0].Temperature.Minimum.Value - 32) * 5 / 9; //float temp in celcius
                var convert1DPMin = Math.Truncate(minCelsius * 100) / 100;

                txtTempratureValue.Text = string.Format("{0}°", convert1DP.ToString());
                txtTempreatureUnit.Text = string.Format("{0}", "C");
                txtTempratureValueMin.Text = string.Format("{0}°", convert1DPMin.ToString());
                txtTempreatureUnitMin.Text = string.Format("{0}", "C");
                txtPhraseValue.Text = _lstdailyForecast[0].Day.IconPhrase;
                // In this format string '/' is the culture's date separator, so the separator
                // shown can differ from a slash.
                txtWeatherCityValue.Text = _lstdailyForecast[0].Date.ToString("dd/MM/yyyy");

                // Pads single-digit icon numbers with a zero, so icon 7 becomes '07' and 12 stays
                // '12', before the code is placed into BaseWeatherIconUrl.
                string IconCode = _lstdailyForecast[0].Day.Icon.ToString().Length == 1 ? "0" + _lstdailyForecast[0].Day.Icon.ToString() : _lstdailyForecast[0].Day.Icon.ToString();
                var strIconUrl = string.Format(CalleRix.Helpers.Configuration.BaseWeatherIconUrl, IconCode);
                CalleRix.Droid.Helper.Utils.SetRemoteImage(imgWeather, strIconUrl, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.loading));

                // On the first bind the first entry is removed from the same list object the
                // header just used, so the adapter lists only the later days. A later bind passes
                // the list as read, without that removal.
                if (weatherDeatilAdapter == null)
                {
                    _lstdailyForecast.RemoveAt(0);
                    weatherDeatilAdapter = new WeatherDeatilAdapter(this, _lstdailyForecast);
                    recWeatherDetail.SetAdapter(weatherDeatilAdapter);
                }
                else
                {
                    weatherDeatilAdapter.UpdateItem(_lstdailyForecast);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
