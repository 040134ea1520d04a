/*
 * Feeds a RecyclerView with one card per daily forecast. Each card shows the maximum and minimum
 * temperatures converted from Fahrenheit to Celsius, the day's phrase and icon, the date and a
 * city name. The adapter holds the forecast list and one city name shared by all rows.
 * OnCreateViewHolder inflates a card for the activity, OnBindViewHolder passes the row's forecast
 * plus that city name into the holder's BindData, and UpdateItem swaps both and rebinds
 * everything. The holder sets fonts and width-dependent text sizes once when created, keeps the
 * bound forecast and city, and opens WeatherActivity with that city when its card is tapped.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using CalleRix.Models;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Support.V4.Content;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using Android.Graphics;
using CalleRix.Utilities.Extensions;
using Android.Util;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardForecastWeatherAdapter : RecyclerView.Adapter
    {
        #region CLASS VARIABLES

        //Dashboard Forecast Weather
        Android.App.Activity _activity;
        /// <summary>
        /// The rows to show; ItemCount reads Count directly, so this must be non-null whenever the
        /// adapter is attached.
        /// </summary>
        List<DailyForecast> _lstdailyForecast;
        /// <summary>
        /// Shared by every row; the two-argument constructor leaves it null until UpdateItem
        /// supplies one.
        /// </summary>
        string _weatherCityName;
        #endregion

        #region INITIALIZATION METHODS

        //Dashboard Forecast Weather
        public DashboardForecastWeatherAdapter(Android.App.Activity activity, List<DailyForecast> lstdailyForecast)
        {
            _activity = activity;
            _lstdailyForecast = lstdailyForecast;
        }

        //Dashboard Forecast Weather
        public DashboardForecastWeatherAdapter(Android.App.Activity activity, List<DailyForecast> lstdailyForecast, string weatherCityName)
        {
            try
            {
                _activity = activity;
                _lstdailyForecast = lstdailyForecast;
                _weatherCityName = weatherCityName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region CLASS METHODS

        //Dashboard Forecast Weather

        public override int ItemCount
        {
            get { return _lstdailyForecast.Count; }
        }

        #endregion

        #region EVENTS

        //Dashboard Forecast Weather
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The holder is always the type built in OnCreateViewHolder, so the cast holds; every
            // row receives the same city name.
            try
            {
                (holder as DashboardForecastWeatherViewHolder).BindData(_lstdailyForecast[position], _weatherCityName);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //Dashboard Forecast Weather
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row view to the parent itself.
            View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.raw_dashboardforecast_weather, parent, false);
            return new DashboardForecastWeatherViewHolder(itemView, _activity);
        }

        //Dashboard Forecast Weather
        public void UpdateItem(List<DailyForecast> lstdailyForecast, string weatherCityName)
        {
            try
            {
                _lstdailyForecast = lstdailyForecast;
                _weatherCityName = weatherCityName;
                // Rebinds every visible row, since the list reference was replaced as a whole
                // rather than edited in place.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    public class DashboardForecastWeatherViewHolder : RecyclerView.ViewHolder
    {
        #region CLASS VARIABLES

        //Dashboard Forecast Weather
        Android.App.Activity _activity;
        Android.Support.V7.Widget.CardView lnrProductGrid;
        ImageView imgWeather;
        ImageView imgWeatherRight;
        TextView txtTempratureValue, txtPhraseValue, txtWeatherCityValue, txtTempreatureUnit, txtDate, txtTempreatureMax, txtTempratureValueMin, txtTempreatureUnitMin, txtTempreatureMin;
        /// <summary>
        /// Item and WeatherCityName are overwritten on each BindData; the click handler reads the
        /// city from here, so a recycled holder always acts on the row it last showed.
        /// </summary>
        CalleRix.Models.DailyForecast Item;
        string WeatherCityName;
        #endregion

        #region INITIALIZATION METHODS

        //Dashboard Forecast Weather
        public DashboardForecastWeatherViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;
                lnrProductGrid = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.lnrProductGrid);
                imgWeather = view.FindViewById<ImageView>(Resource.Id.imgWeather);
                imgWeatherRight = view.FindViewById<ImageView>(Resource.Id.imgWeatherRight);
                txtTempratureValue = view.FindViewById<TextView>(Resource.Id.txtTempratureValue);
                txtTempreatureUnit = view.FindViewById<TextView>(Resource.Id.txtTempreatureUnit);
                txtTempreatureMax = view.FindViewById<TextView>(Resource.Id.txtTempreatureMax);
                txtTempratureValueMin = view.FindViewById<TextView>(Resource.Id.txtTempratureValueMin);
                txtTempreatureUnitMin = view.FindViewById<TextView>(Resource.Id.txtTempreatureUnitMin);
                txtTempreatureMin = view.FindViewById<TextView>(Resource.Id.txtTempreatureMin);
                txtPhraseValue = view.FindViewById<TextView>(Resource.Id.txtPhraseValue);
                txtWeatherCityValue = view.FindViewById<TextView>(Resource.Id.txtWeatherCityValue);
                txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);

                txtTempratureValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTempreatureUnit.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtTempreatureMax.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtTempratureValueMin.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTempreatureUnitMin.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtTempreatureMin.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtPhraseValue.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtWeatherCityValue.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtTempreatureUnit.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);

                // The Min and Max captions are the same on every row, so they are set once at
                // creation rather than in BindData.
                txtTempreatureMin.Text = CalleRix.LocalizeStrings.LocalizationResources.DashboardWeather_Min;
                txtTempreatureMax.Text = CalleRix.LocalizeStrings.LocalizationResources.DashboardWeather_Max;

                DisplayMetrics displaymetrics = _activity.Resources.DisplayMetrics;
                var width = displaymetrics.WidthPixels;

                // Text sizes are chosen by screen width in pixels: widths up to 720 and up to 1820
                // both get 19/12/9 sp, and wider screens get 20/13/9 sp. For example, a
                // 1080-pixel-wide screen takes the middle branch.
                if (width <= 720)
                {
                    txtTempratureValue.SetTextSize(ComplexUnitType.Sp, 19.0f);
                    txtTempreatureUnit.SetTextSize(ComplexUnitType.Sp, 12.0f);
                    txtTempreatureMax.SetTextSize(ComplexUnitType.Sp, 9f);
                    txtTempratureValueMin.SetTextSize(ComplexUnitType.Sp, 19.0f);
                    txtTempreatureUnitMin.SetTextSize(ComplexUnitType.Sp, 12.0f);
                    txtTempreatureMin.SetTextSize(ComplexUnitType.Sp, 9f);
                }
                else if (width <= 1820)
                {
                    txtTempratureValue.SetTextSize(ComplexUnitType.Sp, 19.0f);
                    txtTempreatureUnit.SetTextSize(ComplexUnitType.Sp, 12.0f);
                    txtTempreatureMax.SetTextSize(ComplexUnitType.Sp, 9f);
                    txtTempratureValueMin.SetTextSize(ComplexUnitType.Sp, 19.0f);
                    txtTempreatureUnitMin.SetTextSize(ComplexUnitType.Sp, 12.0f);
                    txtTempreatureMin.SetTextSize(ComplexUnitType.Sp, 9f);
                }
                else
                {
                    txtTempratureValue.SetTextSize(ComplexUnitType.Sp, 20.0f);
                    txtTempreatureUnit.SetTextSize(ComplexUnitType.Sp, 13.0f);
                    txtTempreatureMax.SetTextSize(ComplexUnitType.Sp, 9f);
                    txtTempratureValueMin.SetTextSize(ComplexUnitType.Sp, 20.0f);
                    txtTempreatureUnitMin.SetTextSize(ComplexUnitType.Sp, 13.0f);
                    txtTempreatureMin.SetTextSize(ComplexUnitType.Sp, 9f);
                }

                // Removing before adding leaves exactly one handler on the card, even if this code
                // runs more than once for the same view.
                lnrProductGrid.Click -= LnrProductGrid_Click;
                lnrProductGrid.Click += LnrProductGrid_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region CLASS METHODS



        #endregion

        #region EVENTS

        //Dashboard Forecast Weather
        private void LnrProductGrid_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_activity, typeof(WeatherActivity));
                // WeatherActivity receives the city in the "city" extra; it is null when no city
                // name was ever given to the adapter.
                intent.PutExtra("city", WeatherCityName);
                _activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region BIND 

        public void BindData(CalleRix.Models.DailyForecast _item, string _weatherCityName)
        {
            try
            {
                Item = _item;
                // The city name is kept so a later card tap can pass it on.
                WeatherCityName = _weatherCityName;

                //Fahrenheit to Celsius
                double maxCelsius = ((Item.Temperature.Maximum.Value - 32) * 5 / 9);
                // Celsius is (F − 32) × 5 / 9, so 86 becomes 30. Math.Truncate then cuts to two
                // decimals toward zero with no rounding up, so 21.118 becomes 21.11 and −1.239
                // becomes −1.23.
                double maxCelsiusRounded = Math.Truncate((maxCelsius) * 100) / 100;

                double minCelsius = ((Item.Temperature.Minimum.Value - 32) * 5 / 9);
                // The same conversion and truncation, applied to the minimum.
                double minCelsiusRounded = Math.Truncate((minCelsius) * 100) / 100;

                // double.ToString uses the current culture, so the decimal separator follows the
                // device locale.
                txtTempratureValue.Text = string.Format("{0}°", maxCelsiusRounded.ToString());
                txtTempreatureUnit.Text = string.Format("{0}", "C");

                txtTempratureValueMin.Text = string.Format("{0}°", minCelsiusRounded.ToString());
                txtTempreatureUnitMin.Text = string.Format("{0}", "C");

                txtPhraseValue.Text = Item.Day.IconPhrase;
                txtWeatherCityValue.Text = Item.Date.ToString("dd/MM/yyyy");
                txtDate.Text = WeatherCityName;
                // Icon numbers are left-padded to two digits, so 7 becomes "07" and 12 stays "12",
                // before being placed into the BaseWeatherIconUrl format string.
                var iconImage = Item.Day.Icon.ToString().Length == 1 ? "0" + Item.Day.Icon.ToString() : Item.Day.Icon.ToString();
                var iconurl = string.Format(Configuration.BaseWeatherIconUrl, iconImage);
                // Loads the icon from that URL into imgWeather, passing the ic_loader drawable
                // along with two false flags.
                Utils.SetRemoteImage(imgWeather, iconurl, false, false, ContextCompat.GetDrawable(_activity, Resource.Drawable.ic_loader));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region UI EVENTS



        #endregion
    }

    #region SCALE IMAGE VIEW EVENT ARGS

    /// <summary>
    /// Carries a clicked row's view and its position in the list.
    /// </summary>
    public class DashboardForecastWeatherAdapterClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }

    #endregion
}
