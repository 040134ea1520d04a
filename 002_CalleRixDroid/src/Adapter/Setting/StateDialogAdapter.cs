/*
 * Backs a state-picker list shown in a dialog. Each row shows a StateModel's LocaleName in the
 * top-nav colour when selected and in black otherwise. Tapping a name clears all selections and
 * marks the tapped state. It then passes that state to StateDialogFragment.AddState and redraws
 * the list.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using CalleRix.Droid.Fragments.Setting;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Setting
{
    public class StateDialogAdapter : BaseAdapter<StateModel>
    {
        private Android.App.Activity _context;
        private List<StateModel> _lstStateModels;
        private StateDialogFragment _stateDialogFragment;

        public StateDialogAdapter(Android.App.Activity context, List<StateModel> lstStateModels, StateDialogFragment stateDialogFragment)
        {
            try
            {
                _context = context;
                _lstStateModels = lstStateModels;
                _stateDialogFragment = stateDialogFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns null instead of indexing when no list has been supplied.
        /// </summary>
        public override StateModel this[int position]
        {
            get
            {
                if (_lstStateModels != null)
                {
                    return _lstStateModels[position];
                }
                return null;
            }
        }

        public override int Count
        {
            get { return _lstStateModels.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses the holder stored in convertView's Tag when there is one; otherwise it inflates a
        /// row, looks up its views and wires the click once for that row. The row position is
        /// written to the TextView's Tag on every call, because a reused view may now stand for a
        /// different position.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            Android.Views.View view = convertView;
            StateModel Item = _lstStateModels[position];
            StateDialogAdapterViewHolder holder = null;
            try
            {
                if (view != null)
                    holder = view.Tag as StateDialogAdapterViewHolder;

                if (holder == null)
                {
                    holder = new StateDialogAdapterViewHolder();
                    view = Android.Views.LayoutInflater.From(_context).Inflate(Resource.Layout.LayoutStateDialog, null);
                    holder.txtStateName = view.FindViewById<TextView>(Resource.Id.txtName);
                    holder.imgSelect = view.FindViewById<ImageView>(Resource.Id.imgSelect);
                    holder.txtStateName.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);

                    holder.imgSelect.SetColorFilter(Helper.Utils.TopNavBackgroundColor);

                    holder.txtStateName.Click -= TxtStateName_Click;
                    holder.txtStateName.Click += TxtStateName_Click;
                    view.Tag = holder;
                }
                holder.txtStateName.Tag = position;
                holder.txtStateName.Text = Item.LocaleName;

                holder.txtStateName.SetTextColor(Item.IsSelected ? Helper.Utils.TopNavBackgroundColor
                        : new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(_context, (Resource.Color.colorBlack))));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return view;
        }

        private void TxtStateName_Click(object sender, EventArgs e)
        {
            try
            {
                int position = (int)(sender as TextView).Tag;
                // The lambda assigns false to IsSelected on every state as a side effect.
                // FindAll's returned list is discarded, so this line only clears all selections
                // before the tapped one is set.
                _lstStateModels.FindAll(x => x.IsSelected = false);
                _lstStateModels[position].IsSelected = true;
                _stateDialogFragment.AddState(_lstStateModels[position]);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Swaps in a new state list and callback fragment, then redraws every row.
        /// </summary>
        public void UpdateItem(List<StateModel> lstStateModels, StateDialogFragment stateDialogFragment)
        {
            try
            {
                _lstStateModels = lstStateModels;
                _stateDialogFragment = stateDialogFragment;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so an instance can be stored in View.Tag and retrieved from a
    /// recycled row.
    /// </summary>
    class StateDialogAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtStateName { get; set; }

        public ImageView imgSelect { get; set; }
    }
}
