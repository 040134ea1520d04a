// Stand-in for the CalleRix server: news, blogs, events, FAQ, notifications, page settings, member chains and market prices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using Newtonsoft.Json.Linq;

namespace CalleRixApi
{
    /// <summary>
    /// Maps the content routes onto the shared Store. News and blogs share one set of routes built
    /// by MapFeed and named after the kind. Their replies add like, comment and bookmark counts and
    /// the caller's own like and bookmark flags to a deep copy of the stored item. A member chain
    /// holds at most 10 members, and its gift can be asked for once, after 10 members reach Done;
    /// this adds a free order with the region's dealer and notifies that dealer. Notifications
    /// listed with IsRead are marked read only after the page is built. Market rows are narrowed to
    /// a taluka and sorted by date, or sorted by great-circle distance on a 6371 km sphere, or else
    /// by date.
    /// </summary>
    public static class ContentEndpoints
    {
        public static void Map(Api api)
        {
            MapFeed(api, "News");
            MapFeed(api, "Blog");
            MapEvents(api);
            MapForum(api);
            MapChains(api);
            var s = api.S;

            api.Get("/GetNotificationList", c =>
            {
                var mine = s.Notifications.Where(n => n.Item.UserId == c.UserId && n.Item.ExpiryDate >= s.Now && (c.Bool("IsRead") || !n.IsRead)).OrderByDescending(n => n.Item.NotificationId).ToList();
                var reply = Api.Page(c, mine, null, null, n => n.Item);
                if (c.Bool("IsRead"))
                {
                    mine.ForEach(n => n.IsRead = true);
                }
                return reply;
            });

            api.Get("/UpdateNotificationStatus", c =>
            {
                var notification = s.Notifications.FirstOrDefault(n => n.Item.UserId == c.UserId && n.Item.NotificationId.ToString(CultureInfo.InvariantCulture) == c.Q("refId"));
                if (notification == null)
                {
                    return Api.Fail("Notification not found.");
                }
                notification.IsRead = true;
                notification.Modified = DateTime.UtcNow;
                return Api.Ok(true);
            });

            api.Get("/PageSetting/GetContent", c => Api.Page(c, s.Pages, p => DateTime.MinValue, null, p => p));

            api.Get("/MarketProduct", c =>
            {
                IEnumerable<MarketRecord> rows = s.Market;
                double lat = c.Double("Lat"), lon = c.Double("Long");
                if (c.Int("TalukaId") != 0)
                {
                    rows = rows.Where(m => m.Item.TalukaId == c.Int("TalukaId")).OrderByDescending(m => m.Item.MarketDate);
                }
                else if (c.Bool("IsDistance"))
                {
                    rows = rows.OrderBy(m => Distance(lat, lon, m.Item));
                }
                else
                {
                    rows = rows.OrderByDescending(m => m.Item.MarketDate);
                }
                return Api.Page(c, rows, m => m.Modified, m => m.Item.MarketDate, m =>
                {
                    var item = Store.Clone(m.Item);
                    item.distance = c.Q("Lat") == null ? 0 : Math.Round(Distance(lat, lon, m.Item), 1);
                    return new { Item = item, Files = m.Files };
                });
            });
        }

