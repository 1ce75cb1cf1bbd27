/*
 * Lists game phases in order, from not started through round playing to game over.
 */
using UnityEngine;

public enum GameState
{
	NotStarted, 
	RoundStarting, 
	RoundPlaying,
    GameOver
}
