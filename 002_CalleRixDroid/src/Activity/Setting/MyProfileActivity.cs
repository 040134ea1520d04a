/*
 * Shows the current user's profile (names, email, phone, address and picture), lets the user
 * change the names, email, address and picture, and sends the changes through ProfileViewModel.
 * OnCreate binds and styles the views and then calls GetProfile, which fetches the profile when
 * online and lets BindData fill the form from Settings.User and the view model's address. A new
 * picture goes through a bottom sheet, then the camera or gallery (after runtime permission checks
 * on API 23 and later), then the crop screen, and finally into the base64String and uriData
 * fields. Address editing is a round trip to AddAddressActivity, with the AddressModel passed as
 * JSON both ways. Save uploads any pending picture first, then posts a ProfileRequestModel and
 * closes the screen on success. Event handlers are attached in OnResume and removed in OnPause.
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
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Com.Theartofdev.Edmodo.Cropper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Newtonsoft.Json;
using Plugin.Permissions;
using Square.Picasso;
using System;
using System.IO;
using static Android.Provider.MediaStore;
using Java.Nio;
using Java.IO;
using CalleRix.Droid.Helper;
using CalleRix.Droid.DependencyInjection;
using Settings = CalleRix.Helpers.Settings;

namespace CalleRix.Droid.Activity.Setting
{
    /// <summary>
    /// Locked to portrait, so rotating the device does not recreate the activity while the camera,
    /// gallery or crop screens are open, and the pending picture fields survive those round trips.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MyProfileActivity : BaseActivity
    {
        #region "Declaration of Variable"
        private ImageView imgProfileBack, imgProfileMenu, imgProfile, imgEdit, imgFirstName, imgLastName, imgEmail, imgPhone, imgAddress;
        private CardView cardEdit;

        private EditText edtFirstNameProfile, edtLastNameProfile, edtEmailProfile;
        private Button btnSave;
        private TextView txtUserName, txtUserEmail, txtFirstNameProfile, txtLastNameProfile, txtEmailProfile, txtPhoneTitleProfile, txtPhoneProfile, txtAddressProfile, txtAddressProfileValue, txtAddAddress;
        private View vwFirstName, vwLastName, vwEmail, vwPhone, vwAddress;
        /// <summary>
        /// Requested together when the camera permission is missing. The storage permissions are
        /// included because OpenCamera writes the photo under the external storage root.
        /// </summary>
        readonly string[] PermissionsCamera =
        {
             Manifest.Permission.Camera,
            Manifest.Permission.ReadExternalStorage,
            Manifest.Permission.WriteExternalStorage,
        };
        /// <summary>
        /// Requested before opening the gallery on API 23 and later, although PermissionDialog
        /// checks only ReadExternalStorage before deciding to ask.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
             Manifest.Permission.ReadExternalStorage,
            Manifest.Permission.WriteExternalStorage,
        };

        /// <summary>
        /// OpenCamera sets this to the full output path, and the camera branch of OnActivityResult
        /// replaces it with the bare file name.
        /// </summary>
        private string _filename = string.Empty;

        private ProfileViewModel profileviewmodel;

        /// <summary>
        /// Codes 0 and 1 identify permission requests in OnRequestPermissionsResult. Code 1 also
        /// tags the gallery picker result, 3 tags the address editor, and the camera capture itself
        /// uses the literal 2.
        /// </summary>
        private const int RequestCameraId = 0;
        private const int RequestGalleryId = 1;
        private const int AddAddressCode = 3;
        /// <summary>
        /// The file the camera app is told to write to. OnActivityResult rebuilds its Uri, so this
        /// field must still hold it when the capture returns.
        /// </summary>
        private Java.IO.File photo;
        /// <summary>
        /// The address shown on screen and sent on save. BindData replaces it with the view model's
        /// address, and the address editor's result replaces it again.
        /// </summary>
        private AddressModel _address;
        #endregion

        #region "Lifecycle"
        /// <summary>
        /// Read from the IsMenu extra. It only picks which header icon is visible, because both
        /// icons call OnBackPressed.
        /// </summary>
        private bool isMenu = false;
        /// <summary>
        /// These are set only after a successful crop. A non-empty base64String tells BtnSave_Click
        /// to upload a new picture, and uriData (the cropped file's path) is sent as FileEx.
        /// </summary>
        private string extension, base64String, uriData;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any exception during setup is logged and swallowed, so the activity stays open with
            // whatever was set up before the failure.
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_my_profile);

                imgProfileBack = FindViewById<ImageView>(Resource.Id.imgProfileBack);
                imgProfileMenu = FindViewById<ImageView>(Resource.Id.imgProfileMenu);
                var txtMyProfile = FindViewById<TextView>(Resource.Id.txtMyProfile);
                var frmLayoutProfile = FindViewById<RelativeLayout>(Resource.Id.frmLayoutProfile);
                var frmProfile = FindViewById<FrameLayout>(Resource.Id.frmProfile);
                imgProfile = FindViewById<ImageView>(Resource.Id.imgProfile);
                cardEdit = FindViewById<CardView>(Resource.Id.cardEdit);
                imgEdit = FindViewById<ImageView>(Resource.Id.imgEdit);
                txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                txtUserEmail = FindViewById<TextView>(Resource.Id.txtUserEmail);

                isMenu = Intent.GetBooleanExtra("IsMenu", false);
                if (isMenu)
                {
                    imgProfileBack.Visibility = ViewStates.Gone;
                    imgProfileMenu.Visibility = ViewStates.Visible;
                    // -2 is WRAP_CONTENT for both width and height. The title gets 15 dp start,
                    // top and bottom margins, converted to pixels, because the back icon is hidden
                    // in menu mode.
                    LinearLayout.LayoutParams lL = new LinearLayout.LayoutParams(-2, -2);
                    lL.SetMargins(CalleRix.Droid.Helper.Utils.DpToPixels(15), CalleRix.Droid.Helper.Utils.DpToPixels(15), 0, CalleRix.Droid.Helper.Utils.DpToPixels(15));
                    txtMyProfile.LayoutParameters = lL;

                }
                else
                {
                    imgProfileBack.Visibility = ViewStates.Visible;
                    imgProfileMenu.Visibility = ViewStates.Gone;
                }

                #region "PrimaryDetail"
                var txtPrimaryDetail = FindViewById<TextView>(Resource.Id.txtPrimaryDetail);
                txtFirstNameProfile = FindViewById<TextView>(Resource.Id.txtFirstNameProfile);
                var rltFirstName = FindViewById<RelativeLayout>(Resource.Id.rltFirstName);
                imgFirstName = FindViewById<ImageView>(Resource.Id.imgFirstName);
                edtFirstNameProfile = FindViewById<EditText>(Resource.Id.edtFirstNameProfile);
                vwFirstName = FindViewById<View>(Resource.Id.vwFirstName);

                txtLastNameProfile = FindViewById<TextView>(Resource.Id.txtLastNameProfile);
                var rltLastName = FindViewById<RelativeLayout>(Resource.Id.rltLastName);
                imgLastName = FindViewById<ImageView>(Resource.Id.imgLastName);
                edtLastNameProfile = FindViewById<EditText>(Resource.Id.edtLastNameProfile);
                vwLastName = FindViewById<View>(Resource.Id.vwLastName);

                txtEmailProfile = FindViewById<TextView>(Resource.Id.txtEmailProfile);
                var rltEmail = FindViewById<RelativeLayout>(Resource.Id.rltEmail);
                imgEmail = FindViewById<ImageView>(Resource.Id.imgEmail);
                edtEmailProfile = FindViewById<EditText>(Resource.Id.edtEmailProfile);
                vwEmail = FindViewById<View>(Resource.Id.vwEmail);

                txtPhoneTitleProfile = FindViewById<TextView>(Resource.Id.txtPhoneTitleProfile);
                var rltPhone = FindViewById<RelativeLayout>(Resource.Id.rltPhone);
                imgPhone = FindViewById<ImageView>(Resource.Id.imgPhone);
                txtPhoneProfile = FindViewById<TextView>(Resource.Id.txtPhoneProfile);
                vwPhone = FindViewById<View>(Resource.Id.vwPhone);

                txtAddressProfile = FindViewById<TextView>(Resource.Id.txtAddressProfile);
                var rltAddress = FindViewById<RelativeLayout>(Resource.Id.rltAddress);
                imgAddress = FindViewById<ImageView>(Resource.Id.imgAddress);
                txtAddressProfileValue = FindViewById<TextView>(Resource.Id.txtAddressProfileValue);
                txtAddAddress = FindViewById<TextView>(Resource.Id.txtAddAddress);
                vwAddress = FindViewById<View>(Resource.Id.vwAddress);

                btnSave = FindViewById<Button>(Resource.Id.btnSave);

                // Labels, hints and button text are set in code from the localized resources, so
                // they follow the selected language rather than the layout XML.
                txtMyProfile.Text = LocalizationResources.Global_MyProfile;
                txtPrimaryDetail.Text = LocalizationResources.MyProfile_PrimaryDetails;
                txtFirstNameProfile.Text = LocalizationResources.Global_FirstName;
                edtFirstNameProfile.Hint = LocalizationResources.Global_FirstName;
                txtLastNameProfile.Text = LocalizationResources.Global_LastName;
                edtLastNameProfile.Hint = LocalizationResources.Global_LastName;
                txtEmailProfile.Text = LocalizationResources.Global_EmailTitle;
                edtEmailProfile.Hint = LocalizationResources.Global_EmailTitle;
                txtPhoneTitleProfile.Text = LocalizationResources.Global_PhoneTitle;
                txtPhoneProfile.Hint = LocalizationResources.Global_PhoneTitle;
                txtAddressProfile.Text = LocalizationResources.Global_Address;
                txtAddressProfileValue.Hint = LocalizationResources.Global_Address;
                txtAddAddress.Text = LocalizationResources.Profile_Add;
                btnSave.Text = LocalizationResources.Global_Save;

                // Titles and field labels use the regular or bold face, while entered values and
                // the Save button use the medium face.
                txtMyProfile.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtUserName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtUserEmail.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtPrimaryDetail.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtFirstNameProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtFirstNameProfile.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtLastNameProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtLastNameProfile.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtEmailProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtEmailProfile.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtPhoneTitleProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtPhoneProfile.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAddressProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtAddressProfileValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAddAddress.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                btnSave.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                #endregion

                frmLayoutProfile.Background = CalleRix.Droid.Helper.DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                btnSave.Background = CalleRix.Droid.Helper.DrawableUtils.CustomDrawable(CalleRix.Droid.Helper.Utils.TopNavBackgroundColor, 5);

                StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());
                // _address starts as an empty model so that it is not null if BindData throws
                // before reassigning it.
                _address = new AddressModel();
                profileviewmodel = new ProfileViewModel();
                // Called last because BindData writes into the views and reads the view model
                // created above.
                GetProfile();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause as a pair. Any handler added here
        /// also needs a matching removal, or each resume stacks another copy.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                imgProfileBack.Click += ImgProfileBack_Click;
                imgProfileMenu.Click += ImgProfileMenu_Click;
                imgEdit.Click += ImgEdit_Click;
                edtFirstNameProfile.TextChanged += EdtFirstNameProfile_TextChanged;
                edtFirstNameProfile.FocusChange += EdtFirstNameProfile_FocusChange;
                edtLastNameProfile.TextChanged += EdtLastNameProfile_TextChanged;
                edtLastNameProfile.FocusChange += EdtLastNameProfile_FocusChange;
                edtEmailProfile.TextChanged += EdtEmailProfile_TextChanged;
                edtEmailProfile.FocusChange += EdtEmailProfile_FocusChange;
                txtAddAddress.Click += TxtAddAddress_Click;
                btnSave.Click += BtnSave_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                imgProfileBack.Click -= ImgProfileBack_Click;
                imgProfileMenu.Click -= ImgProfileMenu_Click;
                imgEdit.Click -= ImgEdit_Click;
                edtFirstNameProfile.TextChanged -= EdtFirstNameProfile_TextChanged;
                edtFirstNameProfile.FocusChange -= EdtFirstNameProfile_FocusChange;
                edtLastNameProfile.TextChanged -= EdtLastNameProfile_TextChanged;
                edtLastNameProfile.FocusChange -= EdtLastNameProfile_FocusChange;
                edtEmailProfile.TextChanged -= EdtEmailProfile_TextChanged;
                edtEmailProfile.FocusChange -= EdtEmailProfile_FocusChange;
                txtAddAddress.Click -= TxtAddAddress_Click;
                btnSave.Click -= BtnSave_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns to the previous screen, finishes this activity and plays the exit animation.
        /// Both header icons and a successful save end up here.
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
                    // The toolbar home/up button is handled exactly like the hardware back button.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        #endregion

        #region"Methods"
        /// <summary>
        /// Get Profile detail of user
        /// </summary>
        private async void GetProfile()
        {
            try
            {
                // When offline, the form is filled from whatever Settings.User already holds,
                // without fetching.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    BindData();
                    return;
                }
                // BindData runs only after the awaited fetch completes, so it shows whatever the
                // view model has loaded by then.
                await profileviewmodel.GetProfile(true);
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Imgs the profile back click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void ImgProfileBack_Click(object sender, EventArgs e)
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
        /// In menu mode this icon replaces the back arrow but behaves the same way.
        /// </summary>
        void ImgProfileMenu_Click(object sender, EventArgs e)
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

        void ImgEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // A new dialog and new views are inflated on every tap, so the click lambdas below
                // attach to fresh views and never accumulate.
                View view = LayoutInflater.Inflate(Resource.Layout.bottom_sheet_profile_image, null);
                var mBottomSheetDialog = new Android.Support.Design.Widget.BottomSheetDialog(this, Resource.Style.MaterialDialogSheet);
                mBottomSheetDialog.SetContentView(view);
                mBottomSheetDialog.Show();
                // The content view's parent exists only after SetContentView, which is why the
                // behavior is looked up here and set to collapsed.
                BottomSheetBehavior mBehavior = BottomSheetBehavior.From((View)view.Parent);
                mBehavior.State = BottomSheetBehavior.StateCollapsed;

                var txtTakePhotoProfile = view.FindViewById<TextView>(Resource.Id.txtTakePhotoProfile);
                var txtBrowseProfile = view.FindViewById<TextView>(Resource.Id.txtBrowseProfile);
                var txtCancelProfile = view.FindViewById<TextView>(Resource.Id.txtCancelProfile);

                txtTakePhotoProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBrowseProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtCancelProfile.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                txtTakePhotoProfile.Text = LocalizationResources.Profile_TakePhoto;
                txtBrowseProfile.Text = LocalizationResources.Profile_Gallery;
                txtCancelProfile.Text = LocalizationResources.Global_Cancel;

                txtCancelProfile.Click += (sender1, e1) =>
                {
                    mBottomSheetDialog.Dismiss();
                };

                // Below API 23, permissions are granted at install time, so the gallery opens
                // directly; otherwise PermissionDialog checks the permission or requests it first.
                txtBrowseProfile.Click += (sender2, e2) =>
                {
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

                txtTakePhotoProfile.Click += (sender3, e3) =>
                {
                    // Only the camera permission is checked. If it is missing, the camera and
                    // storage permissions are requested together with code 0, and
                    // OnRequestPermissionsResult opens the camera if the request is granted.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        try
                        {
                            if (CheckSelfPermission(Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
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
                    // The sheet closes right away because the permission and activity results are
                    // delivered to the activity, not to the dialog.
                    mBottomSheetDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void OpenGallery(Android.App.Activity activity, int GalleryrequestCode)
        {
            try
            {
                // Opens a chooser for any image type. The result arrives in OnActivityResult under
                // the given request code, and only data.Data, the single returned Uri, is read
                // there.
                var intent1 = new Intent();
                intent1.SetType("image/*");
                intent1.PutExtra(Intent.ExtraAllowMultiple, true);
                intent1.SetAction(Intent.ActionGetContent);
                this.StartActivityForResult(Intent.CreateChooser(intent1, "Select Image"), GalleryrequestCode);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void PermissionDialog()
        {
            try
            {
                // If read access is already granted the gallery opens at once; otherwise both
                // storage permissions are requested with code 1 and the flow continues in
                // OnRequestPermissionsResult.
                if (CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    OpenGallery(this, RequestGalleryId);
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

        private void OpenCamera()
        {
            try
            {
                // Uses a fixed folder under the external storage root and creates it, with any
                // missing parents, on first use.
                string temp_path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/CalleRix/";
                Java.IO.File dir = new Java.IO.File(temp_path);
                if (!dir.Exists())
                {
                    dir.Mkdirs();
                }

                var intent = new Intent(MediaStore.ActionImageCapture);
                // The file name is fixed, so each capture overwrites the previous photo at the
                // same path.
                _filename = temp_path + "CalleRix.jpg";
                photo = new Java.IO.File(_filename);
                if (photo != null)
                {
                    // ExtraOutput makes the camera app write the full image to this file instead
                    // of returning a thumbnail in the result intent.
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo)); //Save image to extra data of intent  
                    // The literal 2 must match the camera branch in OnActivityResult.
                    this.StartActivityForResult(intent, 2);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Only grantResults[0] is checked: for code 0 that is the camera permission (first in
        /// PermissionsCamera), and for code 1 it is ReadExternalStorage. An empty array makes the
        /// indexing throw, which the catch logs, and any other request code is ignored.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        if (grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            OpenCamera();
                        }
                        else
                        {
                            // A denial shows a toast and nothing else; the user has to tap the
                            // option again to retry.
                            Utils.ToastMessage(this, LocalizationResources.Profile_CameraPermission);
                        }
                        break;
                    case RequestGalleryId:
                        if (grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            OpenGallery(this, RequestGalleryId);
                        }
                        else
                        {
                            Utils.ToastMessage(this, LocalizationResources.Profile_GalleryPermission);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Results are sorted by request code. Gallery, camera and address results are used
                // only when resultCode is Ok, while the crop branch reads the result before
                // checking it.
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == RequestGalleryId && resultCode == Result.Ok)
                {
                    try
                    {
                        // The picked content Uri is resolved to a file path and handed to the crop
                        // screen, whose result comes back under CropImageActivityRequestCode. A
                        // null data intent throws here, and the inner catch logs it.
                        var contentURI = data.Data;
                        var selectedImageFilePath = Utils.GetPathToImage(this, contentURI);
                        Java.IO.File file = new Java.IO.File(selectedImageFilePath);
                        Utils.OpenCropImageActivity(this, file);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {
                    var contentURI = Android.Net.Uri.FromFile(photo);
                    _filename = System.IO.Path.GetFileName(contentURI.Path);

                    string MediaPath = Utils.GetPathToImage(this, contentURI.ToString().Replace("file://", ""));
                    Java.IO.File file = new Java.IO.File(MediaPath);
                    Utils.OpenCropImageActivity(this, file);
                }
                else if (requestCode == AddAddressCode && resultCode == Result.Ok)
                {
                    // The address editor returns JSON under the AddressModel key. It is
                    // deserialized into _address, formatted by Utility.GetLocation for display,
                    // and the address label is shown.
                    _address = data.GetStringExtra("AddressModel").Deserialize<AddressModel>();
                    txtAddressProfileValue.Text = Utility.GetLocation(_address);
                    txtAddressProfile.Visibility = ViewStates.Visible;
                    txtAddAddress.Text = !string.IsNullOrEmpty(txtAddAddress.Text) ? LocalizationResources.Profile_Edit : LocalizationResources.Profile_Add;
                }
                else if (requestCode == CropImage.CropImageActivityRequestCode)
                {
                    // On a cancelled crop nothing below runs, so any image previously picked and
                    // its base64 stay pending for save.
                    CropImage.ActivityResult result = CropImage.GetActivityResult(data);
                    if (resultCode == Result.Ok)
                    {
                        // An empty cropped path returns before the preview or the pending upload
                        // data change.
                        uriData = result.Uri.Path;
                        if (string.IsNullOrEmpty(uriData))
                        {
                            return;
                        }
                        // Previews the local cropped file as a circle, showing the default avatar
                        // while loading or on error.
                        Picasso.With(this).Load("file://" + uriData).Transform(new CircleTransform(true, 0, null, 3)).Error(Resource.Drawable.ic_user_avtar).Placeholder(Resource.Drawable.ic_user_avtar).Into(imgProfile);
                        // The cropped file's bytes are kept as base64 until Save, and the
                        // extension comes from the path, e.g. ".jpg" for a cropped JPEG.
                        byte[] imageBytes = Utils.GetByteFromImagePath(uriData);
                        base64String = Convert.ToBase64String(imageBytes);
                        extension = System.IO.Path.GetExtension(uriData);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the first name profile text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtFirstNameProfile_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // The small label above the field shows only while the field has text. Invisible,
                // rather than Gone, keeps its space so the field does not shift when the first
                // character is typed or the last is deleted.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtFirstNameProfile.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtFirstNameProfile.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the first name profile focus change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtFirstNameProfile_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // A focused field tints its icon and underline with the top-nav colour, and losing
                // focus returns both to gray.
                if (e.HasFocus)
                {
                    imgFirstName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorTopNav)));
                    vwFirstName.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgFirstName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                    vwFirstName.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the last name profile text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtLastNameProfile_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Same label rule as the first-name field, applied to the last name.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtLastNameProfile.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtLastNameProfile.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the last name profile focus change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtLastNameProfile_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // Same focus tinting as the first-name field, applied to the last-name icon and
                // underline.
                if (e.HasFocus)
                {
                    imgLastName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorTopNav)));
                    vwLastName.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgLastName.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                    vwLastName.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the email profile text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtEmailProfile_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // Same label rule, applied to the email field.
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtEmailProfile.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtEmailProfile.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Edts the email profile focus change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void EdtEmailProfile_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // Same focus tinting, applied to the email icon and underline.
                if (e.HasFocus)
                {
                    imgEmail.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorTopNav)));
                    vwEmail.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgEmail.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                    vwEmail.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorGray)));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Txts the add address click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void TxtAddAddress_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(AddAddressActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                // IsEdit is true whenever _address is not null, which includes the empty model
                // created in OnCreate. The model goes over as a JSON string, and the editor's
                // reply under the same key is read in OnActivityResult with code 3.
                intent.PutExtra("IsEdit", _address != null);
                intent.PutExtra("AddressModel", JsonConvert.SerializeObject(_address));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivityForResult(intent, AddAddressCode);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Binds the data.
        /// </summary>
        private void BindData()
        {
            try
            {
                // Label visibility is set explicitly because on the offline path BindData runs
                // from OnCreate, before OnResume attaches the TextChanged handlers that would
                // otherwise set it.
                txtUserName.Text = Settings.User.Name;
                txtUserEmail.Text = Settings.User.Email;
                edtFirstNameProfile.Text = Settings.User.FirstName;
                txtFirstNameProfile.Visibility = !string.IsNullOrEmpty(Settings.User.FirstName) ? ViewStates.Visible : ViewStates.Invisible;
                edtLastNameProfile.Text = Settings.User.LastName;
                txtLastNameProfile.Visibility = !string.IsNullOrEmpty(Settings.User.LastName) ? ViewStates.Visible : ViewStates.Invisible;
                edtEmailProfile.Text = Settings.User.Email;
                txtEmailProfile.Visibility = !string.IsNullOrEmpty(Settings.User.Email) ? ViewStates.Visible : ViewStates.Invisible;
                txtPhoneProfile.Text = Settings.User.Mobile;

                txtPhoneTitleProfile.Visibility = !string.IsNullOrEmpty(Settings.User.Mobile) ? ViewStates.Visible : ViewStates.Invisible;

                // The Add or Edit wording and the address label depend on Settings.User.Address,
                // while the displayed address text comes from the view model's AddressItem.
                txtAddAddress.Text = !string.IsNullOrEmpty(Settings.User.Address) ? LocalizationResources.Profile_Edit : LocalizationResources.Profile_Add;
                txtAddressProfile.Visibility = !string.IsNullOrEmpty(Settings.User.Address) ? ViewStates.Visible : ViewStates.Invisible;
                _address = profileviewmodel.AddressItem;
                txtAddressProfileValue.Text = Utility.GetLocation(_address);
                // The picture is loaded from ProfileUrl only when ProfileImage is non-empty;
                // otherwise the default avatar resource is shown.
                if (!string.IsNullOrEmpty(Settings.User.ProfileImage))
                {
                    Picasso.With(this).Load(Settings.User.ProfileUrl).Transform(new CircleTransform(true, 0, null, 3)).Error(Resource.Drawable.ic_user_avtar).Placeholder(Resource.Drawable.ic_user_avtar).Into(imgProfile);
                }
                else
                {
                    imgProfile.SetImageResource(Resource.Drawable.ic_user_avtar);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Btns the save click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Stays null unless a crop produced a base64 string, in which case the upload
                // below fills it.
                UploadMediaModel media = null;
                if (!base64String.IsEmpty())
                {
                    // The image is uploaded before the request is built so that the returned
                    // FileUrl can go into ProfileImage.
                    var fileRes = await profileviewmodel.UploadProfileImage(new MediaRequestModel { Base64 = base64String, DirToSave = Configuration.Depedent, FileEx = uriData });
                    media = fileRes;
                }
                // Names and email come from the edit texts, the address fields from _address, and
                // the language from the stored selection.
                var profileRequest = new ProfileRequestModel
                {
                    FirstName = edtFirstNameProfile.Text,
                    LastName = edtLastNameProfile.Text,
                    Address = _address.StreetAddress,
                    StateId = _address.StateID,
                    DistrictId = _address.DistrictID,
                    TalukaId = _address.TalukaID,
                    VillageId = _address.VillageID,
                    ZipCode = _address.Zipcode,
                    CountryId = _address.CountryID,
                    Email = edtEmailProfile.Text,
                    ProfileImage = media != null ? media.FileUrl : Settings.User.ProfileImage,
                    Language = Settings.SelectedLangaugeId,
                };

                // Email is optional: an empty field passes, but a non-empty one must pass
                // IsValidEmail. This check runs after the image upload, so an invalid email stops
                // only the profile update.
                if (!string.IsNullOrEmpty(edtEmailProfile.Text) && !CalleRix.Droid.Helper.Utils.IsValidEmail(edtEmailProfile.Text))
                {
                    this.ShowAlert(LocalizationResources.Global_PleaseEnterValidEmail, "Ok");
                    return;
                }
                // The callback's flag decides the outcome: true closes the screen through
                // OnBackPressed, and false leaves the form open for another attempt.
                await profileviewmodel.UploadProfile(profileRequest, new Action<bool>((obj) =>
                {
                    if (obj)
                    {
                        OnBackPressed();
                    }
                   }));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
