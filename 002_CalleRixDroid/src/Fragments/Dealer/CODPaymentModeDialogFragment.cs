/*
 * Shows a dialog that lists payment modes, lets the user narrow them with a search box, and lets
 * the user pick one. OnViewCreated finds the views, shows the loader and creates a
 * CodTransactionViewModel. Init then fetches the modes when the network is up, and BindData
 * filters them by the search text into either the list or the empty view. On every bind, the id
 * given to NewInstace is pushed into the view model. Handlers are attached in OnResume and
 * detached in OnPause, and AddPaymentMode closes the dialog before handing the chosen item to
 * AddPaymentModeData.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using static CalleRix.LocalizeStrings.LocalizationResources;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class CODPaymentModeDialogFragment : DialogFragment
    {
        private TextView txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private RelativeLayout rltLoader;
        private ImageView imgSearchCancel;
        private ListView lstPaymentMode;
        /// <summary>
        /// Callback set by the host. AddPaymentMode invokes it with the chosen item after
        /// dismissing, and nothing is raised when it is null.
        /// </summary>
        public Action<BaseTitleModel> AddPaymentModeData;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards, so the ListView keeps a
        /// single adapter.
        /// </summary>
        private CODPaymentModeDialogAdapter codPaymentModeDialogAdapter;
        private CodTransactionViewModel _codTransactionViewModel;
        /// <summary>
        /// Id of the mode to mark as selected. It is copied into the view model's
        /// SelectPaymentModeId before each filter.
        /// </summary>
        int _paymetModeId;

        /// <summary>
        /// Sets the preselected id directly on the field of the new instance through an object
        /// initializer.
        /// </summary>
        public static CODPaymentModeDialogFragment NewInstace(int paymetModeId)
        {
            return new CODPaymentModeDialogFragment() { _paymetModeId = paymetModeId };
        }

        public override void OnStart()
        {
            base.OnStart();
            // Width fills the parent and height wraps the content. The transparent background is
            // inset by 20 pixels on each side, which leaves a margin around the dialog.
            this.Dialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            ColorDrawable dialogColor = new ColorDrawable(Android.Graphics.Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.Dialog.Window.SetBackgroundDrawable(insetDrawable);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CODPaymentModeLayout, container, false);
            return view;
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TextView textPaymentMode = view.FindViewById<TextView>(Resource.Id.txtPaymentMode);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtCancel);
                RelativeLayout rltSearchView = view.FindViewById<RelativeLayout>(Resource.Id.rltSearchView);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout relativePaymentMode = view.FindViewById<RelativeLayout>(Resource.Id.relativePaymentMode);
                lstPaymentMode = view.FindViewById<ListView>(Resource.Id.lstPaymentMode);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                TextView txtNoData = view.FindViewById<TextView>(Resource.Id.txtNoData);
                txtNoData.SetTypeface(FontFactory.GetGothaProRegular(this.Activity), TypefaceStyle.Normal);
                txtNoData.Text = LocalizationResources.Global_NoDataFound;
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                //1 - Loader
                rltLoader.Visibility = Android.Views.ViewStates.Visible;
                // The loader stays visible until Init finishes. The empty view stays hidden until
                // a bind finds nothing to list.
                lnrPopupEmpty.Visibility = Android.Views.ViewStates.Gone;

                //2 - Text
                edtSearch.Hint = Global_Search;
                txtDialogCancel.Text = LocalizationResources.Global_Cancel;
                // Strips every colon from the localized label, so a value such as "Payment Mode:"
                // shows as "Payment Mode".
                textPaymentMode.Text = Global_PaymentMode.Replace(":", "");

                //3 - Font
                textPaymentMode.SetTypeface(FontFactory.GetGothaProMedium(this.Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(this.Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(this.Activity), TypefaceStyle.Normal);

                //4 - MVVM
                _codTransactionViewModel = new CodTransactionViewModel();

                // Runs last because it uses the view model and the views looked up above.
                Init();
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
                // Handlers are added here and removed in OnPause, so each resume leaves one
                // subscription per event instead of stacking duplicates.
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
                this.Dialog.Dismiss();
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
                // Any edit, including clearing the box, shows the clear icon. The list is then
                // filtered again by the new text.
                imgSearchCancel.Visibility = Android.Views.ViewStates.Visible;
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
                // Clearing takes two taps. A tap while text is present sets it empty, which raises
                // TextChanged and rebinds the unfiltered list with the icon still shown. A second
                // tap on the empty box hides the keyboard and the icon.
                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    Utils.HideKeyboard(edtSearch);
                    imgSearchCancel.Visibility = Android.Views.ViewStates.Gone;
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

        private void Init()
        {
            try
            {
                // Offline, the loader is swapped for the empty view and no fetch is attempted.
                if (Utils.IsNetworkAvailable)
                {
                    // GetPaymentMode returns before the loader is hidden and BindData reads the
                    // filtered items.
                    _codTransactionViewModel.GetPaymentMode();
                    rltLoader.Visibility = Android.Views.ViewStates.Gone;
                    BindData();
                }
                else
                {
                    rltLoader.Visibility = Android.Views.ViewStates.Gone;
                    lnrPopupEmpty.Visibility = Android.Views.ViewStates.Visible;
                    lstPaymentMode.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // Hides the loader on failure too, so it does not stay on screen.
                rltLoader.Visibility = Android.Views.ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData()
        {
            try
            {
                // Set before filtering on every bind, so the view model's selected id always
                // matches the one passed to NewInstace.
                _codTransactionViewModel.SelectPaymentModeId = _paymetModeId;
                _codTransactionViewModel.FilterPaymentModeData(edtSearch.Text);
                // An empty result, for example a search that matches no mode, hides the list and
                // shows the empty view.
                if (_codTransactionViewModel.PaymentModeFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = Android.Views.ViewStates.Gone;
                    lstPaymentMode.Visibility = Android.Views.ViewStates.Visible;
                    if (codPaymentModeDialogAdapter == null)
                    {
                        codPaymentModeDialogAdapter = new CODPaymentModeDialogAdapter(Activity, _codTransactionViewModel.PaymentModeFiltertems, this);
                        lstPaymentMode.Adapter = codPaymentModeDialogAdapter;
                    }
                    else
                    {
                        // Later binds hand the new filtered items to the existing adapter,
                        // together with this fragment.
                        codPaymentModeDialogAdapter.UpdateItem(_codTransactionViewModel.PaymentModeFiltertems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = Android.Views.ViewStates.Visible;
                    lstPaymentMode.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void AddPaymentMode(BaseTitleModel baseTitleModel)
        {
            try
            {
                // Dismisses first, then hands the item to the callback.
                Dialog.Dismiss();
                AddPaymentModeData?.Invoke(baseTitleModel);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
