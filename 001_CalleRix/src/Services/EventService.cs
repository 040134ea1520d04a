/*
 * Loads events and event members and sends join or leave requests for an event. When the caller
 * asks for LocalFirst and the local table has rows, the list queries page backwards with an
 * earlierThan date taken from the oldest cached row. Event responses are converted to local
 * EventsModel records through ToDBEvents. After a successful join or leave, the returned events
 * are written to the local store, but only if that event is already cached.
 */
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.Services
{
	public class EventService : BaseService<EventsModel>
	{
		public override string ServiceName => "Event";

		public async Task<ServiceResult<List<EventsModel>>> GetData(APIGetType aPIGetType)
		{
			ServiceResult<List<EventsModel>> response = null;

			try
			{
				var query = string.Format("?offset={0}&limit={1}", 0, 30);
				// With LocalFirst and cached events, the query asks only for events before the
				// earliest cached Date, so the next page is older than anything already stored.
				if (aPIGetType == APIGetType.LocalFirst)
				{
					var dbData = DataManager<EventsModel>.Instance.GetAll().ToList();
					if (dbData != null && dbData.Count > 0)
					{
						var minDate = dbData.Min(x => x.Date).ToLocalDateStringFormat();
						query = string.Format("?offset={0}&limit={1}&earlierThan={2}", 0, 30, minDate);
					}
				}

				// The server sends EventResponse objects, and ToDBEvents turns them into the
				// EventsModel list this method returns.
				var result = await GetAsync<EventResponse>(aPIGetType, query, true);
				if (result != null && result.Status == StatusType.Success)
				{
					response = new ServiceResult<List<EventsModel>>()
					{
						Status = StatusType.Success,
						Result = result.Result.ToDBEvents()
					};
				}
			}

			catch (Exception ex)
			{
				response = new ServiceResult<List<EventsModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return response;
		}

		public async Task<ServiceResult<List<EventMemberModel>>> GetEventMemberData(APIGetType aPIGetType)
		{
			try
			{
				var query = string.Empty;

				query = string.Format("/EventMember?offset={0}&limit={1}", 0, 30);

				if (aPIGetType == APIGetType.LocalFirst)
				{
					var dbdata = DataManager<EventMemberModel>.Instance.GetAll().ToList();
					if (dbdata != null && dbdata.Count > 0)
					{
						var dateTimeCl = dbdata.Min(x => x.JoinDate).ToLocalDateStringFormat();
						// The profileId and earlierThan filters are added only in the
						// LocalFirst-with-cached-rows case. Otherwise the query carries just
						// offset and limit.
						query = string.Format("/EventMember?offset={0}&limit={1}&profileId={2}&earlierThan={3}", 0, 30, Settings.User.UserId, dateTimeCl);
					}
				}

				var entities = await GetAsync<EventMemberModel>(aPIGetType, query, true);
				return entities;
			}

			catch (Exception ex)
			{
				return new ServiceResult<List<EventMemberModel>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}
		}

		public async Task<ServiceResult<List<EventResponse>>> EventJoin(int EventId)
		{
			ServiceResult<List<EventResponse>> entites = null;
			try
			{
				// The event id goes in the query with an empty body, so EventId 5 posts to
				// "/Join?eventId=5".
				entites = await SaveOrUpdateAsync<List<EventResponse>>(string.Empty, $"/Join?eventId=" + EventId.ToString());
				if (entites != null && entites.Status == StatusType.Success)
				{
					// The local store is refreshed only when this event is already cached, so
					// joining an uncached event adds nothing locally.
					var cachedEvent = DataManager<EventsModel>.Instance.GetAll().Where(x => x.EventId.Equals(EventId)).FirstOrDefault();
					if (cachedEvent != null)
					{
						entites.Result.InsertOrReplaceAllEvents();
					}
				}
			}
			catch (Exception ex)
			{
				entites = new ServiceResult<List<EventResponse>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return entites;
		}

		public async Task<ServiceResult<List<EventResponse>>> RemoveJoin(int EventId)
		{
			ServiceResult<List<EventResponse>> entites = null;
			try
			{
				// Same flow as EventJoin, posting to "/Remove?eventId=" and refreshing the cache
				// only for an event already stored.
				entites = await SaveOrUpdateAsync<List<EventResponse>>(string.Empty, $"/Remove?eventId=" + EventId.ToString());
				if (entites != null && entites.Status == StatusType.Success)
				{
					var cachedEvent = DataManager<EventsModel>.Instance.GetAll().Where(x => x.EventId.Equals(EventId)).FirstOrDefault();
					if (cachedEvent != null)
					{
						entites.Result.InsertOrReplaceAllEvents();
					}
				}
			}
			catch (Exception ex)
			{
				entites = new ServiceResult<List<EventResponse>>()
				{
					Status = StatusType.Failed,
					ErrorMessage = ex?.Message,
				};
			}

			return entites;
		}
	}
}
