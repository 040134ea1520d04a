/*
 * Feeds daily forecasts into a RecyclerView and shares cached fonts. WeatherDeatilAdapter keeps a
 * list reference, inflates one WeatherDetailItem row per view holder and hands the item at each
 * position to WeatherDetailViewHolder.BindData. BindData repeats the header's work: Fahrenheit to
 * Celsius truncated to two decimals, the date text and a remote icon. FontFactory loads each font
 * asset on first request and keeps it in a static field shared by all callers.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid
{
    public class WeatherDeatilAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _activity;
        List<DailyForecast> _lstdailyForecast;
        /// <summary>
        /// The list is kept by reference, not copied, so later changes the caller makes to it
        /// appear once the adapter is notified.
        /// </summary>
        public WeatherDeatilAdapter(Android.App.Activity activity, List<DailyForecast> lstdailyForecast)
        {
            _activity = activity;

            _lstdailyForecast = lstdailyForecast;
        }
        /// <summary>
        /// This is read on every layout pass, so the count follows the current list.
        /// </summary>
        public override int ItemCount
        {
            get { return _lstdailyForecast.Count; }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The cast holds because OnCreateViewHolder creates only WeatherDetailViewHolder
                // instances.
                WeatherDetailViewHolder weatherDetailViewHolder = (WeatherDetailViewHolder)holder;
                weatherDetailViewHolder.BindData(_lstdailyForecast[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView attaches the row itself. The parent is
            // still passed so the item layout's layout params are resolved against it.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.WeatherDetailItem, parent, false);
            return new WeatherDetailViewHolder(itemView, _activity);
        }
        /// <summary>
        /// Replaces the list reference and redraws every row, because NotifyDataSetChanged gives no
        /// per-item change information.
        /// </summary>
        public void UpdateItem(List<DailyForecast> lstdailyForecast)
        {
            try
            {
                _lstdailyForecast = lstdailyForecast;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class WeatherDetailViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _activity;
        ImageView imgWeather;
        TextView txtTempratureValue, txtPhraseValue, txtWeatherCityValue, txtTempreatureUnit, txtTempratureValueMin, txtTempreatureUnitMin;
        global::CalleRix.Models.DailyForecast Item;
        /// <summary>
        /// Views are found and fonts applied once per holder. BindData only sets text and images,
        /// since the holder is reused for other positions as the list scrolls.
        /// </summary>
        public WeatherDetailViewHolder(View view, Android.App.Activity activity) : base(view)
        {
            try
            {
                _activity = activity;

                imgWeather = view.FindViewById<ImageView>(Resource.Id.imgWeather);
                txtTempratureValue = view.FindViewById<TextView>(Resource.Id.txtTempratureValue);
                txtTempreatureUnit = view.FindViewById<TextView>(Resource.Id.txtTempreatureUnit);
                txtTempratureValueMin = view.FindViewById<TextView>(Resource.Id.txtTempratureValueMin);
                txtTempreatureUnitMin = view.FindViewById<TextView>(Resource.Id.txtTempreatureUnitMin);
                txtPhraseValue = view.FindViewById<TextView>(Resource.Id.txtPhraseValue);
                txtWeatherCityValue = view.FindViewById<TextView>(Resource.Id.txtWeatherCityValue);


                txtTempratureValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTempreatureUnit.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtTempratureValueMin.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtTempreatureUnitMin.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
                txtPhraseValue.SetTypeface(FontFactory.GetGothaProMedium(_activity), TypefaceStyle.Normal);
                txtWeatherCityValue.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);


                txtTempreatureUnit.SetTypeface(FontFactory.GetGothaProRegular(_activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(global::CalleRix.Models.DailyForecast _item)
        {
            try
            {
                Item = _item;

                // This is the same conversion as the header. A maximum of 50 gives (50 - 32) * 5 /
                // 9 = 10, shown as 10°, while 75 gives 23.888..., shown as 23.88.
                double maxCelsius = (Item.Temperature.Maximum.Value - 32) * 5 / 9; //float temp in celcius
                var convert1DP = Math.Truncate(maxCelsius * 100) / 100;

                double minCelsius = (Item.Temperature.Minimum.Value - 32) * 5 / 9; //float temp in celcius
                var convert1DPMin = Math.Truncate(minCelsius * 100) / 100;

                txtTempratureValue.Text = string.Format("{0}°", convert1DP.ToString());
                txtTempreatureUnit.Text = string.Format("{0}", "C");
                txtTempratureValueMin.Text = string.Format("{0}°", convert1DPMin.ToString());
                txtTempreatureUnitMin.Text = string.Format("{0}", "C");
                txtPhraseValue.Text = Item.Day.IconPhrase;
                txtWeatherCityValue.Text = Item.Date.ToString("dd/MM/yyyy");

                // An icon of 3 becomes '03' before it is formatted into BaseWeatherIconUrl. The
                // loading drawable is passed to SetRemoteImage along with the URL.
                string IconCode = Item.Day.Icon.ToString().Length == 1 ? "0" + Item.Day.Icon.ToString() : Item.Day.Icon.ToString();
                var strIconUrl = string.Format(CalleRix.Helpers.Configuration.BaseWeatherIconUrl, IconCode);
                CalleRix.Droid.Helper.Utils.SetRemoteImage(imgWeather, strIconUrl, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_activity, Resource.Drawable.loading));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class FontFactory
    {
        /// <summary>
        /// Each static field caches one typeface for the whole process. The first caller's Context
        /// supplies the assets, and later calls return the same object.
        /// </summary>
        static Typeface tf;
        static Typeface t1;
        static Typeface t2;
        static Typeface t3;
        public FontFactory()
        {
        }

        /// <summary>
        /// The asset is loaded only while the field is still null, so the file is read once. If
        /// CreateFromAsset throws, nothing is cached and the next call tries again.
        /// </summary>
        public static Typeface GetFontAwesome(Context c)
        {
            if (tf == null)
            {
                tf = Typeface.CreateFromAsset(c.Assets, "fontawesome-webfont.ttf");
            }
            return tf;
        }

        public static Typeface GetGothaProBold(Context c)
        {
            if (t1 == null)
            {
                t1 = Typeface.CreateFromAsset(c.Assets, "GothaProBol.otf");
            }
            return t1;
        }

        public static Typeface GetGothaProRegular(Context c)
        {
            if (t2 == null)
            {
                t2 = Typeface.CreateFromAsset(c.Assets, "GothaProReg.otf");
            }
            return t2;
        }
        public static Typeface GetGothaProMedium(Context c)
        {
            if (t3 == null)
            {
                t3 = Typeface.CreateFromAsset(c.Assets, "GothaProMed.otf");
            }
            return t3;
        }
    }
}
