/*
 * Provides the two row holders of the product filter screen. Both cast their Activity to
 * ProductFilterActivity, so they must be hosted by it. A category row shows a check or outline
 * icon from the model's IsSelected flag; when tapped, it adds the category to, or removes it from,
 * the activity's lstSelectedProductFilter and then asks the activity to refresh that row. The
 * footer row shows a price range slider seeded from the activity's MinPrice and MaxPrice, falling
 * back to 10 and 200 when a value rounds to zero, and writes the chosen range back to the activity
 * when a drag ends.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductFilterListHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public LinearLayout lnrCategory { get; set; }
        public ImageView checkCategory { get; set; }
        public TextView txtCategoryName { get; set; }

        private ProductModel Item;
        private int position;

        public ProductFilterListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrCategory = view.FindViewById<LinearLayout>(Resource.Id.lnrCategory);
                checkCategory = view.FindViewById<ImageView>(Resource.Id.checkCategory);
                txtCategoryName = view.FindViewById<TextView>(Resource.Id.txtCategoryName);

                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Detaching and then attaching keeps a single click handler on the row layout.
                lnrCategory.Click -= LnrCategory_Click;
                lnrCategory.Click += LnrCategory_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // The branch follows the flag from the last bind, and this handler does not change
                // IsSelected itself. A selected item is removed and an unselected one is added.
                // Afterwards the activity receives the bound position minus one.
                if (Item.IsSelected)
                {
                    // Finds the first entry with the same CategoryId, so matching is by category,
                    // not by object reference; -1 means the category is already absent.
                    var index = ((ProductFilterActivity)_context).lstSelectedProductFilter.FindIndex(x => x.CategoryId.Equals(Item.CategoryId));
                    if (index != -1)
                    {
                        ((ProductFilterActivity)_context).lstSelectedProductFilter.RemoveAt(index);
                    }
                }
                else
                {
                    ((ProductFilterActivity)_context).lstSelectedProductFilter.Add(Item);
                }

                ((ProductFilterActivity)_context).UpdateSelectedItem(position - 1);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ProductModel _item, int _position)
        {
            try
            {
                Item = _item;
                // Stored for the click handler, which reports it to the activity minus one.
                position = _position;

                txtCategoryName.Text = Item.LocaleCategoryName;

                // Selected rows get the filled check icon tinted primary, a medium font and
                // primary text. Unselected rows get the outline icon with its tint cleared, a
                // regular font and accent text. Both branches set every property because holders
                // are recycled.
                if (Item.IsSelected)
                {
                    checkCategory.SetImageResource(Resource.Drawable.ic_check_circle);
                    checkCategory.SetColorFilter(new Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary)));
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary)));
                }
                else
                {
                    checkCategory.SetImageResource(Resource.Drawable.ic_circle_outline);
                    checkCategory.ClearColorFilter();
                    txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                    txtCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorAccent)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    public class ProductFilterFooterHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public TextView txtPriceLabel { get; set; }
        public Xamarin.RangeSlider.RangeSliderControl rangeSlider { get; set; }
        public TextView txtMinPrice { get; set; }
        public TextView txtMaxPrice { get; set; }

        private int position;

        public ProductFilterFooterHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                txtPriceLabel = view.FindViewById<TextView>(Resource.Id.txtPriceLabel);
                txtMinPrice = view.FindViewById<TextView>(Resource.Id.txtMinPrice);
                txtMaxPrice = view.FindViewById<TextView>(Resource.Id.txtMaxPrice);

                txtPriceLabel.Text = LocalizationResources.Global_Price;

                rangeSlider = view.FindViewById<Xamarin.RangeSlider.RangeSliderControl>(Resource.Id.rangeSlider);
                // Convert.ToInt32 rounds the double price to the nearest whole number, with halves
                // going to even, and a result of 0 counts as unset, so 10 and 200 are used
                // instead. Example: MinPrice 0.3 becomes 0, so the slider starts at 10; MaxPrice
                // 150.6 becomes 151.
                rangeSlider.SetSelectedMinValue(Convert.ToInt32(((ProductFilterActivity)_context).MinPrice) == 0 ? 10 : Convert.ToInt32(((ProductFilterActivity)_context).MinPrice), false);
                rangeSlider.SetSelectedMaxValue(Convert.ToInt32(((ProductFilterActivity)_context).MaxPrice) == 0 ? 200 : Convert.ToInt32(((ProductFilterActivity)_context).MaxPrice), false);
                rangeSlider.ActiveColor = new Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimary));
                // The labels show the slider's values as whole numbers.
                txtMinPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMinValue()).ToString();
                txtMaxPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMaxValue()).ToString();

                txtPriceLabel.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMinPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMaxPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                // Detaching and then attaching keeps one drag handler on the slider.
                rangeSlider.DragCompleted -= RangeSlider_DragCompleted;
                rangeSlider.DragCompleted += RangeSlider_DragCompleted;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(int _position)
        {
            try
            {
                position = _position;

                // Repeats the constructor's seeding so that a recycled footer reflects the
                // activity's current prices.
                rangeSlider.SetSelectedMinValue(Convert.ToInt32(((ProductFilterActivity)_context).MinPrice) == 0 ? 10 : Convert.ToInt32(((ProductFilterActivity)_context).MinPrice), false);
                rangeSlider.SetSelectedMaxValue(Convert.ToInt32(((ProductFilterActivity)_context).MaxPrice) == 0 ? 200 : Convert.ToInt32(((ProductFilterActivity)_context).MaxPrice), false);
                txtMinPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMinValue()).ToString();
                txtMaxPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMaxValue()).ToString();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void RangeSlider_DragCompleted(object sender, EventArgs e)
        {
            try
            {
                // The labels are refreshed first and then parsed back. The activity therefore
                // receives whole-number prices that match what is shown.
                txtMinPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMinValue()).ToString();
                txtMaxPrice.Text = Convert.ToInt32(rangeSlider.GetSelectedMaxValue()).ToString();
                ((ProductFilterActivity)_context).MinPrice = Convert.ToDouble(txtMinPrice.Text);
                ((ProductFilterActivity)_context).MaxPrice = Convert.ToDouble(txtMaxPrice.Text);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
