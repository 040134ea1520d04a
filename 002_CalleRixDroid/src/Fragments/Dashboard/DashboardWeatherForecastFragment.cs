/*
 * Shows one day's forecast card on the dashboard: maximum and minimum temperature converted to
 * Celsius, the day phrase, the date, the city and a remote weather icon. Tapping it opens
 * WeatherActivity for that city. NewInstance stores the forecast as JSON and the city as a plain
 * string in the arguments; OnViewCreated reads both back, and the click handler, attached between
 * OnResume and OnPause, passes the city on.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Dashboard
{
    public class DashboardWeatherForecastFragment : BaseFragment
    {
        LinearLayout lnrWeatherForecast;
        DailyForecast forecastItem;
        string weatherCity;

        public static DashboardWeatherForecastFragment NewInstance(DailyForecast forecastitem, string weathercity)
        {
            DashboardWeatherForecastFragment f = new DashboardWeatherForecastFragment();
            Bundle b = new Bundle();
            b.PutString("WeatherForecast", JsonConvert.SerializeObject(forecastitem));
            // The city is stored as a plain string next to the JSON forecast; both keys are read
            // back together in OnViewCreated.
            b.PutString("WeatherCity", weathercity);
            f.Arguments = b;
            return f;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_dashboard_weather_forecast, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                lnrWeatherForecast = view.FindViewById<LinearLayout>(Resource.Id.lnrWeatherForecast);
                ImageView imgWeather = view.FindViewById<ImageView>(Resource.Id.imgWeather);
                TextView txtMaxTemperature = view.FindViewById<TextView>(Resource.Id.txtMaxTemperature);
                TextView txtMaxTitle = view.FindViewById<TextView>(Resource.Id.txtMaxTitle);
                TextView txtMinTemperature = view.FindViewById<TextView>(Resource.Id.txtMinTemperature);
                TextView txtMinTitle = view.FindViewById<TextView>(Resource.Id.txtMinTitle);
                TextView txtPhrase = view.FindViewById<TextView>(Resource.Id.txtPhrase);
                TextView txtForecastDate = view.FindViewById<TextView>(Resource.Id.txtForecastDate);
                TextView txtWeatherCity = view.FindViewById<TextView>(Resource.Id.txtWeatherCity);

                txtMaxTemperature.SetTypeface(FontFactory.GetGothaProMedium(base.Activity), TypefaceStyle.Normal);
                txtMinTemperature.SetTypeface(FontFactory.GetGothaProMedium(base.Activity), TypefaceStyle.Normal);
                txtMaxTitle.SetTypeface(FontFactory.GetGothaProRegular(base.Activity), TypefaceStyle.Normal);
                txtMinTitle.SetTypeface(FontFactory.GetGothaProRegular(base.Activity), TypefaceStyle.Normal);
                txtPhrase.SetTypeface(FontFactory.GetGothaProRegular(base.Activity), TypefaceStyle.Normal);
                txtForecastDate.SetTypeface(FontFactory.GetGothaProRegular(base.Activity), TypefaceStyle.Normal);
                txtWeatherCity.SetTypeface(FontFactory.GetGothaProMedium(base.Activity), TypefaceStyle.Normal);
                txtMaxTitle.Text = LocalizationResources.DashboardWeather_Max;
                txtMinTitle.Text = LocalizationResources.DashboardWeather_Min;

                // The city is read only when the forecast key exists. Without that key
                // forecastItem stays null, the conversion below throws, and the catch logs it,
                // leaving only the fonts and the Max/Min titles set.
                if (base.Arguments != null && base.Arguments.ContainsKey("WeatherForecast"))
                {
                    forecastItem = JsonConvert.DeserializeObject<DailyForecast>(base.Arguments.GetString("WeatherForecast"));
                    weatherCity = base.Arguments.GetString("WeatherCity");
                }

                //Fahrenheit to Celsius
                double maximum = Math.Truncate((forecastItem.Temperature.Maximum.Value - 32) * 5 / 9 * 100) / 100;
                // Each value is converted with (F - 32) * 5 / 9 and then cut, not rounded, to two
                // decimals by scaling by 100, truncating and dividing back. Example: 70 gives 38 *
                // 5 / 9 = 21.111…, times 100 is 2111.1…, truncated to 2111, shown as 21.11°C.
                // Truncation goes toward zero, so 25 gives −3.888… and shows −3.88°C.
                double minimum = Math.Truncate((forecastItem.Temperature.Minimum.Value - 32) * 5 / 9 * 100) / 100;
                txtMaxTemperature.Text = string.Format("{0}°C", maximum);
                txtMinTemperature.Text = string.Format("{0}°C", minimum);
                txtPhrase.Text = forecastItem.Day.IconPhrase;
                // In this custom format "/" is the current culture's date separator, so the shown
                // separator can differ from a slash.
                txtForecastDate.Text = forecastItem.Date.ToString("dd/MM/yyyy");
                txtWeatherCity.Text = weatherCity;

                // One-digit icon numbers get a leading zero so each icon code has at least two
                // characters, e.g. 7 becomes "07" while 12 stays "12". The code is slotted into
                // Configuration.BaseWeatherIconUrl, with ic_loader passed as the placeholder
                // drawable.
                var iconImage = forecastItem.Day.Icon.ToString().Length == 1 ? "0" + forecastItem.Day.Icon.ToString() : forecastItem.Day.Icon.ToString();
                Utils.SetRemoteImage(imgWeather, string.Format(Configuration.BaseWeatherIconUrl, iconImage), false, false, ContextCompat.GetDrawable(base.Activity, Resource.Drawable.ic_loader));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached on resume and removed on pause, so taps open WeatherActivity only while
                // this card is active, and the handler is never attached twice.
                lnrWeatherForecast.Click += LnrWeatherForecast_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                lnrWeatherForecast.Click -= LnrWeatherForecast_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void LnrWeatherForecast_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(base.Activity, typeof(WeatherActivity));
                // Only the city is handed over, under the "city" extra; no forecast data from this
                // card goes to WeatherActivity.
                i.PutExtra("city", weatherCity);
                base.Activity.StartActivity(i);
                Utils.EnterAnim(base.Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
