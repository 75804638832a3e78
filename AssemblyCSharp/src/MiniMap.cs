/*
 * Every frame, this object moves to the local player's position raised 50 units on y, keeping x
 * and z.
 */
using UnityEngine;

[System.Serializable]
public class MiniMap : MonoBehaviour
{
    public object player;

    public void Start()
    {
        player = GameMenu.playerController.activePlayer.playerTag;
    }

    public void Update()
    {
        transform.position = new Vector3(GameObject.FindWithTag((string)player).transform.position.x,GameObject.FindWithTag((string)player).transform.position.y + 50,GameObject.FindWithTag((string)player).transform.position.z);
    }
}
