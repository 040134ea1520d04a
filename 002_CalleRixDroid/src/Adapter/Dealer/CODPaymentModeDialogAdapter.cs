/*
 * Fills a ListView of payment modes for the payment-mode dialog and highlights the selected one.
 * GetView reuses row views through a holder kept in the view's Tag, and each name label carries
 * its own position in its Tag. Tapping a name clears every selection, marks the tapped mode,
 * passes it to the dialog fragment and redraws the list.
 */
using Android.Graphics;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODPaymentModeDialogAdapter : BaseAdapter<BaseTitleModel>
    {
        Android.App.Activity _context;
        List<BaseTitleModel> _lstPaymentModeModels;
        CODPaymentModeDialogFragment _cODPaymentModeDialogFrg;
        public CODPaymentModeDialogAdapter(Android.App.Activity context, List<BaseTitleModel> lstPaymentModeModels, CODPaymentModeDialogFragment cODPaymentModeDialogFrg)
        {
            try
            {
                _context = context;
                _lstPaymentModeModels = lstPaymentModeModels;
                _cODPaymentModeDialogFrg = cODPaymentModeDialogFrg;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns null instead of indexing when no list has been set.
        /// </summary>
        public override BaseTitleModel this[int position]
        {
            get
            {
                if (_lstPaymentModeModels != null)
                {
                    return _lstPaymentModeModels[position];
                }
                else
                {
                    return null;
                }
            }
        }

        public override int Count
        {
            get { return _lstPaymentModeModels.Count; }
        }

        /// <summary>
        /// Returns the position itself, boxed as a Java object, not the model; use the indexer to
        /// get the model.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = convertView;
            var item = _lstPaymentModeModels[position];

            CODPaymentModeDialogAdapterViewHolder holder = null;

            try
            {
                // A recycled row keeps its holder in Tag, so the view lookups, font, tint and
                // handler wiring below run only for newly inflated rows.
                if (view != null)
                {
                    holder = view.Tag as CODPaymentModeDialogAdapterViewHolder;
                }

                if (holder == null)
                {
                    holder = new CODPaymentModeDialogAdapterViewHolder();
                    view = Android.Views.LayoutInflater.From(_context).Inflate(Resource.Layout.cod_payment_mode_dialog_row, null);

                    holder.txtPaymentModeName = view.FindViewById<TextView>(Resource.Id.txt_payment_mode_name);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.img_select);

                    holder.txtPaymentModeName.SetTypeface(_context.GetGothaProMedium(), TypefaceStyle.Normal);

                    holder.imgSelect.SetColorFilter(Helper.Utils.TopNavBackgroundColor);

                    // Removing the handler before adding it keeps exactly one handler on the
                    // label.
                    holder.txtPaymentModeName.Click -= TxtPaymentModeName_Click;
                    holder.txtPaymentModeName.Click += TxtPaymentModeName_Click;

                    view.Tag = holder;
                }

                // Set on every call, because a recycled label may have shown another position; the
                // click handler reads this value back.
                holder.txtPaymentModeName.Tag = position;

                holder.txtPaymentModeName.Text = item.LocaleTitle;
                // Selected modes use the top navigation color and the others the dark text color,
                // so each redraw shows the current IsSelected flags.
                holder.txtPaymentModeName.SetTextColor(item.IsSelected ? Helper.Utils.TopNavBackgroundColor : new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, Resource.Color.basic_text_color_dark)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        private void TxtPaymentModeName_Click(object sender, EventArgs e)
        {
            try
            {
                int pos = (int)(sender as TextView).Tag;

                // The predicate assigns false to each item, so the call clears every selection;
                // the list it returns is not used. For example, with mode 0 selected and mode 2
                // tapped, mode 0 ends false and mode 2 true.
                _lstPaymentModeModels.FindAll(x => x.IsSelected = false);
                _lstPaymentModeModels[pos].IsSelected = true;

                // Hands the chosen model to the dialog fragment before the list is redrawn.
                _cODPaymentModeDialogFrg.AddPaymentMode(_lstPaymentModeModels[pos]);

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateItem(List<BaseTitleModel> lstPaymentModeModels, CODPaymentModeDialogFragment cODPaymentModeDialogFrg)
        {
            try
            {
                _lstPaymentModeModels = lstPaymentModeModels;
                _cODPaymentModeDialogFrg = cODPaymentModeDialogFrg;

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
    /// </summary>
    class CODPaymentModeDialogAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtPaymentModeName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
