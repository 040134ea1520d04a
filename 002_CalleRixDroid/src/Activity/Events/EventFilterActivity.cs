/*
 * Lets the user pick event categories as a filter and returns the choice to the calling activity.
 * OnCreate reads TalukaId, FromDate, ToDate and a JSON list of previously selected EventsModel
 * entries from the intent. BindData marks each view-model item selected when its CategoryId
 * appears in that list and shows the items in a RecyclerView through EventFilterAdapter. Apply
 * serializes the selected items, together with the taluka id and dates, into the result intent
 * with Result.Ok and closes the screen. Reset clears the selection and those values and rebinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Events;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Activity.Events
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EventFilterActivity : BaseActivity
    {
        ImageView imgClose;
        TextView txtReset;
        LinearLayout lnrLoader;
        SwipeRefreshLayout eventCategorySwipeRefreshLayout;
        RecyclerView eventCategoryRecyclerView;
        EventFilterViewModel _eventFilterViewModel;
        EventFilterAdapter eventFilterAdapter;
        Button btnApply;
        bool refreshInProgress = false;

        public int talukaId;
        public string FromDate, ToDate;
        /// <summary>
        /// Categories selected when the screen opened. BindData compares against this list by
        /// CategoryId only, so the other fields of these entries do not affect selection.
        /// </summary>
        public List<EventsModel> lstSelectedEventFilter = new List<EventsModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.eventFilter);

                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.header_toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                txtReset = FindViewById<TextView>(Resource.Id.txtReset);
                txtReset.Visibility = ViewStates.Visible;

                eventCategorySwipeRefreshLayout = (SwipeRefreshLayout)FindViewById(Resource.Id.event_category_swipe_refresh_layout);
                eventCategorySwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                eventCategoryRecyclerView = FindViewById<RecyclerView>(Resource.Id.event_category_recycler_view);
                eventCategoryRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                ProgressBar progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                btnApply = FindViewById<Button>(Resource.Id.btnApply);

                txtTitle.Text = LocalizationResources.Global_Filter;
                txtReset.Text = LocalizationResources.Global_Reset;
                btnApply.Text = LocalizationResources.Global_Apply;

                txtTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtReset.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                btnApply.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                btnApply.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);
                _eventFilterViewModel = new EventFilterViewModel();

                // Missing extras give 0 for the taluka id and null for the dates. Apply sends
                // these back unchanged unless Reset ran first.
                talukaId = Intent.GetIntExtra("TalukaId", 0);
                FromDate = Intent.GetStringExtra("FromDate");
                ToDate = Intent.GetStringExtra("ToDate");
                // The filter list arrives as JSON. When the extra is absent, the empty list from
                // the field initializer stays, so nothing starts selected.
                string meta_item = Intent.GetStringExtra("EventFilter");
                if (meta_item != null)
                {
                    lstSelectedEventFilter = JsonConvert.DeserializeObject<List<EventsModel>>(meta_item);
                    lstSelectedEventFilter.FindAll(x => x.IsSelected = true);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each resume adds exactly one
        /// subscription. BindData then refreshes the list.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgClose.Click += ImgClose_Click;
                txtReset.Click += TxtReset_Click;
                btnApply.Click += BtnApply_Click;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Visible;
                ex.LogException();
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgClose.Click -= ImgClose_Click;
                txtReset.Click -= TxtReset_Click;
                btnApply.Click -= BtnApply_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Collects the items from _items whose IsSelected is true and serializes them under
        /// "EventFilter", alongside the taluka id and dates. SetResult has to come before
        /// OnBackPressed because the result is delivered when the activity finishes.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                List<EventsModel> lstItem = _eventFilterViewModel._items.Where(x => x.IsSelected).ToList();
                Intent intent = new Intent();
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("EventFilter", JsonConvert.SerializeObject(lstItem));
                intent.PutExtra("TalukaId", talukaId);
                intent.PutExtra("FromDate", FromDate);
                intent.PutExtra("ToDate", ToDate);
                SetResult(Result.Ok, intent);

                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Finishes the activity and then calls Utils.ExitAnim. Apply, the close image and the Home
        /// item all leave the screen through this method.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            OnBackPressed();
                            return true;
                        }
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }
        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Clears the local selection and the taluka and date values, then rebinds so every row is
        /// recomputed against the now-empty list.
        /// </summary>
        private void TxtReset_Click(object sender, EventArgs e)
        {
            try
            {
                lstSelectedEventFilter.Clear();
                _eventFilterViewModel.Items.FindAll(x => x.IsSelected = false);
                // After a reset, Apply sends back 0 and empty strings for these values.
                talukaId = 0;
                FromDate = string.Empty;
                ToDate = string.Empty;

                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Select changes each item in place, setting IsSelected from membership in
        /// lstSelectedEventFilter by CategoryId. For example, with selected categories {3, 7}, the
        /// items with CategoryId 3 and 7 become selected and all others are cleared. The adapter is
        /// created on the first non-empty bind and updated afterwards. An empty item list leaves
        /// any existing adapter untouched.
        /// </summary>
        void BindData()
        {
            try
            {
                List<EventsModel> lstItem = _eventFilterViewModel.Items.Select(x =>
                {
                    x.IsSelected = lstSelectedEventFilter.Any(c => c.CategoryId == x.CategoryId);
                    return x;
                }).ToList();

                if (lstItem.Count > 0)
                {
                    if (eventFilterAdapter == null)
                    {
                        eventFilterAdapter = new EventFilterAdapter(this, lstItem);
                        eventCategoryRecyclerView.SetAdapter(eventFilterAdapter);
                    }
                    else
                    {
                        eventFilterAdapter.UpdateItem(lstItem);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Flips IsSelected for the item at the given position in the view model's _items and
        /// rebinds. The position must be a valid index; otherwise the exception is caught and
        /// logged.
        /// </summary>
        public void UpdateSelectedItem(int position)
        {
            try
            {
                _eventFilterViewModel._items[position].IsSelected = !_eventFilterViewModel._items[position].IsSelected;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


    }
}
