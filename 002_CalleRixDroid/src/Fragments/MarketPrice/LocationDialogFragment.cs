/*
 * Shows a searchable city list in a dialog and hands the chosen city back to its caller.
 * OnViewCreated finds the views, applies localized text and fonts, creates a
 * MarketPriceLocationViewModel and binds the list once. OnResume and OnPause attach and detach the
 * text and click handlers, so input is handled only while the dialog is in the foreground. Every
 * search edit re-runs BindData, which filters the view model and then either refreshes the single
 * adapter or shows the empty panel. The adapter is given this fragment, and the public AddLocation
 * closes the dialog and forwards the chosen CityModel to AddLocationData.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.MarketPrice
{
    public class LocationDialogFragment : DialogFragment
    {
        TextView txtDialogCancel;
        LinearLayout lnrPopupEmpty;
        EditText edtSearch;
        RelativeLayout rltLoader;
        ImageView imgSearchCancel;
        ListView lstLocation;
        /// <summary>
        /// Callback set by the caller; it is invoked with a null check, so leaving it unset just
        /// closes the dialog.
        /// </summary>
        public Action<CityModel> AddLocationData;
        MarketPriceLocationViewModel _marketPriceLocationViewModel;
        LocationDialogAdapter locationDialogAdapter;
        /// <summary>
        /// Set only through NewInstace, and copied into the view model's SelectLocationId on every
        /// bind.
        /// </summary>
        int _locationId;
        public static LocationDialogFragment NewInstace(int locationId)
        {
            var frag = new LocationDialogFragment
            {
                _locationId = locationId
            };
            return frag;
        }

        /// <summary>
        /// The dialog window exists by OnStart, so its size and background are set here rather than
        /// in OnCreateView.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            ColorDrawable transparent = new ColorDrawable(Color.Transparent);
            // The 20-pixel inset applies to all four sides of the transparent background, which
            // leaves a margin around the full-width window.
            InsetDrawable inset = new InsetDrawable(transparent, 20);
            Dialog.Window.SetBackgroundDrawable(inset);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_location_dialog, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TextView txtDialogTitle = view.FindViewById<TextView>(Resource.Id.txtDialogTitle);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                RelativeLayout rltEmptyView = view.FindViewById<RelativeLayout>(Resource.Id.rltEmptyView);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout listPopUpView = view.FindViewById<RelativeLayout>(Resource.Id.listPopUpView);
                lstLocation = view.FindViewById<ListView>(Resource.Id.lstLocation);

                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);

                TextView txtMainEmptyView = view.FindViewById<TextView>(Resource.Id.txtMainEmptyView);
                txtMainEmptyView.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtMainEmptyView.Text = LocalizeStrings.LocalizationResources.Global_NoDataFound;

                ProgressBar progressbar = view.FindViewById<ProgressBar>(Resource.Id.progressbar);
                progressbar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                // The loader and the empty panel start hidden, and BindData then decides which of
                // the list or the empty panel to show.
                rltLoader.Visibility = ViewStates.Gone;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizeStrings.LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizeStrings.LocalizationResources.Global_Cancel;

                txtDialogTitle.Text = LocalizeStrings.LocalizationResources.Global_City;

                txtDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // The view model must exist before BindData, which dereferences it with no null
                // check.
                _marketPriceLocationViewModel = new MarketPriceLocationViewModel();

                BindData();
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

                // Each handler subscribed here is removed in OnPause, so repeated resumes never
                // stack duplicate handlers.
                txtDialogCancel.Click += TxtDialogCancel_Click;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgSearchCancel.Click += ImgSearchCancel_Click;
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

                txtDialogCancel.Click -= TxtDialogCancel_Click;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgSearchCancel.Click -= ImgSearchCancel_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void TxtDialogCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Dialog.Dismiss();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The clear icon appears on any edit, even one that empties the box, and
                // ImgSearchCancel_Click hides it again.
                imgSearchCancel.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgSearchCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // A tap clears the text when there is any, and setting the text raises
                // TextChanged, which rebinds with an empty filter. A tap on an empty box hides the
                // keyboard and the icon.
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
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Binds again from the view model on each call. The selected id is set before filtering,
        /// so each rebuilt list sees the same selection.
        /// </summary>
        private void BindData()
        {
            try
            {
                _marketPriceLocationViewModel.SelectLocationId = _locationId;
                _marketPriceLocationViewModel.FilterLocationData(edtSearch.Text);

                // An empty filter result hides the list and shows the empty panel, and leaves the
                // adapter as it was.
                if (_marketPriceLocationViewModel.LocationFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstLocation.Visibility = ViewStates.Visible;

                    // The adapter is created only on the first non-empty result. Later results go
                    // through UpdateItem on the same adapter.
                    if (locationDialogAdapter == null)
                    {
                        locationDialogAdapter = new LocationDialogAdapter(Activity, _marketPriceLocationViewModel.LocationFiltertems, this);
                        lstLocation.Adapter = locationDialogAdapter;
                    }
                    else
                    {
                        locationDialogAdapter.UpdateItem(_marketPriceLocationViewModel.LocationFiltertems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstLocation.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void AddLocation(CityModel cityModel)
        {
            try
            {
                // The dialog closes before the callback runs, so the caller's handler acts after
                // the dialog is gone.
                Dialog.Dismiss();
                AddLocationData?.Invoke(cityModel);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
