/*
 * MonoBehaviour whose only content is the nested MenuType enum: MainMenu, MainGame and EndGame.
 */
using UnityEngine;

public class GlobalReferences : MonoBehaviour {
	public enum MenuType {
		MainMenu,
		MainGame,
		EndGame,
	}
}
