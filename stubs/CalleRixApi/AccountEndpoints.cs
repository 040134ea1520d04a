// Stand-in for the CalleRix server: accounts (register, OTP, sign-in with the OAuth password grant, passwords, profile, devices).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalleRixApi
{
    /// <summary>
    /// Maps the account routes onto the shared Store. Register creates an unverified Farmer, or
    /// refills one that is still unverified, sends an OTP and may place the user in the member
    /// chain whose code they bring. OTPVefiy accepts a matching code younger than ten minutes and
    /// then either marks the user verified or, for a reset, allows a single SetPassword. /token
    /// answers only the password grant for a verified user: it maps a new random token to the user
    /// id and returns the profile fields along with access_token, token_type and expires_in.
    /// Profiles are returned as clones, with the deposit amount zeroed unless the user is a dealer.
    /// </summary>
    public static class AccountEndpoints
    {
        static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(10);

        public static void Map(Api api)
        {
            var s = api.S;

            api.Post("/token", c =>
            {
                var form = c.Http.Request.Form;
                if (form["grant_type"] != "password")
                {
                    return TokenError("unsupported_grant_type", "The grant type is not supported.");
                }
                var user = s.UserByMobile(form["username"]);
                if (user == null || user.Password != form["password"])
                {
                    return TokenError("invalid_grant", "The mobile number or password is incorrect.");
                }
                if (!user.Verified)
                {
                    return TokenError("invalid_grant", "The mobile number is not verified yet.");
                }
                var token = Guid.NewGuid().ToString("N");
                s.Tokens[token] = user.User.UserId;
                var json = JObject.Parse(JsonConvert.SerializeObject(Profile(user), Api.Settings));
                json["access_token"] = token;
                json["token_type"] = "bearer";
                json["expires_in"] = 1209599;
                return Results.Content(json.ToString(Formatting.None), "application/json");
            });

            api.Post("/api/Account/Login", c =>
            {
                var user = s.UserByMobile(c.Q("Mobile"));
                if (user == null || user.Password != c.Q("password"))
                {
                    return Api.Fail("Invalid mobile number or password.");
                }
                if (!user.Verified)
                {
                    s.IssueOtp(user.User.Mobile, "Login");
                    return new ServiceResult<bool> { Result = false, ErrorMessage = "Your mobile number is not verified. An OTP has been sent to it." };
                }
                return Api.Ok(true);
            });

            api.Post("/api/Account/Register", c =>
            {
                var request = c.Json<RegisterRequestModel>() ?? new RegisterRequestModel();
                if (string.IsNullOrWhiteSpace(request.FirstName) || string.IsNullOrWhiteSpace(request.LastName))
                {
                    return Api.Fail("Please enter your first and last name.");
                }
                if (!IsMobile(request.PhoneNumber))
                {
                    return Api.Fail("Please enter a valid 10 digit mobile number.");
                }
                if (string.IsNullOrEmpty(request.Password) || request.Password != request.ConfirmPassword)
                {
                    return Api.Fail("The passwords do not match.");
                }
                if (s.Village(request.VillageId) == null)
                {
                    return Api.Fail("Please select your village.");
                }
                var user = s.UserByMobile(request.PhoneNumber);
                if (user != null && user.Verified)
                {
                    return Api.Fail("This mobile number is already registered. Please log in.");
                }
                if (user == null)
                {
                    user = new UserRecord { User = new User { UserId = s.NextId("User").ToString(), UserRole = "Farmer" }, Verified = false };
                    s.Users.Add(user);
                }
                user.User.FirstName = request.FirstName.Trim();
                user.User.LastName = request.LastName.Trim();
                user.User.Mobile = request.PhoneNumber;
                user.User.Language = request.Language == 0 ? 4 : request.Language;
                user.Password = request.Password;
                s.PlaceUser(user.User, request.VillageId);
                JoinChain(s, user, request.ChainCode);
                s.IssueOtp(request.PhoneNumber, "Register");
                return Api.Ok(true);
            });

            api.Post("/api/Account/SendOTP", c =>
            {
                var mobile = c.Q("Mobile");
                if (s.UserByMobile(mobile) == null)
                {
                    return Api.Fail("This mobile number is not registered.");
                }
                s.IssueOtp(mobile, s.Otps.TryGetValue(mobile, out var pending) ? pending.Purpose : "Login");
                return Api.Ok(true);
            });

            api.Post("/api/Account/OTPVefiy", c =>
            {
                var request = c.Json<OTPVefiyRequestModel>() ?? new OTPVefiyRequestModel();
                var user = s.UserByMobile(request.MobileNumber);
                if (user == null || !s.Otps.TryGetValue(request.MobileNumber, out var otp) || otp.Code != request.OTP?.Trim())
                {
                    return new ServiceResult<bool> { Status = CalleRix.Helpers.StatusType.Failed, Result = false, ErrorMessage = "The OTP is not correct." };
                }
                if (DateTime.UtcNow - otp.Issued > OtpLifetime)
                {
                    return new ServiceResult<bool> { Status = CalleRix.Helpers.StatusType.Failed, Result = false, ErrorMessage = "The OTP has expired. Please ask for a new one." };
                }
                s.Otps.Remove(request.MobileNumber);
                if (otp.Purpose == "ResetPassword" || request.OTPType == "ResetPassword")
                {
                    s.ResetAllowed.Add(request.MobileNumber);
                }
                else
                {
                    user.Verified = true;
                }
                return Api.Ok(true);
            });

            api.Post("/api/Account/ForgotPassword", c =>
            {
                var request = c.Json<ForgotPasswordRequestModel>() ?? new ForgotPasswordRequestModel();
                if (s.UserByMobile(request.PhoneNumber) == null)
                {
                    return Api.Fail("This mobile number is not registered.");
                }
                s.IssueOtp(request.PhoneNumber, "ResetPassword");
                return Api.Ok("An OTP has been sent to your mobile number.");
            });

            api.Post("/api/Account/SetPassword", c =>
            {
                var request = c.Json<SetPasswordRequestModel>() ?? new SetPasswordRequestModel();
                var user = s.UserByMobile(request.PhoneNumber);
                if (user == null || !s.ResetAllowed.Contains(request.PhoneNumber))
                {
                    return Api.Fail("Please verify the OTP sent to your mobile number first.");
                }
                if (string.IsNullOrEmpty(request.NewPassword) || request.NewPassword != request.ConfirmPassword)
                {
                    return Api.Fail("The passwords do not match.");
                }
                s.ResetAllowed.Remove(request.PhoneNumber);
                user.Password = request.NewPassword;
                user.Verified = true;
                return Api.Ok("Your password has been reset.");
            });

            api.Post("/api/Account/ChangePassword", c =>
            {
                var request = c.Json<ChangePasswordRequestModel>() ?? new ChangePasswordRequestModel();
                if (c.User.Password != request.OldPassword)
                {
                    return Api.Fail("The old password is not correct.");
                }
                if (string.IsNullOrEmpty(request.NewPassword) || request.NewPassword != request.ConfirmPassword)
                {
                    return Api.Fail("The new passwords do not match.");
                }
                c.User.Password = request.NewPassword;
                return Api.Ok("Your password has been changed.");
            });

            api.Get("/api/Account/GetLangauge", c => Api.Page(c, s.Languages, null, null, x => x));

            api.Get("/api/Account/GetProfile", c => Api.Ok(Profile(c.User)));

            api.Put("/api/Account/Profile", c =>
            {
                var request = c.Json<ProfileRequestModel>() ?? new ProfileRequestModel();
                if (string.IsNullOrWhiteSpace(request.FirstName) || string.IsNullOrWhiteSpace(request.LastName))
                {
                    return Api.Fail("Please enter your first and last name.");
                }
                var user = c.User.User;
                user.FirstName = request.FirstName.Trim();
                user.LastName = request.LastName.Trim();
                user.Address = request.Address;
                user.Zipcode = request.ZipCode;
                user.Email = request.Email;
                user.ProfileImage = request.ProfileImage;
                user.Language = request.Language == 0 ? user.Language : request.Language;
                if (s.Village(request.VillageId) != null)
                {
                    s.PlaceUser(user, request.VillageId);
                }
                return Api.Ok(true);
            });

            api.Post("/api/Account/RegDevice", c =>
            {
                var request = c.Json<RegDeviceModel>() ?? new RegDeviceModel();
                if (string.IsNullOrWhiteSpace(request.DeviceToken))
                {
                    return Api.Fail("The device token is missing.");
                }
                c.User.Devices.RemoveAll(x => x.DeviceToken == request.DeviceToken);
                request.UserId = c.UserId;
                request.RegDeviceId = c.User.Devices.Count + 1;
                c.User.Devices.Add(request);
                return Api.Ok("The device is registered.");
            });

            api.Delete("/api/Account/RegDevice", c =>
            {
                if (c.Q("UId") != c.UserId)
                {
                    return Api.Fail("You can only remove your own devices.");
                }
                c.User.Devices.Clear();
                return Api.Ok(true);
            });
        }

        public static bool IsMobile(string text) => text != null && Regex.IsMatch(text, "^[0-9]{10}$");

        static IResult TokenError(string error, string description)
        {
            return Results.Content(new JObject { ["error"] = error, ["error_description"] = description }.ToString(Formatting.None), "application/json", null, 400);
        }

        static User Profile(UserRecord user)
        {
            var profile = Store.Clone(user.User);
            profile.DepositAmount = user.IsDealer ? user.User.DepositAmount : 0;
            return profile;
        }

        /// <summary>
        /// A new user who came through an invitation joins the inviter's chain.
        /// </summary>
        static void JoinChain(Store s, UserRecord user, string chainCode)
        {
            var chain = s.Chains.FirstOrDefault(x => x.ChainCode == chainCode);
            if (chain == null)
            {
                return;
            }
            var member = chain.Members.FirstOrDefault(x => x.Mobile == user.User.Mobile);
            if (member == null && chain.Members.Count < 10)
            {
                member = new MemberRecord { MemberChainId = s.NextId("Member"), Mobile = user.User.Mobile, ProductStatus = "Pending" };
                chain.Members.Add(member);
            }
            if (member != null)
            {
                member.Name = user.Name;
                chain.Modified = DateTime.UtcNow;
            }
        }
    }
}
