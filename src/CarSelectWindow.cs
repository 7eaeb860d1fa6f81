/*
 * Drives the pre-race screen in two modes, picking a car and then a track. Every button reports to
 * OnInputAction, which acts on UP only and ignores all input while purchaseWarning is visible.
 * Locked cars and tracks open that notification, with isUnlocking recording what OK will do, and
 * HandlePurchaseWarningonActionEvent carries it out. Leaving the screen disables camera input and
 * opens a LoadingWindow; its callback closes this window before loading the shop, menu or game.
 * currentCarIndex is static, so the chosen car carries over to the next time the window opens.
 */
using UnityEngine;

public class CarSelectWindow : Window
{

    /// <summary>
    /// Camera targets matched by index to selectableCars. SelectCar wraps by targets.Length, so
    /// selectableCars needs at least as many entries.
    /// </summary>
    public Transform[] targets;
    public CarDetails.CarType[] selectableCars;
    
    public CarSelectCamera carCamera;
    public GameObject trackSelector;
    public GameObject trackSelectorMenu;
    /// <summary>
    /// Track entries indexed by currentLevelIndex; the track menu slides 20 units per entry.
    /// </summary>
    public LevelUnlockTAg[] tracks;

    private static int currentCarIndex = 0;
    private int currentLevelIndex = 0;

    public InputElement playButton;
    public InputElement backButton;
    public InputElement shopButton;
    public InputElement upgradesButton;
    private CarDetails currentSelection;

    public CarDetailsTag tag;

    public InputElement trackSelectButton;

    /// <summary>
    /// Set just before purchaseWarning is shown. UNLOCKING_CAR or UNLOCKEDING_TRACK make OK buy
    /// that item, and NOTHING makes OK open the shop.
    /// </summary>
    public NotificationMode isUnlocking;

    private Mode mode = Mode.CAR_SELECT;

    public GameObject levelSelectTitle;
    public GameObject carSelectTitle;

    public Notification purchaseWarning;

    private enum Mode {CAR_SELECT, TRACK_SELECT};
    public enum NotificationMode { NOTHING, UNLOCKING_CAR, UNLOCKEDING_TRACK };
    /// <summary>
    /// Switches the visible UI: the car tag and car title in CAR_SELECT, the track selector and
    /// level title in TRACK_SELECT.
    /// </summary>
    private void SetMode(Mode target)
    {
        mode = target;

        tag.gameObject.SetActiveRecursively(mode == Mode.CAR_SELECT);
        trackSelector.SetActiveRecursively(mode == Mode.TRACK_SELECT);
        levelSelectTitle.SetActiveRecursively(mode == Mode.TRACK_SELECT);
        carSelectTitle.SetActiveRecursively(mode == Mode.CAR_SELECT);
    }

    protected override void Start()
    {
        base.Start();
        SetMode(Mode.CAR_SELECT);

        // Re-applies the stored index, which also wraps it into range and refreshes the camera and
        // tag.
        SelectCar(currentCarIndex);

        playButton.inputAction += new InputElement.OnInputAction(OnInputAction);
        backButton.inputAction += new InputElement.OnInputAction(OnInputAction);
        shopButton.inputAction += new InputElement.OnInputAction(OnInputAction);
        upgradesButton.inputAction += new InputElement.OnInputAction(OnInputAction);

        trackSelectButton.inputAction += new InputElement.OnInputAction(OnInputAction);


        purchaseWarning.onActionEvent += new Notification.OnAction(HandlePurchaseWarningonActionEvent);

        // PvP's first game gets a generic prompt; any other non-solo mode names the opponent.
        if (GameWindow.gameMode.mode == GameMode.Mode.PvP && GameWindow.gameMode.pvp.isFirstGame)
        {
            GamenetOverlay.ShowAlert("Select a car to start the challenge");
        }
        else if (GameWindow.gameMode.mode != GameMode.Mode.Solo)
        {
            GamenetOverlay.ShowAlert("Select a car to challenge " + GameWindow.gameMode.username);
        }
    }

