/*
 * Backs a dialog list of products in which a tap makes one product the only selected one. GetView
 * reuses row views through a holder stored in each view's Tag and colours each name by the
 * product's IsSelected flag. Tapping a name clears every selection, marks that product, hands it
 * to the dialog fragment's AddProduct and redraws the list. UpdateItem replaces the list and the
 * fragment together.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Product;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductDialogAdapter : BaseAdapter<ProductModel>
    {
        private Android.App.Activity _context;
        private List<ProductModel> _lstProductModels;
        private ProductDialogFragment _productDialogFragment;

        public ProductDialogAdapter(Android.App.Activity context, List<ProductModel> lstProductModels, ProductDialogFragment productDialogFragment)
        {
            try
            {
                _context = context;
                _lstProductModels = lstProductModels;
                _productDialogFragment = productDialogFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override ProductModel this[int position]
        {
            get
            {
                // A null list yields null here instead of an index error.
                if (_lstProductModels != null)
                {
                    return _lstProductModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get
            {
                return _lstProductModels.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, boxed as a Java object, not the product; use the
            // indexer to get the model.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            ProductModel ProductModel = _lstProductModels[position];
            try
            {
                ProductDialogAdapterViewHolder Holder = null;
                // A recycled row carries its holder in Tag; a new row, or one without a holder, is
                // inflated and wired up below.
                if (view != null)
                {
                    Holder = view.Tag as ProductDialogAdapterViewHolder;
                }

                if (Holder == null)
                {
                    Holder = new ProductDialogAdapterViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.product_dialog_items, null);
                    Holder.txtProductName = view.FindViewById<TextView>(Resource.Id.txtProductName);
                    Holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);
                    Holder.txtProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    Holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);
                    // Removing the handler before adding it keeps one click handler per TextView,
                    // even if this runs twice on the same view.
                    Holder.txtProductName.Click -= TxtProductName_Click;
                    Holder.txtProductName.Click += TxtProductName_Click;
                    view.Tag = Holder;
                }

                // The row position is stored on the TextView on every bind. Recycled views move
                // between rows, and the shared click handler reads the position back from here.
                Holder.txtProductName.Tag = position;
                Holder.txtProductName.Text = ProductModel.LocaleName;
                // Selected products use the top-bar colour; all others use the accent colour.
                Holder.txtProductName.SetTextColor(ProductModel.IsSelected ? Utils.TopNavBackgroundColor : new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.colorAccent)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        private void TxtProductName_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the position stored by GetView. The cast throws if Tag is not an int, and
                // the exception is logged.
                int position = (int)(sender as TextView).Tag;

                // The predicate assigns false instead of comparing, so FindAll clears IsSelected
                // on each product as it walks the list. The list it returns is discarded.
                _lstProductModels.FindAll(x => x.IsSelected = false);

                _lstProductModels[position].IsSelected = true;
                _productDialogFragment.AddProduct(_lstProductModels[position]);
                // Redraws the rows so the new selection colours show.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateItem(List<ProductModel> lstProductModels, ProductDialogFragment productDialogFragment)
        {
            try
            {
                // Both are replaced so that later taps reach the new fragment.
                _lstProductModels = lstProductModels;
                _productDialogFragment = productDialogFragment;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    class ProductDialogAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtProductName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
