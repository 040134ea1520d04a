/*
 * A dialog lists states from AddressViewModel, filters them as the user types, and reports the
 * chosen state through the AddStateData callback. NewInstace takes a Bundle, which becomes
 * Arguments, and the selected state id. OnViewCreated reads the "CountryId" entry from that bundle
 * and sets it on the view model once, before the first bind. BindData reloads the states, sets the
 * selected state id, and applies the search text on every rebind. Handlers are attached in
 * OnResume and removed in OnPause, and AddState dismisses the dialog before invoking the callback.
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
    public class StateDialogFragment : DialogFragment
    {
        private TextView txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private RelativeLayout rltLoader;
        private ImageView imgSearchCancel;
        private ListView lstState;
        /// <summary>
        /// Receives the chosen state. If it is null, a selection only closes the dialog.
        /// </summary>
        public Action<StateModel> AddStateData;
        private StateDialogAdapter stateDialogAdapter;
        private AddressViewModel _addressViewModel;
        /// <summary>
        /// Filled from Arguments only when a bundle was passed. Otherwise it stays 0.
        /// </summary>
        private int _countryId { get; set; }
        /// <summary>
        /// Set only by NewInstace and applied as the selected state on every BindData.
        /// </summary>
        private int _stateId { get; set; }

        /// <summary>
        /// The bundle is expected to hold a "CountryId" int. It becomes the fragment's Arguments,
        /// so that value comes back in OnViewCreated.
        /// </summary>
        public static StateDialogFragment NewInstace(Bundle bundle, int stateId)
        {
            var fragment = new StateDialogFragment();
            fragment.Arguments = bundle;
            fragment._stateId = stateId;
            return fragment;
        }

        /// <summary>
        /// The dialog fills the width, wraps its content height, and sits on a transparent
        /// background inset by 20 pixels on all sides.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var d = new ColorDrawable(Android.Graphics.Color.Transparent);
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
                lstState = view.FindViewById<ListView>(Resource.Id.lstItems);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                var tvNoDataFound = view.FindViewById<TextView>(Resource.Id.tvNoDataFound);
                tvNoDataFound.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                tvNoDataFound.Text = LocalizeStrings.LocalizationResources.Global_NoDataFound;

                var progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                // Both panels start hidden. BindData decides later whether the empty panel is
                // shown.
                rltLoader.Visibility = ViewStates.Gone;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizeStrings.LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizeStrings.LocalizationResources.Global_Cancel;

                tvDialogTitle.Text = LocalizeStrings.LocalizationResources.AddAddress_State;
                tvDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // The view model is created before the country id is set and before BindData reads
                // from it.
                _addressViewModel = new AddressViewModel();
                // Without Arguments, SelectCountryId keeps whatever default the view model has.
                // The country id is set only here, while BindData resets the state id on every
                // call.
                if (Arguments != null)
                {
                    _countryId = Arguments.GetInt("CountryId");
                    _addressViewModel.SelectCountryId = _countryId;
                }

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
        /// Each edit shows the clear icon and refilters the states with the current text.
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
        /// A tap with text clears it, which fires TextChanged and rebinds the full list. A tap on
        /// an empty field hides the keyboard and the icon.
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
        /// States are reloaded and the selected state is set before filtering by the search text.
        /// The list or the empty panel is then shown depending on the filtered count.
        /// </summary>
        private void BindData()
        {
            try
            {
                _addressViewModel.GetState();
                _addressViewModel.SelectStateId = _stateId;
                _addressViewModel.FilterStateData(edtSearch.Text);
                if (_addressViewModel.StateFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstState.Visibility = ViewStates.Visible;
                    // The adapter is created on the first non-empty bind. After that, the same
                    // adapter gets new items through UpdateItem.
                    if (stateDialogAdapter == null)
                    {
                        stateDialogAdapter = new StateDialogAdapter(Activity, _addressViewModel.StateFiltertems, this);
                        lstState.Adapter = stateDialogAdapter;
                    }
                    else
                    {
                        stateDialogAdapter.UpdateItem(_addressViewModel.StateFiltertems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstState.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }
        /// <summary>
        /// This is public and takes the chosen state. It closes the dialog first, then passes the
        /// state to AddStateData if a handler is set.
        /// </summary>
        public void AddState(StateModel stateModel)
        {
            try
            {
                Dialog.Dismiss();
                AddStateData?.Invoke(stateModel);
            }
            catch (Exception ex) { ex.LogException(); }
        }
    }
}
