/*
 * Fills one leaderboard row with a nickname and points, and either a rank avatar for the top three
 * or a rank label otherwise.
 */
using TordeLix;
using UnityEngine;

public class LeaderBoardRow : MonoBehaviour
{
    public LeaderBoardController controller;
    public UILabel NickNameLable;
    public UILabel CoinsLable;
    public UISprite AvatarSprite;
    public UILabel ranklable;


    /// <summary>
    /// Ranks 1 to 3 show the sprite named by rank, e.g. Rank 2 uses "LeaderBoard_avatar_2", with an
    /// empty label. Rank 0 shows "-". Any other rank, negative included, shows its number with the
    /// avatar hidden.
    /// </summary>
    public void SetData(MergedLeaderBoardRank data)
    {
        NickNameLable.text = data.Nickname;
        CoinsLable.text = data.Point.ToString();

        if (data.Rank > 0 && data.Rank <= 3)
        {
            ranklable.text = string.Empty;
            AvatarSprite.spriteName = "LeaderBoard_avatar_" + data.Rank;
            AvatarSprite.gameObject.SetActive(true);
        }
        else
        {
            if(data.Rank == 0)
            {
                ranklable.text = "-";
            }else
            {
                ranklable.text = data.Rank.ToString();
            }
            
            AvatarSprite.gameObject.SetActive(false);
        }
    }
}
