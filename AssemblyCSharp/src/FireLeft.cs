using UnityEngine;

[System.Serializable]
public class FireLeft :  MonoBehaviour {

    public Transform FirePrefab; //Projectile prefab goes here in the IDE

    //name checking variables for instantiated projectiles
    public object isInstantiatedLeft;
    //name checking variables for firing projectiles
    public object isFiringLeft;

    public object player;

    public AudioClip laserSound;

    public object opponent;

    public void Start()
    {
        player = GameMenu.playerController.activePlayer.playerTag;
        if(object.Equals(player, "Player1"))
           opponent ="Player2";
         else if(object.Equals(player, "Player2"))
           opponent ="Player1";
    }

    public void Update()
    {
        if(this.tag == player+"FireLeft" && Input.GetMouseButtonDown(0))
        {
            audio.PlayOneShot(laserSound);
            GameMenu.playerController.activePlayer.isFired = 1;
        }
    }

	public void Main () {}

} // FireLeft class
