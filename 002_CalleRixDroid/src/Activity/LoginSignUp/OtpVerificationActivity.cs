/*
 * Verifies a four-digit one-time code for a phone number passed in by the previous screen, for a
 * login, registration or password-reset flow. OnCreate binds the views, starts a one-second
 * countdown from 60 and reads the intent extras. OnResume attaches the box handlers, starts the
 * SMS retriever and registers SmsReceiver with this activity as its OTPListener. Each box's
 * TextChanged handler enables and focuses the next box, and filling the fourth box calls SendData,
 * which joins the digits and asks VerifyOTPViewModel to check them. When the countdown reaches
 * zero the resend link appears, and a successful resend restarts the countdown from 30.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Auth.Api.Phone;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;
using Timer = System.Timers.Timer;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OtpVerificationActivity : BaseActivity, OTPListener
    {
        #region View Binding
        private ImageView imgClose;
        private TextView txtResend;
        private TextView txtSend;
        private TextView txtSendingCode;
        private EditText edtOtp1;
        private EditText edtOtp2;
        private EditText edtOtp3;
        private EditText edtOtp4;
        #endregion

        #region Declare Variable
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a worker thread, which is why the tick handler
        /// changes views only through RunOnUiThread.
        /// </summary>
        private Timer _timerCode;
        /// <summary>
        /// Seconds left in the countdown. It is set to 60 on create and 30 after a resend, and
        /// decremented once per tick.
        /// </summary>
        int cnt = 60;
        Boolean isTimerStop;
        private RelativeLayout rltMain;
        /// <summary>
        /// Filled from the intent extras in OnCreate. A missing string extra gives null and a
        /// missing boolean gives false.
        /// </summary>
        private String mobilenumber;
        private String password;
        private bool IsFrogotPassword;
        private bool IsRegister;
        #endregion

        #region Declare Global Variable
        private VerifyOTPViewModel _verifyOTPViewModel;
        /// <summary>
        /// A new instance is registered on every OnResume.
        /// </summary>
        private SmsReceiver receiver;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.OTPLayout);

                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);

                // The toolbar has an empty title and no Home button; the screen is closed through
                // imgClose instead.
                SetUpActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(false);
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);

                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                View vwTopStatus = FindViewById<View>(Resource.Id.vwTopStatus);
                TextView txtMsg = FindViewById<TextView>(Resource.Id.txtMsg);
                TextView txtCodeTitle = FindViewById<TextView>(Resource.Id.txtCodeTitle);
                txtSendingCode = FindViewById<TextView>(Resource.Id.txtSendingCode);
                txtSend = FindViewById<TextView>(Resource.Id.txtSend);
                edtOtp1 = FindViewById<EditText>(Resource.Id.edtOtp1);
                edtOtp2 = FindViewById<EditText>(Resource.Id.edtOtp2);
                edtOtp3 = FindViewById<EditText>(Resource.Id.edtOtp3);
                edtOtp4 = FindViewById<EditText>(Resource.Id.edtOtp4);
                txtResend = FindViewById<TextView>(Resource.Id.txtResend);
                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);

                txtHeader.Text = LocalizationResources.OTP_VerficationNumber;
                txtMsg.Text = LocalizationResources.OTP_OtpMsg;
                txtCodeTitle.Text = LocalizationResources.OTP_EnterCode;
                txtSend.Text = LocalizationResources.Global_Send;
                txtResend.Text = LocalizationResources.OTP_Resendcode;

                txtHeader.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtMsg.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtCodeTitle.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                edtOtp1.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtOtp2.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtOtp3.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                edtOtp4.SetTypeface(FontFactory.GetGothaProRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtResend.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtSend.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtSendingCode.SetTypeface(FontFactory.GetGothaProMedium(this), Android.Graphics.TypefaceStyle.Normal);

                txtResend.SetTextColor(Utils.TopNavBackgroundColor);
                // Replaces the resend label set above with its upper-case form.
                txtResend.Text = LocalizationResources.OTP_Resendcode.ToUpper();

                // The countdown starts at creation, not on resume, with 60 ticks of 1000 ms before
                // resend is offered.
                _timerCode = new Timer();
                _timerCode.Interval = 1000;
                cnt = 60;
                _timerCode.Elapsed += _timerCode_Elapsed;
                _timerCode.Start();

                // Resend stays hidden until the countdown reaches zero.
                txtResend.Visibility = ViewStates.Gone;
                vwTopStatus.SetBackgroundColor(Utils.TopNavBackgroundColor);
                txtSendingCode.SetTextColor(Utils.TopNavBackgroundColor);
                txtResend.SetTextColor(Utils.TopNavBackgroundColor);

                // "MobileNo" and "IsFrogotPassword" are the keys ForgotPasswordActivity writes.
                // "Password" and "IsRegister" only have values when a caller supplies them.
                mobilenumber = Intent.GetStringExtra("MobileNo");
                password = Intent.GetStringExtra("Password");
                IsFrogotPassword = Intent.GetBooleanExtra("IsFrogotPassword", false);
                IsRegister = Intent.GetBooleanExtra("IsRegister", false);
                _verifyOTPViewModel = new VerifyOTPViewModel();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgClose.Click += ImgClose_Click;
                edtOtp1.TextChanged += EdtOtp1_TextChanged;
                edtOtp2.TextChanged += EdtOtp2_TextChanged;
                edtOtp3.TextChanged += EdtOtp3_TextChanged;
                edtOtp4.TextChanged += EdtOtp4_TextChanged;
                txtResend.Click += TxtResend_Click;

                // Starts Play Services SMS retrieval. The returned task is not observed.
                Android.Gms.Tasks.Task task = null;
                SmsRetrieverClient client = SmsRetriever.GetClient(Android.App.Application.Context);
                task = client.StartSmsRetriever();

                // bindListener gives SmsReceiver this activity, so received codes arrive through
                // onOTPReceived.
                receiver = new SmsReceiver();
                RegisterReceiver(receiver, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));
                CalleRix.Droid.Helper.SmsReceiver.bindListener(this);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Only the view handlers are detached here; the countdown keeps ticking while the screen
        /// is paused.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgClose.Click -= ImgClose_Click;
                edtOtp1.TextChanged -= EdtOtp1_TextChanged;
                edtOtp2.TextChanged -= EdtOtp2_TextChanged;
                edtOtp3.TextChanged -= EdtOtp3_TextChanged;
                edtOtp4.TextChanged -= EdtOtp4_TextChanged;
                txtResend.Click -= TxtResend_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Trace from 60: the first tick shows 59 with the plural message. The tick from 2 to 1
        /// uses the singular message. The tick to 0 shows the plural message with 0, then stops the
        /// timer and swaps the countdown text for the resend link.
        /// </summary>
        protected void _timerCode_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                cnt--;
                isTimerStop = false;
                // The lambda reads the cnt field when it runs on the UI thread, not the value it
                // had when the work was posted.
                RunOnUiThread(() =>
                {
                    if (cnt == 1)
                    {
                        txtSendingCode.Text = string.Format(LocalizationResources.OTP_SendingCodeMsg, cnt);
                    }
                    else
                    {
                        txtSendingCode.Text = string.Format(LocalizationResources.OTP_SendingCodeMsgs, cnt);
                    }
                });

                if (cnt == 0)
                {
                    _timerCode.Stop();
                    isTimerStop = true;

                    RunOnUiThread(() =>
                    {
                        txtSendingCode.Visibility = ViewStates.Gone;
                        txtResend.Visibility = ViewStates.Visible;
                    });
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex) { ex.LogException(); return base.OnOptionsItemSelected(item); }
        }

        /// <summary>
        /// Closes with the bottom exit animation, whether triggered by the close icon or the back
        /// key.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitBottomAnim(this);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #region Event Section

        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Nothing changes unless SendOTPAsync reports success. Clearing the boxes fires their
        /// TextChanged handlers, which disable the later boxes, and focus returns to the first box.
        /// The countdown is restarted from 30 with a new timer.
        /// </summary>
        private async void TxtResend_Click(object sender, EventArgs e)
        {
            try
            {
                if (await _verifyOTPViewModel.SendOTPAsync(mobilenumber))
                {
                    edtOtp1.Text = String.Empty;
                    edtOtp2.Text = String.Empty;
                    edtOtp3.Text = String.Empty;
                    edtOtp4.Text = String.Empty;

                    _timerCode = new Timer();
                    _timerCode.Interval = 1000;
                    cnt = 30;
                    _timerCode.Elapsed += _timerCode_Elapsed;
                    _timerCode.Start();

                    txtSendingCode.Visibility = ViewStates.Visible;
                    txtResend.Visibility = ViewStates.Gone;
                    edtOtp1.RequestFocus();
                }

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Length 1 enables and focuses box 2. Length 0 disables box 2. More than one character,
        /// such as pasting "12", is trimmed to "1", which fires this handler again with length 1.
        /// </summary>
        private void EdtOtp1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp1.Text.Length == 1)
                {
                    edtOtp2.Enabled = true;
                    edtOtp2.RequestFocus();
                }
                else if (edtOtp1.Text.Length == 0)
                {
                    edtOtp2.Enabled = false;
                }
                else if (edtOtp1.Text.Length > 1)
                {
                    edtOtp1.Text = edtOtp1.Text.Substring(0, 1);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Filling this box locks box 1 so that only the active box stays editable. Emptying it
        /// re-enables box 1 with the cursor at its end and disables box 3, which lets backspace
        /// walk back through the boxes.
        /// </summary>
        private void EdtOtp2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp2.Text.Length == 1)
                {
                    edtOtp3.Enabled = true;
                    edtOtp3.RequestFocus();
                    edtOtp1.Enabled = false;
                }
                else if (edtOtp2.Text.Length == 0)
                {
                    edtOtp1.SetSelection(edtOtp1.Text.Length);
                    edtOtp2.Enabled = true;
                    edtOtp1.Enabled = true;
                    edtOtp3.Enabled = false;
                }
                else if (edtOtp2.Text.Length > 1)
                {
                    edtOtp2.Text = edtOtp2.Text.Substring(0, 1);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Same pattern one box later: filling locks box 2 and moves to box 4, and emptying reopens
        /// box 2 and disables box 4.
        /// </summary>
        private void EdtOtp3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp3.Text.Length == 1)
                {
                    edtOtp4.Enabled = true;
                    edtOtp4.RequestFocus();
                    edtOtp2.Enabled = false;
                }
                else if (edtOtp3.Text.Length == 0)
                {
                    edtOtp2.SetSelection(edtOtp2.Text.Length);
                    edtOtp3.Enabled = true;
                    edtOtp4.Enabled = false;
                    edtOtp2.Enabled = true;
                }
                else if (edtOtp3.Text.Length > 1)
                {
                    edtOtp3.Text = edtOtp3.Text.Substring(0, 1);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// The last box has no trimming branch. One digit locks box 3 and submits. SendData is
        /// async void, so this handler returns before verification finishes.
        /// </summary>
        private void EdtOtp4_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (edtOtp4.Text.Length == 1)
                {
                    edtOtp3.Enabled = false;

                    SendData();
                }
                else if (edtOtp4.Text.Length == 0)
                {
                    edtOtp3.SetSelection(edtOtp3.Text.Length);
                    edtOtp4.Enabled = true;
                    edtOtp3.Enabled = true;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// The OTP type gives forgot-password priority over registration, and "Login" is used when
        /// neither flag is set. For example, both flags true gives "ResetPassword".
        /// </summary>
        async void SendData()
        {
            try
            {
                // Joins the four boxes in order: "4", "8", "2" and "1" give "4821".
                var trueOTP = edtOtp1.Text + edtOtp2.Text + edtOtp3.Text + edtOtp4.Text;
                string OTPType = "Login";
                if (IsFrogotPassword)
                {
                    OTPType = "ResetPassword";
                }
                else if (IsRegister)
                {
                    OTPType = "Register";
                }
                var request = new OTPVefiyRequestModel
                {
                    MobileNumber = mobilenumber,
                    OTP = trueOTP,
                    OTPType = OTPType
                };

                // The callback's bool reports whether the code was accepted. The password and the
                // forgot-password flag are passed to the view model as well.
                await _verifyOTPViewModel.VerifyOTPAsync(request, (obj) =>
                {
                    if (obj)
                    {
                        if (IsFrogotPassword)
                        {
                            // The password-reset path keeps this activity on the back stack and
                            // hands the phone number on as "MobileNumber".
                            Intent newPaswordIntent = new Intent(this, typeof(NewPasswordActivity));
                            newPaswordIntent.PutExtra("MobileNumber", mobilenumber);
                            StartActivity(newPaswordIntent);
                            Utils.EnterAnim(this);
                        }
                        else
                        {
                            // The login and registration paths apply the local language, open
                            // MainActivity, and FinishAffinity closes this activity along with
                            // those beneath it in the task, so back cannot return to the sign-in
                            // screens.
                            Utils.ChangeLannguageLocal();
                            Intent intent = new Intent(this, typeof(MainActivity));
                            StartActivity(intent);
                            FinishAffinity();
                            Utils.EnterAnim(this);
                        }
                    }
                    else
                    {
                        // Rejected code: focus moves to box 1 before the boxes are cleared, and
                        // each cleared box fires its handler, resetting which boxes are enabled.
                        edtOtp1.RequestFocus();
                        edtOtp1.Text = String.Empty;
                        edtOtp2.Text = String.Empty;
                        edtOtp3.Text = String.Empty;
                        edtOtp4.Text = String.Empty;
                    }
                }, password, IsFrogotPassword);
            }
            catch (Exception ex) { ex.LogException(); }
        }


        #endregion

        #region Otp auto

        /// <summary>
        /// OTPListener callback from SmsReceiver. Only the first four characters are used: "48215"
        /// fills 4, 8, 2, 1. Each assignment fires the box handlers in turn, and setting box 4
        /// triggers SendData, but only while the handlers are attached between OnResume and
        /// OnPause. A code shorter than four characters fills the earlier boxes, then throws an
        /// index exception, which is logged.
        /// </summary>
        public void onOTPReceived(string otp)
        {
            try
            {
                char[] number = otp.ToCharArray();
                edtOtp1.Text = number[0].ToString();
                edtOtp2.Text = number[1].ToString();
                edtOtp3.Text = number[2].ToString();
                edtOtp4.Text = number[3].ToString();
            }
            catch (Exception ex) { ex.LogException(); }

        }

        #endregion

    }
}
