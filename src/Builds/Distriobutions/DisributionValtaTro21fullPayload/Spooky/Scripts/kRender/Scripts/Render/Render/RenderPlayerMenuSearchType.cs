// What a RenderPlayer menu search looks at: the projects' titles, their keywords or their (synthetic) categories
public enum RenderPlayerMenuSearchType
{
	Title,
	Keyword,
	Category
}
