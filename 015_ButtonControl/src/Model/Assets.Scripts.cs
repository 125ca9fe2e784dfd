// GameState.cs imports Assets.Scripts, a namespace the project names but never fills; it is declared here
// so the import resolves. Nothing in it is used.
namespace Assets.Scripts
{
}
