/*
 * When this object's character controller touches any collider, the local player's ship explodes
 * and that player's controls and effects are switched off. The collider's tag is only printed, so
 * every collision triggers this.
 */
using UnityEngine;

[System.Serializable]
public class CollisionEffect : MonoBehaviour
{
    public Transform explosionPrefab;
    public AudioClip explosionSound;

    public AudioClip fireSound;
    public object player;

    public void Start()
    {
        player = GameMenu.playerController.activePlayer.playerTag;
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
           print (hit.collider.tag);

            // The player tag is joined with suffixes to find the local player's own ship, so the
            // blast is placed on that ship, not on whatever was hit.
            Transform explosion = (Transform)Instantiate(explosionPrefab, GameObject.FindWithTag(player+"Ship").transform.position, Quaternion.identity);
            ((Detonator)explosion.GetComponent("Detonator")).explodeOnStart = true;
            ((Detonator)explosion.GetComponent("Detonator")).duration= 1000;
            ((Detonator)explosion.GetComponent("Detonator")).destroyTime = 1000;
            ((Detonator)explosion.GetComponent("Detonator")).size= 500;

            this.audio.PlayOneShot(explosionSound);

            this.audio.PlayOneShot(fireSound);

            // These calls turn off movement, rotation, both engine emitters and both fire scripts;
            // if any FindWithTag returns null, the call on it throws and the later lines are
            // skipped.
            GameObject.FindWithTag((string)player).GetComponent<characterMovement>().enabled=false;
            GameObject.FindWithTag(player+"Ship").GetComponent<rotateShip>().enabled=false;
            GameObject.FindWithTag(player+"OuterCoreLeft").particleEmitter.emit = false;
            GameObject.FindWithTag(player+"OuterCoreRight").particleEmitter.emit = false;
            GameObject.FindWithTag(player+"FireLeft").GetComponent<FireLeft>().enabled=false;
            GameObject.FindWithTag(player+"FireRight").GetComponent<FireRight>().enabled=false;
    }
}
