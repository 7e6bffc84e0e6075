/*
 * Runs the shop screen. It shows one plane model at a time with its skins, plus separate panels
 * for guns, missiles and coin packs, and the UI reads stat and price text through getters.
 * Ownership lives in PlayerPrefs flags keyed by plane name, and by plane name plus "_" plus skin
 * index, while gun and missile ammo is kept in two serialized files that Save rewrites. A purchase
 * spends coins when the balance covers the price; otherwise it goes to the in-app purchase
 * manager, whose finished callback sends the receipt for validation and then grants the item in
 * ProcessBought. ShowingPanelType decides what NextPlane and PreviousPlane page through.
 */
using System;
using System.Globalization;
using Midelio;
using UnityEngine;

public class ShopController : Singleton<ShopController>
{
    [Serializable]
    public class PlaneSkins
    {
        /// <summary>
        /// One prefab per skin, in skin index order; GetCurrentPlanePrefab indexes this array with
        /// LastValidSkin.
        /// </summary>
        public GameObject[] Skins;
    }

    public GameObject BuyWarning;

    [SerializeField]
    public PlaneSkins[] PlanePrefabs;
    public PlaneShop[] Planes;
    /// <summary>
    /// One group per plane, indexed like Planes. ChangeSkin reads the Skin component from the child
    /// at the skin index, and ChangePlane keeps only the current plane's group active.
    /// </summary>
    public GameObject[] Skins;

    /// <summary>
    /// Awake replaces Guns and Missiles with the arrays loaded from ug.dat and um.dat when both
    /// loads succeed. Entry 0 of each is treated as unlimited by the info and buy-button getters.
    /// </summary>
    public Gun[] Guns;
    public Missile[] Missiles;
    /// <summary>
    /// Pack i is sold as store product coin_pack_(i+1).
    /// </summary>
    public Buyable[] Coins;

    public GameObject MachineGunPanel;
    public GameObject MissilePanel;
    public GameObject SkinsPanel;
    public GameObject SkinsButton;
    public GameObject CoinsPanel;
    public GameObject Lock;

    public GameObject BuyButton;
    public GameObject BuyButtonSkin;

