/*
 * Lists products in a dialog, filters them by the search box and hands the chosen product back
 * through the AddProductData callback. BindData does the work: it reloads the product list from
 * ProductViewModel, marks the preselected id, filters by the current search text, and then shows
 * either the list adapter or the empty-state panel. It runs once after the view is created and
 * again on every search text change. The adapter receives this fragment, and AddProduct dismisses
 * the dialog before passing the pick on. Handlers are attached in OnResume and removed in OnPause.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Product;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Product
{
    public class ProductDialogFragment : DialogFragment
    {
        private TextView txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private RelativeLayout rltLoader;
        private ImageView imgSearchCancel;
        private ListView lstProduct;
        /// <summary>
        /// Receives the chosen product after the dialog has been dismissed in AddProduct; nothing
        /// is reported if the dialog is cancelled.
        /// </summary>
        public Action<ProductModel> AddProductData;
        /// <summary>
        /// Created on the first BindData with results, then reused through UpdateItem so the
        /// ListView keeps one adapter.
        /// </summary>
        private ProductDialogAdapter productDialogAdapter;

        private ProductViewModel _productViewModel;
        /// <summary>
        /// Copied into the view model's SelectProductId on every BindData call.
        /// </summary>
        private int _productId;

        public static ProductDialogFragment NewInstace(int productId)
        {
            // The id is set straight on the field rather than in Arguments, so it belongs only to
            // this instance.
            var dialogFragment = new ProductDialogFragment { _productId = productId };
            return dialogFragment;
        }

        public override void OnStart()
        {
            base.OnStart();
            //Color the background
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // The transparent drawable inset by 20 pixels gives a margin around the full-width
            // dialog.
            var d = new ColorDrawable(Color.Transparent);
            var insert = new InsetDrawable(d, 20);
            Dialog.Window.SetBackgroundDrawable(insert);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.popup_order_step_50, container, false);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                RelativeLayout rltSearch = view.FindViewById<RelativeLayout>(Resource.Id.rltSearch);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout rltMain = view.FindViewById<RelativeLayout>(Resource.Id.rltMain);
                lstProduct = view.FindViewById<ListView>(Resource.Id.lstProduct);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                TextView txtEmptyMessage = view.FindViewById<TextView>(Resource.Id.txtEmptyMessage);
                txtEmptyMessage.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                txtEmptyMessage.Text = LocalizationResources.Global_NoDataFound;

                var progressBar = view.FindViewById<ProgressBar>(Resource.Id.pStatusLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                // Both panels start hidden; BindData below decides which of the list and the empty
                // message is shown.
                rltLoader.Visibility = ViewStates.Gone;
                lnrPopupEmpty.Visibility = ViewStates.Gone;

                edtSearch.Hint = LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizationResources.Global_Cancel;
                txtTitle.Text = LocalizationResources.RequestStock_Product;
                txtTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                // Must be created before BindData, which dereferences it.
                _productViewModel = new ProductViewModel();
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
                // Added on resume and removed on pause, so each cycle keeps a single subscription
                // and one keystroke triggers one BindData.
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
        private void EdtSearch_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Shown on any change, including clearing the text, so after a clear the icon
                // stays visible until tapped again.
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
                // Two-step cancel. First tap with text "abc" clears it, which raises TextChanged,
                // rebinds the unfiltered list and keeps the icon. A second tap, now with empty
                // text, hides the keyboard and the icon.
                if (String.IsNullOrEmpty(edtSearch.Text))
                {
                    Helper.Utils.HideKeyboard(edtSearch);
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
                // Data is reloaded and the selected id reapplied on every call before filtering,
                // so each keystroke filters from the view model's full source by the whole current
                // text.
                _productViewModel.GetProductData();
                _productViewModel.SelectProductId = _productId;
                _productViewModel.FilterData(edtSearch.Text);

                // Zero matches hide the list but leave the adapter holding the previous results;
                // the next non-empty filter replaces them through UpdateItem.
                if (_productViewModel.FilterItems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstProduct.Visibility = ViewStates.Visible;

                    if (productDialogAdapter == null)
                    {
                        // The adapter gets this fragment as well as the items; AddProduct is
                        // public so a selection can be reported back here.
                        productDialogAdapter = new ProductDialogAdapter(Activity, _productViewModel.FilterItems, this);
                        lstProduct.Adapter = productDialogAdapter;
                    }
                    else
                        productDialogAdapter.UpdateItem(_productViewModel.FilterItems, this);

                }
                else
                {
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstProduct.Visibility = ViewStates.Gone;
                }

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }

        }
        public void AddProduct(ProductModel productModel)
        {
            try
            {
                // Dismissing first means the dialog is closed before AddProductData runs. If
                // Dismiss throws, the catch skips the callback and the selection is lost.
                Dialog.Dismiss();
                AddProductData?.Invoke(productModel);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
