/*
 * Reads FAQ entries and posts new questions. GetData converts the server's FAQResponce into
 * FAQModel records through ToDBFAQ. PostComment inserts the saved question into the local store
 * when the call succeeds. Exceptions in either method become a Failed result holding the message.
 */
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleRix.Services
{
	public class FAQService : BaseService<FAQModel>
	{
		public override string ServiceName => "FAQ";

		public async Task<ServiceResult<List<FAQModel>>> GetData(APIGetType aPIGetType, bool IsFAQ = false)
		{
			ServiceResult<List<FAQModel>> response = null;
			try
			{
				var query = string.Empty;

				query = string.Format("?offset={0}&limit={1}", 0, 30);

				if (IsFAQ)
				{
					// The flag is added only when true, and it formats as "IsMyFAQ=True".
					query = string.Format("?offset={0}&limit={1}&IsMyFAQ={2}", 0, 30, IsFAQ);
				}

				var result = await GetAsync<FAQResponce>(aPIGetType, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<FAQModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result.ToDBFAQ()
					};
				}
			}
			catch (Exception ex)
			{
				response = new ServiceResult<List<FAQModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<FAQModel>> PostComment(string Question, bool IsAudio = false)
		{
			ServiceResult<FAQModel> entities = null;
			try
			{
				// The question is URL-escaped, FAQId is fixed at 0, ParentId is the literal text
				// "null", and IsAudio is sent as "True" or "False".
				var queryString = $"?FAQId=0&Question={Uri.EscapeDataString(Question)}&ParentId=null&IsAudio={IsAudio}";

				entities = await SaveOrUpdateAsync<FAQModel>(string.Empty, queryString);
				if (entities != null && entities.Status == StatusType.Success)
				{
					// Only a successful save adds the returned FAQ to the local table.
					DataManager<FAQModel>.Instance.Insert(entities.Result);
				}
			}
			catch (Exception ex)
			{
				entities = new ServiceResult<FAQModel>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return entities;
		}
	}
}
