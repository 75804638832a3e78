/*
 * On a click, each of the local player's fire points casts forward, and hits on the opponent ship
 * count down a counter. Every cast that hits something spawns a delayed explosion at the hit
 * point. A second branch handles the opponent's fire points when the other player's fire flag is
 * 1, counting hits on the local ship instead. Start must run first so that the tags and masks are
 * set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Hit :  MonoBehaviour {

    public object player;
    public object opponent;

    public object opponentShip;

    public int layerMask;

    public int layerMask2;

    public int countDown;

	public Transform explosionPrefab;
	public AudioClip explosionSound;

    public object go;

    public void Start()
    {
       go = GameObject.Find ("Player1");

       player = GameMenu.playerController.activePlayer.playerTag;

       // Ten counted hits destroy a ship, and both branches share this one counter.
       countDown = 10;

       if(object.Equals(player, "Player1"))
       {
            opponent = "Player2";
            opponentShip = "Player2Ship";
            layerMask = 256;

            layerMask2 = 512;

        }

       if(object.Equals(player, "Player2"))
       {
            opponent = "Player1";
            opponentShip = "Player1Ship";
            layerMask = 512;

            layerMask2 = 256;

       }

        layerMask2 = ~layerMask2;
        // After inversion each mask hits every layer but one: for Player1, layerMask skips 256 and
        // layerMask2 skips 512.
        layerMask = ~layerMask;
    }


public void Update() {

    Ray ray = new Ray(transform.position,transform.forward);
    RaycastHit hit;

    if(this.tag == player+"FireLeft" || this.tag ==player+ "FireRight")
        if(Input.GetMouseButtonDown(0)) //shoot button
            if(Physics.SphereCast(ray,50,out hit,100000,layerMask)) {

     if(object.Equals(hit.collider.tag, opponentShip))
        countDown--;

   // Starting from 10, the tenth opponent-ship hit reaches 0, spawns a size-5000 blast, logs
   // through the Log on the Player1 object and resets the counter; all other hits spawn size 100.
   if (countDown==0)
     {
        StartCoroutine( fire(hit.point,explosionPrefab,5000) );
        ((GameObject)go).GetComponent<Log>().logging("opponent is destroyed");
        countDown = 10;

      }
      else
      {
         StartCoroutine( fire(hit.point,explosionPrefab,100) );
      }
   }

   if(this.tag == opponent+"FireLeft" || this.tag ==opponent+ "FireRight")
   if(GameMenu.playerController.otherPlayer.isFired == 1  && Physics.SphereCast(ray,50,out hit,100000,layerMask2)) {

     if(object.Equals(hit.collider.tag, player+"Ship"))
        countDown--;

   if (countDown==0)
     {
        StartCoroutine( fire(hit.point,explosionPrefab,5000) );
        countDown = 10;
     }
      else
      {
         StartCoroutine( fire(hit.point,explosionPrefab,100) );
      }

   }
}


  public IEnumerator fire(object point, object explosionPrefab, object size)
  {
  float distance = Vector3.Distance((Vector3)point, transform.position);

  Debug.DrawLine (transform.position,(Vector3)point,Color.red, 10, false);
  // The delay grows with range, so a hit 5000 units away waits 0.5 seconds before its blast
  // spawns.
  yield return new WaitForSeconds(distance/10000);

  Transform explosion = (Transform)Instantiate((Object)explosionPrefab, (Vector3)point, Quaternion.identity);
  ((Detonator)explosion.GetComponent("Detonator")).explodeOnStart = true;
  ((Detonator)explosion.GetComponent("Detonator")).duration= 60;
  ((Detonator)explosion.GetComponent("Detonator")).size= System.Convert.ToSingle(size);

  this.audio.PlayOneShot(explosionSound);
  }


	public void Main () {}

} // hit class
