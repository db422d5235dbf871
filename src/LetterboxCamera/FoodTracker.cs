using UnityEngine;
using UnityEngine.UI;

namespace LetterboxCamera
{
    public class FoodTracker : MonoBehaviour
    {
        public DragonClass dragon;
        public UnityEngine.UI.Text[] textPieces;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Every frame, each text shows fruit plus meat, e.g. 2 fruit and 1 meat shows "3".
            for (int i = 0; i < textPieces.Length; ++i)
            {
                textPieces[i].text = (dragon.GetFruit() + dragon.GetMeat()).ToString();
            }
        }
    }
}
