/*
 * Wraps dealer-related reads and one stock request behind ServiceResult values. Most methods build
 * a "/Resource?offset=0&limit=30" query, call the inherited GetAsync, and copy a Success result's
 * Status and Result into a new result. Every method catches exceptions and returns a Failed result
 * holding the exception message. DealerStock sends its data through SaveOrUpdateAsync, and
 * GetDashboardCount uses the single-argument GetAsync overload with a date range.
 */
using CalleRix.Helpers;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Services
{
	public class DealerService : BaseService<DealerModel>
	{
		public override string ServiceName => "Dealer";

		/// <summary>
		/// Settings.User.UserId is read inside the try, so any exception raised while building the
		/// query also comes back as a Failed result.
		/// </summary>
		public async Task<ServiceResult<List<DealerModel>>> GetData(APIGetType aPIGetType)
		{
			try
			{
				var query = string.Empty;

				query = string.Format("?offset={0}&limit={1}&profileId={2}", 0, 30, Settings.User.UserId);

				if (aPIGetType == APIGetType.LocalFirst)
				{
					var dbLst = DataManager<DealerModel>.Instance.GetAll().ToList();
				}
				// The caller's APIGetType is passed straight through, and GetAsync's result is
				// returned without being rewrapped.
				var entities = await GetAsync(aPIGetType, query, true);
				return entities;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<DealerModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}
		}

		public async Task<ServiceResult<List<DealerProductModel>>> GetDealerProduct(APIGetType aPIGetType)
		{
			ServiceResult<List<DealerProductModel>> response = null;
			try
			{
				var query = string.Format("/Product?offset={0}&limit={1}", 0, 30);

				var result = await GetAsync<DealerProductModel>(aPIGetType, query, true);
				// Only a Success result is rewrapped. The new result carries Result over but not
				// ErrorMessage.
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<DealerProductModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<DealerProductModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<List<CompositeProductStockPossibilityModel>>> GetCompositeProductStockPossibility(APIGetType aPIGetType)
		{
			ServiceResult<List<CompositeProductStockPossibilityModel>> response = null;
			try
			{
				var query = string.Format("/CompositeProductStockPosibility?offset={0}&limit={1}", 0, 30);

				var result = await GetAsync<CompositeProductStockPossibilityModel>(aPIGetType, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<CompositeProductStockPossibilityModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<CompositeProductStockPossibilityModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		/// <summary>
		/// All values travel in the query string, and the request body is an empty string.
		/// </summary>
		public async Task<ServiceResult<string>> DealerStock(int dealerStockImportId, int stockAdded, int productId, string status, string comment)
		{
			ServiceResult<string> entities = null;
			try
			{
				// Status and comment are URL-escaped, and null becomes an empty string first, so a
				// status of "In Stock" is sent as "In%20Stock" and a null comment as "Comment=".
				string query = $"/StockRequest?DealerStockImportId={dealerStockImportId}&StockAdded={stockAdded}&ProductId={productId}&Status={Uri.EscapeDataString(status ?? string.Empty)}&Comment={Uri.EscapeDataString(comment ?? string.Empty)}";
				entities = await SaveOrUpdateAsync<string>(string.Empty, query);
			}
			catch (Exception ex)
			{
				entities = new ServiceResult<string>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return entities;
		}

		public async Task<ServiceResult<DashboardCount>> GetDashboardCount(DateTime FromDate, DateTime ToDate)
		{
			ServiceResult<DashboardCount> response = null;
			try
			{
				// .Date drops the time of day, so both bounds are sent as whole days in
				// Utility.DashboardCountFormat. The path has no leading slash, unlike the other
				// queries here.
				var query = $"Dealer/DashboardCount?fromdate={FromDate.Date.ToString(Utility.DashboardCountFormat)}&todate={ToDate.Date.ToString(Utility.DashboardCountFormat)}";
				// Unlike the list calls, the whole response is typed as
				// ServiceResult<DashboardCount>, and its Status and Result are checked directly.
				var result = await GetAsync<ServiceResult<DashboardCount>>(query);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<DashboardCount>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<DashboardCount>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<List<ImportListModel>>> GetImportListProduct(APIGetType aPIGetType)
		{
			ServiceResult<List<ImportListModel>> response = null;
			try
			{
				var query = string.Format("/ImportList?offset={0}&limit={1}", 0, 30);

				var result = await GetAsync<ImportListModel>(aPIGetType, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<ImportListModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<ImportListModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<List<ExportModel>>> DealerExportDetail(APIGetType aPIGetType, int ProductId)
		{
			ServiceResult<List<ExportModel>> response = null;
			try
			{
				// The product filter comes first, so ProductId 12 gives
				// "/ExportDetail?ProductId=12&offset=0&limit=30".
				var query = string.Format("/ExportDetail?ProductId={0}&offset={1}&limit={2}", ProductId, 0, 30);

				var result = await GetAsync<ExportModel>(aPIGetType, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<ExportModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<ExportModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<List<DealerVillageModel>>> GetDealerVillage()
		{
			ServiceResult<List<DealerVillageModel>> response = null;
			try
			{
				var query = string.Format("/DealerVillageList?offset={0}&limit={1}", 0, 30);

				// This call takes no APIGetType and always uses FirstTime.
				var result = await GetAsync<DealerVillageModel>(APIGetType.FirstTime, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<DealerVillageModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<DealerVillageModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}
	}
}
