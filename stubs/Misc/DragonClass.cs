// Stands in for the LetterboxCamera asset demo's dragon, whose fruit and meat counts FoodTracker and GameManager read.
using UnityEngine;

namespace LetterboxCamera
{
    public class DragonClass : MonoBehaviour
    {
        int fruit, meat;

        public int GetFruit() { return fruit; }
        public int GetMeat() { return meat; }
    }
}
