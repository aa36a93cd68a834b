// Stand-in for Google Play Services Maps (Android.Gms.Maps, .Model) and Android.Gms.Tasks: a map
// fragment whose map records its markers and camera; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public partial interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public partial class MapFragment : Android.App.Fragment
    {
        public GoogleMap Map { get; } = new GoogleMap();
        public void GetMapAsync(IOnMapReadyCallback callback) => Android.Runtime.Host.Post(() => callback.OnMapReady(Map));
    }

    public partial class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings { get; } = new UiSettings();
        public readonly List<Marker> Markers = new List<Marker>();
        public CameraUpdate Camera { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            // A null position is accepted, where Google Maps throws IllegalArgumentException for a
            // marker without one.
            var m = new Marker(options.Position);
            lock (Markers) Markers.Add(m);
            Android.Runtime.Host.Show("map marker: " + m.Position);
            return m;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;
    }

    public partial class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
    }

    public partial class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public static partial class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }
}

namespace Android.Gms.Maps.Model
{
    public partial class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Values are stored as given, whereas the Maps LatLng clamps latitude to -90..90 and wraps
        /// longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => FormattableString.Invariant($"{Latitude},{Longitude}");
    }

    public partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
    }

    public partial class Marker : Java.Lang.Object
    {
        internal Marker(LatLng position) { Position = position; }
        public LatLng Position { get; }
    }
}

namespace Android.Gms.Tasks
{
    public partial interface IOnCompleteListener { }
}
