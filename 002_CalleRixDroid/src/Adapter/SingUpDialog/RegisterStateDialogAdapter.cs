/*
 * Backs the state picker used during sign-up: a ListView adapter whose rows show each StateModel's
 * LocaleName and highlight the state whose IsSelected flag is set. Rows reuse a holder stored in
 * the row's Tag. Each row's text view carries its current position in its own Tag, so a single
 * click handler can find the tapped state. A tap resets every state's flag, selects the tapped
 * state, hands it to RegisterStateDialogFragment.AddState and redraws so the highlight moves.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Droid.Fragments.SingUp;
using CalleRix.Models;
using System.Collections.Generic;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.SingUpDialog
{
    public class RegisterStateDialogAdapter : BaseAdapter<StateModel>
    {
        private Android.App.Activity _context;
        List<StateModel> _lstStateModels;
        /// <summary>
        /// Receives the chosen state; it is replaced together with the list in UpdateItem.
        /// </summary>
        RegisterStateDialogFragment _stateDialogFragment;

        public RegisterStateDialogAdapter(Android.App.Activity context, List<StateModel> lstStateModels, RegisterStateDialogFragment stateDialogFragment)
        {
            try
            {
                _context = context;
                _lstStateModels = lstStateModels;
                _stateDialogFragment = stateDialogFragment;
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Gives null when no list is set, while Count reads the list without a check.
        /// </summary>
        public override StateModel this[int position]
        {
            get
            {
                if (_lstStateModels != null)
                {
                    return _lstStateModels[position];
                }
                else
                {
                    return null;
                }

            }
        }

        public override int Count
        {
            get
            {
                return _lstStateModels.Count;
            }
        }

        /// <summary>
        /// The boxed position is returned instead of the model; the typed indexer gives the
        /// StateModel.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Read before the try, so an out-of-range position is not caught by the handler below.
            var lstItem = _lstStateModels[position];
            RegisterStateDialogAdapterViewHolder holder = null;
            try
            {
                if (view != null)
                {
                    holder = view.Tag as RegisterStateDialogAdapterViewHolder;
                }

                // A fresh row is inflated when convertView is null or its Tag does not hold a
                // holder of this type.
                if (holder == null)
                {
                    holder = new RegisterStateDialogAdapterViewHolder();
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_state_dialog, null);
                    holder.txtStateName = view.FindViewById<TextView>(Resource.Id.txtStateName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);
                    holder.txtStateName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                    holder.imgSelect.SetColorFilter(Utils.TopNavBackgroundColor);
                    // Unsubscribing first guarantees one handler per text view, and recycled rows
                    // keep the handler attached when they were built.
                    holder.txtStateName.Click -= TxtStateName_Click;
                    holder.txtStateName.Click += TxtStateName_Click;
                    view.Tag = holder;
                }

                // Reset on each bind so a reused row points at the state it now shows.
                holder.txtStateName.Tag = position;
                holder.txtStateName.Text = lstItem.LocaleName;
                // The selected state is drawn in the top navigation colour and every other state
                // in primary_text.
                holder.txtStateName.SetTextColor(lstItem.IsSelected? Utils.TopNavBackgroundColor : new Color(ContextCompat.GetColor(_context, Resource.Color.primary_text)));

            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
            return view;
        }

        void TxtStateName_Click(object sender, EventArgs e)
        {
            try
            {
                // Gets back the position GetView placed in the text view's Tag.
                var position = (int)(sender as TextView).Tag;
                // Because the lambda assigns false to IsSelected, every state's flag is cleared as
                // the list is scanned; the result of FindAll is not used.
                _lstStateModels.FindAll(x => x.IsSelected = false);
                _lstStateModels[position].IsSelected = true;
                // Called after the flag is set, so the fragment receives a state that is already
                // marked selected.
                _stateDialogFragment.AddState(_lstStateModels[position]);
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// Replaces the list and the callback fragment at the same time and refreshes every row.
        /// </summary>
        public void UpdateItem(List<StateModel> lstStateModels, RegisterStateDialogFragment stateDialogFragment)
        {
            try
            {
                _lstStateModels = lstStateModels;
                _stateDialogFragment = stateDialogFragment;
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder stored in the row view's Tag, which needs a Java object, hence the Java.Lang.Object
    /// base.
    /// </summary>
    class RegisterStateDialogAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtStateName { get; set; }
        public ImageView imgSelect { get; set; }
    }
}
