// Stand-in of Unity's UnityEngine.Store (Unity Channel) and UnityEngine.Assertions namespaces for running the game here:
// the game imports them and uses nothing from them.
namespace UnityEngine.Store
{
	internal static class Imported
	{
	}
}

namespace UnityEngine.Assertions
{
	internal static class Imported
	{
	}
}
