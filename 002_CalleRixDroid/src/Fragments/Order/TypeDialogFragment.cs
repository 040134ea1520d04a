/*
 * Shows a searchable list of order return types as a full-width dialog and hands the tapped row
 * back through the AddTypeData callback. The type id given to NewInstace is put on a
 * ProductDetailViewModel before each filtering pass. Filtering is done by that view model's
 * OrderReturnFilterData on the current search text, with no network load in this dialog. BindData
 * runs once when the view is created and again on every text change, showing either the list or
 * the empty-state panel. The adapter receives this fragment and calls AddType when a row is
 * picked, which closes the dialog and then invokes the callback.
 */
using System;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Order;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Order
{
    public class TypeDialogFragment : DialogFragment
    {
        TextView txtDialogCancel;
        LinearLayout lnrPopupEmpty;
        EditText edtSearch;
        RelativeLayout rltLoader;
        ImageView imgSearchCancel;
        ListView lstType;
        /// <summary>
        /// Set by the caller to receive the chosen return type. It is invoked after the dialog has
        /// been dismissed.
        /// </summary>
        public Action<OrderReturnTypeModel> AddTypeData;
        private TypeDialogAdapter typeDialogAdapter;
        private ProductDetailViewModel _productdetailViewModel;
        private int _typeId;
        /// <summary>
        /// The id is stored in a field on the new instance, not in the Arguments bundle.
        /// </summary>
        public static TypeDialogFragment NewInstace(int typeId)
        {
            var frag = new TypeDialogFragment
            {
                _typeId = typeId
            };
            return frag;
        }
        public override void OnStart()
        {
            base.OnStart();
            // The window width is stretched to match its parent and the height wraps its content.
            // The transparent InsetDrawable then leaves a 20-pixel margin on every side.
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
                lstType = view.FindViewById<ListView>(Resource.Id.lstState);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                TextView txtErrorMessage = view.FindViewById<TextView>(Resource.Id.txtErrorMessage);
                txtErrorMessage.SetTypeface(FontFactory.GetGothaProRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtErrorMessage.Text = LocalizationResources.Global_NoDataFound;
                ProgressBar progressBarLoader = view.FindViewById<ProgressBar>(Resource.Id.progressBarLoader);
                progressBarLoader.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);
                // The loader stays hidden because the list comes from local filtering in BindData
                // rather than from an awaited load.
                rltLoader.Visibility = ViewStates.Gone;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizationResources.Global_Cancel;
                txtDialogTitle.Text = LocalizationResources.DisputeItem_Reason;
                txtDialogTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), Android.Graphics.TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), Android.Graphics.TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), Android.Graphics.TypefaceStyle.Normal);
                // The view model must exist before BindData, which reads it right away for the
                // unfiltered first list.
                _productdetailViewModel = new ProductDetailViewModel();
                BindData();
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
                // Any text change shows the clear icon, including a change that empties the field.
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
                // Clearing takes two taps. The first tap empties the text, which fires TextChanged
                // and rebinds the full list. A tap on an already empty field hides the keyboard
                // and the icon.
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
        private void BindData()
        {
            try
            {
                // The selected id is set again before every filter pass, so each filtering call
                // sees it.
                _productdetailViewModel.SelectOrderReturnId = _typeId;
                _productdetailViewModel.OrderReturnFilterData(edtSearch.Text);
                // With no matching rows, the list is hidden and the empty panel with the "no data"
                // text is shown.
                if (_productdetailViewModel.OrderReturnFilterItems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstType.Visibility = ViewStates.Visible;
                    if (typeDialogAdapter == null)
                    {
                        // The adapter is created on the first non-empty result and receives this
                        // fragment so a row tap can call AddType. Later passes reuse it through
                        // UpdateItem.
                        this.typeDialogAdapter = new TypeDialogAdapter(Activity, this._productdetailViewModel.OrderReturnFilterItems, this);
                        this.lstType.Adapter = this.typeDialogAdapter;
                    }
                    else
                    {
                        this.typeDialogAdapter.UpdateItem(this._productdetailViewModel.OrderReturnFilterItems, this);
                    }
                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstType.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Called by the adapter for the picked row. The dialog closes first, and then the caller's
        /// callback receives the model. Nothing happens beyond the dismiss if no callback was set.
        /// </summary>
        public void AddType(OrderReturnTypeModel productModel)
        {
            try
            {
                Dialog.Dismiss();
                AddTypeData?.Invoke(productModel);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
