using UnityEngine;

/// <summary>
/// On the board's touch object (a small trigger with a kinematic body that follows the finger): hands
/// each bet area it touches to the board.
/// </summary>
public class TouchHit : MonoBehaviour
{
	public GameBoard gameBoard;

	void OnTriggerEnter2D(Collider2D other)
	{
		gameBoard.DisplayBoardHighlights(other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		gameBoard.DisplayBoardHighlights(other);
	}
}
