/*
 * Defines the records sent as JSON: a Container holds one player's UserData plus a list of AI
 * agents, and GameEvent carries menu event fields alongside static type and status strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace model
{
    public class Container
    {
        public UserData user;
        public List<UserData> aiAgents;

        public Container()
        {
            // The list is created here so senders can add agents at once; the player record stays
            // null until assigned.
            aiAgents = new List<UserData>();
        }
}

    public class GameEvent
    {

        public static string START_TYPE = "START";
        public static string CREATE_TYPE = "CREATE";
        public static string JOIN_TYPE = "JOIN";

        public static string READY = "READY";
        public static string NOT_READY = "GAME_NOT_READY";

        public static string NEW_PLAYER = "NEW_PLAYER";
        public static string HOST_PLAYER = "HOST_PLAYER";

        public string eventType;
        public string nickName;
        public string agentNumber;
        public int mapId;
        public int spacecraftId;
        public GameEvent() { }

        public string serializeToJSON()
        {
            return JsonConvert.SerializeObject(this);

        }



    }
}
