using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CalleRix.Droid.Views;
using CalleRix.Models;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace CalleRix.Droid.Helper
{
    public class MyClickableSpan : ClickableSpan
    {
        public Action<View> Click;

        private bool IsUnderline;

        public MyClickableSpan(bool IsUnderline)
        {
            this.IsUnderline = IsUnderline;
        }

        public override void OnClick(View widget)
        {
            try
            {
                if (Click != null)
                {
                    Click.Invoke(widget);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            try
            {
                base.UpdateDrawState(ds);
                if (!IsUnderline)
                {
                    ds.UnderlineText = false;
                }
                else
                {
                    ds.Color = Utils.GetColorFromHex(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.red));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
