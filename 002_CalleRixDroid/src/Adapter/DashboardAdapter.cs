/*
 * Builds the dashboard screen as a RecyclerView of at most two rows: an optional banner header row
 * and one row that holds the whole category grid. DashboardAdapter sets the row count and each
 * row's view type from whether the banner list has entries. It then creates a matching
 * HeaderHolder or CategorieHolder and passes each holder the full list it needs. HeaderHolder
 * wraps a ViewPager driven by BannerDashboardFragmentAdapter with a dot indicator, and
 * CategorieHolder hosts a nested three-column RecyclerView driven by DashboardCategoryGridAdapter.
 * UpdateItem swaps both lists and rebinds every row.
 */
using System;
using System.Collections.Generic;
using CalleRix.Models;
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.App;
using CalleRix.Droid.Helper;
using Android.Support.V7.Widget.AppCompat;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;
using Android.Runtime;
using CalleRix.Droid.Fragments;

namespace CalleRix.Droid.Adapter
{
    public class DashboardAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These are view type values, but ITEM_TYPE_CATEGORIES also serves as a row count in
        /// ItemCount, so changing its value changes how many rows appear.
        /// </summary>
        public static int View_Header = 0;
        public static int ITEM_TYPE_CATEGORIES = 1;

        private readonly Android.App.Activity _context;
        private List<BannerImages> _lstHeader;
        private List<DashboardModel> _lstDashboard;


        public DashboardAdapter(Android.App.Activity context, List<DashboardModel> lstDashboard, List<BannerImages> lstHeader)
        {
            try
            {
                _context = context;
                _lstDashboard = lstDashboard;
                _lstHeader = lstHeader;
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Counts rows, not items: with banners the count is 1 + 1 = 2 (header and grid), and
        /// without them it is 1 (grid only). The header list must be non-null here, as in
        /// GetItemViewType and OnBindViewHolder.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstHeader.Count > 0)
                {
                    return DashboardAdapter.ITEM_TYPE_CATEGORIES + DashboardAdapter.ITEM_TYPE_CATEGORIES;
                }
                else
                {
                    return DashboardAdapter.ITEM_TYPE_CATEGORIES;
                }
            }
        }

        /// <summary>
        /// With banners, position 0 is the header (type 0) and position 1 is the grid (type 1).
        /// Without banners, the single row at position 0 is the grid, so the header type is never
        /// returned.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_lstHeader.Count > 0)
            {
                if (position == 0)
                {
                    return DashboardAdapter.View_Header;
                }
                else
                {
                    return DashboardAdapter.ITEM_TYPE_CATEGORIES;
                }
            }
            else
            {
                return DashboardAdapter.ITEM_TYPE_CATEGORIES;
            }
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Works out the type from the position again instead of reading it from the
                // holder; both agree because the same rule chose the holder in OnCreateViewHolder.
                var viewType = GetItemViewType(position);
                // Each row gets the whole list rather than one element, because a single row shows
                // every banner or every category.
                if (_lstHeader.Count > 0)
                {
                    if (viewType == DashboardAdapter.View_Header)
                    {
                        ((HeaderHolder)holder).BindData(_lstHeader);
                    }
                    else
                    {
                        ((CategorieHolder)holder).BindData(_lstDashboard);
                    }
                }
                else
                {
                    ((CategorieHolder)holder).BindData(_lstDashboard);
                }


            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder holder = null;

