/*
 * Wraps the account endpoints of the remote API and keeps the signed-in user in Settings. Most
 * methods send a serialized request model through BaseService helpers. They turn any thrown
 * exception into a Failed ServiceResult carrying the exception message, so callers check Status
 * instead of catching. Login is the hub: PrimaryLogin and VerifyOTP call it after the server
 * reports success. It posts an OAuth password grant, stores the returned user and token, resolves
 * the preferred language, reloads the profile and pushes it back through Profile, which fetches it
 * again. Settings.User is the shared state that later calls such as DeleteRegisterDevice read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json.Linq;

namespace CalleRix.Services
{
    /// <summary>
    /// The User type argument binds the base helpers to the user model, and ServiceName is the
    /// route prefix that ChangePassword and SetPassword build their paths from.
    /// </summary>
    public class AccountService : BaseService<User>
    {
        public override string ServiceName => "api/Account";

        /// <summary>
        /// Checks the credentials against the Login endpoint first, and runs the token login only
        /// when that check returns Success with Result true and the password is non-empty. The
        /// token login's own ServiceResult is discarded, so the returned value reflects only the
        /// first check.
        /// </summary>
        public async Task<ServiceResult<bool>> PrimaryLogin(string mobilenumber, string password)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                // Escaping keeps reserved characters from breaking the query; for example a
                // password "a&b" is sent as "a%26b" instead of ending the parameter at "&".
                objUserModel = await SaveOrUpdateAsync<bool>(string.Empty, $"/Login?Mobile={Uri.EscapeDataString(mobilenumber)}&password={Uri.EscapeDataString(password)}");
                if (objUserModel != null && objUserModel.Status == StatusType.Success && objUserModel.Result && !password.IsEmpty())
                {
                    await Login(mobilenumber, password);
                }
            }
            catch (Exception ex)
            {
                objUserModel =
                    new ServiceResult<bool>
                    {
                        Status = StatusType.Failed,
                        ErrorMessage = ex?.Message
                    };
            }

            return objUserModel;
        }

        /// <summary>
        /// Starts as Failed with a generic localized message, so an exception, which is only
        /// logged, still hands the caller a failure to show. The value passed as email is sent as
        /// the grant's username, and PrimaryLogin and VerifyOTP pass a mobile number here.
        /// </summary>
        public async Task<ServiceResult<User>> Login(string email, string password)
        {
            var response = new ServiceResult<User>();
            response.Status = StatusType.Failed;
            response.ErrorMessage = LocalizeStrings.LocalizationResources.SomethingWentWrong;
            try
            {
                using (var client = new HttpClient())
                {
                    var loginData = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("grant_type","password"),
                            new KeyValuePair<string, string>("username", email),
                            new KeyValuePair<string, string>("password", password)
                    };

                    var form = new FormUrlEncodedContent(loginData);

                    // The token URL is BaseUrl with "token" appended directly, so BaseUrl must end
                    // in "/" for the path to resolve to ".../token".
                    var tokenServiceResponse = await client.PostAsync($"{Configuration.BaseUrl}token", form);
                    var tokenServiceResult = await tokenServiceResponse.Content.ReadAsStringAsync();

                    // Only 200 OK counts as success; any other status is treated as a JSON error
                    // body.
                    if (tokenServiceResponse.StatusCode == HttpStatusCode.OK)
                    {
                        response.Status = StatusType.Success;
                        response.ErrorMessage = null;
                        var objUsers = Utilities.Extensions.JsonExtension.Deserialize<User>(tokenServiceResult);
                        response.Result = objUsers;
                        // Settings is filled before the language and profile steps because those
                        // steps read Settings.User.
                        Settings.User = objUsers;
                        Settings.AuthToken = objUsers.AccessToken;
                        Settings.IsLogin = true;

                        // Uses the cached language list when it has entries, otherwise fetches it
                        // first and repeats the same lookup. If no language matches the user's
                        // Language id, SelectedLanguage is left unchanged.
                        if (DataManager<LanguageModel>.Instance.GetAll().Count > 0)
                        {
                            var language = DataManager<LanguageModel>.Instance.GetAll().Where(x => x.LanguageId.Equals(objUsers.Language)).FirstOrDefault();
                            if (language != null)
                            {
                                Settings.SelectedLanguage = language.Name.ToLower();
                            }
                        }
                        else
                        {
                            await GetLanguageList();
                            var language = DataManager<LanguageModel>.Instance.GetAll().Where(x => x.LanguageId.Equals(objUsers.Language)).FirstOrDefault();
                            if (language != null)
                            {
                                Settings.SelectedLanguage = language.Name.ToLower();
                            }
                        }
                        // Refreshes Settings.User from the server, copies it into a profile
                        // request with the current SelectedLangaugeId, and sends it back so the
                        // server stores the language chosen on this device.
                        await GetProfileData();
                        var request = new ProfileRequestModel
                        {
                            FirstName = Settings.User.FirstName,
                            LastName = Settings.User.LastName,
                            Address = Settings.User.Address,
                            StateId = Settings.User.StateId,
                            DistrictId = Settings.User.DistrictId,
                            TalukaId = Settings.User.TalukaId,
                            VillageId = Settings.User.VillageId,
                            ZipCode = Settings.User.Zipcode,
                            CountryId = Settings.User.CountryId,
                            Email = Settings.User.Email,
                            ProfileImage = Settings.User.ProfileImage,
                            Language = Settings.SelectedLangaugeId
                        };
                        await Profile(request);
                    }
                    else
                    {
                        response.Result = null;
                        response.Status = StatusType.Failed;
                        // Reads the "error_description" field of the error body. If the body isn't
                        // JSON or lacks that field, the resulting exception is caught below, and
                        // the caller gets Failed with the generic message set at the start.
                        var error = JObject.Parse(tokenServiceResult);
                        response.ErrorMessage = error.SelectToken("error_description").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown, so the response keeps whatever state it had when
                // the throw happened. If a language or profile step fails after the Success
                // assignment, the caller still sees Success with the user.
                ex.LogException();
            }
            return response;
        }


        /// <summary>
        /// Posts the serialized registration model to the Register action.
        /// </summary>
        public async Task<ServiceResult<bool>> Register(RegisterRequestModel request)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                objUserModel = await SaveOrUpdateAsync<bool>(request.Serialize(), "Register");
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }

        /// <summary>
        /// After a successful verification with a non-empty password, signs in with the request's
        /// mobile number. An empty password verifies the OTP without logging in.
        /// </summary>
        public async Task<ServiceResult<bool>> VerifyOTP(OTPVefiyRequestModel request, string password)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                objUserModel = await SaveOrUpdateAsync<bool>(request.Serialize(), "OTPVefiy");
                if (objUserModel != null && objUserModel.Status == StatusType.Success && objUserModel.Result && !password.IsEmpty())
                {
                    await Login(request.MobileNumber, password);
                }
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }


        /// <summary>
        /// Sends the mobile number as a query parameter with an empty body.
        /// </summary>
        public async Task<ServiceResult<bool>> SendOTP(string mobilenumber)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                objUserModel = await SaveOrUpdateAsync<bool>(string.Empty, $"/SendOTP?Mobile={mobilenumber}");
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }

        /// <summary>
        /// The server's string result is passed through unchanged on success.
        /// </summary>
        public async Task<ServiceResult<string>> ForgotPassword(ForgotPasswordRequestModel request)
        {
            ServiceResult<string> objResult;
            try
            {
                objResult = await SaveOrUpdateAsync<string>(request.Serialize(), "ForgotPassword");
            }
            catch (Exception ex)
            {
                objResult = new ServiceResult<string> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objResult;
        }

        /// <summary>
        /// Unlike the SaveOrUpdateAsync calls, this builds the full route from ServiceName and
        /// expects the response body itself to deserialize as a ServiceResult&lt;string&gt;.
        /// </summary>
        public async Task<ServiceResult<string>> ChangePassword(ChangePasswordRequestModel model)
        {
            ServiceResult<string> objResult;
            try
            {
                objResult = await PostAsync<ServiceResult<string>>($"{ServiceName}/ChangePassword", model.Serialize());
            }
            catch (Exception ex)
            {
                objResult = new ServiceResult<string> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objResult;
        }


        /// <summary>
        /// Same pattern as ChangePassword, posting to the SetPassword action.
        /// SetNewPasswordViewModel shows the returned Result to the user.
        /// </summary>
        public async Task<ServiceResult<string>> SetPassword(SetPasswordRequestModel setpassword)
        {
            ServiceResult<string> result;
            try
            {
                result = await PostAsync<ServiceResult<string>>($"{ServiceName}/SetPassword", setpassword.Serialize());
            }
            catch (Exception ex)
            {
                result = new ServiceResult<string> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return result;
        }

        public async Task<ServiceResult<List<LanguageModel>>> GetLanguageList()
        {
            ServiceResult<List<LanguageModel>> response;
            try
            {
                // Requests the first page of at most 30 languages; the interpolated constants
                // produce "/GetLangauge?offset=0&limit=30".
                string requestURL = $"/GetLangauge?offset={0}&limit={30}";
                // Login reads DataManager<LanguageModel> right after calling this method, so it
                // depends on this call filling that store.
                response = await GetAsync<LanguageModel>(APIGetType.FirstTime, requestURL, true);
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<LanguageModel>> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }


        public async Task<ServiceResult<bool>> Profile(ProfileRequestModel request)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                // Set before the request, so the local language choice stays even if the PUT
                // fails.
                Settings.User.Language = request.Language; // To store preferential language in settings
                // The hard-coded route equals ServiceName followed by "/Profile".
                objUserModel = await PutAsync<ServiceResult<bool>>($"api/Account/Profile", request.Serialize());
                // On success, the profile is fetched again so Settings.User matches the server. A
                // login therefore fetches the profile twice: once directly and once through this
                // call.
                if (objUserModel != null && objUserModel.Status == StatusType.Success && objUserModel.Result == true)
                {
                    await GetProfileData();
                }
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }

        /// <summary>
        /// Settings.User is overwritten only when the fetch succeeds with a non-null user, so a
        /// failed fetch keeps the previous user.
        /// </summary>
        public async Task<ServiceResult<User>> GetProfileData()
        {
            ServiceResult<User> response;
            try
            {
                response = await GetAsync<ServiceResult<User>>($"/api/Account/GetProfile");
                if (response.Status == StatusType.Success && response.Result != null)
                {
                    Settings.User = response.Result;
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<User> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return response;
        }

        /// <summary>
        /// Posts the serialized device model to the RegDevice action and returns the server's
        /// string result.
        /// </summary>
        public async Task<ServiceResult<string>> RegisterDevice(RegDeviceModel request)
        {
            ServiceResult<string> objUserModel;
            try
            {
                objUserModel = await SaveOrUpdateAsync<string>(request.Serialize(), "RegDevice");
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<string> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }

        public async Task<ServiceResult<bool>> DeleteRegisterDevice()
        {
            ServiceResult<bool> objUserModel;
            try
            {
                // Reads Settings.User.UserId, so it needs a prior login. A null user throws here,
                // and the catch below turns that into a Failed result.
                objUserModel = await DeleteAsync<bool>($"RegDevice?UId={Settings.User.UserId}");
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool> { Status = StatusType.Failed, ErrorMessage = ex?.Message };
            }
            return objUserModel;
        }

    }
}
