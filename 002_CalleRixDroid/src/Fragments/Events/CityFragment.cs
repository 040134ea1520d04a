/*
 * Presents a searchable city picker as a dialog. OnViewCreated sets up the views and creates an
 * EventCityViewModel scoped to the state id from the arguments; Init then loads the cities
 * asynchronously and BindData fills the list. Each change to the search box runs BindData again,
 * which filters the view model's cities by the typed text and switches between the list and an
 * empty-state panel. The adapter receives this fragment. AddCity closes the dialog and passes the
 * chosen CityModel to whoever set AddCityData. Event handlers are attached in OnResume and
 * detached in OnPause.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Events;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.Events
{
    public class CityFragment : DialogFragment
    {
        #region Variables Decalartion
        private TextView txtDialogCancel;
        private LinearLayout lnrPopupEmpty;
        private EditText edtSearch;
        private RelativeLayout rltLoader;
        private ImageView imgSearchCancel;
        private ListView lstCity;

        /// <summary>
        /// Callback the host sets to receive the chosen city. AddCity invokes it after dismissing
        /// the dialog, and nothing happens if it is unset.
        /// </summary>
        public Action<CityModel> AddCityData;
        private CityDialogAdapter cityDialogAdapter;
        private EventCityViewModel _eventCityViewModel;
        /// <summary>
        /// Read from the "StateId" argument. A value of 0 means no state is pushed to the view
        /// model.
        /// </summary>
        private int _stateId;
        /// <summary>
        /// Passed directly by NewInstace rather than through the bundle. BindData copies it into
        /// the view model's SelectCityId on every run.
        /// </summary>
        private int _cityId;
        #endregion

        #region Public Method's

        /// <summary>
        /// The bundle is expected to carry "StateId". The city id goes into a field, so unlike
        /// Arguments it is not restored when the system recreates the fragment through its default
        /// constructor.
        /// </summary>
        public static CityFragment NewInstace(Bundle bundle, int cityId)
        {
            return new CityFragment()
            {
                Arguments = bundle,
                _cityId = cityId
            };
        }
        #endregion

        #region Override Method's

        public override void OnStart()
        {
            base.OnStart();
            // Done in OnStart because the dialog's window exists by then; it stretches the dialog
            // to the full screen width.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            // The transparent background is inset by 20 pixels on every side, which leaves a
            // margin around the content.
            InsetDrawable inset = new InsetDrawable(back, 20);
            Dialog.Window.SetBackgroundDrawable(inset);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FilterEventsPopup, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                // Reset so that a recreated view gets a fresh adapter attached to its new
                // ListView, instead of updating one tied to the old view.
                cityDialogAdapter = null;
                TextView txtHeader = view.FindViewById<TextView>(Resource.Id.txtHeader);
                txtDialogCancel = view.FindViewById<TextView>(Resource.Id.txtDialogCancel);
                RelativeLayout HeaderLayout = view.FindViewById<RelativeLayout>(Resource.Id.HeaderLayout);
                lnrPopupEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrPopupEmpty);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgSearchCancel = view.FindViewById<ImageView>(Resource.Id.imgSearchCancel);
                RelativeLayout rltMain = view.FindViewById<RelativeLayout>(Resource.Id.rltMain);
                lstCity = view.FindViewById<ListView>(Resource.Id.lstCity);
                rltLoader = view.FindViewById<RelativeLayout>(Resource.Id.rltLoader);
                TextView txtNoDataFound = view.FindViewById<TextView>(Resource.Id.txtNoDataFound);
                txtNoDataFound.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtNoDataFound.Text = LocalizationResources.Global_NoDataFound;
                ProgressBar progressLoader = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressLoader.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                // The loader starts visible and only Init hides it, after loading either finishes
                // or throws. When no network is available, Init loads nothing and the loader stays
                // visible.
                rltLoader.Visibility = ViewStates.Visible;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizationResources.Global_Cancel;
                txtHeader.Text = LocalizationResources.Global_City;
                txtHeader.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                _eventCityViewModel = new EventCityViewModel();

                if(Arguments!=null)
                {
                    _stateId= Arguments.GetInt("StateId");
                    if(_stateId !=0)
                    {
                        _eventCityViewModel.SelectStateId = _stateId;
                    }
                }

                // Init is async void, so OnViewCreated returns before loading ends and this catch
                // never sees errors from the load. Init catches those itself.
                Init();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                txtDialogCancel.Click += TxtDialogCancel_Click;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgSearchCancel.Click += ImgSearchCancel_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                txtDialogCancel.Click -= TxtDialogCancel_Click;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgSearchCancel.Click -= ImgSearchCancel_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Events Method's

        private void TxtDialogCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Dialog.Dismiss();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Every edit, including clearing the box, shows the clear icon and filters the
                // list again.
                imgSearchCancel.Visibility = ViewStates.Visible;
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgSearchCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing takes two steps. With text present, the first tap empties the box,
                // which raises TextChanged, shows the icon again and rebinds with an empty filter.
                // A tap on an already empty box hides the keyboard and the icon.
                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    Utils.HideKeyboard(edtSearch);
                    imgSearchCancel.Visibility = ViewStates.Gone;
                }
                else
                {
                    edtSearch.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Private Methods

        private async void Init()
        {
            try
            {
                if (Utils.IsNetworkAvailable)
                {
                    await _eventCityViewModel.LoadAPIAsync();
                    // Hidden before binding so the list or the empty panel appears as soon as the
                    // data arrives.
                    rltLoader.Visibility = ViewStates.Gone;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                rltLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData()
        {
            try
            {
                // Reapplied before each filter pass so the view model always filters with the city
                // id given to NewInstace.
                _eventCityViewModel.SelectCityId = _cityId;
                _eventCityViewModel.FilterCityData(edtSearch.Text);
                if (_eventCityViewModel.CityFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstCity.Visibility = ViewStates.Visible;
                    // The adapter is built once per view. Later passes only hand it the new
                    // filtered list, so the ListView keeps the same adapter instance.
                    if (cityDialogAdapter == null)
                    {
                        cityDialogAdapter = new CityDialogAdapter(Activity, _eventCityViewModel.CityFiltertems, this);
                        lstCity.Adapter = cityDialogAdapter;
                    }
                    else
                    {
                        cityDialogAdapter.UpdateItem(_eventCityViewModel.CityFiltertems, this);
                    }
                }
                else
                {
                    // When nothing matches, for example when the search text fits no city, the
                    // empty panel is shown and the list is hidden.
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstCity.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        public void AddCity(CityModel cityModel)
        {
            try
            {
                // The dialog is dismissed first, and the host's callback receives the city
                // afterwards.
                Dialog.Dismiss();
                AddCityData?.Invoke(cityModel);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
