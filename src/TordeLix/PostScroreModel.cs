/*
 * Holds only the caller's rank and points.
 */
namespace TordeLix
{
    [System.Serializable]
    public class PostScroreModel
    {
        public int MyRank;
        public int MyPoint;
    }
}
