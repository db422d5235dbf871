/*
 * Draws one club's bar in a team leaderboard. SetData applies the club's colors, name, points and
 * logo. On enable, when canDraw is set, the bar grows from a height of 140 toward a target scaled
 * by the team's share of maxTeamScore, and the score label counts up with it.
 */
using DG.Tweening;
using TordeLix;
using UnityEngine;

public class LeagueItemRow : MonoBehaviour
{
    public int teamId;
    public string teamName;
    public UISprite labelBack;
    public UILabel scoreLable;
    public UITexture pipe;
    public UI2DSprite logo;
    public int teamScore = 0;
    public bool canDraw = false;

    public Color teamHColor;
    public Color teamLColor;

    public float maxTeamScore = 1;

    public void OnEnable()
    {
        if (canDraw)
        {

            float start = 140;
            float end = 550;

            // The current event's leaderboard type sets the bar's top height: 550 for MaxRatio,
            // otherwise 920.
            if (PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.
                teamLeaderboardsTpe == TordeLix.EventClub.TeamLeaderBoardType.MaxRatio)
            {
                end = 550;
            }
            else
            {
                end = 920;
            }
            // For example, score 50 with maxTeamScore 100 under MaxRatio gives 0.5 × (550 − 140) +
            // 140 = 345.
            var target = ((float)this.teamScore / maxTeamScore) * (end - start) + start;
            DOTween.To(() => start, x => start = x, target, 2).OnUpdate(() =>
            {
                // The label maps the current height back to a score, so at height 345 it reads
                // (345 − 140) / 410 × 100 = 50.
                scoreLable.text = NumberFormatter.getHumanReadableInt(Mathf.RoundToInt(((start - 140f) / (end - 140f)) * maxTeamScore));
                pipe.height = (int)start;
            }).SetEase(Ease.OutCubic);
        }
    }

    internal void SetData(LeaderBoardClubRank item, EventClubClass club)
    {
        // The parse results are not checked. The high color tints the gradient bottom and the
        // label background, and the low color tints the gradient top.
        ColorUtility.TryParseHtmlString(club.extra.lColor, out teamLColor);
        ColorUtility.TryParseHtmlString(club.extra.hColor, out teamHColor);
        this.teamName = club.Title;
        this.teamScore = item.Point;
        this.name = this.teamName;
        this.pipe.GetComponent<UIBasicSprite>().mGradientBottom = teamHColor;
        this.pipe.GetComponent<UIBasicSprite>().mGradientTop = teamLColor;
        // The logo loads from Resources/Flags by club title, with a "_Home" suffix when the club's
        // puckId is not in the National league.
        this.logo.sprite2D = Resources.Load<Sprite>("Flags/" + this.teamName +(
            TeamsList.IsInLeague(LeagueType.National, club.extra.puckId) ? string.Empty : "_Home"));
        this.labelBack.color = teamHColor;
        
    }
}
