// Stand-in for the Glide image library (Com.Bumptech.Glide): loading "into" an ImageView records
// what was loaded on the view (ImageView.ImageUrl); nothing is fetched or drawn.
using Android.Content;
using Android.Widget;
using Com.Bumptech.Glide.Request;

namespace Android.Widget
{
    public partial class ImageView
    {
        public string ImageUrl { get; set; }
    }
}

namespace Com.Bumptech.Glide
{
    public partial class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager();
    }

    public partial class RequestManager : Java.Lang.Object
    {
        RequestOptions options;
        public RequestManager SetDefaultRequestOptions(RequestOptions options) { this.options = options; return this; }
        public RequestBuilder AsBitmap() => new RequestBuilder(options);
        public RequestBuilder AsDrawable() => new RequestBuilder(options);
        public RequestBuilder Load(object model) => AsDrawable().Load(model);
    }

    public partial class RequestBuilder : Java.Lang.Object
    {
        readonly RequestOptions options;
        object model;
        internal RequestBuilder(RequestOptions options) { this.options = options; }
        public RequestBuilder Load(object model) { this.model = model; return this; }

        // A string model is recorded as is, bytes by their length, a drawable id by its number; no
        // model shows the placeholder.
        public void Into(ImageView view)
        {
            view.ImageUrl = model is byte[] b ? "(" + b.Length + " bytes)"
                : model != null ? model.ToString()
                : options?.Placeholder is int p ? "(placeholder " + p + ")" : null;
        }
    }
}

namespace Com.Bumptech.Glide.Request
{
    public partial class RequestOptions : Java.Lang.Object
    {
        public int? Placeholder { get; private set; }
        public static RequestOptions PlaceholderOf(int resourceId) => new RequestOptions { Placeholder = resourceId };
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public partial class ViewTarget : Java.Lang.Object { }
}

namespace Com.Bumptech.Glide.Load
{
    public enum DecodeFormat { PreferArgb8888, PreferRgb565 }
}
