using RaldaTra.Core.Controls;
using RaldaTra.Droid;
using Xamarin.Forms;

[assembly: ResolutionGroupName("RaldaTra")]
[assembly: ExportEffect(typeof(CapitalizeEntryEffect), nameof(CapitalizeEntryEffect))]
[assembly: ExportEffect(typeof(DisableAutocorrectEffect), nameof(DisableAutocorrectEffect))]
[assembly: ExportRenderer(typeof(FontAwesomeLabel), typeof(FontAwesomeLabelRenderer))]
[assembly: ExportRenderer(typeof(RoundedEntry), typeof(RoundedEntryRenderer))]
[assembly: ExportRenderer(typeof(SearchBar), typeof(GapSearchBarRenderer))]
[assembly: ExportRenderer(typeof(GapWebView), typeof(GapWebViewRenderer))]
[assembly: ExportRenderer(typeof(GestureCapableContentView), typeof(GestureCapableContentViewRenderer))]
[assembly: ExportRenderer(typeof(BindableMap), typeof(BindableMapRenderer))]
[assembly: ExportRenderer(typeof(ViewCell), typeof(TransparentHighlightViewCellRenderer))]
