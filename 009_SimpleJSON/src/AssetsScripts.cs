/// <summary>
/// The namespace ServerInteraction names in a using; nothing in it is called.
/// </summary>
namespace Assets.Scripts
{
}
