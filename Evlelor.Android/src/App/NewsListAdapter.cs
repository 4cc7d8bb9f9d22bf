/*
 * Binds one News item to a reused CellNews row: title, subject, formatted date and day, and a
 * rounded image loaded from the item's URL. Rows are recycled, so openEventsDict, keyed by the row
 * view, serves two purposes: the first time a row is seen its children are rescaled, and on every
 * bind the row's old click handler is removed and replaced by one that opens the details of the
 * news now shown.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Evlelor.Core;

namespace Evlelor.App
{
	/// <summary>
	/// Адаптер для листиков новостей.
	/// </summary>
	internal class NewsListAdapter : CustomAdapter<News>
	{	
		public NewsListAdapter(Context context)	: base(context, Resource.Layout.CellNews)
		{
		}
		
		public override void SetObject(View view, News news)
		{
			var titleText = view.FindViewById<TextView>(Resource.Id.titleText);
			titleText.Text = news.Name;
			
			var dateText = view.FindViewById<TextView>(Resource.Id.newsDateText);
			dateText.Text = news.Date.ToString(Configuration.DateFormat);
			var newsDateWrapper = view.FindViewById<RelativeLayout>(Resource.Id.newsDateWrapper);
			// The wrapper is hidden only when the formatted date is empty.
			if (dateText.Text == string.Empty)
			{
				newsDateWrapper.Visibility = ViewStates.Gone;
			}
			
			var descriptionText = view.FindViewById<TextView>(Resource.Id.descriptionText);
			descriptionText.Text = news.Subject;
			
			var dayText = view.FindViewById<TextView>(Resource.Id.dayText);
			dayText.Text = news.Date.ToString(Configuration.DayFormat);
			
			var image = view.FindViewById<CustomImageView>(Resource.Id.image);
			image.ImageURL = news.PictureListURL;
			// Corner radius is 15 passed through ScreenSizeUtility.Get along WIDTH.
			image.Radius = ScreenSizeUtility.Get(15, ScreenSizeUtility.Orientatation.WIDTH);
			
			// зарание подогнать все, чтобы не было ерунды, когда новый объект - старый урл
			if (!openEventsDict.ContainsKey(view))
			{
				// Runs only for a row not yet in the dictionary; the row gets an entry below, so a
				// recycled row is not rescaled a second time.
				var positionContainer = view.FindViewById<RelativeLayout>(Resource.Id.positionContainer);
				positionContainer.LayoutParameters.Width = ScreenSizeUtility.Get(positionContainer.LayoutParameters.Width,
				                                                                 1f, ScreenSizeUtility.Orientatation.WIDTH);
				positionContainer.LayoutParameters.Height = ScreenSizeUtility.Get(positionContainer.LayoutParameters.Height, 
				                                                                  1f, ScreenSizeUtility.Orientatation.WIDTH);
				
				ScreenSizeUtility.UpdateRelativePosition(image);
				ScreenSizeUtility.UpdateRelativePosition(newsDateWrapper);
				ScreenSizeUtility.UpdateRelativePosition(titleText);
				ScreenSizeUtility.UpdateRelativePosition(descriptionText);
				ScreenSizeUtility.UpdateRelativePosition(dateText);
				ScreenSizeUtility.UpdateRelativePosition(dayText);
			}
			
			if (openEventsDict.ContainsKey(view))
			{
				// Removing the earlier handler keeps a recycled row from also opening the news it
				// showed before.
				view.Click -= openEventsDict[view];
			}
			
			// Reset to null so the += builds a delegate holding only the new lambda, which
			// captures this call's news.
			openEventsDict[view] = null;
			openEventsDict[view] += (object sender, EventArgs e) => {
				var detailsView = new NewsDetailsView(news);
				MenuView.GoTo(detailsView);
			};
			
			// The same delegate stored in the dictionary is attached, so the next bind of this row
			// can remove it.
			view.Click += openEventsDict[view];
		}
		
		/// <summary>
		/// Вид, обработчик открытия.
		/// </summary>
		private Dictionary<View, EventHandler> openEventsDict = new Dictionary<View, EventHandler>();
	}
}
