/*
 * Holds one player's identity, tags and UDP port numbers, and converts between that player's scene
 * objects and a UserData record. getUserData reads the position and rotation of the object tagged
 * playerTag and the local rotation of the object tagged shipTag, so setTag must run after
 * playerTag is set. The static setUserData does the reverse for incoming records, writing into the
 * objects whose tags come from the record's id.
 */
using UnityEngine;
using System.Net.Sockets;
using model;
using Newtonsoft.Json;


namespace AssemblyCSharpfirstpass
{
public class GlobalUser : MonoBehaviour {


    
    public string playerName;
    public string playerTag;
    public int spacecraftId;
    public UserData jsonSerializableData;
    public string shipTag;
    public string status;
    public int isFired;
    public int porticoReceivePort;
    public int porticoSendPort;

    public   GlobalUser()
    {
        isFired = 0;
        status = "Game is not Ready!";
        jsonSerializableData = new UserData();
        // playerName is still unset when the constructor runs, so this id keeps that default until
        // getUserData replaces it with playerTag.
        jsonSerializableData.id = playerName;
    }

    public void setTag()
    {
        // For example, playerTag "Player2" gives "Player2Ship"; setUserData builds the same suffix
        // for records that are not bots.
        shipTag = playerTag + "Ship";
    }



    public UserData getUserData()
    {



        jsonSerializableData.pX = GameObject.FindWithTag(playerTag).transform.position.x;
        jsonSerializableData.pY = GameObject.FindWithTag(playerTag).transform.position.y;
        jsonSerializableData.pZ = GameObject.FindWithTag(playerTag).transform.position.z;

        jsonSerializableData.dX = GameObject.FindWithTag(playerTag).transform.eulerAngles.x;
        jsonSerializableData.dY = GameObject.FindWithTag(playerTag).transform.eulerAngles.y;
        jsonSerializableData.dZ = GameObject.FindWithTag(playerTag).transform.eulerAngles.z;

        jsonSerializableData.lEAX = GameObject.FindWithTag(shipTag).transform.localEulerAngles.x;
        jsonSerializableData.lEAY = GameObject.FindWithTag(shipTag).transform.localEulerAngles.y;
        jsonSerializableData.lEAZ = GameObject.FindWithTag(shipTag).transform.localEulerAngles.z;
        // The fire flag is copied here, and ConnectionManager resets it to 0 right after reading,
        // so each shot goes out in one frame's record.
        jsonSerializableData.isFired = isFired;
        
        jsonSerializableData.id = playerTag;


        return jsonSerializableData;
    }

    public static void setUserData(UserData userData, bool isBot)
    {
        string objTag = userData.id;
        
        // A bot uses its own id tag for the local rotation too; a player's local rotation goes to
        // the separate object tagged id + "Ship".
        if (!isBot)
        {
            objTag = userData.id + "Ship";
        }

        string playerTag = userData.id;


        Vector3 pos = new Vector3(userData.pX, userData.pY, userData.pZ);
        GameObject.FindWithTag(playerTag).transform.position = pos;

        Vector3 dir = new Vector3(userData.dX, userData.dY, userData.dZ);
        GameObject.FindWithTag(playerTag).transform.eulerAngles = dir;

        Vector3 localEulerAngles = new Vector3(userData.lEAX, userData.lEAY, userData.lEAZ);
        GameObject.FindWithTag(objTag).transform.localEulerAngles = localEulerAngles;
    }

}
}
