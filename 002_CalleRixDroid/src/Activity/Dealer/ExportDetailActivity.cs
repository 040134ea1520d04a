/*
 * Lists export details for the product given by the ProductId intent extra. OnCreate only wires up
 * the views and sets RefId; loading starts in OnResume. If nothing is cached yet, OnResume awaits
 * a first load behind the loader panel; otherwise it shows the cached items at once and refreshes
 * them in the background. LoadApi fetches through ExportDetailViewModel when the network is up and
 * then calls BindData. BindData switches between the empty view and the list, and reuses the
 * adapter once it has been created.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System.Threading.Tasks;

namespace CalleRix.Droid.Activity.Dealer
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ExportDetailActivity : BaseActivity
    {
        LinearLayout lnrExportDetails, lnrLoader, lnrEmptyView;
        RecyclerView exportDetailsRecyclerView;
        ExportDetailsAdapter exportDetailsAdapter;
        ExportDetailViewModel _exportDetailViewModel;
        int productId;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.fragment_export_details);
                Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_historyIncluded);
                TextView tbTitle = FindViewById<TextView>(Resource.Id.tbTxtHeaderTitle);
                SetUpActionBar(toolBar);
                tbTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.ExportStock_ExportDetailsTitle;
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrExportDetails = FindViewById<LinearLayout>(Resource.Id.lnrExportDetails);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar indicator = FindViewById<ProgressBar>(Resource.Id.progress_bar);
                indicator.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                TextView txtNoExport = FindViewById<TextView>(Resource.Id.txtNoChallan);
                txtNoExport.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtNoExport.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_NoExportDetailsTitle;
                ImageView imgEmpty = FindViewById<ImageView>(Resource.Id.imgEmptyView);
                imgEmpty.SetImageResource(Resource.Drawable.ic_my_stock_empty_view);
                exportDetailsRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerViewExportDetails);
                exportDetailsRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
                _exportDetailViewModel = new ExportDetailViewModel();
                // A missing extra gives RefId 0; LoadApiAsync is called with whatever RefId holds.
                _exportDetailViewModel.RefId = Intent.GetIntExtra("ProductId", 0);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // With no items yet, the loader is shown here and LoadApi is passed false because
                // the loader is already visible. With items already held, they are shown
                // immediately and the refresh runs without being awaited, so the screen does not
                // wait for the network.
                if (_exportDetailViewModel.Item.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(false);
                }
                else
                {
                    BindData();
                    _ = LoadApi(false);
                }
            }
            catch (System.Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Finish and ExitAnim give the same closing transition as the toolbar's up arrow,
                // which routes here.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// Shared by both OnResume paths. Each exit path, whether offline, successful or failed,
        /// hides the loader panel.
        /// </summary>
        public async Task LoadApi(bool showLoader = true)
        {
            try
            {
                // When offline, no request is made; BindData shows the held items or the empty
                // view.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                // The panel is shown only when the caller asks for it; both calls in this class
                // pass false.
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await _exportDetailViewModel.LoadApiAsync();
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (System.Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        /// <summary>
        /// Item.Count decides which panel is visible: for example, 0 items shows the empty view and
        /// hides lnrExportDetails, and any count above 0 does the reverse. The adapter is created
        /// once and then only updated.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (_exportDetailViewModel.Item.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrExportDetails.Visibility = ViewStates.Visible;
                    if (exportDetailsAdapter == null)
                    {
                        exportDetailsAdapter = new ExportDetailsAdapter(this,_exportDetailViewModel.Item);
                        exportDetailsRecyclerView.SetAdapter(exportDetailsAdapter);
                    }
                    else
                    {
                        exportDetailsAdapter.UpdateItem(_exportDetailViewModel.Item);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrExportDetails.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
