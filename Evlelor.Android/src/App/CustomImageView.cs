/*
 * Shows an image identified by a URL string, first from a local file cache and otherwise by
 * handing the URL to the shared ImageLoaderThread, with optional rounded-corner clipping. Setting
 * ImageURL resets the loading state and shows the NoImageResource placeholder. The next OnDraw
 * resolves the view-specific URL once, tries to decode the cached file under the personal folder's
 * img directory, and marks the check done whether or not that succeeds. Invalidate is rerouted to
 * the UI thread, so the view must live in an Activity and can be invalidated from background
 * threads.
 */
using System;
using System.Threading;

using Android.App;
using Android.Runtime;
using Android.Util;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;

using Evlelor.Core.PlatformUtilities;

namespace Evlelor.App
{
    public class CustomImageView : ImageView
    {
        private string imageURL;
        /// <summary>
        /// Set after the first cache lookup, so the file is read at most once per ImageURL value.
        /// </summary>
        private bool checkedImage;
        /// <summary>
        /// Resolved download URL; it is cleared with each new ImageURL so it is recomputed for the
        /// new value.
        /// </summary>
        private string url;

        public CustomImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CustomImageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public CustomImageView(Context context)
            : base(context)
        {
        }

        protected CustomImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int NoImageResource { get; set; }

        public int LoagingImageResource { get; set; }

        public float Radius { get; set; }

        public string ImageURL
        {
            get { return imageURL; }
            set
            {
                Console.WriteLine("CustomImageView set imageURL = " + ImageURL + " " + this);
                Loaded = false;
                checkedImage = false;
                url = null;
                imageURL = value;
                if (NoImageResource > 0) {
                    SetImageResource(NoImageResource);
                }
            }
        }

        public bool Loaded { get; set; }

        protected override void OnDraw(Canvas canvas)
        {
            if (ImageURL != null && ImageURL.Trim() != string.Empty) {
                Console.WriteLine("CustomImageView.OnDraw " + this);
                Console.WriteLine("CustomImageView.imageURL = " + ImageURL);
                if (!Loaded && !checkedImage) {
                    if (url == null) {
                        url = ImageUtility.PictureURLForView(ImageURL, this);
                    }
                    Bitmap bitmap = null;
                    string fileName = System.IO.Path.GetFileName(url);
                    string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(documents, "img"));
                    // The cache file is named after the last path segment of the resolved URL, so
                    // two URLs sharing a file name map to the same file.
                    string filePath = System.IO.Path.Combine(documents, "img/" + fileName);
                    try {
                        bitmap = ImageUtility.DecodeImageFile(filePath, this);
                        if (bitmap != null) {
                            Loaded = true;
                            SetImageBitmap(bitmap);
                        }
                    }
                    catch (Exception ex) {
                        Console.WriteLine(ex.StackTrace);
                    }
                    checkedImage = true;
                }
                // Runs on every draw while nothing is loaded, including right after a failed cache
                // read, and each time queues the URL from a fresh thread.
                if (!Loaded) {
                    new Thread(() =>
                        ImageLoaderThread.Instance.AddImage(url, this)
                    ).Start();
                }
            }

            // Clipping to a path is unsupported on some hardware-accelerated canvases; in that
            // case the exception is swallowed and the image is drawn unclipped.
            if (Radius > 0) {
                try {
                    Android.Graphics.Path clipPath = new Android.Graphics.Path();
                    RectF rect = new RectF(0, 0, Width, Height);
                    clipPath.AddRoundRect(rect, Radius, Radius, Android.Graphics.Path.Direction.Cw);
                    canvas.ClipPath(clipPath);
                }
                catch (Java.Lang.UnsupportedOperationException) {
                }
            }
            base.OnDraw(canvas);
        }

        public override void Invalidate()
        {
            ((Activity)Context).RunOnUiThread(() => {
                base.Invalidate();
            });
        }
    }
}