            // Any view type other than the header value gets the category layout.
            if (viewType == DashboardAdapter.View_Header)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.fragment_dashboard_header, parent, false);
                holder = new HeaderHolder(view, _context);
            }
            else
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_dashboard_categories, parent, false);
                holder = new CategorieHolder(view, _context);
            }
            return holder;
        }
        /// <summary>
        /// Replaces both lists and redraws all rows. If the banner list switches between empty and
        /// non-empty, the row count and the type at position 0 change with it.
        /// </summary>
        public void UpdateItem(List<DashboardModel> lstDashboard, List<BannerImages> lstHeader)
        {
            try
            {
                _lstHeader = lstHeader;
               _lstDashboard = lstDashboard;
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }

    /// <summary>
    /// Header row: a ViewPager of banner fragments with a dot page indicator.
    /// </summary>
    public class HeaderHolder : RecyclerView.ViewHolder
    {
        public RelativeLayout rltHeaderView { get; set; }
        public CardView headerCardView { get; set; }
        public ViewPager viewPager { get; set; }
        public CalleRix.Droid.Helper.CirclePageIndicator pageIndicator { get; set; }
        private Android.App.Activity _context;
        List<BannerImages> Item;
        /// <summary>
        /// Created once per holder and reused across binds, so a rebind only hands it a new list.
        /// </summary>
        BannerDashboardFragmentAdapter dashboardslider;

        public HeaderHolder(View v, Android.App.Activity context) : base(v)
        {
            try
            {
                _context = context;
                rltHeaderView = v.FindViewById<RelativeLayout>(Resource.Id.rltHeaderView);
                headerCardView = v.FindViewById<CardView>(Resource.Id.headerCardView);
                viewPager = v.FindViewById<ViewPager>(Resource.Id.dashboardViewPager);
                pageIndicator = v.FindViewById<CalleRix.Droid.Helper.CirclePageIndicator>(Resource.Id.productAdapterCircleIndicator);
                // Needs the activity to be a MainActivity, whose support fragment manager hosts
                // the banner fragments. With any other activity the cast yields null; the
                // exception that follows is logged and the pager is left without an adapter.
                dashboardslider = new BannerDashboardFragmentAdapter((_context as MainActivity).SupportFragmentManager);
                viewPager.Adapter = dashboardslider;
                // The adapter is assigned before the indicator is linked, so the indicator is
                // attached to a pager that already has its adapter.
                pageIndicator.SetViewPager(viewPager);
                pageIndicator.SetSnap(true);

                // Sizes are given in dp and scaled to pixels: at a density of 3.0 the dot radius
                // is 4 × 3 = 12 px and the extra spacing is 2 × 3 = 6 px.
                float density = _context.Resources.DisplayMetrics.Density;
                pageIndicator.SetRadius(4 * density);
                pageIndicator.SetPageColor(Color.ParseColor("#828282"));
                pageIndicator.SetFillColor(Color.ParseColor("#000000"));
                pageIndicator.SetStrokeColor(Color.Transparent);
                pageIndicator.SetStrokeWidth(0);
                pageIndicator.SetCentered(true);
                pageIndicator.SetExtraSpacing(2 * density);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public void BindData(List<BannerImages> _item)
        {
            try
            {
                Item = _item;
                // An empty list hides the whole header layout and leaves the pager adapter with
                // whatever list it had before.
                if (Item.Count > 0)
                {
                    rltHeaderView.Visibility = ViewStates.Visible;
                    dashboardslider.SetProductItems(Item);
                }
                else
                {
                    rltHeaderView.Visibility = ViewStates.Gone;
                }
                rltHeaderView.Focusable = true;
                viewPager.Focusable = true;
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }

    /// <summary>
    /// Grid row: a nested RecyclerView, three columns wide, that lists every category.
    /// </summary>
    public class CategorieHolder : RecyclerView.ViewHolder
    {
        public RecyclerView recyclerViewCategory { get; set; }

        private Android.App.Activity _context;
        private List<DashboardModel> Item;
        private DashboardCategoryGridAdapter dashboardCategoryGridAdapter;
        private List<DashboardModel> lstDashboardModel;
        public CategorieHolder(View v, Android.App.Activity context) : base(v)
        {
            try
            {
                _context = context;
                
                recyclerViewCategory = v.FindViewById<RecyclerView>(Resource.Id.recyclerViewCat);
                // Three columns that scroll vertically: ten categories fill rows of 3, 3, 3 and 1.
                GridLayoutManager layoutManager = new GridLayoutManager(_context, 3);
                layoutManager.Orientation = LinearLayoutManager.Vertical;
                recyclerViewCategory.SetLayoutManager(layoutManager);
                recyclerViewCategory.SetItemAnimator(new DefaultItemAnimator());
                lstDashboardModel = new List<DashboardModel>();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public void BindData(List<DashboardModel> _item)
        {
            try
            {
                Item = _item;
                // The grid adapter is created on the first bind and only given the new list after
                // that, so the same adapter stays attached to the nested list.
                if (dashboardCategoryGridAdapter == null)
                {
                    dashboardCategoryGridAdapter = new DashboardCategoryGridAdapter(_context, Item);
                    recyclerViewCategory.SetAdapter(dashboardCategoryGridAdapter);
                }
                else
                {
                    dashboardCategoryGridAdapter.UpdateItem(_context, Item);
                }
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }
}
