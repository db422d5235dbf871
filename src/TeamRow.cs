/*
 * Displays one team card inside a league list and handles its actions. SetData stores the
 * TeamData, loads the flag and fills three stat bars, using the player's upgrade levels when the
 * team is in TeamsData and the base stats otherwise, then calls Redraw. Redraw picks between an
 * open look, animated between selected and unselected, and a locked look with a cost row. Select,
 * BuyTeam and OnUpgradeClick pass the action to PublicManager, PurchaseController or the
 * TeamsTable reached through LeagueController, which must be set first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Sirenix.OdinInspector;

public class TeamRow : MonoBehaviour
{
    /// <summary>
    /// Set by LeagueRow.AddTeam after SetData; Select, OnItemBuyed and OnUpgradeClick use it.
    /// </summary>
    public LeagueRow LeagueController;

    public UILabel TeamName;
    public UI2DSprite TeamImage;
    public CostRow Cost;
    public TeamData teamData;
    public UISprite TimeSprite;
    public UISprite ForceSprite;
    public UISprite AimSprite;
    public UISprite BackSprite;
    public UISprite BackSprite2;
    public UISprite RingSprite;
    public UIButton upgradeButton;

    public void SetData(TeamData data)
    {
        teamData = data;

        name = data.TeamName;
        // Looks for the UIScrollView two parents up, so dragging this row scrolls the list it sits
        // in.
        GetComponent<UIDragScrollView>().scrollView = transform.parent.parent.GetComponent<UIScrollView>();

        // National teams use the plain flag sprite; other teams use the name with "_Home" added.
        if (data.IsInLeague(LeagueType.National))
            TeamImage.sprite2D = Resources.Load<Sprite>("Flags/" + data.TeamName);
        else
        {
            TeamImage.sprite2D = Resources.Load<Sprite>("Flags/" + data.TeamName + "_Home");
        }
        TeamName.text = Localization.Get(data.TeamName);
        // For owned teams each bar shows level plus 1 plus the minimum, out of 10, e.g. timeLevel
        // -1 with timeMin 3 fills 0.3.
        if (PublicManager.Instance.Parameters2.TeamsData.LocalValue.Find(x => x.Id == data.id) != null)
        {
            PlayerTeamData temp =
                PublicManager.Instance.Parameters2.TeamsData.LocalValue.Find(x => x.Id == data.id).Value;
            TimeSprite.fillAmount = (temp.timeLevel + 1 + temp.timeMin) / 10f;
            ForceSprite.fillAmount = (temp.forceLevel + 1 + temp.forceMin) / 10f;
            AimSprite.fillAmount = (temp.aimLevel + 1 + temp.aimMin) / 10f;
        }
        else
        {
            // Unowned teams map base stats linearly from 0.1 up to 1.0: time 17 gives 0.1 and 25
            // gives 1.0, aim 0.71 gives 0.1 and 1.5 gives 1.0, force 1 gives 0.1 and 1.5 gives
            // 1.0.
            TimeSprite.fillAmount = (data.time - 17) / 8f * 0.9f + 0.1f;
            AimSprite.fillAmount = (data.aim - 0.71f) / 0.79f * 0.9f + 0.1f;
            ForceSprite.fillAmount = (data.force - 1) / 0.5f * 0.9f + 0.1f;
        }
        Redraw();
    }

    public void Redraw()
    {
        // Open teams show the upgrade button and hide the cost; locked teams do the reverse.
        if (teamData.IsOpen)
        {
            upgradeButton.gameObject.SetActive(true);
            Cost.gameObject.SetActive(false);
            if (teamData.selected)
            {
                // Selected look: the flag returns to full size and rises to y 125, the banner to y
                // 75, and the second back fades out, all over 0.2 seconds; only y changes, so x
                // and z keep their current values.
                TeamImage.transform.DOScale(Vector3.one, 0.2f);

                // Tweens only the alpha, keeping the current RGB.
                DOTween.To(() => BackSprite2.color,x=>BackSprite2.color=x,new Color(BackSprite2.color.r,BackSprite2.color.g,BackSprite2.color.b,0),0.2f);
                Vector3 temp = TeamImage.transform.localPosition;
                temp.y = 125;

                TeamImage.transform.DOLocalMove(temp, 0.2f);
                temp = BackSprite.transform.localPosition;
                temp.y = 75;

                BackSprite.transform.DOLocalMove(temp, 0.2f);

                TimeSprite.spriteName = "Team_Bar_Level_Up";
                ForceSprite.spriteName = "Team_Bar_Level_Up";
                AimSprite.spriteName = "Team_Bar_Level_Up";

                RingSprite.spriteName = "Teams_Marbel_Selected";
                BackSprite.spriteName = "Teams_Banner_Selected";
            }
            else
            {
                // Unselected look: the flag shrinks to 0.85 and drops to y 95, the banner drops to
                // y 30, and the second back fades back in.
                TeamImage.transform.DOScale(Vector3.one * 0.85f, 0.2f);
                DOTween.To(() => BackSprite2.color, x => BackSprite2.color = x, new Color(BackSprite2.color.r, BackSprite2.color.g, BackSprite2.color.b, 1), 0.2f);
                Vector3 temp = TeamImage.transform.localPosition;
                temp.y = 95;

                TeamImage.transform.DOLocalMove(temp, 0.2f);
                temp = BackSprite.transform.localPosition;
                temp.y = 30;

                BackSprite.transform.DOLocalMove(temp, 0.2f);

                TimeSprite.spriteName = "Team_Bar_Level_Deselect";
                ForceSprite.spriteName = "Team_Bar_Level_Deselect";
                AimSprite.spriteName = "Team_Bar_Level_Deselect";
            
                RingSprite.spriteName = "Teams_Marbel_Deselect";
                BackSprite.spriteName = "Teams_Banner_Deselect";
            }
        }
        else
        {
            upgradeButton.gameObject.SetActive(false);
            // Clears the card's own click handlers while it is locked.
            GetComponent<UIButton>().onClick.Clear();

            TimeSprite.spriteName = "Team_Bar_Level_Up";
            ForceSprite.spriteName = "Team_Bar_Level_Up";
            AimSprite.spriteName = "Team_Bar_Level_Up";

            RingSprite.spriteName = "Teams_Marbel_Buy";
            BackSprite.spriteName = "Teams_Banner_Buy";

            Cost.gameObject.SetActive(true);
            // Fills the cost row from the team's economy, tagged as a team cost.
            Cost.SetData(teamData.economy,CostRowType.TEAM);
        }
    }


    public void Select()
    {
        // Picking the team that is already selected does nothing, not even the sound.
        if (teamData.id == PublicManager.Instance.Parameters2.SelectedTeam.LocalValue)
        {
            return;
        }

        AudioManager.instance.onTeamSelectionSound();
        LoaingPanel.Instance.ShowLoading();

        // Online users wait for the server; the success and failure callbacks both hide the
        // loading panel and redraw the league, so it is hidden whatever the reply.
        if (PublicManager.Instance.IsOnlineUser)
        {
            PublicManager.Instance.UpdateParameter(
                PublicManager.Instance.Parameters2.SelectedTeam.SetUpdateValue(teamData.id,
                    ParameterOperationEnum.Replace), () =>
                    {
                        LoaingPanel.Instance.HideLoading();
                        LeagueController.ReDraw();
                    }, () =>
                    {
                        LoaingPanel.Instance.HideLoading();
                        LeagueController.ReDraw();
                    });
        }
        else
        {
            // Offline, the choice is saved locally and the league redraws at once.
            PublicManager.Instance.Parameters2.SelectedTeam.LocalValue = teamData.id;
            LoaingPanel.Instance.HideLoading();
            LeagueController.ReDraw();
        }
    }
    [Button]
    public void Gen()
    {
        List<PlayerTeamData> allTeam=new List<PlayerTeamData>();
        foreach (var team in TeamsList.Teams)
        {
            var commentData = Resources.Load("TeamsUpdate/teamupdate." + team.TeamName + ".update") as TextAsset;
            var data = JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>(commentData.text);
                // Levels start at -1, so with the bar formula in SetData a new team's fill equals
                // its minimum divided by 10.
                allTeam.Add(new PlayerTeamData()
                            {
                                id = team.id,
                                totalMatch = 0,
                                totalWin = 0,
                                popularityParameter = 0,
                                aimMin = data.updates.aimUpdates.min,
                                dominanceLevel = 0,
                                forceMin = data.updates.forceUpdates.min,
                                timeMin = data.updates.timeUpdates.min,
                                aimLevel = -1,
                                forceLevel = -1,
                                timeLevel = -1
                            });

        }
        Debug.Log(JsonConvert.SerializeObject(allTeam));

    }
    public void BuyTeam()
    {
        ParameterBuilder param = new ParameterBuilder();
        // Reads the same per-team update file as Gen to get the starting minimums.
        var commentData = Resources.Load("TeamsUpdate/teamupdate." + teamData.TeamName + ".update") as TextAsset;
        var data = JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>(commentData.text);

        // Two parameter changes go with the purchase: a new TeamsData entry under the team id,
        // with zero counters and levels at -1, and the team id added to Teams.
        param.AddMiddleParam(
            PublicManager.Instance.Parameters2.TeamsData.SetListUpdateValue(ParameterOperationEnum.Replace, -1, KeyValueAction.ListValue(teamData.id,new PlayerTeamData(){id = teamData.id,totalMatch = 0,totalWin = 0,popularityParameter = 0,aimMin = data.updates.aimUpdates.min,dominanceLevel = 0,forceMin = data.updates.forceUpdates.min,timeMin = data.updates.timeUpdates.min,aimLevel = -1,forceLevel = -1,timeLevel = -1} ))).
            AddParam(PublicManager.Instance.Parameters2.Teams.SetListUpdateValue(ParameterOperationEnum.Replace,-1,KeyValueAction.ListValue(teamData.id,teamData.id)));

        // OnItemBuyed receives the result of the purchase.
        PurchaseController.Instance.BuyItem(teamData.economy, -1, null, param.Parameter.ToArray(), EconomyMessageBoxType.Purchase, OnItemBuyed);
    }

    public void OnItemBuyed(bool status)
    {
        // Only a successful purchase moves the card; TeamsTable adds it to the first league and
        // removes it from its category leagues.
        if (status)
        {
            LeagueController.clubController.OnItemBuyed(teamData);
        }
    }

    public void OnUpgradeClick()
    {
        // The TeamsTable decides on the upgrade tutorial and opens the upgrade panel for this
        // card.
        LeagueController.clubController.ShowUpgradePanel(teamData, this);
    }
}
