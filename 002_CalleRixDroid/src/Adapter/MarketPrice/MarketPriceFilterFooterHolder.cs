/*
 * Drives two parts of the market price filter screen. The first is a footer row with three radio
 * buttons for today, weekly and monthly prices. Each button's own handler styles it in the primary
 * colour and medium font when checked, and in grey and the regular font when unchecked. The group
 * listener copies the checked button's label into selectedType and passes it to the hosting
 * MarketPriceFilterActivity. The second is a list adapter that shows city names, keeping a view
 * holder in each row's Tag. Tapping a name clears every city's IsSelected flag, marks that city,
 * hands it to the dialog fragment and redraws the list so only that city is highlighted.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.MarketPrice
{
    using Activity = Android.App.Activity;

    public class MarketPriceFilterFooterHolder : RecyclerView.ViewHolder, RadioGroup.IOnCheckedChangeListener
    {
        /// <summary>
        /// Used for fonts and colours, and cast to MarketPriceFilterActivity in OnCheckedChanged.
        /// Any other Activity makes that cast throw, and the catch there logs it.
        /// </summary>
        private Activity _context;
        private int position;
        public RadioGroup radioGroup { get; set; }
        public RadioButton txtRadioTodayPrice { get; set; }
        public RadioButton txtRadioWeeklyPrice { get; set; }
        public RadioButton txtRadioMonthlyPrice { get; set; }
        /// <summary>
        /// Starts empty and changes only when the group reports a change. The constructor's initial
        /// check on Today happens before the group listener is attached, so it leaves this empty.
        /// </summary>
        public String selectedType = "";
        public MarketPriceFilterFooterHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;
                var txtHistory = view.FindViewById<TextView>(Resource.Id.txtHistory);
                radioGroup = view.FindViewById<RadioGroup>(Resource.Id.radioGroup);
                txtRadioTodayPrice = view.FindViewById<RadioButton>(Resource.Id.txtRadioTodayPrice);
                txtRadioWeeklyPrice = view.FindViewById<RadioButton>(Resource.Id.txtRadioWeeklyPrice);
                txtRadioMonthlyPrice = view.FindViewById<RadioButton>(Resource.Id.txtRadioMonthlyPrice);
                txtHistory.Text = LocalizeStrings.LocalizationResources.Filter_History;
                txtRadioTodayPrice.Text = LocalizeStrings.LocalizationResources.Filter_TodayPrice;
                txtRadioWeeklyPrice.Text = LocalizeStrings.LocalizationResources.Filter_WeeklyPrice;
                txtRadioMonthlyPrice.Text = LocalizeStrings.LocalizationResources.Filter_MonthlyPrice;
                txtHistory.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtRadioTodayPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtRadioWeeklyPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtRadioMonthlyPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // Today is checked and styled by hand here because the CheckedChange handlers are
                // attached only further down. This first check therefore runs none of them.
                txtRadioTodayPrice.Checked = true;
                txtRadioTodayPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                txtRadioTodayPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                // The group listener only records which option was picked and reports it.
                // Restyling is left to the per-button handlers.
                radioGroup.SetOnCheckedChangeListener(this);
                // Removing each handler before adding it keeps a single subscription per button,
                // even if this code runs again on the same views.
                txtRadioTodayPrice.CheckedChange -= TxtRadioTodayPrice_CheckedChange;
                txtRadioTodayPrice.CheckedChange += TxtRadioTodayPrice_CheckedChange;
                txtRadioWeeklyPrice.CheckedChange -= TxtRadioWeeklyPrice_CheckedChange;
                txtRadioWeeklyPrice.CheckedChange += TxtRadioWeeklyPrice_CheckedChange;
                txtRadioMonthlyPrice.CheckedChange -= TxtRadioMonthlyPrice_CheckedChange;
                txtRadioMonthlyPrice.CheckedChange += TxtRadioMonthlyPrice_CheckedChange;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(int _position)
        {
            try
            {
                position = _position;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// When the user picks another option, the RadioGroup unchecks the previous button, so two
        /// of these handlers fire: the old button turns grey and regular, the new one primary and
        /// medium. Both colour and font are set in each branch so the look always follows the
        /// checked state.
        /// </summary>
        private void TxtRadioTodayPrice_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    txtRadioTodayPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioTodayPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioTodayPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                }
                else
                {
                    txtRadioTodayPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioTodayPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioTodayPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same styling rule as the Today handler, applied to the weekly button.
        /// </summary>
        private void TxtRadioWeeklyPrice_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    txtRadioWeeklyPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioWeeklyPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioWeeklyPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                }
                else
                {
                    txtRadioWeeklyPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioWeeklyPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioWeeklyPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same styling rule as the Today handler, applied to the monthly button.
        /// </summary>
        private void TxtRadioMonthlyPrice_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    txtRadioMonthlyPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioMonthlyPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.appColorPrimary)));
                    txtRadioMonthlyPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                }
                else
                {
                    txtRadioMonthlyPrice.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioMonthlyPrice.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    txtRadioMonthlyPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Any id other than the Today and Weekly ids falls into the monthly branch. That includes
        /// -1, which RadioGroup reports when its selection is cleared. The value sent on is the
        /// button's localized label, not its id.
        /// </summary>
        public void OnCheckedChanged(RadioGroup group, int checkedId)
        {
            try
            {
                if (checkedId == Resource.Id.txtRadioTodayPrice)
                {
                    selectedType = txtRadioTodayPrice.Text;
                }
                else if (checkedId == Resource.Id.txtRadioWeeklyPrice)
                {
                    selectedType = txtRadioWeeklyPrice.Text;
                }
                else
                {
                    selectedType = txtRadioMonthlyPrice.Text;
                }
                ((MarketPriceFilterActivity)_context).UpdateSelectedRadioItem(selectedType);


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
    /// <summary>
    /// Backs a city list in the location dialog. Selection lives in each CityModel's IsSelected
    /// flag, and the fragment is told about the chosen city.
    /// </summary>
    public class LocationDialogAdapter : BaseAdapter<CityModel>
    {
        private Activity _context;
        private List<CityModel> _lstLocationModels;
        private Fragments.MarketPrice.LocationDialogFragment _locationDialogFrg;

        public LocationDialogAdapter(Activity context, List<CityModel> lstLocationModels, Fragments.MarketPrice.LocationDialogFragment locationDialogFrg)
        {
            try
            {
                _context = context;
                _lstLocationModels = lstLocationModels;
                _locationDialogFrg = locationDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns null when no list has been set. Otherwise it returns the city at that index.
        /// </summary>
        public override CityModel this[int position]
        {
            get
            {
                if (_lstLocationModels != null)
                {
                    return _lstLocationModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstLocationModels.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, not the city. Callers that need the CityModel use the
        /// indexer.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Reuses a recycled row when its Tag holds a holder. Otherwise it inflates
        /// item_Location_dialogue, sets the font and tint, wires the click once and stores the
        /// holder in the row's Tag. Every call then rewrites the position, the text and the colour,
        /// because a recycled row may have shown another city.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            var locationModel = _lstLocationModels[position];

            CityDialogAdapterViewHolder holder = null;

            try
            {
                if (view != null)
                    holder = view.Tag as CityDialogAdapterViewHolder;

                if (holder == null)
                {
                    holder = new CityDialogAdapterViewHolder();
                    // Inflated with a null parent, so the row's root layout parameters from the
                    // XML are not applied.
                    view = Android.Views.LayoutInflater.From(_context).Inflate(Resource.Layout.item_Location_dialogue, null);

                    holder.txtCityName = view.FindViewById<TextView>(Resource.Id.txtCityName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);

                    holder.txtCityName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);

                    holder.txtCityName.Click -= TxtCityName_Click;
                    holder.txtCityName.Click += TxtCityName_Click;

                    view.Tag = holder;
                }
                // The position travels on the TextView's Tag so TxtCityName_Click knows which city
                // was tapped. It is refreshed on every bind because recycled rows change position.
                holder.txtCityName.Tag = position;

                holder.txtCityName.Text = locationModel.LocaleName;
                // The selected city takes the top-bar colour, and every other city shows in grey.
                holder.txtCityName.SetTextColor(locationModel.IsSelected ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));


            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return view;
        }

        private void TxtCityName_Click(object sender, EventArgs e)
        {
            try
            {
                int position = (int)((TextView)sender).Tag;
                // FindAll is called for the side effect of its predicate, which assigns false to
                // each city's IsSelected. The returned list is discarded.
                _lstLocationModels.FindAll(x => x.IsSelected = false);
                // Flags are cleared before this line, so exactly one city is selected when the
                // fragment receives it and the list redraws.
                _lstLocationModels[position].IsSelected = true;
                _locationDialogFrg.AddLocation(_lstLocationModels[position]);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Swaps in a new list and fragment, then redraws every row from the new data.
        /// </summary>
        public void UpdateItem(List<CityModel> lstLocationModels, Fragments.MarketPrice.LocationDialogFragment locationDialogFrg)
        {
            try
            {
                _lstLocationModels = lstLocationModels;
                _locationDialogFrg = locationDialogFrg;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a View's Tag, which holds Java objects.
    /// </summary>
    class CityDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtCityName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
