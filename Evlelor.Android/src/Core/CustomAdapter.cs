/*
 * Generic list adapter that keeps its items in a List and leaves binding an item to a cell view to
 * the abstract SetObject. GetView reuses the recycled view when one is passed and otherwise
 * inflates the cell layout through the Activity's inflater. It always rebinds the view, so
 * SetObject must overwrite every field that a previous item set.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

namespace Evlelor.Core
{
    public abstract class CustomAdapter <T> : BaseAdapter<T> 
    {
        protected Context context;
        /// <summary>
        /// Starts empty, so Count is 0 until the first SetObjectList runs.
        /// </summary>
        private List<T> objectList = new List<T> (0);
        private int cellViewResourceLayout;

        public CustomAdapter(Context context, int cellViewResourceLayout) 
        {
            this.context = context;
            this.cellViewResourceLayout = cellViewResourceLayout;
        }

        /// <summary>
        /// The context must be an Activity; the new list and the refresh are posted to the UI
        /// thread together so this can be called from any thread.
        /// </summary>
        public void SetObjectList(List<T> list) 
        {
            (context as global::Android.App.Activity).RunOnUiThread (() => {	
                objectList = list;
                NotifyDataSetChanged ();
            });
        }

        #region implemented abstract members of BaseAdapter

        public override long GetItemId(int position)
        {
            // Ids come from the item's hash code, so equal items or hash collisions share an id.
            return objectList[position].GetHashCode();
        }

        public override global::Android.Views.View GetView(
            int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            View view = null;
            if (convertView == null) {
                // Passing parent with attachToRoot false gives the cell the parent's layout
                // parameters without adding it; the list view adds it itself.
                view = (context as global::Android.App.Activity).LayoutInflater.Inflate(cellViewResourceLayout, parent, false);
            }
            else {
                view = convertView;
            }
            T obj = objectList[position];
            SetObject(view, obj);
            return view;
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override Java.Lang.Object GetItem(int position) {
            return base.GetItem (position);
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override int Count {
            get {
                return objectList.Count;
            }
        }

        public override T this [int position] {
            get {
                return objectList[position];
            }
        }
            
        #endregion

        public abstract void SetObject(global::Android.Views.View view, T obj);
    }
}