        /// <summary>
        /// News and blogs: list, like, bookmark, comments and bookmarks, under names that start with the kind.
        /// </summary>
        static void MapFeed(Api api, string kind)
        {
            var s = api.S;
            var feeds = s.Feeds[kind];
            int IdOf(FeedRecord f) => (int)f.Item[kind + "Id"];
            DateTime DateOf(FeedRecord f) => (DateTime)f.Item["Date"];
            FeedRecord Find(Call c, string name) => feeds.FirstOrDefault(f => IdOf(f) == c.Int(name));
            JObject Item(FeedRecord f, string userId)
            {
                var item = (JObject)f.Item.DeepClone();
                item[kind + "Like"] = f.Likes.Count;
                item[kind + "Comment"] = f.Comments.Count;
                item[kind + "Bookmark"] = f.Bookmarks.Count;
                item["IsLike"] = f.Likes.Contains(userId);
                item["IsBookmark"] = f.Bookmarks.Contains(userId);
                item["UpdatedDate"] = f.Modified.ToLocalTime();
                return item;
            }
            object Shape(FeedRecord f, string userId) => new { Item = Item(f, userId), Files = f.Files, BlogBookmarkFiles = f.Files };
            JObject Comment(FeedRecord f, CommentRecord x)
            {
                var by = s.UserById(x.By);
                return new JObject
                {
                    [kind + "CommentId"] = x.Id, [kind + "Id"] = IdOf(f), ["Title"] = f.Item["Title"], ["Comment"] = x.Comment, ["CommentedDate"] = x.Date,
                    ["CommentBy"] = by?.Name, ["CommentedById"] = x.By, ["ProfileImage"] = by?.User.ProfileImage
                };
            }

            api.Get("/" + kind, c => Api.Page(c, feeds.OrderByDescending(DateOf), f => f.Modified, DateOf, f => Shape(f, c.UserId)));

            api.Post($"/{kind}/BookMark", c =>
            {
                var feed = Find(c, kind + "Id");
                if (feed == null)
                {
                    return Api.Fail($"This {kind.ToLowerInvariant()} is no longer available.");
                }
                if (c.Bool("IsBookMark"))
                {
                    feed.Bookmarks.Add(c.UserId);
                }
                else
                {
                    feed.Bookmarks.Remove(c.UserId);
                }
                feed.Modified = DateTime.UtcNow;
                return Api.Ok(true);
            });

            api.Post($"/{kind}/{kind}Like", c =>
            {
                var feed = Find(c, kind + "Id");
                if (feed == null)
                {
                    return Api.Fail($"This {kind.ToLowerInvariant()} is no longer available.");
                }
                if (c.Bool("islike"))
                {
                    feed.Likes.Add(c.UserId);
                }
                else
                {
                    feed.Likes.Remove(c.UserId);
                }
                feed.Modified = DateTime.UtcNow;
                return Api.Ok(new List<object> { Shape(feed, c.UserId) });
            });

            api.Get($"/{kind}/{kind}CommentList", c =>
            {
                var feed = Find(c, "id");
                if (feed == null)
                {
                    return Api.Fail($"This {kind.ToLowerInvariant()} is no longer available.");
                }
                return Api.Page(c, feed.Comments.OrderByDescending(x => x.Date), x => x.Date.ToUniversalTime(), x => x.Date, x => Comment(feed, x));
            });

            api.Post($"/{kind}/PostComment", c =>
            {
                var feed = Find(c, kind + "Id");
                if (feed == null)
                {
                    return Api.Fail($"This {kind.ToLowerInvariant()} is no longer available.");
                }
                if (string.IsNullOrWhiteSpace(c.Q("Comment")))
                {
                    return Api.Fail("Please write a comment.");
                }
                var comment = new CommentRecord { Id = s.NextId("Comment"), Comment = c.Q("Comment").Trim(), By = c.UserId, Date = s.Now };
                feed.Comments.Add(comment);
                feed.Modified = DateTime.UtcNow;
                return Api.Ok(Comment(feed, comment));
            });

            api.Get($"/{kind}/BookMarkList", c => Api.Page(c, feeds.Where(f => f.Bookmarks.Contains(c.UserId)).OrderByDescending(DateOf), null, DateOf, f =>
            {
                var item = Item(f, c.UserId);
                item["BlogFiles"] = JArray.FromObject(f.Files);
                return item;
            }));
        }

        static void MapEvents(Api api)
        {
            var s = api.S;
            object Shape(EventRecord e, string userId)
            {
                var item = Store.Clone(e.Item);
                item.IsJoin = e.Members.Any(m => m.UserID == userId);
                return new { Item = item, Files = e.Files, Member = e.Members };
            }

            api.Get("/Event", c => Api.Page(c, s.Events.OrderByDescending(e => e.Item.Date), e => e.Modified, e => e.Item.Date, e => Shape(e, c.UserId)));

            api.Get("/Event/EventMember", c => Api.Page(c, s.Events.SelectMany(e => e.Members).Where(m => m.UserID == c.UserId).OrderByDescending(m => m.JoinDate), null, m => m.JoinDate, m => m));

            api.Post("/Event/Join", c =>
            {
                var ev = s.Events.FirstOrDefault(e => e.Item.EventId == c.Int("eventId"));
                if (ev == null)
                {
                    return Api.Fail("This event is no longer available.");
                }
                if (ev.Item.EndDate < s.Now)
                {
                    return Api.Fail("This event is over.");
                }
                if (ev.Members.Any(m => m.UserID == c.UserId))
                {
                    return Api.Fail("You have already joined this event.");
                }
                var member = new EventMemberModel { UserID = c.UserId, JoinDate = s.Now };
                s.FillEventMember(member, ev.Item, c.User);
                ev.Members.Add(member);
                ev.Modified = DateTime.UtcNow;
                return Api.Ok(new List<object> { Shape(ev, c.UserId) });
            });

            api.Post("/Event/Remove", c =>
            {
                var ev = s.Events.FirstOrDefault(e => e.Item.EventId == c.Int("eventId"));
                if (ev == null || ev.Members.RemoveAll(m => m.UserID == c.UserId) == 0)
                {
                    return Api.Fail("You have not joined this event.");
                }
                ev.Modified = DateTime.UtcNow;
                return Api.Ok(new List<object> { Shape(ev, c.UserId) });
            });
        }

