/*
 * Gets the device's current position through Xamarin.Essentials at medium accuracy and returns it,
 * or null if the request fails. When the failure message says location services are off, it sets
 * Settings.IsMarket and opens the system location settings screen.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using CalleRix.Helpers;
using Xamarin.Essentials;

namespace CalleRix.Droid.Helper
{
    public class LocationHelper
    {
        #region Methods
        public static async Task<Location> GetLocation()
        {
            Location location = null;
            try
            {
                // The second argument is the request timeout, here 1000 seconds.
                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(1000));
                location = await Geolocation.GetLocationAsync(request);
                if (location != null)
                {
                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
                }
            }
            catch (Exception ex)
            {
                // This branch depends on the exact exception message text; any other failure is
                // only logged.
                if (ex.Message.Equals("Location services are not enabled on device."))
                {
                    Settings.IsMarket = true;
                    openSetting(true);
                }
                ex.LogException();
            }
            return location;
        }

        static void openSetting(bool obj)
        {
            if (obj)
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                // A NewTask flag is required here because the activity is started from the
                // application context rather than from an Activity.
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
        }
        #endregion
    }
}
