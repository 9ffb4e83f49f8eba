/*
 * Shows a GapWebView URL in an Android WebView and sends the view's API key as an X-GAPAPIKEY
 * header only to the host of that starting URL. When an element is attached, Configure records the
 * host and installs a client and a download listener that share it. LoadUri then performs the
 * first load with the header. The client re-issues same-host navigations with the header and
 * mirrors loading state and back history onto the element, while the listener hands downloads to
 * an outside app.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Webkit;
using RaldaTra.Core.Controls;
using Java.Lang;
using Xamarin.Forms.Platform.Android;
using AUri = Android.Net.Uri;
using AWebView = Android.Webkit.WebView;

namespace RaldaTra.Droid
{
    public class GapWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Host of the element's Url when it was attached; the key is only ever attached to
        /// requests for this host.
        /// </summary>
        private string OriginalHost { get; set; }

        public GapWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                CleanUp();
            }

            if (e.NewElement != null)
            {
                Configure();
                LoadUri(Android.Net.Uri.Parse((e.NewElement as GapWebView).Url));
            }
        }

        private void Configure()
        {
            OriginalHost = Android.Net.Uri.Parse((Element as GapWebView).Url).Host;
            Control.SetWebViewClient(new GapWebViewClient(Element as GapWebView, OriginalHost));
            Control.SetDownloadListener(new GapDownloadListener(Context, (Element as GapWebView).ApiKey, OriginalHost));
            // Stops scripts in pages loaded from file URLs from reading content of any origin.
            Control.Settings.AllowUniversalAccessFromFileURLs = false;
        }

        private void LoadUri(AUri uri)
        {
            var headers = new Dictionary<string, string>()
            {
                { "X-GAPAPIKEY", (Element as GapWebView).ApiKey }
            };

            Control.LoadUrl(uri.ToString(), headers);
        }

        private void CleanUp()
        {
        }

        public class GapWebViewClient : WebViewClient
        {
            private GapWebView GapWebView { get; set; }

            private string OriginalHost { get; set; }

            public GapWebViewClient(GapWebView gapWebView, string originalHost)
            {
                GapWebView = gapWebView;
                OriginalHost = originalHost;
            }

            public override bool ShouldOverrideUrlLoading(AWebView view, string url)
            {
                var uri = Android.Net.Uri.Parse(url);
                // The host match ignores case, so the same host written in capitals still gets the
                // key. The null check matters because string.Equals of two nulls is true: without
                // it, a hostless URL would match when the starting URL also had no host.
                if (string.Equals(uri.Host, OriginalHost, StringComparison.OrdinalIgnoreCase) && uri.Host != null)
                {
                    var headers = new Dictionary<string, string>()
                    {
                        { "X-GAPAPIKEY", GapWebView.ApiKey }
                    };

                    // Returning true tells the WebView the navigation is handled; this reload is
                    // what carries the header. Returning false lets other hosts load normally,
                    // without the key.
                    view.LoadUrl(uri.ToString(), headers);
                    return true;
                }
                return false;
            }

            public override void OnPageFinished(AWebView view, string url)
            {
                base.OnPageFinished(view, url);
                // HasHistory follows CanGoBack after each finished page so the element can offer
                // back navigation.
                GapWebView.HasHistory = view.CanGoBack();
                GapWebView.IsLoading = false;
            }

            public override void OnPageStarted(AWebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                GapWebView.IsLoading = true;
            }
        }

        private class GapDownloadListener : Java.Lang.Object, IDownloadListener
        {
            private Context Context { get; set; }

            private string ApiKey { get; set; }

            private string OriginalHost { get; set; }

            public GapDownloadListener(Context context, string apiKey, string originalHost)
            {
                Context = context;
                ApiKey = apiKey;
                OriginalHost = originalHost;
            }


            public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
            {
                var uri = Android.Net.Uri.Parse(url);
                // Downloads are passed to an external app. The key is passed in
                // Browser.ExtraHeaders only for the original host; a URL without a host, such as
                // a blob or data download, gets no key.
                var intent = new Intent(Intent.ActionView, uri);
                if (string.Equals(uri.Host, OriginalHost, StringComparison.OrdinalIgnoreCase) && uri.Host != null)
                {
                    var bundle = new Bundle();
                    bundle.PutString("X-GAPAPIKEY", ApiKey);
                    intent.PutExtra(Android.Provider.Browser.ExtraHeaders, bundle);
                }

                // NewTask lets the activity start even when Context is not an activity.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
                Context.StartActivity(intent);
            }
        }
    }
}
