/*
 * Shows a paged, pull-to-refresh list of challans from ChallanViewModel and lets the user attach a
 * photo to one of them. Every list load goes through LoadApi, which awaits the view model and then
 * calls BindData to push a copy of its items into ChallanAdapter; resume, swipe refresh and the
 * endless-scroll listener reach LoadApi with different APIGetType values. Attachment, given a row
 * position and challan id, opens a camera or gallery sheet. Permission results and
 * OnActivityResult then read the chosen image and upload it as Base64. After the user confirms,
 * OnClick submits the uploaded file URL for the stored challan id and reloads the list.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class ChallanFragment : BaseFragment
    {
        #region Private Declartion
        /// <summary>
        /// Requested together when the camera is opened on Android M or later.
        /// OnRequestPermissionsResult looks only at the first result, the camera grant.
        /// </summary>
        private readonly String[] PermissionsCamera =
            {
                Manifest.Permission.Camera,
                Manifest.Permission.ReadExternalStorage,
                Manifest.Permission.WriteExternalStorage
         };

        /// <summary>
        /// Requested before gallery access; only the first result, read storage, decides whether
        /// the gallery opens.
        /// </summary>
        private readonly string[] PermissionsStorage =
           {
                Manifest.Permission.ReadExternalStorage,
                Manifest.Permission.WriteExternalStorage
         };

        private SwipeRefreshLayout challanSwipeRefreshLayout;
        private RecyclerView challanRecyclerView;
        private LinearLayout lnrLoader;
        private LinearLayout lnrEmptyView;
        /// <summary>
        /// True while a swipe refresh is loading, so that further refresh gestures are ignored
        /// until it finishes.
        /// </summary>
        private bool refreshInProgress;
        private ChallanAdapter adapter;
        private ChallanViewModel _viewModel;
        private string _filename = string.Empty;
        /// <summary>
        /// Used only for the permission request. The camera activity itself is started with request
        /// code 2, which OnActivityResult matches.
        /// </summary>
        private const int RequestCameraId = 0;
        /// <summary>
        /// Serves as both the storage permission request code and the gallery activity request
        /// code.
        /// </summary>
        private const int RequestGalleryId = 1;
        /// <summary>
        /// Target file for the camera capture. OnActivityResult rebuilds its Uri, so it must still
        /// be set when the camera returns.
        /// </summary>
        private Java.IO.File photo;
        private byte[] _imagePath;
        private int SelectedPostion;
        /// <summary>
        /// Stored by Attachment and read by OnClick, so Attachment must run before any upload is
        /// submitted.
        /// </summary>
        private int GenerateChallanId;
        /// <summary>
        /// Result of the last image upload; OnClick reads its FileUrl, so it is set before the
        /// confirmation dialog can call OnClick.
        /// </summary>
        private UploadMediaModel upload;
        private string extension;
        /// <summary>
        /// Base64 of the last selected image. It persists between results and is reset to empty
        /// only when reading a gallery image fails, which stops that upload.
        /// </summary>
        private string base64String;
        /// <summary>
        /// _currentCount holds the view model's item count at the last BindData, and previousCount
        /// holds it after the last successful API load. BindData compares the two to decide on a
        /// trailing blank row.
        /// </summary>
        private int _currentCount;
        private int previousCount;
        #endregion
        #region OnCreateView
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ChallanFragmentLayout, container, false);
            return view;
        }
        #endregion

        #region OnViewCreated
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                challanRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.challanRecyclerView);
                var RecyclerViewLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
                challanRecyclerView.SetLayoutManager(RecyclerViewLayoutManager);
                challanSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.challanSwipeRefreshLayout);
                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

                challanSwipeRefreshLayout.SetColorSchemeColors(Helper.Utils.colorSchemes);

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView txtNoData = view.FindViewById<TextView>(Resource.Id.txtNoData);
                txtNoData.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtNoData.Text = LocalizationResources.Global_NoChallanAvailable;
                TextView txtNoDataDescr = view.FindViewById<TextView>(Resource.Id.txtNoDataDescr);
                txtNoDataDescr.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNoDataDescr.Text = LocalizationResources.Global_NoChallanDescription;
                ImageView noDataimage = view.FindViewById<ImageView>(Resource.Id.noDataimage);
                noDataimage.SetImageResource(Resource.Drawable.no_data);


                // Kept for the fragment's lifetime; OnResume checks its Items to choose between a
                // first load and rebinding cached items.
                _viewModel = new ChallanViewModel();

                /*      OnScrollListener        */
                var scrollListener = new RecyclerEndlessScrollListener(RecyclerViewLayoutManager, challanSwipeRefreshLayout, Activity);
                challanRecyclerView.AddOnScrollListener(scrollListener);
                StrictMode.VmPolicy.Builder builder1 = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder1.Build());
                // Reaching the end of the list calls LoadMore, which fetches with UPPER; the
                // listener's integer argument is ignored.
                scrollListener.LoadMore += (int obj) => LoadMore();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            #endregion
        }
        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Paired with the removal in OnPause so only one refresh handler is attached at a
                // time.
                challanSwipeRefreshLayout.Refresh += ChallanSwipeRefreshLayout_Refresh;
                // An empty view model means nothing has been loaded yet, so the loader is shown
                // and a LOWER load is awaited. Otherwise the cached items are bound at once with
                // REFRESH, so no blank row is added. An UPPER load then starts without being
                // awaited and rebinds when it completes.
                if (_viewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.LOWER);
                }
                else
                {
                    BindData(APIGetType.REFRESH);
                    LoadApi(false, APIGetType.UPPER);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #region OnPause
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                challanSwipeRefreshLayout.Refresh -= ChallanSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            #endregion
        }

        #region ChallanSwipeRefreshLayout_Refresh
        private async void ChallanSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Offline, the cached items are rebound and the spinner stops at once. Online, the
                // spinner stays until the REFRESH load finishes. LoadApi catches its own errors,
                // so the flag is cleared either way.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    challanSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData(APIGetType.REFRESH);
                            refreshInProgress = false;
                            challanSwipeRefreshLayout.Refreshing = false;
                        }
                        else
                        {
                            await LoadApi(false, APIGetType.REFRESH);
                            refreshInProgress = false;

                            if (challanSwipeRefreshLayout != null)
                            {
                                challanSwipeRefreshLayout.Refreshing = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region LoadApi
        /// <summary>
        /// Offline, it hides the loader and rebinds cached items without calling the view model,
        /// leaving previousCount unchanged. Online, it awaits the view model load for the given
        /// type and then binds. On any error it hides the loader and logs, so callers never receive
        /// an exception from here.
        /// </summary>
        private async Task LoadApi(bool showLoader, APIGetType apiGetType = APIGetType.LOWER)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.LOWER);
                    return;
                }

                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }

                await _viewModel.LoadAPIAsync(apiGetType);
                // Recorded before BindData so that the comparison there sees the count produced by
                // this load.
                previousCount = _viewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
            #endregion
        }

        public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.UPPER);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region BindData
        private void BindData(APIGetType aPIGetType = APIGetType.LOWER)
        {
            try
            {
                // Works on a copy, so the appended blank entry never enters the view model's
                // Items.
                List<ChallanModel> items = _viewModel.Items.ToList();

                // A blank ChallanModel is appended only when the last load grew the list beyond
                // what was last bound and the type is not REFRESH. For example, 10 items were
                // bound and an UPPER load brings 20: previousCount 20 exceeds _currentCount 10, so
                // the adapter receives 21 entries. If the next load still yields 20, nothing is
                // appended.
                if (aPIGetType != APIGetType.REFRESH && previousCount != _currentCount && previousCount > _currentCount)
                {
                    items.Add(new ChallanModel());
                }

                if (items.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    challanSwipeRefreshLayout.Visibility = ViewStates.Visible;
                    // The adapter is created on the first non-empty bind; later binds only replace
                    // its items.
                    if (adapter == null)
                    {
                        adapter = new ChallanAdapter(Activity, items, this);
                        challanRecyclerView.SetAdapter(adapter);
                    }
                    else
                    {
                        adapter.UpdateItem(items);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    challanSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                // Taken from the view model rather than the bound list, so the blank entry is
                // never counted.
                _currentCount = _viewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Stores the row position and challan id, then shows a bottom sheet with camera, gallery
        /// and cancel choices; the video option and its divider are hidden. Each choice dismisses
        /// the sheet after acting.
        /// </summary>
        public void Attachment(int _selectedpostion, int _generateChallanId)
        {
            try
            {
                SelectedPostion = _selectedpostion;
                GenerateChallanId = _generateChallanId;
                View sheetView = LayoutInflater.Inflate(Resource.Layout.photo_picker_layout, null);

                BottomSheetDialog mBottomSheetDialog = new BottomSheetDialog(Activity, Resource.Style.CameraDialogTheme);
                mBottomSheetDialog.SetContentView(sheetView);
                mBottomSheetDialog.Show();

                BottomSheetBehavior mBehavior = BottomSheetBehavior.From((View)sheetView.Parent);
                mBehavior.State = BottomSheetBehavior.StateCollapsed;

                TextView txtTakePhoto = sheetView.FindViewById<TextView>(Resource.Id.txtTakePhoto);
                TextView txtGallery = sheetView.FindViewById<TextView>(Resource.Id.txtGallery);
                TextView txtVideo = sheetView.FindViewById<TextView>(Resource.Id.txtVideo);
                View viewLine = sheetView.FindViewById<View>(Resource.Id.viewLine);
                TextView txtCancel = sheetView.FindViewById<TextView>(Resource.Id.txtCancel);

                txtTakePhoto.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtGallery.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtVideo.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                txtVideo.Visibility = ViewStates.Gone;
                viewLine.Visibility = ViewStates.Gone;

                txtTakePhoto.Text = LocalizationResources.Profile_TakePhoto;
                txtGallery.Text = LocalizationResources.Profile_Gallery;
                txtVideo.Text = LocalizationResources.Profile_Video;
                txtCancel.Text = LocalizationResources.Global_Cancel;

                txtCancel.Click += (sender1, e1) =>
                {
                    mBottomSheetDialog.Dismiss();
                };

                txtGallery.Click += (sender2, e2) =>
                {
                    // Runtime permissions exist only from Android M, so older versions open the
                    // gallery directly. Newer versions go through PermissionDialog, which checks
                    // read storage first.
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        OpenGallery(Activity, RequestGalleryId);
                    }
                    else
                    { //Android M Or Over
                        PermissionDialog(true);
                    }
                    mBottomSheetDialog.Dismiss();
                };

                txtTakePhoto.Click += (sender4, e4) =>
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    { //Android M Or Over
                        try
                        {
                            // Only the camera permission is checked here. If it is missing, all
                            // three camera permissions are requested, and the flow continues in
                            // OnRequestPermissionsResult.
                            if (Activity.CheckSelfPermission(Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
                            {
                                OpenCamera();
                            }
                            else
                            {
                                RequestPermissions(PermissionsCamera, RequestCameraId);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }
                    }
                    else
                    {
                        OpenCamera();
                    }
                    mBottomSheetDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Launches a chooser for any image type. OnActivityResult handles the result only when the
        /// request code equals RequestGalleryId.
        /// </summary>
        private void OpenGallery(Android.App.Activity activity, int GalleryrequestCode)
        {
            try
            {
                Intent intent = new Intent();
                intent.SetType("image/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(Intent.CreateChooser(intent, "Select Image"), GalleryrequestCode);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            #endregion
        }

        /*    Show Permission Dialog    */
        private void PermissionDialog(bool isGallery)
        {
            try
            {
                // With read storage granted the gallery opens now. Otherwise the request's result
                // continues in OnRequestPermissionsResult under RequestGalleryId.
                if (Activity.CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    OpenGallery(Activity, RequestGalleryId);
                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestGalleryId);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /*    Open Camera     */
        private void OpenCamera()
        {
            try
            {
                // Each capture writes to the same CalleRix.jpg in a CalleRix folder on external
                // storage, overwriting the previous photo; the folder is created if it is missing.
                string dir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/CalleRix/";
                Java.IO.File fileInfo = new Java.IO.File(dir);
                if (!fileInfo.Exists())
                    fileInfo.Mkdirs();

                Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                _filename = dir + "CalleRix.jpg";
                photo = new Java.IO.File(_filename);
                if (photo != null)
                {
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo));
                    // Request code 2 is the value OnActivityResult matches for camera results.
                    StartActivityForResult(intent, 2);
                    Helper.Utils.EnterAnim(Activity);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #region OnRequestPermissionsResult
        /// <summary>
        /// Only grantResults[0] is examined. An empty array throws IndexOutOfRangeException, which
        /// is caught and logged, and nothing opens.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        if (grantResults[0] == Permission.Granted)
                        {
                            OpenCamera();
                        }
                        else
                        {
                            Helper.Utils.ToastMessage(Activity, LocalizationResources.Profile_CameraPermission);
                        }
                        break;
                    case RequestGalleryId:
                        if (grantResults[0] == Permission.Granted)
                        {
                            OpenGallery(Activity, RequestGalleryId);
                        }
                        else
                        {
                            Helper.Utils.ToastMessage(Activity, LocalizationResources.Profile_GalleryPermission);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                string _imagePath1 = string.Empty;

                /* Code For Gallery */
                if (requestCode == RequestGalleryId && resultCode == (int)Android.App.Result.Ok)
                {
                    try
                    {
                        Android.Net.Uri uri = data.Data;
                        string path = Helper.Utils.GetPathToImage(Activity, uri);

                        /* Get Image In Byte From ImagePath */
                        _imagePath = Helper.Utils.GetByteFromImagePath(path);

                        /* Convert Byte To Base64 String */
                        base64String = Convert.ToBase64String(_imagePath);

                        /* Get FileName and Extension */
                        extension = System.IO.Path.GetExtension(path);
                        _imagePath1 = path;
                    }
                    catch (Exception ex)
                    {
                        // Clearing it here makes a failed gallery read skip the upload instead of
                        // resending an earlier image.
                        base64String = string.Empty;
                        ex.LogException();
                    }
                }

                /* Code For Camera */
                else if (requestCode == 2 && resultCode == (int)Android.App.Result.Ok)
                {
                    // The camera branch has no inner try, so a failure here is caught by the outer
                    // handler and the upload is skipped.
                    Android.Net.Uri uri = Android.Net.Uri.FromFile(photo);

                    _filename = System.IO.Path.GetFileName(uri.Path);

                    string path = Helper.Utils.GetPathToImage(Activity, uri.ToString().Replace("file://", ""));


                    /* Get Image In Byte From ImagePath */
                    _imagePath = Helper.Utils.GetByteFromImagePath(path);

                    /* Convert Byte To Base64 String */
                    base64String = Convert.ToBase64String(_imagePath);

                    /* Get FileName and Extension */
                    extension = System.IO.Path.GetExtension(path);
                    _imagePath1 = path;
                }

                /* If ResultCode Is -1 Then Upload Profile Image Here */
                if (resultCode == (int)Android.App.Result.Ok && !base64String.IsEmpty())
                {
                    // The upload is saved in the GenereatedChallan folder, and FileEx receives the
                    // local path.
                    upload = await _viewModel.UploadProfileImage(new MediaRequestModel { Base64 = base64String, DirToSave = "GenereatedChallan", FileEx = _imagePath1 });
                    if (upload != null)
                    {
                        AlertExtensions.ShowAlertWithTwoButton(Activity, LocalizationResources.Global_ChallanSubmissionConfirmation, LocalizationResources.Global_Submit, LocalizationResources.Global_Cancel, (obj) =>
                        {
                            if (obj)
                            {
                                OnClick();
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Submits upload.FileUrl for the challan id stored by Attachment. When the service returns
        /// a response, it reloads the list with LOWER and no loader. The loading indicator is
        /// dismissed on both the success path and the error path.
        /// </summary>
        private async void OnClick()
        {
            try
            {
                // The using block disposes the service after the call, whether or not it succeeds.
                using (var objService = new ChallanService())
                {
                    LoadingIndicator.Instance.Show();
                    var response = await objService.UploadChallan(GenerateChallanId, upload.FileUrl);
                    LoadingIndicator.Instance.Dismiss();
                    if (response != null)
                    {
                        await LoadApi(false, APIGetType.LOWER);
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }
    }
}
