/*
 * Common base for the app's support-library fragments, adding no members of its own.
 */
namespace CalleRix.Droid.Fragments
{
    public class BaseFragment : Android.Support.V4.App.Fragment
    {
    }
}