        static void MapForum(Api api)
        {
            var s = api.S;

            api.Get("/FAQ", c =>
            {
                var mine = c.Bool("IsMyFAQ");
                var rows = s.Faqs.Where(f => mine ? f.Item.CreatedBy == c.UserId : !string.IsNullOrEmpty(f.Item.Answer) || f.Item.CreatedBy == c.UserId);
                return Api.Page(c, rows.OrderByDescending(f => f.Item.FAQId), f => f.Modified, null, f => new { Item = f.Item, Files = f.Files });
            });

            api.Post("/FAQ", c =>
            {
                var question = c.Q("Question")?.Trim();
                var isAudio = c.Bool("IsAudio");
                if (string.IsNullOrEmpty(question))
                {
                    return Api.Fail("Please write your question.");
                }
                if (isAudio && !s.Files.ContainsKey(question.TrimStart('/')))
                {
                    return Api.Fail("The recording was not uploaded. Please try again.");
                }
                var id = s.NextId("Faq");
                var files = isAudio ? new List<AttachmentFiles> { new AttachmentFiles { RefId = id, Name = question.Substring(question.LastIndexOf('/') + 1), FileUrl = question, size = s.Files[question.TrimStart('/')].Length } } : new List<AttachmentFiles>();
                var faq = new FaqRecord
                {
                    Files = files,
                    Modified = DateTime.UtcNow,
                    Item = new FAQModel
                    {
                        FAQId = id, UserId = c.UserId, Question = question, ByWhom = c.User.Name, MobileNumber = c.User.User.Mobile, EmailOfQuestioner = c.User.User.Email,
                        IsAttachment = isAudio ? "true" : "false", ParentId = c.Int("ParentId") == 0 ? (int?)null : c.Int("ParentId"), CreatedBy = c.UserId, UpdatedBy = c.UserId,
                        IsAudio = isAudio, VillageName = s.Village(c.User.User.VillageId)?.Name
                    }
                };
                s.Faqs.Add(faq);
                var reply = Store.Clone(faq.Item);
                reply.FAQFiles = files;
                return Api.Ok(reply);
            });
        }

