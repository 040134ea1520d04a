/*
 * Manages member chains for an invite-and-earn screen. Items reloads InviteEarnModel records from
 * the local store on every read, and LoadAPIAsync syncs them through MemberChainService and
 * records the returned count. CreateChain names a new chain from the current list and hands its
 * invitation URL to a callback, while InviteMember and GiftRedeem send a request and call back
 * with true. Callbacks fire only on a Success status, failures show the server error or a generic
 * alert, and when offline every method returns silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class InviteEarnViewModel : BaseViewModel
    {
        public List<InviteEarnModel> _items { get; set; }

        /// <summary>
        /// Each read repeats the store query, so code that reads Items several times in one
        /// expression, as CreateChain does, queries the store each time.
        /// </summary>
        public List<InviteEarnModel> Items
        {
            get
            {
                GetInviteCodeData();
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public void GetInviteCodeData()
        {
            try
            {
                _items = DataManager<InviteEarnModel>.Instance.GetAll().ToList();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                MemberChainService service = new MemberChainService();
                var result = await service.GetData(apiGetType);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Stores how many records this call returned in LoadMorePreviousCnt before
                        // the local list is reloaded.
                        LoadMorePreviousCnt = result.Result.Count;
                        GetInviteCodeData();                       
                    }
                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }


        public async Task CreateChain(Action<string> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                MemberChainService service = new MemberChainService();
                // The suffix depends on whether the first stored item has a ChainId: with 3 items
                // and a null ChainId on the first the name is "Chain3"; with a ChainId set it is
                // "Chain4". Items is read twice here, each a fresh store query.
                var result = await service.CreateChain($"Chain{(Items[0].ChainId==null?Items.Count:Items.Count+1)}");

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Only the InvitationUrl of the created chain reaches the caller.
                        callback.Invoke(result.Result.InvitationUrl);
                    }
                        
                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }

        public async Task InviteMember(int chainId,string mobilenumber,Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                MemberChainService service = new MemberChainService();
                // chainId and mobilenumber are passed through unchanged, with no local check of
                // the number in this method.
                var result = await service.InviteMember(chainId, mobilenumber);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {                        
                        // The callback is never invoked with false; on failure the caller gets an
                        // alert instead.
                        callback.Invoke(true);
                    }

                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }


        public async Task GiftRedeem(GiftRedeemRequestModel giftRedeemRequest, Action<bool> callback)
        {
            try
            {
                // The inner handler dismisses the loading indicator and logs; the outer one only
                // logs an exception thrown from within that handler.
                try
                {
                    if (!ConnectivityHelper.IsNetworkAvailable())
                        return;

                    MemberChainService service = new MemberChainService();
                    var result = await service.GiftRedeem(giftRedeemRequest);

                    if (result != null)
                    {
                        if (result.Status.Equals(StatusType.Success))
                        {
                            // Same contract as InviteMember: true only on Success, otherwise an
                            // alert and no callback.
                            callback.Invoke(true);
                        }

                        else
                            NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                    else
                        NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
                catch (Exception e)
                {
                    LoadingIndicator.Dismiss();
                    e.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
