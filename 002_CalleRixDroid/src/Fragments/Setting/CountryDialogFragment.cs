/*
 * A dialog lists countries from AddressViewModel, narrows them to what is typed in the search box,
 * and hands the chosen country to the AddCountryData callback. NewInstace stores the id of the
 * currently selected country. BindData passes that id to the view model on every rebind, before
 * filtering. Click and text handlers are attached in OnResume and detached in OnPause. Each text
 * change rebuilds the filtered list, and one adapter is reused after it is first created.
 * AddCountry dismisses the dialog and then passes the chosen model on.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Setting;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;
using Android.Graphics;

namespace CalleRix.Droid.Fragments.Setting
{
    public class CountryDialogFragment : DialogFragment
    {
        private TextView txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private RelativeLayout rltLoader;
        private ImageView imgSearchCancel;
        private ListView lstCountry;
        /// <summary>
        /// Receives the chosen country. It may be null, in which case selecting only closes the
        /// dialog.
        /// </summary>
        public Action<CountryModel> AddCountryData;
        private CountryDialogAdapter countryDialogAdapter;
        private AddressViewModel _addressViewModel;
        /// <summary>
        /// Set only by NewInstace and read on every BindData as the selected country.
        /// </summary>
        private int _countryId { get; set; }

        /// <summary>
        /// Use this instead of the constructor so the selected country id is set before the view is
        /// built.
        /// </summary>
        public static CountryDialogFragment NewInstace(int countryId)
        {
            var fragment = new CountryDialogFragment();
            fragment._countryId = countryId;
            return fragment;
        }

        /// <summary>
        /// Makes the dialog fill the width and wrap its content height. The transparent background
        /// is inset by 20 pixels on every side.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var d = new ColorDrawable(Color.Transparent);
            var insetDrawable = new InsetDrawable(d, 20);
            Dialog.Window.SetBackgroundDrawable(insetDrawable);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PopUpView, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                var tvDialogTitle = view.FindViewById<TextView>(Resource.Id.tvDialogTitle);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                var lnrPopup = view.FindViewById<RelativeLayout>(Resource.Id.lnrPopup);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                var rltSearch = view.FindViewById<RelativeLayout>(Resource.Id.rltSearch);
                lstCountry = view.FindViewById<ListView>(Resource.Id.lstItems);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                var tvNoDataFound = view.FindViewById<TextView>(Resource.Id.tvNoDataFound);
                tvNoDataFound.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                tvNoDataFound.Text = LocalizeStrings.LocalizationResources.Global_NoDataFound;

                var progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                // Both panels start hidden. BindData decides whether the empty panel is shown, and
                // this class does not show the loader again.
                rltLoader.Visibility = ViewStates.Gone;
                lnrPopupEmpty.Visibility = ViewStates.Gone;                
                edtSearch.Hint = LocalizeStrings.LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizeStrings.LocalizationResources.Global_Cancel;

                tvDialogTitle.Text = LocalizeStrings.LocalizationResources.AddAddress_Country;
                tvDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // The view model must exist before BindData, which reads from it right away.
                _addressViewModel = new AddressViewModel();
                BindData();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                txtDialogCancel.Click += TxtDialogCancel_Click;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgSearchCancel.Click += ImgSearchCancel_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                txtDialogCancel.Click -= TxtDialogCancel_Click;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgSearchCancel.Click -= ImgSearchCancel_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        private void TxtDialogCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Dialog.Dismiss();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Any change, including clearing to empty, shows the clear icon and rebinds with the new
        /// text.
        /// </summary>
        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                imgSearchCancel.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Clearing takes two steps. If there is text, the field is emptied, which fires
        /// TextChanged and rebinds the full list. If the field is already empty, the keyboard and
        /// the icon are hidden.
        /// </summary>
        private void ImgSearchCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    Utils.HideKeyboard(edtSearch);
                    imgSearchCancel.Visibility = ViewStates.Gone;
                }
                else
                {
                    edtSearch.Text = string.Empty;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Each call reloads the countries, sets the selected id, and filters by the current search
        /// text, in that order. It then shows either the list or the empty panel.
        /// </summary>
        private void BindData()
        {
            try
            {
                _addressViewModel.GetCountry();
                _addressViewModel.SelectCountryId = _countryId;
                _addressViewModel.FilterCountryData(edtSearch.Text);
                if (_addressViewModel.CountryFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstCountry.Visibility = ViewStates.Visible;
                    // The adapter is created once. Later rebinds pass the new filtered items to
                    // the same adapter.
                    if (countryDialogAdapter == null)
                    {
                        countryDialogAdapter = new CountryDialogAdapter(Activity, _addressViewModel.CountryFiltertems, this);
                        lstCountry.Adapter = countryDialogAdapter;
                    }
                    else
                    {
                        countryDialogAdapter.UpdateItem(_addressViewModel.CountryFiltertems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstCountry.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// This is public and receives the chosen country. The dialog is dismissed before the
        /// callback is invoked.
        /// </summary>
        public void AddCountry(CountryModel countryModel)
        {
            try
            {
                Dialog.Dismiss();
                AddCountryData?.Invoke(countryModel);
            }
            catch (Exception ex) { ex.LogException(); }
        }
    }
}
