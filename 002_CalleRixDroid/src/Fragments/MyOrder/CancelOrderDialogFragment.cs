/*
 * Shows a dialog that collects a reason for cancelling an order and submits it through
 * OrderListViewModel.OrderCancel. Four radio options each set reasonToCancel when checked. The
 * last option reveals a free-text area whose edits keep reasonToCancel equal to the typed text.
 * The order id and status arrive through NewInstace, are kept in the Arguments bundle and are
 * reread in OnViewCreated, and the status selects the flag passed to OrderCancel. Listeners are
 * attached only between OnResume and OnPause, and whenever the view is destroyed the caller's
 * ReloadData callback runs.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Helper;
using CalleRix.ViewModels;
using System;
using static CalleRix.Droid.Helper.Utils;

namespace CalleRix.Droid.Fragments.MyOrder
{
    public class CancelOrderDialogFragment : Android.Support.V4.App.DialogFragment
    {
        LinearLayout lnrMain;
        LinearLayout lnrOthers;
        TextView txtWhyCancelOrder;
        TextView txtOthersCancel;
        TextView txtOthersSubmit;
        EditText edtOthers;
        RadioButton txtWrongOrder, txtNotRequiredNow, txtRequiredOtherProduct, txtOthers;
        MaterialRippleLayout materialRippleLayoutCancel, materialRippleLayoutSubmit;
        OrderListViewModel _orderListViewModel;
        /// <summary>
        /// Optional callback invoked from OnDestroyView, so it fires on every teardown of the
        /// dialog's view, whether the user pressed Cancel, submitted successfully or dismissed the
        /// dialog another way.
        /// </summary>
        public Action ReloadData;

        /// <summary>
        /// Order id and status used by the submit handler; the status must equal "Confirmed" or
        /// "Dispatched" for anything to be sent.
        /// </summary>
        int _orderInfoId;
        string _currentStatus;

        /// <summary>
        /// Text sent as the cancellation reason. It starts as the Wrong Order label, and an empty
        /// value blocks submission with a toast.
        /// </summary>
        string reasonToCancel;

        /// <summary>
        /// Sets the fields directly and also writes them to Arguments. The framework recreates
        /// fragments through the parameterless constructor, and only the bundle survives that, so
        /// OnViewCreated copies the values back from it.
        /// </summary>
        public static CancelOrderDialogFragment NewInstace(int orderInfoId, string currentStatus)
        {
            CancelOrderDialogFragment fragment = new CancelOrderDialogFragment();
            fragment._orderInfoId = orderInfoId;
            fragment._currentStatus = currentStatus;
            Bundle args = new Bundle();
            args.PutInt("orderInfoId", orderInfoId);
            args.PutString("currentStatus", currentStatus);
            fragment.Arguments = args;
            return fragment;
        }

        #region Lifecycle Methods
        public override void OnStart()
        {
            base.OnStart();
            // Method to Set Width, Height and Background to outer Class
            Dialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.FillParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            // for Implementing rounded corner and set complete background visibility transparent
            ColorDrawable d = new ColorDrawable(Android.Graphics.Color.Transparent);
            // Insets the transparent background by 20 pixels on each side, so the full-width
            // dialog content stays 20 pixels away from the screen edges.
            InsetDrawable inset = new InsetDrawable(d, 20);
            Dialog.Window.SetBackgroundDrawable(inset);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.cancel_order_dialog_fragment_lay, container, false);
            return v;
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                // Arguments is null only when the fragment was built without NewInstace; the
                // fields then keep whatever values they already had.
                if (Arguments != null)
                {
                    _orderInfoId = Arguments.GetInt("orderInfoId");
                    _currentStatus = Arguments.GetString("currentStatus");
                }
                lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                txtWhyCancelOrder = view.FindViewById<TextView>(Resource.Id.txtWhyCancelOrder);
                txtWrongOrder = view.FindViewById<RadioButton>(Resource.Id.txtWrongOrder);
                txtNotRequiredNow = view.FindViewById<RadioButton>(Resource.Id.txtNotRequiredNow);
                txtRequiredOtherProduct = view.FindViewById<RadioButton>(Resource.Id.txtRequiredOtherProduct);
                txtOthers = view.FindViewById<RadioButton>(Resource.Id.txtOthers);
                lnrOthers = view.FindViewById<LinearLayout>(Resource.Id.lnrOthers);
                edtOthers = view.FindViewById<EditText>(Resource.Id.edtOthers);
                materialRippleLayoutCancel = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayoutCancel);
                txtOthersCancel = view.FindViewById<TextView>(Resource.Id.txtOthersCancel);
                materialRippleLayoutSubmit = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayoutSubmit);
                txtOthersSubmit = view.FindViewById<TextView>(Resource.Id.txtOthersSubmit);

                txtWhyCancelOrder.Text = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_WhyUserCancelOrder;
                txtWrongOrder.Text = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_WrongOrder;
                txtNotRequiredNow.Text = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_NotRequiredNow;
                txtRequiredOtherProduct.Text = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_RequireSomeOtherProduct;
                txtOthers.Text = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_Others;
                edtOthers.Hint = CalleRix.LocalizeStrings.LocalizationResources.MyOrder_Others;
                txtOthersCancel.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Cancel;
                txtOthersSubmit.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Submit;

                txtWhyCancelOrder.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtWrongOrder.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNotRequiredNow.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtRequiredOtherProduct.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtOthers.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtOthers.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtOthersCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtOthersSubmit.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                // Both buttons get the same drawable, built from the top-nav color and white
                // through DrawableUtils.CustomDrawable.
                txtOthersCancel.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White);
                txtOthersSubmit.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White);

                _orderListViewModel = new OrderListViewModel();

                // Wrong Order is pre-selected and styled by hand here. The CheckedChange handlers
                // are attached only in OnResume, so setting Checked at this point does not run
                // TxtWrongOrder_CheckedChange.
                reasonToCancel = txtWrongOrder.Text;
                txtWrongOrder.Checked = true;
                txtWrongOrder.ButtonTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                txtWrongOrder.SetTextColor(Utils.TopNavBackgroundColor);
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
                // Handlers are attached here and detached in OnPause in the same set, so none is
                // attached twice after repeated resume/pause cycles.
                txtWrongOrder.CheckedChange += TxtWrongOrder_CheckedChange;
                txtNotRequiredNow.CheckedChange += TxtNotRequiredNow_CheckedChange;
                txtRequiredOtherProduct.CheckedChange += TxtRequiredOtherProduct_CheckedChange;
                txtOthers.CheckedChange += TxtOthers_CheckedChange;
                edtOthers.TextChanged += EdtOthers_TextChanged;
                materialRippleLayoutCancel.Click += MaterialRippleLayoutCancel_Click;
                materialRippleLayoutSubmit.Click += MaterialRippleLayoutSubmit_Click;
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
                txtWrongOrder.CheckedChange -= TxtWrongOrder_CheckedChange;
                txtNotRequiredNow.CheckedChange -= TxtNotRequiredNow_CheckedChange;
                txtRequiredOtherProduct.CheckedChange -= TxtRequiredOtherProduct_CheckedChange;
                txtOthers.CheckedChange -= TxtOthers_CheckedChange;
                edtOthers.TextChanged -= EdtOthers_TextChanged;
                materialRippleLayoutCancel.Click -= MaterialRippleLayoutCancel_Click;
                materialRippleLayoutSubmit.Click -= MaterialRippleLayoutSubmit_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnDestroyView()
        {
            try
            {
                base.OnDestroyView();
                // Called after the base teardown; the null-conditional call makes registering
                // ReloadData optional.
                ReloadData?.Invoke();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Method
        /// <summary>
        /// Each fixed-option handler follows the same pattern. On check it takes its own label as
        /// the reason, applies the top-nav tint to the button and text, and hides the Others area.
        /// On uncheck it falls back to the light subtext color.
        /// </summary>
        void TxtWrongOrder_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    reasonToCancel = txtWrongOrder.Text;
                    txtWrongOrder.ButtonTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtWrongOrder.SetTextColor(Utils.TopNavBackgroundColor);
                    // Hiding the free-text area here means typed text no longer drives the reason
                    // unless Others is checked again, because reasonToCancel now holds this label.
                    lnrOthers.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    txtWrongOrder.ButtonTintList = ColorStateList.ValueOf(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                    txtWrongOrder.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same pattern as TxtWrongOrder_CheckedChange, applied to the Not Required Now option.
        /// </summary>
        void TxtNotRequiredNow_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    reasonToCancel = txtNotRequiredNow.Text;
                    txtNotRequiredNow.ButtonTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtNotRequiredNow.SetTextColor(Utils.TopNavBackgroundColor);
                    lnrOthers.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    txtNotRequiredNow.ButtonTintList = ColorStateList.ValueOf(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                    txtNotRequiredNow.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same pattern as TxtWrongOrder_CheckedChange, applied to the Required Other Product
        /// option.
        /// </summary>
        void TxtRequiredOtherProduct_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    reasonToCancel = txtRequiredOtherProduct.Text;
                    txtRequiredOtherProduct.ButtonTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtRequiredOtherProduct.SetTextColor(Utils.TopNavBackgroundColor);
                    lnrOthers.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    txtRequiredOtherProduct.ButtonTintList = ColorStateList.ValueOf(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                    txtRequiredOtherProduct.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Unlike the fixed options, the reason comes from whatever edtOthers already holds.
        /// Checking Others with an empty field therefore leaves reasonToCancel empty, and Submit
        /// only shows the please-enter-reason toast until text is typed.
        /// </summary>
        void TxtOthers_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    txtOthers.ButtonTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtOthers.SetTextColor(Utils.TopNavBackgroundColor);
                    lnrOthers.Visibility = Android.Views.ViewStates.Visible;
                    reasonToCancel = edtOthers.Text;
                }
                else
                {
                    txtOthers.ButtonTintList = ColorStateList.ValueOf(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                    txtOthers.SetTextColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.Global_SectionView_SubTextColor_Light)));
                    // The area is hidden on uncheck as well as by the other handlers on check, so
                    // either order of check events leaves it closed.
                    lnrOthers.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void MaterialRippleLayoutCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Dismissing tears down the view, which runs ReloadData through OnDestroyView even
                // though nothing was cancelled.
                Dialog.Dismiss();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Runs on every edit of edtOthers and overwrites reasonToCancel with the current text, or
        /// with an empty string once the field is cleared. For example, typing "late" and then
        /// deleting it leaves the reason empty, and Submit then shows the toast.
        /// </summary>
        void EdtOthers_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    reasonToCancel = edtOthers.Text;
                }
                else
                {
                    reasonToCancel = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Declared async void so it can await OrderCancel from an event handler. Exceptions raised
        /// after the await still reach this catch, because the await sits inside the try block.
        /// </summary>
        async void MaterialRippleLayoutSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty happens when Others is checked with nothing typed, or after its text is
                // cleared; nothing is sent in that case.
                if (string.IsNullOrEmpty(reasonToCancel))
                {
                    Utils.ToastMessage(Activity, CalleRix.LocalizeStrings.LocalizationResources.CancelOrder_PleaseEnterReason);
                }
                else
                {
                    // The status picks the third OrderCancel argument: "Confirmed" passes false
                    // and "Dispatched" passes true. Any other status sends nothing and leaves the
                    // dialog open.
                    if (_currentStatus == "Confirmed")
                        await _orderListViewModel.OrderCancel(_orderInfoId, reasonToCancel, false, (obj) =>
                        {
                            // The dialog closes only when OrderCancel hands back a non-empty
                            // string. On an empty or null result it stays open with the chosen
                            // reason still selected, so the user can submit again.
                            if (!string.IsNullOrEmpty(obj))
                            {
                                Dialog.Dismiss();
                            }
                        });
                    else if (_currentStatus == "Dispatched")
                        await _orderListViewModel.OrderCancel(_orderInfoId, reasonToCancel, true, (obj) =>
                        {
                            if (!string.IsNullOrEmpty(obj))
                            {
                                Dialog.Dismiss();
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
