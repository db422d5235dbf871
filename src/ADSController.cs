/*
 * Routes ad requests from named show packages to advertising networks, and falls back through a
 * ring of configured units when one fails. At Start each network is initialized and each package
 * links its unit configs into a cycle through nextCell, either in list order or grouped by the
 * network order from the version data. Show(key) picks a starting config and hands it to its
 * network. The network calls back into the package: an error steps to the next config in the ring
 * until the start comes round again, while close and reward report analytics and fire the
 * package's callbacks. Each package keeps its ring position in lastShowIndex and startIndex.
 */
using System;
using System.Collections.Generic;
using DialogBoxSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using ValueDropdownAttribute = Sirenix.OdinInspector.ValueDropdownAttribute;

/// <summary>
/// Singleton holding the registered networks and the packages; nested configs reach the networks
/// through its Instance.
/// </summary>
[Serializable]
public class ADSController : SingletonList<ADSController>
{
    /// <summary>
    /// Configs look networks up by the string form of NetworkType, and Find returns the first
    /// match, so the first network of a given type wins.
    /// </summary>
    public List<IAdvertisingNetwork> advertisingNetworks;

    #region ShowPackage
    public List<ShowAdsPackage> showPackages = new List<ShowAdsPackage>();
    /// <summary>
    /// One entry in a package's ring: a network, one of its unit names, and the next entry to try
    /// after a failure.
    /// </summary>
    public class AdvertisingUnitConfig
    {
        public IAdvertisingNetwork Network;
        
        [SerializeField] [HideInInspector]
        private string advertisingNetwork;

        [ShowInInspector] [ValueDropdown("NetworkNames")]
        public string AdvertisingNetwork
        {
            get
            {
                return advertisingNetwork;
            }
            // Picking a network name stores the matching network and clears the unit name, because
            // unit names are listed from the selected network. An unknown name only logs and keeps
            // the previous selection.
            set
            {
                IAdvertisingNetwork inetwork = SingletonList<ADSController>.Instance.advertisingNetworks.Find(x=>x.NetworkType.ToString()  == value);
                if (inetwork != null)
                {
                    this.Network = inetwork;
                    this.advertisingNetwork = value;
                    this.advertisingUnitsName = string.Empty;
                }
                else
                {
                    Debug.Log("first add " +value +" adverising network into controller");
                }
            }
        }
        /// <summary>
        /// Fills the inspector dropdown with the type names of the non-null registered networks.
        /// </summary>
        private IList<ValueDropdownItem<string>> NetworkNames()
        {
            var lst = new ValueDropdownList<string>();
            if (SingletonList<ADSController>.Instance.advertisingNetworks != null)
            {
                foreach (var netWork in SingletonList<ADSController>.Instance.advertisingNetworks)
                {
                    if (netWork != null)
                    {
                        lst.Add(netWork.NetworkType.ToString());
                    }
                }
            }
        
        
            return lst;
        }
        [ValueDropdown("GetNetworkUnitNames")]
        public string advertisingUnitsName;
        
        /// <summary>
        /// Lists the unit names of the currently selected network for the dropdown; with no
        /// matching network the list is empty.
        /// </summary>
        private IList<ValueDropdownItem<string>> GetNetworkUnitNames()
        {
            var netWork =   SingletonList<ADSController>.Instance.advertisingNetworks.Find(x=>x.NetworkType.ToString() == this.advertisingNetwork);
            var lst = new ValueDropdownList<string>();
            if (netWork != null)
            {
                foreach (var item in netWork.AdvertisingUnitNames)
                {
                    lst.Add(item);
                }
            }
            return lst;
        }
        /// <summary>
        /// Set by the package's Init; in network order mode a config whose network is not in the
        /// order is not relinked.
        /// </summary>
        public AdvertisingUnitConfig nextCell;
    }
    public class ShowAdsPackage
    {
       
        
        public string key;
        
        public ShowOrderType showType;

        /// <summary>
        /// When true, a non-retry Show resumes from lastShowIndex instead of resetting to the
        /// package's first unit.
        /// </summary>
        public bool isContinues;

      
        
        /// <summary>
        /// Index of the config most recently handed to a network; OnError resets the network of
        /// this config.
        /// </summary>
        private int lastShowIndex;

