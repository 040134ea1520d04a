/*
 * Shows a dialog for picking a taluka. When the view is created, it reads an optional DistrictId
 * argument into a RegisterViewModel, loads talukas asynchronously if the network is available, and
 * lists them through TalukaDialogAdapter, filtered by the search box text. The selected id from
 * NewInstace is passed to the view model before each filter. Click and text handlers are attached
 * in OnResume and detached in OnPause. A row tap reaches AddTaluka, which closes the dialog and
 * passes the chosen model to AddTalukaData.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;
using Xamarin.Essentials;
using static Android.Views.View;

namespace CalleRix.Droid
{
    public class TalukaFragment : Android.Support.V4.App.DialogFragment
    {
        #region Fields
        TextView txtDialogCancel;
        LinearLayout lnrPopupEmpty;
        EditText edtSearch;
        RelativeLayout rltLoader;
        ImageView imgSearchCancel;
        ListView lstTaluka;

        /// <summary>
        /// The host sets this callback, and it is invoked after the dialog is dismissed; if it is
        /// null, the selection is not reported.
        /// </summary>
        public Action<TalukaModel> AddTalukaData;

        private TalukaDialogAdapter talukaDialogAdapter;
        private RegisterViewModel _registerViewModel;

        private int _disrictId;
        /// <summary>
        /// Set only by NewInstace, not through Arguments, and applied to the view model on every
        /// bind.
        /// </summary>
        private int _talukaId;
        #endregion

        #region Methods
        /// <summary>
        /// The bundle may carry an int under "DistrictId"; the taluka id travels outside the
        /// bundle.
        /// </summary>
        public static TalukaFragment NewInstace(Bundle bundle, int talukaId)
        {
            TalukaFragment frag = new TalukaFragment { Arguments = bundle, _talukaId = talukaId };
            return frag;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The dialog window exists only after base.OnStart. This sets it to full width and
            // content height.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var back = new ColorDrawable(Color.Transparent);
            // Insets the transparent background by 20 pixels on every side, leaving a margin
            // around the dialog.
            var inset = new InsetDrawable(back, 20);
            Dialog.Window.SetBackgroundDrawable(inset);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is not attached to the container here because the DialogFragment adds it
            // itself.
            View view = inflater.Inflate(Resource.Layout.layout_dialog_fragment, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                TextView txtPopupHeader = (TextView)view.FindViewById(Resource.Id.txtPopupHeader);
                txtDialogCancel = (TextView)view.FindViewById(Resource.Id.txtDialogCancel);
                RelativeLayout lnrHeader = (RelativeLayout)view.FindViewById(Resource.Id.lnrMainHead);
                lnrPopupEmpty = (LinearLayout)view.FindViewById(Resource.Id.lnrPopupEmpty);
                edtSearch = (EditText)view.FindViewById(Resource.Id.edtCommonFilter);
                imgSearchCancel = (ImageView)view.FindViewById(Resource.Id.imgCancel);
                RelativeLayout rltEmptyItem = (RelativeLayout)view.FindViewById(Resource.Id.rltEmptyItem);
                lstTaluka = (ListView)view.FindViewById(Resource.Id.lst_Common_Fltr);
                rltLoader = (RelativeLayout)view.FindViewById(Resource.Id.rltLoader);
                TextView txtEmptyItem = (TextView)view.FindViewById(Resource.Id.txtEmptyItem);
                txtEmptyItem.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtEmptyItem.Text = LocalizeStrings.LocalizationResources.Global_NoDataFound;

                ProgressBar pbOpenGHorVisit = (ProgressBar)view.FindViewById(Resource.Id.pbOpenGHorVisit);
                pbOpenGHorVisit.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                // The loader stays visible until Init hides it.
                rltLoader.Visibility = ViewStates.Visible;
                lnrPopupEmpty.Visibility = ViewStates.Gone;
                edtSearch.Hint = LocalizeStrings.LocalizationResources.Global_Search;
                txtDialogCancel.Text = LocalizeStrings.LocalizationResources.Global_Cancel;
                txtPopupHeader.Text = LocalizeStrings.LocalizationResources.Global_Taluka;

                txtPopupHeader.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtDialogCancel.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                edtSearch.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);

                _registerViewModel = new RegisterViewModel();

                if (Arguments != null)
                {
                    // GetInt returns 0 when the key is absent, and 0 is treated as no district, so
                    // the view model keeps its own value.
                    _disrictId = Arguments.GetInt("DistrictId");

                    if (_disrictId != 0)
                    {
                        _registerViewModel.SelectDistrictId = _disrictId;
                    }
                }

                // Init is async void, so it returns at its first await and the data arrives after
                // OnViewCreated has finished.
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
                // Subscribing here and unsubscribing in OnPause keeps each handler attached once,
                // even when the fragment resumes more than once.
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
                // Every text change refilters the list, and the clear icon is shown even when the
                // text becomes empty.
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
                // This works in two steps. A tap with text clears it, which fires TextChanged,
                // rebinds and keeps the icon. A tap with empty text hides the keyboard and the
                // icon.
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

        private async void Init()
        {
            try
            {
                // When offline, the loader is hidden and the empty panel is shown, and nothing is
                // loaded or retried.
                if (!Utils.IsNetworkAvailable)
                {
                    rltLoader.Visibility = ViewStates.Gone;
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    return;
                }

                await _registerViewModel.LoadTalukaAsync();
                // The continuation after the await is what touches the views, so loading must
                // finish before the list is bound.
                rltLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                // On failure, only the loader is hidden; the empty panel and the list are left as
                // they were.
                rltLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        private void BindData()
        {
            try
            {
                _registerViewModel.SelectTalukaId = _talukaId;

                // The filter uses the current search text, which is empty on the first bind.
                _registerViewModel.FilterTalukaData(edtSearch.Text);

                if (_registerViewModel.TalukaFiltertems.Count > 0)
                {
                    lnrPopupEmpty.Visibility = ViewStates.Gone;
                    lstTaluka.Visibility = ViewStates.Visible;

                    // The adapter is created on the first non-empty result; later binds pass it
                    // the new filtered list.
                    if (talukaDialogAdapter == null)
                    {
                        talukaDialogAdapter = new TalukaDialogAdapter(Activity, _registerViewModel.TalukaFiltertems, this);
                        lstTaluka.Adapter = talukaDialogAdapter;
                    }
                    else
                    {
                        talukaDialogAdapter.UpdateItem(_registerViewModel.TalukaFiltertems, this);
                    }
                }
                else
                {
                    // An empty result shows the empty panel and hides the list, leaving any
                    // adapter in place for the next bind.
                    lnrPopupEmpty.Visibility = ViewStates.Visible;
                    lstTaluka.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The adapter calls this on a row tap. The dialog is dismissed first, then the callback
        /// receives the chosen model.
        /// </summary>
        public void AddTaluka(TalukaModel talukaModel)
        {
            try
            {
                Dialog.Dismiss();
                AddTalukaData?.Invoke(talukaModel);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
