// Stand-in for the RTLNS right-to-left text plug-in (not available here): the text direction that the project's language data names.
namespace RTLNS
{
	public enum TextDirection { LeftToRight, RightToLeft }
}