        /// <summary>
        /// Index where the current attempt began; a retry stops when the next cell would be this
        /// one again.
        /// </summary>
        private int startIndex;
        public ShowAdsPackage()
        {
            advertisingUnitShowConfigs = new List<AdvertisingUnitConfig>();
        }
        public List<AdvertisingUnitConfig> advertisingUnitShowConfigs;
        /// <summary>
        /// LoadAction fires on every attempt, retries included; ErrorAction fires when no config is
        /// left to try.
        /// </summary>
        public Action LoadAction;
        public Action ClosedAction;
        public Action RewardAction;
        public Action ErrorAction;
        /// <summary>
        /// Builds the fallback ring; in packageOrder with configs A, B, C the links become A→B,
        /// B→C, C→A.
        /// </summary>
        private void InitNextAdvertisingUnit()
        {
            if (advertisingUnitShowConfigs == null || advertisingUnitShowConfigs.Count == 0)
            {
                return;
            }
            if (showType == ShowOrderType.packageOrder)
            {
                var index = 0;
                advertisingUnitShowConfigs.ForEach(x =>
                {
                    if (index < advertisingUnitShowConfigs.Count - 1)
                    {
                        x.nextCell = advertisingUnitShowConfigs[++index];
                    }
                    else
                    {
                        x.nextCell = advertisingUnitShowConfigs[0];
                    }
                });
            }
            else
            {
                // Example with order [N1, N2] and configs a1(N1), b1(N2), a2(N1):
                // FillNextAdverising gives a1→a2→a1 and b1→b1, then the join below sets a2→b1 and
                // b1→a1, giving a1→a2→b1→a1. Networks absent from the controller or with no
                // configs add no group.
                var advertisingUnitShowConfigsList = new List<List<AdvertisingUnitConfig>>();
                
                // ads order by settings
                if (PublicManager.Instance.versionData.VideoAdsNetworkOrder != null)
                {
                    for (int i = 0; i <PublicManager.Instance.versionData.VideoAdsNetworkOrder.Count; i++)
                    {
                        var controllerItem = SingletonList<ADSController>.Instance.advertisingNetworks.Find(x =>
                            x.NetworkType == PublicManager.Instance.versionData.VideoAdsNetworkOrder[i]);
                        if (controllerItem != null)
                        {
                            var filledList = FillNextAdverising(advertisingUnitShowConfigs,
                                controllerItem.NetworkType);
                            if (filledList.Count > 0)
                            {
                                advertisingUnitShowConfigsList.Add(filledList);
                            }
                        }
                    }  
                }
                
                // Each group's last config is pointed at the next group's first, and the last
                // group wraps to the first group; with no groups nothing is linked.
                var indexOfAdvertisingUnitShowConfigsList = 0;
                advertisingUnitShowConfigsList.ForEach(x =>
                {
                    if (indexOfAdvertisingUnitShowConfigsList < advertisingUnitShowConfigsList.Count - 1)
                    {
                        var nextListItem = advertisingUnitShowConfigsList[++indexOfAdvertisingUnitShowConfigsList];
                        x[x.Count - 1].nextCell = nextListItem[0];
                    }
                    else
                    {
                        x[x.Count - 1].nextCell = advertisingUnitShowConfigsList[0][0];
                    }
                });
            }
        }

        /// <summary>
        /// Collects one network's configs in list order and links them into their own cycle; the
        /// caller then overwrites the last link to chain the groups.
        /// </summary>
        public List<AdvertisingUnitConfig> FillNextAdverising(List<AdvertisingUnitConfig> _advertisingUnitShowConfigs, AdsNetworkType _networkType)
        {
            var findedList = _advertisingUnitShowConfigs.FindAll(y => y.Network.NetworkType == _networkType);
            var index = 0;
            findedList.ForEach(z => 
            {
                if (index < findedList.Count - 1)
                {
                   
                    z.nextCell = findedList[++index];
                   
                }
                else
                {
                    z.nextCell = findedList[0];
                   
                }
            });
            return findedList;
        }

        /// <summary>
        /// Builds the ring that retries follow through nextCell.
        /// </summary>
        public void Init()
        {
            InitNextAdvertisingUnit();
        }
        /// <summary>
        /// Serves a first request or a retry after a network error; the chosen network loads and
        /// shows the unit and reports back through OnError, OnClose or OnReward.
        /// </summary>
        public void Show(bool isRetry)
        {
            OnLoad();
            currentadvertsingUnitConfig = GetAdvertisingUnitConfig(isRetry);
            if (currentadvertsingUnitConfig != null)
            {
                currentadvertsingUnitConfig.Network.ShowAdvertisingUnitByName(this,
                    currentadvertsingUnitConfig.advertisingUnitsName);
            }
            else
            {
                ErrorAction?.Invoke();
            }
           
        }

