/*
 * Runs the add-or-edit address screen: the user types the street lines and zip code and picks
 * country, state, district, taluka, village and city from dialogs, then saves. The pickers form a
 * chain where each dialog is opened with the id chosen one level up. Each pick clears the levels
 * below it through shared id fields and Selected* models. OnCreate fills the form from an
 * "AddressModel" extra in edit mode, and OnResume and OnPause attach and detach the view handlers
 * as a pair. Saving validates the form and then either uploads the address into the user's profile
 * or hands it back to the calling activity as JSON.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text.Style;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments.Events;
using CalleRix.Droid.Fragments.Setting;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Activity.Setting
{
    /// <summary>
    /// Locked to portrait. The only state kept is in fields, and nothing is written to the
    /// saved-instance bundle.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddAddressActivity : BaseActivity
    {
        #region Fields

        /// <summary>
        /// The current selection at each level, starting as empty models. The click guards read the
        /// ids on these models, so a level counts as chosen only once its id is above zero.
        /// </summary>
        private CountryModel SelectedCountry = new CountryModel();
        private StateModel SelectedState = new StateModel();
        private CityModel SelectedCity = new CityModel();
        private DistrictModel SelectedDistrict = new DistrictModel();
        private TalukaModel SelectedTaluka = new TalukaModel();
        /// <summary>
        /// Each AddXxx callback replaces the model at its own level and resets every level below it
        /// to a new empty model.
        /// </summary>
        private VillageModel SelectedVillage = new VillageModel();

        /// <summary>
        /// Each input has a caption TextView (txtX) that shows only while the field holds a value,
        /// and picker fields also have a value TextView (txtXValue) that shows the chosen name.
        /// </summary>
        TextView txtStreet1, txtStreet2, txtCity, txtCountry, txtCountryValue, txtState, txtStateValue, txtZipCode, txtCityValue, txtDistrict
            , txtDistrictValue, txtTaluka, txtTalukaValue, txtVillage, txtVillageValue;
        /// <summary>
        /// Tappable rows that open the picker dialogs and are wired in OnResume.
        /// </summary>
        RelativeLayout rltCountry, rltState, rltCity, rltDistrict, rltTaluka, rltVillage;
        private EditText edtStreet1, edtStreet2, edtZipCode;
        private ImageView imgCountry, imgState;
        /// <summary>
        /// Thin underline views that change colour when their field gains or loses focus.
        /// </summary>
        private View vwStreet1, vwStreet2, vwCity, vwCountry, vwState, vwZipCode;


        #endregion

        #region Properties

        /// <summary>
        /// In edit mode this holds the deserialized incoming address and is changed in place on
        /// save. In add mode it is created on save.
        /// </summary>
        private AddressModel addressModel;
        /// <summary>
        /// The id sent to each picker dialog as the current value. The AddXxx callbacks set these,
        /// and they are zeroed together with the Selected* models when a higher level changes.
        /// </summary>
        public int _countryId;
        public int _stateId;
        public int _cityId;
        public int _districtId;
        public int _talukaId;
        public int _villageId;
        /// <summary>
        /// IsEdit comes from the "IsEdit" extra and IsCart from the "Cart" extra. Together they
        /// pick the screen title, how the form is prefilled and where the saved address goes.
        /// </summary>
        private bool IsEdit; private bool IsCart;
        /// <summary>
        /// Used only on the cart path, to upload the address as part of the user's profile.
        /// </summary>
        private ProfileViewModel profileviewmodel;

        #endregion

        #region LifeCycle method

        /// <summary>
        /// Inflates the layout, looks up every view, applies localized text and fonts, and in edit
        /// mode fills the form from the passed address. Any exception is logged and swallowed, so a
        /// failure here leaves the screen partly set up and does not crash it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState); SetContentView(Resource.Layout.activity_addaddress);

                #region Initialize

                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                // SetUpActionBar comes from the base activity. The Home case in
                // OnOptionsItemSelected handles the toolbar's home button.
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle); SetUpActionBar(toolbar);
                txtStreet1 = FindViewById<TextView>(Resource.Id.txtStreet1); RelativeLayout rltStreet1 = FindViewById<RelativeLayout>(Resource.Id.rltStreet1);
                edtStreet1 = FindViewById<EditText>(Resource.Id.edtStreet1); vwStreet1 = FindViewById<View>(Resource.Id.vwStreet1);
                txtStreet2 = FindViewById<TextView>(Resource.Id.txtStreet2); RelativeLayout rltStreet2 = FindViewById<RelativeLayout>(Resource.Id.rltStreet2);
                edtStreet2 = FindViewById<EditText>(Resource.Id.edtStreet2); vwStreet2 = FindViewById<View>(Resource.Id.vwStreet2);
                txtCity = FindViewById<TextView>(Resource.Id.txtCity);
                txtVillage = FindViewById<TextView>(Resource.Id.txtVillage);
                txtTaluka = FindViewById<TextView>(Resource.Id.txtTaluka);
                txtDistrict = FindViewById<TextView>(Resource.Id.txtDistrict);
                rltCity = FindViewById<RelativeLayout>(Resource.Id.rltCity);
                rltVillage = FindViewById<RelativeLayout>(Resource.Id.rltVillage);
                rltTaluka = FindViewById<RelativeLayout>(Resource.Id.rltTaluka);
                rltDistrict = FindViewById<RelativeLayout>(Resource.Id.rltDistrict);
                txtCityValue = FindViewById<TextView>(Resource.Id.txtCityValue);
                txtVillageValue = FindViewById<TextView>(Resource.Id.txtVillageValue);
                txtTalukaValue = FindViewById<TextView>(Resource.Id.txtTalukaValue);
                txtDistrictValue = FindViewById<TextView>(Resource.Id.txtDistrictValue);
                vwCity = FindViewById<View>(Resource.Id.vwCity);
                txtCountry = FindViewById<TextView>(Resource.Id.txtCountry); rltCountry = FindViewById<RelativeLayout>(Resource.Id.rltCountry);
                txtCountryValue = FindViewById<TextView>(Resource.Id.txtCountryValue); imgCountry = FindViewById<ImageView>(Resource.Id.imgCountry); vwCountry = FindViewById<View>(Resource.Id.vwCountry);
                txtState = FindViewById<TextView>(Resource.Id.txtState); rltState = FindViewById<RelativeLayout>(Resource.Id.rltState);
                txtStateValue = FindViewById<TextView>(Resource.Id.txtStateValue);
                imgState = FindViewById<ImageView>(Resource.Id.imgState);
                vwState = FindViewById<View>(Resource.Id.vwState);
                txtZipCode = FindViewById<TextView>(Resource.Id.txtZipCode); RelativeLayout rltZipCode = FindViewById<RelativeLayout>(Resource.Id.rltZipCode);
                edtZipCode = FindViewById<EditText>(Resource.Id.edtZipCode); vwZipCode = FindViewById<View>(Resource.Id.vwZipCode);

                txtTitle.Text = LocalizationResources.AddAddress_AddAddressTitle;
                txtStreet1.Text = LocalizationResources.AddAddress_Street1;
                edtStreet1.Hint = LocalizationResources.AddAddress_Street1;
                txtStreet2.Text = LocalizationResources.AddAddress_Street2;
                edtStreet2.Hint = LocalizationResources.AddAddress_Street2;
                txtCity.Text = LocalizationResources.Global_City;
                txtVillage.Text = LocalizationResources.Global_Village;
                txtTaluka.Text = LocalizationResources.Global_Taluka;
                txtDistrict.Text = LocalizationResources.Global_District;
                txtCityValue.Hint = LocalizationResources.Global_City;
                txtVillageValue.Hint = LocalizationResources.Global_Village;
                txtTalukaValue.Hint = LocalizationResources.Global_Taluka;
                txtDistrictValue.Hint = LocalizationResources.Global_District;
                txtCountry.Text = LocalizationResources.AddAddress_Country;
                txtCountryValue.Hint = LocalizationResources.AddAddress_Country;
                txtState.Text = LocalizationResources.AddAddress_State;
                txtStateValue.Hint = LocalizationResources.AddAddress_State;
                txtZipCode.Text = LocalizationResources.Global_ZipCode;
                edtZipCode.Hint = LocalizationResources.Global_ZipCode;
                // The picker value views must be visible so their hints show even before anything
                // is chosen.
                txtCityValue.Visibility = ViewStates.Visible;
                txtVillageValue.Visibility = ViewStates.Visible;
                txtTalukaValue.Visibility = ViewStates.Visible;
                txtDistrictValue.Visibility = ViewStates.Visible;

                // Captions use the regular weight and entered or chosen values use the medium
                // weight.
                txtStreet1.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtStreet1.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtStreet2.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtStreet2.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCity.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtVillage.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtTaluka.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtDistrict.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtVillageValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCityValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtTalukaValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtDistrictValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCountry.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtCountryValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtState.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtStateValue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtZipCode.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                edtZipCode.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                IsEdit = Intent.GetBooleanExtra("IsEdit", false);
                IsCart = Intent.GetBooleanExtra("Cart", false);
                profileviewmodel = new ProfileViewModel();

                if (IsEdit)
                {
                    // The extra is a JSON string produced by the caller. It goes through the same
                    // Deserialize extension that is the counterpart of the JsonConvert
                    // serialization used when returning a result.
                    addressModel = Intent.GetStringExtra("AddressModel").Deserialize<AddressModel>();
                    // The edit title is used only when the passed address yields a non-empty
                    // summary. For example, an address with only Country set gives a non-empty
                    // string and the edit title, while one with every part empty keeps the add
                    // title.
                    txtTitle.Text = !GetLocation(addressModel).IsEmpty() ? LocalizationResources.AddAddress_EditAddressTitle : LocalizationResources.AddAddress_AddAddressTitle;
                    // This null check comes after GetLocation has already read from addressModel
                    // above.
                    if (addressModel != null)
                    {
                        edtStreet1.Text = addressModel.StreetAddress;
                        // Each caption follows the same rule as the TextChanged handlers: visible
                        // when its field has text, and Invisible rather than Gone, so the layout
                        // keeps its space.
                        txtStreet1.Visibility = !string.IsNullOrEmpty(edtStreet1.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        edtStreet2.Text = addressModel.AddressLine2;
                        txtStreet2.Visibility = !string.IsNullOrEmpty(edtStreet2.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        txtDistrictValue.Text = addressModel.District;
                        txtDistrict.Visibility = !string.IsNullOrEmpty(txtDistrictValue.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        txtTalukaValue.Text = addressModel.Taluka;
                        txtTaluka.Visibility = !string.IsNullOrEmpty(txtTalukaValue.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        txtVillageValue.Text = addressModel.Village;
                        txtVillage.Visibility = !string.IsNullOrEmpty(txtVillageValue.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        txtStateValue.Text = addressModel.State;
                        txtState.Visibility = !string.IsNullOrEmpty(txtStateValue.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        txtCountryValue.Text = addressModel.Country;
                        txtCountry.Visibility = !string.IsNullOrEmpty(txtCountryValue.Text) ? ViewStates.Visible : ViewStates.Invisible;
                        edtZipCode.Text = addressModel.Zipcode;
                        txtZipCode.Visibility = !string.IsNullOrEmpty(edtZipCode.Text) ? ViewStates.Visible : ViewStates.Invisible;

                        // Seeding the Selected* ids lets the click guards accept the prefilled
                        // chain, so the user can open, say, the village picker without re-picking
                        // country, state, district and taluka first. City is not seeded here.
                        SelectedState.StateId = addressModel.StateID;
                        SelectedCountry.CountryId = addressModel.CountryID;
                        SelectedDistrict.DistrictId = addressModel.DistrictID;
                        SelectedTaluka.TalukaId = addressModel.TalukaID;
                        SelectedVillage.VillageId = addressModel.VillageID;
                        // The matching _xxxId values are what each picker dialog receives as its
                        // current value.
                        _countryId = addressModel.CountryID;
                        _stateId = addressModel.StateID;
                        _districtId = addressModel.DistrictID;
                        _talukaId = addressModel.TalukaID;
                        _villageId = addressModel.VillageID;

                    }
                }

                #endregion
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause, so they are live only while the
        /// activity is in the foreground. Attaching in one without detaching in the other would
        /// stack duplicate handlers, and each event would then fire more than once after every
        /// pause and resume.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Text changes toggle the floating caption, and focus changes recolour the
                // underline.
                this.edtStreet1.TextChanged += EdtStreet1_TextChanged;
                this.edtStreet1.FocusChange += EdtStreet1_FocusChange;

                this.edtStreet2.TextChanged += EdtStreet2_TextChanged;
                this.edtStreet2.FocusChange += EdtStreet2_FocusChange;

                this.rltCountry.Click += RltCountry_Click;
                this.rltCountry.FocusChange += RltCountry_FocusChange;

                this.rltState.Click += RltState_Click;
                this.rltState.FocusChange += RltState_FocusChange;

                this.edtZipCode.TextChanged += EdtZipCode_TextChanged;
                this.edtZipCode.FocusChange += EdtZipCode_FocusChange;
                // City, district, taluka and village rows react to clicks only, and their
                // underlines are never recoloured.
                this.rltCity.Click += RltCity_Click;
                this.rltDistrict.Click += RltDistrict_Click;
                this.rltTaluka.Click += RltTaluka_Click;
                this.rltVillage.Click += RltVillage_Click;


            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// This must remove exactly the set added in OnResume. Any handler added there and left out
        /// here is attached again on every resume.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                this.edtStreet1.TextChanged -= EdtStreet1_TextChanged;
                this.edtStreet1.FocusChange -= EdtStreet1_FocusChange;

                this.edtStreet2.TextChanged -= EdtStreet2_TextChanged;
                this.edtStreet2.FocusChange -= EdtStreet2_FocusChange;

                this.rltCountry.Click -= RltCountry_Click;
                this.rltCountry.FocusChange -= RltCountry_FocusChange;

                this.rltState.Click -= RltState_Click;
                this.rltState.FocusChange -= RltState_FocusChange;

                this.edtZipCode.TextChanged -= EdtZipCode_TextChanged;
                this.edtZipCode.FocusChange -= EdtZipCode_FocusChange;
                this.rltCity.Click -= RltCity_Click;
                this.rltDistrict.Click -= RltDistrict_Click;
                this.rltTaluka.Click -= RltTaluka_Click;
                this.rltVillage.Click -= RltVillage_Click;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Runs base.OnBackPressed and then also calls Finish and plays the exit transition. The
        /// Home menu item and both successful save paths close the screen through this method.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                Finish();
                CalleRix.Droid.Helper.Utils.ExitAnim(this);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion

        #region option menu
        /// <summary>
        /// Home returns to the previous screen and the save item runs validation and the save.
        /// Other items go to the base class, which is also what is returned after a logged
        /// exception.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;

                    case Resource.Id.menuSave:
                        AddUpdateAddress();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// Inflates the save menu and replaces the save item's title with the localized "Save"
        /// text. The inner try means a failure while styling the title still lets the menu be
        /// returned.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.menu_save, menu);

                try
                {
                    // Walks every inflated item because only the save item's id is known here, not
                    // its position.
                    for (int i = 0; i < menu.Size(); i++)
                    {
                        IMenuItem menuItem = menu.GetItem(i);
                        //checking the MenuItem id here
                        if (menuItem.ItemId == Resource.Id.menuSave)
                        {
                            var spannableString = new SpannableString(LocalizationResources.Global_Save);
                            int end = spannableString.Length();

                            // The RelativeSizeSpan of 1f covers the whole text (0 to length) and
                            // keeps it at its normal size. The span type sets how the span behaves
                            // when text is inserted at its ends.
                            spannableString.SetSpan(new RelativeSizeSpan(1f), 0, end, SpanTypes.ExclusiveInclusive);
                            menuItem.SetTitle(spannableString);
                        }
                    }

                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            }
            catch (Exception ex) { ex.LogException(); }

            // The result is taken from the base class, so this method does not itself decide
            // whether the menu is shown.
            return base.OnCreateOptionsMenu(menu);
        }
        #endregion

        #region Events

        /// <summary>
        /// Shows the Street 1 caption whenever the field holds any character and hides it again
        /// when the field is emptied. This includes text set from code in OnCreate, but only once
        /// the handler is attached in OnResume.
        /// </summary>
        private void EdtStreet1_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtStreet1.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtStreet1.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Gives the Street 1 underline the app's top navigation colour while the field has focus
        /// and the light gray resource colour otherwise. The other focus handlers follow the same
        /// pattern.
        /// </summary>
        private void EdtStreet1_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    vwStreet1.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    vwStreet1.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.clrLightGray)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Same caption toggle as Street 1, for the optional second street line.
        /// </summary>
        private void EdtStreet2_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtStreet2.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtStreet2.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Same underline toggle as Street 1, for the second street line.
        /// </summary>
        private void EdtStreet2_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    vwStreet2.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    vwStreet2.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.clrLightGray)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the country picker. With no network it returns without any message.
        /// </summary>
        private void RltCountry_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                // Any open dialog tagged "dialog" is removed in the same transaction that shows
                // the new one, so only one picker exists at a time. Adding to the back stack lets
                // Back close the picker without leaving the activity.
                var transaction = SupportFragmentManager.BeginTransaction();
                var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    transaction.Remove(prev);
                }
                transaction.AddToBackStack(null);

                // Passes the currently stored country id to the dialog.
                var fragment = CountryDialogFragment.NewInstace(_countryId);
                // Show(transaction, tag) commits the transaction. The callback is subscribed right
                // after, on the same instance, before the user can pick anything.
                fragment.Show(transaction, "dialog");
                fragment.AddCountryData += AddCountryValue;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Records the picked country and clears every level below it: state, city, district,
        /// taluka and village text, captions, ids and models. This keeps an older selection from a
        /// different country from being saved with the new one.
        /// </summary>
        private void AddCountryValue(CountryModel obj)
        {
            try
            {
                this._countryId = obj.CountryId;
                this.txtCountryValue.Text = obj.LocaleName;
                this.txtCountry.Visibility = ViewStates.Visible;
                this.SelectedCountry = obj;

                // Each cleared level gets an empty value, a hidden caption, a zero id and a new
                // empty model.
                txtStateValue.Text = string.Empty;
                txtState.Visibility = ViewStates.Invisible;
                this._stateId = 0;
                this.SelectedState = new StateModel();

                txtCityValue.Text = string.Empty;
                txtCity.Visibility = ViewStates.Invisible;
                this._cityId = 0;
                this.SelectedCity = new CityModel();

                txtDistrictValue.Text = string.Empty;
                txtDistrict.Visibility = ViewStates.Invisible;
                this._districtId = 0;
                this.SelectedDistrict = new DistrictModel();

                txtTalukaValue.Text = string.Empty;
                txtTaluka.Visibility = ViewStates.Invisible;
                this._talukaId = 0;
                this.SelectedTaluka = new TalukaModel();

                txtVillageValue.Text = string.Empty;
                txtVillage.Visibility = ViewStates.Invisible;
                this._villageId = 0;
                this.SelectedVillage = new VillageModel();

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Underline toggle for the country row. It only fires if the row itself can take focus.
        /// </summary>
        private void RltCountry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    vwCountry.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    vwCountry.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.clrLightGray)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the state picker, filtered by the chosen country id in the bundle. Without a
        /// chosen country it shows a toast and opens nothing.
        /// </summary>
        private void RltState_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                // The check uses SelectedCountry.CountryId, not _countryId, though both are set
                // together by AddCountryValue and OnCreate.
                if (SelectedCountry != null && SelectedCountry.CountryId > 0)
                {
                    var transaction = SupportFragmentManager.BeginTransaction();
                    var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        transaction.Remove(prev);
                    }
                    transaction.AddToBackStack(null);

                    Android.OS.Bundle bundle = new Android.OS.Bundle();
                    bundle.PutInt("CountryId", SelectedCountry.CountryId);
                    // The bundle carries the filter ("CountryId") and the second argument carries
                    // the current state id.
                    var fragment = StateDialogFragment.NewInstace(bundle, _stateId);
                    fragment.Show(transaction, "dialog");
                    fragment.AddStateData += AddStateValue;
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectCountryFirst);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Records the picked state and clears city, district, taluka and village, all of which
        /// depend on the state.
        /// </summary>
        private void AddStateValue(StateModel obj)
        {
            try
            {
                this._stateId = obj.StateId;
                this.txtStateValue.Text = obj.LocaleName;
                this.txtState.Visibility = ViewStates.Visible;
                this.SelectedState = obj;

                txtCityValue.Text = string.Empty;
                txtCity.Visibility = ViewStates.Invisible;
                this._cityId = 0;
                this.SelectedCity = new CityModel();

                txtDistrictValue.Text = string.Empty;
                txtDistrict.Visibility = ViewStates.Invisible;
                this._districtId = 0;
                this.SelectedDistrict = new DistrictModel();

                txtTalukaValue.Text = string.Empty;
                txtTaluka.Visibility = ViewStates.Invisible;
                this._talukaId = 0;
                this.SelectedTaluka = new TalukaModel();

                txtVillageValue.Text = string.Empty;
                txtVillage.Visibility = ViewStates.Invisible;
                this._villageId = 0;
                this.SelectedVillage = new VillageModel();


            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Underline toggle for the state row.
        /// </summary>
        private void RltState_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    vwState.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    vwState.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.clrLightGray)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the district picker filtered by "StateId". The nested checks choose the toast that
        /// names every missing level. For example, if no country is chosen the message asks for
        /// country and state, and if only the state is missing it asks for the state.
        /// </summary>
        private void RltDistrict_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedCountry != null && SelectedCountry.CountryId > 0)
                {
                    if (SelectedState != null && SelectedState.StateId > 0)
                    {
                        var transaction = SupportFragmentManager.BeginTransaction();
                        var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                        if (prev != null)
                        {
                            transaction.Remove(prev);
                        }
                        transaction.AddToBackStack(null);

                        Android.OS.Bundle bundle = new Android.OS.Bundle();
                        bundle.PutInt("StateId", SelectedState.StateId);
                        // Passes the current district id as the dialog's current value.
                        var fragment = DistrictFragment.NewInstace(bundle, _districtId);
                        fragment.Show(transaction, "dialog");
                        fragment.AddDistrictData += AddDistrictData;
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectStateFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectCountryStateFirst);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Records the picked district and clears taluka and village. City is left as is, because
        /// it hangs off the state and not the district.
        /// </summary>
        private void AddDistrictData(DistrictModel obj)
        {
            try
            {
                this._districtId = obj.DistrictId;
                this.txtDistrictValue.Text = obj.LocaleName;
                this.txtDistrict.Visibility = ViewStates.Visible;
                this.SelectedDistrict = obj;


                txtTalukaValue.Text = string.Empty;
                txtTaluka.Visibility = ViewStates.Invisible;
                this._talukaId = 0;
                this.SelectedTaluka = new TalukaModel();

                txtVillageValue.Text = string.Empty;
                txtVillage.Visibility = ViewStates.Invisible;
                this._villageId = 0;
                this.SelectedVillage = new VillageModel();

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the taluka picker filtered by "DistrictId" once country, state and district all
        /// have ids above zero. Otherwise it shows a toast that lists the first missing level and
        /// every level after it.
        /// </summary>
        private void RltTaluka_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedCountry != null && SelectedCountry.CountryId > 0)
                {
                    if (SelectedState != null && SelectedState.StateId > 0)
                    {
                        if (SelectedDistrict != null && SelectedDistrict.DistrictId > 0)
                        {
                            var transaction = SupportFragmentManager.BeginTransaction();
                            var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                            if (prev != null)
                            {
                                transaction.Remove(prev);
                            }
                            transaction.AddToBackStack(null);

                            Android.OS.Bundle bundle = new Android.OS.Bundle();
                            // Only the district id is sent, since talukas are looked up per
                            // district.
                            bundle.PutInt("DistrictId", SelectedDistrict.DistrictId);
                            var fragment = TalukaFragment.NewInstace(bundle, _talukaId);
                            fragment.Show(transaction, "dialog");
                            fragment.AddTalukaData += AddTalukaData;
                        }
                        else
                        {
                            Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectDistrictFirst);
                        }
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectStateDistrictFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectCountryStateDistrictFirst);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Records the picked taluka and clears only the village below it.
        /// </summary>
        private void AddTalukaData(TalukaModel obj)
        {
            try
            {
                this._talukaId = obj.TalukaId;
                this.txtTalukaValue.Text = obj.LocaleName;
                this.txtTaluka.Visibility = ViewStates.Visible;
                this.SelectedTaluka = obj;
                txtVillageValue.Text = string.Empty;
                txtVillage.Visibility = ViewStates.Invisible;
                this._villageId = 0;
                this.SelectedVillage = new VillageModel();

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the village picker. All four higher levels must have ids above zero, and the toast
        /// chosen names the first missing level and every level after it. For example, a missing
        /// district with a taluka also missing gives the district-and-taluka message.
        /// </summary>
        private void RltVillage_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedCountry != null && SelectedCountry.CountryId > 0)
                {
                    if (SelectedState != null && SelectedState.StateId > 0)
                    {
                        if (SelectedDistrict != null && SelectedDistrict.DistrictId > 0)
                        {
                            if (SelectedTaluka != null && SelectedTaluka.TalukaId > 0)
                            {
                                var transaction = SupportFragmentManager.BeginTransaction();
                                var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                                if (prev != null)
                                {
                                    transaction.Remove(prev);
                                }
                                transaction.AddToBackStack(null);

                                Android.OS.Bundle bundle = new Android.OS.Bundle();
                                // Both the taluka id and its district id are sent in the bundle.
                                bundle.PutInt("TalukaId", SelectedTaluka.TalukaId);
                                bundle.PutInt("DistrictId", SelectedDistrict.DistrictId);
                                var fragment = VillageFragment.NewInstace(bundle, _villageId);
                                fragment.Show(transaction, "dialog");
                                fragment.AddVillageData += AddVillageData;
                            }
                            else
                            {
                                Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectTalukaFirst);
                            }
                        }
                        else
                        {
                            Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectDistrictTalukaFirst);
                        }
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectStateDistrictTalukaFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectCountryStateDistrictTalukaFirst);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Village is the last level of the chain, so picking it clears nothing.
        /// </summary>
        private void AddVillageData(VillageModel obj)
        {
            try
            {
                this._villageId = obj.VillageId;
                this.txtVillageValue.Text = obj.LocaleName;
                this.txtVillage.Visibility = ViewStates.Visible;
                this.SelectedVillage = obj;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Opens the city picker. Like the district picker it needs a country and a state, and it
        /// filters by "StateId".
        /// </summary>
        private void RltCity_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;

                if (SelectedCountry != null && SelectedCountry.CountryId > 0)
                {
                    if (SelectedState != null && SelectedState.StateId > 0)
                    {
                        var transaction = SupportFragmentManager.BeginTransaction();
                        var prev = SupportFragmentManager.FindFragmentByTag("dialog");
                        if (prev != null)
                        {
                            transaction.Remove(prev);
                        }
                        transaction.AddToBackStack(null);

                        Android.OS.Bundle bundle = new Android.OS.Bundle();
                        bundle.PutInt("StateId", SelectedState.StateId);
                        var fragment = CityFragment.NewInstace(bundle, _cityId);
                        fragment.Show(transaction, "dialog");
                        fragment.AddCityData += AddCityData;
                    }
                    else
                    {
                        Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectStateFirst);
                    }
                }
                else
                {
                    Utils.ToastMessage(this, LocalizationResources.AddAddress_PleaseSelectCountryStateFirst);
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Stores the picked city name and model. No lower levels depend on it and _cityId is left
        /// untouched.
        /// </summary>
        private void AddCityData(CityModel obj)
        {
            try
            {
                this.txtCityValue.Text = obj.LocaleName;
                this.txtCity.Visibility = ViewStates.Visible;
                this.SelectedCity = obj;
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Caption toggle for the zip code field, with the same rule as the street fields.
        /// </summary>
        private void EdtZipCode_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()))
                {
                    txtZipCode.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtZipCode.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Underline toggle for the zip code field.
        /// </summary>
        private void EdtZipCode_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (e.HasFocus)
                {
                    vwZipCode.SetBackgroundColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    vwZipCode.SetBackgroundColor(new Color(ContextCompat.GetColor(this, Resource.Color.clrLightGray)));
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// Validates the form, builds or updates the address, then either uploads it to the profile
        /// (cart flow) or returns it to the caller. As an async void method its exceptions can't
        /// reach the caller, which is why the whole body is wrapped in try and logged.
        /// </summary>
        private async void AddUpdateAddress()
        {
            try
            {

                // Checks run in form order and stop at the first empty field with a single alert.
                // They test the shown text, not the ids, so a prefilled name counts as present.
                // Street 2 and city are never required.
                if (string.IsNullOrEmpty(edtStreet1.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterStreet1, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(txtCountryValue.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterCountry, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(txtStateValue.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterState, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(txtDistrictValue.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterDistrict, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(txtTalukaValue.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterTaluka, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(txtVillageValue.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterVillage, "Ok", "", null);
                    return;
                }
                if (string.IsNullOrEmpty(edtZipCode.Text))
                {
                    AlertExtensions.ShowAlert(this, LocalizationResources.AddAddress_PleaseEnterZipcode, "Ok", "", null);
                    return;
                }

                // In edit mode the existing model is changed in place, so any fields this form
                // does not edit keep their incoming values.
                if (IsEdit)
                {
                    addressModel.StreetAddress = edtStreet1.Text;
                    addressModel.AddressLine2 = edtStreet2.Text;
                    addressModel.Zipcode = edtZipCode.Text;
                    addressModel.State = txtStateValue.Text;
                    addressModel.Country = txtCountryValue.Text;
                    addressModel.District = txtDistrictValue.Text;
                    addressModel.Taluka = txtTalukaValue.Text;
                    addressModel.Village = txtVillageValue.Text;
                    // Ids are copied from the Selected* models, so a level cleared by a higher
                    // pick saves whatever id the new empty model holds.
                    if (SelectedState != null)
                    {
                        addressModel.StateID = SelectedState.StateId;
                    }
                    if (SelectedCountry != null)
                    {
                        addressModel.CountryID = SelectedCountry.CountryId;
                    }
                    if (SelectedDistrict != null)
                    {
                        addressModel.DistrictID = SelectedDistrict.DistrictId;
                    }
                    if (SelectedTaluka != null)
                    {
                        addressModel.TalukaID = SelectedTaluka.TalukaId;
                    }
                    if (SelectedVillage != null)
                    {
                        addressModel.VillageID = SelectedVillage.VillageId;
                    }
                }
                else
                {
                    // In add mode the model is built only from what the form holds.
                    addressModel = new AddressModel
                    {
                        StreetAddress = edtStreet1.Text,
                        AddressLine2 = edtStreet2.Text,
                        Zipcode = edtZipCode.Text,
                        State = txtStateValue.Text,
                        Country = txtCountryValue.Text,
                        District = txtDistrictValue.Text,
                        Taluka = txtTalukaValue.Text,
                        Village = txtVillageValue.Text,
                        StateID = SelectedState.StateId,
                        CountryID = SelectedCountry.CountryId,
                        DistrictID = SelectedDistrict.DistrictId,
                        TalukaID = SelectedTaluka.TalukaId,
                        VillageID = SelectedVillage.VillageId
                    };
                }

                // The cart flow saves the address into the user's profile on the server and does
                // not return it through the intent.
                if (IsCart)
                {
                    // Name, email and profile image are taken from the stored user settings so
                    // that the upload keeps them as they are. Only Street 1 goes into Address, and
                    // Street 2 is not sent.
                    var request = new ProfileRequestModel
                    {
                        FirstName = Settings.User.FirstName,
                        LastName = Settings.User.LastName,
                        Address = addressModel.StreetAddress,
                        DistrictId = addressModel.DistrictID,
                        TalukaId = addressModel.TalukaID,
                        VillageId = addressModel.VillageID,
                        StateId = addressModel.StateID,
                        ZipCode = addressModel.Zipcode,
                        CountryId = addressModel.CountryID,
                        Email = Settings.User.Email,
                        ProfileImage = Settings.User.ProfileImage
                    };

                    // The callback receives the upload's success flag. On false the screen stays
                    // open with the form unchanged.
                    await profileviewmodel.UploadProfile(request, (obj) =>
                    {
                        if (obj)
                        {
                            Intent myRetIntent = new Intent();
                            // The result must be set before OnBackPressed finishes the activity,
                            // or the caller would not receive it.
                            SetResult(Result.Ok, myRetIntent);
                            OnBackPressed();
                        }
                    });
                   
                }
                else
                {
                    Intent myRetIntent = new Intent();
                    // The caller gets the address as JSON under "AddressModel", plus
                    // "UpdateAddressModel" telling it whether this was an edit or a new address.
                    myRetIntent.PutExtra("AddressModel", JsonConvert.SerializeObject(addressModel));
                    myRetIntent.PutExtra("UpdateAddressModel", IsEdit);
                    SetResult(Result.Ok, myRetIntent);
                    OnBackPressed();
                }

            }
            catch (Exception ex) { ex.LogException(); }
        }

        #endregion
        #region Methodss

        /// <summary>
        /// Joins the non-empty address parts from street to country with ", ". Country is appended
        /// without a separator, so a trailing ", " remains when it is empty. For example,
        /// StreetAddress "12 Main" and Village "Rampur" with nothing else set give "12 Main,
        /// Rampur, ". OnCreate only tests the result for emptiness.
        /// </summary>
        private string GetLocation(AddressModel address)
        {
            // Starts empty, so an address with every part null or empty returns an empty string.
            string location = string.Empty;
            if (!string.IsNullOrEmpty(address.StreetAddress))
            {
                location = location + address.StreetAddress + ", ";
            }
            if (!string.IsNullOrEmpty(address.AddressLine2))
            {
                location = location + address.AddressLine2 + ", ";
            }

            if (!string.IsNullOrEmpty(address.Village))
            {
                location = location + address.Village + ", ";
            }

            if (!string.IsNullOrEmpty(address.Taluka))
            {
                location = location + address.Taluka + ", ";
            }
            if (!string.IsNullOrEmpty(address.District))
            {
                location = location + address.District + ", ";
            }
            if (!string.IsNullOrEmpty(address.State))
            {
                location = location + address.State + ", ";
            }

            // Country is the last part, so it gets no trailing separator.
            if (!string.IsNullOrEmpty(address.Country))
            {
                location = location + address.Country;
            }

            return location;
        }


        #endregion
    }
}
