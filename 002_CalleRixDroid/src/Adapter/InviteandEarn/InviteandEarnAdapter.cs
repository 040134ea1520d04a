/*
 * Renders an invite-and-earn screen as a RecyclerView. Position 0 is a header showing the
 * invitation code of the first model, and each later position is a chain card for model
 * position-1. Each chain card owns a nested RecyclerView, driven by InviteandEarnListAdapter, that
 * lists that chain's members. Holders receive the hosting activity and fragment so their buttons
 * can call the fragment's _inviteEarnViewModel (CreateChain, GiftRedeem) and start InviteActivity
 * with an "InviteUrl" extra. Each bind decides the visibility of buttons, the gift icon and the
 * member area from the model's member count and flags, with 10 members treated as a full chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.InviteandEarn;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments;
using CalleRix.Droid.Fragments.InviteandEarn;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Services;

namespace CalleRix.Droid.Adapter.InviteandEarn
{
	/// <summary>
	/// Two view types share one data list: type 0 for the header at position 0 and type 1 for chain
	/// cards. The list's first element feeds both the header and the first chain card.
	/// </summary>
	public class InviteandEarnAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View-type ids returned by GetItemViewType and matched in OnCreateViewHolder.
        /// ITEM_CATEGORY (1) also doubles as the one extra row that ItemCount adds for the header.
        /// </summary>
        static int View_Header = 0;
        static int ITEM_CATEGORY = 1;

        Android.App.Activity _context;
        List<InviteEarnModel> _lstInviteEarn;
        InviteandEarnFragment _frag;
        public InviteandEarnAdapter(Android.App.Activity context, List<InviteEarnModel> lstInviteEarn, InviteandEarnFragment frag)
        {
            try
            {
                _context = context;
                _lstInviteEarn = lstInviteEarn;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// One header row plus one row per model, so 3 models give 4 rows: the header, then
        /// positions 1 to 3. An empty list still reports 1 row.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstInviteEarn.Count <= 0)
                {
                    return ITEM_CATEGORY;
                }
                return _lstInviteEarn.Count + ITEM_CATEGORY;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Position 0 binds the header to element 0, and position p binds element p-1, so
                // positions 1..Count map to elements 0..Count-1. That chain index is also written
                // to btnSend.Tag.
                int type = GetItemViewType(position);
                if (type == View_Header)
                {
                    (holder as InviteandEarnHeaderHolder).BindData(_lstInviteEarn[0]);
                }
                else
                {
                    (holder as InviteandEarnChainHolder).btnSend.Tag = position - 1;
                    (holder as InviteandEarnChainHolder).BindData(_lstInviteEarn[position - 1]);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return View_Header;
            }
            else
            {
                return ITEM_CATEGORY;
            }
        }

        /// <summary>
        /// Inflates the layout for the requested view type without attaching it (attachToRoot
        /// false), leaving attachment to RecyclerView. Any view type other than 0 or 1 yields null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                var itemView = LayoutInflater.From(parent.Context)
                                  .Inflate(Resource.Layout.layoutinviteandearnheader, parent, false);
                return new InviteandEarnHeaderHolder(itemView, _context, _frag);
            }
            else if (viewType == ITEM_CATEGORY)
            {
                var itemView = LayoutInflater.From(parent.Context)
                                  .Inflate(Resource.Layout.LayoutInviteandEarnChain, parent, false);
                return new InviteandEarnChainHolder(itemView, _context, _frag);
            }
            return null;
        }

        /// <summary>
        /// Swaps in a new model list and fragment and redraws every row. The list is stored by
        /// reference, so later changes to it appear on the next bind.
        /// </summary>
        public void UpdateItem(List<InviteEarnModel> lstInviteEarn, InviteandEarnFragment frag)
        {
            try
            {
                _lstInviteEarn = lstInviteEarn;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Header row that shows the invitation code. For an eligible full chain it also offers a
    /// button that asks the view model to create a new chain.
    /// </summary>
    public class InviteandEarnHeaderHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        InviteandEarnFragment _frag;
        public TextView txtInvitationCodeTitle { get; set; }

        public TextView txtInvitationCodeValue { get; set; }

        public Button btnInvitationCodeSend { get; set; }

        InviteEarnModel Item;
        /// <summary>
        /// Sets the fixed localized titles, fonts and button background once. The button starts
        /// hidden until BindData decides its visibility.
        /// </summary>
        public InviteandEarnHeaderHolder(View view, Android.App.Activity context, InviteandEarnFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;
                txtInvitationCodeTitle = view.FindViewById<TextView>(Resource.Id.txtInvitationCodeTitle);
                txtInvitationCodeValue = view.FindViewById<TextView>(Resource.Id.txtInvitationCodeValue);
                btnInvitationCodeSend = view.FindViewById<Button>(Resource.Id.btnInvitationCodeSend);

                txtInvitationCodeTitle.Text = LocalizationResources.Invite_InvitationCode;
                btnInvitationCodeSend.Text = LocalizationResources.Invite_CreateChain;

                txtInvitationCodeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtInvitationCodeValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                btnInvitationCodeSend.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                btnInvitationCodeSend.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);

                btnInvitationCodeSend.Visibility = ViewStates.Gone;
                DisplayMetrics displayMetrics = _context.Resources.DisplayMetrics;
                int width = displayMetrics.WidthPixels;
                // Screens narrower than 720 physical pixels get 12sp text and all others get 14sp.
                // The threshold is in raw pixels, not dp.
                if (width < 720)
                {
                    txtInvitationCodeTitle.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                    txtInvitationCodeValue.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                    btnInvitationCodeSend.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
                }
                else
                {
                    txtInvitationCodeTitle.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                    txtInvitationCodeValue.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                    btnInvitationCodeSend.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                }
                // Removing the handler before adding it keeps a single Click subscription even if
                // this code runs again on the same button.
                btnInvitationCodeSend.Click -= BtnInvitationCodeSend_Click;
                btnInvitationCodeSend.Click += BtnInvitationCodeSend_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Asks the view model to create a chain. Its callback passes a string that, when
        /// non-empty, is opened in InviteActivity as the "InviteUrl" extra; a null or empty result
        /// does nothing.
        /// </summary>
        async void BtnInvitationCodeSend_Click(object sender, EventArgs e)
        {
            try
            {
                await _frag._inviteEarnViewModel.CreateChain((obj)=> {
                    if (!string.IsNullOrEmpty(obj))
                    {
                        var intent = new Intent(_context, typeof(InviteActivity));
                        intent.PutExtra("InviteUrl", obj);
                        // ClearTop makes an InviteActivity already in the task come forward with
                        // the activities above it cleared, instead of a second copy being stacked.
                        intent.AddFlags(ActivityFlags.ClearTop);
                        _context.StartActivity(intent);
                        Utils.EnterAnim(_context);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(InviteEarnModel _item)
        {
            try
            {
                Item = _item;
                txtInvitationCodeValue.Text = Item.ChainCode;
                // The displayed code is the text after the last '=' of InvitationUrl, replacing
                // the ChainCode text set just above. For "...?ref=AB12" it shows "AB12". With no
                // '=', LastIndexOf gives -1, the start index becomes 0, and the whole URL is
                // shown.
                string InviteCode = Item.InvitationUrl.Substring(Item.InvitationUrl.LastIndexOf("=") + 1);
                txtInvitationCodeValue.Text = InviteCode;
                // Create-chain is offered only when the model allows it and the chain has exactly
                // 10 members; 9 or 11 members hide the button.
                if (Item.CanCreateChain && Item.Members.Count == 10)
                {
                    btnInvitationCodeSend.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnInvitationCodeSend.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Chain card containing the chain name and a collapsible member table backed by a nested
    /// adapter. It also has an invite button for chains still filling and a gift icon for redeeming
    /// a reward.
    /// </summary>
    public class InviteandEarnChainHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        InviteandEarnFragment _frag;
        public RelativeLayout lnrChain { get; set; }
        public ImageView imgChain { get; set; }
        public TextView txtChain { get; set; }

        public ImageView imgGift { get; set; }
        public TextView txtInvitePeople { get; set; }

        public LinearLayout lnrInviteEarnMain { get; set; }
        public LinearLayout lnrInviteandEarnTitle { get; set; }
        public TextView txtName { get; set; }

        public TextView txtProductStatus { get; set; }

        public TextView txtNoInvite { get; set; }

        /// <summary>
        /// Created on the first bind that has members and reused afterwards. A recycled holder
        /// therefore updates the same nested adapter instead of replacing it.
        /// </summary>
        InviteandEarnListAdapter inviteandEarnListAdapter;

        public RecyclerView recyclerViewInvite { get; set; }

        public TextView txtClickHere { get; set; }

        public TextView txtNoMemberFound { get; set; }

        public Button btnSend { get; set; }


        InviteEarnModel Item;

        /// <summary>
        /// Whether the member area is expanded. BindData sets it from the member count, and
        /// ImgChain_Click flips it.
        /// </summary>
        bool IsSelected;
        public InviteandEarnChainHolder(View view, Android.App.Activity context, InviteandEarnFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;

                lnrChain = view.FindViewById<RelativeLayout>(Resource.Id.lnrChain);
                imgChain = view.FindViewById<ImageView>(Resource.Id.imgChain);
                txtChain = view.FindViewById<TextView>(Resource.Id.txtChain);
                imgGift = view.FindViewById<ImageView>(Resource.Id.imgGift);
                txtInvitePeople = view.FindViewById<TextView>(Resource.Id.txtInvitePeople);
                lnrInviteEarnMain = view.FindViewById<LinearLayout>(Resource.Id.lnrInviteEarnMain);
                lnrInviteandEarnTitle = view.FindViewById<LinearLayout>(Resource.Id.lnrInviteandEarnTitle);


                txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                txtProductStatus = view.FindViewById<TextView>(Resource.Id.txtProductStatus);
                txtNoInvite = view.FindViewById<TextView>(Resource.Id.txtNoInvite);
                txtNoMemberFound = view.FindViewById<TextView>(Resource.Id.txtNoMemberFound);

                recyclerViewInvite = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewInvite);
                recyclerViewInvite.SetLayoutManager(new LinearLayoutManager(_context)); // holding the layout

                btnSend = view.FindViewById<Button>(Resource.Id.btnSend);
                btnSend.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, Configuration.NavigationBackgroundColor, false);
                btnSend.Text = LocalizationResources.Invite_InviteMember;
                btnSend.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                // The gift icon and invite text start hidden; BindData sets their real visibility
                // for each chain.
                imgGift.Visibility = ViewStates.Gone;
                txtInvitePeople.Visibility = ViewStates.Gone;
                txtClickHere = view.FindViewById<TextView>(Resource.Id.txtClickHere);
                lnrInviteEarnMain.Visibility = ViewStates.Visible;

                txtChain.Text = LocalizationResources.Invite_Chain;
                // Strips every ':' from the shared name label before using it as a column heading.
                txtName.Text = LocalizationResources.Global_Name.Replace(":","");
                txtProductStatus.Text = LocalizationResources.Invite_ProductStatus;
                txtNoInvite.Text = LocalizationResources.Invite_NoofInvite;
                txtClickHere.Text = LocalizationResources.Invite_10MemberInvited;
                txtNoMemberFound.Text = LocalizationResources.Global_NoMemberFound;

                txtChain.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtInvitePeople.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtProductStatus.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtNoInvite.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtClickHere.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Italic);
                txtNoMemberFound.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Italic);
                imgGift.Click -= ImgGift_Click;
                imgGift.Click += ImgGift_Click;

                imgChain.Click -= ImgChain_Click;
                imgChain.Click += ImgChain_Click;

                btnSend.Click -= BtnSend_Click;
                btnSend.Click += BtnSend_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Redeems the chain's gift. It first checks for a dealer in the user's village and shows a
        /// no-dealer alert if there is none. Otherwise it sends a GiftRedeem request built from the
        /// chain and the user's stored location. On success it tints the icon gold, then hides it
        /// once the alert is confirmed. A null availability result does nothing.
        /// </summary>
        async void ImgGift_Click(object sender, EventArgs e)
        {
            try
            {
                using (OrderService objService = new OrderService())
                {
                    // The indicator is dismissed right after the availability call and again in
                    // the catch, so a throwing call does not leave it on screen.
                    LoadingIndicator.Instance.Show();
                    var results = await objService.DealerAvailable(Settings.User.VillageId);
                    LoadingIndicator.Instance.Dismiss();
                    if (results != null)
                    {
                        if (results.Result)
                        {
                            GiftRedeemRequestModel request = new GiftRedeemRequestModel();
                            // Convert.ToInt32 throws on a value it cannot convert, and the catch
                            // below then logs it.
                            request.ChainId = Convert.ToInt32(Item.ChainId);
                            request.VillageId = Settings.User.VillageId;
                            request.TalukaId = Settings.User.TalukaId;
                            request.Address = Settings.User.Address;
                            request.ZipCode = Settings.User.Zipcode;
                            request.ChainStatus = Item.ChainStatus;
                            await _frag._inviteEarnViewModel.GiftRedeem(request, (obj) => {
                                if (obj)
                                {
                                    imgGift.SetColorFilter(new Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, Resource.Color.gold)));
                                    // OnClick runs as the alert button's callback, so the gift
                                    // icon disappears only after the user acknowledges the redeem
                                    // message.
                                    _context.ShowAlert(LocalizationResources.Invite_RedeemRequest, LocalizationResources.Ok, null, () => {
                                        OnClick();
                                    });
                                }

                            });
                        }
                        else
                        {
                            _context.ShowAlert(LocalizationResources.Global_NoDealerInThisRegion, "Ok", "", null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        void OnClick()
        {
            try
            {
                imgGift.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Opens InviteActivity with the invitation URL of the chain most recently bound to this
        /// holder, using the same ClearTop flag and enter animation as the header.
        /// </summary>
        void BtnSend_Click(object sender, EventArgs e)
        {
            try
            {
                int Index = (int)(sender as Button).Tag;
                var intent = new Intent(_context, typeof(InviteActivity));
                intent.PutExtra("InviteUrl", Item.InvitationUrl);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rebinds every state-dependent view from the model, because a recycled holder may still
        /// show a previous chain's layout.
        /// </summary>
        public void BindData(InviteEarnModel _item)
        {
            try
            {
                Item = _item;

                txtChain.Text = Item.ChainName;

                // With members, shows the table and feeds the nested adapter. With none, hides the
                // table but keeps the title row and shows the no-member text.
                if (Item.Members.Count > 0)
                {
                    recyclerViewInvite.Visibility = ViewStates.Visible;
                    lnrInviteandEarnTitle.Visibility = ViewStates.Visible;
                    txtNoMemberFound.Visibility = ViewStates.Gone;

                    if (inviteandEarnListAdapter == null)
                    {

                        inviteandEarnListAdapter = new InviteandEarnListAdapter(_context, Item.Members);
                        recyclerViewInvite.SetAdapter(inviteandEarnListAdapter);
                    }
                    else
                    {
                        inviteandEarnListAdapter.UpdateItem(Item.Members);
                    }
                }
                else
                {
                    recyclerViewInvite.Visibility = ViewStates.Gone;
                    lnrInviteandEarnTitle.Visibility = ViewStates.Visible;
                    txtNoMemberFound.Visibility = ViewStates.Visible;
                }
                

                imgGift.Visibility = Item.Members.Where(x => x.ProductStatus.Equals("Done")).ToList().Count == 10 ? ViewStates.Visible : ViewStates.Gone;

                // The gift icon is shown when either a primary or a secondary redeem request is
                // allowed, and hidden otherwise.
                if (Item.CanMakePrimaryRequest || Item.CanMakeSecondaryRequest)
                {
                    imgGift.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgGift.Visibility = ViewStates.Gone;
                }

                // Exactly 10 members marks a full chain: the member area collapses, the invite
                // controls hide and the arrow points right, ready for ImgChain_Click to expand it.
                // Any other count keeps the card expanded, with the invite button and the
                // remaining-member text.
                if (Item.Members.Count == 10)
                {
                    lnrInviteEarnMain.Visibility = ViewStates.Gone;
                    txtInvitePeople.Visibility = ViewStates.Gone;
                    btnSend.Visibility = ViewStates.Gone;
                    imgChain.SetImageResource(Resource.Drawable.ic_Arrow_Right);
                    lnrInviteEarnMain.Visibility = ViewStates.Gone;
                    IsSelected = false;
                }
                else
                {
                    lnrInviteEarnMain.Visibility = ViewStates.Visible;
                    txtInvitePeople.Visibility = ViewStates.Visible;
                    btnSend.Visibility = ViewStates.Visible;
                    imgChain.SetImageResource(Resource.Drawable.ic_Down_Arrow);
                    lnrInviteEarnMain.Visibility = ViewStates.Visible;
                    IsSelected = true;
                    // Removes every '-' from RemainMember's text, so the count shows without a
                    // sign: -3 becomes "3".
                    txtInvitePeople.Text = string.Format(LocalizationResources.Invite_InviteMoreMember, Item.RemainMember.ToString().Replace("-",""));
                }
                
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Expanding and collapsing work only for full chains of 10 members. Each tap flips
        /// IsSelected, swaps the arrow and toggles the member area; taps on other chains are
        /// ignored.
        /// </summary>
        void ImgChain_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.Members.Count == 10)
                {
                    if (IsSelected)
                    {
                        imgChain.SetImageResource(Resource.Drawable.ic_Arrow_Right);
                        txtClickHere.Visibility = ViewStates.Gone;
                        lnrInviteEarnMain.Visibility = ViewStates.Gone;
                        IsSelected = false;
                    }
                    else
                    {
                        imgChain.SetImageResource(Resource.Drawable.ic_Down_Arrow);
                        txtClickHere.Visibility = ViewStates.Gone;
                        lnrInviteEarnMain.Visibility = ViewStates.Visible;
                        IsSelected = true;
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Nested adapter listing one chain's members, one row per Member, all using a single layout.
    /// </summary>
    public class InviteandEarnListAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<Member> _lstChainModels;

        public InviteandEarnListAdapter(Android.App.Activity context, List<Member> lstChainModels)
        {
            try
            {
                _context = context;
                _lstChainModels = lstChainModels;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get
            {
                return _lstChainModels.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int type = GetItemViewType(position);
                (holder as InviteandEarnListHolder).BindData(_lstChainModels[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //Setup the View Holders
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
                              .Inflate(Resource.Layout.layoutinviteandearnheaderlist, parent, false);
            return new InviteandEarnListHolder(itemView, _context);
        }

        /// <summary>
        /// Replaces the member list and redraws. InviteandEarnChainHolder calls this when a
        /// recycled card is rebound to another chain.
        /// </summary>
        public void UpdateItem(List<Member> lstChainModels)
        {
            try
            {
                _lstChainModels = lstChainModels;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