    public float Armor
    {
        get
        {
            if (_currentPlane == null)
            {
                return 0;
            }
            // Scales the stat to a 0..1 bar, e.g. Armor 200 gives 0.5.
            return _currentPlane.Stats.Armor / 400f;
        }
    }
    public float Speed
    {
        get
        {
            if (_currentPlane == null)
            {
                return 0;
            }
            return _currentPlane.Stats.Speed / 100;
        }
    }
    public float FireRate
    {
        get
        {
            if (_currentPlane == null)
            {
                return 0;
            }
            // Inverts the delay so a shorter delay fills more of the bar: FireRate 0.1 gives 1 /
            // 0.1 / 20 = 0.5.
            return 1f / _currentPlane.Stats.FireRate / 20f;
        }
    }
    public float Damage
    {
        get
        {
            if (_currentPlane == null)
            {
                return 0;
            }
            // Damage 25 fills half the bar.
            return (float)_currentPlane.Stats.Damage / 50;
        }
    }
    public string Name
    {
        get
        {
            if (_currentPlane == null)
            {
                return string.Empty;
            }
            return _currentPlane.Name.ToUpper();
        }
    }
    public string Price
    {
        get
        {
            if (_currentPlane == null)
            {
                return string.Empty;
            }
            // N0 with invariant culture groups digits and drops decimals, so 12500 becomes
            // "12,500".
            return _currentPlane.Price.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
    public string SkinPrice
    {
        get
        {
            if (_currentSkin == null)
            {
                return string.Empty;
            }
            return _currentSkin.Price.ToString("N0", CultureInfo.InvariantCulture);
        }
        
    }

    public string MissileInfo
    {
        get
        {
            // This is a reference check against entry 0, which has no ammo count, so a dash is
            // shown in place of Amount.
            if (_currentMissile == Missiles[0])
            {
                return string.Format("{0} | -", _currentMissile.Name);
            }
            return string.Format("{0} | {1}", _currentMissile.Name, _currentMissile.Amount);
        }
    }
    public Sprite MissileIcon
    {
        get
        {
            // Loads every sprite under the UI3 resources path on each read and returns the first
            // one whose name equals IconName, or null when none matches.
            var sprites = Resources.LoadAll<Sprite>("UI3");
            foreach (var s in sprites)
            {
                if (s.name == _currentMissile.IconName)
                {
                    return s;
                }
            }
            return null;
        }
    }

    public string GunInfo
    {
        get
        {
            if (_currentGun == Guns[0])
            {
                return string.Format("{0} | -", _currentGun.Name);
            }
            return string.Format("{0} | {1}", _currentGun.Name, _currentGun.Amount);
        }
    }
    public Sprite GunIcon
    {
        get
        {
            var sprites = Resources.LoadAll<Sprite>("UI3");
            foreach (var s in sprites)
            {
                if (s.name == _currentGun.IconName)
                {
                    return s;
                }
            }
            return null;
        }
    }

    public string ShowingMissileInfo
    {
        get
        {
            if (_showingMissile == Missiles[0])
            {
                return string.Format("{0} | -", _showingMissile.Name);
            }
            return string.Format("{0} | {1}", _showingMissile.Name, _showingMissile.Amount);
        }
    }
    public Sprite ShowingMissileIcon
    {
        get
        {
            var sprites = Resources.LoadAll<Sprite>("UI3");
            foreach (var s in sprites)
            {
                if (s.name == _showingMissile.IconName)
                {
                    return s;
                }
            }
            return null;
        }
    }
    public string ShowingMissileType
    {
        get
        {
            return "TYPE: " + _showingMissile.Type.ToString().ToUpper();
        }
    }
    public float ShowingMissileDamagePerc
    {
        get
        {
            // 500 is the full bar for missiles, against 50 for guns, so damage 250 gives 0.5.
            return _showingMissile.Damage / 500f;
        }
    }
    public string ShowingMissileBuyButton
    {
        get
        {
            if (_showingMissile == Missiles[0])
            {
                return "INFINITE";
            }
            // Shows the price on one line and the amount added per purchase on the next.
            return string.Format("{0} BUY\nx{1}", _showingMissile.Price, _showingMissile.AmountForPrice);
        }
    }
    public float CanEquipMissile
    {
        get
        {
            // Returns 1 as a float when the browsed missile has ammo left, else 0.
            return (_showingMissile.Amount > 0) ? 1 : 0;
        }
    }
    public string MissileEquipStatus
    {
        get
        {
            // Compares the saved equipped index with the browsed index, not with _currentMissile.
            int lastEquipedMissile = PlayerPrefs.GetInt("currentMissile", 0);
            if (lastEquipedMissile == _currentMissileIndex)
            {
                return "EQUIPPED";
            }
            return "EQUIP";
        }
    }
    public string GunEquipStatus
    {
        get
        {
            int lastEqupedGun = PlayerPrefs.GetInt("currentGun", 0);
            if (lastEqupedGun == _currentGunIndex)
            {
                return "EQUIPPED";
            }
            return "EQUIP";
        }
    }

    public float CanEquipGun
    {
        get
        {
            return (_showingGun.Amount > 0) ? 1 : 0;
        }
    }
    public string ShowingGunInfo
    {
        get
        {
            if (_showingGun == Guns[0])
            {
                return string.Format("{0} | -", _showingGun.Name);
            }
            return string.Format("{0} | {1}", _showingGun.Name, _showingGun.Amount);
        }
    }
    public Sprite ShowingGunIcon
    {
        get
        {
            var sprites = Resources.LoadAll<Sprite>("UI3");
            foreach (var s in sprites)
            {
                if (s.name == _showingGun.IconName)
                {
                    return s;
                }
            }
            return null;
        }
    }
    public float ShowingGunDamagePerc
    {
        get
        {
            return _showingGun.Damage / 50f;
        }
    }
    public float ShowingGunFireRatePerc
    {
        get
        {
            // A delay of 0.2 gives 1 - 0.4 = 0.6; delays of 0.5 or more give 0 or less.
            return (1f - _showingGun.FireRate * 2f) / 1f;
        }
    }
    public string ShowingGunBuyButton
    {
        get
        {
            if (_showingGun == Guns[0])
            {
                return "INFINITE";
            }
            return string.Format("{0} BUY\n+{1} AMMO", _showingGun.Price, _showingGun.AmountForPrice);
        }
    }
    
    /* ----- Coins ------ */
    public Sprite ShowingCoinIcon
    {
        get
        {
            var sprites = Resources.LoadAll<Sprite>("UI3");
            foreach (var s in sprites)
            {
                if (s.name == _showingCoinPack.IconName)
                {
                    return s;
                }
            }
            return null;
        }
    }
    public string ShowingCoinName
    {
        get
        {
            return _showingCoinPack.Name;
        }
    }
    public string ShowingCoinPrice
    {
        get
        {
            // Store product ids start at 1 while pack indexes start at 0.
            int realIndex = _currentCoinsIndex+1;
            var product = UM_InAppPurchaseManager.Instance.GetProductById("coin_pack_" + realIndex);
            return product.LocalizedPrice;
        }
    }
    public string ShowingCoinAmount
    {
        get
        {
            return string.Format("{0} COINS", _showingCoinPack.AmountForPrice);
        }
    }
    
    /// <summary>
    /// _currentPlane and _currentSkin are what is on display. _currentGun and _currentMissile are
    /// the equipped or last bought items, while _showingGun and _showingMissile are the ones
    /// browsed in their panels.
    /// </summary>
    public PlaneShop _currentPlane;
    public Skin _currentSkin;
    /// <summary>
    /// Selects what NextPlane and PreviousPlane page through, and which Show method toggles back to
    /// PLANE.
    /// </summary>
    PanelType ShowingPanelType = PanelType.PLANE;
    GameObject _currentModel;

    public Gun _currentGun;
    Gun _showingGun;

    public Missile _currentMissile;
    Missile _showingMissile;

    Buyable _showingCoinPack;

    /// <summary>
    /// The gun, missile and coin indexes are browse positions kept between panel visits, and the
    /// Show methods reopen at them.
    /// </summary>
    int _currentSkinIndex;
    int _currentIndex;
    int _currentGunIndex;
    int _currentMissileIndex;
    int _currentCoinsIndex;

    InventoryController _inventory;


    void Start()
    {
        // Start runs after Awake, so these lines index the arrays already loaded from disk; the
        // browse indexes stay at 0.
        _currentGun = Guns[PlayerPrefs.GetInt("currentGun", 0)];
        _currentMissile = Missiles[PlayerPrefs.GetInt("currentMissile", 0)];
        _showingGun = _currentGun;
        _showingMissile = _currentMissile;
    }

	void OnEnable () {
        // Subscribed only while enabled, so purchase results that finish while the shop is
        // disabled are not handled here.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += ItemPurchaseSucceed;
	}
	
	void OnDisable () {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= ItemPurchaseSucceed;
	}
   
    public override void Awake()
    {
        base.Awake();
        _inventory = InventoryController.Instance;
      
        // Resets the time scale to 1, normal speed.
        Time.timeScale = 1f;

        // The first plane and its skin 0 are always marked owned, so there is an owned plane to
        // fall back on.
        PlayerPrefs.SetInt(Planes[0].Name, 1);
        PlayerPrefs.SetInt(Planes[0].Name + "_0", 1);

        PlayerPrefs.SetInt("TutorialShow", 1);
        
        Gun[] guns = Serializer.LoadSerializableObjectFromFile<Gun[]>(Application.persistentDataPath + "/ug.dat");// Save Data
        Missile[] missiles = Serializer.LoadSerializableObjectFromFile<Missile[]>(Application.persistentDataPath + "/um.dat");// Save Data
        
        // If either load returns null, both inspector arrays are written out as the starting save;
        // otherwise both saved arrays replace them.
        if (guns == null || missiles == null)
        {
            Save();
        }
        else
        {
            Guns = guns;
            Missiles = missiles;
        }
        // Missing keys read as 0, which is the first plane and was just marked owned.
        ChangePlane(PlayerPrefs.GetInt("LastValidPlane", 0), PlayerPrefs.GetInt("LastValidSkin", 0));
    }
    public void GiveRandomReward()
    {
     
        // Collects unowned planes by name and, for owned planes, unowned skins as name_index from
        // index 1 up; skin 0 comes with the plane.
        var unownedItems = new System.Collections.Generic.List<string>();
        foreach (var p in Planes)
        {
            if (PlayerPrefs.GetInt(p.Name, 0) == 0)
            {
                unownedItems.Add(p.Name);
            }
            else
            {
                for (int i = 1; i < p.Planes.Length; i++)
                {
                    if(PlayerPrefs.GetInt(p.Name + "_" + i, 0) == 0){
                        unownedItems.Add(p.Name + "_" + i);
                    }
                }
            }
            
        }
        // With everything owned the list is empty, and indexing it below throws.
        int randomIndex = UnityEngine.Random.Range(0, unownedItems.Count);
        string partialName;

        int realIndex = 0;
        string subindex = string.Empty;
        // A key such as P_2 splits into plane name P and skin "2".
        if (unownedItems[randomIndex].Contains("_"))
        {
            var splitted = unownedItems[randomIndex].Split('_');
            partialName = splitted[0];
            subindex = splitted[1];
            // The achievement check runs only for a skin reward.
            SeeIfGiveAchiev(partialName + "_" + subindex);
        }
        else
        {
            partialName = unownedItems[randomIndex];
            // A whole-plane reward also gets its default skin.
            PlayerPrefs.SetInt(partialName + "_0", 1);
        }

        // Finds the plane's position in Planes; realIndex stays 0 if no name matches.
        for (int i = 0; i < Planes.Length; i++)
        {
            if (Planes[i].Name == partialName)
            {
                realIndex = i;
            }
        }
        // Ownership is written before the display calls, so they show the item as owned.
        PlayerPrefs.SetInt(unownedItems[randomIndex], 1);
        // Showing the plane with skin 0 first and then switching to the rewarded skin leaves the
        // reward on screen.
        ChangePlane(realIndex, 0);
        if (subindex != string.Empty)
        {
            ChangeSkin(subindex);
        }
    }


    public void NextPlane()
    {
        switch (ShowingPanelType)
        {
            case PanelType.PLANE:
                if (gameObject.activeInHierarchy)
                {
                    int next = _currentIndex + 1;
                    if (next < Planes.Length)
                    {
                        ChangePlane(next, 0);
                    }
                }
                    break;
            case PanelType.MACHINE:
                    // Steps forward and undoes the step when it runs past the end, so the index
                    // stays on the last entry.
                    _currentGunIndex++;
                    if (_currentGunIndex < Guns.Length)
                    {
                        _showingGun = Guns[_currentGunIndex];
                    }
                    else
                    {
                        _currentGunIndex--;
                    }   
                break;
            case PanelType.MISSILE:
                    _currentMissileIndex++;
                    if (_currentMissileIndex < Missiles.Length)
                    {
                        _showingMissile = Missiles[_currentMissileIndex];
                    }
                    else
                    {
                        _currentMissileIndex--;
                    }   
                break;
            case PanelType.COINS:
                    _currentCoinsIndex++;
                    if (_currentCoinsIndex < Coins.Length)
                    {
                        _showingCoinPack = Coins[_currentCoinsIndex];
                    }
                    else
                    {
                        _currentCoinsIndex--;
                    }   
                break;
        }
    }

    public void PreviousPlane()
    {
        switch (ShowingPanelType)
        {
            case PanelType.PLANE:
                if (gameObject.activeInHierarchy)
                {
                    int prev = _currentIndex - 1;
                    if (prev >= 0)
                    {
                        ChangePlane(prev, 0);
                    }
                }
                break;
            case PanelType.MACHINE:
                // Steps back and restores the index when it drops below 0, so it stays on entry 0.
                _currentGunIndex--;
                    if (_currentGunIndex >= 0)
                    {
                        _showingGun = Guns[_currentGunIndex];
                    }
                    else
                    {
                        _currentGunIndex++;
                    }   
                break;
            case PanelType.MISSILE:
                    _currentMissileIndex--;
                    if (_currentMissileIndex >= 0)
                    {
                        _showingMissile = Missiles[_currentMissileIndex];
                    }
                    else
                    {
                        _currentMissileIndex++;
                    }   
                break;
            case PanelType.COINS:
                    _currentCoinsIndex--;
                    if (_currentCoinsIndex >= 0)
                    {
                        _showingCoinPack = Coins[_currentCoinsIndex];
                    }
                    else
                    {
                        _currentCoinsIndex++;
                    }   
                break;
        }
    }
    /* --- Gun Panel ---- */

    public void ShowMachineGuns()
    {
        // Entering hides the model and the other panels and reopens at the last browsed gun; a
        // second call returns to the plane view.
        if (ShowingPanelType != PanelType.MACHINE)
        {
            _currentModel.SetActive(false);
            MissilePanel.SetActive(false);
            SkinsPanel.SetActive(false);
            CoinsPanel.SetActive(false);
            Lock.SetActive(false);

            _showingGun = Guns[_currentGunIndex];

            ShowingPanelType = PanelType.MACHINE;
            MachineGunPanel.SetActive(true);
        }   
        else
        {
            ShowingPanelType = PanelType.PLANE;
            _currentModel.SetActive(true);
            MachineGunPanel.SetActive(false);
            SkinsButton.SetActive(true);
        }
    }

    public void BuyMachineGun()
    {
        // Only the coin path exists here, and a short balance leaves everything unchanged. The
        // balance is lowered by sending a negative CoinBalanceChange.
        if (_showingGun.Price <= _inventory.GetCoins())
        {
            GameEvents.CoinBalanceChange(_showingGun.Price * -1);
            _currentGun = _showingGun;
            // Amount grows on the array element itself, so Save writes the new count.
            _currentGun.Amount += _currentGun.AmountForPrice;
            Save();
        }
    }

    public void EquipMachineGun()
    {
        // Stores the browsed position, which GunEquipStatus compares against and Start reads on
        // the next load.
        PlayerPrefs.SetInt("currentGun", _currentGunIndex);
        _currentGun = _showingGun;
    }
    public void EquipMissile()
    {
        PlayerPrefs.SetInt("currentMissile", _currentMissileIndex);
        _currentMissile = _showingMissile;
    }

    /* --- Missile Panel ---- */
    public void ShowMissiles()
    {
        if (ShowingPanelType != PanelType.MISSILE)
        {
            _currentModel.SetActive(false);
            MachineGunPanel.SetActive(false);
            CoinsPanel.SetActive(false);
            SkinsPanel.SetActive(false);

            // Reopens at the last browsed missile, not the equipped one.
            _showingMissile = Missiles[_currentMissileIndex];

            ShowingPanelType = PanelType.MISSILE;
            MissilePanel.SetActive(true);
            Lock.SetActive(false);
        }
        else
        {
            ShowingPanelType = PanelType.PLANE;
            _currentModel.SetActive(true);
            MissilePanel.SetActive(false);
            SkinsButton.SetActive(true);
        }
    }
    public void BuyMissile()
    {
        if (_showingMissile.Price <= _inventory.GetCoins())
        {
            GameEvents.CoinBalanceChange(_showingMissile.Price * -1);
            _currentMissile = _showingMissile;
            _currentMissile.Amount += _currentMissile.AmountForPrice;
            Save();
        }
    }

    /* --- Skins Panel --- */
    public void ShowSkins()
    {
        // Unlike the other panels, the skin panel keeps the plane model visible.
        if (ShowingPanelType != PanelType.SKIN)
        {
            _currentModel.SetActive(true);
            MachineGunPanel.SetActive(false);
            MissilePanel.SetActive(false);
            CoinsPanel.SetActive(false);
            SkinsPanel.SetActive(true);
            SkinsButton.SetActive(false);

            ShowingPanelType = PanelType.SKIN;
        }
        else
        {
            SkinsPanel.SetActive(false);
            SkinsButton.SetActive(true);
            ShowingPanelType = PanelType.PLANE;
        }
    }

    /* --- Coins Panel --- */

    public void ShowCoins()
    {
        if (ShowingPanelType != PanelType.COINS)
        {
            _currentModel.SetActive(false);
            MissilePanel.SetActive(false);
            MachineGunPanel.SetActive(false);
            SkinsPanel.SetActive(false);
            SkinsButton.SetActive(true);
            CoinsPanel.SetActive(true);
            Lock.SetActive(false);

            ShowingPanelType = PanelType.COINS;
            _showingCoinPack = Coins[_currentCoinsIndex];
        }
        else
        {
            CoinsPanel.SetActive(false);
            SkinsButton.SetActive(true);
            _currentModel.SetActive(true);
            ShowingPanelType = PanelType.PLANE;
        }
    }

    private void ChangePlane(int index, int indexSkin = 0)
    {
        // The skin index is set before InstanciateModel, which reads it.
        _currentSkinIndex = indexSkin;
        BuyWarning.SetActive(false);

        // _currentIndex still holds the previous plane here, so that plane's skin group is hidden
        // before the switch.
        Skins[_currentIndex].SetActive(false);
        _currentIndex = index;
        Destroy(_currentModel);
        _currentPlane = Planes[index];
        InstanciateModel();
        Skins[_currentIndex].SetActive(true);
        // ChangeSkin sets the lock and buttons for the skin. The plane check below runs after it,
        // so its settings are the final ones for those controls.
        ChangeSkin(_currentSkinIndex.ToString());
        if (IsLocked(_currentPlane.Name))
        {
            Lock.SetActive(true);
            BuyButton.SetActive(true);
            BuyButtonSkin.SetActive(false);
        }
        else
        {
            // Only an owned plane is remembered as LastValidPlane, which Awake and
            // GetCurrentPlanePrefab read.
            PlayerPrefs.SetInt("LastValidPlane", index);
            Lock.SetActive(false);
            BuyButton.SetActive(false);
        }
    }
    

    private bool IsLocked(string name)
    {
        // A flag of 1 under the plane's name means owned; an unset key reads as 0, which counts as
        // locked.
        if (PlayerPrefs.GetInt(name, 0) == 0)
        {
            return true;
        }
        return false;
    }

    private void InstanciateModel()
    {
        // The plane's Planes array holds one prefab per skin index, and the model is placed at a
        // fixed shop position.
        _currentModel = Instantiate(_currentPlane.Planes[_currentSkinIndex]);
        _currentModel.transform.position = new Vector3(-17.7f, 18.5f, 99.4f);
    }

    public PlaneShop GetCurrentPlane()
    {
        return _currentPlane;
    }

    public void ChangeSkin(string index)
    {
        // int.Parse throws on text that is not a whole number.
        _currentSkinIndex = int.Parse(index);
        _currentSkin = Skins[_currentIndex].transform.GetChild(_currentSkinIndex).GetComponent<Skin>();
        Destroy(_currentModel);
        InstanciateModel();
        bool isPlaneBought = PlayerPrefs.GetInt(_currentPlane.Name, 0) == 1;
        // For an owned plane the skin's own flag decides the lock, and only an owned skin becomes
        // LastValidSkin.
        if (isPlaneBought)
        {
            bool isSkinBought = PlayerPrefs.GetInt(_currentPlane.Name + "_" + _currentSkinIndex, 0) == 1;
            if (!isSkinBought)
            {
                Lock.SetActive(true);
                BuyButtonSkin.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("LastValidSkin", _currentSkinIndex);
                Lock.SetActive(false);
                BuyButtonSkin.SetActive(false);
            }
        }
        else
        {
            // On an unowned plane, any skin above 0 shows the warning in place of the buy button,
            // while skin 0 offers the plane itself.
            if (_currentSkinIndex > 0)
            {
                BuyButton.SetActive(false);
                BuyWarning.SetActive(true);
            }
            else
            {
                BuyButton.SetActive(true);
                BuyWarning.SetActive(false);
            }
        }
    }

    public void BuyCurrent()
    {
        // With too few coins, the plane name is sent to the store as the product id instead.
        if (_currentPlane.Price <= _inventory.GetCoins())
        {
            GameEvents.CoinBalanceChange(_currentPlane.Price * -1);
            PlayerPrefs.SetInt(_currentPlane.Name, 1);
            PlayerPrefs.SetInt(_currentPlane.Name + "_0", 1);
            Lock.SetActive(false);
            BuyButton.SetActive(false);
            PlayerPrefs.SetInt("LastValidPlane", _currentIndex);
            // Refreshes the lock and skin buttons now that the plane flag is set.
            ChangeSkin(_currentSkinIndex.ToString());
            
            //GA
            GA.API.Business.NewEvent("const_"+_currentPlane.Name, "COINS", _currentPlane.Price);
            
            var lastLevel = PlayerPrefs.GetString("LastPlayedLevel", "DIDNT_PLAY");
            GA.API.Design.NewEvent(_currentPlane.Name + ":COINS:" + lastLevel);
            var triesOf = PlayerPrefs.GetInt(string.Format("Tries:{0}", lastLevel), 0);
            GA.API.Design.NewEvent(_currentPlane.Name+ ":TRIES:COINS", triesOf);
            // The FIRST_PLANE_COINS flag limits the first-purchase event to one send.
            if (PlayerPrefs.GetInt("FIRST_PLANE_COINS", 0) == 0)
            {
                PlayerPrefs.SetInt("FIRST_PLANE_COINS", 1);
                var totalLevels = PlayerPrefs.GetInt("TimesPlayed", 0);
                GA.API.Design.NewEvent("FirstPlaneBuy:COINS", totalLevels);
            }
        }
        else
        {
            UM_InAppPurchaseManager.instance.Purchase(_currentPlane.Name);
        }
    }

    void ItemPurchaseSucceed(UM_PurchaseResult item)
    {
        Debug.Log("Callback 1");
        // Failed results are ignored; for a successful one, the store data and signature go to
        // ApiController to be checked.
        if (item.isSuccess)
        {
            string data = item.Google_PurchaseInfo.originalJson;
            string sig = item.Google_PurchaseInfo.signature;
  
            // Each answer grants its own purchase: _result is set for ProcessBought when it arrives.
            ApiController.Instance.ValidateIAP(data, sig, answer => { _result = item; BoughtCallback(answer); });
        }
    }

    private void BoughtCallback(string result)
    {
        Debug.Log("Callback 3");
        // Only the exact text "true" grants the item.
        if (result == "true")
        {
            ProcessBought();
        }
        
    }

    UM_PurchaseResult _result;
    void ProcessBought()
    {
        Debug.Log("Callback 4");
        // Reads the product that ItemPurchaseSucceed stored in _result.
        ApiController.Instance.SendBoughtToBigfoot(_result.product.id, _result.product.ActualPriceValue);
        
        string id = _result.product.id;
        PlayerPrefs.SetInt("BoughtSomething", 1);
        PlayerPrefs.SetInt(id, 1);
        // coin_pack ids also contain an underscore, so this test has to come before the plane and
        // skin split below.
        if (id.Contains("coin_pack"))
        {
            int coins = 0;
            // Maps packs 1 to 4 to fixed coin amounts; any other pack id adds 0.
            if (id == "coin_pack_1")
            {
                coins = 1500;
            }
            else if (id == "coin_pack_2")
            {
                coins = 4500;
            }
            else if (id == "coin_pack_3")
            {
                coins = 10000;
            }else if (id == "coin_pack_4")
            {
                coins = 18000;
            }
            GameEvents.CoinBalanceChange(coins);
        }
        else if (!id.Contains("_"))
        {
            // An id without an underscore is a plane: its skin 0 is granted, and the index of the
            // plane on display becomes LastValidPlane.
            PlayerPrefs.SetInt(id + "_0", 1);
            BuyButton.SetActive(false);
            PlayerPrefs.SetInt("LastValidPlane", _currentIndex);
            ChangeSkin(_currentSkinIndex.ToString());

            //GA
            GA.API.Business.NewEvent(id, "USD", (int)_result.product.ActualPriceValue);

            var lastLevel = PlayerPrefs.GetString("LastPlayedLevel", "DIDNT_PLAY");
            GA.API.Design.NewEvent(_currentPlane.Name + ":USD:" + lastLevel);
            var triesOf = PlayerPrefs.GetInt(string.Format("Tries:{0}", lastLevel), 0);
            GA.API.Design.NewEvent(_currentPlane.Name + ":TRIES:USD", triesOf);
            if (PlayerPrefs.GetInt("FIRST_PLANE_USD", 0) == 0)
            {
                PlayerPrefs.SetInt("FIRST_PLANE_USD", 1);
                var totalLevels = PlayerPrefs.GetInt("TimesPlayed", 0);
                GA.API.Design.NewEvent("FirstPlaneBuy:USD", totalLevels);
            }
        }
        else
        {
            // Otherwise the id is a plane_skin key, already marked owned above.
            BuyButtonSkin.SetActive(false);
            PlayerPrefs.SetInt("LastValidSkin", _currentSkinIndex);
            SeeIfGiveAchiev(id);

           //GA
            GA.API.Business.NewEvent(id, "USD", 1);

            var lastLevel = PlayerPrefs.GetString("LastPlayedLevel", "DIDNT_PLAY");
            // These analytics events name the skin on display rather than the id.
            GA.API.Design.NewEvent(_currentSkin.name + ":USD:" + lastLevel);
            var triesOf = PlayerPrefs.GetInt(string.Format("Tries:{0}", lastLevel), 0);
            GA.API.Design.NewEvent(_currentSkin.name + ":TRIES:USD", triesOf);
            if (PlayerPrefs.GetInt("FIRST_SKIN_USD", 0) == 0)
            {
                PlayerPrefs.SetInt("FIRST_SKIN_USD", 1);
                var totalLevels = PlayerPrefs.GetInt("TimesPlayed", 0);
                GA.API.Design.NewEvent("FirstSkinBuy:USD", totalLevels);
            }
        }
        
        // Every granted purchase clears the lock.
        Lock.SetActive(false);
    }


    public void BuyCurrentCoinPack()
    {
        int realIndex = _currentCoinsIndex + 1;
        // Only starts the store flow; the coins are added in ProcessBought after validation.
        UM_InAppPurchaseManager.instance.Purchase("coin_pack_"+ realIndex);
    }
    public void BuySkin()
    {
        // Same pattern as BuyCurrent, except that the ownership flag and the product id are the
        // plane name plus "_" plus the skin index.
        if (_currentSkin.Price <= _inventory.GetCoins())
        {
            GameEvents.CoinBalanceChange(_currentSkin.Price * -1);
            PlayerPrefs.SetInt(_currentPlane.Name + "_" + _currentSkinIndex, 1);

            //GA
            GA.API.Business.NewEvent("const_" + _currentPlane.Name + "_" + _currentSkinIndex, "COINS", _currentSkin.Price);

            var lastLevel = PlayerPrefs.GetString("LastPlayedLevel", "DIDNT_PLAY");
            var triesOf = PlayerPrefs.GetInt(string.Format("Tries:{0}", lastLevel), 0);
            GA.API.Design.NewEvent(_currentSkin.name + ":TRIES:COINS", triesOf);
            GA.API.Design.NewEvent(_currentSkin.name + ":COINS:" + lastLevel);

            if (PlayerPrefs.GetInt("FIRST_SKIN_COIN", 0) == 0)
            {
                PlayerPrefs.SetInt("FIRST_SKIN_COIN", 1);
                var totalLevels = PlayerPrefs.GetInt("TimesPlayed", 0);
                GA.API.Design.NewEvent("FirstSkinBuy:COINS", totalLevels);
            }

            Lock.SetActive(false);
            BuyButtonSkin.SetActive(false);
            PlayerPrefs.SetInt("LastValidSkin", _currentSkinIndex);
            SeeIfGiveAchiev(_currentPlane.Name + "_" + _currentSkinIndex);
        }
        else
        {
            UM_InAppPurchaseManager.instance.Purchase(_currentPlane.Name + "_" + _currentSkinIndex);
        }
    }

    void SeeIfGiveAchiev(string key)
    {

        // Nothing is recorded while disconnected, so a later call with the same key can still
        // unlock the achievement.
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            var achievName = "Achiev" + key;
            // The Achiev-prefixed flag limits each achievement to one unlock request.
            if (PlayerPrefs.GetInt(achievName, 0) == 0)
            {
                UM_GameServiceManager.instance.UnlockAchievement(achievName);
                PlayerPrefs.SetInt(achievName, 1);
            }
        }
    }

	public GameObject GetCurrentPlanePrefab()
	{
		// Missing keys read as 0, which is the first plane and skin.
		return PlanePrefabs[PlayerPrefs.GetInt ("LastValidPlane")].Skins[PlayerPrefs.GetInt ("LastValidSkin")];
	}
    public void Save()
    {
        // Overwrites both files with the current arrays, ammo counts included.
        Serializer.SaveSerializableObjectToFile(Guns, Application.persistentDataPath + "/ug.dat");
        Serializer.SaveSerializableObjectToFile(Missiles, Application.persistentDataPath + "/um.dat");
    }
}
