// Stand-in for ootii's Message Dispatcher asset: the game only imports its namespace (using com.ootii.Messages;).
namespace com.ootii.Messages
{
	// placeholder so the namespace exists
	internal static class Placeholder { }
}
