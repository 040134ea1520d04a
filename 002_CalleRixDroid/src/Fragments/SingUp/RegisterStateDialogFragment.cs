/*
 * Shows a searchable list of states as a full-width dialog and returns the tapped state through
 * the AddStateData callback. The country comes from a "CountryId" entry in the Arguments bundle,
 * and the preselected state id is passed directly to NewInstace. OnViewCreated shows the loader
 * and calls Init, which awaits RegisterViewModel.LoadStateAsync, hides the loader and binds.
 * BindData filters the loaded states by the search text on every change and shows either the list
 * or the empty panel. The adapter calls AddState with the tapped row, which dismisses the dialog
 * and then invokes the callback.
 */
using System;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.SingUpDialog;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.SingUp
{
    public class RegisterStateDialogFragment : DialogFragment
    {
        TextView txtDialogCancel;
        LinearLayout lnrPopupEmpty;
        EditText edtSearch;
        RelativeLayout rltLoader;
        ImageView imgSearchCancel;
        ListView lstState;
        /// <summary>
        /// Set by the caller to receive the picked state. It runs after the dialog has been
        /// dismissed.
        /// </summary>
        public Action<StateModel> AddStateData;
        private RegisterStateDialogAdapter stateDialogAdapter;
        private RegisterViewModel _registerViewModel;
        private int _countryId;
        private int _stateId;

        /// <summary>
        /// The country travels in the bundle, while the state id is kept in a field on the new
        /// instance.
        /// </summary>
        public static RegisterStateDialogFragment NewInstace(Bundle bundle, int stateId)
        {
            var frag = new RegisterStateDialogFragment
            {
                Arguments = bundle,
                _stateId = stateId
            };
            return frag;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The width matches the parent and the height wraps its content. The transparent inset
            // gives a 20-pixel margin around the dialog.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Make the dialog centered
            ColorDrawable dialogColor = new ColorDrawable(Android.Graphics.Color.Transparent);
            InsetDrawable inset = new InsetDrawable(dialogColor, 20);
            Dialog.Window.SetBackgroundDrawable(inset);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ItemDialogSearch, container, false);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TextView txtDialogTitle = view.FindViewById<TextView>(Resource.Id.txtDialogTitle);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                RelativeLayout rltError = view.FindViewById<RelativeLayout>(Resource.Id.rltError);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout rltSearch = view.FindViewById<RelativeLayout>(Resource.Id.rltSearch);
                lstState = view.FindViewById<ListView>(Resource.Id.lstState);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                TextView txtErrorMessage = view.FindViewById<TextView>(Resource.Id.txtErrorMessage);
                txtErrorMessage.SetTypeface(FontFactory.GetGothaProRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtErrorMessage.Text = LocalizationResources.Global_NoDataFound;
                ProgressBar progressBarLoader = view.FindViewById<ProgressBar>(Resource.Id.progressBarLoader);
                progressBarLoader.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);
                // The loader stays visible until Init's state load finishes or fails.
                rltLoader.Visibility = ViewStates.Visible;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizationResources.Global_Cancel;
                txtDialogTitle.Text = LocalizationResources.AddAddress_State;
                txtDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), Android.Graphics.TypefaceStyle.Normal);
                this._registerViewModel = new RegisterViewModel();
                if (Arguments != null)
                {
                    // GetInt returns 0 when the key is absent. In that case SelectCountryId is
                    // left at the view model's own value.
                    this._countryId = Arguments.GetInt("CountryId");
                    if (this._countryId != 0)
                    {
                        this._registerViewModel.SelectCountryId = this._countryId;
                    }
                }
                // Init is async void, so OnViewCreated returns before the states arrive.
                Init();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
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
            catch (System.Exception ex)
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
            catch (System.Exception ex)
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
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any text change, including clearing the field, shows the clear icon and
                // refilters. Typing before the load completes filters whatever states the view
                // model holds at that moment.
                imgSearchCancel.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private void ImgSearchCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The first tap on the clear icon empties the text, which refilters through
                // TextChanged. A tap on an already empty field hides the keyboard and the icon.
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
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Without a network connection, Init returns before hiding the loader or binding, so the
        /// dialog stays in its loading state. On success or on an exception, the loader is hidden,
        /// and BindData runs only after a successful load.
        /// </summary>
        private async void Init()
        {
            try
            {
                if (Utils.IsNetworkAvailable == false)
                {
                    return;
                }
                await this._registerViewModel.LoadStateAsync();
                rltLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                rltLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        private void BindData()
        {
            try
            {
                // The preselected state id is set again before each filter pass so every
                // FilterStateData call sees it.
                this._registerViewModel.SelectStateId = _stateId;
                this._registerViewModel.FilterStateData(edtSearch.Text);
                // No matching states hides the list and shows the "no data" panel.
                if (this._registerViewModel.StateFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstState.Visibility = ViewStates.Visible;
                    if (stateDialogAdapter == null)
                    {
                        // The adapter is created on the first non-empty result and given this
                        // fragment so a row tap can reach AddState. Later passes go through
                        // UpdateItem.
                        this.stateDialogAdapter = new RegisterStateDialogAdapter(Activity, this._registerViewModel.StateFiltertems, this);
                        this.lstState.Adapter = this.stateDialogAdapter;
                    }
                    else
                    {
                        this.stateDialogAdapter.UpdateItem(this._registerViewModel.StateFiltertems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstState.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Called by the adapter for the tapped state. The dialog is dismissed first, and then the
        /// callback, if one is set, gets the model.
        /// </summary>
        public void AddState(StateModel stateModel)
        {
            try
            {
                Dialog.Dismiss();
                AddStateData?.Invoke(stateModel);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
