/*
 * Supplies one challan and its content rows from the local DataManager store, and uploads a picked
 * file to get back its URL. Item and ChallanProductContentItem query the store again on every
 * read, so they always show what is stored at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class ChallanDetailsViewModel : BaseViewModel
    {
        public ChallanModel _item { get; set; }

        public ChallanModel Item
        {
            get
            {
                // Picks the challan whose GenerateChallanId equals RefId; _item becomes null when
                // none matches.
                GetChallanDetails();
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        public List<ChallanContent> _challanProductContentItem { get; set; }

        public List<ChallanContent> ChallanProductContentItem
        {
            get
            {
                // Returns every stored ChallanContent row; the query does not limit them to the
                // current challan.
                GetChallanProductInfo();
                return _challanProductContentItem;
            }
            set
            {
                _challanProductContentItem = value;
            }
        }

        public void GetChallanDetails()
        {
            try
            {
                _item = DataManager<ChallanModel>.Instance.GetAll().FirstOrDefault(x => x.GenerateChallanId == RefId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetChallanProductInfo()
        {
            try
            {
                _challanProductContentItem = DataManager<ChallanContent>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task<UploadMediaModel> UploadProfileImage(MediaRequestModel model)
        {
            try
            {
                // Sends the file at DirToSave with its FileEx to UploadVideoService and wraps only
                // the returned FileUrl. Returns null when offline, on a null response (after an
                // alert) or on an exception, so callers must check for null.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return null;
                }
                LoadingIndicator.Show();
                UploadVideoService srv = new UploadVideoService();

                var result = await srv.SaveOrUpdateVideoData(model.DirToSave, model.FileEx);
                // Closed before the result check, so the indicator goes away whether or not a
                // result came back.
                LoadingIndicator.Dismiss();
                if (result != null)
                {

                    var ImageModel = new UploadMediaModel()
                    {
                        FileUrl = result.FileUrl
                    };
                    return ImageModel;

                }
                else { NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok, ""); }

            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

            return null;

        }
    }
}
