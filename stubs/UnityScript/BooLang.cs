// Marker of the Boo.Lang namespace: converted scripts say `using Boo.Lang;` but use nothing from it.
namespace Boo.Lang
{
	internal static class BooLangNamespace
	{
	}
}
