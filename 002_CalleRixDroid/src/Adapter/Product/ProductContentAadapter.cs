/*
 * Shows a list of Content items in a RecyclerView. It inflates ProductContentlistitem for each row
 * and hands the item at that position to ProductContentHolder.BindData. The list is held by
 * reference, and UpdateItem swaps in a new list and redraws every row with NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Fragments.Cart;
using CalleRix.Droid.Fragments.Product;
using CalleRix.Models;
using CalleRix.ViewModels;
using static CalleRix.Droid.Helper.Utils;

namespace CalleRix.Droid.Adapter.Product
{
	public class ProductContentAadapter : RecyclerView.Adapter
	{
		Android.App.Activity _context;
		List<Content> _lstproductcontent;

		public ProductContentAadapter(Android.App.Activity context, List<Content> lstproductcontent)
		{
			_context = context;
			_lstproductcontent = lstproductcontent;
		}

		/// <summary>
		/// A null list makes this getter throw.
		/// </summary>
		public override int ItemCount => _lstproductcontent.Count;

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			try
			{
				// The as-cast yields null for any other holder type; the resulting exception is
				// logged and the row is left unbound.
				ProductContentHolder ProductContentHolder = holder as ProductContentHolder;
				ProductContentHolder.BindData(_lstproductcontent[position]);

			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ProductContentlistitem, parent, false);
			var vh = new ProductContentHolder(itemView, _context);
			return vh;
		}

		public void UpdateItem(List<Content> lstproductcontent)
		{
			try
			{
				_lstproductcontent = lstproductcontent;
				NotifyDataSetChanged();
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

	}
}
