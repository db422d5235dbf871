/*
 * Base for a single advertising network: it holds the network's units, a network-wide show state
 * and the package that asked for the current ad. A request is accepted only while the state is
 * Ready; the named unit then loads, and derived units raise OnError, OnReward or OnClosed, which
 * forward to the remembered package. Each unit tracks its own state through Init, LoadAd,
 * OnAdLoaded, ShowAd and HideAd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DialogBoxSystem;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// T is the concrete network type, so each network gets its own SingletonList instance; AdsUnitType
/// and ErrorType are enum-like value types for unit kinds and errors.
/// </summary>
[Serializable]
public abstract class AdvertisingNetwork<T,AdsUnitType,ErrorType> : SingletonList<T>, IAdvertisingNetwork
    where T : AdvertisingNetwork<T,AdsUnitType,ErrorType>
    where AdsUnitType : struct, IConvertible
    where ErrorType : struct, IConvertible
{
    
    public bool debugMode;
    [ReadOnly] public AdsNetworkType networkType;
    
    [ReadOnly] private ShowState showState;
    public string networkAppKey;

    [HideReferenceObjectPicker]
    public List<AdvertisingUnit> advertisingUnits;

    /// <summary>
    /// The package whose request is in progress; the callbacks below forward to it.
    /// </summary>
    [ReadOnly] public ADSController.ShowAdsPackage activeShowPackage;

    public abstract IAdvertisingNetwork GetNetwork();
    public abstract void SetDebugMode(bool debugMode);
    public abstract string GetVersion();
    public abstract void Init();
    public abstract bool isInitialized();

    /// <summary>
    /// Unit state steps: Init sets Ready, LoadAd sets OnLoad, OnAdLoaded sets Loaded, ShowAd sets
    /// OnShow and HideAd sets OnHide. The derived units call these before driving the SDK.
    /// </summary>
    public abstract class AdvertisingUnit
    {
        [ReadOnly]
        public AdsUnitType unitType;

        public string name;
        public string unitKey;
        [ReadOnly]
        public ShowState showState;

        public AdvertisingUnit()
        {
            Debug.Log("Head Parent");
        }
        
        public virtual void LoadAd()
        {
            Debug.Log("LoadAd " + name);
            this.showState = ShowState.OnLoad;
        }

        public virtual void OnAdLoaded()
        {
            Debug.Log("OnAdLoaded "+name);
            this.showState = ShowState.Loaded;
        }

        public virtual void ShowAd()
        {
            Debug.Log("ShowAd "+name);
            this.showState = ShowState.OnShow;
        }
        public virtual void HideAd()
        {
            Debug.Log("HideAd "+name);
            this.showState = ShowState.OnHide;
        }
        public virtual void Init()
        {
            Debug.Log("Init Parent "+name);
            this.showState = ShowState.Ready;
        }
    }

    public bool DebugMode
    {
        get { return debugMode; }
        set { debugMode = value;}
    }

    public AdsNetworkType NetworkType
    {
        get
        {
            return networkType;
        }   

        set { networkType = value; }
    }

    /// <summary>
    /// Every change is logged; the switch does no per-state work.
    /// </summary>
    public ShowState ShowState
    {
        get
        {
            return showState;
        }
        set
        {
            this.showState = value;
            Debug.Log("ShowState changed >> " + showState.ToString());
            switch (value)
            {
                case ShowState.Ready:
                    
                    break;
                case ShowState.OnLoad:
                    
                    break;
                case ShowState.Loaded:
                    
                    break;
                case ShowState.OnShow:
                    
                    break;
                case ShowState.Showed:
                    break;
                case ShowState.OnError:
                   
                    break;
                case ShowState.OnHide:
                   
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Unit names for the inspector dropdown, in list order.
    /// </summary>
    public List<String> AdvertisingUnitNames => advertisingUnits.Select(x=>x.name).ToList();

    /// <summary>
    /// Any state other than Ready only logs, and then neither the package is recorded nor a unit
    /// loaded. An unknown unit name also only logs.
    /// </summary>
    public void ShowAdvertisingUnitByName(ADSController.ShowAdsPackage showPackage,string unitAdsName)
    {
        if (ShowState == ShowState.Ready)
        {
            Debug.Log("ShowAdvertising Network :" + this.name +" UnitByName : " + unitAdsName);
            this.activeShowPackage = showPackage;
            AdvertisingUnit adUnit = advertisingUnits.Find(x => x.name == unitAdsName);

            if (adUnit != null)
            {
                adUnit.LoadAd();
            }
            else
            {
                Debug.Log(unitAdsName + " Not exist in the " + this.name + " Network");
            }
        }
        else
        {
            Debug.Log("Network Not Ready");
        }
        
    }
    /// <summary>
    /// Marks the network as errored, then lets the package reset it to Ready and retry with the
    /// next config.
    /// </summary>
    public virtual  void OnError(AdvertisingUnit advertisingUnit, ErrorType error)
    {
        Debug.Log("OnError Network : " + this.name + " Advertising Unit : " + advertisingUnit.name + " Error: " + error);
        this.ShowState = ShowState.OnError;
        activeShowPackage.OnError();
    }
    /// <summary>
    /// Reward leaves the state unchanged; closing is reported separately.
    /// </summary>
    public  void OnReward(AdvertisingUnit advertisingUnit)
    {
        activeShowPackage.OnReward();
    }

    /// <summary>
    /// Returns to Ready before notifying the package, so a following request is accepted.
    /// </summary>
    public void OnClosed(AdvertisingUnit advertisingUnit)
    {
        this.ShowState = ShowState.Ready;
        activeShowPackage.OnClose();
    }

    
}
