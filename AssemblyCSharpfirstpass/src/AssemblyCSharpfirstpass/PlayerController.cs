/*
 * Holds the session state that the lobby screens share through GameMenu.playerController: both
 * players, the game settings, and the ally and enemy bot tables keyed by ship id. Both event
 * builders read activePlayer, so it must be assigned before either is called. They return the
 * serialized GameEvent text for the caller to send.
 */
#define DEBUG

using AssemblyCSharpfirstpass;

using model;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
    public class PlayerController
    {
        // bots
        public Dictionary<string, model.UserData> allyBots;
        public Dictionary<string, model.UserData> enemyBots;

        // players
        public GlobalUser activePlayer;
        public GlobalUser otherPlayer;

        // attributes
        /*
         * agent-number    The number of agents to be represented by bots in the game. A value of 0 indicates that each player has one agent; higher numbers indicate additional agents. */
        public string gameName;
        public string agentNumber;
        public string difficulty;
        public int mapId;

        /// <summary>
        /// Both tables start empty so the screens can Add to them straight away.
        /// </summary>
        public PlayerController()
        {
            // init bot dictionaries
            allyBots = new Dictionary<string, UserData>();
            enemyBots = new Dictionary<string, UserData>();
        }

        public string createGameEvent()
        {
            GameEvent gameEvent = new GameEvent();
            // eventType client->subscriber
            gameEvent.eventType = GameEvent.CREATE_TYPE;
            gameEvent.nickName = this.activePlayer.playerName;
            return gameEvent.serializeToJSON();
        }

        public string joinGameEvent()
        {
            GameEvent gameEvent = new GameEvent();
            // eventType client->subscriber
            gameEvent.eventType = GameEvent.JOIN_TYPE;
            gameEvent.nickName = this.activePlayer.playerName;
            return gameEvent.serializeToJSON();
        }        
    }
}
