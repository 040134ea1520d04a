/*
 * Shows a searchable district picker in a dialog. OnViewCreated finds and styles the views, builds
 * a RegisterViewModel scoped by the StateId argument, and starts Init. Init loads districts unless
 * the device is offline, then calls BindData. BindData refilters by the search text and shows
 * either the list, through a single DistrictDialogAdapter, or the no-data panel. Every text change
 * reruns BindData. A row tap comes back through AddDistrict, which closes the dialog and raises
 * AddDistrictData with the chosen model. Click and text handlers are subscribed only between
 * OnResume and OnPause.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.ViewModels;

namespace CalleRix.Droid
{
    public class DistrictFragment : DialogFragment
    {
        private TextView txtDialogTitle, txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private ImageView imgSearchCancel;
        private ListView lstDistrict;
        private RelativeLayout rltLoader;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards.
        /// </summary>
        private DistrictDialogAdapter districtDialogAdapter;
        private RegisterViewModel _registerViewModel;
        /// <summary>
        /// Set by the caller to receive the picked district; when it is left null, a pick only
        /// closes the dialog.
        /// </summary>
        public System.Action<Models.DistrictModel> AddDistrictData;

        /// <summary>
        /// _stateId is read from the arguments bundle. _districtId comes from NewInstace and is
        /// applied to the view model before every filter.
        /// </summary>
        private int _stateId, _districtId;

        /// <summary>
        /// The bundle is expected to carry "StateId", which is read in OnViewCreated. The district
        /// id is kept in a field on this instance rather than in Arguments.
        /// </summary>
        public static DistrictFragment NewInstace(Bundle bundle, int districtId) => new DistrictFragment { Arguments = bundle, _districtId = districtId };

        /// <summary>
        /// Runs once the dialog window exists and stretches it to full width with content height.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            ColorDrawable colorDrawable = new ColorDrawable(Android.Graphics.Color.Transparent);
            // The transparent background is inset by 20 pixels on every side, which leaves a
            // margin between the dialog and the screen edges.
            InsetDrawable insetDrawable = new InsetDrawable(colorDrawable, 20);
            Dialog.Window.SetBackgroundDrawable(insetDrawable);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment adds the returned view to the dialog
            // itself.
            View view = inflater.Inflate(Resource.Layout.SingUpDialog, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                txtDialogTitle = view.FindViewById<TextView>(Resource.Id.txtDialogTitle);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                RelativeLayout rltSearch = view.FindViewById<RelativeLayout>(Resource.Id.rltSearch);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout rltFrameList = view.FindViewById<RelativeLayout>(Resource.Id.rltFrameList);
                lstDistrict = view.FindViewById<ListView>(Resource.Id.lstSingUpDialog);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);

                TextView txtNoResultFound = view.FindViewById<TextView>(Resource.Id.txtNoResultFound);
                txtNoResultFound.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNoResultFound.Text = LocalizeStrings.LocalizationResources.Global_NoDataFound;
                ProgressBar pbReload = view.FindViewById<ProgressBar>(Resource.Id.pbReload);
                // Tints the spinner's drawable with the top bar color.
                pbReload.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                // The loader shows until Init finishes or fails, and the empty panel stays hidden
                // until then.
                rltLoader.Visibility = ViewStates.Visible;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizeStrings.LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizeStrings.LocalizationResources.Global_Cancel;
                txtDialogTitle.Text = LocalizeStrings.LocalizationResources.Global_District;

                txtDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // A fresh view model per created view, so loaded districts and filter state belong
                // to this dialog alone.
                _registerViewModel = new RegisterViewModel();

                if (Arguments != null)
                {
                    // GetInt returns 0 for a missing key, so a missing StateId and a zero StateId
                    // both leave the view model's state id untouched.
                    _stateId = Arguments.GetInt("StateId");
                    if (_stateId != 0)
                    {
                        _registerViewModel.SelectStateId = _stateId;
                    }
                }

                // Init is async void and returns to this caller at its first await, so
                // OnViewCreated finishes while districts load.
                Init();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause. This pairing means each resume adds
        /// exactly one subscription per event.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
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

        /// <summary>
        /// Closes the dialog without raising AddDistrictData.
        /// </summary>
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

        /// <summary>
        /// Fires on every edit, including the clear done by ImgSearchCancel_Click. It shows the
        /// clear icon and refilters at once.
        /// </summary>
        private void EdtSearch_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                imgSearchCancel.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Two-step clear. With text present, a tap empties the box, which refilters with an empty
        /// query through TextChanged and keeps the icon visible. A tap on an already empty box
        /// hides the keyboard and the icon.
        /// </summary>
        private void ImgSearchCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    CalleRix.Droid.Helper.Utils.HideKeyboard(edtSearch);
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
        #region Method(s)

        /// <summary>
        /// Loads districts for the state set on the view model. Any exception is caught here, where
        /// it hides the loader and is logged, so it never leaves this async void method.
        /// </summary>
        private async void Init()
        {
            try
            {
                // When offline, no request is made: the loader is swapped for the no-data panel
                // and the list is left as it was.
                if (!CalleRix.Droid.Helper.Utils.IsNetworkAvailable)
                {
                    rltLoader.Visibility = ViewStates.Gone;
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    return;
                }

                await _registerViewModel.LoadDistrictAsync();
                rltLoader.Visibility = ViewStates.Gone;

                // The first bind runs only after loading, so the adapter starts with loaded data.
                BindData();
            }
            catch (Exception ex)
            {
                rltLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Reapplies the district id and the current search text to the view model, then shows
        /// either the filtered list or the empty panel.
        /// </summary>
        private void BindData()
        {
            try
            {
                _registerViewModel.SelectDistrictId = _districtId;
                _registerViewModel.FilterDistrictData(edtSearch.Text);
                if (_registerViewModel.DistrictFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstDistrict.Visibility = ViewStates.Visible;
                    // The adapter is attached to the ListView once; later binds hand it the new
                    // filtered list instead of replacing it.
                    if (districtDialogAdapter == null)
                    {
                        districtDialogAdapter = new DistrictDialogAdapter(Activity, _registerViewModel.DistrictFiltertems, this);
                        lstDistrict.Adapter = districtDialogAdapter;
                    }
                    else
                    {
                        districtDialogAdapter.UpdateItem(_registerViewModel.DistrictFiltertems, this);
                    }
                }
                else
                {
                    // With no match for the search text, or nothing loaded, the list is hidden and
                    // the no-data panel is shown. The adapter is kept for later binds.
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstDistrict.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called by the adapter on a row tap. The dialog is dismissed first, then the callback
        /// receives the model.
        /// </summary>
        public void AddDistrict(Models.DistrictModel districtModel)
        {
            try
            {
                Dialog.Dismiss();
                AddDistrictData?.Invoke(districtModel);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
