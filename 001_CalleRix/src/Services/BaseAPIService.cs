/*
 * Base class for services that call a JSON web API over one lazily created HttpClient that is
 * shared by every request method. GET, POST, PUT and DELETE helpers add Configuration.BaseUrl to
 * the given path and send a bearer header when Settings.AuthToken is set. On 200 OK they
 * deserialize the body into T. A 401 calls the session-expire service, and exceptions are logged.
 * In each of these non-OK cases the caller gets default(T), or an empty string from
 * GetStringAsync. GetWatherAsync instead calls an absolute address with no Authorization header.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;
using CalleRix.Utilities.Interfaces;

namespace CalleRix.Services
{
    public abstract class BaseAPIService : IDisposable
    {
        /// <summary>
        /// Backing field, built on the first read of Client or replaced through the setter. Default
        /// headers changed by one call are still there for the next call, because every method uses
        /// this same instance.
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// Resolved from the ServiceLocator on each access rather than stored.
        /// </summary>
        public IServiceSessionExpire ServiceSessionExpire => ServiceLocator.Instance.Get<IServiceSessionExpire>();

        public HttpClient Client
        {
            get
            {
                // A client assigned through the setter skips this setup, so it gets neither
                // decompression nor the JSON Accept header.
                if (client == null)
                {
                    var handler = new HttpClientHandler
                    {
                        AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
                    };

                    client = new HttpClient(handler);
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                }

                return client;
            }

            set
            {
                client = value;
            }
        }

		public void Dispose(){}

        /// <summary>
        /// Any status other than 200 gives default(T), which is null for reference types. For
        /// example, a 201 Created fails the OK test and returns default even though
        /// IsSuccessStatusCode is true.
        /// </summary>
        public async Task<T> GetAsync<T>(string uri)
		{
			try
			{
                // When the token is blank the headers are left as they are, so an Authorization
                // header from an earlier call is sent again.
                if (!string.IsNullOrWhiteSpace(Settings.AuthToken))
                {
                    // Clear runs before Add because Add on an existing Authorization header would
                    // add a second value. Clear also drops every other default header, including
                    // the Accept header set in the getter.
                    Client.DefaultRequestHeaders.Clear();
                    Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Settings.AuthToken}");
                }

                // The two strings are joined directly with no separator, so the base and the path
                // must supply the slash between them.
                var responseMessage = await Client.GetAsync(Configuration.BaseUrl + uri);

				if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
				{
					return (await responseMessage.Content.ReadAsStringAsync()).Deserialize<T>();
				}
				else if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
                    // Only 401 triggers session expiry. Other failures, such as 403 or 500, fall
                    // through to the default return.
                    ServiceSessionExpire.SessionExpire();
				}
			}
			catch (Exception ex)
			{
				// Network, timeout and deserialization errors are logged and swallowed, so callers
				// cannot tell a failure from an empty result.
				ex.LogException();
			}

			return default(T);
		}

        /// <summary>
        /// Like GetAsync, but returns the raw body, and string.Empty instead of null on failure.
        /// </summary>
        public async Task<string> GetStringAsync(string uri)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Settings.AuthToken))
                {
                    Client.DefaultRequestHeaders.Clear();
                    Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Settings.AuthToken}");
                }

                var responseMessage = await Client.GetAsync(Configuration.BaseUrl + uri);

                if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
                {
                    return await responseMessage.Content.ReadAsStringAsync();
                }
                else if(responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ServiceSessionExpire.SessionExpire();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return string.Empty;
        }

        public async Task<T> GetWatherAsync<T>(string uri)
		{
			try
			{
                // Removing the header keeps the stored token from reaching this host. The removal
                // lasts, so a later call sends a token only if Settings.AuthToken is non-blank at
                // that point.
                Client.DefaultRequestHeaders.Remove("Authorization");
                // The uri is used as given, without Configuration.BaseUrl, so it must be absolute.
                var responseMessage = await Client.GetAsync(uri);

				if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
				{
					return (await responseMessage.Content.ReadAsStringAsync()).Deserialize<T>();
				}
                else if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ServiceSessionExpire.SessionExpire();
                }
			}
			catch (Exception ex)
			{
				ex.LogException();
			}

			return default(T);
		}

        /// <summary>
        /// Payload is sent as an already-serialized JSON string, encoded as UTF-8 with content type
        /// application/json.
        /// </summary>
        public async Task<T> PostAsync<T>(string uri, string Payload)
		{
			try
			{
                if (!string.IsNullOrWhiteSpace(Settings.AuthToken))
                {
                    Client.DefaultRequestHeaders.Clear();
                    Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Settings.AuthToken}");
                }

                // A null Payload makes StringContent throw. The catch below logs this, and the
                // method returns default(T).
                var httpContent = new StringContent(Payload, Encoding.UTF8, "application/json");
				var responseMessage = await Client.PostAsync(Configuration.BaseUrl + uri, httpContent);

				if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
				{
					return (await responseMessage.Content.ReadAsStringAsync()).Deserialize<T>();
				}
                else if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ServiceSessionExpire.SessionExpire();
                }
			}
			catch (Exception ex)
			{
                ex.LogException();
			}

			return default(T);
		}

        /// <summary>
        /// Same flow as PostAsync, but sent with the PUT verb.
        /// </summary>
        public async Task<T> PutAsync<T>(string uri, string Payload)
		{
			try
			{
                if (!string.IsNullOrWhiteSpace(Settings.AuthToken))
                {
                    Client.DefaultRequestHeaders.Clear();
                    Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Settings.AuthToken}");
                }

                var httpContent = new StringContent(Payload, Encoding.UTF8, "application/json");
				var responseMessage = await Client.PutAsync(Configuration.BaseUrl + uri, httpContent);

				if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
				{
					return (await responseMessage.Content.ReadAsStringAsync()).Deserialize<T>();
				}
                else if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ServiceSessionExpire.SessionExpire();
                }
			}
			catch (Exception ex)
			{
                ex.LogException();
			}

			return default(T);
		}

        /// <summary>
        /// A 204 No Content reply fails the OK test, so a successful delete without a body still
        /// returns default(T).
        /// </summary>
        public async Task<T> DeleteAsync<T>(string uri)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Settings.AuthToken))
                {
                    Client.DefaultRequestHeaders.Clear();
                    Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {Settings.AuthToken}");
                }

                var responseMessage = await Client.DeleteAsync(Configuration.BaseUrl + uri);

                if (responseMessage != null && responseMessage.StatusCode == System.Net.HttpStatusCode.OK && responseMessage.IsSuccessStatusCode)
                {
                    return (await responseMessage.Content.ReadAsStringAsync()).Deserialize<T>();
                }
                else if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ServiceSessionExpire.SessionExpire();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return default(T);
        }
    }
}
