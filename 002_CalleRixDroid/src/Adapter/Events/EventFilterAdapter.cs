/*
 * Builds the event filter list for EventFilterActivity as a RecyclerView with a header row, one
 * checkable row per event category and a footer row. The adapter maps positions to these three row
 * kinds and creates the matching holder for each. The holders keep the hosting activity and write
 * the user's choices straight into its shared state: the talukaId field and the
 * lstSelectedEventFilter list. The header opens a TalukaFragment dialog and stores the picked
 * taluka on the activity. Each category row toggles its item in the selection list and then calls
 * the activity's UpdateSelectedItem with the row's list index.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalleRix.Droid.Adapter.Events
{

    /// <summary>
    /// Row layout is fixed: position 0 is the header, positions 1 through the category count are
    /// categories, and the last position is the footer.
    /// </summary>
    public class EventFilterAdapter : RecyclerView.Adapter
    {
        #region "Controls"
        Android.App.Activity _context;
        private List<EventsModel> _lstCategory;
        /// <summary>
        /// View type codes shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder;
        /// ITEM_DATE's value of 2 also serves as the number of extra rows in ItemCount.
        /// </summary>
        private static int View_Header = 0;
        private static int ITEM_CATEGORY = 1;
        private static int ITEM_DATE = 2;
        #endregion
        #region "Constructor"
        public EventFilterAdapter(Android.App.Activity context, List<EventsModel> lstCategory)
        {
            // Stores the caller's list reference, so later edits to that list appear once a data
            // change is notified.
            try
            {
                _context = context;
                _lstCategory = lstCategory;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
        #region "Methods"

        /// <summary>
        /// Adds two rows to the category count, taken from the ITEM_DATE constant, for the header
        /// and the footer; with 5 categories the list has 7 rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstCategory.Count + ITEM_DATE;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Casts holder to the class OnCreateViewHolder built for the same view type, so
                // both methods depend on one position-to-type mapping.
                var viewType = GetItemViewType(position);
                if (viewType == View_Header)
                {
                    EventFilterHeaderHolder HeaderHolder = (EventFilterHeaderHolder)holder;
                    HeaderHolder.BindData();
                }
                else if (viewType == ITEM_CATEGORY)
                {
                    EventFilterListHolder CategoryHolder = (EventFilterListHolder)holder;
                    // Subtracts one because the header occupies position 0, so position 1 binds
                    // _lstCategory[0]. The adapter position is passed as well, so the row can work
                    // out its list index when clicked.
                    CategoryHolder.BindData(_lstCategory[position - 1], position);
                }
                else if (viewType == ITEM_DATE)
                {
                    EventFilterFooterHolder DateHolder = (EventFilterFooterHolder)holder;
                    DateHolder.BindData();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// With 3 categories, position 0 returns View_Header, position 4 (Count + 1) returns
        /// ITEM_DATE, and positions 1 to 3 return ITEM_CATEGORY.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return View_Header;
            }
            else if (position == _lstCategory.Count + 1)
            {
                return ITEM_DATE;
            }
            else
            {
                return ITEM_CATEGORY;
            }
        }

        /// <summary>
        /// Inflates the layout for each row kind without attaching it to the parent, because
        /// RecyclerView attaches the view itself. Each holder gets the activity for its fonts, its
        /// colors and the shared filter state.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_event_filter_header, parent, false);
                return new EventFilterHeaderHolder(itemView, _context);
            }
            else if (viewType == ITEM_CATEGORY)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_event_filter_list, parent, false);
                return new EventFilterListHolder(itemView, _context);
            }
            else if (viewType == ITEM_DATE)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_event_filter_footer, parent, false);
                return new EventFilterFooterHolder(itemView, _context);
            }
            // Reached only for a view type other than the three defined codes.
            return null;
        }

        /// <summary>
        /// Swaps in a new category list and redraws every row, including the header and the footer.
        /// </summary>
        public void UpdateItem(List<EventsModel> lstCategory)
        {
            try
            {
                _lstCategory = lstCategory;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    /// <summary>
    /// Header row: shows the chosen taluka and opens the taluka picker on tap. It reads and writes
    /// EventFilterActivity.talukaId, so the choice is shown again whenever this row is rebound.
    /// </summary>
    public class EventFilterHeaderHolder : RecyclerView.ViewHolder
    {
        #region "Controls"
        private Android.App.Activity _context;
        CityModel SelectedCity = new CityModel();
        TalukaModel SelectedTaluka = new TalukaModel();
        #endregion
        /// <summary>
        /// Taluka id for this row: copied from the activity before the picker opens and updated
        /// when a taluka is picked.
        /// </summary>
        public int _talukaId;
        public TextView txtSelectTaluka { get; set; }
        public LinearLayout lnrSelectTaluka { get; set; }
        public RelativeLayout rltSelectTaluka { get; set; }
        public ImageView imgDown { get; set; }
        public TextView txtSelectTalukaValue { get; set; }
        public TextView txtEventCategoryTitle { get; set; }

        #region "Constructor"
        public EventFilterHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                txtSelectTaluka = view.FindViewById<TextView>(Resource.Id.txtSelectTaluka);
                lnrSelectTaluka = view.FindViewById<LinearLayout>(Resource.Id.lnrSelectTaluka);
                rltSelectTaluka = view.FindViewById<RelativeLayout>(Resource.Id.rltSelectTaluka);
                imgDown = view.FindViewById<ImageView>(Resource.Id.imgDown);
                txtSelectTalukaValue = view.FindViewById<TextView>(Resource.Id.txtSelectTalukaValue);
                txtEventCategoryTitle = view.FindViewById<TextView>(Resource.Id.txtEventCategoryTitle);
                txtSelectTaluka.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtSelectTalukaValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtEventCategoryTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtSelectTaluka.Text = LocalizationResources.Filter_SelectTaluka;
                txtEventCategoryTitle.Text = LocalizationResources.Filter_EventCategory;
                // Draws the selector background through DrawableUtils.CustomDrawable, passing the
                // light border color and white.
                lnrSelectTaluka.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.lightborderColor)), 4, 1, (int)Color.White, false);

                // Detaching before attaching keeps exactly one LnrSelectTaluka_Click subscription
                // on the view.
                lnrSelectTaluka.Click -= LnrSelectTaluka_Click;
                lnrSelectTaluka.Click += LnrSelectTaluka_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region "Event"
        private void LnrSelectTaluka_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing while offline; no dialog opens and no message is shown here.
                if (!Utils.IsNetworkAvailable)
                    return;

                // All pickers use the one tag "dialog", so any fragment already shown under that
                // tag is removed in the same transaction before the new one is added.
                Android.Support.V4.App.FragmentTransaction ft = ((EventFilterActivity)_context).SupportFragmentManager.BeginTransaction();
                Android.Support.V4.App.Fragment prev = ((EventFilterActivity)_context).SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                // Putting the transaction on the back stack lets Back reverse it and dismiss the
                // dialog.
                ft.AddToBackStack(null);
                // Passes the activity's current taluka id to the new picker.
                _talukaId = (_context as EventFilterActivity).talukaId;
                Bundle datas = new Bundle();
                datas.PutInt("DistrictId", 0);
                TalukaFragment dialogFragment = TalukaFragment.NewInstace(datas, _talukaId);
                dialogFragment.Show(ft, "dialog");
                // Subscribes after Show; each tap creates a new dialog instance that carries its
                // own single subscription.
                dialogFragment.AddTalukaData += AddTalukaValue;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handles a picked taluka: shows its localized name and stores its id on this row and on
        /// the activity, where BindData reads it back.
        /// </summary>
        private void AddTalukaValue(TalukaModel obj)
        {
            try
            {
                _talukaId = obj.TalukaId;
                txtSelectTalukaValue.Text = obj.LocaleName;
                SelectedTaluka = obj;
                (_context as EventFilterActivity).talukaId = _talukaId;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region "Method"
        /// <summary>
        /// Re-reads the activity's talukaId on every bind; an id of 0 clears the label.
        /// </summary>
        public void BindData()
        {
            try
            {
                if ((_context as EventFilterActivity).talukaId != 0)
                {
                    // Looks the id up among all TalukaModel rows held by DataManager, takes the
                    // first match, and copies its id and localized name into this row.
                    var Taluka = DataManager<TalukaModel>.Instance.GetAll().ToList().Where(x => x.TalukaId.Equals((_context as EventFilterActivity).talukaId)).FirstOrDefault();
                    _talukaId = Taluka.TalukaId;
                    txtSelectTalukaValue.Text = Taluka.LocaleName;
                    SelectedTaluka = Taluka;
                }
                else
                {
                    txtSelectTalukaValue.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
    /// <summary>
    /// Category row: shows one event category as a checkbox and label styled by the item's
    /// IsSelected flag, and adds the item to or removes it from the activity's
    /// lstSelectedEventFilter on tap.
    /// </summary>
    public class EventFilterListHolder : RecyclerView.ViewHolder
    {
        #region "Controls"
        private Android.App.Activity _context;
        private EventsModel Item;
        /// <summary>
        /// Adapter position of the row, which is one higher than the item's index in the category
        /// list because of the header.
        /// </summary>
        private int position;
        #endregion

        #region "Constructor"
        public LinearLayout lnrEventCategory { get; set; }
        public ImageView checkEventCategory { get; set; }
        public TextView txtEventCategoryName { get; set; }
        #endregion

        #region "Constructor"
        public EventFilterListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrEventCategory = view.FindViewById<LinearLayout>(Resource.Id.lnrEventCategory);
                checkEventCategory = view.FindViewById<ImageView>(Resource.Id.checkEventCategory);
                txtEventCategoryName = view.FindViewById<TextView>(Resource.Id.txtEventCategoryName);

                txtEventCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Same detach-then-attach pattern as the header, so one click handler stays
                // subscribed.
                lnrEventCategory.Click -= LnrEventCategory_Click;
                lnrEventCategory.Click += LnrEventCategory_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Decides between add and remove from the IsSelected flag as last bound, not from list
        /// membership, and leaves the flag itself unchanged. Afterwards it passes position minus
        /// one, the item's index in the category list, to the activity's UpdateSelectedItem.
        /// </summary>
        private void LnrEventCategory_Click(object sender, EventArgs e)
        {
            try
            {

                if (Item.IsSelected)
                {
                    // Matches by CategoryId rather than by reference, so an equal category from
                    // another list instance is still removed; FindIndex returns -1 when there is
                    // no match, and then nothing is removed.
                    var index = (_context as EventFilterActivity).lstSelectedEventFilter.FindIndex(x => x.CategoryId.Equals(Item.CategoryId));
                    if (index != -1)
                    {
                        (_context as EventFilterActivity).lstSelectedEventFilter.RemoveAt(index);
                    }
                }
                else
                {
                    (_context as EventFilterActivity).lstSelectedEventFilter.Add(Item);
                }
                (_context as EventFilterActivity).UpdateSelectedItem(position - 1);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Stores the item and position for the click handler, then styles the row. A selected item
        /// gets the checked icon tinted in the app color and a medium-weight label in that color.
        /// An unselected one gets the plain icon with no tint and a regular dark gray label. Both
        /// branches set the same four properties, so a recycled row never keeps the previous item's
        /// styling.
        /// </summary>
        public void BindData(EventsModel _item, int _position)
        {
            try
            {
                Item = _item;
                position = _position;
                txtEventCategoryName.Text = Item.LocaleCategoryName;
                if (Item.IsSelected)
                {
                    checkEventCategory.SetImageResource(Resource.Drawable.ic_checkbox_mark);
                    checkEventCategory.SetColorFilter(new Color(ContextCompat.GetColor(_context, Resource.Color.appColor)));
                    txtEventCategoryName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    txtEventCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.appColor)));
                }
                else
                {
                    checkEventCategory.SetImageResource(Resource.Drawable.ic_un_checkbox_mark);
                    checkEventCategory.ClearColorFilter();
                    txtEventCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                    txtEventCategoryName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.darkGray)));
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
