/*
 * Moves a bot ship every frame. Bots belonging to the other player copy their position and
 * rotation from enemyBots. The local player's bots follow that player's controller and publish
 * their pose into allyBots under their object name.
 */
using UnityEngine;

[System.Serializable]
public class ShipMove : MonoBehaviour {


	public float moveSpeed = 200;
	public int maxDist = 10000;
	public int minDist = 1000;

    private Transform controller;
    private Transform realUserController;
    private Transform realUserShipController;
    private string realPlayerTag;
    private bool isEnemyBot;

    private string id;
    private model.UserData userData;
    private Vector3 vec;

	// Use this for initialization
	public void Start () {
        // ゲームに参加しているプレイヤー（ロボットじゃない）のcontrollerクラスを取得する
        controller = this.transform;
        id = controller.name;
        userData = new model.UserData();
        userData.id = id;
        // The first seven characters of the object name give the owning player's tag, for example
        // "Player2Bot" yields "Player2"; a shorter name makes Substring throw.
        realPlayerTag = id.Substring(0,7);
        if(realPlayerTag != GameMenu.playerController.activePlayer.playerTag) {
            isEnemyBot = true;
        }


        realUserController = GameObject.FindWithTag(realPlayerTag).transform;
        realUserShipController = GameObject.FindWithTag(realPlayerTag+"Ship").transform;
	}

	// Update is called once per frame
	public void Update () {

        // ------------処理を分ける
        // 敵だったらpositionを更新するだけ
        if(isEnemyBot) {
            userData  = GameMenu.playerController.enemyBots[id];
            vec = new Vector3(userData.pX, userData.pY, userData.pZ);
            controller.position = vec;
            vec = new Vector3(userData.dX, userData.dY, userData.dZ);
        	controller.eulerAngles = vec;
            return;
        }

        // Bots take the player's current speed and, below, move at twice that speed.
        moveSpeed = realUserController.GetComponent<characterMovement>().speed ;


        // 目標との間隔の移動制御
		if (!(Vector3.Distance (controller.position, realUserController.position) < minDist+500)){
			controller.LookAt (realUserController) ;
			controller.position += controller.forward * moveSpeed* Time.deltaTime *2;
		} else if (!(Vector3.Distance (controller.position, realUserController.position) < minDist)) {
            controller.position += controller.forward * moveSpeed* Time.deltaTime *2;

		} else {
            // 十分に近づいたら
			controller.forward = realUserController.forward ;
			controller.position += controller.forward * moveSpeed* Time.deltaTime *2;
	    }

        // The same userData object is stored each frame, which keeps the allyBots entry for this
        // id current.
        userData.pX = controller.position.x;
        userData.pY = controller.position.y;
        userData.pZ = controller.position.z;
        userData.dX = controller.eulerAngles.x;
        userData.dY = controller.eulerAngles.y;
        userData.dZ = controller.eulerAngles.z;
        GameMenu.playerController.allyBots[id] = userData;

    }

    public void FixedUpdate () {
    }
}