        static void MapChains(Api api)
        {
            var s = api.S;
            string Url(Call c, ChainRecord chain) => $"{c.BaseUrl}Base/Index1?ChainCode={chain.ChainCode}";
            int Done(ChainRecord chain) => chain.Members.Count(m => m.ProductStatus == "Done");

            api.Get("/MemberChain/UserChainInfo", c =>
            {
                var chains = s.Chains.Where(x => x.UserId == c.UserId).OrderBy(x => x.ChainId).ToList();
                if (chains.Count == 0)
                {
                    return Api.Ok(new List<object> { new { Item = new InviteEarnModel { CanCreateChain = true, CreatedDate = s.Now }, InvitationUrl = (string)null, Member = new List<Member>() } });
                }
                var canCreate = chains.All(x => x.Members.Count >= 10);
                return Api.Page(c, chains, null, null, x => new
                {
                    Item = new InviteEarnModel
                    {
                        ChainId = x.ChainId, ChainName = x.ChainName, ChainCode = x.ChainCode, RewardStatus = x.RewardStatus, IsComplete = Done(x) >= 10, CreatedDate = x.Created,
                        ChainStatus = x.RewardStatus != null ? "Redeemed" : Done(x) >= 10 ? "Completed" : "Active", TotalMember = x.Members.Count, RemainMember = 10 - x.Members.Count,
                        CanCreateChain = canCreate, CanMakePrimaryRequest = Done(x) >= 10 && x.RewardStatus == null, CanMakeSecondaryRequest = false
                    },
                    InvitationUrl = Url(c, x),
                    Member = x.Members.Select(m => new Member { MemberChainId = m.MemberChainId, Name = m.Name ?? m.Mobile, ProductStatus = m.ProductStatus, NO_OF_Invites = s.Chains.Where(o => o.UserId == s.UserByMobile(m.Mobile)?.User.UserId).Sum(o => o.Members.Count) }).ToList()
                });
            });

            api.Post("/MemberChain/CreateChain", c =>
            {
                var code = c.Q("chainCode");
                if (string.IsNullOrEmpty(code) || code.Length < 6 || !code.All(char.IsLetterOrDigit))
                {
                    return Api.Fail("The chain code is not valid.");
                }
                if (s.Chains.Any(x => x.ChainCode == code))
                {
                    return Api.Fail("This chain code is already taken. Please try again.");
                }
                var chain = new ChainRecord { ChainId = s.NextId("Chain"), UserId = c.UserId, ChainName = c.Q("chainName") ?? "Chain", ChainCode = code, Created = s.Now, Modified = DateTime.UtcNow };
                s.Chains.Add(chain);
                return Api.Ok(new ChainResponce
                {
                    AddMemberChain = new AddMemberChainModel { ChainId = chain.ChainId, ChainName = chain.ChainName, ChainCode = chain.ChainCode, ChainStatus = "Active" },
                    InvitationUrl = Url(c, chain)
                });
            });

            api.Post("/MemberChain/InviteMember", c =>
            {
                var chain = s.Chains.FirstOrDefault(x => x.ChainId == c.Int("chainId") && x.UserId == c.UserId);
                var mobile = c.Q("Mobile");
                if (chain == null)
                {
                    return Api.Fail("Chain not found.");
                }
                if (!AccountEndpoints.IsMobile(mobile))
                {
                    return Api.Fail("Please enter a valid 10 digit mobile number.");
                }
                if (s.UserByMobile(mobile) != null)
                {
                    return Api.Fail("This mobile number is already registered with CalleRix.");
                }
                if (s.Chains.Any(x => x.Members.Any(m => m.Mobile == mobile)))
                {
                    return Api.Fail("This mobile number has already been invited.");
                }
                if (chain.Members.Count >= 10)
                {
                    return Api.Fail("This chain already has 10 members.");
                }
                chain.Members.Add(new MemberRecord { MemberChainId = s.NextId("Member"), Mobile = mobile, ProductStatus = "Invited" });
                chain.Modified = DateTime.UtcNow;
                s.Sms(mobile, $"{c.User.Name} invites you to CalleRix: {Url(c, chain)}");
                return Api.Ok($"An invitation has been sent to {mobile}.");
            });

            api.Post("/MemberChain/GiftRedeemRequest", c =>
            {
                var request = c.Json<GiftRedeemRequestModel>() ?? new GiftRedeemRequestModel();
                var chain = s.Chains.FirstOrDefault(x => x.ChainId == request.ChainId && x.UserId == c.UserId);
                if (chain == null)
                {
                    return Api.Fail("Chain not found.");
                }
                if (chain.RewardStatus != null)
                {
                    return Api.Fail("The gift of this chain has already been asked for.");
                }
                if (Done(chain) < 10)
                {
                    return Api.Fail("The gift is ready when all 10 members of the chain have bought.");
                }
                var dealer = s.DealerFor(request.VillageId);
                if (dealer == null)
                {
                    return Api.Fail("No dealer in this region");
                }
                var id = s.NextId("Order");
                s.Orders.Add(new OrderRecord
                {
                    OrderInfoId = id, OrderNo = Store.OrderNumber(id), UserId = c.UserId, DealerId = dealer.User.UserId, OrderType = "Gift Redeem", Status = "Confirmed",
                    PaymentStatus = "Free", OrderDate = s.Now, Modified = DateTime.UtcNow, ShippingVillageId = request.VillageId, ShippingZipCode = request.ZipCode,
                    ShippingAddress = request.Address, BillingVillageId = request.VillageId, BillingZipCode = request.ZipCode, BillingAddress = request.Address,
                    Lines = new List<OrderLine> { new OrderLine { OrderLineId = s.NextId("OrderLine"), ProductId = s.GiftProductId, Quantity = s.GiftQuantity, Price = 0 } }
                });
                chain.RewardStatus = "Requested";
                chain.Modified = DateTime.UtcNow;
                s.Notify(dealer.User.UserId, "Gift to deliver", $"{Store.OrderNumber(id)}: the gift of {c.User.Name}'s chain.", "DealerExport");
                return Api.Ok(true);
            });

            api.Get("/MemberChain/CheckPurchaseProductCount", c =>
            {
                var bought = s.Orders.Where(o => o.UserId == c.UserId && o.OrderType == "Order" && o.ForDealer && o.Status != "Cancelled").SelectMany(o => o.Lines).Sum(l => l.Quantity);
                return Api.Ok(bought.ToString(CultureInfo.InvariantCulture));
            });
        }

        /// <summary>
        /// Distance in km from a point to a market's taluka.
        /// </summary>
        static double Distance(double lat, double lon, MarketProduct market)
        {
            double lat2 = double.Parse(market.Lat, CultureInfo.InvariantCulture), lon2 = double.Parse(market.Long, CultureInfo.InvariantCulture);
            double dLat = (lat2 - lat) * Math.PI / 180, dLon = (lon2 - lon) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
