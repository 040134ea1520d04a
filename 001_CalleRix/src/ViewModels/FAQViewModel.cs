/*
 * Backs an FAQ screen with two views of the local FAQModel store. Items holds only answered
 * questions and is loaded once, while MyQuestionItems holds questions created by the current user
 * and is reloaded on every read. LoadAPIAsync syncs FAQs through FAQService, records the returned
 * count in LoadMorePreviousCnt and refreshes Items. PostComment submits a question and reports
 * success as a bool, and UploadProfileImage sends a file through UploadVideoService and returns
 * its URL; both show a loading indicator around the network call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class FAQViewModel : BaseViewModel
    {
        public List<FAQModel> _items { get; set; }
        public List<FAQModel> Items
        {
            get
            {
                // Lazy load: after the first load, the store only reaches Items again when
                // LoadAPIAsync calls GetFAQData directly.
                if(_items == null)
                {
                    GetFAQData();
                }
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public List<FAQModel> _myQuestionitems { get; set; }

        public List<FAQModel> MyQuestionItems
        {
            get
            {
                GetMyFAQQuestionData();
                return _myQuestionitems;
            }

            set
            {
                _myQuestionitems = value;
            }
        }


        void GetMyFAQQuestionData()
        {
            try
            {
                // Keeps entries whose CreatedBy equals the current user's id from Settings.User.
                _myQuestionitems = DataManager<FAQModel>.Instance.GetAll().Where(x => x.CreatedBy.Equals(Settings.User.UserId)).ToList();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public void GetFAQData()
        {
            try
            {
                // Entries with a null or empty Answer are left out, so unanswered questions never
                // appear in Items.
                _items = DataManager<FAQModel>.Instance.GetAll().Where(x => !string.IsNullOrEmpty(x.Answer)).ToList();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType, bool IsFAQ = false)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                FAQService service = new FAQService();
                var result = await service.GetData(apiGetType, IsFAQ);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Records how many records this call returned, e.g. 10 for a page of ten,
                        // before the local list is reloaded.
                        LoadMorePreviousCnt = result.Result.Count;
                        GetFAQData();                      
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


        public async Task<bool> PostComment(string Question, bool IsAudio = false)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return false;

                var service = new FAQService();
                LoadingIndicator.Show();
                var result = await service.PostComment(Question, IsAudio);

                // Dismissed before the result is checked, so the indicator is already closed when
                // any alert appears.
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {                        
                        return true;
                    }
                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                // If the await throws, the normal Dismiss call above is skipped, so the indicator
                // is closed here instead.
                LoadingIndicator.Dismiss();
                e.LogException();
            }
            // Reached when offline, on a failed status, on a null result or after an exception;
            // only a Success status returns true.
            return false;
        }

        public async Task<UploadMediaModel> UploadProfileImage(MediaRequestModel model)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return null;

                LoadingIndicator.Show();
                UploadVideoService uploadVideoService = new UploadVideoService();
                // Only DirToSave and FileEx from the request model are passed to the upload.
                var result = await uploadVideoService.SaveOrUpdateVideoData(model.DirToSave, model.FileEx);
                LoadingIndicator.Dismiss();
                if(result!=null)
                {
                    // Wraps just the returned FileUrl in a new UploadMediaModel; its other fields
                    // stay at their defaults.
                    return new UploadMediaModel() { FileUrl = result.FileUrl };
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
                
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
            return null;
        }
    }
}
