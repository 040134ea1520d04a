/*
 * Provides the shared base for the app's portrait activities. Every lifecycle override wraps the
 * base call in a try/catch that logs through LogException, so the exception does not propagate. On
 * each resume it recolors the status bar, sets the recents-screen task entry and calls the
 * language helper. Subclasses call SetUpActionBar after SetContentView to style their toolbar.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using static Android.Views.View;

namespace CalleRix.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class BaseActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                StatusbarColor(CalleRix.Droid.Helper.Utils.StatusbarBackgroundColor);

                // The logo bitmap only has to live until SetTaskDescription has read it, so the
                // bitmap and the task description are both disposed at the end of these using
                // blocks.
                using (Bitmap bitmap = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.logo))
                {
                    using (ActivityManager.TaskDescription taskDesc =

                      new ActivityManager.TaskDescription(this.Resources.GetString(Resource.String.app_name), bitmap, CalleRix.Droid.Helper.Utils.TopNavBackgroundColor))
                    {
                        this.SetTaskDescription(taskDesc);
                    }
                }

                CalleRix.Droid.Helper.Utils.ChangeLannguageLocal();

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
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void StatusbarColor(Color StatusColor)
        {
            try
            {
                // Window.SetStatusBarColor exists only from API 21, so older devices keep their
                // default bar. The translucent flag is cleared and DrawsSystemBarBackgrounds is
                // added because without them the window does not paint the given color.
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                    Window.SetStatusBarColor(StatusColor);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void SetUpActionBar(Toolbar toolbar)
        {
            try
            {
                toolbar.SetBackgroundColor(CalleRix.Droid.Helper.Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)CalleRix.Droid.Helper.Utils.TopNavBarForegroundColor);

                // SupportActionBar is non-null only after SetSupportActionBar, so this order
                // matters. The home button shows the back arrow, which raises
                // Android.Resource.Id.Home, and the subclass has to handle that id.
                this.SetSupportActionBar(toolbar);
                this.SupportActionBar.Title = string.Empty;
                this.SupportActionBar.SetHomeButtonEnabled(true);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                this.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_back_arrow);

                CalleRix.Droid.Helper.Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
