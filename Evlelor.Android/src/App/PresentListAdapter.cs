/*
 * Binds presents to recycled list rows and opens a PresentDetailsView through MenuView.GoTo when a
 * row is tapped. A per-view dictionary of click handlers replaces the stale handler on each
 * rebind. It also marks the views whose sizes were already scaled, so scaling happens once per
 * view.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Evlelor.Core;

namespace Evlelor.App
{
	class PresentListAdapter : CustomAdapter<Present>
	{
		private Dictionary<View, EventHandler>	openEventsDict	= new Dictionary<View, EventHandler>();

		public PresentListAdapter (Context context) : base (context, Resource.Layout.item_present_list)
		{
		}

		public override void SetObject(View view, Present present)
		{
			TextView		presentTitle				= view.FindViewById<TextView> (Resource.Id.presentTitle);
			presentTitle.Text						= present.name;
			// Lets a long title scroll inside its text view.
			presentTitle.MovementMethod				= new ScrollingMovementMethod ();

			RelativeLayout 	presentBalanceContainer		= view.FindViewById<RelativeLayout> (Resource.Id.presentBalanceContainer);
			TextView		presentBalance				= view.FindViewById<TextView> (Resource.Id.presentBalance);
			presentBalance.Text						= present.price.ToString();
			TextView		presentDescription			= view.FindViewById<TextView> (Resource.Id.presentDescription);
			// The short description is cut to at most 65 characters, so 80 characters show only
			// the first 65. It must not be null, since its Length is read.
			if (present.description_short.Length <= 65)
			{
				presentDescription.Text				= present.description_short;
			}
			else
			{
				presentDescription.Text				= present.description_short.Substring(0, 65);
			}
			CustomImageView presentImageBackground	= view.FindViewById<CustomImageView> (Resource.Id.actionImageBackground);
			presentImageBackground.ImageURL			= present.picture_list_url;
			presentImageBackground.Radius			= ScreenSizeUtility.Get(15, ScreenSizeUtility.Orientatation.WIDTH);
			TextView		presentDate				= view.FindViewById<TextView> (Resource.Id.presentDate);


			// Scaling runs only on a view's first bind, because each pass multiplies the current
			// sizes again. The row container and the image are looked up by the same ids the
			// action list row uses.
			if (!openEventsDict.ContainsKey (view))
			{
				var layoutPresentItem = view.FindViewById<RelativeLayout> (Resource.Id.layoutActionItem);
				layoutPresentItem.LayoutParameters.Width			= ScreenSizeUtility.Get(layoutPresentItem.LayoutParameters.Width, 1, ScreenSizeUtility.Orientatation.WIDTH);
				layoutPresentItem.LayoutParameters.Height			= ScreenSizeUtility.Get(layoutPresentItem.LayoutParameters.Height, 1, ScreenSizeUtility.Orientatation.WIDTH);
				ScreenSizeUtility.UpdateRelativePosition			(presentImageBackground);
				ScreenSizeUtility.UpdateRelativePosition			(presentBalanceContainer);
				ScreenSizeUtility.UpdateRelativePosition			(presentTitle);
				ScreenSizeUtility.UpdateRelativePosition			(presentDescription);
				ScreenSizeUtility.UpdateRelativePosition			(presentBalance);
				ScreenSizeUtility.UpdateRelativePosition			(presentDate);
			}

			// The old handler is removed so that one tap on a recycled row opens only the present
			// it now shows.
			if (openEventsDict.ContainsKey (view))
			{
				view.Click -= openEventsDict [view];
			}

			openEventsDict [view] 								= null;
			openEventsDict [view]								+= (sender, e) =>
			{
				var presentDetailsView = new PresentDetailsView(present);
				MenuView.GoTo(presentDetailsView);
			};

			view.Click											+= openEventsDict [view];
		}
	}
}
