/*
 * Shows a side navigation menu in a RecyclerView, one row per SideMenuModel, where the row titled
 * with the dealer title also carries an expandable panel of nine sub-entries. The adapter inflates
 * each row once, and the view holder constructor sets fonts, icon glyphs and click handlers a
 * single time. OnBindViewHolder then stores the row index in the main ripple's Tag, and BindData
 * paints the title, selection and expansion state from the model's flags. Row and sub-entry clicks
 * go back to the hosting MainActivity through HeaderListClick and ExpandClick. Sub-entries also
 * write ExpandTitle on entry 1 of the activity's menu list, which BindData compares later to
 * highlight the chosen sub-entry. Most methods catch every exception, log it through LogException
 * and carry on.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using static Android.Widget.AdapterView;

namespace CalleRix.Droid.Adapter
{
    /// <summary>
    /// Feeds the side menu RecyclerView from a list of SideMenuModel items and forwards each row to
    /// a SideMenuViewHolder. Selection and expansion live in the model objects rather than in the
    /// adapter, so the flags survive view recycling.
    /// </summary>
    public class SlideMenuAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Hosting activity, passed to every holder. The holders cast it to MainActivity to report
        /// clicks.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// Assigned by reference, not copied, so edits the caller makes to this list object show up
        /// at the next refresh.
        /// </summary>
        List<CalleRix.Models.SideMenuModel> _lstSideMenu;

        /// <summary>
        /// Only stores the two references. Nothing is validated, so a list that is null at this
        /// point fails later, when ItemCount or a bind reads it.
        /// </summary>
        public SlideMenuAdapter(Android.App.Activity context, List<CalleRix.Models.SideMenuModel> lstSideMenu)
        {
            try
            {
                _context = context;
                _lstSideMenu = lstSideMenu;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Row count is the current list length, and it follows whichever list UpdateItem last
        /// assigned.
        /// </summary>
        public override int ItemCount => _lstSideMenu.Count;

        /// <summary>
        /// Runs on every bind and rebind of a recycled holder, so both the Tag and the row contents
        /// must be refreshed here rather than in the holder constructor.
        /// </summary>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of any other type makes viewHolder null. The next line then throws, the
                // exception is logged, and the row stays unbound.
                var viewHolder = holder as SideMenuViewHolder;
                // The click handler is attached once per holder, so it cannot capture a position.
                // It reads this Tag back on each click to learn which row was tapped. For example,
                // binding the third row stores 2.
                viewHolder.materialViewSideMenuMain.Tag = position;
                viewHolder.BindData(_lstSideMenu[position], position);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row view itself. The parent
            // is passed only so the layout parameters in item_slide_menu resolve against it.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_slide_menu, parent, false);
            return new SideMenuViewHolder(view, _context);
        }

        /// <summary>
        /// Swaps in a new list and redraws every row. No diff is computed, so any per-row animation
        /// is skipped.
        /// </summary>
        public void UpdateItem(List<CalleRix.Models.SideMenuModel> lstSideMenu)
        {
            try
            {
                _lstSideMenu = lstSideMenu;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps at most one row selected. Every flag is cleared first, then only the row at
        /// position gets isSelected. Passing false therefore leaves no row selected.
        /// </summary>
        public void SetSelection(bool isSelected, int position)
        {
            try
            {
                _lstSideMenu.ForEach(x => x.IsSelected = false);
                // position must be a valid index into the current list, or this line throws and
                // the exception is logged.
                _lstSideMenu[position].IsSelected = isSelected;
                // A full refresh lets BindData redraw both the newly selected row and the row that
                // lost its highlight.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holds the views of one menu row and its dealer sub-entry panel. It wires their fonts and
    /// clicks once in the constructor and repaints them from the current model in BindData each
    /// time the row is bound.
    /// </summary>
    public class SideMenuViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        /// <summary>
        /// Used for resources, fonts and colours, and cast to MainActivity when a click has to be
        /// reported.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// Model last passed to BindData. The row click handler reads its Title and IsExpand, so it
        /// always reflects the most recent bind of this recycled holder.
        /// </summary>
        CalleRix.Models.SideMenuModel Item;

        /// <summary>
        /// Written by the row click handler only. Painting the expansion relies on the model's own
        /// IsExpand instead.
        /// </summary>
        bool IsExpand = false;

        /// <summary>
        /// Ripple wrapper around the whole row. OnBindViewHolder stores the row index in its Tag,
        /// and the row click handler reads it back from here.
        /// </summary>
        public MaterialRippleLayout materialViewSideMenuMain { get; set; }
        public RelativeLayout rltParent { get; set; }
        public View vwLine { get; set; }
        public TextView txtMenuName { get; set; }
        public TextView txtEditIcon { get; set; }

        public MaterialRippleLayout materialViewAvailableStock { get; set; }
        public TextView txtAvailableStock { get; set; }
        public MaterialRippleLayout materialViewOrderStatus { get; set; }
        public TextView txtOrderStatus { get; set; }
        public MaterialRippleLayout materialViewOrderCOD { get; set; }
        public TextView txtOrderCOD { get; set; }
        public MaterialRippleLayout materialViewCODStatus { get; set; }
        public TextView txtCODStatus { get; set; }
        public MaterialRippleLayout materialViewLedgerReport { get; set; }
        public TextView txtLedgerReport { get; set; }
        public MaterialRippleLayout materialViewImportStock { get; set; }
        public TextView txtImportStock { get; set; }
        public MaterialRippleLayout materialViewExportStock { get; set; }
        public TextView txtExportStock { get; set; }
        public MaterialRippleLayout materialViewHelp { get; set; }
        public TextView txtHelp { get; set; }
        public ImageView imgExpand { get; set; }
        public LinearLayout lnrExpand { get; set; }
        public TextView txtAvailableStockIcon { get; set; }
        public TextView txtOrderStatusIcon { get; set; }
        public TextView txtOrderCODIcon { get; set; }
        public TextView txtCODStatusIcon { get; set; }
        public TextView txtLedgerReportIcon { get; set; }
        public TextView txtImportStockIcon { get; set; }
        public TextView txtExportStockIcon { get; set; }
        public TextView txtHelpIcon { get; set; }
        public MaterialRippleLayout materialViewChallan { get; set; }
        public TextView txtChallanIcon { get; set; }
        public TextView txtChallan { get; set; }

        //listitems
        public SideMenuViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                // Every view is looked up once here and kept in a property, so BindData avoids
                // repeated FindViewById calls on each bind.
                LinearLayout linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
                materialViewSideMenuMain = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewSideMenuMain);


                rltParent = view.FindViewById<RelativeLayout>(Resource.Id.rltParent);
                vwLine = view.FindViewById<View>(Resource.Id.vwLine);
                txtMenuName = view.FindViewById<TextView>(Resource.Id.txtMenuName);

                //Dealer
                materialViewAvailableStock = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewAvailableStock);
                txtAvailableStock = view.FindViewById<TextView>(Resource.Id.txtAvailableStock);
                materialViewOrderStatus = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewOrderStatus);
                txtOrderStatus = view.FindViewById<TextView>(Resource.Id.txtOrderStatus);
                materialViewOrderCOD = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewOrderCOD);
                txtOrderCOD = view.FindViewById<TextView>(Resource.Id.txtOrderCOD);
                materialViewCODStatus = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewCODStatus);
                txtCODStatus = view.FindViewById<TextView>(Resource.Id.txtCODStatus);
                materialViewLedgerReport = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewLedgerReport);
                txtLedgerReport = view.FindViewById<TextView>(Resource.Id.txtLedgerReport);
                materialViewImportStock = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewImportStock);
                txtImportStock = view.FindViewById<TextView>(Resource.Id.txtImportStock);
                materialViewExportStock = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewExportStock);
                txtExportStock = view.FindViewById<TextView>(Resource.Id.txtExportStock);
                materialViewHelp = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewHelp);
                txtHelp = view.FindViewById<TextView>(Resource.Id.txtHelp);
                materialViewChallan = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewChallan);
                txtChallanIcon = view.FindViewById<TextView>(Resource.Id.txtChallanIcon);
                txtChallan = view.FindViewById<TextView>(Resource.Id.txtChallan);

                //dealer
                imgExpand = view.FindViewById<ImageView>(Resource.Id.imgExpand);
                // imgExpand is the arrow shown only on the dealer row, and lnrExpand is the panel
                // holding the nine sub-entries that the arrow opens and closes.
                lnrExpand = view.FindViewById<LinearLayout>(Resource.Id.lnrExpand);

                txtEditIcon = view.FindViewById<TextView>(Resource.Id.txtEditIcon);
                txtAvailableStockIcon = view.FindViewById<TextView>(Resource.Id.txtAvailableStockIcon);
                txtOrderStatusIcon = view.FindViewById<TextView>(Resource.Id.txtOrderStatusIcon);
                txtOrderCODIcon = view.FindViewById<TextView>(Resource.Id.txtOrderCODIcon);
                txtCODStatusIcon = view.FindViewById<TextView>(Resource.Id.txtCODStatusIcon);
                txtLedgerReportIcon = view.FindViewById<TextView>(Resource.Id.txtLedgerReportIcon);
                txtImportStockIcon = view.FindViewById<TextView>(Resource.Id.txtImportStockIcon);
                txtExportStockIcon = view.FindViewById<TextView>(Resource.Id.txtExportStockIcon);
                txtHelpIcon = view.FindViewById<TextView>(Resource.Id.txtHelpIcon);

                // Gives the selection indicator line a white background drawable built by
                // DrawableUtils. BindData only toggles its visibility afterwards.
                vwLine.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(_context, Resource.Color.white)), 0, 5, 5, 0, 0, 0);

                // Regular weight is the unselected look. BindData switches the title to the medium
                // face while the row is selected and back to regular when it is not.
                txtMenuName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                //Dealer
                txtAvailableStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderStatus.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderCOD.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtCODStatus.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtLedgerReport.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtImportStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtHelp.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtChallan.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The icon TextViews use the FontAwesome icon typeface, so the strings assigned to
                // them below render as icon glyphs rather than letters.
                txtEditIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtAvailableStockIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtOrderStatusIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtOrderCODIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtCODStatusIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtLedgerReportIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtImportStockIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtExportStockIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtHelpIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);
                txtChallanIcon.SetTypeface(FontFactory.GetFontAwesome(_context), TypefaceStyle.Normal);

                //Dealer
                txtAvailableStockIcon.Text = FontStrings.GetFontString("AvailableStock");
                txtOrderStatusIcon.Text = FontStrings.GetFontString("OrderStatus");
                txtOrderCODIcon.Text = FontStrings.GetFontString("COD");
                txtCODStatusIcon.Text = FontStrings.GetFontString("CODStatus");
                txtLedgerReportIcon.Text = FontStrings.GetFontString("LedgerReport");
                txtImportStockIcon.Text = FontStrings.GetFontString("ImportStock");
                txtExportStockIcon.Text = FontStrings.GetFontString("ExportStock");
                txtChallanIcon.Text = FontStrings.GetFontString("Challan");
                txtHelpIcon.Text = FontStrings.GetFontString("Info");

                // Raw pixel width of the display picks the text size for the main row icon.
                DisplayMetrics displayMetrics = _context.Resources.DisplayMetrics;
                int width = displayMetrics.WidthPixels;

                // Three bands by width in pixels. A 720 or 1080 pixel wide screen gets 17sp, while
                // a 1440 pixel wide screen falls through to 19sp.
                if (width <= 720)
                {
                    txtEditIcon.SetTextSize(ComplexUnitType.Sp, 17);
                }
                else if (width <= 1080)
                {
                    txtEditIcon.SetTextSize(ComplexUnitType.Sp, 17f);
                }
                else
                {
                    txtEditIcon.SetTextSize(ComplexUnitType.Sp, 19);
                }

                // Removing each handler before adding it means at most one subscription exists per
                // view, even if this wiring runs again on the same views, so a tap never fires its
                // handler twice.
                materialViewSideMenuMain.Click -= rltParent_Click;
                materialViewSideMenuMain.Click += rltParent_Click;

                //Dealer
                materialViewHelp.Click -= MaterialViewHelp_Click;
                materialViewHelp.Click += MaterialViewHelp_Click;

                materialViewExportStock.Click -= MaterialViewExportStock_Click;
                materialViewExportStock.Click += MaterialViewExportStock_Click;

                materialViewImportStock.Click -= MaterialViewImportStock_Click;
                materialViewImportStock.Click += MaterialViewImportStock_Click;

                materialViewChallan.Click -= MaterialViewChallan_Click;
                materialViewChallan.Click += MaterialViewChallan_Click;

                materialViewOrderStatus.Click -= TxtOrderStatus_Click;
                materialViewOrderStatus.Click += TxtOrderStatus_Click;

                materialViewOrderCOD.Click -= MaterialViewOrderCOD_Click;
                materialViewOrderCOD.Click += MaterialViewOrderCOD_Click;

                materialViewCODStatus.Click -= MaterialViewCODStatus_Click;
                materialViewCODStatus.Click += MaterialViewCODStatus_Click;

                materialViewLedgerReport.Click -= MaterialViewLedgerReport_Click;
                materialViewLedgerReport.Click += MaterialViewLedgerReport_Click;

                materialViewAvailableStock.Click -= TxtAvailableStock_Click;
                materialViewAvailableStock.Click += TxtAvailableStock_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sub-entry handlers share one pattern. Each writes its own localized title into
        /// ExpandTitle of entry 1 in MainActivity's menu list, then reports that title with index 1
        /// and true to HeaderListClick. They assume the expandable dealer row sits at index 1 of
        /// that list.
        /// </summary>
        private void TxtAvailableStock_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_AvailableStockTitle;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_AvailableStockTitle, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same pattern for the order status sub-entry. If the context is not a MainActivity, the
        /// cast yields null, and the resulting exception is logged without any navigation.
        /// </summary>
        private void TxtOrderStatus_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_OrderStatusTitle;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_OrderStatusTitle, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the COD order sub-entry as chosen before reporting it. BindData later matches the
        /// same title string to colour this entry.
        /// </summary>
        private void MaterialViewOrderCOD_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_CodOrder;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_CodOrder, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the COD status sub-entry as chosen and reports it with index 1, which refers to
        /// the dealer row, not to this holder's own position.
        /// </summary>
        private void MaterialViewCODStatus_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_CodStatus;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_CodStatus, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the import stock sub-entry as chosen. The match in BindData uses the same
        /// ImportStock_ImportStockTitle resource, so the two sides stay in step if the text
        /// changes.
        /// </summary>
        private void MaterialViewImportStock_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.ImportStock_ImportStockTitle;
                (_context as MainActivity).HeaderListClick(LocalizationResources.ImportStock_ImportStockTitle, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the ledger report sub-entry as chosen and passes its title to HeaderListClick.
        /// </summary>
        private void MaterialViewLedgerReport_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_LedgerReport;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_LedgerReport, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the export stock sub-entry as chosen, using the same resource string that BindData
        /// compares.
        /// </summary>
        private void MaterialViewExportStock_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.ExportStock_ExportStockTitle;
                (_context as MainActivity).HeaderListClick(LocalizationResources.ExportStock_ExportStockTitle, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the challan sub-entry as chosen and reports its title with index 1 and true.
        /// </summary>
        private void MaterialViewChallan_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_ChallanTitle;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_ChallanTitle, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Marks the help sub-entry as chosen. Its icon glyph comes from the Info key in
        /// FontStrings, but the title matched here is Global_Help.
        /// </summary>
        private void MaterialViewHelp_Click(object sender, EventArgs e)
        {
            try
            {
                (_context as MainActivity)._lstSlidemenuItem[1].ExpandTitle = LocalizationResources.Global_Help;
                (_context as MainActivity).HeaderListClick(LocalizationResources.Global_Help, 1, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Repaints the whole row from the model, because a recycled holder still shows whatever it
        /// last displayed. The position parameter is not read here, since OnBindViewHolder already
        /// stored it in the Tag.
        /// </summary>
        public void BindData(CalleRix.Models.SideMenuModel _item, int position)
        {
            try
            {
                // Stored so the row click handler, attached once in the constructor, acts on the
                // model that is currently bound.
                this.Item = _item;

                //Dealer
                txtAvailableStock.Text = LocalizationResources.Global_AvailableStockTitle;
                txtOrderStatus.Text = LocalizationResources.Global_OrderStatusTitle;
                txtOrderCOD.Text = LocalizationResources.Global_CodOrder;
                txtCODStatus.Text = LocalizationResources.Global_CodStatus;
                txtLedgerReport.Text = LocalizationResources.Global_LedgerReport;
                txtImportStock.Text = LocalizationResources.ImportStock_ImportStockTitle;
                txtExportStock.Text = LocalizationResources.ExportStock_ExportStockTitle;
                txtChallan.Text = LocalizationResources.Global_ChallanTitle;
                txtHelp.Text = LocalizationResources.Global_Help;

                txtMenuName.Text = Item.Title;
                txtEditIcon.Text = Item.MenuIcon;

                // The dealer row is recognised by comparing its localized title. Only that row
                // shows the arrow and can open the sub-entry panel.
                if (Item.Title == LocalizationResources.Dashboard_DealerTitle)
                {
                    imgExpand.Visibility = ViewStates.Visible;
                    if (Item.IsExpand)
                    {
                        // Flipping the arrow on its X axis turns the same down-pointing image
                        // upside down when the panel is open. The closed branch resets the
                        // rotation to 0 with the same image.
                        imgExpand.RotationX = 180f;
                        imgExpand.SetImageResource(Resource.Drawable.Downvector);
                        lnrExpand.Visibility = ViewStates.Visible;

                        //Dealer
                        txtAvailableStock.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_AvailableStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtOrderStatus.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_OrderStatusTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtOrderCOD.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_CodOrder ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtCODStatus.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_CodStatus ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtLedgerReport.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_LedgerReport ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtImportStock.SetTextColor(Item.ExpandTitle == LocalizationResources.ImportStock_ImportStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtExportStock.SetTextColor(Item.ExpandTitle == LocalizationResources.ExportStock_ExportStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtChallan.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_ChallanTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtHelp.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_Help ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));

                        txtAvailableStockIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_AvailableStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtOrderStatusIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_OrderStatusTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtOrderCODIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_CodOrder ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtCODStatusIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_CodStatus ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtLedgerReportIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_LedgerReport ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtImportStockIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.ImportStock_ImportStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtExportStockIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.ExportStock_ExportStockTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtChallanIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_ChallanTitle ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                        txtHelpIcon.SetTextColor(Item.ExpandTitle == LocalizationResources.Global_Help ? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                    }
                    else
                    {
                        // Collapsed state. The arrow is restored to its normal orientation and the
                        // panel is removed from layout with Gone, so the row shrinks to its
                        // header.
                        imgExpand.RotationX = 0f;
                        imgExpand.SetImageResource(Resource.Drawable.Downvector);
                        lnrExpand.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // Rows other than the dealer row hide the arrow completely, so it takes no
                    // space in the layout.
                    imgExpand.Visibility = ViewStates.Gone;
                }

                // Selection comes from the model flag set by SetSelection. At most one row is
                // highlighted after that method runs.
                if (Item.IsSelected)
                {
                    txtMenuName.SetTextColor(Utils.TopNavBackgroundColor);
                    txtMenuName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    // The indicator line appears only on the selected row. In the other branch it
                    // is made Invisible rather than Gone, so the row keeps the same width whether
                    // or not it is selected.
                    vwLine.Visibility = ViewStates.Visible;
                    imgExpand.SetColorFilter(Utils.TopNavBackgroundColor);
                    txtEditIcon.SetTextColor(Utils.TopNavBackgroundColor);

                }
                else
                {
                    // Unselected rows tint the arrow, title and icon with black_50 and return the
                    // title to the regular face, undoing a highlight left from an earlier bind.
                    imgExpand.SetColorFilter(_context.Resources.GetColor(Resource.Color.black_50));
                    txtMenuName.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                    txtMenuName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                    txtEditIcon.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.black_50)));
                    vwLine.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handles taps on the whole row. The dealer row toggles its panel through ExpandClick and
        /// then reports itself with false. Every other row reports itself to HeaderListClick with
        /// true.
        /// </summary>
        void rltParent_Click(object sender, EventArgs e)
        {
            try
            {
                // Row index comes from the Tag that OnBindViewHolder refreshed on the latest bind,
                // not from a position captured when the handler was attached.
                int id = (int)(sender as View).Tag;
                if (Item.Title == LocalizationResources.Dashboard_DealerTitle)
                {
                    // The toggle reads the model's IsExpand, so it starts from what BindData last
                    // painted. ExpandClick receives the opposite value, for example false when the
                    // panel is currently open.
                    if (Item.IsExpand)
                    {
                        IsExpand = false;
                        (_context as MainActivity).ExpandClick(id, false);
                        // The panel is shown or hidden at once here. The arrow's rotation is left
                        // unchanged and is only updated at the next BindData.
                        imgExpand.SetImageResource(Resource.Drawable.Downvector);
                        lnrExpand.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Opening branch. It mirrors the closing one but passes true to
                        // ExpandClick and makes the panel visible immediately.
                        IsExpand = true;
                        (_context as MainActivity).ExpandClick(id, true);
                        imgExpand.SetImageResource(Resource.Drawable.Downvector);
                        lnrExpand.Visibility = ViewStates.Visible;
                    }
                    (_context as MainActivity).HeaderListClick(Item.Title, id, false);
                }
                else
                {
                    (_context as MainActivity).HeaderListClick(Item.Title, id, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a context that is not a MainActivity or a missing Tag, is
                // logged, and the tap has no further effect.
                ex.LogException();
            }
        }
    }
}