    void HandlePurchaseWarningonActionEvent(Notification.NotificationAction action)
    {
       // Undoes what was hidden or disabled when the warning opened, then SetMode reapplies
       // visibility for the current mode. This runs for every action, not only OKAY.
       if (mode == Mode.TRACK_SELECT)
        {
            trackSelectButton.GetComponent<Collider>().enabled = true;
        }
        else if (isUnlocking == NotificationMode.UNLOCKING_CAR)
        {
            tag.gameObject.SetActiveRecursively(true);
        }

        SetMode(mode);
        if (action == Notification.NotificationAction.OKAY)
        {
            if (isUnlocking == NotificationMode.UNLOCKING_CAR)
            {
                // Locked state and coins are checked again before paying. Example: score 500 and
                // coinValue 300 leave 200, the car is unlocked, and SelectCar refreshes the tag.
                if (!currentSelection.IsUnlocked() && ScoreHandler.GetInstance().getScore() >= currentSelection.coinValue)
                {
                    ScoreHandler.GetInstance().incrementScore(-currentSelection.coinValue);
                    currentSelection.SetLocked(false);
                    SelectCar(currentCarIndex);

                    RawplotItem item = new RawplotItem();
                    // The analytics event is sent only if the settings define an UnlockCar item.
                    if (GameSettings.instance.definition.GetRawplotItem(ref item, "UnlockCar"))
                    {
                        item.stringParamOne = currentSelection.type.ToString();
                        Rawplot.Track(item);
                    }
                }
            }
            else if (isUnlocking == NotificationMode.UNLOCKEDING_TRACK)
            {
                // Unlocking is left to the track entry; this only checks that the track is still
                // locked and allowed.
                if (!tracks[currentLevelIndex].isUnlocked() && tracks[currentLevelIndex].CanUnlock())
                {
                    tracks[currentLevelIndex].Unlock();
                    RawplotItem item = new RawplotItem();
                    if (GameSettings.instance.definition.GetRawplotItem(ref item, "UnlockLevel"))
                    {
                        item.stringParamOne = tracks[currentLevelIndex].levelName;
                        Rawplot.Track(item);
                    }
                }
            }
            else
            {
                // NOTHING means the shortfall message was shown, so OK goes to the shop.
                GlobalCameraInputHandler.SetEnabled(false);

                LoadWindow<LoadingWindow>("Loading", OnShopLoadWindowComplete);
            }
        }
    }

    public void OnDestroy()
    {
        // Delegates compare by target and method, so the new instances here remove the ones added
        // in Start.
        playButton.inputAction -= new InputElement.OnInputAction(OnInputAction);
        backButton.inputAction -= new InputElement.OnInputAction(OnInputAction);
        shopButton.inputAction -= new InputElement.OnInputAction(OnInputAction);
        upgradesButton.inputAction -= new InputElement.OnInputAction(OnInputAction);

        trackSelectButton.inputAction -= new InputElement.OnInputAction(OnInputAction);

        purchaseWarning.onActionEvent -= new Notification.OnAction(HandlePurchaseWarningonActionEvent);

    }

    public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
    {
        // A pending confirmation blocks every button.
        if (purchaseWarning.IsVisible()) return;

        if (action == InputElement.InputAction.UP && target == shopButton)
        {
            // Shop and upgrades share one loader callback; currentView picks which page ShopWindow
            // shows.
            GlobalCameraInputHandler.SetEnabled(false);
            ShopWindow.currentView = ShopWindow.View.SHOP;

            LoadWindow<LoadingWindow>("Loading", OnShopLoadWindowComplete);
        }
        else if (action == InputElement.InputAction.UP && target == upgradesButton)
        {
            GlobalCameraInputHandler.SetEnabled(false);
            ShopWindow.currentView = ShopWindow.View.UPGRADES;

            LoadWindow<LoadingWindow>("Loading", OnShopLoadWindowComplete);
        }

        else if (action == InputElement.InputAction.UP && target == backButton)
        {
            GlobalCameraInputHandler.SetEnabled(false);
            LoadWindow<LoadingWindow>("Loading", OnBackToMenuLoadWindowComplete);
        }
        else if (action == InputElement.InputAction.UP && target == playButton)
        {
            if (mode == Mode.CAR_SELECT)
            {
                // Without a resolved car, Play does nothing.
                if (currentSelection == null) return;

                if (!currentSelection.IsUnlocked())
                {
                    // Example: coinValue 300 and score 120 show Need 180 more Coins. The tag is
                    // hidden in both cases and restored by the notification handler.
                    if (ScoreHandler.GetInstance().getScore() >= currentSelection.coinValue)
                    {
                        tag.gameObject.SetActiveRecursively(false);
                        isUnlocking = NotificationMode.UNLOCKING_CAR;
                        purchaseWarning.Show("Unlock Car", "Are you sure?^" + currentSelection.coinValue.ToString() + " Coins");
                    }
                    else
                    {
                        tag.gameObject.SetActiveRecursively(false);
                        isUnlocking = NotificationMode.NOTHING;
                        purchaseWarning.Show("Unlock Car", "Need " + (currentSelection.coinValue - ScoreHandler.GetInstance().getScore()).ToString() + " more Coins^Visit the shop?");
                    }
                }
                else
                {
                    // Reselecting before switching refreshes currentSelection for the track step.
                    SelectCar(currentCarIndex);
                    SetMode(Mode.TRACK_SELECT);
                }
            }

        }
        else if ((action == InputElement.InputAction.UP && target == trackSelectButton)
                 && mode == Mode.TRACK_SELECT)
        {
            // The track button is handled only in TRACK_SELECT, and an unlocked track starts the
            // race.
            if (tracks[currentLevelIndex].isUnlocked())
            {
                GlobalCameraInputHandler.SetEnabled(false);
                
                // Hands the chosen car and level to CarManager and GameWindow before loading.
                CarManager.GetInstance().currentCar = CarManager.GetInstance().GetCarByType(selectableCars[currentCarIndex]);
                GameWindow.currentLevel = tracks[currentLevelIndex].levelName;

               LoadWindow<LoadingWindow>("Loading", OnLoadWindowComplete);
            }
            else
            {
                // Disabled while the warning is up; the notification handler re-enables it.
                trackSelectButton.GetComponent<Collider>().enabled = false;
                if (tracks[currentLevelIndex].CanUnlock())
                {
                   
                    isUnlocking = NotificationMode.UNLOCKEDING_TRACK;

                    purchaseWarning.Show("Unlock Track", "Are you sure?^" + tracks[currentLevelIndex].cost.ToString() + " Coins");
                }
                else
                {
                    isUnlocking = NotificationMode.NOTHING;
                    // The shortfall is cost minus the current score, e.g. cost 1000 with 250 coins
                    // gives 750.
                    purchaseWarning.Show("Unlock Track", "Need " + (tracks[currentLevelIndex].cost - ScoreHandler.GetInstance().getScore()).ToString() + " more Coins^Visit the shop?");
                }
            }

        }

    }

