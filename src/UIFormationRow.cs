/*
 * Displays one formation card. SetData places five player markers from the formation's positions
 * and picks sprites for three states (selected, selectable or locked for buying), and Redraw
 * repeats this after a change. Select makes an open formation the selected one, through the server
 * when online and not in a joined match and locally otherwise, or starts BuyForm for a locked one.
 * In a joined network match the new formation is also sent to the turn manager.
 */
using System;
using UnityEngine;

public class UIFormationRow : MonoBehaviour
{
    public UILabel FormationName;
    public UISprite back;
    public UISprite[] players;
    public CostRow Cost;
    public FormationsPanelContorller controller;

    FormationData formationData;
    private Formation form;
    public void SetData(FormationData data)
    {
        formationData = data;
        FormationName.text =data.name;
        form = data.form;
        // Exactly five markers are placed, so players and form.position need at least five
        // entries; x scales by 300 and y by 500, e.g. (0.5, 0.2) lands at (150, 100).
        for (int i = 0; i < 5; i++)
        {
            players[i].transform.localPosition=new Vector2(form.position[i].GetFormationPosition().x * 300,
                form.position[i].GetFormationPosition().y*500);
            // Sprite state is "Selected" when open and saved as selected, "Selectable" when open
            // otherwise, and "Buy" when locked, e.g. "Formation_Buy_Marble".
            players[i].spriteName = "Formation_"+(data.IsOpen?  PublicManager.Instance.Parameters2.SelectedFormation.LocalValue==formationData.id?"Selected":"Selectable" :"Buy")+"_Marble" ;
        }
        back.spriteName = "Formation_" + (data.IsOpen ? PublicManager.Instance.Parameters2.SelectedFormation.LocalValue == formationData.id ? "Selected" : "Selectable" : "Buy") + "_Battle";
        // Also sets the button's normal sprite so the button shows the state sprite when it
        // returns to normal.
        back.GetComponent<UIButton>().normalSprite= back.spriteName;
        Cost.gameObject.SetActive(!data.IsOpen);
        // The cost is filled even while hidden; Redraw only toggles its visibility.
        Cost.SetData(formationData.economy,CostRowType.FORMATION);
    }

    public void Redraw()
    {
        for (int i = 0; i < 5; i++)
        {
            players[i].transform.localPosition = new Vector2(form.position[i].GetFormationPosition().x * 300,
                form.position[i].GetFormationPosition().y * 500);
            players[i].spriteName = "Formation_"+(formationData.IsOpen?    PublicManager.Instance.Parameters2.SelectedFormation.LocalValue   ==formationData.id?"Selected":"Selectable" :"Buy")+"_Marble" ;
        }
        back.spriteName = "Formation_"+ (formationData.IsOpen ? PublicManager.Instance.Parameters2.SelectedFormation.LocalValue == formationData.id ? "Selected" : "Selectable" : "Buy")+"_Battle";
        back.GetComponent<UIButton>().normalSprite = back.spriteName;
        Cost.gameObject.SetActive(!formationData.IsOpen);
    }

    public void Select()
    {
        // Picking the formation that is already selected does nothing, not even the sound.
        if (formationData.id == PublicManager.Instance.Parameters2.SelectedFormation.LocalValue)
            return;
        AudioManager.instance.onFormationSelectionSound();

        if (formationData.IsOpen)
        {
            // Online and not in a match, the choice waits for the server, and both callbacks hide
            // the loading panel and redraw.
            if (PublicManager.Instance.IsOnlineUser && !NetworkManager.Instance.IsJoined)
            {
                LoaingPanel.Instance.ShowLoading();
                PublicManager.Instance.UpdateParameter(
                    PublicManager.Instance.Parameters2.SelectedFormation.SetUpdateValue(formationData.id,
                        ParameterOperationEnum.Replace), () =>
                        {
                            LoaingPanel.Instance.HideLoading();
                            controller.ReDraw();
                        }, () =>
                        {
                            LoaingPanel.Instance.HideLoading();
                            controller.ReDraw();
                        });
            }
            else
            {
                // Offline or in a joined match, the choice is saved locally and drawn at once.
                PublicManager.Instance.Parameters2.SelectedFormation.LocalValue = formationData.id;
                controller.ReDraw();
            }
           
        }


        
        else
        {
            // Locked formations start a purchase and return before the network send; OnItemBuyed
            // sends after a successful buy.
            BuyForm();
            return;
        }

        // Reached only for open formations.
        if(NetworkManager.Instance.IsJoined)
            NetworkManager.Instance.MyTurnManager.SendNewFormation(formationData.id);
    }

    public void BuyForm()
    {
        ParameterBuilder param = new ParameterBuilder();
        // The purchase also adds the id to FormationData and makes it the selected formation, so a
        // successful buy leaves it selected.
        param.AddParam(PublicManager.Instance.Parameters2.FormationData.SetListUpdateValue(ParameterOperationEnum.Replace,-1,KeyValueAction.ListValue(formationData.id,formationData.id)));
        param.AddParam(PublicManager.Instance.Parameters2.SelectedFormation.SetUpdateValue(formationData.id, ParameterOperationEnum.Replace,-1));
        PurchaseController.Instance.BuyItem(formationData.economy, -1, null, param.Parameter.ToArray(), EconomyMessageBoxType.Purchase, OnItemBuyed);
    }

    
    public void OnItemBuyed(bool status)
    {
        if (status)
        {
            // On success the controller repositions its grids, and in a joined match the formation
            // is announced.
            controller.StartCoroutine(controller.RepositionGrids());
            if (NetworkManager.Instance.IsJoined)
                NetworkManager.Instance.MyTurnManager.SendNewFormation(formationData.id);
        }
    }
}
