// Stand-in for the Parse SDK, which InitializeParseInEditor only imports: the namespace alone.
namespace Parse
{
	internal static class ParseNamespace
	{
	}
}