    /// <summary>
    /// Each loader callback closes this window first, then starts the next scene through the
    /// loader.
    /// </summary>
    void OnShopLoadWindowComplete(LoadingWindow loader)
    {
        Close();

        loader.LoadShop();
    }

    void OnBackToMenuLoadWindowComplete(LoadingWindow loader)
    {
        Close();

        loader.LoadMenu();
    }

    void OnLoadWindowComplete(LoadingWindow loader)
    {
        Close();
       

        // Reports the chosen car and track as analytics events, each only when the settings define
        // it, before starting the game.
        RawplotItem selectedCarRaw = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref selectedCarRaw, "SelectCar"))
        {
            selectedCarRaw.stringParamOne = currentSelection.type.ToString();
            Rawplot.Track(selectedCarRaw);
        }

        RawplotItem selectedLevelRaw = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref selectedLevelRaw, "SelectLevel"))
        {
            selectedLevelRaw.stringParamOne = tracks[currentLevelIndex].levelName;
            Rawplot.Track(selectedLevelRaw);
        }

        loader.LoadGame();
    }

    /// <summary>
    /// Wraps by one step only: -1 becomes the last index and targets.Length becomes 0, so with 4
    /// targets, 4 becomes 0. Callers move by ±1.
    /// </summary>
    void SelectCar(int index)
    {
        currentCarIndex = index;

        if (currentCarIndex < 0) currentCarIndex = targets.Length - 1;
        if (currentCarIndex >= targets.Length) currentCarIndex = 0;

        GeekLog.Log<CarSelectWindow>("Select car: " + currentCarIndex);

        carCamera.SelectTarget(targets[currentCarIndex]);
                       
        currentSelection = CarManager.GetInstance().GetCarByType(selectableCars[currentCarIndex]);
        tag.SetCar(currentSelection);

        GeekLog.Log<CarSelectWindow>("Selected car: " + currentSelection);
    }

    void SelectTrack(int index)
    {
        currentLevelIndex = index;

        if (currentLevelIndex < 0) currentLevelIndex = tracks.Length - 1;
        if (currentLevelIndex >= tracks.Length) currentLevelIndex = 0;
        // Any tween still present is destroyed so only one moves the menu. A new one then eases to
        // x = index * -20, e.g. index 2 goes to -40.
        DMoveTween tween = trackSelectorMenu.GetComponent<DMoveTween>();
        if (tween != null)
        {
            Destroy(tween);
        }
        tween = trackSelectorMenu.AddComponent<DMoveTween>();
        tween.easing = DTween.Easing.EASEOUTBACK;
        tween.moveTo(new Vector3(currentLevelIndex * -20, 0, 0));
    }


    /// <summary>
    /// SelectLeft steps the index up and SelectRight steps it down, in whichever mode is active.
    /// Both do nothing while the warning is shown.
    /// </summary>
    public void SelectLeft()
    {
        if (purchaseWarning.IsVisible()) return;

        if (mode == Mode.CAR_SELECT)
        {
            SelectCar(currentCarIndex + 1);
        }
        else if (mode == Mode.TRACK_SELECT)
        {
            SelectTrack(currentLevelIndex + 1);

        }
    }
    public void SelectRight()
    {
        if (purchaseWarning.IsVisible()) return;

        if (mode == Mode.CAR_SELECT)
        {
            SelectCar(currentCarIndex - 1);
        }
        else if (mode == Mode.TRACK_SELECT)
        {
            SelectTrack(currentLevelIndex - 1);
        }
    }


}
