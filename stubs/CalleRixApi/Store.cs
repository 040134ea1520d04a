// Stand-in for the CalleRix server: the in-memory state, seeded at start from seed.json, and what the areas share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CalleRix.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalleRixApi
{
    public class UserRecord
    {
        public User User { get; set; }
        public string Password { get; set; }
        public bool Verified { get; set; } = true;
        public List<int> Served { get; set; } = new List<int>();
        public List<RegDeviceModel> Devices { get; set; } = new List<RegDeviceModel>();
        public string Name => $"{User.FirstName} {User.LastName}".Trim();
        public bool IsDealer => User.UserRole == "Dealer";
    }

    public class OtpRecord
    {
        public string Code;
        public string Purpose;
        public DateTime Issued;
    }

    public class CartRecord
    {
        public int CartInfoId;
        public Dictionary<int, int> Lines = new Dictionary<int, int>();
    }

    public class ProductRecord
    {
        public ProductModel Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public List<Content> Content = new List<Content>();
        public DateTime Modified;
    }

    public class MarketRecord
    {
        public MarketProduct Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public DateTime Modified;
    }

    public class CommentRecord
    {
        public int Id;
        public string Comment;
        public string By;
        public DateTime Date;
    }

    /// <summary>
    /// A news item or a blog post: both have likes, bookmarks and comments, under names that start with News or Blog.
    /// </summary>
    public class FeedRecord
    {
        public JObject Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public HashSet<string> Likes = new HashSet<string>();
        public HashSet<string> Bookmarks = new HashSet<string>();
        public List<CommentRecord> Comments = new List<CommentRecord>();
        public DateTime Modified;
    }

    public class EventRecord
    {
        public EventsModel Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public List<EventMemberModel> Members = new List<EventMemberModel>();
        public DateTime Modified;
    }

    public class FaqRecord
    {
        public FAQModel Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public DateTime Modified;
    }

    public class NotificationRecord
    {
        public NotificationListModel Item;
        public bool IsRead;
        public DateTime Modified;
    }

    public class OrderLine
    {
        public int OrderLineId;
        public int ProductId;
        public int Quantity;
        public double Price;
        public bool ReturnRequested;
    }

    public class OrderRecord
    {
        public int OrderInfoId;
        public string OrderNo;
        public string UserId;
        public string DealerId;
        public string OrderType = "Order";
        public bool IsCod;
        public string Status;
        public string PaymentStatus;
        public DateTime OrderDate;
        public DateTime? DeliveredDate;
        public DateTime Modified;
        public int VerificationCode;
        public int BillingVillageId;
        public string BillingZipCode;
        public string BillingAddress;
        public int ShippingVillageId;
        public string ShippingZipCode;
        public string ShippingAddress;
        public bool IsBillingAddress = true;
        public string CodComment;
        public string CancelReason;
        public bool PaidToCompany;
        public int CartInfoId;
        public List<OrderLine> Lines = new List<OrderLine>();

        public double Amount => Lines.Sum(l => l.Price * l.Quantity);

        /// <summary>
        /// Whether the dealer is to deliver it: cash on delivery, paid online, or a gift.
        /// </summary>
        public bool ForDealer => IsCod || PaymentStatus == "Paid" || PaymentStatus == "Free";
    }

    public class ReturnRecord
    {
        public OrderReturnInfoModel Item;
        public int MainOrderInfoId;
        public string Status;
        public DateTime Modified;
    }

    public class MemberRecord
    {
        public int MemberChainId;
        public string Name;
        public string Mobile;
        public string ProductStatus;
    }

    public class ChainRecord
    {
        public int ChainId;
        public string UserId;
        public string ChainName;
        public string ChainCode;
        public string RewardStatus;
        public DateTime Created;
        public DateTime Modified;
        public List<MemberRecord> Members = new List<MemberRecord>();
    }

    public class ImportRecord
    {
        public ImportListModel Item;
        public DateTime Modified;
    }

    public class ChallanRecord
    {
        public ChallanModel Item;
        public List<AttachmentFiles> Files = new List<AttachmentFiles>();
        public DateTime Modified;
    }

    public class CodRecord
    {
        public CODTransactionModel Item;
        public string DealerId;
        public List<int> OrderIds = new List<int>();
        public DateTime Modified;
    }

    public class Tombstone
    {
        public string Kind;
        public string Owner;
        public string Id;
        public DateTime When;
    }

    /// <summary>
    /// Stock of one product at one dealer: received through imports, held for orders not yet delivered, delivered.
    /// </summary>
    public class StockRow
    {
        public int Received;
        public int OnGoing;
        public int Exported;
        public DateTime LastUpdated;
        public int Available => Received - OnGoing - Exported;
    }

    public class Store
    {
        public readonly object Gate = new object();
        readonly TextWriter log;
        readonly Dictionary<string, int> lastIds = new Dictionary<string, int>();

        public List<CountryModel> Countries;
        public List<StateModel> States;
        public List<DistrictModel> Districts;
        public List<TalukaModel> Talukas;
        public List<VillageModel> Villages;
        public List<LanguageModel> Languages;
        public List<OrderReturnTypeModel> ReturnTypes;
        public List<AdvertisementModel> Advertisements;
        public List<PageSettingModel> Pages;
        public List<ProductRecord> Products;
        public List<MarketRecord> Market;
        public Dictionary<string, List<FeedRecord>> Feeds = new Dictionary<string, List<FeedRecord>>();
        public List<EventRecord> Events;
        public List<FaqRecord> Faqs;
        public List<NotificationRecord> Notifications;
        public List<UserRecord> Users;
        public List<ImportRecord> Imports;
        public List<ChallanRecord> Challans;
        public List<OrderRecord> Orders;
        public List<ReturnRecord> Returns = new List<ReturnRecord>();
        public List<CodRecord> CodTransactions;
        public List<ChainRecord> Chains;
        public int GiftProductId;
        public int GiftQuantity;
        public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public readonly Dictionary<string, OtpRecord> Otps = new Dictionary<string, OtpRecord>();
        public readonly HashSet<string> ResetAllowed = new HashSet<string>();
        public readonly Dictionary<string, CartRecord> Carts = new Dictionary<string, CartRecord>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly List<Tombstone> tombstones = new List<Tombstone>();

        Store(TextWriter log)
        {
            this.log = log ?? Console.Out;
        }

        public DateTime Now => DateTime.Now;

        #region Seed

        public static Store Load(string path, TextWriter log)
        {
            var seed = JObject.Parse(File.ReadAllText(path));
            Prepare(seed);
            var s = new Store(log);
            var started = DateTime.UtcNow;
            s.Countries = seed["Countries"].ToObject<List<CountryModel>>();
            s.States = seed["States"].ToObject<List<StateModel>>();
            s.Districts = seed["Districts"].ToObject<List<DistrictModel>>();
            s.Talukas = seed["Talukas"].ToObject<List<TalukaModel>>();
            s.Villages = seed["Villages"].ToObject<List<VillageModel>>();
            s.Languages = seed["Languages"].ToObject<List<LanguageModel>>();
            s.ReturnTypes = seed["ReturnTypes"].ToObject<List<OrderReturnTypeModel>>();
            s.Advertisements = seed["Advertisements"].ToObject<List<AdvertisementModel>>();
            s.Pages = seed["Pages"].ToObject<List<PageSettingModel>>();
            s.Products = seed["Products"].ToObject<List<ProductRecord>>();
            s.Market = seed["Market"].ToObject<List<MarketRecord>>();
            s.Feeds["News"] = seed["News"].ToObject<List<FeedRecord>>();
            s.Feeds["Blog"] = seed["Blogs"].ToObject<List<FeedRecord>>();
            s.Events = seed["Events"].ToObject<List<EventRecord>>();
            s.Faqs = seed["Faqs"].ToObject<List<FaqRecord>>();
            s.Notifications = seed["Notifications"].ToObject<List<NotificationRecord>>();
            s.Users = seed["Users"].ToObject<List<UserRecord>>();
            s.Imports = seed["Imports"].ToObject<List<ImportListModel>>().Select(x => new ImportRecord { Item = x }).ToList();
            s.Challans = seed["Challans"].ToObject<List<ChallanRecord>>();
            s.Orders = seed["Orders"].ToObject<List<OrderRecord>>();
            s.CodTransactions = seed["CodTransactions"].ToObject<List<CodRecord>>();
            s.Chains = seed["Chains"].ToObject<List<ChainRecord>>();
            s.GiftProductId = (int)seed["Gift"]["ProductId"];
            s.GiftQuantity = (int)seed["Gift"]["Quantity"];

            foreach (var state in s.States)
            {
                state.CountryName = s.Countries.FirstOrDefault(x => x.CountryId == state.CountryId)?.Name;
            }
            foreach (var district in s.Districts)
            {
                district.StateName = s.State(district.StateId)?.Name;
            }
            foreach (var taluka in s.Talukas)
            {
                taluka.DistrictName = s.District(taluka.DistrictId)?.Name;
            }
            foreach (var village in s.Villages)
            {
                var taluka = s.Taluka(village.TalukaId);
                village.TalukaName = taluka.Name;
                village.DistrictId = taluka.DistrictId;
                village.DistrictName = taluka.DistrictName;
            }
            foreach (var product in s.Products)
            {
                product.Item.UpdatedDate = product.Item.CreatedDate;
                product.Modified = started;
            }
            foreach (var product in s.Products)
            {
                foreach (var content in product.Content)
                {
                    var part = s.Product(content.ContentProductsId).Item;
                    content.CompositeProductId = product.Item.Id;
                    content.ParentProductId = product.Item.Id;
                    content.ProductIds = part.Id;
                    content.CompositeProductName = part.Name;
                    content.FileUrl = part.FileUrl;
                    content.Description = part.Description;
                    content.UnitName = part.UnitName;
                    content.CategoryName = part.CategoryName;
                    content.ProductQuantity = content.Quantity;
                    content.CanReturnRequest = part.CanReturnRequest;
                }
            }
            foreach (var ad in s.Advertisements)
            {
                ad.CompositeProductName = s.Product(ad.CompositeProductId)?.Item.Name;
            }
            foreach (var market in s.Market)
            {
                var item = market.Item;
                var taluka = s.Taluka(item.TalukaId);
                var state = s.State(s.District(taluka.DistrictId).StateId);
                item.TalukaName = taluka.Name;
                item.StateId = state.StateId;
                item.StateName = state.Name;
                item.CountryId = state.CountryId;
                item.CountryName = state.CountryName;
                item.Lat = taluka.Lat;
                item.Long = taluka.Long;
                item.CreatedDate = item.UpdatedDate = item.MarketDate;
                market.Modified = started;
            }
            foreach (var feed in s.Feeds.Values.SelectMany(x => x))
            {
                feed.Modified = started;
            }
            foreach (var user in s.Users)
            {
                s.PlaceUser(user.User, user.User.VillageId);
            }
            foreach (var ev in s.Events)
            {
                ev.Modified = started;
                ev.Item.UpdatedDate = ev.Item.CreatedDate;
                ev.Item.TalukaName = s.Taluka(ev.Item.TalukaId)?.Name;
                foreach (var member in ev.Members)
                {
                    s.FillEventMember(member, ev.Item, s.UserById(member.UserID));
                }
            }
            s.Faqs.ForEach(x => x.Modified = started);
            s.Notifications.ForEach(x => x.Modified = started);
            foreach (var import in s.Imports)
            {
                s.FillImport(import.Item);
                import.Modified = started;
            }
            foreach (var challan in s.Challans)
            {
                challan.Modified = started;
                challan.Item.DealerName = s.UserById(challan.Item.DealerId)?.Name;
                var infos = challan.Item.ChallanInfo;
                foreach (var info in infos)
                {
                    var product = s.Product(info.ProductId);
                    info.ProductName = product.Item.Name;
                    info.FileUrl = product.Item.FileUrl;
                    info.ProductInfo = JArray.FromObject(product.Content).ToObject<List<ProductInfo>>();
                }
                challan.Item.ChallanInfo = infos;
            }
            foreach (var order in s.Orders)
            {
                order.OrderNo = OrderNumber(order.OrderInfoId);
                order.Modified = started;
                order.PaymentStatus = order.PaymentStatus ?? (order.DeliveredDate != null ? "Paid" : "Pending");
                order.BillingVillageId = order.ShippingVillageId;
                order.BillingZipCode = order.ShippingZipCode;
                order.BillingAddress = order.ShippingAddress;
                foreach (var line in order.Lines)
                {
                    line.OrderLineId = s.NextId("OrderLine");
                    line.Price = Price(s.Product(line.ProductId).Item);
                }
            }
            foreach (var cod in s.CodTransactions)
            {
                cod.Modified = started;
                cod.Item.UpdatedDate = cod.Item.TransferDate;
                cod.Item.DealerName = s.UserById(cod.DealerId)?.Name;
                cod.Item.CODItem = cod.OrderIds.Select(id => s.Orders.First(o => o.OrderInfoId == id)).Select(o => new CODItem { OrderNo = o.OrderNo, OrderDate = o.OrderDate, CustomerName = s.UserById(o.UserId)?.Name, OrderAmount = o.Amount }).ToList();
                foreach (var id in cod.OrderIds)
                {
                    s.Orders.First(o => o.OrderInfoId == id).PaidToCompany = true;
                }
            }
            foreach (var chain in s.Chains)
            {
                chain.Modified = started;
                foreach (var member in chain.Members)
                {
                    member.MemberChainId = s.NextId("Member");
                }
            }

            s.SeedIds("Product", s.Products.Select(x => x.Item.Id));
            s.SeedIds("User", s.Users.Select(x => int.Parse(x.User.UserId)));
            s.SeedIds("Order", s.Orders.Select(x => x.OrderInfoId));
            s.SeedIds("Import", s.Imports.Select(x => x.Item.DealerStockImportId));
            s.SeedIds("Challan", s.Challans.Select(x => x.Item.GenerateChallanId));
            s.SeedIds("Cod", s.CodTransactions.Select(x => x.Item.CODTransactionId));
            s.SeedIds("Chain", s.Chains.Select(x => x.ChainId));
            s.SeedIds("Faq", s.Faqs.Select(x => x.Item.FAQId));
            s.SeedIds("Notification", s.Notifications.Select(x => x.Item.NotificationId));
            s.SeedIds("EventMember", s.Events.SelectMany(x => x.Members).Select(x => x.EventMemberId));
            s.SeedIds("Comment", s.Feeds.Values.SelectMany(x => x).SelectMany(x => x.Comments).Select(x => x.Id));
            s.SeedIds("Cart", new[] { 1000 });
            return s;
        }

        /// <summary>
        /// Turns the seed's {english, hindi, gujarati} objects into the JSON text the app reads, and @N dates into dates.
        /// </summary>
        static void Prepare(JToken token)
        {
            if (token is JObject obj)
            {
                foreach (var property in obj.Properties().ToList())
                {
                    if (property.Value is JObject text && text["english"] != null)
                    {
                        property.Value = new JValue(text.ToString(Formatting.None));
                    }
                    else if (property.Value.Type == JTokenType.String && ((string)property.Value).StartsWith("@"))
                    {
                        var match = Regex.Match((string)property.Value, @"^@(-?\d+)(?: (\d{1,2}):(\d{2}))?$");
                        var time = match.Groups[2].Success ? new TimeSpan(int.Parse(match.Groups[2].Value), int.Parse(match.Groups[3].Value), 0) : new TimeSpan(9, 0, 0);
                        property.Value = new JValue(DateTime.Today.AddDays(int.Parse(match.Groups[1].Value)).Add(time));
                    }
                    else
                    {
                        Prepare(property.Value);
                    }
                }
            }
            else if (token is JArray array)
            {
                foreach (var item in array)
                {
                    Prepare(item);
                }
            }
        }

        void SeedIds(string kind, IEnumerable<int> ids)
        {
            lastIds[kind] = Math.Max(lastIds.TryGetValue(kind, out var last) ? last : 0, ids.DefaultIfEmpty(0).Max());
        }

        #endregion

        #region Shared helpers

        public void Log(string line)
        {
            lock (log)
            {
                log.WriteLine(line);
                log.Flush();
            }
        }

        public int NextId(string kind)
        {
            lastIds[kind] = (lastIds.TryGetValue(kind, out var last) ? last : 0) + 1;
            return lastIds[kind];
        }

        public static string OrderNumber(int orderInfoId) => $"ORD{orderInfoId:00000}";

        public static double Price(ProductModel product) => double.Parse(product.Price, CultureInfo.InvariantCulture);

        /// <summary>
        /// The English part of a text the server keeps in several languages.
        /// </summary>
        public static string En(string text)
        {
            if (text == null || !text.TrimStart().StartsWith("{"))
            {
                return text;
            }
            return (string)JObject.Parse(text)["english"] ?? text;
        }

        public static DateTime? ParseDate(string text, DateTimeStyles styles)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            string[] formats = { "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd", "yyyy-MM-dd", "MM-dd-yyyy", "MM/dd/yyyy", "dd MMM yyyy" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, styles, out var exact))
            {
                return exact;
            }
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, styles, out var loose) ? loose : (DateTime?)null;
        }

        public UserRecord UserById(string id) => id == null ? null : Users.FirstOrDefault(x => x.User.UserId == id);

        public UserRecord UserByMobile(string mobile) => Users.FirstOrDefault(x => x.User.Mobile == mobile);

        public string NameOf(string userId) => UserById(userId)?.Name;

        public StateModel State(int id) => States.FirstOrDefault(x => x.StateId == id);

        public DistrictModel District(int id) => Districts.FirstOrDefault(x => x.DistrictId == id);

        public TalukaModel Taluka(int id) => Talukas.FirstOrDefault(x => x.TalukaId == id);

        public VillageModel Village(int id) => Villages.FirstOrDefault(x => x.VillageId == id);

        public ProductRecord Product(int id) => Products.FirstOrDefault(x => x.Item.Id == id);

        /// <summary>
        /// Sets a user's taluka, district, state and country from the village.
        /// </summary>
        public void PlaceUser(User user, int villageId)
        {
            var village = Village(villageId);
            if (village == null)
            {
                return;
            }
            user.VillageId = village.VillageId;
            user.TalukaId = village.TalukaId;
            user.DistrictId = village.DistrictId;
            user.StateId = District(village.DistrictId).StateId;
            user.CountryId = State(user.StateId).CountryId;
        }

        public UserRecord DealerFor(int villageId) => Users.FirstOrDefault(x => x.IsDealer && x.Served.Contains(villageId));

        public string IssueOtp(string mobile, string purpose)
        {
            var code = Random.Shared.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
            Otps[mobile] = new OtpRecord { Code = code, Purpose = purpose, Issued = DateTime.UtcNow };
            Log($"OTP for {mobile}: {code} ({purpose})");
            return code;
        }

        public void Sms(string mobile, string text) => Log($"SMS to {mobile}: {text}");

        public void Notify(string userId, string title, string description, string type)
        {
            Notifications.Add(new NotificationRecord
            {
                Item = new NotificationListModel { NotificationId = NextId("Notification"), Title = title, Description = description, NotificationType = type, UserId = userId, ExpiryDate = Now.AddDays(30) },
                Modified = DateTime.UtcNow
            });
        }

        /// <summary>
        /// Remembers that a row left one of a user's lists, for the DeletedIds of a later call with since.
        /// </summary>
        public void Forget(string kind, string owner, object id)
        {
            tombstones.Add(new Tombstone { Kind = kind, Owner = owner, Id = Convert.ToString(id, CultureInfo.InvariantCulture), When = DateTime.UtcNow });
        }

        public List<string> DeletedSince(string kind, string owner, DateTime since)
        {
            return tombstones.Where(x => x.Kind == kind && x.Owner == owner && x.When >= since).Select(x => x.Id).Distinct().ToList();
        }

        public void FillEventMember(EventMemberModel member, EventsModel ev, UserRecord user)
        {
            member.EventMemberId = member.EventMemberId != 0 ? member.EventMemberId : NextId("EventMember");
            member.EventId = ev.EventId;
            member.EventName = ev.Title;
            member.Name = user?.Name;
            member.Email = user?.User.Email;
            member.PhoneNumber = user?.User.Mobile;
            member.ProfileImage = user?.User.ProfileImage;
            member.TalukaName = user == null ? null : Taluka(user.User.TalukaId)?.Name;
            member.TotalOrder = Orders.Count(o => o.UserId == member.UserID);
            member.TotalOrderAmmount = Orders.Where(o => o.UserId == member.UserID).Sum(o => o.Amount);
        }

        public void FillImport(ImportListModel import)
        {
            var product = Product(import.ProductId).Item;
            var dealer = UserById(import.UserId);
            import.DealerInfoId = int.Parse(import.UserId, CultureInfo.InvariantCulture);
            import.ProductName = product.Name;
            import.FileUrl = product.FileUrl;
            import.CategoryName = product.CategoryName;
            import.UnitName = product.UnitName;
            import.ProductMassQuantity = import.StockAdded;
            import.DealerName = dealer?.Name;
        }

        /// <summary>
        /// What one order line takes from a dealer's stock: the product itself, or the contents of a kit.
        /// </summary>
        public IEnumerable<(int ProductId, int Quantity)> Parts(int productId, int quantity)
        {
            var product = Product(productId);
            if (product.Item.IsComposite && product.Content.Count > 0)
            {
                return product.Content.Select(c => (c.ContentProductsId, c.Quantity * quantity));
            }
            return new[] { (productId, quantity) };
        }

        /// <summary>
        /// A dealer's stock of each single product, from the imports received and the orders given to the dealer.
        /// </summary>
        public Dictionary<int, StockRow> Stock(string dealerId)
        {
            var rows = Products.Where(p => !p.Item.IsComposite).ToDictionary(p => p.Item.Id, p => new StockRow());
            foreach (var import in Imports.Where(x => x.Item.UserId == dealerId && x.Item.Status == "Stock Received"))
            {
                rows[import.Item.ProductId].Received += import.Item.StockAdded;
                rows[import.Item.ProductId].LastUpdated = Max(rows[import.Item.ProductId].LastUpdated, import.Item.Date);
            }
            foreach (var order in Orders.Where(o => o.DealerId == dealerId && o.ForDealer && o.Status != "Cancelled"))
            {
                var delivered = order.Status == "Delivered" || order.Status == "CustomerConfirm";
                foreach (var line in order.Lines)
                {
                    foreach (var part in Parts(line.ProductId, line.Quantity))
                    {
                        if (delivered)
                        {
                            rows[part.ProductId].Exported += part.Quantity;
                        }
                        else
                        {
                            rows[part.ProductId].OnGoing += part.Quantity;
                        }
                        rows[part.ProductId].LastUpdated = Max(rows[part.ProductId].LastUpdated, order.DeliveredDate ?? order.OrderDate);
                    }
                }
            }
            return rows;
        }

        static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

        public static T Clone<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Api.Settings));

        #endregion
    }
}
