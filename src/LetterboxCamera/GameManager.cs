/*
 * Each frame, logs a win message when the player's meat or fruit count equals its target.
 */
using UnityEngine;

namespace LetterboxCamera
{
    public class GameManager : MonoBehaviour
    {
        public DragonClass player;

        public int meatToWin = 3;
        public int fruitToWin = 3;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Either target alone is enough, and the log repeats every frame while the count stays
            // equal.
            if(player.GetMeat() == meatToWin || player.GetFruit() == fruitToWin)
            {
                Debug.Log("You've Won Meat " + player.GetMeat() + " Fruit " + player.GetFruit());
            }

        }
    }
}
