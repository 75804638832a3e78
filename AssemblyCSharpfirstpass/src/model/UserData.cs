/*
 * Plain data record for one ship: a fired flag, position, direction and look-at coordinates, and
 * an id such as Player1Bot1Ship.
 */
namespace model
{
    public class UserData
    {
        //is fired
        public int isFired;
        //position
        public float pX;
        public float pY;
        public float pZ;
        //direction
        public float dX;
        public float dY;
        public float dZ;
        //lookAt
        public float lEAX;
        public float lEAY;
        public float lEAZ;
        //the id of the user
        public string id;

        public UserData()
        {
        
        }      

    }
}
