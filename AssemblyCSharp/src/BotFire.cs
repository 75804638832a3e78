/*
 * Start derives opponent names and a layer mask from the active player's tag; Main does nothing.
 */
using UnityEngine;

[System.Serializable]
public class BotFire : MonoBehaviour {

	public object player;
	public object opponent;
	public object opponentShip;
	public int layerMask;

	public Transform FirePrefab;
	public object isInstantiated;
	public object counter;

	public void Start(){
		player = GameMenu.playerController.activePlayer.playerTag;

		if(object.Equals(player, "Player1")){
			opponent = "Player2";
			opponentShip = "Player2Ship";
			layerMask = 256;
		}
		if(object.Equals(player, "Player2")){
			opponent = "Player1";
			opponentShip = "Player1Ship";
			layerMask = 512;
		}
		// Inverting keeps every layer except the one bit that was set, so 256 becomes -257; a tag
		// matching neither player leaves 0, which inverts to -1, meaning all layers.
		layerMask = ~layerMask;
		counter = 0;
	}


	public void Main () {}

} // BotFire class
