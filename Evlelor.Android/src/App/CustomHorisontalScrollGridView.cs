/*
 * Lays out a list of objects as a horizontally scrolling grid of inflated cell views, filled
 * column by column. Initialize must run first to store the cell layout resource, the binding
 * callback, the click callback and a target row height. SetObjectList then rebuilds every child
 * from scratch: one horizontal LinearLayout holds a vertical LinearLayout per column. Each cell is
 * bound by the setObject callback and reports its list index through the cell-selected callback
 * when clicked.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using Evlelor.Core;
using Android.OS;

namespace Evlelor.App
{
    public class CustomHorisontalScrollGridView : HorizontalScrollView
    {
        public delegate void OnCellSelectedDelegate(View v, int index);
        public delegate void SetObjectDelegate(View v, Object obj);

        private List<Object> objectList;
        private int cellViewResourceLayout;
        private OnCellSelectedDelegate onCellSelectedHandler;
        private SetObjectDelegate setObjectHandler;
        /// <summary>
        /// Stays 1 unless a positive row height is set; once recalculated it keeps that value for
        /// later calls to SetObjectList.
        /// </summary>
        private int rowNumber = 1;
        private int rowHeightDp;

        public CustomHorisontalScrollGridView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CustomHorisontalScrollGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public CustomHorisontalScrollGridView(Context context)
            : base(context)
        {
        }

        protected CustomHorisontalScrollGridView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public void Initialize(int cellViewResourceLayout, 
            OnCellSelectedDelegate onCellSelectedHandler, SetObjectDelegate setObjectHandler,
            int rowHeightDp) 
        {
            this.cellViewResourceLayout = cellViewResourceLayout;
            this.onCellSelectedHandler = onCellSelectedHandler;
            this.setObjectHandler = setObjectHandler;
            this.rowHeightDp = rowHeightDp;
        }

        public void SetObjectList(List<Object> objectList)
        {
            this.objectList = objectList;
            // Old cells are removed before the empty check, so a null or empty list leaves the
            // view blank.
            this.RemoveAllViews();

            if (objectList == null || objectList.Count == 0) {
                return;
            }

            // row container
            LinearLayout lyRows = new LinearLayout(Context);            
            lyRows.Orientation = Orientation.Horizontal;
            if (rowHeightDp > 0) {
                double rowHeightPx = TypedValue.ApplyDimension(ComplexUnitType.Dip, rowHeightDp, Resources.DisplayMetrics);
                // Rows are how many whole row heights fit in the current pixel Height, at least 1.
                // For example, Height 300 px with 48 dp at density 2 (96 px) gives 3 rows, and a
                // view not yet measured (Height 0) gives 1.
                rowNumber = (int)Math.Max(1, Height / rowHeightPx);
            }

            // Ceiling division: 7 objects in 3 rows give 3 columns, and the last column holds only
            // index 6.
            var colNumber = Convert.ToInt32(Math.Ceiling(1.0 * objectList.Count / rowNumber));
            for (int col = 0; col < colNumber; col++) {
                LinearLayout colView = new LinearLayout(Context);
                colView.Orientation = Orientation.Vertical;

                for (int row = 0; row < rowNumber; row++) {
                    // Column-major order: with 3 rows, column 1 holds indices 3, 4 and 5.
                    int index = col * rowNumber + row;
                    if (index < objectList.Count) { 
                        Object obj = objectList[index];
                        LayoutInflater layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                        View cellView = layoutInflater.Inflate(cellViewResourceLayout, null);
                        setObjectHandler(cellView, obj);
                        // index is declared inside the loop, so each click handler captures its
                        // own value.
                        cellView.Click += delegate {
                            onCellSelectedHandler(cellView, index);
                        };
                        colView.AddView(cellView);
                    }
                }
                lyRows.AddView(colView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
            }

            AddView(lyRows, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }
    }
}
