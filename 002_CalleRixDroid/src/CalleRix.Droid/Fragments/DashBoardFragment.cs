using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments
{
    public class ToDate : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        private TextView _txtDateTo;
        private DashBoardFragment _frag;
        private Android.App.Activity _context;

        public ToDate(Android.App.Activity context, TextView txtDateTo, DashBoardFragment frag)
        {
            try
            {
                _context = context;
                _txtDateTo = txtDateTo;
                _frag = frag;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                DateTime date = new DateTime(year, month + 1, dayOfMonth);
                _frag.Todate = date;
                _txtDateTo.Text = date.ToString(Utility.DateFormat);
                _frag.LoadDealerDashboardCount();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
    public class scrollListener : RecyclerView.OnScrollListener
    {
        private Android.App.Activity _context;
        private SwipeRefreshLayout _dashboardSwipeRefreshLayout;
        private LinearLayoutManager _linearLayoutManager;
        public scrollListener(Android.App.Activity context, SwipeRefreshLayout dashboardSwipeRefreshLayout, LinearLayoutManager linearLayoutManager)
        {
            try
            {
                _context = context;
                _dashboardSwipeRefreshLayout = dashboardSwipeRefreshLayout;
                _linearLayoutManager = linearLayoutManager;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            _dashboardSwipeRefreshLayout.Enabled = _linearLayoutManager.FindFirstCompletelyVisibleItemPosition() == 0;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
        }
    }

    public class scrollviewScrollListener : RecyclerView.OnScrollListener
    {
        private Android.App.Activity _context;
        private ScrollView _dashboardScrollView;
        private LinearLayoutManager _linearLayoutManager;
        public scrollviewScrollListener(Android.App.Activity context, ScrollView dashboardScrollView, LinearLayoutManager linearLayoutManager)
        {
            try
            {
                _context = context;
                _dashboardScrollView = dashboardScrollView;
                _linearLayoutManager = linearLayoutManager;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            _dashboardScrollView.Enabled = _linearLayoutManager.FindFirstCompletelyVisibleItemPosition() == 0;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
        }
    }
  
    public class BannerDashboardFragment : BaseFragment
    {
        private BannerImages dashboardItem;
        private ImageView imgBanner;

        public static BannerDashboardFragment NewInstance(BannerImages dashboardImages)
        {
            var fragment = new BannerDashboardFragment();
            var bundle = new Bundle();
            bundle.PutString("dashboardImages", Newtonsoft.Json.JsonConvert.SerializeObject(dashboardImages));
            fragment.Arguments = bundle;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ItemBannerImage, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                imgBanner = view.FindViewById<ImageView>(Resource.Id.imgBannerImage);
                if (Arguments != null && Arguments.ContainsKey("dashboardImages"))
                {
                    dashboardItem = Newtonsoft.Json.JsonConvert.DeserializeObject<BannerImages>(Arguments.GetString("dashboardImages"));
                }
                if (!string.IsNullOrEmpty(dashboardItem.BannersImage))
                {
                    Helper.Utils.SetRemoteImage(imgBanner, dashboardItem.BannersImage, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.noImage), 0, 0, 3, 0);
                }
                else
                {
                    imgBanner.SetImageResource(Resource.Drawable.noImage);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
