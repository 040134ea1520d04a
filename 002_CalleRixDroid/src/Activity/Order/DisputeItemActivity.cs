/*
 * Shows the contents of one ordered item so the user can dispute them, setting a return quantity,
 * reason, description and image attachments on each content row, and then sends the disputed rows
 * as return requests. OnCreate reads the order, line and product ids and the ordered quantity from
 * the intent extras. OnResume loads the order once through the view model, and BindData gives
 * Product.DisputeProductContentFiles to the adapter. The row holders write their edits straight
 * into that list and call Attachment to pick an image. OnActivityResult uploads the picked image
 * and adds its URL to the row saved in attachmentPosition. BtnSubmit_Click turns every row with a
 * return quantity above zero into a ReturnOrderModel and posts them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.MyOrder;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Services;
using CalleRix.ViewModels;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleRix.Droid.Activity.Order
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DisputeItemActivity : BaseActivity
    {
        #region Variables
        LinearLayout lnrLoader;
        RecyclerView disputeItemRecyclerView;
        Button btnSubmit;
        ProductDisputeContentAadapter productDisputeContentAadapter;
        ProductDetailViewModel _productDetailViewModel;
        /// <summary>
        /// Public because the row holders reach Product.DisputeProductContentFiles through this
        /// activity; it stays null until BindData succeeds, and OnResume uses that to load only
        /// once.
        /// </summary>
        public ProductModel Product;
        /// <summary>
        /// Ordered quantity of the item; each row multiplies its content's per-item quantity by
        /// this value to get the most it can return.
        /// </summary>
        public int productQuantity;
        /// <summary>
        /// attachmentPosition holds the row index from the moment Attachment opens the picker until
        /// OnActivityResult runs, because the picker result does not carry the row.
        /// </summary>
        int orderInfoId, orderLineId, attachmentPosition;
        const int RequestGalleryId = 1;
        #endregion

        #region LifeCycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_dispute_item);

                Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                SetUpActionBar(toolbar);
                txtHeader.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtHeader.Text = LocalizationResources.ViewOrderDetails_DisputeItem;

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar loadingProgress = FindViewById<ProgressBar>(Resource.Id.loadingProgress);
                loadingProgress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                disputeItemRecyclerView = FindViewById<RecyclerView>(Resource.Id.disputeItemRecyclerView);
                disputeItemRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                btnSubmit.Text = LocalizationResources.Global_Submit;
                btnSubmit.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                btnSubmit.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5);

                // Missing extras fall back to 0, and 0 is then used as is by LoadAPIAsync and in
                // every ReturnOrderModel.
                orderInfoId = Intent.GetIntExtra("OrderInfoId", 0);
                orderLineId = Intent.GetIntExtra("OrderLineId", 0);
                productQuantity = Intent.GetIntExtra("ProductQuantity", 0);
                _productDetailViewModel = new ProductDetailViewModel();
                // The product id goes on the view model that LoadApi and BindData use afterwards,
                // so the same instance must be kept across both calls.
                _productDetailViewModel.RefId = Intent.GetIntExtra("ProductId", 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribed here and removed in OnPause, so the handler is attached once for each
                // time the screen is visible.
                btnSubmit.Click += BtnSubmit_Click;
                // Returning from the image picker runs OnResume again; because Product is already
                // set, the rows the user has edited are not reloaded and replaced.
                if (Product == null)
                {
                    await LoadApi();
                }
            }
            catch (Exception ex)
            {
                // Hides the loader so a failed load does not leave the screen blocked.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnSubmit.Click -= BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The Home id is the action bar's up button, and it leaves the screen the same way
                // as the back key.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Handles only picks started by Attachment; a cancelled pick or a result without a
                // URI is ignored.
                if (requestCode == RequestGalleryId && resultCode == Result.Ok && data?.Data != null)
                {
                    string path = Utils.GetPathToImage(this, data.Data);
                    // The whole image is read into memory and sent as base64, together with its
                    // file extension, to be stored under the Dispute folder.
                    string base64String = Convert.ToBase64String(Utils.GetByteFromImagePath(path));
                    UploadMediaModel media = await _productDetailViewModel.UploadProfileImage(new MediaRequestModel { Base64 = base64String, DirToSave = "Dispute", FileEx = System.IO.Path.GetExtension(path) });
                    if (media != null && !string.IsNullOrEmpty(media.FileUrl))
                    {
                        // Uses the row that was chosen when the picker was opened.
                        Content content = Product.DisputeProductContentFiles[attachmentPosition];
                        // Attachments are kept as one comma-separated URL string: the first upload
                        // sets it, and each later one is appended, e.g. "a.jpg" becomes
                        // "a.jpg,b.jpg" with a count of 2.
                        content.DisputeAttachments = string.IsNullOrEmpty(content.DisputeAttachments) ? media.FileUrl : content.DisputeAttachments + "," + media.FileUrl;
                        content.DisputeAttachmentsCount++;
                        // Redraws only this row, so its holder shows the new attachment count.
                        productDisputeContentAadapter.NotifyItemChanged(attachmentPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the loader, fetches the return reasons only while their list is empty, loads the
        /// order by orderInfoId and then binds the rows. On failure it hides the loader and leaves
        /// Product null, so the next OnResume tries again.
        /// </summary>
        async Task LoadApi()
        {
            try
            {
                lnrLoader.Visibility = ViewStates.Visible;
                if (_productDetailViewModel.OrderReturnTypeItem.Count == 0)
                {
                    await _productDetailViewModel.GetOrderReturnType();
                }
                await _productDetailViewModel.LoadAPIAsync(orderInfoId);
                lnrLoader.Visibility = ViewStates.Gone;
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Takes the product the view model selected and binds its content files as the editable
        /// dispute rows. If there are no content files, an empty list is bound; if the product is
        /// null, nothing is bound.
        /// </summary>
        void BindData()
        {
            try
            {
                _productDetailViewModel.GetProductDetails();
                Product = _productDetailViewModel.Item;
                if (Product == null)
                {
                    return;
                }
                // Both properties now refer to the same list instance, so the edits made in the
                // rows change the product's own content entries.
                Product.DisputeProductContentFiles = Product.ProductContentFiles ?? new List<Content>();
                productDisputeContentAadapter = new ProductDisputeContentAadapter(this, Product.DisputeProductContentFiles);
                disputeItemRecyclerView.SetAdapter(productDisputeContentAadapter);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Picks an image to attach to the content at this position (called by ProductDisputeContentHolder)</summary>
        public void Attachment(int position)
        {
            try
            {
                // Saved for OnActivityResult, which adds the uploaded image URL to this row.
                attachmentPosition = position;
                Intent intent = new Intent();
                intent.SetType("image/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(Intent.CreateChooser(intent, "Select Image"), RequestGalleryId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Validates the rows and sends the return requests. A tap with no disputed rows does
        /// nothing and shows no message.
        /// </summary>
        async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows left at quantity 0 are not disputed and are left out of the request.
                List<Content> lstDispute = Product?.DisputeProductContentFiles?.Where(x => x.ReturnQuantity > 0).ToList();
                if (lstDispute == null || lstDispute.Count == 0)
                {
                    return;
                }
                // Each disputed row needs a chosen reason, and ReturnType stays 0 until one is
                // picked. A single row without a reason blocks the whole submit with an alert.
                if (lstDispute.Any(x => x.ReturnType == 0))
                {
                    this.ShowAlert(LocalizationResources.DisputeItem_Reason, LocalizationResources.Ok);
                    return;
                }

                // All requests carry the same order and line ids. The typed description is sent as
                // the reason, and the reason's display text is used only when ReturnDescription is
                // null.
                List<ReturnOrderModel> lstReturnOrder = lstDispute.Select(x => new ReturnOrderModel
                {
                    OrderInfoId = orderInfoId,
                    OrderLineId = orderLineId,
                    ProductId = x.ProductIds,
                    ReturnType = x.ReturnType,
                    ReasonToReturn = x.ReturnDescription ?? x.ReturnReasonType,
                    Quantity = x.ReturnQuantity,
                    Attachment = x.DisputeAttachments
                }).ToList();

                using (var objService = new OrderService())
                {
                    LoadingIndicator.Instance.Show();
                    var response = await objService.ReturnOrder(lstReturnOrder);
                    LoadingIndicator.Instance.Dismiss();
                    // On success the screen closes through OnBackPressed. Otherwise the server's
                    // message is shown, or a generic message if the response or its message is
                    // null.
                    if (response != null && response.Status == Helpers.StatusType.Success)
                    {
                        OnBackPressed();
                    }
                    else
                    {
                        this.ShowAlert(response?.ErrorMessage ?? LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismisses the loading indicator here too, so an exception thrown by the call
                // does not leave it showing.
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }
        #endregion
    }
}
