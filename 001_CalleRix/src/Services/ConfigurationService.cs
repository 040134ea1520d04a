/*
 * Fetches lookup lists and weather data for the app and hands each back as a ServiceResult. The
 * list methods each build one path-and-paging query and pass it to the inherited GetAsync with
 * APIGetType.FirstTime, turning any exception into a Failed result that carries the exception
 * message. The weather path runs in two steps: GetWeatherLocation looks up a location for the
 * stored latitude and longitude, then awaits GetWeather with that location's Key to fetch a
 * forecast. Each step clears its local table and stores the one new record.
 */
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleRix.Services
{
	public class ConfigurationService : BaseService<CityModel>
	{
		public override string ServiceName => "Configuration";

		public async Task<ServiceResult<List<StateModel>>> GetStateList()
		{
			try
			{
				// Path and paging go into one string, giving "/State?offset=0&limit=500", so only
				// the first 500 rows are requested and no later page is fetched here.
				string query = string.Format("/{0}?offset={1}&limit={2}", "State", 0, 500);

				var dropDowns = await GetAsync<StateModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				// Any exception, including one from the network call, becomes a Failed result with
				// the exception message, so callers check Status rather than catching.
				return new ServiceResult<List<StateModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<CountryModel>>> GetCountryList()
		{
			try
			{
				string query = string.Format("/{0}?offset={1}&limit={2}", "Country", 0, 500);

				var dropDowns = await GetAsync<CountryModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<CountryModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<DistrictModel>>> GetDistrictList(int stateId)
		{
			try
			{
				// The parent id filters the list; for stateId 7 the query is
				// "/District?offset=0&limit=500&StateId=7".
				string query = string.Format("/{0}?offset={1}&limit={2}&StateId={3}", "District", 0, 500, stateId);

				var dropDowns = await GetAsync<DistrictModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<DistrictModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<TalukaModel>>> GetTalukaList(int districtId)
		{
			try
			{
				string query = string.Format("/{0}?offset={1}&limit={2}&DistrictId={3}", "Taluka", 0, 500, districtId);

				var dropDowns = await GetAsync<TalukaModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<TalukaModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<VillageModel>>> GetVillageList(int talukaId)
		{
			try
			{
				// Villages use a limit of 5000 where the other lists use 500.
				string query = string.Format("/{0}?offset={1}&limit={2}&TalukaId={3}", "Village", 0, 5000, talukaId);

				var dropDowns = await GetAsync<VillageModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<VillageModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<OrderReturnTypeModel>>> GetOrderReturnType()
		{
			try
			{
				// No offset or limit is sent here, so paging is left to the server.
				string query = string.Format("/{0}", "OrderReturnType");

				var dropDowns = await GetAsync<OrderReturnTypeModel>(APIGetType.FirstTime, query, true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<OrderReturnTypeModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		public async Task<ServiceResult<List<AdvertisementModel>>> GetAdvertiseList()
		{
			try
			{
				var dropDowns = await GetAsync<AdvertisementModel>(APIGetType.FirstTime, string.Format("/Advertisement"), true);
				return dropDowns;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<AdvertisementModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}
		}

		/// <summary>
		/// The forecast is requested with the returned location's Key before the location itself is
		/// cached.
		/// </summary>
		public async Task<ServiceResult<WeatherLocationModel>> GetWeatherLocation()
		{
			ServiceResult<WeatherLocationModel> responsee = null;
			try
			{
				// The stored coordinates are joined with a comma and sent as the q parameter with
				// the API key.
				var latLong = $"{Settings.Latitude},{Settings.Longitude}";
				var queryString = string.Format("?apikey={0}&q={1}", Configuration.WeatherAPIKey, latLong);

				var response = await GetWatherAsync<WeatherLocationModel>(Configuration.BaseWeatherUrl + queryString);

				if (response != null)
				{
					// GetWeather catches its own exceptions, so a failed forecast does not stop
					// the location from being cached or returned as Success.
					await GetWeather(response.Key);

					var locations = new List<WeatherLocationModel>();
					locations.Add(response);

					// Clearing the table before inserting keeps exactly one cached location,
					// replacing the previous one.
					DataManager<WeatherLocationModel>.Instance.DeleteAll();
					DataManager<WeatherLocationModel>.Instance.InsertOrReplaceAll(locations);

					responsee = new ServiceResult<WeatherLocationModel>()
					{
						Status = StatusType.Success,
						ErrorMessage = null,
						Result = response
					};
				}
			}
			catch (Exception ex)
			{
				responsee = new ServiceResult<WeatherLocationModel>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message
				};
			}

			return responsee;
		}

		public async Task GetWeather(string Key)
		{
			try
			{
				string langType = string.Empty;
				// The stored language name maps to a code: "english" to "en", "hindi" to "hi",
				// "gujarati" to "gu". Any other value leaves the code empty, so the request is
				// sent with "language=".
				if (Settings.SelectedLanguage == "english")
				{
					langType = "en";
				}
				else if (Settings.SelectedLanguage == "hindi")
				{
					langType = "hi";
				}
				else if (Settings.SelectedLanguage == "gujarati")
				{
					langType = "gu";
				}

				// The location Key is appended directly to the forecast base URL, followed by the
				// API key and language.
				var query = $"{Configuration.BaseWeatherForecastUrl}{Key}?apikey={Configuration.WeatherAPIKey}&language={langType}";

				var result = await GetWatherAsync<WeatherForecastModel>(query);
				if (result != null)
				{
					var weathers = new List<WeatherForecastModel>();
					weathers.Add(result);

					// As with the location, the old forecast row is deleted first so only the
					// latest forecast stays cached.
					DataManager<WeatherForecastModel>.Instance.DeleteAll();
					DataManager<WeatherForecastModel>.Instance.InsertOrReplaceAll(weathers);
				}
			}
			catch (Exception ex)
			{
				ServiceResult<WeatherForecastModel> rs = new ServiceResult<WeatherForecastModel>()
				{
					Status = StatusType.Failed
				};
				rs.ErrorMessage = ex?.Message;
			}
		}
	}
}
