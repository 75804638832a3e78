using UnityEngine;

[System.Serializable]
public class Log : MonoBehaviour {

		public bool flag;

        public void OnGUI() {
            // Make a button. We pass in a rect defining where it is on the screen and the text to display on it.
            if(GUI.Button(new Rect(0,Screen.height - 20,40,20),"Logs")){
                if(flag) flag = false;else flag=true;
            }
            if(flag)
                GUI.Box(new Rect(0,Screen.height-50,Screen.width,100),gameLog);
        }

        public void Start()
		{
                Main();
                logs = new string[5];

		}

        public void Update() {
        }

        public string gameLog="";

        public void logging(object log) {
            gameLog="";
                for(int u=4; u>0; u=u-1)
                   logs[u]=logs[u-1];

                logs[0]=(string)log;

                for(int k=0; k<5; k=k+1)
                    gameLog=gameLog+logs[k] + "\n";


        }

		public string[] logs;

		public void Main()
		{

			Application.runInBackground=true;

		}

} // Log class
