using UnityEngine;

/// <summary>
/// The two fighters of the next match, their names and countries, and the move to the fight scene.
/// </summary>
public class ControllerScript : MonoBehaviour {

	public static int team1;
	public static int team2;

	// The fight scene's index in the build.
	const int gamePlayScene = 2;

	// Index 0 is unused: boxers and teams are numbered from 1 to 30.
	static readonly string[] playerNames = { "",
		"Iron Mike", "Rocky Stone", "Joe Thunder", "Sugar Ray", "Big George", "Tommy Hands", "Kid Lightning", "Marco Bull",
		"Ivan Drago", "Leon Storm", "Carlos Fuego", "Jack Hammer", "Hiro Tanaka", "Omar Lion", "Pete Crusher", "Nico Blaze",
		"Sam Brick", "Tony Steel", "Vlad Rock", "Diego Fury", "Max Power", "Luis Cobra", "Ben Tank", "Raj Tiger",
		"Ali Falcon", "Kenji Wolf", "Sven Viking", "Paulo Jaguar", "Chen Dragon", "Ade Panther" };

	// A team's name is also the name of its flag sprite.
	static readonly string[] teamNames = { "",
		"USA", "Mexico", "Russia", "UK", "Cuba", "Philippines", "Ukraine", "Japan",
		"Germany", "France", "Brazil", "Argentina", "Italy", "Spain", "Canada", "Australia",
		"Kazakhstan", "Nigeria", "Ghana", "South Africa", "Puerto Rico", "Ireland", "Poland", "India",
		"China", "Korea", "Sweden", "Turkey", "Egypt", "Thailand" };

	public static string getPlayerNameInt (int number) {
		return playerNames [number];
	}

	public static string getTeamNameInt (int number) {
		return teamNames [number];
	}

	public static void LoadGamePlayScene () {
		Application.LoadLevel (gamePlayScene);
	}
}
