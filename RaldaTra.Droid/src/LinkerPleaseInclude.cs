/// <summary>
/// This class is needed to pass certain calms through the mono linker. 
/// Before updating the xamarin forms version of this project, read the following first:
/// https://bugzilla.xamarin.com/show_bug.cgi?id=29360
/// </summary>
namespace RaldaTra.Droid 
{
    public static class LinkerPleaseInclude
    {
        /// <summary>
        /// Only the type reference matters; it keeps ThaiBuddhistCalendar from being linked away.
        /// Assigning the parameter has no effect outside.
        /// </summary>
        public static void IncludeThaiLocale(global::System.Globalization.ThaiBuddhistCalendar include)
        {
            include = new global::System.Globalization.ThaiBuddhistCalendar();
        }
    }
}
