/*
 * Declares a Game class in the AssemblyCSharp namespace that has no members.
 */
namespace AssemblyCSharp {
	public class Game {
	
	
	}
}
