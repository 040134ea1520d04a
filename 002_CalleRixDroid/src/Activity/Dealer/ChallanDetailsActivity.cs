/*
 * Shows the details of one generated challan, identified by the GenerateChallanId intent extra,
 * and lets the user attach an image to it from the camera or the gallery. Attachment opens a
 * bottom sheet. Its choices go through runtime permission checks to OpenCamera or OpenGallery, and
 * OnRequestPermissionsResult resumes the same path once a permission is granted. OnActivityResult
 * turns the returned image into a Base64 string and uploads it through ChallanViewModel. After the
 * user confirms, OnClick sends the returned file URL together with the challan id through
 * ChallanService. BindData fills the RecyclerView from ChallanDetailsViewModel.Item when the
 * screen is created and again after a successful submission.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalleRix.Droid.Activity.Dealer
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ChallanDetailsActivity : BaseActivity
    {
        LinearLayout lnrExportDetails, lnrLoader, lnrEmptyView;
        RecyclerView challanDetailsRecyclerView;
        ChallanDetailsAdapter challanDetailsAdapter;
        ChallanDetailsViewModel _challanDetailsViewModel;
        ChallanViewModel _challanViewModel;
        int _generateChallanId;
        int SelectedPostion;
        /// <summary>
        /// Requested together when the camera is chosen, so the captured file can also be written
        /// to and read from external storage.
        /// </summary>
        readonly string[] PermissionsCamera =
        {
           Manifest.Permission.Camera,
           Manifest.Permission.ReadExternalStorage,
           Manifest.Permission.WriteExternalStorage
        };
        /// <summary>
        /// Requested when the gallery is chosen on Android 6.0 and later.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
           Manifest.Permission.ReadExternalStorage,
           Manifest.Permission.WriteExternalStorage,
        };
        /// <summary>
        /// Permission request code for the camera; OnRequestPermissionsResult switches on it. The
        /// capture itself uses the literal request code 2.
        /// </summary>
        private const int RequestCameraId = 0;
        /// <summary>
        /// Used both as the storage permission request code and as the gallery activity result
        /// code, so OnRequestPermissionsResult and OnActivityResult each match on it.
        /// </summary>
        private const int RequestGalleryId = 1;
        string _filename = string.Empty;
        private Java.IO.File photo;
        /// <summary>
        /// Raw bytes of the picked or captured image, read from disk before Base64 encoding.
        /// </summary>
        private byte[] _imagePath;
        /// <summary>
        /// Result of the media upload. OnClick reads its FileUrl, so it must be set before the
        /// confirmation dialog can trigger OnClick.
        /// </summary>
        UploadMediaModel upload;
        string extension;
        /// <summary>
        /// Base64 form of the last chosen image. OnActivityResult uploads whenever this field is
        /// non-empty.
        /// </summary>
        string base64String;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.fragment_challan_details);
                Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_historyIncluded);
                TextView tbTitle = FindViewById<TextView>(Resource.Id.tbTxtHeaderTitle);
                SetUpActionBar(toolBar);
                tbTitle.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_ChallanDetails;
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrExportDetails = FindViewById<LinearLayout>(Resource.Id.lnrExportDetails);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar indicator = FindViewById<ProgressBar>(Resource.Id.progress_bar);
                indicator.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                TextView txtNoChallan = FindViewById<TextView>(Resource.Id.txtNoChallan);
                txtNoChallan.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtNoChallan.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_NoChallanAvailable;
                ImageView imgEmpty = FindViewById<ImageView>(Resource.Id.imgEmptyView);
                imgEmpty.SetImageResource(Resource.Drawable.ic_my_stock_empty_view);
                challanDetailsRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerViewChallanDetails);
                challanDetailsRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
                _challanDetailsViewModel = new ChallanDetailsViewModel();
                _challanViewModel = new ChallanViewModel();
                // A missing extra yields 0. The same value is stored both as the view model's
                // RefId and for the later UploadChallan call.
                _challanDetailsViewModel.RefId = Intent.GetIntExtra("GenerateChallanId", 0);
                _generateChallanId = Intent.GetIntExtra("GenerateChallanId", 0);
                Android.OS.StrictMode.VmPolicy.Builder builder = new Android.OS.StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());
                
                // Binds whatever ChallanDetailsViewModel.Item holds when the screen opens; no load
                // call runs before this.
                BindData();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
            }
            catch (System.Exception ex)
            {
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
                // Finish plus ExitAnim gives the closing transition, matching the EnterAnim used
                // elsewhere in the app.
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
                // The toolbar's home/up arrow is routed through OnBackPressed, so it closes the
                // screen with the same animation.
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
        /// Stores the tapped position and shows the add-image bottom sheet. Each option dismisses
        /// the sheet after starting its flow.
        /// </summary>
        public void Attachment(int _selectedpostion)
        {
            BottomSheetDialog mBottomSheetDialog = null;
            try
            {
                SelectedPostion = _selectedpostion;
                var view = this.LayoutInflater.Inflate(Resource.Layout.complaint_addimage_dialog_layout, null);
                mBottomSheetDialog = new BottomSheetDialog(this, Resource.Style.Theme_AppCompat_Light_Dialog);
                mBottomSheetDialog.SetContentView(view);
                mBottomSheetDialog.Show();
                BottomSheetBehavior bottomSheetBehavior = BottomSheetBehavior.From((View)view.Parent);
                // Starts collapsed so the sheet shows at its peek height rather than fully
                // expanded.
                bottomSheetBehavior.State = BottomSheetBehavior.StateCollapsed;
                TextView txtTakePhoto = view.FindViewById<TextView>(Resource.Id.image_dialog_take_photo);
                TextView txtGallery = view.FindViewById<TextView>(Resource.Id.image_dialog_from_gallery);
                TextView txtVideos = view.FindViewById<TextView>(Resource.Id.image_dialog_from_video);
                var viewLine = view.FindViewById<View>(Resource.Id.dialogViewLine);
                TextView txtCancel = view.FindViewById<TextView>(Resource.Id.image_dialog_cancel);
                txtTakePhoto.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtGallery.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtVideos.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtCancel.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                // The shared layout also has a video option and a divider; both are hidden because
                // only images are accepted here.
                txtVideos.Visibility = ViewStates.Gone;
                viewLine.Visibility = ViewStates.Gone;
                txtTakePhoto.Text = CalleRix.LocalizeStrings.LocalizationResources.Profile_TakePhoto;
                txtGallery.Text = CalleRix.LocalizeStrings.LocalizationResources.Profile_Gallery;
                txtVideos.Text = CalleRix.LocalizeStrings.LocalizationResources.Profile_Video;
                txtCancel.Text = CalleRix.LocalizeStrings.LocalizationResources.Global_Cancel;
                txtCancel.Click += (sender1, e1) =>
                {
                    mBottomSheetDialog.Dismiss();
                };
                txtGallery.Click += (sender2, e2) =>
                {
                    // Below Android 6.0, permissions are granted at install time, so the gallery
                    // opens directly.
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        OpenGallery(this, RequestGalleryId);
                    }
                    else
                    {
                        PermissionDialog();
                    }
                    mBottomSheetDialog.Dismiss();
                };
                txtTakePhoto.Click += (sender4, e4) =>
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        try
                        {
                            // Only the camera permission is checked, but if it is missing all
                            // three permissions in PermissionsCamera are requested.
                            if (CheckSelfPermission(Manifest.Permission.Camera) == Permission.Granted)
                            {

                                OpenCamera();
                            }
                            else
                            {
                                RequestPermissions(PermissionsCamera, RequestCameraId);
                            }
                        }
                        catch (System.Exception ex)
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
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private void OpenGallery(Android.App.Activity activity, int GalleryrequestCode)
        {
            try
            {
                var imageIntent = new Intent();
                imageIntent.SetType("image/*");
                imageIntent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(
                   Intent.CreateChooser(imageIntent, "Select Image"), GalleryrequestCode);

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Checks only read access. If it is missing, both storage permissions are requested and
        /// the gallery opens from OnRequestPermissionsResult once they are granted.
        /// </summary>
        private void PermissionDialog()
        {
            try
            {
                //to check the Permission of gallery
                if (CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Permission.Granted)
                {
                    OpenGallery(this, RequestGalleryId);
                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestGalleryId);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        private void OpenCamera()
        {
            try
            {
                // Images are captured into a CalleRix folder on external storage, which is created
                // if absent.
                var dir =
                       Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/CalleRix/";
                var filedir = new Java.IO.File(dir);
                if (!filedir.Exists())
                {
                    filedir.Mkdirs();
                }
                var intent = new Intent(MediaStore.ActionImageCapture);
                // The name is fixed, so each capture overwrites the previous CalleRix.jpg.
                _filename = dir + "CalleRix.jpg";
                photo = new Java.IO.File(_filename);
                if (photo != null)
                {
                    // ExtraOutput makes the camera app write the full image to this file instead
                    // of returning a thumbnail; OnActivityResult then reads it back from photo.
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo));
                    // Request code 2 distinguishes the camera result from the gallery result (1)
                    // in OnActivityResult.
                    StartActivityForResult(intent, 2);
                    Utils.EnterAnim(this);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Continues the camera or gallery flow once the user answers the permission prompt, or
        /// shows a toast if access was denied.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        {
                            // Only the first result decides. For the camera request that is the
                            // Camera permission, because it is listed first in PermissionsCamera.
                            // An empty array throws and the exception is logged by the catch.
                            if (grantResults[0] == Android.Content.PM.Permission.Granted)
                            {
                                OpenCamera();
                            }
                            else
                            {
                                Utils.ToastMessage(this, CalleRix.LocalizeStrings.LocalizationResources.Profile_CameraPermission);
                            }
                            break;
                        }
                    case RequestGalleryId:
                        {
                            // For the gallery request the first entry is ReadExternalStorage.
                            if (grantResults[0] == Android.Content.PM.Permission.Granted)
                            {
                                OpenGallery(this, RequestGalleryId);
                            }
                            else
                            {
                                Utils.ToastMessage(this, CalleRix.LocalizeStrings.LocalizationResources.Profile_GalleryPermission);
                            }
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Both image sources converge here. Each branch resolves a file path, reads its bytes,
        /// Base64-encodes them and records the extension and the path, and the shared block below
        /// then uploads the image.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                string path = string.Empty;
                if (requestCode == RequestGalleryId && resultCode == Result.Ok)
                {
                    try
                    {
                        // The content Uri from the picker is resolved to a file path by
                        // Utils.GetPathToImage, so the bytes can be read from disk.
                        var uri = data.Data;
                        var absPath = Utils.GetPathToImage(this, uri);
                        _imagePath = Utils.GetByteFromImagePath(absPath);
                        base64String = System.Convert.ToBase64String(_imagePath);
                        extension = System.IO.Path.GetExtension(absPath);
                        path = absPath ;
                    }
                    catch (System.Exception ex)
                    {
                        ex.LogException();
                    }

                }
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    // The camera returns no data Uri when ExtraOutput is set, so the image is
                    // located through the photo file created in OpenCamera.
                    var selectedImageUri = Android.Net.Uri.FromFile(photo);
                    _filename = System.IO.Path.GetFileName(selectedImageUri.Path);
                    var absPath = Utils.GetPathToImage(this, selectedImageUri.ToString().Replace("file://", ""));
                    _imagePath = Utils.GetByteFromImagePath(absPath);
                    base64String = System.Convert.ToBase64String(_imagePath);
                    extension = System.IO.Path.GetExtension(absPath);
                    path = absPath ;
                }
                if ( !string.IsNullOrEmpty(base64String))
                {
                      // Images are stored under the GenereatedChallan directory on the server;
                      // FileEx receives the local path from whichever branch ran.
                      UploadMediaModel modelresult = await _challanViewModel.UploadProfileImage(
                        new MediaRequestModel()
                        {
                            Base64 = base64String,
                            DirToSave = "GenereatedChallan",
                            FileEx = path
                        });
                    upload = modelresult;

                    // A null result means the upload failed, and nothing more happens. Otherwise
                    // the user must confirm before the challan is submitted, and only a true
                    // answer continues to OnClick.
                    if (upload != null)
                    {
                        AlertExtensions.ShowAlertWithTwoButton(this, CalleRix.LocalizeStrings.LocalizationResources.Global_ChallanSubmissionConfirmation,
                    CalleRix.LocalizeStrings.LocalizationResources.Global_Submit,
                    CalleRix.LocalizeStrings.LocalizationResources.Global_Cancel,
                    obj =>
                    {
                        if (obj == true)
                        {
                            OnClick();
                        }
                    },
                    ""
                   );
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Links the uploaded file to the challan: it sends _generateChallanId and upload.FileUrl,
        /// then refreshes the data and rebinds the list.
        /// </summary>
        private async void OnClick()
        {
            try
            {
                // The service is disposed when the block exits, including when UploadChallan
                // throws.
                using ( var objService = new ChallanService())
                {
                    LoadingIndicator.Instance.Show();
                    var result = await objService.UploadChallan(_generateChallanId, upload.FileUrl);
                    LoadingIndicator.Instance.Dismiss();
                  if (result!=null)
                    {
                        // NoCache forces a fresh fetch of the challan list. RefId is then set
                        // again from the intent before the list is rebound.
                        await _challanViewModel.LoadAPIAsync(Helpers.APIGetType.NoCache);
                        _challanDetailsViewModel.RefId = Intent.GetIntExtra("GenerateChallanId", 0);
                        BindData();
                    }
                }
            }

            catch (System.Exception ex)
            {
                // Dismissed here as well, so a failed upload does not leave the loading indicator
                // on screen.
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }


        /// <summary>
        /// Copies the challan rows and attachment files out of Item and hands them to the adapter
        /// together with Item itself.
        /// </summary>
        private void BindData()
        {
            try
            {
                List<CalleRix.Models.ChallanInfo> itemChallanInfo = _challanDetailsViewModel.Item.ChallanInfo.ToList();
                List<CalleRix.Models.AttachmentFiles> itemAttachmentFile = _challanDetailsViewModel.Item.ContentFiles.ToList();
                // A new adapter is created whenever there are challan rows or no adapter exists
                // yet. UpdateItem runs only when the list is empty and an adapter is already
                // attached.
                if (itemChallanInfo.Count > 0 || challanDetailsAdapter == null)
                {
                    challanDetailsAdapter = new ChallanDetailsAdapter(this, itemChallanInfo, itemAttachmentFile, _challanDetailsViewModel.Item);
                    challanDetailsRecyclerView.SetAdapter(challanDetailsAdapter);
                }
                else
                {
                    challanDetailsAdapter.UpdateItem(itemChallanInfo, itemAttachmentFile, _challanDetailsViewModel.Item);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }


    }
}
