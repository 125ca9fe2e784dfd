/*
 * UIController compares these values to choose slide direction, so order matters.
 */
namespace ValnoTia
{
	public enum MainScreens
	{
		Home,
		MyGames,
		AllGames
	}
}