        AdvertisingUnitConfig GetAdvertisingUnitConfig(bool isRetry)
        {
            if (advertisingUnitShowConfigs == null || advertisingUnitShowConfigs.Count == 0)
            {
                return null;
            }
            // A fresh request resets the start: index 0 in package order, or else the first config
            // whose network comes first in the order. With no order or no match it falls back to
            // 0.
            if (isContinues == false)
            {
                {
                    if (isRetry == false)
                    {
                        if (showType == ShowOrderType.packageOrder)
                        {
                            lastShowIndex = 0;
                        }
                        else
                        {
                            var networkOrder = PublicManager.Instance.versionData.VideoAdsNetworkOrder;
                            lastShowIndex = networkOrder == null || networkOrder.Count == 0 ? -1 : advertisingUnitShowConfigs.FindIndex(x =>
                                x.Network.NetworkType == networkOrder[0]);
                            
                        }
                        if (lastShowIndex == -1)
                        {
                            
                            Debug.Log("Your first network has not any valid advertising unit in "+key+" showPackage, default value set = 0");
                            lastShowIndex = 0;
                        }
                        
                    }
                }
            
            }
           // A retry steps one link along the ring; with a1→a2→b1→a1 started at a1, successive
           // failures return a2, then b1, then null because b1's next cell is the start.
           if (isRetry)
            {
                if (advertisingUnitShowConfigs[lastShowIndex].nextCell != advertisingUnitShowConfigs[startIndex])
                {
                    Debug.Log("startIndex : "+ startIndex + "   isRetry : "+isRetry + "   lastShowIndex : "+lastShowIndex);
                    AdvertisingUnitConfig nextConfig = advertisingUnitShowConfigs[lastShowIndex].nextCell;
                    // lastShowIndex moves to the returned config, so the next OnError resets that
                    // config's network.
                    lastShowIndex = advertisingUnitShowConfigs.FindIndex(x => x == advertisingUnitShowConfigs[lastShowIndex].nextCell);
                    return nextConfig;
                }
                else
                {
                    Debug.Log("End of Retry. Ready network not found");
                    return null;
                }
              
            }

            // A fresh request records where the ring walk begins.
            startIndex = lastShowIndex;
            Debug.Log("startIndex : "+ startIndex + "   isRetry : "+isRetry + "   lastShowIndex : "+lastShowIndex);
            return advertisingUnitShowConfigs[lastShowIndex];
            
            
        }

        public void OnLoad()
        {
            Debug.Log("OnLoad in package : "+key);
            LoadAction?.Invoke();
        }
        /// <summary>
        /// Called by a network after a failed load. It puts that network back to Ready, which
        /// ShowAdvertisingUnitByName requires, and then tries the next config.
        /// </summary>
        public void OnError()
        {
            Debug.Log("OnError in package : "+key + "  lastshoeIndex :"+lastShowIndex );
            advertisingUnitShowConfigs[lastShowIndex]. Network.ShowState = ShowState.Ready;
            Show(true);
        }
        /// <summary>
        /// Close and reward both report the network type and unit name of the config being shown
        /// before firing the package's callback.
        /// </summary>
        public void OnClose()
        {
            Debug.Log("OnClose in package : "+key);
            AnalyticController.RequestForAdReport(currentadvertsingUnitConfig.Network.NetworkType.ToString(),currentadvertsingUnitConfig.advertisingUnitsName);
            ClosedAction?.Invoke();
        }
        public void OnReward()
        {
            Debug.Log("OnReward in package : "+key);
            AnalyticController.RequestForAdReport(currentadvertsingUnitConfig.Network.NetworkType.ToString(),currentadvertsingUnitConfig.advertisingUnitsName);
            RewardAction?.Invoke();
        }
        


        private AdvertisingUnitConfig currentadvertsingUnitConfig;

        
    }
    /// <summary>
    /// Runs the first package whose key matches; an unknown key only logs.
    /// </summary>
    public void Show(string packageKey)
    {
        
        var package = showPackages.Find(x => x.key == packageKey);
        

        if (package != null)
        {
            package.Show(false);
        }
        else
        {
            Debug.Log("Check packageKey! "  + packageKey + " not exist.");
        }
        
    }
    #endregion
    /// <summary>
    /// Initializes every network's units, then builds every package's ring.
    /// </summary>
    private void Start()
    {
        foreach (var item in advertisingNetworks)
        {
            item.Init();
        }

        foreach (var item in showPackages)
        {
            item.Init();
        }
    }
}
